/*
 * Groups plate-element IDs into connected plates by a normal-angle test, and answers queries over
 * this finder's X, Y, Z and custom section collections. JoinGroups2 turns element groups into ID
 * lists plus corner-node lists kept index-aligned, then repeatedly takes the head group, merges
 * neighbouring groups into it and re-queues the merge until the head stands alone. Most public
 * queries rebuild the combined section list through GetAllSections on every call, always in X, Y,
 * Z, Custom order. IsElementHasBorders checks each element edge against the model's
 * node-to-element map, and Clone copies sections and settings into a new finder.
 */
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Selection;
using System;
using System.Collections.Generic;
using System.Linq;

using ModelInterface;
using ModelInterface.Selection;
using ModelInterface.Elements;
using SharedResources;
using DALTEDOR.Collections.Collections;
using Common;

namespace DALTEDOR.Model.PanelFinders
{
    public partial class PanelFinderObsolete : EntityIdTitle, IPanelFinderObsolete
    {
        /// <summary>
        /// Returns merged groups as element entities, sorted by size ascending, or an empty list if
        /// progress reports an abort at either loop head.
        /// </summary>
        private List<List<IElement>> JoinGroups2(IModel model, List<List<IElement>> groups, double startAngle, double endAngle, IProgressCallback progress)
        {
            // Works on integer IDs so set lookups and Intersect can be used; entities are fetched
            // again only at the end.
            var elementIDsGroups = new List<List<int>>();

            for (int i = 0; i <= groups.Count - 1; i++)
            {
                elementIDsGroups.Add(groups[i].Select(e => e.Id).ToList());
            }

            int k = elementIDsGroups.Count;
            bool firstIteration = true;

            // Corner-node lists are index-aligned with elementIDsGroups; every removal or
            // insertion below is applied to both lists in the same way.
            var cornerNodesIDs = new List<IEnumerable<int>>();

            for (int i = 0; i < elementIDsGroups.Count; i++)
            {
                cornerNodesIDs.Add(model.GetCornerNodesByElements(elementIDsGroups[i]));
            }

            var resultGroups = new List<int[]>();

            // firstIteration forces the first pass even though k starts equal to the group count.
            while (elementIDsGroups.Count != k || firstIteration)
            {
                if (progress?.IsAborting == true)
                    return new List<List<IElement>>();

                k = elementIDsGroups.Count;

                var groupCandidate = new List<int>();

                var groupCornerCandidates = new List<int>();

                // The head group (index 0) is the one others are merged into; hash sets make the
                // membership tests in the scan below cheap.
                var currentGroup = elementIDsGroups.Count > 0 ? new HashSet<int>(elementIDsGroups[0]) : new HashSet<int>();
                var currentGroupCorners = cornerNodesIDs.Count > 0 ? new HashSet<int>(cornerNodesIDs[0]) : new HashSet<int>();

                // Each pass either retires the head into resultGroups or replaces it with a bigger
                // merged group. This drains elementIDsGroups to empty.
                while (elementIDsGroups.Count > 0)
                {
                    if (progress?.IsAborting == true)
                        return new List<List<IElement>>();

                    bool thePlateWasCombined = false;

                    // Index 0 is always included, so the head itself is part of whatever is
                    // gathered after the scan.
                    var indexesToCombineWithCurrent = new HashSet<int>() { 0 };

                    for (int j = 1; j < elementIDsGroups.Count; j++)
                    {
                        var currentNodesIDsGroup = cornerNodesIDs[j];

                        // Only corner nodes of group j that are also corners of the head are used,
                        // so the element lookup is limited to nodes the two groups share.
                        var currentNodesIDsGroupBothInPlate = currentNodesIDsGroup.Where(currentGroupCorners.Contains);

                        // Plane-topology elements touching those shared nodes; they may belong to
                        // the head, to group j or to other groups, so they are split by membership
                        // next.
                        var elementsToCombineWith = model.GetElementsByNodesByTopology(currentNodesIDsGroupBothInPlate, DaltedorElementTopology.Plane).ToArray();

                        if (elementsToCombineWith.Length == 0)
                            continue;

                        // Candidates from the head side of the shared nodes.
                        var elementsToCombineWithIDsBothInPlate = elementsToCombineWith.Where(currentGroup.Contains);

                        var elementsToCombineWithBothInPlate = model.Elements.GetEntities(elementsToCombineWithIDsBothInPlate);

                        if (elementsToCombineWithBothInPlate.Count == 0)
                            continue;

                        // Candidates from group j's side; both sides must be non-empty to compare
                        // any pair.
                        var currentPlateElementsIDsInConnectedPlates = elementIDsGroups[j].Intersect(elementsToCombineWith);

                        var currentPlateElementsInConnectedPlates = model.Elements.GetEntities(currentPlateElementsIDsInConnectedPlates);

                        if (currentPlateElementsInConnectedPlates.Count == 0)
                            continue;

                        for (int i = 0; i <= elementsToCombineWithBothInPlate.Count - 1; i++)
                        {
                            if (!(elementsToCombineWithBothInPlate[i] is IFaceElement fe1))
                                continue;

                            var fe1Normals = fe1.GetNormalCombinations();

                            var currentElementNodesIDs = fe1.NodesIDs;

                            for (int k2 = 0; k2 <= currentPlateElementsInConnectedPlates.Count - 1; k2++)
                            {
                                var fe2 = currentPlateElementsInConnectedPlates[k2] as IFaceElement;

                                // Exactly two common nodes means the two face elements share an
                                // edge; a single shared corner or a non-face element (fe2 null) is
                                // skipped.
                                var currentElementNodesIDsSameAsInFirst = fe2?.NodesIDs.Intersect(currentElementNodesIDs);

                                if (currentElementNodesIDsSameAsInFirst?.Count() != 2)
                                    continue;

                                var fe2Normals = fe2.GetNormalCombinations();

                                // Every normal combination of one element is compared with every
                                // combination of the other; the first hit ends all three loops
                                // through the flag checks below.
                                for (int k3 = 0; k3 <= fe1Normals.Count - 1; k3++)
                                {
                                    for (int k4 = 0; k4 <= fe2Normals.Count - 1; k4++)
                                    {
                                        var angle = Vector.AngleBetweenVectorsInDegrees(fe1Normals[k3], fe2Normals[k4]);

                                        // With startAngle 10 and endAngle 170, normals 5° or 175°
                                        // apart set the flag, while 90° does not.
                                        if (angle <= startAngle || angle >= endAngle)
                                        {
                                            // Raising k keeps it different from the group count,
                                            // so the outer while condition sees that a merge
                                            // happened.
                                            k++;

                                            thePlateWasCombined = true;

                                            break;
                                        }
                                    }

                                    if (thePlateWasCombined)
                                    {
                                        break;
                                    }
                                }

                                if (thePlateWasCombined)
                                {
                                    break;
                                }
                            }

                            if (thePlateWasCombined)
                            {
                                break;
                            }
                        }

                        if (thePlateWasCombined)
                        {
                            indexesToCombineWithCurrent.Add(j);
                        }
                    }

                    // The candidate buffers are reused for each pass, so they are emptied before
                    // being refilled with the gathered groups.
                    groupCandidate.Clear();
                    groupCornerCandidates.Clear();

                    // Gathers the head and every flagged group in index order; the corner lists
                    // are gathered with the same index filter so both stay aligned.
                    var plateElementsToCombine = elementIDsGroups.Where((_, index) => indexesToCombineWithCurrent.Contains(index)).ToList();

                    var plateCornersToCombine = cornerNodesIDs.Where((_, index) => indexesToCombineWithCurrent.Contains(index)).ToList();

                    for (int i = 0; i < plateElementsToCombine.Count; i++)
                    {
                        groupCandidate.AddRange(plateElementsToCombine[i]);
                        groupCornerCandidates.AddRange(plateCornersToCombine[i]);
                    }

                    // Removes the gathered groups from both lists, which shifts the remaining
                    // indices down.
                    elementIDsGroups = elementIDsGroups.Where((_, index) => !indexesToCombineWithCurrent.Contains(index)).ToList();
                    cornerNodesIDs = cornerNodesIDs.Where((_, index) => !indexesToCombineWithCurrent.Contains(index)).ToList();

                    // When nothing was merged the head is final; Distinct removes IDs that appear
                    // in more than one gathered group.
                    if (!thePlateWasCombined)
                    {
                        resultGroups.Add(groupCandidate.Distinct().ToArray());
                    }
                    else
                    {
                        // A merged group goes back to the front, so the next pass tests it again
                        // against the remaining groups, growing it step by step.
                        elementIDsGroups.Insert(0, groupCandidate.ToList());
                        cornerNodesIDs.Insert(0, groupCornerCandidates.ToArray());
                    }

                    currentGroup.Clear();
                    currentGroupCorners.Clear();

                    // The next head is taken from the shortened lists; when they are empty, the
                    // cleared sets stay in place and the inner loop ends.
                    if (cornerNodesIDs.Count > 0)
                        currentGroupCorners = new HashSet<int>(cornerNodesIDs[0]);
                    if (elementIDsGroups.Count > 0)
                        currentGroup = new HashSet<int>(elementIDsGroups[0]);
                }

                firstIteration = false;
            }

            var subresultGroups = new List<List<IElement>>();

            for (int i = 0; i < resultGroups.Count; i++)
            {
                subresultGroups.Add(model.Elements.GetEntities(resultGroups[i]));
            }

            // OrderBy is stable, so groups of equal size keep the order in which they were
            // finished.
            subresultGroups = subresultGroups.OrderBy(x => x.Count).ToList();

            return subresultGroups;
        }

