/*
 * Turns panel finder results (panels, stiffeners and girders, plates and sections) into drawing
 * commands on the FEM application returned by Context.Get().FemApplication(), and also gathers
 * element ids, exports section groups, clears panels and raises notifications. Most plot methods
 * work the same way. They build a list of element ids and a parallel list with one color index per
 * element. When labels are wanted, they also build a list of label strings and a flat list of
 * label coordinates. The element group is plotted first and the labels are written after it, then
 * the legend is hidden and the window may be raised. Report requests skip the iso view and do not
 * raise the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Entity;
using DALTEDOR.FEM;
using DALTEDOR.FEMInterface.Enums;
using ModelInterface;
using ModelInterface.Entity_Comparer;
using ModelInterface.Stiffened_Panel_Finder;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections;

using static DALTEDOR.FEM.Context;
using CommonInterfaces;
namespace DALTEDOR.Model.PanelFindersNew
{
    partial class StiffenedPanelFinder 
    {


        /// <summary>
        /// Plot panels combined mesh
        /// </summary>
        /// <param name="model">Model</param>
        /// <param name="labelType">Plot text type</param>
        /// <param name="panels">All panels</param>
        /// <param name="isFromReport">If the request comes from the report</param>
        /// <param name="bringToFront">Bring the femap to ForeGround</param>
        /// <returns></returns>
        public bool PlotPanels(IModel model, PanelPlotType labelType, List<IPanelFinderPanel> panels, bool isFromReport, bool bringToFront)
        {


            // Dummy stiffeners have their own plotting path, so this request leaves here and none
            // of the lists below are built.
            if (labelType == PanelPlotType.DummyStiffeners)
            {
                return PlotDummyStiffeners(model, panels, isFromReport, bringToFront);

            }

            // ids and values stay parallel, one color value per element id. values1 holds one
            // label per panel and dummyValues holds that label's coordinates.
            var ids = new List<int>();
            var values = new List<double>();
            var dummyValues = new List<double>();
            var values1 = new List<string>();
            if (labelType == PanelPlotType.Colors)
            {
                for (int i = 0; i < panels.Count; i++)
                {
                    var panelsElementsIds = panels[i].ElementsIds;
                    ids.AddRange(panelsElementsIds);
                    for (int j = 0; j < panelsElementsIds.Count; j++)
                    {
                        // The color index cycles through twelve values, so panel 0 gets 0, panel
                        // 11 gets 11 and panel 12 wraps back to 0. Neighbouring panels get
                        // different colors, and the palette repeats only every twelfth panel.
                        values.Add((double)(i % 12));
                    }
                }
            }
            else if (labelType == PanelPlotType.ColorsAndIds)
            {
                for (int i = 0; i <= panels.Count - 1; i++)
                {
                    // The label joins the owner section id and the panel id with a dot, so panel 7
                    // of section 3 shows as "3.7".
                    var s = panels[i].OwnerSection.Id + "." + panels[i].Id;
                    values1.Add(s);
                    var currentPanelElementsIds = panels[i].ElementsIds.ToArray();
                    // The label is placed at the average node coordinate of the panel's elements.
                    // Each panel adds its coordinates in the same order as its label in values1,
                    // so PutMultipleText can pair them up.
                    dummyValues.AddRange(model.GetNodesAverageCoordinate(currentPanelElementsIds, MeshType.Element));
                    ids.AddRange(currentPanelElementsIds);
                    for (int j = 0; j <= currentPanelElementsIds.Length - 1; j++)
                    {
                        values.Add((double)(i % 12));
                    }
                }
            }
            else
            {
                // Any label type other than the three handled above returns false before the FEM
                // application is touched.
                return false;
            }


            if (!isFromReport)
            {
                // Plots started from a report keep the current view. Interactive plots switch to
                // the iso view with a user defined legend mode first.
                Context.Get().FemApplication().ApplyView(LViews.isoView, LegendModeNew.UserDefined);
            }

            // Text left from an earlier labelled plot is removed before the new labels are
            // written, so old and new labels don't overlap.
            if (labelType == PanelPlotType.ColorsAndIds) Context.Get().FemApplication().DeleteText();


            // The group id is the enum's underlying value plus 100, so a member whose value is 1
            // plots as group 101. Each plot type keeps its own group.
            Context.Get().FemApplication().PlotElementGroups(Convert.ToInt32(labelType + 100), "Panels", labelType.GetDescription(), ids.ToArray(), values.ToArray(), false);
            if (labelType == PanelPlotType.ColorsAndIds)
            {
                // Labels are written after the element group is plotted. Writing them in the other
                // order would risk the plot hiding or replacing them.
                Context.Get().FemApplication().PutMultipleText(values1.ToArray(), dummyValues.ToArray(), true);
            }


            Context.Get().FemApplication().DisplayLegend(false);

            // The window is raised only when the caller asks for it and the request is not from a
            // report.
            if (bringToFront && !isFromReport)
                Context.Get().FemApplication().BringToTop(true);
            return true;
        }

        /// <summary>
        ///  Plot Stiffeners and girders
        /// </summary>
        /// <param name="model">Model</param>
        /// <param name="labelType">Plot Text option</param>
        /// <param name="sections">Sections</param>
        /// <param name="isFromReport">If the request comes from the report</param>
        /// <param name="bringToFront">Bring the femap to ForeGround</param>
        /// <param name="showMessage">Ask for user's confirmation</param>
        /// <param name="includePanelsIds">If preview panels</param>
        /// <returns></returns>
        public ResultWithErrorMsg<bool> PlotStiffenersGirderFromSections(IModel model, StiffenerGirderPlotType labelType, List<IPanelFinderSection> sections, bool isFromReport, bool bringToFront, bool showMessage, bool includePanelsIds)
        {
            // Every stiffener of every given section is gathered into one list, then the
            // list-based overload does the plotting.
            var stiffeners = GetAllStiffenersFromSections(sections);
            return PlotStiffenersGirders(model, labelType, stiffeners, isFromReport, bringToFront, showMessage,
                includePanelsIds);
        }

        /// <summary>
        /// Plots stiffeners and girders in the style chosen by labelType. Dimension,
        /// stiffener-or-girder and sniped-or-continuous styles are handed to dedicated methods and
        /// return their results. The color styles fill the parallel lists here and plot them below.
        /// </summary>
        public ResultWithErrorMsg<bool> PlotStiffenersGirders(IModel model, StiffenerGirderPlotType labelType, List<IPanelFinderStiffener> girders, bool isFromReport, bool bringToFront, bool showMessage, bool includePanelsIds)
        {


            var ids = new List<int>();
            var values = new List<double>();
            var dummyValues = new List<double>();
            var values1 = new List<string>();

            switch (labelType)
            {
                case StiffenerGirderPlotType.LengthValues:
                    // The dimension styles share one plotting routine and differ only in the
                    // function that computes the per-element value.
                    return PlotStiffenersGirdersDimensions(model, girders, GetStiffenersElementsLengthValues,
                        showMessage);
                case StiffenerGirderPlotType.WidthValues:
                    return PlotStiffenersGirdersDimensions(model, girders, GetStiffenersElementsWidthValues,
                        showMessage);
                case StiffenerGirderPlotType.LgValues:
                    return PlotStiffenersGirdersDimensions(model, girders, GetStiffenersElementsLgValues,
                        showMessage);
                case StiffenerGirderPlotType.LtValues:
                    return PlotStiffenersGirdersDimensions(model, girders, GetStiffenersElementsLtValues,
                        showMessage);
                case StiffenerGirderPlotType.StiffenerOrGirder:
                    return PlotAllStiffenersAndGirders(model, girders, includePanelsIds);
                case StiffenerGirderPlotType.SnipedOrContinuous:
                    return PlotStiffenersType(model, girders, showMessage, includePanelsIds);
                case StiffenerGirderPlotType.Colors:
                    for (int i = 0; i < girders.Count; i++)
                    {
                        var currentMcGirderElementsIds = girders[i].ElementsIds.ToArray();
                        ids.AddRange(currentMcGirderElementsIds);
                        for (int j = 0; j < currentMcGirderElementsIds.Length; j++)
                        {
                            // As with panels, the color index wraps every twelve girders: girder
                            // 13 gets index 1.
                            values.Add((double)(i % 12));
                        }
                    }

                    break;
                case StiffenerGirderPlotType.ColorsAndIds:
                    for (int i = 0; i < girders.Count; i++)
                    {
                        // Label is the owner panel id and the girder id joined by a dot, placed at
                        // the girder's center coordinate.
                        values1.Add(girders[i].OwnerPanel.Id+ "." + girders[i].Id.ToString());
                        dummyValues.AddRange(girders[i].GetCenterCoord(model));
                        var currentMcGirdersElementsIds = girders[i].ElementsIds.ToArray();

                        ids.AddRange(currentMcGirdersElementsIds);
                        for (int j = 0; j < currentMcGirdersElementsIds.Length; j++)
                        {
                            values.Add((double)(i % 12));
                        }
                    }

                    break;
                case StiffenerGirderPlotType.ColorsAndLength:
                    for (int i = 0; i < girders.Count; i++)
                    {

                        // InvariantCulture always writes a period as the decimal separator,
                        // whatever the user's locale. A length that Round(3) turns into 1.235
                        // shows as "1.235".
                        values1.Add(girders[i].Length.Round(3).ToString(System.Globalization.CultureInfo.InvariantCulture));
                        dummyValues.AddRange(girders[i].GetCenterCoord(model));
                        var currentMcGirdersElementsIds = girders[i].ElementsIds.ToArray();
                        ids.AddRange(currentMcGirdersElementsIds);
                        for (int j = 0; j < currentMcGirdersElementsIds.Length; j++)
                        {
                            values.Add((double)(i % 12));
                        }
                    }
                    break;
                case StiffenerGirderPlotType.ColorsAndWidth:
                    for (int i = 0; i < girders.Count; i++)
                    {
                        values1.Add(girders[i].Width.Round(3).ToString(System.Globalization.CultureInfo.InvariantCulture));
                        dummyValues.AddRange(girders[i].GetCenterCoord(model));
                        var currentMcGirdersElementsIds = girders[i].ElementsIds.ToArray();
                        ids.AddRange(currentMcGirdersElementsIds);
                        for (int j = 0; j < currentMcGirdersElementsIds.Length; j++)
                        {
                            values.Add((double)(i % 12));
                        }
                    }
                    break;
                // Any other type leaves the lists empty and still reaches the plotting calls
                // below.
                default:
                    break;
            }


            if (!isFromReport)
            {
                Context.Get().FemApplication().ApplyView(LViews.isoView, LegendModeNew.UserDefined);
            }

            // Every style except plain Colors writes labels, so older text is cleared first.
            if (labelType != StiffenerGirderPlotType.Colors) Context.Get().FemApplication().DeleteText();


            // Unlike PlotPanels, this method passes bringToFront to PlotElementGroups.
            Context.Get().FemApplication().PlotElementGroups(Convert.ToInt32(labelType + 100), "Stiffeners and Girders", labelType.GetDescription(), ids.ToArray(), values.ToArray(), bringToFront);
            if (labelType != StiffenerGirderPlotType.Colors)
            {
                Context.Get().FemApplication().PutMultipleText(values1.ToArray(), dummyValues.ToArray(), true);
            }


            Context.Get().FemApplication().DisplayLegend(false);

            // The window is always raised for interactive requests and never for report requests,
            // whatever bringToFront says.
            Context.Get().FemApplication().BringToTop(!isFromReport);
            return ResultWithErrorMsg.Create(true);
        }

        /// <summary>
        /// Flattens the sections into their panels and forwards to the panel overload.
        /// </summary>
        private void PreviewPanelsElements(List<IPanelFinderSection> sections, bool bringToFront ,bool includePanelsIds, List<int> elemIDs)
        {
            PreviewPanelsElements(GetAllPanelsFromSections(sections), bringToFront, includePanelsIds, elemIDs);
        }

        /// <summary>
        /// When includePanelsIds is set and at least one element was plotted, every panel element
        /// is previewed on top of the plot. When it is not set, the method only passes bringToFront
        /// to BringToTop, and the callers in this file pass false.
        /// </summary>
        private void PreviewPanelsElements(List<IPanelFinderPanel> panels,  bool bringToFront, bool includePanelsIds,List<int> elemIDs)
        {
            if (includePanelsIds)
            {
                // Previewing is skipped when the plot itself produced no elements, so an empty
                // plot gets no panel preview.
                if (elemIDs.Count <= 0) return;
                var elementsPanels = new List<int>();
                foreach (var item in panels)
                {
                    elementsPanels.AddRange(item.ElementsIds);
                }
                Context.Get().FemApplication().PreviewEntities(MeshType.Element, elementsPanels);

            }
            else
            {
                Context.Get().FemApplication().BringToTop(bringToFront);
            }
        }

        private bool PlotGirders(IModel model, PlatesLabelType labelType, List<IPanelFinderSection> sections, bool isFromReport, bool bringToFront, bool showMessage, bool includePanelsIds)
        {

            // Get All Mc data

            var ids = new List<int>();
            var values = new List<double>();
            var dummyValues = new List<double>();
            var values1 = new List<string>();
            // Only members whose StiffenerOrGirderDummy is Girder are kept, so plain stiffeners
            // never appear in this plot.
            var stiffeners = GetAllStiffenersFromSections(sections).Select(t => t).Where(t2 => t2.StiffenerOrGirderDummy == PanelFinderStiffenerOrGirder.Girder).ToList();
            if (labelType == PlatesLabelType.None)
            {

                for (int i = 0; i < stiffeners.Count; i++)
                {
                    var stiffenerCurrentElementsIds = stiffeners[i].ElementsIds.ToArray();


                    ids.AddRange(stiffenerCurrentElementsIds);
                    for (int j = 0; j < stiffenerCurrentElementsIds.Length; j++)
                    {
                        // Each girder's elements share one color index, and the index wraps every
                        // twelve girders.
                        values.Add((double)(i % 12));
                    }
                }



            }
            else if (labelType == PlatesLabelType.Ids)
            {
                for (int i = 0; i < stiffeners.Count; i++)
                {
                    // Label text is "ownerPanelId.girderId", written at the girder's center
                    // coordinate.
                    values1.Add(stiffeners[i].OwnerPanel.Id + "." + stiffeners[i].Id.ToString());

                    dummyValues.AddRange(stiffeners[i].GetCenterCoord(model));
                    var stiffenerCurrentElementsIds = stiffeners[i].ElementsIds.ToArray();

                    ids.AddRange(stiffenerCurrentElementsIds);
                    for (int j = 0; j < stiffenerCurrentElementsIds.Length; j++)
                    {
                        values.Add((double)(i % 12));
                    }
                }
            }
            else if (labelType == PlatesLabelType.Dimensions)
            {
                for (int i = 0; i < stiffeners.Count; i++)
                {
                    // The dimension label is the girder length after Round(3), formatted with a
                    // period decimal separator.
                    values1.Add(stiffeners[i].Length.Round(3).ToString(System.Globalization.CultureInfo.InvariantCulture));

                    dummyValues.AddRange(stiffeners[i].GetCenterCoord(model));
                    var stiffenerCurrentElementsIds = stiffeners[i].ElementsIds.ToArray();

                    ids.AddRange(stiffenerCurrentElementsIds);
                    for (int j = 0; j < stiffenerCurrentElementsIds.Length; j++)
                    {
                        values.Add((double)(i % 12));
                    }
                }
            }
            else
            {
                // Label types other than None, Ids and Dimensions return false and draw nothing.
                return false;
            }


            if (!isFromReport)
            {
                Context.Get().FemApplication().ApplyView(LViews.isoView, LegendModeNew.UserDefined);
            }

            // Old text is cleared for any label type whose underlying value is nonzero. It is
            // cleared before the new plot and its labels are drawn.
            if (labelType != 0) Context.Get().FemApplication().DeleteText();


            // The title comes from GetPlotTitleByType. The group id is the label type's value plus
            // 100.
            Context.Get().FemApplication().PlotElementGroups(Convert.ToInt32(labelType + 100), "Plates Dimensions", GetPlotTitleByType(labelType), ids.ToArray(), values.ToArray(), bringToFront);
            // The panel preview runs after the group plot and receives the plotted ids. It
            // previews only when the caller asked for panel ids and something was plotted.
            PreviewPanelsElements(sections, false,includePanelsIds, ids);

            if (labelType != PlatesLabelType.None)
            {
                Context.Get().FemApplication().PutMultipleText(values1.ToArray(), dummyValues.ToArray(), true);
            }


            Context.Get().FemApplication().DisplayLegend(false);
            Context.Get().FemApplication().BringToTop(!isFromReport);
            return true;
        }
        private bool PlotStiffeners(IModel model, PlatesLabelType labelType, List<IPanelFinderSection> sections, bool isFromReport, bool bringToFront, bool showMessage, bool includePanelsIds)
        {

            // Get All Mc data

            var ids = new List<int>();
            var values = new List<double>();
            var dummyValues = new List<double>();
            var values1 = new List<string>();
            // Unlike PlotGirders, this keeps every stiffener from the sections without filtering
            // by kind.
            List<IPanelFinderStiffener> stiffeners = GetAllStiffenersFromSections(sections);

            switch (labelType)
            {
                case PlatesLabelType.None:
                    for (int i = 0; i < stiffeners.Count; i++)
                    {
                        var stiffenerCurrentElementsIds = stiffeners[i].ElementsIds.ToArray();


                        ids.AddRange(stiffenerCurrentElementsIds);
                        for (int j = 0; j < stiffenerCurrentElementsIds.Length; j++)
                        {
                            // Color index per stiffener, wrapping every twelve: stiffener 24 gets
                            // index 0.
                            values.Add((double)(i % 12));
                        }
                    }
                    break;
                case PlatesLabelType.Ids:
                    for (int i = 0; i < stiffeners.Count; i++)
                    {
                        // Label is "ownerPanelId.stiffenerId", positioned at the stiffener's
                        // center coordinate.
                        values1.Add(stiffeners[i].OwnerPanel.Id + "." + stiffeners[i].Id.ToString());

                        dummyValues.AddRange(stiffeners[i].GetCenterCoord(model));
                        var stiffenerCurrentElementsIds = stiffeners[i].ElementsIds.ToArray();

                        ids.AddRange(stiffenerCurrentElementsIds);
                        for (int j = 0; j < stiffenerCurrentElementsIds.Length; j++)
                        {
                            values.Add((double)(i % 12));
                        }
                    }
                    break;
                case PlatesLabelType.Dimensions:
                    for (int i = 0; i < stiffeners.Count; i++)
                    {
                        // Length label after Round(3), written with InvariantCulture so the
                        // decimal separator is always a period.
                        values1.Add(stiffeners[i].Length.Round(3).ToString(System.Globalization.CultureInfo.InvariantCulture));

                        dummyValues.AddRange(stiffeners[i].GetCenterCoord(model));
                        var stiffenerCurrentElementsIds = stiffeners[i].ElementsIds.ToArray();

                        ids.AddRange(stiffenerCurrentElementsIds);
                        for (int j = 0; j < stiffenerCurrentElementsIds.Length; j++)
                        {
                            values.Add((double)(i % 12));
                        }
                    }
                    break;
                default:
                    // Unhandled label types return false before any view or plot call.
                    return false;
            }

            if (!isFromReport)
            {
                Context.Get().FemApplication().ApplyView(LViews.isoView, LegendModeNew.UserDefined);
            }

            // Clears earlier text for any label type whose underlying value is nonzero.
            if (labelType != 0)
            {
                Context.Get().FemApplication().DeleteText();
            }


            // Passes false for bringing the window forward here; raising is handled by BringToTop
            // below.
            Context.Get().FemApplication().PlotElementGroups(Convert.ToInt32(labelType + 100), "Plates Dimensions", GetPlotTitleByType(labelType), ids.ToArray(), values.ToArray(), false);
            PreviewPanelsElements(sections, false, includePanelsIds, ids);


            if (labelType != PlatesLabelType.None)
            {
                Context.Get().FemApplication().PutMultipleText(values1.ToArray(), dummyValues.ToArray(), true);
            }


            Context.Get().FemApplication().DisplayLegend(false);
            Context.Get().FemApplication().BringToTop(!isFromReport);
            return true;
        }


        /// <summary>
        /// Draws three colored arrows per plate at the plate's element center to show its
        /// coordinate system, over a colored plate plot, then zooms to the plates. Errors are
        /// logged and reported as false.
        /// </summary>
        public bool PlotPlateCoordinateSystems(IModel model, List<IPanelFinderPlate> plates, bool isFromReport = false)
        {

            try
            {


                // An empty plate list returns false at once, so no plot or arrows are drawn.
                if (plates.Count == 0) return false;

                var elementsIds = new List<int>();

                var arrowsStartLocation = new List<double>();
                var arrowsVectors = new List<double>();
                var arrowsSizes = new List<double>();
                var arrowsColors = new List<ArrowColor>();

                foreach (var plate in plates)
                {


                    var center = model.GetNodesAverageCoordinate(plate.ElementsIds, MeshType.Element);

                    // Arrow length is a quarter of the shorter plate side. A plate 2.0 long and
                    // 0.8 wide gets arrows 0.2 long.
                    var arrowsSize = Math.Min(plate.LengthWithoutStiffeners, plate.WidthWithoutStiffeners) / 4.0F;

                    var vectors = plate.GetCoordinateSystemVectors(model);
                    var vectorId = 0;
                    elementsIds.AddRange(plate.ElementsIds);
                    foreach (var vector in vectors)
                    {
                        // Every vector repeats the plate center as its start point, so start
                        // locations, vectors and sizes stay aligned entry by entry.
                        arrowsStartLocation.AddRange(center);
                        arrowsVectors.AddRange(vector.Xyz);
                        arrowsSizes.Add(arrowsSize);
                        // The first, second and third vectors are colored red, green and blue in
                        // that order.
                        if (vectorId == 0)
                        {
                            arrowsColors.Add(ArrowColor.Red);

                        }
                        else if (vectorId == 1)
                        {
                            arrowsColors.Add(ArrowColor.Green);

                        }
                        else if (vectorId == 2)
                        {
                            arrowsColors.Add(ArrowColor.Blue);

                        }

                        vectorId++;
                    }

                }

                // The plates are plotted in colors first so the arrows drawn next appear on top of
                // them.
                PlotPlates(model, PlatePlotType.Colors, plates, true,false, false, false);


                Context.Get().FemApplication().DrawArrows(
                    arrowsStartLocation.ToArray(), arrowsVectors.ToArray(), arrowsSizes.ToArray(),
                    arrowsColors.ToArray());
                // The view is autoscaled to the elements of all plates together.
                Context.Get().FemApplication().AutoscaleToGroup(elementsIds.ToArray());
                Context.Get().FemApplication().BringToTop(!isFromReport);
            }
            catch (Exception x)
            {
                // Any exception from gathering or drawing is logged and turned into a false
                // result.
                Logger.Log(x);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks each section to clear its own panels. The section objects themselves stay in the
        /// collection.
        /// </summary>
        public void ClearPanelsFromSections(ICollectionIdTitle<IPanelFinderSection> sections)
        {
            foreach (var item in sections)
            {
                item.ClearPanels();
            }
        }

        public void ClearAllPanels()
        {
            // Applies the clearing to every section the finder holds in Sections.
            ClearPanelsFromSections(Sections);
        }

        /// <summary>
        /// Collects the section item element ids of every id found in Sections. Ids with no
        /// matching section are skipped. The result is de-duplicated and returned as the items of a
        /// SelectionRule over the finder's Model and RecognitionTools.
        /// </summary>
        public int[] GetSectionsElements(IModel model, int[] ids)
        {
            var elementsIds = new List<int>();
            IPanelFinderSection sec;

// Iterate through each supplied ID
            foreach (var id in ids)
            {
                sec = Sections.GetById(id);

                if (sec == null) continue;

                elementsIds.AddRange(sec.GetSectionItemsElementIds());
            }

            var selection = new Selection.SelectionRule(Model,RecognitionTools,MeshType.Element);

              // Distinct removes elements shared by several sections before they reach the
              // selection rule.
              selection.AddElements(elementsIds.Distinct().ToArray());




              return selection.Items();
        }
        /// <summary>
        /// Flattens the element ids of every plate of the given panels. Distinct keeps only the
        /// first occurrence of each id, in the order they were met.
        /// </summary>
        public int[] GetElementsFromDefinedPanels(IModel model, List<IPanelFinderPanel> panels)
        {
            List<int> ElementsIds = new List<int>();

            foreach (IPanelFinderPanel panel in panels)
            {
                ElementsIds.AddRange(panel.Plates.SelectMany(plate => plate.ElementsIds));
            }

            var selection = ElementsIds.Distinct().ToArray();

            return selection;
        }
        /// <summary>
        /// Gathers the section item element ids of every given section into a Selection over the
        /// model and returns its Entities.
        /// </summary>
        public int[] GetPanelElementsFromDefinedSections(IModel model, List<IPanelFinderSection> panels)
        {
            var selection = new Selection.Selection(model, MeshType.Element);

            List<int> ints = new List<int>();

            for (int i = 0; i <= panels.Count - 1; i++)
            {
                ints.AddRange(panels[i].GetSectionItemsElementIds());
            }

            selection.Add(ints);

            return selection.Entities;
        }

        /// <summary>
        /// Collects the plates of all selected panels first, then all their element ids, and
        /// returns them through a Selection over the model.
        /// </summary>
        public int[] GetAllPlatesElements(IModel model, List<IPanelFinderPanel> selectedPanels)
        {
            var selection = new Selection.Selection(model, MeshType.Element);
            List<int> ints = new List<int>();
            List<IPanelFinderPlate> platesList = new List<IPanelFinderPlate>();
            for (int i = 0; i <= selectedPanels.Count - 1; i++)
            {
                platesList.AddRange(selectedPanels[i].Plates);
            }

            for (int i = 0; i <= platesList.Count - 1; i++)
            {
                ints.AddRange(platesList[i].ElementsIds);
            }

            selection.Add(ints);

            return selection.Entities;
        }


        public void ExportPlatesBySections(IModel model, IRecognitionTools recognitionTools, PlatesLabelType labelType, bool isGroup, List<IPanelFinderSectionEntity> plates, IProgressCallback callBack)
        {
            /// Plates of Each Section
            Dictionary<int, List<IPanelFinderSectionEntity>> sectionsPlatesDictionary;
            // Groups the entities by owner section id. Five entities in sections 2, 2, 4, 4, 4
            // give two entries holding 2 and 3 entities.
            sectionsPlatesDictionary = plates.GroupBy(p => p.OwnerSection.Id).ToDictionary(
                keySelector: g => g.Key,
                elementSelector: g => g.ToList());

            foreach (var item in sectionsPlatesDictionary)
            {
                List<string> values = new List<string>();
                List<double> locationValues = new List<double>();
                int groupId = 0;
                var elementsIdsList = new List<int>();
                List<double> CoodinationList = new List<double>();

                var section = Sections.GetById(item.Key);

                if (section == null)
                {
                    // Entities whose section id is not found in Sections are not exported.
                    continue;
                }

                // Distinct keeps an element once even when several entities of the section contain
                // it.
                var elementsIds = item.Value.SelectMany(p => p.ElementsIds).Distinct().ToArray();
                FillParameters(item.Value, ref groupId, elementsIdsList, CoodinationList);

                // The name is the section title followed by the entity count, such as "Deck . 3
                // entities".
                var name = $"{section.Title} . {item.Value.Count} entities";

                // With isGroup set, the elements are exported through the FEM application.
                // Otherwise they are added to the model as an element component.
                if (isGroup)
                {
                    Context.Get().FemApplication().Export(name, elementsIds, values, locationValues);
                }
                else
                {
                    model.AddComponent(name, MeshType.Element, elementsIds, recognitionTools, "");
                }
            }
        }

        #region Notifications
        /// <summary>
        /// Explicit add and remove accessors forward subscriptions to the _platesModifiedEvent
        /// delegate.
        /// </summary>
        public event PlatesModifiedEventHandler PlatesModified
        {
            add
            {
                _platesModifiedEvent += value;
            }
            remove
            {
                _platesModifiedEvent -= value;
            }
        }

        public void OnPlatesModified()
        {
            // The null-conditional call makes raising the event a no-op when there are no
            // subscribers.
            _platesModifiedEvent?.Invoke();
        }



        /// <summary>
        /// After a material yield change, every plate of every section recomputes its parameters
        /// against the model. Null entries are skipped.
        /// </summary>
        public void OnMaterialYieldChanged(IModel model)
        {
            var sections = GetAllSections();

            for (int i = 0; i <= sections.Count - 1; i++)
            {
                var panels = sections[i].GetAllPlates();
                foreach (var panel in panels)
                {
                    panel?.UpdateParameters(model);
                }
            }
        }
        #endregion


    }
}
