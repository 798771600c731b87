/*
 * Finds panels in a panel-finder section and attaches user-predefined plate girders and stiffeners
 * to them. FindPanelsByTypeCallBack first calls InitializePanelProperties, which gathers the
 * section's elements and computes border lists; AddExtraBorders adds user-given border chains to
 * those lists. The caller then groups elements into panels, optionally splits dummy panels, and
 * numbers new panels after the section's highest id. It analyzes every panel against the same
 * borders. AnalyzePredefinedPlatesSitiffenerGirder turns predefined plates into stiffener objects
 * owned by neighboring panels. PlotStiffenerWidthDirections draws their weighted-width directions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ModelInterface;
using ModelInterface.Node;
using ModelInterface.Selection;
using ModelInterface.Stiffened_Panel_Finder;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.FEM;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Recognition;
using DALTEDOR.Model.Selection;
using SharedResources;

namespace DALTEDOR.Model.PanelFindersNew
{
    public partial class StiffenedPanelFinder : EntityIdTitle, IStiffenedPanelFinder
    {
        /// <summary>
        /// Turns the predefined plate elements in platesAsGirdersIds into stiffener objects, one
        /// per connected group. All of them first go into a custom section with one placeholder
        /// panel; each is then moved into the existing panel with which it shares its longest edge.
        /// Ids outside the recognition set are dropped. isStiffener only decides whether the last
        /// step also computes stiffener parameters, related girders and Lg; related plates are
        /// searched in both cases.
        /// </summary>
        private void AnalyzePredefinedPlatesSitiffenerGirder(IModel model, int[] platesAsGirdersIds, bool isStiffener, double maximumStiffenerStraightnessAngle)
        {
            // Every element already covered by an analyzed section; these form the boundary that
            // predefined plate groups must not grow across.
            HashSet<int> sectionIds = new HashSet<int>(GetAllEntityIdsFromAnalyzedSections(model, GetAllSections()));
            HashSet<int> elementsRecognitionSet = GetElementsRecognitionSet();

            HashSet<int> plateGirderSet = new HashSet<int>(platesAsGirdersIds.Where(elementsRecognitionSet.Contains));
            HashSet<int> allSectionNodes = new HashSet<int>(model.GetNodesByElements(sectionIds));
            int[] allPlatesGirderNodes = model.GetNodesByElements(plateGirderSet);

            IEnumerable<int> allAttachedToPlateGirders = RecognitionMethods.GetAttachedEntities(model, plateGirderSet,
                MeshType.Element);
            IEnumerable<int> allAttachedToSections =
                RecognitionMethods.GetAttachedEntities(model, sectionIds, MeshType.Element);

            // It is the set of elements, which are near sections and can be as a stiffener or other plate (ex. girder)
            // So they cannot be used as connections of neighbor groups (because they can be part of different groups)
            int[] platesShareSectionGirderAndStiffener = allAttachedToPlateGirders.Intersect(allAttachedToSections).Distinct().ToArray();

            // Node groups are built only from plate nodes that do not lie on a section, so two
            // predefined plates that touch only along a section line end up in separate groups.
            IEnumerable<int> notSectionNodes = allPlatesGirderNodes.Where(id => !allSectionNodes.Contains(id));

            List<int[]> allGroupsOfPlates = RecognitionMethods.GetConnectedNodesGroups(model, notSectionNodes,
                new HashSet<int>(plateGirderSet.Except(platesShareSectionGirderAndStiffener)), false);
            HashSet<int> elementsNoSolids = new HashSet<int>(GetElementsIDsWithoutSolids(model));

            // Non-solid elements connected to sections that are not themselves predefined plates;
            // the growth loop below never steps onto these.
            HashSet<int> connectedSectionElements = new HashSet<int>(RecognitionMethods
                .GetOnlyConnectedEntities(model, sectionIds, MeshType.Element, elementsNoSolids).Where(
                    id => !plateGirderSet.Contains(id)));
            List<IPanelFinderStiffener> allPlates = new List<IPanelFinderStiffener>();

            foreach (int[] nodeGroup in allGroupsOfPlates)
            {
                int[] elementGroup = model.GetElementsByNodes(nodeGroup).ToArray();
                HashSet<int> localGroup = new HashSet<int>(elementGroup.Where(id => plateGirderSet.Contains(id)));

                // Grows the group one ring of attached elements at a time. It accepts only
                // non-solid predefined plate elements that are neither section elements nor
                // already in the group, and ends when a pass finds nothing new.
                while (true)
                {
                    int count = localGroup.Count;

                    List<int> neighbors = RecognitionMethods.GetAttachedEntities(model, localGroup, MeshType.Element)
                        .Where(id => !connectedSectionElements.Contains(id) && elementsNoSolids.Contains(id))
                        .Where(id => plateGirderSet.Contains(id) && !sectionIds.Contains(id) && !localGroup.Contains(id)).ToList();

                    if (neighbors.Count == 0)
                    {
                        break;
                    }

                    foreach (int neighbor in neighbors)
                    {
                        localGroup.Add(neighbor);
                    }

                    if (localGroup.Count == count)
                    {
                        break;
                    }
                }

                if (localGroup.Count == 0)
                {
                    localGroup = new HashSet<int>(elementGroup.Where(id => plateGirderSet.Contains(id)));
                }

                if (isStiffener)
                {
                    // The id 1 and numbered title are provisional; ids are reassigned below from
                    // FollowingId, and titles once an owner panel is found.
                    PanelFinderPlatesStiffener stiffener =
                        new PanelFinderPlatesStiffener(1, $"Predefined Plate Stiffener {(allPlates.Count + 1)}",
                            localGroup.ToList(), 0.0f, model.GetPropertiesByElements(localGroup), null);
                    allPlates.Add(stiffener);
                }
                else
                {
                    PanelFinderPlatesStiffener girder =
                        new PanelFinderPlatesStiffener(1, $"Predefined Plate Stiffener {(allPlates.Count + 1)}",
                            localGroup.ToList(), 0.0f, model.GetPropertiesByElements(localGroup), null);

                    allPlates.Add(girder);
                }
            }

            ISelectionRule stiffenerSelection = new SelectionRule(model, RecognitionTools, MeshType.Element);
            int[] platesSelectionStiffener = allPlates.SelectMany(stiffener => stiffener.ElementsIds).ToArray();

            // With no predefined plate elements, nothing is created, so no empty custom section is
            // added.
            if (platesSelectionStiffener.Length == 0)
            {
                return;
            }

            stiffenerSelection.AddElements(platesSelectionStiffener, false);
            // A custom section holding every predefined plate element in one panel, so each
            // stiffener has a home even if no neighboring panel is found later.
            PanelFinderSection AllPredefinedPlateSets =
                new PanelFinderSection(Sections.FollowingId, "Predefined Plate Stiffeners", 0, stiffenerSelection,
                    true, SectionType.Custom);

            PanelFinderPanel panel = new PanelFinderPanel(platesSelectionStiffener.ToList(), AllPredefinedPlateSets )
                { Id = 1, Title = "Predefined Plate Panel" };
            AllPredefinedPlateSets.Panels.Add(panel);

            // The 1e-4 dimensions are small non-zero placeholders, replaced by measured edge
            // lengths when an owner panel is found.
            foreach (IPanelFinderStiffener stiffener in allPlates)
            {
                stiffener.Id = panel.Stiffeners.FollowingId;
                stiffener.LengthOriginal = 1e-4f;
                stiffener.LkOriginal = 1e-4f;
                stiffener.LtOriginal = 1e-4f;
                stiffener.WidthOriginal = 1e-4f;
                panel.Stiffeners.Add(stiffener);
            }

            int[] stiffenerNodes = allPlates
                .SelectMany(stiffener => model.GetCornerNodesByElements(stiffener.ElementsIds)).Distinct().ToArray();
            int[] panelNodes =
                GetAllPanels().SelectMany(pnl => model.GetCornerNodesByElements(pnl.ElementsIds)).Distinct().ToArray();

            // Line elements on nodes that the stiffeners share with existing panels, as returned
            // by IntersectWith. Panels containing any of these elements are the only candidates
            // for owning a stiffener.
            int[] edgesOverlapableWithAssignedStiffenerElements =
                model.GetElementsByNodesByTopology(stiffenerNodes.IntersectWith(panelNodes),
                    DaltedorElementTopology.Line).ToArray();
            IPanelFinderPanel[] allPanelsElementIdsInPanelElements =
                GetPanelsByElementsIdsAnyInPanel(edgesOverlapableWithAssignedStiffenerElements).ToArray();
            string owner = "Stiffener";
            foreach (IPanelFinderStiffener stiffener in allPlates)
            {
                // Find the corner nodes of each stiffener element
                List<PanelEdge> allEdges = PanelFinderRecognitionMethods.GetAllEdges(model,
                    new HashSet<int>(stiffener.ElementsIds),
                    3);
                // A stiffener without edges keeps its placeholder panel and dimensions.
                if (allEdges.Count == 0)
                {
                    continue;
                }

                // The candidate with the longest shared edge wins. For example, shared edges of
                // 2.0 with panel A and 3.5 with panel B make B the owner, with Length, Lk and Lt
                // all set to 3.5.
                float maxEdgeLength = float.MinValue;
                IPanelFinderPanel ownerPanel = null;
                foreach (IPanelFinderPanel localPanel in allPanelsElementIdsInPanelElements)
                {
                    HashSet<int> panelNodesLocal = new HashSet<int>(model.GetCornerNodesByElements(localPanel.ElementsIds));
                    List<PanelEdge> localEdges = allEdges.Where(edge =>
                        edge.NodesIds.All(id => panelNodesLocal.Contains(id))).ToList();

                    if (localEdges.Count == 0)
                    {
                        continue;
                    }

                    float localPanelWidth = localEdges.Max(edge => edge.Length);
                    // The first panel with any shared edge is recorded even if the border check
                    // below rejects it, so a stiffener touching panels only on their borders still
                    // gets an owner.
                    if (stiffener.OwnerPanel == null)
                        stiffener.OwnerPanel = localPanel;

                    if (maxEdgeLength < localPanelWidth)
                    {
                        // A panel is skipped when any shared edge has all its nodes on one of the
                        // panel's own edges, meaning the stiffener runs along that panel's
                        // boundary rather than across it.
                        if (localEdges.Any(edge =>
                            localPanel.Edges.Any(edgePanel =>
                                edgePanel.NodesIds.Intersect(edge.NodesIds).Count() == edge.NodesIds.Count)))
                        {
                            continue;
                        }

                        maxEdgeLength = localPanelWidth;
                        stiffener.Id = localPanel.Stiffeners.FollowingId;
                        stiffener.Title =
                            $"Predefined Plate {owner} {localPanel.OwnerSection.Id}.{localPanel.Id}.{stiffener.Id} {stiffener.GetCenterCoordindateDescription(model)}"
                            ;
                        stiffener.LengthOriginal = maxEdgeLength;
                        stiffener.LkOriginal = maxEdgeLength;
                        stiffener.LtOriginal = maxEdgeLength;
                        stiffener.WidthOriginal = 1e-4f;
                        stiffener.OwnerPanel = localPanel;
                    }
                }

                // The stiffener's elements become part of the owner panel; Distinct keeps an
                // element from appearing twice if it was already there.
                if (stiffener.OwnerPanel != null)
                {
                    stiffener.OwnerPanel.Stiffeners.Add(stiffener);

                    stiffener.OwnerPanel.ElementsIds.AddRange(stiffener.ElementsIds);
                    stiffener.OwnerPanel.ElementsIds = stiffener.OwnerPanel.ElementsIds.Distinct().ToList();
                    // For a custom owner section, the selection is rebuilt as a single Add
                    // condition over its previous items plus the stiffener elements. This keeps
                    // the section covering everything its panels now contain.
                    if (stiffener.OwnerSection != null && stiffener.OwnerSection.Type == SectionType.Custom)
                    {
                        int[] assignedElements = stiffener.OwnerSection.Selection.Items();
                        assignedElements = assignedElements.Union(stiffener.ElementsIds).ToArray();

                        ConditionObject condition =new ConditionObject(model, ConditionOperation.Add, assignedElements, ConditionObjectType.Elements);
                        stiffener.OwnerSection.Selection.Conditions.Clear();
                        stiffener.OwnerSection.Selection.Conditions.Add(condition);
                    }
                }
            }



            // Runs only after every owner is set, so related plates and girders are searched on
            // the final panels. CalculateStiffenerParameters runs before
            // FindRelatedGirdersOnOwnerPanel and CalculateLgForStiffeners, and user-defined
            // stiffeners are not recalculated.
            foreach (IPanelFinderStiffener stiffener in allPlates)
            {
                PanelFinderRecognitionMethods.FindRelatedStiffenersPlates(model,stiffener);
                if (!isStiffener)
                {
                    continue;
                }

                if (!stiffener.IsUserDefined)
                {
                    stiffener.CalculateStiffenerParameters(model, false, maximumStiffenerStraightnessAngle);
                }

                PanelFinderRecognitionMethods.FindRelatedGirdersOnOwnerPanel(model, stiffener);

                if (!stiffener.IsUserDefined)
                {
                    PanelFinderRecognitionMethods.CalculateLgForStiffeners(model, stiffener);
                }
            }
        }
        
        
        /// <summary>
        /// Shows the weighted-width direction of each stiffener's related plates.
        /// GetPointsOfWeightedWidth fills points, xs and ys in parallel, one entry per arrow, using
        /// the stiffener's ordered nodes and end nodes.
        /// </summary>
        public void PlotStiffenerWidthDirections(List<IPanelFinderStiffener> allStiffeners)
        {
            List<ILocation> points = new List<ILocation>();
            List<double> xs = new List<double>();
            List<double> ys = new List<double>();

            foreach (var stiffener in allStiffeners)
            {
                int[] commonNodeIds = stiffener.GetNodeIdsOrdered(this.Model).ToArray();

                foreach (var plate in stiffener.RelatedPlates)
                {
                    plate.GetPointsOfWeightedWidth(this.Model, stiffener.StartNodeId, stiffener.EndNodeId, commonNodeIds, points, xs, ys);
                }
            }
            List<int> allElementIds = allStiffeners.SelectMany(stiffener => stiffener.ElementsIds).ToList();
            allElementIds.AddRange(allStiffeners.SelectMany(stiffener => stiffener.RelatedPlates.SelectMany(plate => plate.ElementsIds)));
            
            // Stiffener and related-plate elements are previewed once each. Arrow origins are the
            // flattened Xyz values of the points, and each point gets one red color.
            FEM.Context.Get().FemApplication().PreviewEntities(MeshType.Element, allElementIds.Distinct().ToArray());
            FEM.Context.Get().FemApplication().DrawArrows(points.SelectMany(p => p.Xyz).ToArray(), xs.ToArray(), ys.ToArray(), Enumerable.Repeat(FEMInterface.Enums.ArrowColor.Red, points.Count).ToArray());
        }


        /// <summary>
        /// Adds user-defined border chains from the settings to the computed borders, skipping
        /// FreeEdge groups. Consecutive node pairs in a group become border segments of that
        /// group's type; a chain 5, 8, 9 yields SetBorder calls for (8,5) and (9,8). Groups with
        /// fewer than two nodes add nothing.
        /// </summary>
        private void AddExtraBorders(List<int>[] borders, List<PanelFinderBorderType>[] borderTypes)
        {
            PanelFinderExtraBorders extraBorders = this.PanelFinderSettings.ExtraBorders;
            for (int i = 0; i < extraBorders.BordersGroups.Count; i++)
            {
                if (extraBorders.BordersGroupsTypes[i] == PanelFinderBorderType.FreeEdge)
                {
                    continue;
                }

                for (int j = 0; j <= extraBorders.BordersGroups[i].Count - 2; j++)
                {
                    int node1 = extraBorders.BordersGroups[i][j];
                    int node2 = extraBorders.BordersGroups[i][j + 1];

                    PanelFinderRecognitionMethods.SetBorder(borders, borderTypes, node2, node1,
                        extraBorders.BordersGroupsTypes[i]);
                }
            }
        }

        /// <summary>
        /// Recognizes new panels in the section and then analyzes every panel it holds. callBack
        /// may be null, in which case progress reporting and abort checks are skipped. An empty
        /// section selection returns before any panel is created.
        /// </summary>
        public void FindPanelsByTypeCallBack(IModel model, IPanelFinderSection section, IProgressPercentCallback callBack,
            string progressTaskName = "")
        {
            bool callBackIsNull = callBack == null;
            if (!callBackIsNull)
            {
                callBack.StepTo(0);

                string taskName = string.IsNullOrEmpty(progressTaskName)
                    ? string.Format(SharedResources.Properties.Resources.PF_Analyzing, section.EntityTypeIdTitle)
                    : progressTaskName;

                callBack.SetTaskName(taskName);
                callBack.ResetCurrentTaskNumber();
            }

            // find panels
            if (!InitializePanelProperties(model, section, out List<List<int>> elementGroups, out List<int>[] borders,
                    out List<PanelFinderBorderType>[] borderTypes, out int[] panelItems,
                    out HashSet<int> panelElementsExist))
            {
                return;
            }

            int[] predefinedGirderItems = GetPredefinedGirderItems();
            int[] predefinedStiffenerItems = GetPredefinedStiffenerItems();

            // Elements already in the section's panels are removed from the inputs, so a repeated
            // run creates panels only from elements not yet covered.
            HashSet<int> existingPanels = new HashSet<int>(section.Panels.SelectMany(panel => panel.ElementsIds));
            panelElementsExist = new HashSet<int>(panelElementsExist.Where(id => !existingPanels.Contains(id)));
            panelItems = panelItems.Where(id => !existingPanels.Contains(id)).ToArray();

            try
            {
                // Fills elementGroups with element groups separated by the borders.
                AnalyzeAllSections(model, elementGroups, panelItems, borders, borderTypes, panelElementsExist);
                // New panels are numbered after the highest existing id. With MaximumId 4, the
                // first new panel gets id 5 and title "Panel s.5" and the next gets 6, counting
                // across dummy splits too.
                int maxPanelId = section.Panels.MaximumId;



                List<IPanelFinderPanel> panels = new List<IPanelFinderPanel>();
                for (int i = 0; i < elementGroups.Count; i++)
                {
                    if (!elementGroups[i].Any())
                    {
                        continue;
                    }

                    //Check for dummy panels
                    List<List<int>> elementGroupsPanelDummy = new List<List<int>>();
                    // The dummy pass calls FindDummyPanels and then regroups only this group's
                    // elements with the same borders arrays. Its result is used only when it
                    // yields more than one group.
                    if (PanelFinderSettings.UsePanelDummyRecognition)
                    {
                        FindDummyPanels(model, borders, borderTypes, PanelFinderSettings.MaximumPanelLengthPercentageForDummyPanel, elementGroups[i].ToArray());
                        AnalyzeAllSections(model, elementGroupsPanelDummy, elementGroups[i].ToArray(), borders, borderTypes, elementGroups[i].ToHashSet());
                    }

                    if (elementGroupsPanelDummy.Count > 1)
                    {
                        for (int j = 0; j < elementGroupsPanelDummy.Count; j++)
                        {

                            PanelFinderPanel newPanel = new PanelFinderPanel(elementGroupsPanelDummy[j], section)
                            {
                                Id = maxPanelId + panels.Count + 1,
                                Title = $"Panel {section.Id}.{(maxPanelId + panels.Count + 1)}"
                            };
                            panels.Add(newPanel);
                        }
                    }
                    else
                    {
                        PanelFinderPanel newPanel = new PanelFinderPanel(elementGroups[i], section)
                        {
                            Id = maxPanelId + panels.Count + 1,
                            Title = $"Panel {section.Id}.{(maxPanelId + panels.Count + 1)}"
                        };
                        panels.Add(newPanel);
                    }
                }

                section.Panels.AddRange(panels);

                if (!callBackIsNull)
                {
                    callBack.SetGeneralNumberOfTask(elementGroups.Count);
                }

                // Every panel in the section is analyzed, including those that existed before this
                // call.
                for (int i = 0; i < section.Panels.Count; i++)
                {
                    IPanelFinderPanel panel = section.Panels[i];
                    
                    if (!callBackIsNull)

                    {
                        // Abort is checked only when i is not a multiple of 10; returning here
                        // still runs the finally block. Progress is the percentage of panels done:
                        // with 4 panels it steps to 25, 50, 75 and 100.
                        if (i % 10 > 0 && callBack.IsAborting)
                        {
                            return;
                        }

                        callBack.SetSubTaskName(panel.IdTitle);
                        callBack.StepTo((int)(100.0 * (i + 1) / section.Panels.Count));
                    }

                    // Each panel is analyzed with the borders computed for the whole section and
                    // with the predefined girder and stiffener ids.
                    panel.AnalyzePanel(model, PanelFinderSettings, borders, borderTypes, predefinedGirderItems,
                        predefinedStiffenerItems);
                }
            }
            catch (Exception exc)
            {
                // Any failure is logged and shown as an error message and is not rethrown.
                Logger.Log(exc);
                SharedResources.Message.Msg.Errors(SharedResources.Properties.Resources.PF_Fialed_To_Analyze_Panels + Environment.NewLine + exc.Message, false);
            }
            finally
            {
                // Border lists are cleared and released whether analysis finished, aborted or
                // failed; borders may be null when none were found.
                elementGroups.Clear();
                if (borders != null)
                {
                    for (int i = 0; i <= borders.Length - 1; i++)
                    {
                        if (borders[i] != null)
                        {
                            borders[i].Clear();
                            borders[i] = null;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Prepares the panel search input. Returns false when no elements remain to form panels
        /// after selection filtering; otherwise returns true, with borders possibly null.
        /// </summary>
        private bool InitializePanelProperties(IModel model, IPanelFinderSection section, out List<List<int>> elementGroups, out List<int>[] borders, out List<PanelFinderBorderType>[] borderTypes, out int[] panelItems, out HashSet<int> panelElementsExist)
        {
            ISelectionRule panelSelection = new SelectionRule(model, RecognitionTools, MeshType.Element);
            // Section element ids, computed with the model's solid elements passed in as a set.
            int[] sctionItems = section.GetSectionElementIds(this.Model, RecognitionTools, PanelFinderSettings.CoordinateTolerance,
                PanelFinderSettings.MaximumAngleBetweenFlatSections, model.GetElementsByResultType(ResultElementType.Solid).ToHashSet());
            panelSelection.AddElements(sctionItems, true);

            if (PanelFinderSettings.UseSelection)
            {
                panelSelection.ReselectElements(PanelFinderSettings.Selection.Items(), false);
            }

            var predefinedGirderItems = GetPredefinedGirderItems();
            var predefinedStiffenerItems = GetPredefinedStiffenerItems();
            // Solid elements are left out of the panel selection; plates and line elements stay.
            panelSelection.AddConditionByFamilyType(ConditionOperation.Exclude, PropertyFamilyType.Family3D, false);
            

            elementGroups = new List<List<int>>();
            borders = null;
            borderTypes = null;

            // Line elements that are predefined girders or stiffeners are kept out of the panel
            // items; the predefined ids are handed separately to FindBordersCustom below.
            panelItems = panelSelection.Items().Except(model.GetElementsByTopology(DaltedorElementTopology.Line, predefinedGirderItems)).Except(model.GetElementsByTopology(DaltedorElementTopology.Line, predefinedStiffenerItems)).ToArray();
            
            // The search stops here when nothing is left. panelElementsExist is still assigned,
            // because every out parameter must be set before returning.
            if (panelItems.Length == 0)
            {
                panelElementsExist = new HashSet<int>();
                return false;
            }

            panelElementsExist = new HashSet<int>(panelItems);


            
            int[] predefinedGirderAndStiffenerItems = predefinedStiffenerItems.Union(predefinedGirderItems).ToArray();
            HashSet<int> predefinedGirderItemsHashSet = new HashSet<int>(predefinedGirderItems);
            HashSet<int> predefinedStiffenerItemsHashSet = new HashSet<int>(predefinedStiffenerItems);

            var clearedAssignedStiffenerPlatesRecognitionSet = GetElementsRecognitionSet();

            // The recognition set minus every predefined girder and stiffener element.
            clearedAssignedStiffenerPlatesRecognitionSet = new HashSet<int>(clearedAssignedStiffenerPlatesRecognitionSet.Except(predefinedGirderAndStiffenerItems));

            // Fills borders and borderTypes for the panel items. It takes into account the
            // predefined girders and stiffeners and the settings for thickness splits, property
            // splits and the maximum inclined-section angle.
            PanelFinderRecognitionMethods.FindBordersCustom(model, ref borders, ref borderTypes, panelItems,
                predefinedGirderItemsHashSet, predefinedStiffenerItemsHashSet, 
                clearedAssignedStiffenerPlatesRecognitionSet, PanelFinderSettings.SplitPlateIfDifferentThickness, PanelFinderSettings.SplitPlateIfDifferentPropertyIds, PanelFinderSettings.MaximumAngleBetweenInclinedSections);

            // When no borders were produced, extra borders are not added, since AddExtraBorders
            // writes into these arrays.
            if (borders == null)
            {
                return true;
            }
            
            AddExtraBorders(borders, borderTypes);
            return true;;
        }
    }
}
