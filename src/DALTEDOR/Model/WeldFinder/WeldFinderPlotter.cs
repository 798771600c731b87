/*
 * Colours the finite-element elements of a set of welds in the FEM application, mostly by giving
 * each element a small numeric value that the plot turns into a colour. Each plot routine builds a
 * list of element ids and a matching list of values, and some also build labels with coordinates.
 * It then hands them either to LabelPlotter with a legend of part names or to PlotElementGroups,
 * and finishes with SetPlotVisibilityOptions. PlotByType picks the routine from the plot type.
 * PlotPartCoordinateSystems reuses the weld-parts plot and draws axis arrows on top. All routines
 * act on the one application object returned by Context.Get().FemApplication(), so each later call
 * changes what earlier calls drew.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Entity;
using ModelInterface;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEM;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;
using DALTEDOR.FemapAPI;
using DALTEDOR.Model.Entity;

namespace DALTEDOR.Model.WeldFinder
{
    #region CLASS WeldFinderPlotter

    public static class WeldFinderPlotter
    {
        #region Public methods

        /// <summary>
        /// Builds one arrow per coordinate-system vector of each selected part. X gets the part
        /// origin and Y the vector components, so both grow by the same amount per arrow. lengths
        /// and colors get one entry per arrow.
        /// </summary>
        public static ResultWithErrorMsg<bool> PlotPartCoordinateSystems(IModel model, List<IWeldPart> selectedWeldParts)
        {
            Vector[] vects;
            Double[] org;
            float length;
            List<double> X = new List<double>();
            List<double> Y = new List<double>();
            List<double> lengths = new List<double>();
            List<ArrowColor> colors = new List<ArrowColor>();

            List<int> weldIds = new List<int>();

            foreach (var wPart in selectedWeldParts)
            {
                weldIds.Add(wPart.ParentWeld.Id);

                org = wPart.Origin;

                // Arrow length is the part length spread over its elements, so a part 50 long made
                // of 5 elements gets arrows of length 10.
                length = wPart.Length / wPart.ElementIds.Count;
                vects = wPart.CoordinateSystemVectors;

                int index = 0;
                foreach (Vector v in vects)
                {
                    X.AddRange(org);
                    Y.AddRange(v.Xyz);
                    lengths.Add(length);
                    // The first three vectors of a part are coloured red, green and blue in that
                    // order.
                    if (index == 0)
                    {
                        colors.Add(ArrowColor.Red);
                    }
                    else if (index == 1)
                    {
                        colors.Add(ArrowColor.Green);
                    }
                    else if (index == 2)
                    {
                        colors.Add(ArrowColor.Blue);
                    }
                    index++;
                }
            }

            #region SHOWING THE SELECTED PARTS OF THE WELD

            // Grouping by Id keeps one parent weld per id, so a weld with several selected parts
            // is plotted only once.
            List<IWeld> welds = selectedWeldParts.Select(w => w.ParentWeld).GroupBy(w => w.Id).Select(gr => gr.FirstOrDefault()).Where(w => w != null).ToList();
            // This plots every part of those welds, not only the selected parts, and clears
            // earlier text before the arrows are added.
            ResultWithErrorMsg<bool> result = WeldFinderPlotter.PlotByType(model, welds, WeldFinderPlotType.WeldParts, false, false);

            #endregion

            Context.Get().FemApplication().DrawArrows(X.ToArray(), Y.ToArray(), lengths.ToArray(), colors.ToArray());

            return result;
        }

        /// <summary>
        /// Only the WeldParts, WeldedNonWelded and WeldTypes cases replace the result. The colour
        /// and label cases return nothing, so for them the result stays the initial true, and any
        /// type without a case leaves the plot unchanged.
        /// </summary>
        public static ResultWithErrorMsg<bool> PlotByType(IModel model, List<IWeld> selectedWelds, WeldFinderPlotType plotType, bool isWeldIdsLabelsOnWeldedPlot, bool isFromReport, bool showWeldPartThroat = false)
        {
            ResultWithErrorMsg<bool> result = ResultWithErrorMsg.Create<bool>(true);

            switch (plotType)
            {
                case WeldFinderPlotType.ColorsOnly:
                    WeldFinderPlotter.Plot(model, selectedWelds, isFromReport, false);
                    break;
                case WeldFinderPlotType.ColorsAndLabelsOfIds:
                    WeldFinderPlotter.Plot(model, selectedWelds, isFromReport, true);
                    break;
                case WeldFinderPlotType.ColorsAndLabelsOfLengths:
                    WeldFinderPlotter.PlotLength(model, selectedWelds, isFromReport, true);
                    break;
                case WeldFinderPlotType.ColorsAndLabelsOfThicknesses:
                    WeldFinderPlotter.PlotThroatThickness(model, selectedWelds, isFromReport, true);
                    break;
                case WeldFinderPlotType.WeldParts:
                    result = WeldFinderPlotter.PlotWeldParts(model, selectedWelds, isFromReport);
                    break;
                case WeldFinderPlotType.WeldedNonWelded:
                    result = WeldFinderPlotter.PlotWeldedNotWelded(model, selectedWelds, isWeldIdsLabelsOnWeldedPlot, isFromReport);
                    break;
                case WeldFinderPlotType.WeldTypes:
                    result = PlotWeldPartTypes(model, selectedWelds, isFromReport);
                    break;
                default:
                    break;
            }
            // WeldPartThroat has no case in the switch, so it only has an effect through this
            // branch. It first previews the distinct elements of all selected welds, and then the
            // throat lines are drawn over whatever plot type was chosen.
            if (showWeldPartThroat)
            {
                if (plotType == WeldFinderPlotType.WeldPartThroat)
                {
                    List<int> neededElemIds = selectedWelds.SelectMany(weld => weld.ElementsIds).Distinct().ToList();
                    Context.Get().FemApplication()
                        .PreviewEntities(MeshType.Element, neededElemIds, new PreviewOptions() { EntityIds = neededElemIds, PopupFemApp = false });
                }
                AddToPlotWeldPartThroat(model, selectedWelds);
                Context.Get().FemApplication().BringToTop(true);
            }
            return result;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gives each element the 1-based index of its part within its own weld, restarting at 1
        /// for every weld. The legend grows to the largest part count seen. For example, welds with
        /// 3 and 2 parts give values 1,2,3 and 1,2, and labels No.1 to No.3.
        /// </summary>
        private static ResultWithErrorMsg<bool> PlotWeldParts(IModel model, List<IWeld> welds, bool isFromReport)
        {
            List<int> elemIDs = new List<int>();
            List<double> elemValues = new List<double>();
            List<string> parts = new List<string>();

            foreach (var weld in welds)
            {
                int count = 1;

                foreach (var wPart in weld.WeldParts)
                {
                    elemIDs.AddRange(wPart.ElementIds);
                    // Subtracting 1 and looping with <= still adds exactly one value per element,
                    // which keeps elemValues the same length as elemIDs.
                    int piecesCount = wPart.ElementIds.Count - 1;
                    for (int piece = 0; piece <= piecesCount; piece++)
                    {
                        elemValues.Add(count);
                    }
                    count++;

                    // A label is added only the first time a weld reaches a higher part number, so
                    // shorter welds add no duplicate labels.
                    if (parts.Count < count - 1)
                    {
                        parts.Add("No." + (count - 1).ToString());
                    }
                }
            }

            LabelPlotter plotter = new LabelPlotter(model);

            Context.Get().FemApplication().DeleteText();

            ResultWithErrorMsg<bool> result = plotter.Plot(elemValues.ToArray(), elemIDs.ToArray(), parts.ToArray(), !isFromReport);

            SetPlotVisibilityOptions(elemIDs);

            return result;
        }

        private static ResultWithErrorMsg<bool> PlotWeldPartTypes(IModel model, List<IWeld> welds, bool isFromReport)
        {
            List<int> elemIDs = new List<int>();
            List<double> elemValues = new List<double>();
            List<string> parts = new List<string>();

            foreach (var weld in welds)
            {
                foreach (var wPart in weld.WeldParts)
                {
                    elemIDs.AddRange(wPart.ElementIds);
                    int piecesCount = wPart.ElementIds.Count;
                    for (int piece = 0; piece < piecesCount; piece++)
                    {
                        // The value is the part's WeldType cast to int plus 1, so it points
                        // one-based into the legend below: a type that casts to 2 gets value 3 and
                        // the third label.
                        elemValues.Add((int)wPart.WeldType + 1);
                    }
                }
            }

            parts.Add("None");
            parts.Add("FP");
            parts.Add("PP");
            parts.Add("DF");
            parts.Add("SF");

            LabelPlotter plotter = new LabelPlotter(model);

            Context.Get().FemApplication().DeleteText();

            ResultWithErrorMsg<bool> result = plotter.Plot(elemValues.ToArray(), elemIDs.ToArray(), parts.ToArray(), !isFromReport);

            SetPlotVisibilityOptions(elemIDs);

            return result;
        }

        /// <summary>
        /// Value 1 marks welded elements and value 2 non-welded ones, matching positions 1 and 2 of
        /// the legend array. Optional labels show each weld's id at its centre coordinate.
        /// </summary>
        private static ResultWithErrorMsg<bool> PlotWeldedNotWelded(IModel model, List<IWeld> welds, bool isTextLabels, bool isFromReport)
        {
            List<int> elemIDs = new List<int>();
            List<double> elemValues = new List<double>(); //1 zaro za welded, 2 za not welded
            List<double> coords = new List<double>();
            List<string> texts = new List<string>();

            foreach (var weld in welds)
            {
                texts.Add(weld.Id.ToString());
                coords.AddRange(weld.GetCenterCoord(model));
            }

            List<int> welded = GetWeldedElements(welds);
            List<int> unWelded = GetNotWeldedElements(welds);

            // An element reported as both welded and not welded is removed here and counted as
            // welded only.
            List<int> unweldedElements = unWelded.Except(welded).ToList();

            //Add Not welded to plot list
            foreach (var elemId in unweldedElements)
            {
                elemIDs.Add(elemId);
                elemValues.Add(2);
            }

            //Add to plot list Welded
            foreach (var elemId in welded)
            {
                elemIDs.Add(elemId);
                elemValues.Add(1);
            }

            string[] parts = new string[] { "Welded", "Non-Welded" };

            LabelPlotter plotter = new LabelPlotter(model);

            Context.Get().FemApplication().DeleteText();

            ResultWithErrorMsg<bool> result = plotter.Plot(elemValues.ToArray(), elemIDs.ToArray(), parts, !isFromReport);

            if (isTextLabels)
                Context.Get().FemApplication().PutMultipleText(texts.ToArray(), coords.ToArray(), rememberLabels: true, 1);

            SetPlotVisibilityOptions(elemIDs);

            return result;
        }

        /// <summary>
        /// The thickness and working-group calls apply only when the application is a
        /// FemapApplication. Filled edges and the hidden legend apply to any application.
        /// </summary>
        private static void SetPlotVisibilityOptions(List<int> elemIDs)
        {
            FemapApplication femapApp = Context.Get().FemApplication() as FemapApplication;

            if (femapApp != null)
                femapApp.ShowThickness(false);


            Context.Get().FemApplication().ShowFilledEdges(true);

            if (femapApp != null)
                femapApp.GroupAddRelatedEntities(femapApp.GetWorkingGroupId(), elemIDs.ToArray());

            Context.Get().FemApplication().DisplayLegend(false);

        }

        /// <summary>
        /// Puts one length label per weld part at the average node coordinate of the part's
        /// elements. Every element of the part is coloured by weld index plus part index.
        /// </summary>
        private static void PlotLength(IModel model, List<IWeld> welds, bool isFromReport, bool isText)
        {
            List<int> elemIDs = new List<int>();
            List<double> elemValues = new List<double>();
            List<double> coords = new List<double>();
            List<string> texts = new List<string>();

            for (int i = 0; i < welds.Count; i++)
            {
                for (int j = 0; j < welds[i].WeldParts.Count; j++)
                {
                    //ADD TEXT FOR THIS WELD PART
                    texts.Add(welds[i].WeldParts[j].LengthDescription);
                    coords.AddRange(model.GetNodesAverageCoordinate(welds[i].WeldParts[j].ElementIds, MeshType.Element));

                    //GET THE NUMBER OF ELEMENTS IN THIS WELD PART
                    List<int> currentElements = welds[i].WeldParts[j].ElementIds;
                    elemIDs.AddRange(currentElements);
                    for (int ii = 0; ii < currentElements.Count; ii++)
                    {
                        // The value cycles through 1 to 12, so neighbouring parts of one weld
                        // differ. It can repeat across welds: weld 0 part 2 and weld 1 part 1 both
                        // get 3.
                        elemValues.Add((i + j) % 12 + 1);
                    }
                }
            }
            PlotText(isFromReport, isText, elemIDs, elemValues, texts, coords);
        }

        /// <summary>
        /// Labels are placed only for welded parts, but every element of each weld is coloured by
        /// the weld's position. As a result, texts can hold fewer entries than the weld has parts.
        /// </summary>
        private static void PlotThroatThickness(IModel model, List<IWeld> welds, bool isFromReport, bool isText)
        {
            List<int> elemIDs = new List<int>();
            List<double> elemValues = new List<double>();
            List<double> coords = new List<double>();
            List<string> texts = new List<string>();

            for (int i = 0; i < welds.Count; i++)
            {
                IWeld currWeld = welds[i];
                foreach (IWeldPart wPart in currWeld.WeldParts)
                {
                    if (!wPart.IsWelded)
                        continue;
                    texts.Add(wPart.ThroatThickness.ToString());
                    coords.AddRange(model.GetNodesAverageCoordinate(wPart.ElementIds, MeshType.Element));
                }

                List<int> elements = welds[i].ElementsIds;
                elemIDs.AddRange(elements);
                for (int ii = 0; ii < elements.Count; ii++)
                {
                    // The weld at position 12 wraps back to value 1, so the colours repeat every
                    // 12 welds.
                    elemValues.Add((i) % 12 + 1);
                }
            }

            PlotText(isFromReport, isText, elemIDs, elemValues, texts, coords);
        }

        /// <summary>
        /// Colours each weld's elements by its position in the list, cycling 1 to 12, and labels
        /// each weld with its id at its centre coordinate.
        /// </summary>
        private static void Plot(IModel model, List<IWeld> welds, bool isFromReport, bool isText)
        {
            List<int> elemIDs = new List<int>();
            List<double> elemValues = new List<double>();
            List<double> coords = new List<double>();
            List<string> texts = new List<string>();

            for (int i = 0; i < welds.Count; i++)
            {
                texts.Add(welds[i].Id.ToString());
                coords.AddRange(welds[i].GetCenterCoord(model));
                List<int> elements = welds[i].ElementsIds;
                elemIDs.AddRange(elements);
                for (int ii = 0; ii < elements.Count; ii++)
                {
                    elemValues.Add((i) % 12 + 1);
                }
            }

            PlotText(isFromReport, isText, elemIDs, elemValues, texts, coords);
        }

        /// <summary>
        /// Existing text is deleted only when new labels will be placed, so a colour-only plot
        /// leaves earlier labels on screen.
        /// </summary>
        private static void PlotText(bool isFromReport, bool isText, List<int> elemIDs, List<double> elemValues, List<string> texts, List<double> coords)
        {
            if (isText)
                Context.Get().FemApplication().DeleteText();

            Context.Get().FemApplication().PlotElementGroups(115, "WF", "WF", elemIDs.ToArray(), elemValues.ToArray(), !isFromReport);

            if (isText)
                Context.Get().FemApplication().PutMultipleText(texts.ToArray(), coords.ToArray(), rememberLabels: true, 1);

            SetPlotVisibilityOptions(elemIDs);
        }

        /// <summary>
        /// Only welds whose runtime type is Weld supply draw data, because the as-cast gives null
        /// for others and they are skipped. Draw is still called when the list is empty.
        /// </summary>
        private static void AddToPlotWeldPartThroat(IModel model, List<IWeld> selectedWelds)
        {
            List<DALTEDOR.FEMInterface.DrawEntityInfo> drawList = new List<DALTEDOR.FEMInterface.DrawEntityInfo>();
            foreach (var weld in selectedWelds)
            {
                IEnumerable<DrawEntityInfo> crLineData = (weld as Weld)?.GetDrawPlotData(model, FemColor.Aqua);
                if (crLineData != null)
                {
                    drawList.AddRange(crLineData);
                }
            }
            Context.Get().FemApplication().Draw(drawList);
        }

        #endregion

        #region Public helper methods

        /// <summary>
        /// Gathers the welded elements of all welds, then Distinct drops ids shared between welds
        /// and keeps the first-seen order.
        /// </summary>
        public static List<int> GetWeldedElements(List<IWeld> welds)
        {
            List<int> weldedElements = new List<int>();

            for (var i = 0; i <= welds.Count - 1; i++)
            {
                weldedElements.AddRange(welds[i].GetWeldedElements());
            }
            weldedElements = weldedElements.Distinct().ToList();

            return weldedElements;
        }

        /// <summary>
        /// Works the same way as GetWeldedElements for non-welded elements. Overlap with the welded
        /// set is resolved by the caller, not here.
        /// </summary>
        public static List<int> GetNotWeldedElements(List<IWeld> welds)
        {
            List<int> notWeldedElements = new List<int>();

            for (var i = 0; i <= welds.Count - 1; i++)
            {
                notWeldedElements.AddRange(welds[i].GetNotWeldedElements());
            }

            notWeldedElements = notWeldedElements.Distinct().ToList();

            return notWeldedElements;
        }

        #endregion
    }

    #endregion
}
