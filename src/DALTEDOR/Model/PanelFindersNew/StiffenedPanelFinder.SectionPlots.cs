/*
 * Gathers stiffeners and welds out of panel-finder sections and sends element ids, each paired
 * with one value, to the FEM application for colour and label plots. The Get methods walk section,
 * then panel, then item, and order stiffeners by StiffenerOrGirderDummy; two of them also fill a
 * caller-supplied owner-title list that lines up with the returned items. The plot methods build
 * parallel lists of element ids and values, set a view through Context.Get().FemApplication(),
 * plot, add optional text labels and set the legend. Group colours cycle through i % 12, so item 0
 * and item 12 get the same colour index.
 */
using DALTEDOR.Model.Entity;
using ModelInterface;
using ModelInterface.Entity_Comparer;
using ModelInterface.Stiffened_Panel_Finder;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEM;
using System;
using System.Collections.Generic;
using System.Linq;
using ModelInterface.Weld_Finder;
using Common;

namespace DALTEDOR.Model.PanelFindersNew
{
    public partial class StiffenedPanelFinder : EntityIdTitle, IStiffenedPanelFinder
    {
        #region Get

        /// <summary>
        /// Gets the sections from GetAllSections and concatenates their stiffeners in section order
        /// before sorting.
        /// </summary>
        public List<IPanelFinderStiffener> GetAllStiffeners()
        {
            var sections = GetAllSections();
            var stiffeners = new List<IPanelFinderStiffener>();
            for (var i = 0; i <= sections.Count - 1; i++)
            {
                stiffeners.AddRange(sections[i].GetAllStiffeners());
            }

            // OrderBy is a stable sort, so stiffeners with equal StiffenerOrGirderDummy keys keep
            // their section order.
            stiffeners = stiffeners.OrderBy(kp => kp.StiffenerOrGirderDummy).ToList();
            return stiffeners;
        }
        /// <summary>
        /// Works like GetAllStiffeners but collects each section's removed stiffeners instead.
        /// </summary>
        public List<IPanelFinderStiffener> GetAllStiffenersRemoved()
        {
            var sections = GetAllSections();
            var stiffeners = new List<IPanelFinderStiffener>();
            for (var i = 0; i <= sections.Count - 1; i++)
            {
                stiffeners.AddRange(sections[i].GetAllStiffenersRemoved());
            }

            stiffeners = stiffeners.OrderBy(kp => kp.StiffenerOrGirderDummy).ToList();
            return stiffeners;
        }

        /// <summary>
        /// Works like GetAllStiffeners but reads the caller's sections rather than GetAllSections;
        /// an empty list gives an empty result.
        /// </summary>
        public List<IPanelFinderStiffener> GetAllStiffenersFromSections(List<IPanelFinderSection> sections)
        {
            var stiffeners = new List<IPanelFinderStiffener>();
            for (var i = 0; i <= sections.Count - 1; i++)
            {
                stiffeners.AddRange(sections[i].GetAllStiffeners());
            }
            stiffeners = stiffeners.OrderBy(kp => kp.StiffenerOrGirderDummy).ToList();

            return stiffeners;
        }

        /// <summary>
        /// Returns the stiffeners of the given sections sorted by StiffenerOrGirderDummy and
        /// appends one owner description per stiffener to ownerTitles. Existing entries in
        /// ownerTitles are kept, so the appended titles line up with the result from the list's
        /// previous count onward.
        /// </summary>
        public List<IPanelFinderStiffener> GetAllStiffenersFromSections(List<IPanelFinderSection> sections, List<string> ownerTitles)
        {
            var stiffeners = new Dictionary<IPanelFinderStiffener, string>();
            foreach (var firstSection in sections)
            {
                foreach (var panel in firstSection.Panels)
                {
                    foreach (var stiffener in panel.Stiffeners)
                    {
                        // The stiffener is the dictionary key, so Add throws ArgumentException if
                        // the same stiffener instance appears under two panels.
                        stiffeners.Add(stiffener, GetOwnerShortDescription(firstSection, panel));
                    }
                }
            }
            // Each key maps to its whole key/value pair, so the title travels with its stiffener
            // through the sort; Keys and Values of one dictionary enumerate in matching order.
            var allStiffenersDictionary = stiffeners.OrderBy(kp => kp.Key.StiffenerOrGirderDummy)
                .ToDictionary(p => p.Key, p => p);
            ownerTitles.AddRange(allStiffenersDictionary.Values.Select(value => value.Value));
            var allStiffeners = allStiffenersDictionary.Keys.ToList();
            return allStiffeners;
        }

