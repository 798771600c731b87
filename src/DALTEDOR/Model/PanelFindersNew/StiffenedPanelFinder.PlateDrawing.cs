/*
 * Turns panel-finder results into views in the FEM application. Grillage stiffeners and girders
 * are colored by type, and plates are colored and can be labeled with their dimensions, corner
 * counts or section.panel.plate ids. Plates that carry stiffener counts also get green quads drawn
 * at the stiffener positions. Plate plotting first builds arrays of element ids and color values,
 * plus label texts and centre coordinates. It then makes a fixed run of calls on
 * Context.Get().FemApplication(): view setup, text clearing, group plot, text placing, legend off
 * and bring to top. DrawStiffenersOnPlates reuses PlotPlates for the colored background, then
 * builds four parallel flat xyz corner lists and regroups them into Quad4 draw entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ModelInterface;
using ModelInterface.Property;
using ModelInterface.Stiffened_Panel_Finder;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEM;
using DALTEDOR.FEMInterface;
using DALTEDOR.Model.Entity;
using DALTEDOR.Model.Recognition;
using SharedResources;

namespace DALTEDOR.Model.PanelFindersNew
{
    /// <summary>
    /// Class has properties and methods needed for performing panelization, creating panels, plotting different models.
    /// </summary>
    public partial class StiffenedPanelFinder : DALTEDOR.Collections.Collections.Entity.EntityIdTitle, IStiffenedPanelFinder
    {
        /// <summary>
        /// Method for plotting structured panels: on translucent grid mode (displays orange stiffeners and violet plates) + on wireframe mode: marking grillage stiffeners and girders
        /// </summary>
        /// <param name="model">IMdel</param>
        /// <param name="includePanlsIds">Good for Hull in data set: includes panels ids(default used for new panelfinder),Use false when from data set it is other structures then Hull</param>
        public ResultWithErrorMsg<bool> PlotAllStiffenersAndGirders(IModel model, List<IPanelFinderStiffener> stiffenersAndGirders, bool includePanlsIds)
        {
            //seperating two types of grillage elements for coloring different,grilage stiffeners will be orange(2),girders(1)
            var stiffeners = stiffenersAndGirders.Where(t => t.StiffenerOrGirderRecognized == PanelFinderStiffenerOrGirder.Stiffener).Select(t => t).ToList();
            // Entities recognized as anything other than Stiffener or Girder fall into neither
            // list and are not plotted.
            var girders = stiffenersAndGirders.Where(t2 => t2.StiffenerOrGirderRecognized == PanelFinderStiffenerOrGirder.Girder).Select(t => t).ToList();

            //we get plates from sections to plot them first
            var plates = GetOwnerPanelsFromEntities(stiffenersAndGirders);
            // allElementIds gathers everything for the group (plates and grillage), while
            // elementIds and dataToPlot stay index-aligned, with one value per element id.
            var allElementIds = new List<int>();
            var elementIds = new List<int>();
            var dataToPlot = new List<double>();
            //plotting panels first only if from data set,ex from xml
            if (includePanlsIds) foreach (var platef in plates) allElementIds.AddRange(platef.ElementsIds);

            foreach (var st in stiffeners)
            {
                var elementIdss = st.ElementsIds;
                allElementIds.AddRange(elementIdss);
                elementIds.AddRange(elementIdss);
                // One value is appended per element, so dataToPlot grows in step with elementIds;
                // a stiffener with 5 elements appends five 2s.
                for (var i = 0; i < elementIdss.Count; i++) dataToPlot.Add(2d);
            }

            foreach (var gd in girders)
            {
                var elementIdss = gd.ElementsIds.ToList();
                allElementIds.AddRange(elementIdss);
                elementIds.AddRange(elementIdss);
                for (var i = 0; i <= elementIdss.Count - 1; i++) dataToPlot.Add(1d);
            }

            // Switches to view 2 with a user-defined legend before the label plot is issued.
            Context.Get().FemApplication().ApplyView(2, LegendModeNew.UserDefined);
            var labelPlotter = new LabelPlotter(model);
            // Only stiffener and girder elements are plotted here; plate elements reach the
            // display only through the group added below.
            var resultPlot = labelPlotter.Plot(dataToPlot.ToArray(), elementIds.ToArray(), new[] { "Stiffener", "Girder" }, true);
            // Distinct drops element ids listed more than once, for example by two entities,
            // before they are grouped.
            var allElementIdsArray = allElementIds.Distinct().ToArray();

            // Grouping happens only when includePanlsIds is set; otherwise the plate ids were
            // never collected and nothing is grouped.
            if (includePanlsIds) Context.Get().FemApplication().AddEntitiesToGroup(MeshType.Element, allElementIdsArray, false);

            Context.Get().FemApplication().DisplayLegend(false);
            // The result is always true; any message from the label plot travels as the error
            // message, so callers must check it rather than the boolean.
            var result = ResultWithErrorMsg.Create(true, resultPlot.ErrorMessage);
            return result;
        }

        /// <summary>
        /// Variant keyed by PlatesLabelType that starts from sections. For each plate it collects
        /// element ids with a color value and, for labeled types, a text at the plate's centre,
        /// then plots everything as one element group.
        /// </summary>
        private bool PlotPlates(IModel model, PlatesLabelType labelType, List<IPanelFinderSection> sections, bool isFromReport, bool bringToFront, bool showMessage, bool includePanelsIds)
        {
            var allPlates = new List<int>();
            var allData = new List<double>();
            var allLabelDimesions = new List<double>();
            var allTexts = new List<string>();
            var plates = GetAllPlatesFromSections(sections);

            switch (labelType)
            {
                case PlatesLabelType.CornerNumbers:
                    // Plate index i picks color value i % 12, so colors cycle through 0 to 11: the
                    // 13th plate (i = 12) gets 0 again, like the first.
                    for (int i = 0; i < plates.Count; i++)
                    {
                        // The label is the number of corner nodes of the plate.
                        allTexts.Add(plates[i].CornerNodes.Count.ToString());
                        // Centre coordinates are appended flat in the same plate order as
                        // allTexts, so each text lines up with its own plate.
                        allLabelDimesions.AddRange(plates[i].GetCenterCoord(model));
                        var elementIds = plates[i].ElementsIds;
                        allPlates.AddRange(elementIds);
                        for (int j = 0; j < elementIds.Count; j++)
                        {
                            allData.Add(i % 12);
                        }
                    }
                    break;

                case PlatesLabelType.Dimensions:
                    for (int i = 0; i < plates.Count; i++)
                    {
                        // Length and width are rounded to two decimals, so 2.3456 and 0.8 give
                        // "[2.35;0.8]"; the decimal separator follows the current culture.
                        allTexts.Add("[" + Math.Round(Convert.ToDouble(plates[i].Length), 2) + ";" + Math.Round(Convert.ToDouble(plates[i].Width), 2) + "]");
                        allLabelDimesions.AddRange(plates[i].GetCenterCoord(model));
                        var elementIds = plates[i].ElementsIds;
                        allPlates.AddRange(elementIds);
                        for (int j = 0; j < elementIds.Count; j++)
                        {
                            allData.Add(i % 12);
                        }
                    }
                    break;

                case PlatesLabelType.Ids:
                    for (int i = 0; i < plates.Count; i++)
                    {
                        // The text is section id, panel id and plate id joined by dots; a plate
                        // that lacks either interface makes the cast throw InvalidCastException.
                        var text = ((IPanelFinderSectionEntity)plates[i]).OwnerSection.Id + "." + ((IPanelFinderPanelEntity)plates[i]).OwnerPanel.Id + "." + plates[i].Id;
                        allTexts.Add(text);
                        allLabelDimesions.AddRange(plates[i].GetCenterCoord(model));
                        var elementIds = plates[i].ElementsIds;
                        allPlates.AddRange(elementIds);
                        for (int j = 0; j < elementIds.Count; j++)
                        {
                            allData.Add(i % 12);
                        }
                    }
                    break;

                // Colors only: no texts or coordinates are gathered, so the label calls below are
                // skipped.
                case PlatesLabelType.None:
                    for (int i = 0; i < plates.Count; i++)
                    {
                        var elementIds = plates[i].ElementsIds;
                        allPlates.AddRange(elementIds);
                        for (int j = 0; j < elementIds.Count; j++)
                        {
                            allData.Add(i % 12);
                        }
                    }
                    break;

                default:
                    // An unlisted label type returns false before any FEM call, so the view is
                    // left untouched.
                    return false;
            }

            // Report mode keeps the current view instead of switching to view 12.
            if (!isFromReport) Context.Get().FemApplication().ApplyView(12, LegendModeNew.UserDefined);
            // Old texts are cleared only when new labels will be placed, so a None plot leaves
            // earlier texts on screen.
            if (labelType != PlatesLabelType.None) Context.Get().FemApplication().DeleteText();
            // The group id is the label type's numeric value plus 100, which gives each label type
            // its own id; the title comes from GetPlotTitleByType.
            Context.Get().FemApplication().PlotElementGroups(Convert.ToInt32(labelType + 100), "Plates Dimensions", GetPlotTitleByType(labelType), allPlates.ToArray(), allData.ToArray(), bringToFront);
            // Texts are placed after the group plot, each at the centre collected for its plate.
            if (labelType != PlatesLabelType.None) Context.Get().FemApplication().PutMultipleText(allTexts.ToArray(), allLabelDimesions.ToArray(), true, 1);
            Context.Get().FemApplication().DisplayLegend(false);
            // The window is raised only outside report mode.
            Context.Get().FemApplication().BringToTop(!isFromReport);

            return true;
        }

        /// <summary>
        /// Flattens the plates of all sections and hands them to the PlatePlotType overload of
        /// PlotPlates.
        /// </summary>
        public bool PlotPlatesFromSections(IModel model, PlatePlotType labelType, List<IPanelFinderSection> sections, bool isFromReport, bool bringToFront, bool showMessage, bool includePanelsIds)
        {
            var plates = GetAllPlatesFromSections(sections);
            return PlotPlates(model, labelType, plates, isFromReport, bringToFront, showMessage, includePanelsIds);
        }

        /// <summary>
        /// Public plate plot keyed by PlatePlotType. Length and width value plots are delegated,
        /// and the remaining types follow the same collect-then-plot pattern as the section
        /// variant, with color i % 12 per plate.
        /// </summary>
        public bool PlotPlates(IModel model, PlatePlotType labelType, List<IPanelFinderPlate> plates, bool isFromReport, bool bringToFront, bool showMessage, bool includePanelsIds)
        {
            var allPlates = new List<int>();
            var allData = new List<double>();
            var allLabelDimesions = new List<double>();
            var allTexts = new List<string>();

            if (labelType == PlatePlotType.LengthValues || labelType == PlatePlotType.WidthValues)
            {
                // The boolean passed on selects width values when true and length values
                // otherwise.
                return PlotDimensionWithColors(model, plates, labelType == PlatePlotType.WidthValues, showMessage);
            }
            else
            {
                if (labelType == PlatePlotType.ColorsAndDimensions)
                {
                    for (int i = 0; i < plates.Count; i++)
                    {
                        // The same "[length;width]" label as the section variant, rounded to two
                        // decimals.
                        allTexts.Add("[" + Math.Round(Convert.ToDouble(plates[i].Length), 2) + ";" + Math.Round(Convert.ToDouble(plates[i].Width), 2) + "]");
                        allLabelDimesions.AddRange(plates[i].GetCenterCoord(model));
                        var elementIds = plates[i].ElementsIds;
                        allPlates.AddRange(elementIds);
                        for (int j = 0; j < elementIds.Count; j++)
                        {
                            allData.Add(i % 12);
                        }
                    }
                }
                else if (labelType == PlatePlotType.ColorsAndCorners)
                {
                    for (int i = 0; i < plates.Count; i++)
                    {
                        allTexts.Add(plates[i].CornerNodes.Count.ToString());
                        allLabelDimesions.AddRange(plates[i].GetCenterCoord(model));
                        var elementIds = plates[i].ElementsIds;
                        allPlates.AddRange(elementIds);
                        for (int j = 0; j < elementIds.Count; j++)
                        {
                            allData.Add(i % 12);
                        }
                    }
                }
                else if (labelType == PlatePlotType.ColorsAndIds)
                {
                    for (int i = 0; i < plates.Count; i++)
                    {
                        // Here the section is reached through the plate's owner panel, which is
                        // cast to IPanelFinderSectionEntity; a plate or panel lacking these
                        // interfaces throws InvalidCastException.
                        var text = ((IPanelFinderSectionEntity)((IPanelFinderPanelEntity)plates[i]).OwnerPanel).OwnerSection.Id + "." + ((IPanelFinderPanelEntity)plates[i]).OwnerPanel.Id + "." + plates[i].Id;
                        allTexts.Add(text);
                        allLabelDimesions.AddRange(plates[i].GetCenterCoord(model));
                        var elementIds = plates[i].ElementsIds;
                        allPlates.AddRange(elementIds);
                        for (int j = 0; j < elementIds.Count; j++)
                        {
                            allData.Add(i % 12);
                        }
                    }
                }
                else if (labelType == PlatePlotType.Colors)
                {
                    for (int i = 0; i < plates.Count; i++)
                    {
                        var elementIds = plates[i].ElementsIds;
                        allPlates.AddRange(elementIds);
                        for (int j = 0; j < elementIds.Count; j++)
                        {
                            allData.Add(i % 12);
                        }
                    }
                }

                // Any other PlatePlotType value reaches these calls with empty arrays.
                if (!isFromReport) Context.Get().FemApplication().ApplyView(12, LegendModeNew.UserDefined);
                if (labelType != PlatePlotType.Colors) Context.Get().FemApplication().DeleteText();
                // The group title is the enum's description text, and the group id is its numeric
                // value plus 100, as in the other overload.
                Context.Get().FemApplication().PlotElementGroups(Convert.ToInt32(labelType + 100), "Plates", labelType.GetDescription(), allPlates.ToArray(), allData.ToArray(), false);
                if (labelType != PlatePlotType.Colors) Context.Get().FemApplication().PutMultipleText(allTexts.ToArray(), allLabelDimesions.ToArray(), true, 1);
                Context.Get().FemApplication().DisplayLegend(false);
                Context.Get().FemApplication().BringToTop(!isFromReport);

                return true;
            }
        }

        /// <summary>
        /// Colors all given plates, then draws one green rectangle for each stiffener position on
        /// every plate that has stiffeners. Returns false on an empty list or on any exception.
        /// </summary>
        public bool DrawStiffenersOnPlates(IModel model, List<IPanelFinderPlate> plates, bool isFromReport = false)
        {
            try
            {
                // An empty list returns false before any FEM call.
                if (plates.Count == 0) return false;
                var allPlates = new List<int>();
                var allCornersCoordinate1 = new List<double>();
                var allCornersCoordinate2 = new List<double>();
                var allCornersCoordinate3 = new List<double>();
                var allCornersCoordinate4 = new List<double>();

                foreach (var plate in plates)
                {
                    // Plates with no stiffeners in either direction add neither elements nor
                    // quads, so they are also left out of the autoscale group.
                    if (plate.StiffenersAlongWidth == 0 && plate.StiffenersAlongLength == 0) continue;
                    var elementIds = plate.ElementsIds;
                    allPlates.AddRange(elementIds);

                    // Each quad adds three numbers to each of the four corner lists, which keeps
                    // the lists aligned index for index.
                    FillStiffenerCorners(model, plate, allCornersCoordinate1, allCornersCoordinate2, allCornersCoordinate3, allCornersCoordinate4);
                }

                // All plates, stiffened or not, are colored first. isFromReport is passed as true
                // so PlotPlates neither switches the view nor raises the window; raising is left
                // to the end of this method.
                PlotPlates(model, PlatePlotType.Colors, plates, true, false, false, false);

                var drawInfo = new List<DrawEntityInfo>();
                // Steps three at a time: quad k takes entries 3k to 3k+2 of each list as its four
                // corners, so i = 6 builds the third quad.
                for (int i = 0; i < allCornersCoordinate1.Count; i += 3)
                {
                    DrawEntityInfo point = new DrawEntityInfo()
                    {
                        Type = DrawEntityType.Quad4,
                        Color = FEMInterface.Enums.FemColor.Green
                    };
                    var p = new List<double[]>();
                    p.Add(new double[] { allCornersCoordinate1[i], allCornersCoordinate1[i + 1], allCornersCoordinate1[i + 2] });
                    p.Add(new double[] { allCornersCoordinate2[i], allCornersCoordinate2[i + 1], allCornersCoordinate2[i + 2] });
                    p.Add(new double[] { allCornersCoordinate3[i], allCornersCoordinate3[i + 1], allCornersCoordinate3[i + 2] });
                    p.Add(new double[] { allCornersCoordinate4[i], allCornersCoordinate4[i + 1], allCornersCoordinate4[i + 2] });
                    point.Points = p;
                    drawInfo.Add(point);
                }
                // All quads go to the FEM application in a single Draw call after the plate plot.
                Context.Get().FemApplication().Draw(drawInfo);
                // Zooms to the elements of the stiffened plates only.
                Context.Get().FemApplication().AutoscaleToGroup(allPlates.ToArray());
                Context.Get().FemApplication().BringToTop(!isFromReport);

                return true;
            }
            catch (Exception e)
            {
                // The plate coloring may already be on screen when this failure path returns
                // false.
                Logger.Log(e);
                return false;
            }
        }

        /// <summary>
        /// Builds a local frame on the plate and appends the corners of the stiffener quads in both
        /// directions to the four shared lists.
        /// </summary>
        private void FillStiffenerCorners(IModel model, IPanelFinderPlate plate, List<double> corners1Xyz, List<double> corners2Xyz, List<double> corners3Xyz, List<double> corners4Xyz)
        {
            var props = model.GetPropertiesByElements(plate.ElementsIds);
            var thicknesses = props.OfType<IThickness>().ToArray();
            // The quad half-height is four times the thickness: the largest T1 among the plate's
            // IThickness properties when any exist, otherwise plate.GetThickness(). T1 values of 8
            // and 12 give 48.
            var maxThickness = plate.GetThickness() * 4;
            if (thicknesses.Length != 0) maxThickness = (float)(thicknesses.Max((prop) => prop.T1) * 4);

            var plateDirectionX = new double[] { plate.Direction[0], plate.Direction[1], plate.Direction[2] };
            // Z is the normalized average element normal; X is plate.Direction as given; Y is the
            // cross product X × Z, which is perpendicular to both.
            var plateDirectionZ = RecognitionMethods.GetAverageNormal(model, plate.ElementsIds);
            Vector.NormalizeVector(ref plateDirectionZ);
            var plateDirectionY = CFunctionsCurvesAndPoints.CrossProductVector3D(plateDirectionX, plateDirectionZ);
            // Corners sit this far above and below the plate along the normal, so each quad is
            // twice this tall.
            var heightVector = new[] { maxThickness * plateDirectionZ[0], maxThickness * plateDirectionZ[1], maxThickness * plateDirectionZ[2] };
            // The centre is taken from the min/max bounding box of the plate's elements.
            var plateCenter = model.GetCenterCoordinateByMinMaxBox(plate.ElementsIds, MeshType.Element);

            // A plate can have quads in both directions; both sets are appended to the same lists.
            if (plate.StiffenersAlongLength > 0)
                FillCoordinatesAlongLength(plate, heightVector, plateDirectionY, corners1Xyz, corners2Xyz, corners3Xyz, corners4Xyz, plateCenter, plateDirectionX);
            // This call passes plateDirectionX and plateCenter in the opposite order to the length
            // call, matching the width method's signature.
            if (plate.StiffenersAlongWidth > 0)
                FillCoordinatesAlongWidth(plate, heightVector, plateDirectionY, corners1Xyz, corners2Xyz, corners3Xyz, corners4Xyz, plateDirectionX, plateCenter);
        }

        /// <summary>
        /// Places quads along X at spacing plate.Length, walking outward from the centre in both
        /// directions until half of LengthWithoutStiffeners is reached; each quad spans
        /// WidthWithoutStiffeners across Y. The loop only ends when a walker reaches the half span,
        /// so it needs a positive step and a non-zero direction.
        /// </summary>
        private void FillCoordinatesAlongLength(IPanelFinderPlate plate, double[] heightVector, double[] plateDirectionY,
            List<double> corners1Xyz, List<double> corners2Xyz, List<double> corners3Xyz, List<double> corners4Xyz, double[] plateCenter, double[] plateDirectionX)
        {
            var plateLength = plate.Length; //actually it will be emulated distance between stiffeners along length (and from/to corner)

            // This is half of WidthWithoutStiffeners along Y, so each quad reaches from one side
            // of the plate to the other.
            var widthVector = new double[] { plateDirectionY[0] * plate.WidthWithoutStiffeners / 2, plateDirectionY[1] * plate.WidthWithoutStiffeners / 2, plateDirectionY[2] * plate.WidthWithoutStiffeners / 2 };
            // Left and right walkers start as copies of the centre and move in opposite directions
            // along X.
            var currentPointLeft = (double[])plateCenter.Clone();
            var currentPointRight = (double[])plateCenter.Clone();
            // The flag is true for an even count. With an even count the first step is half a
            // spacing, giving quads at ±L/2, ±3L/2 and so on. With an odd count step 1 resets both
            // walkers to the centre, so the first pair coincides there, followed by ±L, ±2L and so
            // on.
            var isOddStiffenersAlongLength = (plate.StiffenersAlongLength % 2 == 0);
            var stepNumber = 1;
            while (true)
            {
                //make step first or średnik firts. Depends on Odd or Even.
                currentPointLeft = GetCenteralLeftPoint(currentPointLeft, plateLength, plateDirectionX, stepNumber);
                currentPointRight = GetCentralRightPoint(currentPointRight, plateLength, plateDirectionX, stepNumber);

                //for Odd case..
                if ((stepNumber == 1) && !isOddStiffenersAlongLength)
                {
                    // Odd count: the first pair of quads is placed exactly at the centre.
                    currentPointLeft = (double[])plateCenter.Clone();
                    currentPointRight = (double[])plateCenter.Clone();
                }
                var distanceLeft = Vector.Length(plateCenter, currentPointLeft);
                var distanceRight = Vector.Length(plateCenter, currentPointRight);
                var distanceToMid = plate.LengthWithoutStiffeners / 2.0;
                // The walk stops once a walker reaches the half span or is within the 1 percent
                // tolerance given to IsEqualPercents. With spacing 1, LengthWithoutStiffeners 4
                // and count 3, quads land at 0, 0, -1 and +1; step 3 reaches ±2 and stops. With
                // count 2 they land at ±0.5 and ±1.5.
                if ((distanceLeft >= distanceToMid) || (distanceLeft.IsEqualPercents(distanceToMid, 1))) break;
                // Both walkers move by equal amounts, so in practice the left check already ends
                // the loop.
                if ((distanceRight >= distanceToMid) || (distanceRight.IsEqualPercents(distanceToMid, 1))) break;

                //fill corners to use them when we draw all elements regardless of their type
                var corner1Xyz = GetCornerCoordinate1(heightVector, currentPointLeft, widthVector);
                var corner2Xyz = GetCornerCoordinate2(heightVector, currentPointLeft, widthVector);
                var corner3Xyz = GetCornerCoordinate3(heightVector, currentPointLeft, widthVector);
                var corner4Xyz = GetCornerCoordinate4(heightVector, currentPointLeft, widthVector);

                // The left quad's corners are appended before the right quad's, keeping all four
                // lists parallel.
                corners1Xyz.AddRange(corner1Xyz);
                corners2Xyz.AddRange(corner2Xyz);
                corners3Xyz.AddRange(corner3Xyz);
                corners4Xyz.AddRange(corner4Xyz);

                corner1Xyz = GetCornerCoordinate1(heightVector, currentPointRight, widthVector);
                corner2Xyz = GetCornerCoordinate2(heightVector, currentPointRight, widthVector);
                corner3Xyz = GetCornerCoordinate3(heightVector, currentPointRight, widthVector);
                corner4Xyz = GetCornerCoordinate4(heightVector, currentPointRight, widthVector);

                corners1Xyz.AddRange(corner1Xyz);
                corners2Xyz.AddRange(corner2Xyz);
                corners3Xyz.AddRange(corner3Xyz);
                corners4Xyz.AddRange(corner4Xyz);

                // From step 2 onward each move is a full spacing.
                stepNumber++;
            }
        }

        /// <summary>
        /// Mirror of the length method with X and Y swapped: the step is plate.Width along Y, each
        /// quad spans LengthWithoutStiffeners along X, and the walk stops at half of
        /// WidthWithoutStiffeners.
        /// </summary>
        private void FillCoordinatesAlongWidth(IPanelFinderPlate plate, double[] heightVector, double[] plateDirectionY,
            List<double> corners1Xyz, List<double> corners2Xyz, List<double> corners3Xyz, List<double> corners4Xyz, double[] plateDirectionX, double[] plateCenter)
        {
            var plateLength = plate.Width; //actually it will be emulated distance between stiffeners along length (and from/to corner)

            // This is half of LengthWithoutStiffeners along X, so each quad spans the plate
            // lengthwise.
            var widthVector = new double[] { plateDirectionX[0] * plate.LengthWithoutStiffeners / 2, plateDirectionX[1] * plate.LengthWithoutStiffeners / 2, plateDirectionX[2] * plate.LengthWithoutStiffeners / 2 };
            var stepNumber = 1;
            var currentPointLeft = (double[])plateCenter.Clone();
            var currentPointRight = (double[])plateCenter.Clone();
            // Same even/odd rule as the length method, applied to StiffenersAlongWidth.
            var isOddStiffeners = (plate.StiffenersAlongWidth % 2 == 0);
            while (true)
            {
                //make step first or średnik firts. Depends on Odd or Even.
                currentPointLeft = GetCenteralLeftPoint(currentPointLeft, plateLength, plateDirectionY, stepNumber);
                currentPointRight = GetCentralRightPoint(currentPointRight, plateLength, plateDirectionY, stepNumber);

                //for Odd case..
                if ((stepNumber == 1) && !isOddStiffeners)
                {
                    currentPointLeft = (double[])plateCenter.Clone();
                    currentPointRight = (double[])plateCenter.Clone();
                }
                var distanceLeft = Vector.Length(plateCenter, currentPointLeft);
                var distanceRight = Vector.Length(plateCenter, currentPointRight);
                // The stop limit is half of the width without stiffeners, checked with the same 1
                // percent tolerance.
                var distanceToMid = plate.WidthWithoutStiffeners / 2.0;
                if ((distanceLeft >= distanceToMid) || (distanceLeft.IsEqualPercents(distanceToMid, 1))) break;
                if ((distanceRight >= distanceToMid) || (distanceRight.IsEqualPercents(distanceToMid, 1))) break;

                //fill corners to use them when we draw all elements regardless of their type
                var corner1Xyz = GetCornerCoordinate1(heightVector, currentPointLeft, widthVector);
                var corner2Xyz = GetCornerCoordinate2(heightVector, currentPointLeft, widthVector);
                var corner3Xyz = GetCornerCoordinate3(heightVector, currentPointLeft, widthVector);
                var corner4Xyz = GetCornerCoordinate4(heightVector, currentPointLeft, widthVector);

                corners1Xyz.AddRange(corner1Xyz);
                corners2Xyz.AddRange(corner2Xyz);
                corners3Xyz.AddRange(corner3Xyz);
                corners4Xyz.AddRange(corner4Xyz);

                corner1Xyz = GetCornerCoordinate1(heightVector, currentPointRight, widthVector);
                corner2Xyz = GetCornerCoordinate2(heightVector, currentPointRight, widthVector);
                corner3Xyz = GetCornerCoordinate3(heightVector, currentPointRight, widthVector);
                corner4Xyz = GetCornerCoordinate4(heightVector, currentPointRight, widthVector);

                corners1Xyz.AddRange(corner1Xyz);
                corners2Xyz.AddRange(corner2Xyz);
                corners3Xyz.AddRange(corner3Xyz);
                corners4Xyz.AddRange(corner4Xyz);

                stepNumber++;
            }
        }

        /// <summary>
        /// Returns a new point moved against the direction by the step, halved on step 1: from the
        /// origin with step 2 and direction (1,0,0), step 1 gives (-1,0,0) and step 2 then gives
        /// (-3,0,0).
        /// </summary>
        private double[] GetCenteralLeftPoint(double[] currentPointLeft, float plateLengthModified, double[] plateDirectionX, int stepNumber)
        {
            return (new double[] {
                currentPointLeft[0] - plateLengthModified * plateDirectionX[0] / (stepNumber == 1 ? 2 : 1),
                currentPointLeft[1] - plateLengthModified * plateDirectionX[1] / (stepNumber == 1 ? 2 : 1),
                currentPointLeft[2] - plateLengthModified * plateDirectionX[2] / (stepNumber == 1 ? 2 : 1) });
        }

        /// <summary>
        /// Mirror of GetCenteralLeftPoint, moving along the direction instead of against it.
        /// </summary>
        private double[] GetCentralRightPoint(double[] currentPointRight, float plateLengthModified, double[] plateDirectionX, int stepNumber)
        {
            return (new[] {
               currentPointRight[0] + plateLengthModified * plateDirectionX[0] / (stepNumber == 1 ? 2 : 1),
                currentPointRight[1] + plateLengthModified * plateDirectionX[1] / (stepNumber == 1 ? 2 : 1),
               currentPointRight[2] + plateLengthModified * plateDirectionX[2] / (stepNumber == 1 ? 2 : 1) });
        }

        /// <summary>
        /// The four corners go around a rectangle centred on the point: 1 = P - w + h, 2 = P - w -
        /// h, 3 = P + w - h, 4 = P + w + h. The rectangle is 2|w| wide across the plate and 2|h|
        /// tall through its thickness direction.
        /// </summary>
        private double[] GetCornerCoordinate1(double[] heightVector, double[] currentCenterPoint, double[] widthVector)
        {
            var corner1 = new double[] { currentCenterPoint[0] - widthVector[0] + heightVector[0], currentCenterPoint[1] - widthVector[1] + heightVector[1], currentCenterPoint[2] - widthVector[2] + heightVector[2] };

            return corner1;
        }

        /// <summary>
        /// The lower corner on the -w side, next after corner 1 around the rectangle.
        /// </summary>
        private double[] GetCornerCoordinate2(double[] heightVector, double[] currentCenterPoint, double[] widthVector)
        {
            var corner2 = new double[] { currentCenterPoint[0] - widthVector[0] - heightVector[0], currentCenterPoint[1] - widthVector[1] - heightVector[1], currentCenterPoint[2] - widthVector[2] - heightVector[2] };

            return corner2;
        }

        /// <summary>
        /// The lower corner on the +w side; the parameter is used as the quad centre like in the
        /// other corner methods.
        /// </summary>
        private double[] GetCornerCoordinate3(double[] heightVector, double[] currentPointLeft, double[] widthVector)
        {
            var corner3 = new double[] { currentPointLeft[0] + widthVector[0] - heightVector[0], currentPointLeft[1] + widthVector[1] - heightVector[1], currentPointLeft[2] + widthVector[2] - heightVector[2] };

            return corner3;
        }

        /// <summary>
        /// The upper corner on the +w side, which closes the loop back to corner 1.
        /// </summary>
        private double[] GetCornerCoordinate4(double[] heightVector, double[] currentCenterPoint, double[] widthVector)
        {
            var corner4 = new double[] { currentCenterPoint[0] + widthVector[0] + heightVector[0], currentCenterPoint[1] + widthVector[1] + heightVector[1], currentCenterPoint[2] + widthVector[2] + heightVector[2] };

            return corner4;
        }

        /// <summary>
        /// Collects all panels of the sections and plots them through PlotPanels with the same
        /// report and bring-to-front flags.
        /// </summary>
        public bool PlotPanelsFromSections(IModel model, PanelPlotType labelType, List<IPanelFinderSection> sections, bool isFromReport, bool bringToFront, bool showMessage)
        {
            var panels = GetAllPanelsFromSections(sections);
            return PlotPanels(model, labelType, panels, isFromReport, bringToFront);
        }

        /// <summary>
        /// Gathers the draw data each panel supplies for its dummy stiffeners and draws it in one
        /// call. Returns false after logging any exception.
        /// </summary>
        private bool PlotDummyStiffeners(IModel model, List<IPanelFinderPanel> panels, bool isFromReport, bool bringToFront)
        {
            try
            {
                List<DrawEntityInfo> drawInfo = new List<DrawEntityInfo>();

                foreach (var panel in panels)
                {
                    // Only panels whose concrete type is PanelFinderPanel contribute; a null
                    // panel, another implementation or a null result from
                    // GetDummyStiffenersDrawPlotData is skipped by the pattern match.
                    if ((panel as PanelFinderPanel)?.GetDummyStiffenersDrawPlotData(model) is IEnumerable<DrawEntityInfo> drawData)
                    {
                        drawInfo.AddRange(drawData);
                    }
                }
                // Draw is called even when no panel supplied data, in which case the list is
                // empty.
                Context.Get().FemApplication().Draw(drawInfo);

                // The window is raised only when bringToFront is requested and not in report mode.
                if (bringToFront && !isFromReport) Context.Get().FemApplication().BringToTop(true);
                return true;
            }
            catch (Exception e)
            {
                Logger.Log(e);
                return false;
            }
        }
    }
}