        /// <summary>
        /// Returns element IDs from a copy of Selection reselected to 2D-family properties, and,
        /// when UseSelection is set, further reselected to the current selection's items.
        /// </summary>
        private int[] GetOnlyPlateElementsIDs(IModel model)
        {
            // The condition is added to the cloned rule rather than to Selection itself.
            SelectionRule selection = (SelectionRule)Selection.Clone();

            selection.AddCondition(new ConditionPropertyType(model, ConditionOperation.Reselect, PropertyFamilyType.Family2D), true);

            if (UseSelection)
            {
                selection.ReselectElements(this.Selection.Items(), true);
            }

            return selection.Items(MeshType.Element);
        }

        /// <summary>
        /// Titles, IDs and types are each built from a fresh GetAllSections call, so all three
        /// arrays share the X, Y, Z, Custom order.
        /// </summary>
        public string[] GetAllSectionsTitles()
        {
            List<IPanelBuckling> allSections = GetAllSections();

            return allSections.Select(t => t.IdTitle).ToArray();
        }

        public int[] GetAllSectionsIDs()
        {
            List<IPanelBuckling> allSections = GetAllSections();

            return allSections.Select(t => t.Id).ToArray();
        }

        public SectionType[] GetAllSectionsTypes()
        {
            List<IPanelBuckling> allSections = GetAllSections();

            return allSections.Select(t => t.Type).ToArray();
        }