        /// <summary>
        /// Collects every weld of every panel without sorting and appends one owner title per weld
        /// in the same step. As a result, the n-th appended title describes the n-th returned weld.
        /// </summary>
        public List<IWeld> GetAllWeldsFromSections(List<IPanelFinderSection> sections, List<string> ownerTitles)
        {
            var welds = new List<IWeld>();
            foreach (var firstSection in sections)
            {
                foreach (var panel in firstSection.Panels)
                {
                    foreach (var weld in panel.Welds)
                    {
                        welds.Add(weld);
                        ownerTitles.Add(GetOwnerShortDescription(firstSection, panel));
                    }
                }

            }

            return welds;
        }

        #endregion

        #region Plot models

        /// <summary>
        /// Yields one panel per entity in entity order, so a panel that owns several entities
        /// appears several times.
        /// </summary>
        private List<IPanelFinderPanel> GetOwnerPanelsFromEntities(IEnumerable<IPanelFinderPanelEntity> entities)
        {
            var panels = entities.Select(entity => entity.OwnerPanel).ToList();
            return panels;
        }

        /// <summary>
        /// Label types without a case fall back to the generic title.
        /// </summary>
        private string GetPlotTitleByType(PlatesLabelType labelType)
        {
            switch (labelType)
            {
                case PlatesLabelType.None:
                    return "Plates colors";
                case PlatesLabelType.Ids:
                    return "Plates IDs";
                case PlatesLabelType.CornerNumbers:
                    return "Plates number of corners";
                case PlatesLabelType.Dimensions:
                    return "Plates Dimensions";

                default:
                    return "DALTEDOR Plot";
            }
        }

