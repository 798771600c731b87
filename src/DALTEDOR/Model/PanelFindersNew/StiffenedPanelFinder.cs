/*
 * Splits a model's elements into stiffened panels, sorts the panels onto constant-X, constant-Y or
 * constant-Z planes, and creates Frame, Longitudinal or Deck sections for them. FindAllSections
 * first collects every panel in one temporary "All elements" section, then reads each panel's
 * coordinates. It clusters each axis's coordinates with GroupByCoordinates, adds one section per
 * cluster, and refills the matching entries of Sections with their panels. Panels lying on no
 * single plane can optionally be passed on to the custom (inclined) section search.
 */
using ModelInterface;
using ModelInterface.Stiffened_Panel_Finder;
using System;
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Entity_Comparer;
using ModelInterface.Elements;
using DALTEDOR.Collections;
using DALTEDOR.Model.Selection;

namespace DALTEDOR.Model.PanelFindersNew
{
    public partial class StiffenedPanelFinder : EntityIdTitle, IStiffenedPanelFinder
    {
        #region analysis of panels

        /// <summary>
        /// Finds and sorts panels by coordinates
        /// </summary>
        public bool FindAllSections(IModel model, IProgressCallback progress, bool findCustomSections)
        {
            // A direct cast: a non-null callback that does not implement IProgressPercentCallback
            // throws here, while a null callback stays null and is skipped by the later
            // null-conditional calls.
            var progressPercentage = (IProgressPercentCallback)progress;
            var elementsToTestSelectionRule = new SelectionRule(
                model,
                RecognitionTools,
                MeshType.Element);
            // The same recognition set is used both to seed the rule and, below, as the reference
            // set for reading each panel's coordinates.
            var selectionSet = GetElementsRecognitionSet();
            elementsToTestSelectionRule.AddElements(selectionSet.ToArray(), false);

            // This temporary section is only a container for panel detection over all elements;
            // its panels are read straight back out.
            var allPanelsInModel = new PanelFinderSection(1, "All elements", 0d, elementsToTestSelectionRule, true, SectionType.Custom, "");
            FindPanelsByTypeCallBack(model, allPanelsInModel, progressPercentage, "Analyzing...");
            var allPanelsInModelList = allPanelsInModel.Panels.ToList();

            progressPercentage?.Reset();
            progressPercentage?.SetTaskName("Grouping by Planes");
            // Only face elements of each panel count toward its coordinates; the result holds one
            // list of coordinate values per axis, indexed 0, 1 and 2.
            var allPanelsCoordinates = allPanelsInModelList.Select(x =>
                (x, GetPanelCoordinate(model, model.Elements.GetEntities(x.ElementsIds)
                .Where(el => el is IFaceElement)
                .Cast<IFaceElement>()
                .ToArray(),
                selectionSet)
                )).ToList();
            // A panel belongs to an axis only when exactly one coordinate is found on it, meaning
            // it lies on a single plane of that axis; a panel can qualify for more than one axis.
            var panelsXYOrZ1Coordinate = allPanelsCoordinates.Where(a => a.Item2[0].Any()).Where(p => p.Item2[0].Count == 1).ToList();
            var panelsXYOrZ2Coordinate = allPanelsCoordinates.Where(a => a.Item2[1].Any()).Where(p => p.Item2[1].Count == 1).ToList();
            var panelsXYOrZ3Coordinate = allPanelsCoordinates.Where(a => a.Item2[2].Any()).Where(p => p.Item2[2].Count == 1).ToList();
            // Panels that fit no single plane on any axis are left for the custom section search.
            var panelsXYZMix = allPanelsCoordinates
                .Except(panelsXYOrZ1Coordinate)
                .Except(panelsXYOrZ2Coordinate)
                .Except(panelsXYOrZ3Coordinate)
                .ToList();

            // Each entry is paired with its single plane coordinate and sorted in ascending order,
            // so the tolerance grouping below meets nearby planes together.
            var panelsX = panelsXYOrZ1Coordinate.Select(panel => (panel.Item1, panel.Item2[0][0])).OrderBy(p => p.Item2).ToList();
            var panelsY = panelsXYOrZ2Coordinate.Select(panel => (panel.Item1, panel.Item2[1][0])).OrderBy(p => p.Item2).ToList();
            var panelsZ = panelsXYOrZ3Coordinate.Select(panel => (panel.Item1, panel.Item2[2][0])).OrderBy(p => p.Item2).ToList();

            var groupedPanelsByXCoordinate = GroupByCoordinates(panelsX);
            var groupedPanelsByYCoordinate = GroupByCoordinates(panelsY);
            var groupedPanelsByZCoordinate = GroupByCoordinates(panelsZ);

            // Group keys are averages, so they are sorted again before sections are added in
            // ascending coordinate order.
            groupedPanelsByXCoordinate = groupedPanelsByXCoordinate.OrderBy(g => g.Item1).ToList();
            foreach (var coordinateWithPanels in groupedPanelsByXCoordinate)
            {
                var panelElements = coordinateWithPanels.Item2.SelectMany(x => x.ElementsIds).ToArray();
                // Each group's elements, taken from all of its panels, become one new Frame
                // section at the group's averaged X.
                var newSelectionRuleXSection = new SelectionRule(model, RecognitionTools, MeshType.Element);
                newSelectionRuleXSection.AddElements(panelElements, false);
                AddSectionByCoordAndSelection(SectionType.Frame, coordinateWithPanels.Item1, newSelectionRuleXSection);
            }

            groupedPanelsByYCoordinate = groupedPanelsByYCoordinate.OrderBy(g => g.Item1).ToList();
            foreach (var coordinateWithPanels in groupedPanelsByYCoordinate)
            {
                var panelElements = coordinateWithPanels.Item2.SelectMany(x => x.ElementsIds).ToArray();
                var newSelectionRuleYSection = new SelectionRule(model, RecognitionTools, MeshType.Element);
                newSelectionRuleYSection.AddElements(panelElements, false);
                AddSectionByCoordAndSelection(SectionType.Longitudinal, coordinateWithPanels.Item1, newSelectionRuleYSection);
            }

            groupedPanelsByZCoordinate = groupedPanelsByZCoordinate.OrderBy(g => g.Item1).ToList();
            foreach (var coordinateWithPanels in groupedPanelsByZCoordinate)
            {
                var panelElements = coordinateWithPanels.Item2.SelectMany(x => x.ElementsIds).ToArray();
                var newSelectionRuleXSection = new SelectionRule(model, RecognitionTools, MeshType.Element);
                newSelectionRuleXSection.AddElements(panelElements, false);
                AddSectionByCoordAndSelection(SectionType.Deck, coordinateWithPanels.Item1, newSelectionRuleXSection);
            }

            // All existing girders (if any):
            var allGirderSet = new HashSet<int>(GetPredefinedGirderItems().Union(GetPredefinedStiffenerItems()));

            // Updating all sections:
            for (int i = 0; i < Sections.Count; i++)
            {
                // Every entry in Sections is visited, and only Frame, Longitudinal and Deck
                // sections are refilled. Each one gets the panels of every group whose averaged
                // coordinate IsEqual its own Coordinate.
                switch (Sections[i].Type)
                {
                    case SectionType.Frame:
                        var panelsX2 = groupedPanelsByXCoordinate.Where(x => x.Item1.IsEqual(Sections[i].Coordinate)).SelectMany(x => x.Item2).ToList();
                        AddUpdatedPanelsToSection(model, Sections[i], panelsX2, allGirderSet);
                        break;
                    case SectionType.Longitudinal:
                        var panelsY2 = groupedPanelsByYCoordinate.Where(x => x.Item1.IsEqual(Sections[i].Coordinate)).SelectMany(x => x.Item2).ToList();
                        AddUpdatedPanelsToSection(model, Sections[i], panelsY2, allGirderSet);
                        break;
                    case SectionType.Deck:
                        var panelsZ2 = groupedPanelsByZCoordinate.Where(x => x.Item1.IsEqual(Sections[i].Coordinate)).SelectMany(x => x.Item2).ToList();
                        AddUpdatedPanelsToSection(model, Sections[i], panelsZ2, allGirderSet);
                        break;
                }
            }

            if (findCustomSections)
            {
                // Returning false is reserved for an abort. It can happen only on this custom path
                // and leaves the plane sections already added in place.
                if(progress?.IsAborting == true) return false;
                var onModelPartElements = new HashSet<int>(panelsXYZMix.Select(x => x.Item1).SelectMany(p => p.ElementsIds));
                progress?.SetTaskName("Analyzing Custom Sections");
                FindInclineSectionsOnModelPart(model, onModelPartElements, progress);
                // Sections are connected with the custom ones only after the incline search has
                // finished without an abort.
                if (progress?.IsAborting == true) return false;
                ConnectSectionsWithCustom(model);
            }

            // Reached without custom search or after it completes.
            return true;
        }