        /// <summary>
        /// Appends to the caller's lists without clearing them. Entry n of each list describes the
        /// same section only if the lists start equally long.
        /// </summary>
        public void GetAllSectionsInfo(List<string> titles, List<int> ids, List<SectionType> types)
        {
            List<IPanelBuckling> allSections = GetAllSections();

            foreach (IPanelBuckling p in allSections)
            {
                titles.Add(p.IdTitle);
                ids.Add(p.Id);
                types.Add(p.Type);
            }
        }

        /// <summary>
        /// Builds a new list on each call, so callers may change it without touching the section
        /// collections.
        /// </summary>
        public List<IPanelBuckling> GetAllSections()
        {
            List<IPanelBuckling> panels = this.SectionsX.ToList();
            panels.AddRange(this.SectionsY);
            panels.AddRange(this.SectionsZ);
            panels.AddRange(this.SectionsCustom);
            return panels;
        }

        /// <summary>
        /// Rebuilds the full list just to count it.
        /// </summary>
        public int AllSectionsCount => GetAllSections().Count;

        /// <summary>
        /// Plates are flattened section by section; a plate listed in two sections appears twice.
        /// </summary>
        public List<IPanelMember> GetAllPlates()
        {
            var outlist = new List<IPanelMember>();

            List<IPanelBuckling> panels = GetAllSections();

            foreach (IPanelBuckling panel in panels)
            {
                outlist.AddRange(panel.Plates);
            }

            return outlist;
        }