        /// <summary>
        /// Colours plate elements by plate width or length. The value is repeated once per element,
        /// so a plate with 3 elements and width 800 adds three 800s. Returns false when the plates
        /// have no elements.
        /// </summary>
        public bool PlotDimensionWithColors(IModel model, List<IPanelFinderPlate> plates, bool isWidth, bool showMessage)
        {
            CheckOnElementDuplicates(plates, showMessage);
            var elementsIds = new List<int>();
            var values = new List<double>();
            foreach (var plate in plates)
            {
                elementsIds.AddRange(plate.ElementsIds);
                for (var i = 0; i < plate.ElementsIds.Count; i++)
                {
                    values.Add(isWidth ? plate.Width : plate.Length);
                }
            }

            // The view is applied before the empty check, so even a call that returns false
            // changes the view.
            Context.Get().FemApplication().ApplyView((int) ViewType.SideISO, LegendModeNew.UserDefined);
            if (elementsIds.Count > 0)
            {
                if (isWidth)
                {
                    // The same id array is passed both as the coloured elements and as the final
                    // element-set argument, so only plate elements are shown.
                    Context.Get().FemApplication().PlotElementCriteria("Plates width colors",
                        "Plates width colors", elementsIds.ToArray(), values.ToArray(),
                        elementsIds.ToArray(), true);
                }
                else
                {
                    Context.Get().FemApplication().PlotElementCriteria("Plates length colors",
                        "Plates length colors", elementsIds.ToArray(), values.ToArray(),
                        elementsIds.ToArray(), true);
                }
                Context.Get().FemApplication().DisplayLegend(true);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The values delegate must return one value per element id of the stiffener, for example
        /// GetStiffenersElementsLengthValues, so that ids and colours stay parallel. The title is
        /// fixed whichever property the delegate reads.
        /// </summary>
        public ResultWithErrorMsg<bool> PlotStiffenersGirdersDimensions(ModelInterface.IModel model, List<IPanelFinderStiffener> stiffeners, Func<IPanelFinderStiffener, List<double>> values, bool showMessage)
        {
            CheckOnElementDuplicates(stiffeners, showMessage);

            var owners = GetOwnerPanelsFromEntities(stiffeners);
            var panelsIds = new List<int>();
            var colorsCollection = new List<double>();
            var allElements = new List<int>();
            foreach (var stiffener in stiffeners)
            {
                panelsIds.AddRange(stiffener.ElementsIds);
                allElements.AddRange(stiffener.ElementsIds);
                colorsCollection.AddRange(values(stiffener));
            }

            // Owner panel elements go only into the element set passed last, not into the coloured
            // ids.
            foreach (var owner in owners)
            {
                allElements.AddRange(owner.ElementsIds);
            }

            Context.Get().FemApplication().ApplyView((int) ViewType.SideISO, LegendModeNew.UserDefined);
            // With no stiffener elements, it returns false with no error message and plots
            // nothing.
            if (panelsIds.Count <= 0) return ResultWithErrorMsg.Create(false);

            // Distinct removes the repeats that come from several stiffeners sharing one owner
            // panel.
            var elemIDs = allElements.Distinct().ToArray();
            var result = Context.Get().FemApplication().PlotElementCriteria("Girders length colors", "Girders length colors", (panelsIds.ToArray()), (colorsCollection.ToArray()), elemIDs.ToArray(), true);
            // The result is true whenever plotting was attempted, and any message from the FEM
            // call is carried along.
            return ResultWithErrorMsg.Create(true, result.ErrorMessage);
        }

        /// <summary>
        /// Repeats the stiffener length once per element id. For example, 4 elements with Length
        /// 2400 give [2400, 2400, 2400, 2400].
        /// </summary>
        private List<double> GetStiffenersElementsLengthValues(IPanelFinderStiffener stiffener)
        {
            var count = stiffener.ElementsIds.Count;
            var values = new List<double>();
            for (var j = 0; j < count; j++)
            {
                values.Add(stiffener.Length);
            }
            return values;
        }

        /// <summary>
        /// Repeats the width once per element id, to be used as the values delegate.
        /// </summary>
        private List<double> GetStiffenersElementsWidthValues(IPanelFinderStiffener stiffener)
        {
            var count = stiffener.ElementsIds.Count;
            var values = new List<double>();
            for (var j = 0; j < count; j++)
            {
                values.Add(stiffener.Width);
            }
            return values;
        }

        /// <summary>
        /// Repeats Lg once per element id, to be used as the values delegate.
        /// </summary>
        private List<double> GetStiffenersElementsLgValues(IPanelFinderStiffener stiffener)
        {
            var count = stiffener.ElementsIds.Count;
            var values = new List<double>();
            for (var j = 0; j < count; j++)
            {
                values.Add(stiffener.Lg);
            }
            return values;
        }

        /// <summary>
        /// Repeats Lt once per element id, to be used as the values delegate.
        /// </summary>
        private List<double> GetStiffenersElementsLtValues(IPanelFinderStiffener stiffener)
        {
            var count = stiffener.ElementsIds.Count;
            var values = new List<double>();
            for (var j = 0; j < count; j++)
            {
                values.Add(stiffener.Lt);
            }
            return values;
        }

        /// <summary>
        /// Colours all stiffeners of the given sections by length. It does the same work as
        /// GetStiffenersElementsLengthValues, inline.
        /// </summary>
        public bool PlotStiffenersDimensions(IModel model, List<IPanelFinderSection> sections, bool showMessage)
        {
            CheckOnElementDuplicates(sections, showMessage);

            var stiffeners = GetAllStiffenersFromSections(sections);
            var elemIDs = new List<int>();
            var colors = new List<double>();
            foreach (var stiffener in stiffeners)
            {

                elemIDs.AddRange(stiffener.ElementsIds);
                var count = stiffener.ElementsIds.Count;
                for (var j = 0; j <= count - 1; j++)
                {
                    colors.Add(stiffener.Length);
                }
            }

            Context.Get().FemApplication().ApplyView((int) ViewType.SideISO, ModelInterface.LegendModeNew.UserDefined);
            // As in the other plot methods, the view has already changed when this returns false.
            if (elemIDs.Count <= 0) return false;

            Context.Get().FemApplication().PlotElementCriteria("Stiffeners length colors", "Stiffeners length colors", (elemIDs.ToArray()), (colors.ToArray()), elemIDs.ToArray(), true);
            return true;
        }

        /// <summary>
        /// Colours stiffeners by type through LabelPlotter: sniped elements get 1 and continuous
        /// elements get 2, matching the order of the two legend names. Stiffeners of any other type
        /// are left out.
        /// </summary>
        public ResultWithErrorMsg<bool> PlotStiffenersType(ModelInterface.IModel model, List<IPanelFinderStiffener> stiffeners, bool showMessage, bool includePanelsIds)
        {
            var stiffenerSnipped = stiffeners.Select(t => t).Where(t2 => t2.StiffenerType == PanelFinderStiffenerType.Sniped).ToList();
            var stiffenerContinuous = stiffeners.Select(t => t).Where(t2 => t2.StiffenerType == PanelFinderStiffenerType.Continuous).ToList();

            // Owner panels are taken from all stiffeners, including ones that fall into neither
            // type list.
            var owners = GetOwnerPanelsFromEntities(stiffeners);
            var elemIDs = new List<int>();
            // Despite its name, this list holds element ids, parallel to colorsCollection.
            var values = new List<int>();
            var colorsCollection = new List<double>();

            if (includePanelsIds)
            {
                foreach (var owner in owners)
                {
                    elemIDs.AddRange(owner.ElementsIds);
                }
            }


            foreach (var panelEntity in stiffenerSnipped)
            {
                var elementsIDs = panelEntity.ElementsIds;
                elemIDs.AddRange(elementsIDs);
                // The element ids go both into elemIDs, which is used for grouping, and into
                // values, which is what the plotter labels.
                values.AddRange(elementsIDs);
                for (var j = 0; j < elementsIDs.Count; j++)
                {
                    colorsCollection.Add(1);
                }
            }

            foreach (var panelEntity in stiffenerContinuous)
            {
                var elementsIDs = panelEntity.ElementsIds.ToList();
                elemIDs.AddRange(elementsIDs);
                values.AddRange(elementsIDs);
                for (var j = 0; j < elementsIDs.Count; j++)
                {
                    colorsCollection.Add(2);
                }
            }

            // Unlike the other plots, this one uses the Iso view rather than SideISO.
            Context.Get().FemApplication().ApplyView((int)ViewType.Iso, LegendModeNew.UserDefined);
            var plotter = new LabelPlotter(model);
            var result = plotter.Plot(colorsCollection.ToArray(), values.ToArray(), new[] { "Snipped", "Continuous" }, true);
            var arrayOfIds = elemIDs.Distinct().ToArray();
            // Owner panel elements are only grouped when requested, and Distinct drops panels
            // repeated for several stiffeners.
            if (includePanelsIds)
            {
                Context.Get().FemApplication().AddEntitiesToGroup(MeshType.Element, arrayOfIds, false);
            }
            Context.Get().FemApplication().DisplayLegend(false);
            var validationResults = ResultWithErrorMsg.Create(true, result.ErrorMessage);
            return validationResults;
        }
        /// <summary>
        /// Appends each entity's element ids with a colour index of i % 12 per element and raises
        /// count once per entity. For example, 14 entities give the 13th entity index 0 and the
        /// 14th index 1. Because count is passed by ref, the caller sees the running total.
        /// </summary>
        private void FillParameters(List<IPanelFinderSectionEntity> plates, ref int count, List<int> elemIDs, List<double> elemValues)
        {
            for (var i = 0; i < plates.Count; i++)
            {
                var array = plates[i].ElementsIds.ToArray();
                elemIDs.AddRange(array);

                for (var j = 0; j < array.Length; j++)
                {
                    elemValues.Add(i % 12);
                }

                count++;
            }

        }

        /// <summary>
        /// Runs the duplicate check once, then dispatches on the plot type. Any plot type not
        /// listed returns true without plotting.
        /// </summary>
        public bool PlotSectionsItemsByType(ModelInterface.IModel model, PanelFinderPlotType plotType, PlatesLabelType labelType, List<IPanelFinderSection> sections, bool isFromReport, bool bringToFront, bool showMessage, bool includePanelsids)
        {
            CheckOnElementDuplicates(sections, showMessage);
            switch (plotType)
            {
                case PanelFinderPlotType.Panels:
                    return PlotPanels(model, labelType, sections, isFromReport, bringToFront, showMessage);
                case PanelFinderPlotType.Plates:
                    return PlotPlates(model, labelType, sections, isFromReport, bringToFront, showMessage, includePanelsids);
                case PanelFinderPlotType.Girders:
                    return PlotGirders(model, labelType, sections, isFromReport, bringToFront, showMessage, includePanelsids);
                case PanelFinderPlotType.Stiffeners:
                    return PlotStiffeners(model, labelType, sections, isFromReport, bringToFront, showMessage, includePanelsids);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Plots panels as coloured element groups. With Ids, it also writes "sectionId.panelId" at
        /// each panel's averaged node coordinate. Label types other than None and Ids return false
        /// before any FEM call.
        /// </summary>
        private bool PlotPanels(ModelInterface.IModel model, PlatesLabelType labelType, List<IPanelFinderSection> sections, bool isFromReport, bool bringToFront, bool showMessage)
        {
            // This list holds element ids, while values holds the parallel colour indexes.
            var colorsCollection = new List<int>();
            var values = new List<double>();
            var coordinates = new List<double>();
            var labels = new List<string>();
            var entities = GetAllPanelsFromSections(sections);
            switch (labelType)
            {
                case PlatesLabelType.None:
                    for (var i = 0; i < entities.Count; i++)
                    {
                        var array = entities[i].ElementsIds.ToArray();
                        colorsCollection.AddRange(array);

                        for (var j = 0; j < array.Length; j++)
                        {
                            values.Add(i % 12);
                        }
                    }
                    break;
                case PlatesLabelType.Ids:
                    for (var i = 0; i < entities.Count; i++)
                    {
                        // For example, panel 7 of section 3 is labelled "3.7".
                        var displayValue = entities[i].OwnerSection.Id + "." + entities[i].Id;
                        labels.Add(displayValue);
                        var array = entities[i].ElementsIds.ToArray();
                        // Coordinates are appended in the same order as labels, so PutMultipleText
                        // pairs each label with its panel.
                        coordinates.AddRange(model.GetNodesAverageCoordinate(array, MeshType.Element));
                        colorsCollection.AddRange(array);

                        for (var j = 0; j < array.Length; j++)
                        {
                            values.Add(i % 12);
                        }
                    }
                    break;
                default:
                    return false;

            }
            // Report plots keep the current view.
            if (!isFromReport)
            {
                Context.Get().FemApplication().ApplyView((int)ViewType.SideISO, LegendModeNew.UserDefined);
            }

            if (labelType == PlatesLabelType.Ids)
            {
                // Earlier text is cleared before new labels are placed, so repeated Id plots do
                // not stack labels.
                Context.Get().FemApplication().DeleteText();
            }
            // Adding 100 to the enum value gives each label type its own group id, and
            // Convert.ToInt32 turns it back into a number.
            Context.Get().FemApplication().PlotElementGroups(Convert.ToInt32(labelType + 100), "Plates Dimensions", GetPlotTitleByType(labelType),
                        colorsCollection.ToArray(), values.ToArray(), false);
            if (labelType == PlatesLabelType.Ids)
            {
                Context.Get().FemApplication().PutMultipleText(labels.ToArray(), coordinates.ToArray(), true, 1);
            }

            Context.Get().FemApplication().DisplayLegend(false);
            // The window is raised only outside report mode.
            Context.Get().FemApplication().BringToTop(!isFromReport);
            return true;
        }
        /// <summary>
        /// Plots sections as coloured element groups, one colour index per section, using the
        /// elements each section reports from GetSectionItemsElementIds. ColorsAndIds adds the
        /// section id as a text label at the elements' averaged node coordinate. Other plot types
        /// return false.
        /// </summary>
        public bool PlotSections(ModelInterface.IModel model, SectionPlotType labelType, List<IPanelFinderSection> sections, bool isFromReport, bool bringToFront, bool showMessage)
        {
            var colorsCollection = new List<int>();
            var values = new List<double>();
            var coordinates = new List<double>();
            var labels = new List<string>();
            switch (labelType)
            {
                case SectionPlotType.Colors:
                    for (var i = 0; i < sections.Count; i++)
                    {
                        var array = sections[i].GetSectionItemsElementIds().ToArray();
                        colorsCollection.AddRange(array);

                        for (var j = 0; j < array.Length; j++)
                        {
                            // The colour index is shared by all elements of a section, so a
                            // section reads as one block; sections 0 and 12 get the same index.
                            values.Add(i % 12);
                        }
                    }
                    break;
                case SectionPlotType.ColorsAndIds:
                    for (var i = 0; i < sections.Count; i++)
                    {
                        var displayValue = sections[i].Id.ToString();
                        labels.Add(displayValue);
                        var array = sections[i].GetSectionItemsElementIds().ToArray();
                        // Each label's coordinate is added at the same position as its label,
                        // which keeps the two lists aligned for PutMultipleText.
                        coordinates.AddRange(model.GetNodesAverageCoordinate(array, MeshType.Element));
                        colorsCollection.AddRange(array);

                        for (var j = 0; j < array.Length; j++)
                        {
                            values.Add(i % 12);
                        }
                    }
                    break;
                default:
                    return false;

            }

            if (!isFromReport)
            {
                Context.Get().FemApplication().ApplyView((int)ViewType.SideISO, LegendModeNew.UserDefined);
            }
            if (labelType == SectionPlotType.ColorsAndIds)
            {
                Context.Get().FemApplication().DeleteText();
            }
            // The plot title comes from the enum's description rather than from
            // GetPlotTitleByType.
            Context.Get().FemApplication().PlotElementGroups(Convert.ToInt32(labelType + 100), "Plates Dimensions", labelType.GetDescription(),
                        colorsCollection.ToArray(), values.ToArray(), false);
            if (labelType == SectionPlotType.ColorsAndIds)
            {
                Context.Get().FemApplication().PutMultipleText(labels.ToArray(), coordinates.ToArray(), true, 1);
            }
            Context.Get().FemApplication().DisplayLegend(false);
            // Unlike PlotPanels, raising the window here also needs bringToFront.
            if (bringToFront && !isFromReport) Context.Get().FemApplication().BringToTop(true);
            return true;

        }
        #endregion

    }
}