        /// <summary>
        /// Greedy clustering: the first unprocessed entry is the seed, and every unprocessed entry
        /// within CoordinateTolerance of that seed joins it. The run takes O(n²) comparisons.
        /// </summary>
        private List<(double, List<IPanelFinderPanel>)> GroupByCoordinates(
            List<(IPanelFinderPanel, double)> toXSections)
        {
            var groupedPanels = new List<(double, List<IPanelFinderPanel>)>();
            var processedIndices = new HashSet<int>();

            for (var i = 0; i < toXSections.Count; i++)
            {
                if (processedIndices.Contains(i))
                {
                    continue;
                }

                // Despite its name, this holds the seed's coordinate and does not change while the
                // group grows. Distances are measured from the seed, not from a running mean.
                var currentAverage = toXSections[i].Item2;
                var equalPanels = new List<(IPanelFinderPanel, double)>();
                for (int j = 0; j < toXSections.Count; j++)
                {
                    if (processedIndices.Contains(j))
                    {
                        continue;
                    }

                    var xIter = toXSections[j].Item2;
                    // Example with tolerance 0.01 and coordinates 1.000, 1.008, 1.015. The seed
                    // 1.000 takes 1.008 but not 1.015, which is 0.015 away, so 1.015 later seeds
                    // its own group.
                    if (xIter.IsEqual(currentAverage, PanelFinderSettings.CoordinateTolerance))
                    {
                        equalPanels.Add(toXSections[j]);
                        processedIndices.Add(j);
                    }
                }

                if (equalPanels.Any())
                {
                    // The key is the members' mean coordinate. In the example above the first
                    // group is stored at 1.004, and that is the value later compared with section
                    // coordinates.
                    groupedPanels.Add((equalPanels.Average(p => p.Item2), equalPanels.Select(p => p.Item1).ToList()));
                }
            }
            return groupedPanels;
        }

        #endregion analysis of panels
    }
}