        /// <summary>
        /// A plate qualifies when every one of its element IDs is in elementIds; All is true for an
        /// empty sequence, so a plate with no elements always qualifies.
        /// </summary>
        public IEnumerable<IPanelMember> GetPlatesByElementsIdsAllInPlate(int[] elementIds)
        {
            var resulList = new List<IPanelMember>();

            var elementsHash = new HashSet<int>(elementIds);

            List<IPanelBuckling> allSections = GetAllSections();

            foreach (IPanelBuckling s in allSections)
            {
                foreach (IPanelMember p in s.Plates)
                {
                    if (p.ElementIDs.All(e => elementsHash.Contains(e)))
                        resulList.Add(p);
                }
            }

            return resulList;
        }

        /// <summary>
        /// A plate qualifies when at least one of its element IDs is in elementIds; an empty
        /// elementIds array matches nothing.
        /// </summary>
        public IEnumerable<IPanelMember> GetPlatesByElementsIdsAnyInPlate(int[] elementIds)
        {
            var resulList = new List<IPanelMember>();

            var elementsHash = new HashSet<int>(elementIds);

            List<IPanelBuckling> allSections = GetAllSections();

            foreach (IPanelBuckling s in allSections)
            {
                foreach (IPanelMember p in s.Plates)
                {
                    if (p.ElementIDs.Any(e => elementsHash.Contains(e)))
                        resulList.Add(p);
                }
            }

            return resulList;
        }

        public List<IPanelMember> GetAllPlatesFromSections(List<IPanelBuckling> selectedSections)
        {
            var outlist = new List<IPanelMember>();

            foreach (IPanelBuckling p in selectedSections)
            {
                outlist.AddRange(p.Plates);
            }

            return outlist;
        }

        /// <summary>
        /// The result is deferred: the section collections are read only when the caller enumerates
        /// it.
        /// </summary>
        public IEnumerable<IPanelBuckling> GetAllSectionsByElementsIdsAllInSection(int[] elementIds)
        {
            return
                GetSectionsByElementsIdsAllInSection(elementIds, this.SectionsX)
                .Concat(GetSectionsByElementsIdsAllInSection(elementIds, this.SectionsY))
                .Concat(GetSectionsByElementsIdsAllInSection(elementIds, this.SectionsZ))
                .Concat(GetSectionsByElementsIdsAllInSection(elementIds, this.SectionsCustom));
        }

        public IEnumerable<IPanelBuckling> GetAllSectionsByElementsIdsAnyInSection(int[] elementIds)
        {
            return
                GetSectionsByElementsIdsAnyInSection(elementIds, this.SectionsX)
                .Concat(GetSectionsByElementsIdsAnyInSection(elementIds, this.SectionsY))
                .Concat(GetSectionsByElementsIdsAnyInSection(elementIds, this.SectionsZ))
                .Concat(GetSectionsByElementsIdsAnyInSection(elementIds, this.SectionsCustom));
        }

        /// <summary>
        /// The test is applied to all plates of a section together: a section matches when the
        /// union of its plates' element IDs has nothing outside elementIds, so a section without
        /// elements matches too.
        /// </summary>
        public IEnumerable<IPanelBuckling> GetSectionsByElementsIdsAllInSection(int[] elementIds, ICollectionIdTitle<IPanelBuckling> sourceCollection)
        {
            return sourceCollection.Select(s => new { s, IDs = s.Plates.SelectMany(x => x.ElementIDs).ToList() })
                .Where(t => !t.IDs.Except(elementIds).Any()).Select(t => t.s);
        }

        /// <summary>
        /// A section matches when any plate element ID occurs in elementIds.
        /// </summary>
        public IEnumerable<IPanelBuckling> GetSectionsByElementsIdsAnyInSection(int[] elementIds, ICollectionIdTitle<IPanelBuckling> sourceCollection)
        {
            return sourceCollection.Select(s => new { s, IDs = s.Plates.SelectMany(x => x.ElementIDs).ToList() })
                .Where(t => t.IDs.Intersect(elementIds).Any()).Select(t => t.s);
        }

