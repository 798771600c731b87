/*
 * Groups plate elements into custom panel-finder sections, first cutting each input plane group
 * into connected pieces, then merging pieces that share an edge, and finally splitting each merged
 * set into sections. AnalyzeInclineGroups drives the sequence: GetSeparateGroups produces the
 * pieces, JoinGroups2 merges them, and the remaining loop adds predefined stiffener and girder
 * lines and creates one section per large enough component. New sections are collected locally and
 * added to Sections in one UI-thread call. The read-only queries further down all work on the list
 * returned by GetAllSections, and two helpers build element id arrays from a selection with
 * predefined girder and stiffener items excluded.
 */
using Common;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Selection;
using ModelInterface.Stiffened_Panel_Finder;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEM;
using DALTEDOR.Model.Recognition;
using DALTEDOR.Model.Selection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALTEDOR.Model.PanelFindersNew
{
    public partial class StiffenedPanelFinder : EntityIdTitle, IStiffenedPanelFinder
    {
        /// <summary>
        /// Builds custom sections from the plane groups and appends them to Sections. An abort seen
        /// between steps returns before anything is added, so a cancelled run leaves Sections
        /// unchanged.
        /// </summary>
        private void AnalyzeInclineGroups(IModel model, List<List<IElement>> planesGroups, IProgressCallback progress)
        {
            // Each input plane group becomes one or more connected pieces, and an element is
            // claimed by the first piece that reaches it.
            List<List<IElement>> groups = GetSeparateGroups(model, planesGroups);
            if (progress?.IsAborting == true) return;
            // The angle window is the setting and its complement to 180. With a setting of 10,
            // normals 5° or 175° apart count as a match, because 175° means the faces are nearly
            // parallel but face opposite ways, while 45° does not match.
            List<List<IElement>> orderedGroups = JoinGroups2(model, groups, PanelFinderSettings.MaximumAngleBetweenInclinedSections, 180 - PanelFinderSettings.MaximumAngleBetweenInclinedSections, progress);
            // JoinGroups2 returns groups smallest first, so they are re-sorted largest first and
            // the biggest groups get the lowest section ids.
            if (orderedGroups.Count > 1) orderedGroups = orderedGroups.OrderByDescending(gr => gr.Count).ToList();

            // Ids continue from Sections.FollowingId and increase by one for each section actually
            // created, so rejected components use no id.
            int sectionIndex = Sections.FollowingId;

            List<IPanelFinderSection> newCreatedSections = new List<IPanelFinderSection>();

            // These are line elements that carry predefined stiffener or girder items. They are
            // attached to each finished component below.
            var stiffenedAndGirderElementsIds = model.GetElementsByTopology(DaltedorElementTopology.Line, GetPredefinedStiffenerItems().Union(GetPredefinedGirderItems()));
            List<IElement> platesIds = model.Elements.GetEntities(stiffenedAndGirderElementsIds);

            foreach (var elementsOfSectionGroup in orderedGroups)
            {
                if (progress?.IsAborting == true) return;
                // Holds one connected component at a time and is cleared after each component is
                // handled.
                HashSet<int> currentGroup = new HashSet<int>();
                int[] groupNodes = elementsOfSectionGroup.Select(e => e.Id).ToArray();

                // Corner nodes of the group's elements. These are used to find line elements that
                // lie fully on the group.
                HashSet<int> currentGroupNodes = model.GetCornerNodesByElementsHashSet(groupNodes);

                IElement[] lineElements = model.Elements.GetEntities(model.GetElementsByNodes(currentGroupNodes))
                    .Where(e => e.IsLineElement).ToArray();
                // A line element joins the group only if both of its counted corner nodes are
                // group nodes. A line touching the group at a single node is left out.
                var groupTemptElements = lineElements.Where(lineElement => lineElement.GetCornerNodesIds().Count(currentGroupNodes.Contains) == 2).
                    Select(elem => elem.Id);

                // From here groupNodes holds element ids, including the added lines, and
                // groupNodesHash limits the connectivity search to them.
                groupNodes = groupNodes.Union(groupTemptElements).ToArray();
                List<IElement> currentIterationTemptElements = model.Elements.GetEntities(groupNodes);
                HashSet<int> groupNodesHash = new HashSet<int>(groupNodes);

                bool actionsCount = true;
                HashSet<int> processedBeams = new HashSet<int>();
                // Flood-fills the group into connected components. processedBeams makes sure each
                // element starts or joins at most one component.
                foreach (var element in currentIterationTemptElements)
                {
                    if (processedBeams.Contains(element.Id))
                        continue;
                    currentGroup.Add(element.Id);
                    processedBeams.Add(element.Id);
                    int currentNodesCount = 0;
                    List<int> updatedCurrentGroupIds = new List<int>(currentGroup);
                    // Grows the component breadth first. updatedCurrentGroupIds is the frontier of
                    // newly added ids, and the loop stops once a pass adds nothing.
                    while (currentGroup.Count > currentNodesCount || actionsCount)
                    {
                        currentNodesCount = currentGroup.Count;
                        // Only neighbours inside groupNodesHash are returned, so a component never
                        // spreads outside the merged group.
                        List<int> connectedEntities = RecognitionMethods.GetOnlyConnectedEntities(model, updatedCurrentGroupIds, MeshType.Element, groupNodesHash).ToList();
                        updatedCurrentGroupIds = new List<int>();

                        foreach (int connectedEntityId in connectedEntities)
                        {
                            if (processedBeams.Contains(connectedEntityId))
                                continue;
                            updatedCurrentGroupIds.Add(connectedEntityId);
                            currentGroup.Add(connectedEntityId);
                            processedBeams.Add(connectedEntityId);

                        }
                        actionsCount = false;
                    }
                    // Components smaller than MinimumSectionElementsCount are dropped without
                    // using a section id.
                    if (currentGroup.Count > 0 && !(currentGroup.Count < PanelFinderSettings.MinimumSectionElementsCount))
                    {
                        // The section gets the elements of this component, plus each stiffener or
                        // girder line lying on two of its nodes.
                        int[] famousConnectedEntities = currentGroup.ToArray();
                        // Nodes are taken from this component only, so stiffener or girder lines
                        // are matched to the section they actually lie on.
                        HashSet<int> startGroupNodes = model.GetCornerNodesByElementsHashSet(famousConnectedEntities);
                        var filteredPlates = platesIds.Where(lineElement => lineElement.GetCornerNodesIds().Count(startGroupNodes.Contains) == 2)
                                            .Select(elem => elem.Id);
                        famousConnectedEntities = famousConnectedEntities.Union(filteredPlates).ToArray();

                        SelectionRule sel = new SelectionRule(model, RecognitionTools);
                        sel.AddElements(famousConnectedEntities);
                        // When ids are visible the number is wrapped in spaces. Otherwise a single
                        // space separates the default title from the selection title in
                        // parentheses.
                        string idString = PanelFinderSettings.IsIdVisible ? $" {sectionIndex} " : " ";
                        string groupTitle = $"{GetSectionDefaultTitle(SectionType.Custom)}{idString}({sel.Title})";

                        // Each section is created as SectionType.Custom around a selection rule
                        // that holds the component ids.
                        newCreatedSections.Add(new PanelFinderSection(sectionIndex, groupTitle, 0d, sel, true, SectionType.Custom, ""));
                        sectionIndex++;
                    }
                    currentGroup.Clear();
                }
            }

            // All sections are added together on the UI thread, so the collection changes once per
            // run.
            Context.Get().InvokeUi(() =>
            {
                Sections.AddRange(newCreatedSections);
            });
        }

        /// <summary>
        /// rozdziela grupy elementów pomiędzy płytami które nie trzymają się jeszcze w żadnej grupie
        /// </summary>
        /// <param name="model">istniejacy model</param>
        /// <param name="planesGroups">wszystkie płyty w grupy</param>
        /// <returns>rozdzielone grupy</returns>
        private List<List<IElement>> GetSeparateGroups(IModel model, List<List<IElement>> planesGroups)
        {
            // exl is shared by all plane groups. An element listed in several plane groups ends up
            // only in the first piece that reaches it.
            HashSet<int> exl = new HashSet<int>();
            List<List<IElement>> elements = new List<List<IElement>>();
            foreach (List<IElement> planeGroup in planesGroups)
            {
                List<int> groupElementsIds = new List<int>();
                // Connectivity is limited to this plane group, so pieces never cross into elements
                // of another group.
                HashSet<int> currentGroupIdsHash = new HashSet<int>(planeGroup.Select(e => e.Id));
                bool actionsCount = true;

                foreach (var element in planeGroup)
                {
                    if (exl.Contains(element.Id)) continue;

                    groupElementsIds.Add(element.Id);
                    exl.Add(element.Id);

                    int currentElementsCount = 0;
                    List<int> workingIterationIds = new List<int>(groupElementsIds);

                    // Breadth-first growth: workingIterationIds holds the ids added in the
                    // previous pass. For example, a group of five elements where A-B-C touch and
                    // D-E touch gives two pieces, [A,B,C] and [D,E].
                    while (groupElementsIds.Count > currentElementsCount || actionsCount)
                    {
                        currentElementsCount = groupElementsIds.Count;
                        int[] connectedEntityIds = RecognitionMethods.GetOnlyConnectedEntities(model, workingIterationIds, MeshType.Element, currentGroupIdsHash).ToArray();
                        workingIterationIds = new List<int>();

                        foreach (int connectedEntityId in connectedEntityIds)
                        {
                            if (exl.Contains(connectedEntityId)) continue;

                            workingIterationIds.Add(connectedEntityId);
                            groupElementsIds.Add(connectedEntityId);
                            exl.Add(connectedEntityId);
                        }
                        actionsCount = false;
                    }
                    // A piece is stored as element objects, and groupElementsIds is reused for the
                    // next seed.
                    if (groupElementsIds.Count > 0)
                    {
                        elements.Add(model.Elements.GetEntities(groupElementsIds.Distinct()));
                    }
                    groupElementsIds.Clear();
                }
            }

            return elements;
        }

        /// <summary>
        /// grupowanie grup stykających się krawędziami elementów (płyty, belki, girdery)
        /// </summary>
        /// <returns>zgrupowne grupy</returns>
        private List<List<IElement>> JoinGroups2(IModel model, List<List<IElement>> groups, double startAngle, double endAngle, IProgressCallback progress)
        {
            // Groups become id lists ordered largest first, so the largest group is always
            // compared against the rest first.
            var groupsTuple = groups.Select(gr => gr.Select(e => e.Id).ToList()).OrderByDescending(gr => gr.Count).ToList();
            int previousNumberOfGroups = groupsTuple.Count;
            bool actionsCount = true;
            // groupsTupleHS stays index-aligned with groupsTuple and holds each group's corner
            // nodes. Every removal or insertion below is applied to both lists.
            List<IEnumerable<int>> groupsTupleHS =
                groupsTuple.Select((Func<List<int>, IEnumerable<int>>)model.GetCornerNodesByElements).ToList();
            // Volume elements are ignored when looking for elements at shared nodes, so solids
            // never link two groups.
            var solidHashes = new HashSet<int>(model.GetElementsByTopology(DaltedorElementTopology.Volume));

            List<int[]> resultIndices = new List<int[]>();

            // The inner loop drains groupsTuple into resultIndices, so after a pass the list is
            // empty and a following pass has nothing left to do.
            while (groupsTuple.Count != previousNumberOfGroups || actionsCount)
            {

                if (progress?.IsAborting == true)
                {
                    // Abort returns an empty list, so the caller creates no sections.
                    return new List<List<IElement>>();
                }

                previousNumberOfGroups = groupsTuple.Count;
                List<int> updatedIterationCurrentGroup = new List<int>();

                List<int> indexesOfNodes = new List<int>();
                // Each round takes group 0 and checks it against every other group. A merged
                // result is put back at index 0 and checked again, so merges chain until group 0
                // touches nothing new.
                while (groupsTuple.Count > 0)
                {
                    if (progress?.IsAborting == true)
                    {
                        return new List<List<IElement>>();
                    }

                    bool foundGroupToCombine = false;
                    // Index 0 is always part of the merged result, and matching indices are added
                    // to it.
                    var indexesToCombineWithCurrent = new HashSet<int> { 0 };
                    var firstGroup = new HashSet<int>(groupsTupleHS[0]);
                    // Despite its name, this set holds group 0's element ids and not nodes. It
                    // picks out which elements at the shared nodes belong to group 0.
                    var currentGrCornerNodes = new HashSet<int>(groupsTuple[0]);

                    for (int i = 1; i < groupsTuple.Count; i++)
                    {
                        var secondGroupCornerNodes = groupsTupleHS[i];
                        // Groups with no common corner node are skipped at once, before any
                        // element lookup.
                        var sameNodes = secondGroupCornerNodes.Where(firstGroup.Contains).ToArray();
                        if (sameNodes.Length == 0)
                            continue;

                        // These are all non-solid elements at the shared nodes, from any group.
                        // The two filters below split them into group 0's elements and group i's
                        // elements.
                        HashSet<int> entitiesInNodesOfCurrent = new HashSet<int>(model.GetElementsByNodes(sameNodes).Where(id => !solidHashes.Contains(id)));

                        if (entitiesInNodesOfCurrent.Count == 0)
                            continue;

                        var entitiesInNodesOfFirst = model.Elements.GetEntities(entitiesInNodesOfCurrent.Where(currentGrCornerNodes.Contains));
                        if (entitiesInNodesOfFirst.Count == 0)
                            continue;

                        IEnumerable<int> entityIdsInNodesOfSecondGroup = groupsTuple[i].Where(entitiesInNodesOfCurrent.Contains);
                        var entitiesInNodesOfSecond = model.Elements.GetEntities(entityIdsInNodesOfSecondGroup);
                        if (entitiesInNodesOfSecond.Count == 0)
                            continue;

                        foreach (IElement elementFirst in entitiesInNodesOfFirst)
                        {
                            List<double[]> listElementFirst = new List<double[]>(); //double[] of normal
                            IFaceElement beamAndPlatesFirst = elementFirst as IFaceElement;
                            bool elementFirstIsLine = elementFirst is ILineElement;

                            // Only face elements and line elements take part. Any other element
                            // kind is skipped.
                            if (beamAndPlatesFirst == null && !elementFirstIsLine)
                            {
                                continue;
                            }

                            HashSet<int> cornerNodes =
                                new HashSet<int>(elementFirst.GetCornerNodesIds());
                            if (beamAndPlatesFirst != null)
                            {
                                listElementFirst =
                                    beamAndPlatesFirst.GetNormalCombinations();
                            }

                            foreach (IElement elementSecond in entitiesInNodesOfSecond)
                            {
                                IFaceElement beamAndPlatesSecond = elementSecond as IFaceElement;
                                bool elementSecondIsLine = elementSecond is ILineElement;

                                if (beamAndPlatesSecond == null && !elementSecondIsLine)
                                {
                                    continue;
                                }

                                var areSameCornerNodes = elementSecond.GetCornerNodesIds().Where(cornerNodes.Contains);

                                // The two elements must share exactly two corner nodes, that is, a
                                // common edge. Touching at one node is not enough.
                                if (areSameCornerNodes == null || areSameCornerNodes.Count() != 2)
                                    continue;
                                // A line element on a shared edge links the groups without any
                                // normal check.
                                if (elementFirstIsLine || elementSecondIsLine)
                                {
                                    previousNumberOfGroups++;
                                    foundGroupToCombine = true;
                                    break;
                                }

                                List<double[]> listElementSecond = new List<double[]>(); //double[] of normal
                                if (beamAndPlatesSecond != null)
                                {
                                    listElementSecond = beamAndPlatesSecond.GetNormalCombinations();
                                }

                                foreach (var firstNormal in listElementFirst)
                                {
                                    // Two faces link when any pair of their normal combinations is
                                    // within startAngle or at least endAngle, which allows for
                                    // normals that are nearly parallel but point opposite ways.
                                    if (listElementSecond.Select(secondNormal => Vector.AngleBetweenVectorsInDegrees(firstNormal, secondNormal)).Any(angle => angle <= startAngle || angle >= endAngle))
                                    {
                                        previousNumberOfGroups++;
                                        foundGroupToCombine = true;

                                    }
                                    if (foundGroupToCombine)
                                        break;
                                }

                                if (foundGroupToCombine)
                                    break;
                            }

                            if (foundGroupToCombine)
                                break;
                        }

                        if (foundGroupToCombine)
                        {
                            indexesToCombineWithCurrent.Add(i);
                        }
                    }

                    updatedIterationCurrentGroup.Clear();
                    indexesOfNodes.Clear();

                    // Collects the ids and corner nodes of every group marked for merging, and
                    // concatenates them into one group.
                    var entitiesInNodesOfCurrentGroup2 = groupsTuple.Where((_, index) => indexesToCombineWithCurrent.Contains(index)).ToList();
                    var entitiesInNodesOfCurrentGroupNodes2 = groupsTupleHS.Where((_, index) => indexesToCombineWithCurrent.Contains(index)).ToList();
                    int count = entitiesInNodesOfCurrentGroup2.Count;
                    for (int cog = 0; cog < count; cog++)
                    {
                        updatedIterationCurrentGroup.AddRange(entitiesInNodesOfCurrentGroup2[cog]);
                        indexesOfNodes.AddRange(entitiesInNodesOfCurrentGroupNodes2[cog]);
                    }

                    // The merged source groups are removed from both parallel lists at the same
                    // indices.
                    groupsTuple = groupsTuple.Where((_, index) => !indexesToCombineWithCurrent.Contains(index)).ToList();
                    groupsTupleHS = groupsTupleHS.Where((_, index) => !indexesToCombineWithCurrent.Contains(index)).ToList();

                    // When nothing was merged, group 0 is final and is stored with duplicates
                    // removed. Otherwise the combined group goes back to the front for another
                    // round.
                    if (!foundGroupToCombine)
                    {
                        resultIndices.Add(updatedIterationCurrentGroup.Distinct().ToArray());
                    }
                    else
                    {
                        groupsTuple.Insert(0, updatedIterationCurrentGroup.ToList());
                        groupsTupleHS.Insert(0, indexesOfNodes.ToArray());
                    }

                    firstGroup.Clear();
                    currentGrCornerNodes.Clear();
                }

                actionsCount = false;
            }

            // Results are returned smallest first. AnalyzeInclineGroups re-sorts them itself.
            List<List<IElement>> orderedGroups = resultIndices.Select(t => model.Elements.GetEntities(t)).ToList();
            orderedGroups = orderedGroups.OrderBy(x => x.Count).ToList();

            return orderedGroups;
        }

        /// <summary>
        /// Starts from all elements, or from Clone() of the settings selection when UseSelection is
        /// set, removes predefined girder and stiffener items, and then applies
        /// ReselectPlatesElements before returning the ids.
        /// </summary>
        private int[] GetOnlyPlateElementsIDs(IModel model)
        {
            ISelectionRule finalSelection;
            if (!PanelFinderSettings.UseSelection)
            {
                finalSelection = new SelectionRule(model, RecognitionTools);
                finalSelection.AddAll();
                finalSelection.ExcludeElements(GetPredefinedGirderItems());
                finalSelection.ExcludeElements(GetPredefinedStiffenerItems());

                finalSelection.ReselectPlatesElements();
            }
            else
            {
                finalSelection = PanelFinderSettings.Selection.Clone();
                finalSelection.ExcludeElements(GetPredefinedGirderItems());
                finalSelection.ExcludeElements(GetPredefinedStiffenerItems());
                finalSelection.ReselectPlatesElements();
            }
            return finalSelection.Items();
        }
        /// <summary>
        /// Same starting selection as GetOnlyPlateElementsIDs, but instead of reselecting plates it
        /// excludes elements whose property family is Family3D.
        /// </summary>
        private int[] GetElementsIDsWithoutSolids(IModel model)
        {
            ISelectionRule finalSelection;

            if (PanelFinderSettings.UseSelection)
            {
                finalSelection = PanelFinderSettings.Selection.Clone();
            }
            else
            {
                finalSelection = new SelectionRule(model, RecognitionTools);
                finalSelection.AddAll();
            }

            finalSelection.ExcludeElements(GetPredefinedGirderItems());
            finalSelection.ExcludeElements(GetPredefinedStiffenerItems());
            finalSelection.AddConditionByFamilyType(ConditionOperation.Exclude, PropertyFamilyType.Family3D, false);

            return finalSelection.Items();
        }


        /// <summary>
        /// Titles come back in the order of GetAllSections, so they line up index for index with
        /// GetAllSectionsIDs and GetAllSectionsTypes.
        /// </summary>
        public string[] GetAllSectionsTitles()
        {
            List<string> titles = new List<string>();
            List<IPanelFinderSection> allSections = GetAllSections();
            for (int i = 0; i <= allSections.Count - 1; i++)
            {
                titles.Add(allSections[i].IdTitle);
            }
            return titles.ToArray();
        }

        public int[] GetAllSectionsIDs()
        {
            List<IPanelFinderSection> allSections = GetAllSections();
            return allSections.Select(t => t.Id).ToArray();
        }

        public SectionType[] GetAllSectionsTypes()
        {
            List<SectionType> types = new List<SectionType>();
            List<IPanelFinderSection> allSections = GetAllSections();
            for (int i = 0; i <= allSections.Count - 1; i++)
            {
                types.Add(allSections[i].Type);
            }
            return types.ToArray();
        }

        /// <summary>
        /// Appends to the caller's lists without clearing them. Entries at the same new index
        /// describe the same section.
        /// </summary>
        public void GetAllSectionsInfo(List<string> titles, List<int> ids, List<SectionType> types)
        {
            List<IPanelFinderSection> surfaces = GetAllSections();
            for (int i = 0; i <= surfaces.Count - 1; i++)
            {
                titles.Add(surfaces[i].IdTitle);
                ids.Add(surfaces[i].Id);
                types.Add(surfaces[i].Type);
            }
        }

        /// <summary>
        /// Returns a new list, so callers can iterate it while Sections changes. Every caller below
        /// builds its result from this list.
        /// </summary>
        public List<IPanelFinderSection> GetAllSections()
        {
            return Sections.ToList();
        }

        /// <summary>
        /// Builds a full list on each read to count it.
        /// </summary>
        public int AllSectionsCount
        {
            get { return GetAllSections().Count; }
        }

        /// <summary>
        /// Concatenates each section's plates in section order. A section with no plates adds
        /// nothing.
        /// </summary>
        public List<IPanelFinderPlate> GetAllPlates()
        {
            List<IPanelFinderPlate> plates = new List<IPanelFinderPlate>();
            List<IPanelFinderSection> surfaces = GetAllSections();

            foreach (var surface in surfaces)
                plates.AddRange(surface.GetAllPlates());
            return plates;
        }

        public List<IPanelFinderPlate> GetAllPlatesRemoved()
        {
            List<IPanelFinderPlate> plates = new List<IPanelFinderPlate>();
            List<IPanelFinderSection> surfaces = GetAllSections();

            foreach (var surface in surfaces)
                plates.AddRange(surface.GetAllPlatesRemoved());
            return plates;
        }

        /// <summary>
        /// A plate is returned if at least one of its element ids is in the selection. The
        /// selection items are put in a hash set so each plate check is a lookup.
        /// </summary>
        public List<IPanelFinderPlate> GetPlatesOnSelection(ISelectionRule selection)
        {
            var selectionSet = new HashSet<int>(selection.Items());
            var plates = new List<IPanelFinderPlate>();
            var surfaces = GetAllSections();
            foreach (var surface in surfaces)
                plates.AddRange(surface.GetAllPlates().Where(plate => plate.ElementsIds.Any(selectionSet.Contains)));
            return plates;
        }

        /// <summary>
        /// Uses the same any-element rule as GetPlatesOnSelection, applied to each section's
        /// Panels.
        /// </summary>
        public List<IPanelFinderPanel> GetPanelsOnSelection(ISelectionRule selection)
        {
            var selectionSet = new HashSet<int>(selection.Items());
            var panels = new List<IPanelFinderPanel>();
            var surfaces = GetAllSections();
            foreach (var surface in surfaces)
                panels.AddRange(surface.Panels.Where(panel => panel.ElementsIds.Any(selectionSet.Contains)));
            return panels;
        }
    }
}