        /// <summary>
        /// This overload passes each section's own plates to the check explicitly; the overload
        /// below calls the parameterless form.
        /// </summary>
        public bool CheckIfUserPlates(List<IPanelBuckling> selectedSections)
        {
            return selectedSections.Any(t => t.CheckIfIsUserDefinedPlate(t.Plates.ToList()));
        }

        public bool CheckIfUserPlates()
        {
            List<IPanelBuckling> allSections = GetAllSections();
            return allSections.Any(t => t.CheckIfIsUserDefinedPlate());
        }

        /// <summary>
        /// False when there are no sections at all or every section has an empty plate list.
        /// </summary>
        public bool PlatesCountMoreThanZero()
        {
            List<IPanelBuckling> allSections = GetAllSections();
            return allSections.Any(t => t.Plates.Count > 0);
        }

        /// <summary>
        /// True when some edge of the element, taken between consecutive nodes and then from the
        /// last node back to the first, is shared with zero or with more than one other element;
        /// false only when each edge has exactly one neighbour.
        /// </summary>
        private bool IsElementHasBorders(IElement element, IModel model)
        {
            // Covers edges (0,1) through (n-2,n-1); for a four-node element that is three edges,
            // with the closing edge (3,0) handled after the loop.
            for (int i = 0; i <= element.Nodes.Count - 2; i++)
            {
                // Elements common to both edge nodes, minus this element itself, are the
                // neighbours across that edge.
                var groupesId = (ModelMethods.GetCommonIDsFor2Arrays(model.ElementsInNode[element.Nodes[i].Id].ToArray(), model.ElementsInNode[element.Nodes[i].Id].Max(), model.ElementsInNode[element.Nodes[i + 1].Id].ToArray())).ExcludeItems(new int[] { element.Id }).ToList();

                if (groupesId.Count != 1)
                {
                    return true;
                }
            }

            // Closing edge from the last node back to node 0.
            var groupesID2 = (ModelMethods.GetCommonIDsFor2Arrays(model.ElementsInNode[element.Nodes[0].Id].ToArray(), model.ElementsInNode[element.Nodes[0].Id].Max(), model.ElementsInNode[element.Nodes[element.Nodes.Count - 1].Id].ToArray())).ExcludeItems(new int[] { element.Id }).ToList();

            if (groupesID2.Count != 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns a new finder with cloned sections, a cloned selection rule and copied search
        /// settings.
        /// </summary>
        public override IEntityId Clone()
        {
            var result = new PanelFinderObsolete((SelectionRule)Selection.Clone());

            // Walks section types by their integer values from Frame through Custom, so every type
            // in that range is copied, and each section is cloned on its own.
            for (SectionType stype = SectionType.Frame; (int)stype <= (int)SectionType.Custom; stype++)
            {
                for (int is_ = 0; is_ <= Sections(stype).Count - 1; is_++)
                {
                    result.Sections(stype).Add((IPanelBuckling)((IEntityId)((ICollectionId<IPanelBuckling>)Sections(stype))[is_]).Clone());
                }

                result.SectionXDefaultTitle = SectionXDefaultTitle;
                result.SectionYDefaultTitle = SectionYDefaultTitle;
                result.SectionZDefaultTitle = SectionZDefaultTitle;
            }

            if (this.Selection != null)
            {
                result.Selection = (SelectionRule)Selection.Clone();
            }

            // Copies the search settings that JoinGroups2 and the other finder steps read, so the
            // clone searches the same way as this instance.
            result.MinimumCornerAngle = MinimumCornerAngle;
            result.MinimumInclineAngle = MinimumInclineAngle;
            result.CoordinateTolerance = CoordinateTolerance;
            result.SkipNotFourCornered = SkipNotFourCornered;
            result.SkipTriangles = SkipTriangles;
            result.CreateGroupUndefined = CreateGroupUndefined;
            result.SplitPlateIfDifferentThickness = SplitPlateIfDifferentThickness;
            result.MinimumSectionElementsCount = MinimumSectionElementsCount;

            return result;
        }

    }
}
