/*
 * Finds welds on solid meshes among the selected planar face elements and returns them as
 * WeldSolid objects with their weld parts. GetSolidWelds first collects the weld nodes and the
 * element faces that touch them. It then groups connected weld nodes, splits each group's elements
 * by plane into candidate welds, and drops candidates whose element and node sets are the same.
 * Next it walks connected node regions, turns the welds of each region into weld parts, merges and
 * prunes them, and cuts parts that cross another group at ends ordered by GetAllPartsEnds. The
 * sweWrappers set is shared by every stage and grows as one-node-connected solids are found, so
 * later stages see wrappers added earlier.
 */
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Recognition;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Tuple = System.Tuple;

namespace DALTEDOR.Model.WeldFinder
{
    public static partial class SolidWeldFinderHelper
    {
        /// <summary>
        /// Returns an empty list when the selection holds no planar face elements, or when the
        /// callback is aborting after the first stage. The abort flag is read only once, so every
        /// later stage runs to the end. Angle settings are compared with results of
        /// AngleBetweenVectorsInDegrees, so they are taken in degrees.
        /// </summary>
        public static List<WeldSolid> GetSolidWelds(
          IModel model,
          IWeldFinderSettings wfSettings,
          IProgressPercentCallback callBack,
          ISelectionRule selection)
        {
            // Selected ids kept as a set, used later to limit elements found by node lookup to the
            // selection.
            HashSet<int> itemsId = new HashSet<int>((IEnumerable<int>)selection.Items());
            // Only selected elements with plane topology that are FemFaceElement instances go on;
            // other selected entities are ignored.
            global::Entity.Elements.FemFaceElement[] selectedFaceElements = model.Elements.GetEntities((IEnumerable<int>)itemsId).Where<IElement>((Func<IElement, bool>)(e => e.DaltedorTopology == DaltedorElementTopology.Plane)).OfType<global::Entity.Elements.FemFaceElement>().ToArray<global::Entity.Elements.FemFaceElement>();

            if (!((IEnumerable<global::Entity.Elements.FemFaceElement>)selectedFaceElements).Any<global::Entity.Elements.FemFaceElement>())
            {
                return new List<WeldSolid>();
            }
            else
            {
                List<WeldSolid> solidWeldsList = new List<WeldSolid>();
                // Ids of all selected face elements, passed to the helpers as the elements that
                // may take part in welds.
                HashSet<int> nonLinearFaceElementsList = new HashSet<int>(((IEnumerable<global::Entity.Elements.FemFaceElement>)selectedFaceElements).Select<global::Entity.Elements.FemFaceElement, int>((Func<global::Entity.Elements.FemFaceElement, int>)(e => ((EntityId)e).Id)));
                // Returns wrappers that pair a solid element with one of its faces, and fills
                // weldNodes through the out parameter; both feed every later stage.
                HashSet<SolidWeldElementWrapper> sweWrappers = GetAllWeldNodesAndRelatedSolidElements(model, wfSettings.AngleBetweenElementsOfOnePropertyAsWeld, selectedFaceElements, nonLinearFaceElementsList, out HashSet<int> weldNodes);
                // Ids of elements that already have a wrapper, so the loop below looks only at
                // elements without one.
                HashSet<int> weldElements = new HashSet<int>(sweWrappers.Select<SolidWeldElementWrapper, int>((Func<SolidWeldElementWrapper, int>)(s => s.SolidElement.Id)));

                foreach (global::Entity.Elements.FemFaceElement nonLinearElement in (global::Entity.Elements.FemFaceElement[])selectedFaceElements)
                {
                    if (!weldElements.Contains(((EntityId)nonLinearElement).Id))
                    {
                        // FreeFace and FaceNodeIds number faces from 1, so the zero-based loop
                        // index is shifted by one.
                        for (int faceId = 0; faceId < nonLinearElement.FaceCount; ++faceId)
                        {
                            int faceNumber = faceId + 1;

                            if (nonLinearElement.FreeFace(faceNumber, model.ElementsInNode))
                            {
                                IEnumerable<int> faceNodeIds = nonLinearElement.FaceNodeIds(faceNumber);

                                // A free face touching exactly one weld node is wrapped as well.
                                // For example, a face with nodes 4, 7, 9 and 12 where only 9 is a
                                // weld node is added, while one where 9 and 12 are both weld nodes
                                // is not.
                                if (faceNodeIds.Where<int>(new Func<int, bool>(weldNodes.Contains)).Count<int>() == 1)
                                {
                                    sweWrappers.Add(new SolidWeldElementWrapper(nonLinearElement, faceNumber));
                                }
                            }
                        }
                    }
                }

                // A null callback means the run is not aborted.
                if (callBack != null && callBack.IsAborting)
                {
                    return new List<WeldSolid>();
                }
                else
                {
                    List<IWeld> weldNodeGroupsByLength = new List<IWeld>();
                    // Splits the weld nodes into connected groups, with
                    // AngleBetweenElementsInOneWeld passed as the limit for keeping nodes in one
                    // group.
                    List<int[]> connectedSelectionGroupsFreeFaceV2 = GetConnectedNodesGroupsFreeFaceV2(model, weldNodes, new HashSet<int>((IEnumerable<int>)weldNodes), nonLinearFaceElementsList, wfSettings.AngleBetweenElementsInOneWeld);
                    weldNodeGroupsByLength.Clear();

                    List<HashSet<int>> weldNodeGroups = connectedSelectionGroupsFreeFaceV2.Select<int[], HashSet<int>>((Func<int[], HashSet<int>>)(gr => new HashSet<int>((IEnumerable<int>)gr))).ToList<HashSet<int>>();

                    foreach (int[] wngArray in connectedSelectionGroupsFreeFaceV2)
                    {
                        // Selected elements touching any node of this group; only their wrappers
                        // are candidates for welds of the group.
                        HashSet<int> weldElementsSet = new HashSet<int>(model.GetElementsByNodes(wngArray).Where<int>(new Func<int, bool>(itemsId.Contains)).ToList<int>());

                        // The candidate wrappers are split into plane groups using the property
                        // angle setting; each plane group can become one weld.
                        List<List<SolidWeldElementWrapper>> elementsByPlanesV3 = GetElementsByPlanesV3(sweWrappers.Where<SolidWeldElementWrapper>((Func<SolidWeldElementWrapper, bool>)(s => weldElementsSet.Contains(s.SolidElement.Id))).ToList<SolidWeldElementWrapper>(), wfSettings.AngleBetweenElementsOfOnePropertyAsWeld);
                        // Weld ids restart at 1 for every node group, so candidates from different
                        // groups can carry the same id.
                        int weldId = 1;

                        foreach (List<SolidWeldElementWrapper> wrappers in elementsByPlanesV3)
                        {
                            HashSet<int> weldNodesSet = new HashSet<int>((IEnumerable<int>)wngArray);
                            List<int> weldElementIds = new List<int>();
                            // A plane group is used only when its face nodes cover the whole node
                            // group: the count of distinct shared ids is compared with the array
                            // length.
                            if (wrappers.SelectMany<SolidWeldElementWrapper, int>((Func<SolidWeldElementWrapper, IEnumerable<int>>)(p => p.GetFaceNodesIds())).Intersect<int>((IEnumerable<int>)wngArray).Count<int>() != wngArray.Length)
                            {
                                continue;
                            }

                            IEnumerable<IFaceElement> faceElements = wrappers.Select<SolidWeldElementWrapper, IFaceElement>((Func<SolidWeldElementWrapper, IFaceElement>)(s => s.SolidElement));
                            HashSet<int> sneIntList = new HashSet<int>();

                            foreach (IFaceElement faceElement in faceElements)
                            {
                                // Set when the element meets the weld nodes on a free face without
                                // counting as a weld element on that face.
                                bool hasFreeFaceConnection = false;

                                for (int faceIndex = 0; faceIndex < faceElement.FaceCount; ++faceIndex)
                                {
                                    int faceNumber = faceIndex + 1;

                                    if (faceElement.FreeFace(faceNumber, model.ElementsInNode))
                                    {
                                        List<INode> faceNode = faceElement.FaceNodes(faceNumber);
                                        INode[] connectedFaceNodes = faceNode.Where<INode>((Func<INode, bool>)(n => weldNodesSet.Contains(((EntityId)n).Id))).ToArray<INode>();

                                        if (connectedFaceNodes.Any<INode>())
                                        {
                                            // An element that already had a wrapper and has a free
                                            // face holding two or more weld nodes lies along the
                                            // weld. It is added once per such face, so an id can
                                            // appear more than once in weldElementIds.
                                            if (weldElements.Contains(((EntityId)faceElement).Id) && connectedFaceNodes.Length >= 2)
                                            {
                                                weldElementIds.Add(((EntityId)faceElement).Id);
                                            }
                                            else
                                            {
                                                // A face with only one weld node, or an element
                                                // wrapped by the one-node loop above, marks only a
                                                // free-face contact.
                                                hasFreeFaceConnection = true;
                                            }
                                        }
                                    }
                                }

                                // An element already listed as a weld element is never also
                                // treated as contact-only, whatever order its faces were checked
                                // in.
                                if (hasFreeFaceConnection && !weldElementIds.Contains(((EntityId)faceElement).Id))
                                {
                                    sneIntList.Add(((EntityId)faceElement).Id);
                                }
                            }

                            // Searches for solids joined to the group by one node, starting from
                            // the contact-only elements. The results join the shared wrapper set
                            // and this weld's element list.
                            List<SolidWeldElementWrapper> oneNodeConnectedV2 = GetSolidsWithOneNodeConnectedV2(model, sneIntList, wngArray, weldElementIds, sweWrappers);

                            sweWrappers.UnionWith((IEnumerable<SolidWeldElementWrapper>)oneNodeConnectedV2);
                            weldElementIds.AddRange(oneNodeConnectedV2.Select<SolidWeldElementWrapper, int>((Func<SolidWeldElementWrapper, int>)(e => e.SolidElement.Id)));

                            // A plane group that yields no elements produces no weld, and its id
                            // is not used up.
                            if (!weldElementIds.Any<int>())
                            {
                                continue;
                            }

                            weldNodeGroupsByLength.Add((IWeld)new WeldSolid(weldId, "", weldElementIds, wngArray.ToList<int>()));
                            ++weldId;
                        }
                    }

                    // Candidates are grouped when their element and node counts are equal and
                    // every id of one is found in the other; each group is then reduced to its
                    // first weld.
                    List<List<IWeld>> dublicataedWlds = new List<List<IWeld>>();
                    HashSet<int> disIndexWlds = new HashSet<int>();
                    for (int i = 0; i < weldNodeGroupsByLength.Count; i++)
                    {
                        if (!disIndexWlds.Contains(i))
                        {
                            IWeld weld = weldNodeGroupsByLength[i];
                            List<IWeld> rs = new List<IWeld>() { weld };
                            for (int j = i + 1; j < weldNodeGroupsByLength.Count; j++)
                            {
                                if (!disIndexWlds.Contains(j))
                                {
                                    IWeld cp = weldNodeGroupsByLength[j];
                                    // Equal counts with an empty Except mean the same sets when
                                    // ids are distinct. For example, elements {3, 5} and {5, 3}
                                    // match, while {3, 5} and {3, 6} do not. Candidates with the
                                    // same id are never grouped.
                                    if (weld.Id != cp.Id && weld.ElementsIds.Count == cp.ElementsIds.Count && !weld.ElementsIds.Except(cp.ElementsIds).Any())
                                    {
                                        if (weld.NodeIDs.Count == cp.NodeIDs.Count && !weld.NodeIDs.Except(cp.NodeIDs).Any())
                                        {
                                            rs.Add(cp);
                                            disIndexWlds.Add(j);
                                        }
                                    }
                                }
                            }
                            // The inner loop always starts after i, so marking i only records that
                            // it has been handled; rs holds i and all its matches.
                            disIndexWlds.Add(i);
                            dublicataedWlds.Add(rs);
                        }
                    }

                    // Each duplicate group is reduced to its first weld through GetList.
                    weldNodeGroupsByLength = dublicataedWlds.SelectMany(d => SharedResources.Extention.GetList(d.FirstOrDefault())).ToList();

                    HashSet<int> cornerNodes = new HashSet<int>();

                    // A node counts as a corner when some pair of welds shares exactly that one
                    // node. Comparing a weld with itself adds a node only when the weld has a
                    // single node.
                    foreach (IWeld weldA in weldNodeGroupsByLength)
                    {
                        foreach (IWeld weldB in weldNodeGroupsByLength)
                        {
                            int[] intersection = weldA.NodeIDs.Intersect(weldB.NodeIDs).ToArray();

                            if (intersection.Length == 1)
                            {
                                cornerNodes.Add(intersection[0]);
                            }
                        }
                    }

                    // Each weld is paired with those wrappers of its elements whose faces touch at
                    // least one of its nodes. Welds without any such wrapper are left out of later
                    // stages.
                    List<Tuple<IWeld, SolidWeldElementWrapper[]>> weldsWithWrappers = new List<Tuple<IWeld, SolidWeldElementWrapper[]>>();

                    foreach (IWeld weldNodeGroup in weldNodeGroupsByLength)
                    {
                        HashSet<int> weldNodesSet = new HashSet<int>((IEnumerable<int>)weldNodeGroup.NodeIDs);
                        HashSet<int> weldElementsSet = new HashSet<int>((IEnumerable<int>)weldNodeGroup.ElementsIds);

                        SolidWeldElementWrapper[] weldWrappers = sweWrappers.Where<SolidWeldElementWrapper>((Func<SolidWeldElementWrapper, bool>)(w => weldElementsSet.Contains(w.SolidElement.Id))).Where<SolidWeldElementWrapper>((Func<SolidWeldElementWrapper, bool>)(wr => wr.GetFaceNodesIds().Any<int>(new Func<int, bool>(weldNodesSet.Contains)))).ToArray<SolidWeldElementWrapper>();

                        if (weldWrappers.Any<SolidWeldElementWrapper>())
                        {
                            weldsWithWrappers.Add(new Tuple<IWeld, SolidWeldElementWrapper[]>(weldNodeGroup, weldWrappers));
                        }
                    }

                    // Nodes lying on any free face of the selected elements.
                    HashSet<int> freeFaceNodesIds = new HashSet<int>(((IEnumerable<global::Entity.Elements.FemFaceElement>)selectedFaceElements).SelectMany<global::Entity.Elements.FemFaceElement, int>((Func<global::Entity.Elements.FemFaceElement, IEnumerable<int>>)(s => s.GetAllFreeFaceNodeIds(model.ElementsInNode))));

                    // Regions are built from the corner nodes of the selected elements that are
                    // not on a free face, together with every weld node; each region is handled on
                    // its own below.
                    List<int[]> weldFilterNodesList = RecognitionMethods.GetConnectedNodesGroups(model, model.GetCornerNodesByElements(nonLinearFaceElementsList).Where<int>((Func<int, bool>)(s => !freeFaceNodesIds.Contains(s))).Union<int>((IEnumerable<int>)weldNodes), nonLinearFaceElementsList, false);

                    foreach (int[] nodeGroup in weldFilterNodesList)
                    {
                        // A region without weld nodes holds no weld.
                        if (!nodeGroup.Any<int>(new Func<int, bool>(weldNodes.Contains)))
                        {
                            continue;
                        }

                        HashSet<int> groupSet = new HashSet<int>((IEnumerable<int>)nodeGroup);

                        // Welds with at least one node in this region.
                        Tuple<IWeld, SolidWeldElementWrapper[]>[] groupWelds = weldsWithWrappers.Where<Tuple<IWeld, SolidWeldElementWrapper[]>>((Func<Tuple<IWeld, SolidWeldElementWrapper[]>, bool>)(w => w.Item1.NodeIDs.Any<int>(new Func<int, bool>(groupSet.Contains)))).ToArray<Tuple<IWeld, SolidWeldElementWrapper[]>>();

                        // Welds are gathered into parallel connected sets and those sets are
                        // merged. The largest centre distance of the parallel parts is rounded to
                        // 6 decimals, and weld parts are built from all of these.
                        List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> parallelConnectedWeldsV2 = GetParallelConnectedWeldsV2(model, groupWelds);
                        List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> mergedParallelConnectedWelds = GetMergedParallelConnectedWelds(model, parallelConnectedWeldsV2);
                        double centerDistanceAllParallelParts = SystemTypesExtensions.Round(GetMaxCenterDistanceAllParallelParts(model, mergedParallelConnectedWelds), 6);
                        List<WeldPartSolid> connectedSolidWeldParts = GetConnectedSolidWeldParts(model, mergedParallelConnectedWelds, centerDistanceAllParallelParts, nonLinearFaceElementsList, weldNodes);

                        // Collects the shared node lists of part pairs that are not aligned and
                        // that touch away from corners and weld nodes.
                        List<List<int>> weldPartsParallelIndexNodes = new List<List<int>>();

                        try
                        {
                            HashSet<int> dublicataedWelds = new HashSet<int>();

                            // Each part is marked before its inner loop, so it is compared only
                            // with parts that have not yet been the outer part, and each unordered
                            // pair is checked once.
                            for (int wpIndex = 0; wpIndex < connectedSolidWeldParts.Count; wpIndex++)
                            {
                                if (dublicataedWelds.Contains(wpIndex)) continue;
                                WeldPartSolid weldPart = connectedSolidWeldParts[wpIndex];
                                var dolwNodes = weldPart.NodeIds.Intersect(weldNodes).ToArray();
                                // The coordinate system must be computed before
                                // CoordinateSystemVectors is read below.
                                weldPart.GetCoordinateSystem(model);
                                dublicataedWelds.Add(wpIndex);
                                for (int wpVsIndex = 0; wpVsIndex < connectedSolidWeldParts.Count; wpVsIndex++)
                                {
                                    if (wpIndex == wpVsIndex) continue;
                                    if (dublicataedWelds.Contains(wpVsIndex)) continue;
                                    WeldPartSolid wpVs = connectedSolidWeldParts[wpVsIndex];
                                    var dolwNodesVs = wpVs.NodeIds.Where(weldNodes.Contains).ToArray();
                                    wpVs.GetCoordinateSystem(model);
                                    double angle0wp = Common.Vector.AngleBetweenVectorsInDegrees(weldPart.CoordinateSystemVectors[0].Xyz, wpVs.CoordinateSystemVectors[0].Xyz);
                                    // The angle is folded into 0 to 90 so that opposite directions
                                    // count as aligned; for example, 170 becomes 10.
                                    if (angle0wp > 90) angle0wp = 180 - angle0wp;
                                    // Parts whose first axes differ by less than the in-one-weld
                                    // angle are treated as parallel and skipped.
                                    if (angle0wp < wfSettings.AngleBetweenElementsInOneWeld)
                                    {                                  
                                        continue;
                                    }
                                    var commonWeldNodeIdsPV = weldPart.NodeIds.Intersect(wpVs.NodeIds).ToArray();
                                    var notCornerNodes = commonWeldNodeIdsPV.Except(cornerNodes).Except(weldNodes).ToArray();
                                    // Each part must have a weld node the other lacks, so neither
                                    // part's weld nodes include all of the other's.
                                    if (dolwNodes.Except(dolwNodesVs).Any() && dolwNodesVs.Except(dolwNodes).Any())
                                    {
                                        if (notCornerNodes.Any())
                                        {
                                            weldPartsParallelIndexNodes.Add(commonWeldNodeIdsPV.ToList());
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception ends the pairing loop and is written to the console;
                            // node lists collected before it are still used below.
                            Console.WriteLine(ex.ToString());
                        }

                        List<int> commonParallelNodes = weldPartsParallelIndexNodes.SelectMany<List<int>, int>((Func<List<int>, IEnumerable<int>>)(n => n)).Distinct<int>().ToList<int>();
                        // Parts are merged into groups, with the shared nodes of crossing pairs
                        // passed to GetMergedWeldParts as a set.
                        List<List<WeldPartSolid>> mergedWeldParts = GetMergedWeldParts(model, connectedSolidWeldParts, weldNodes, new HashSet<int>((IEnumerable<int>)commonParallelNodes));

                        for (int groupIndex = 0; groupIndex < mergedWeldParts.Count; ++groupIndex)
                        {
                            HashSet<int> containedIndexes = new HashSet<int>();
                            List<WeldPartSolid> groupParts = mergedWeldParts[groupIndex];

                            // Within a group, a part whose node set and element set both lie
                            // inside another part's sets is dropped. When two parts are equal only
                            // the later index is dropped, because the first branch is tried first.
                            for (int partIndex = 0; partIndex < groupParts.Count - 1; ++partIndex)
                            {
                                HashSet<int> nodeIdsSetI = new HashSet<int>((IEnumerable<int>)groupParts[partIndex].NodeIds);
                                HashSet<int> elementIdsSetI = new HashSet<int>((IEnumerable<int>)groupParts[partIndex].ElementIds);

                                for (int otherIndex = partIndex + 1; otherIndex < groupParts.Count; ++otherIndex)
                                {
                                    HashSet<int> nodeIdsSetII = new HashSet<int>((IEnumerable<int>)groupParts[otherIndex].NodeIds);
                                    HashSet<int> elementIdsSetII = new HashSet<int>((IEnumerable<int>)groupParts[otherIndex].ElementIds);

                                    if (nodeIdsSetII.All<int>(new Func<int, bool>(nodeIdsSetI.Contains)) && elementIdsSetII.All<int>(new Func<int, bool>(elementIdsSetI.Contains)))
                                    {
                                        containedIndexes.Add(otherIndex);
                                    }
                                    else if (nodeIdsSetI.All<int>(new Func<int, bool>(nodeIdsSetII.Contains)) && elementIdsSetI.All<int>(new Func<int, bool>(elementIdsSetII.Contains)))
                                    {
                                        containedIndexes.Add(partIndex);
                                    }
                                }
                            }

                            List<WeldPartSolid> filteredParts = new List<WeldPartSolid>();

                            for (int partIndex = 0; partIndex < groupParts.Count; ++partIndex)
                            {
                                if (!containedIndexes.Contains(partIndex))
                                {
                                    filteredParts.Add(groupParts[partIndex]);
                                }
                            }

                            mergedWeldParts[groupIndex] = filteredParts;
                        }

                        // Key is the index of a group found to cross another group. The value
                        // holds the shared node lists found for it and an axis vector.
                        Dictionary<int, Tuple<List<List<int>>, double[]>> intersectionIndexes = new Dictionary<int, Tuple<List<List<int>>, double[]>>();
                        List<List<int>> nodesIntersectionList = new List<List<int>>();
                        
                        // Every group is taken in turn as the i side and compared with every
                        // other group as the j side.
                        for (int i = 0; i < mergedWeldParts.Count; i++)
                        {
                            // Coordinate systems of group i are set before their vectors are read
                            // in the comparison below.
                            foreach (WeldPartSolid wPart in mergedWeldParts[i])
                            {
                                wPart.GetCoordinateSystem(model);
                            }

                            for (int j = 0; j < mergedWeldParts.Count; j++)
                            {
                                if (i == j) continue;
                                List<WeldPartSolid> wpVs = new List<WeldPartSolid>();

                                foreach (WeldPartSolid projWP in mergedWeldParts[j])
                                {
                                    projWP.GetCoordinateSystem(model);
                                    Common.Vector weldPartOrientation = projWP.CoordinateSystemVectors[0];
                                    Common.Vector weldPartProjVec = projWP.CoordinateSystemVectors[2];
                                    foreach (WeldPartSolid wpPart in mergedWeldParts[i])
                                    {
                                        double angleOr = Common.Vector.AngleBetweenVectorsInDegrees(wpPart.CoordinateSystemVectors[1].Xyz, weldPartOrientation.Xyz);
                                        if (angleOr > 90) angleOr = 180 - angleOr;
                                        double angleProj = Common.Vector.AngleBetweenVectorsInDegrees(wpPart.CoordinateSystemVectors[2].Xyz, weldPartProjVec.Xyz);
                                        if (angleProj > 90) angleProj = 180 - angleProj;
                                        // A part of group j matches when its first axis lies
                                        // within the in-one-weld angle of the second axis of some
                                        // part of group i, and their third axes differ by at most
                                        // 10 degrees.
                                        if (angleOr <= wfSettings.AngleBetweenElementsInOneWeld && angleProj <= 10)
                                        {
                                            wpVs.Add(projWP);
                                            break;
                                        }
                                    }
                                }

                                // Nodes shared by group i and the matching parts of group j. Only
                                // shared nodes that are not weld nodes mark j as crossed.
                                var commonNodes = mergedWeldParts[i].SelectMany<WeldPartSolid, int>(p => p.NodeIds).Intersect(wpVs.SelectMany<WeldPartSolid, int>(p => p.NodeIds)).ToList();
                                var commonOtherNodes = commonNodes.Except(weldNodes).ToList();
                                if (commonOtherNodes.Any())
                                {
                                    if (!intersectionIndexes.ContainsKey(j))
                                    {
                                        intersectionIndexes.Add(j, new Tuple<List<List<int>>, double[]>(new List<List<int>> { commonNodes }, connectedSolidWeldParts[j].CoordinateSystemVectors[0].Xyz));
                                    }
                                    else
                                    {
                                        intersectionIndexes[j].Item1.Add(commonNodes);
                                    }
                                    nodesIntersectionList.Add(commonNodes);
                                }
                            }
                        }

                        // Groups never found crossed go into the result unchanged, matched by
                        // their index.
                        List<List<WeldPartSolid>> finalWps = new List<List<WeldPartSolid>>(mergedWeldParts.Where<List<WeldPartSolid>>((Func<List<WeldPartSolid>, int, bool>)((p, i) => !intersectionIndexes.ContainsKey(i))));

                        foreach (KeyValuePair<int, Tuple<List<List<int>>, double[]>> keyValuePair in intersectionIndexes)
                        {
                            List<WeldPartSolid> wpParts = mergedWeldParts[keyValuePair.Key];
                            Tuple<List<List<int>>, double[]> tuple = keyValuePair.Value;
                            double[] intersectionNodeOrientation = tuple.Item2;
                            HashSet<int> otherIntersectionNodesCorner = new HashSet<int>();

                            foreach (List<int> intersectionNodes in tuple.Item1)
                            {
                                // The centre of the shared nodes, rounded to 6 decimals, is
                                // projected onto each part to find where the cut falls.
                                double[] averageCoordinate = model.GetNodesAverageCoordinate(intersectionNodes);

                                double[] nodeJA = averageCoordinate.Round(6);

                                List<double[]> projectedNodes = new List<double[]>();

                                foreach (WeldPartSolid weldPart in wpParts)
                                {
                                    Location node1 = model.Nodes.GetById(weldPart.NodeIds[0]).Location;
                                    Location node2 = model.Nodes.GetById(weldPart.NodeIds[1]).Location;
                                    // Third point for the part's plane: the first node moved by
                                    // the plane normal and by the first axis.
                                    Location node0Proj = new Location(weldPart.GetPlaneNormal(model)) + new Location(weldPart.CoordinateSystemVectors[0].Xyz) + node1;
                                    BoundaryBoxCoordinates boundaryCoordinates = model.GetSelectionBoundaryBoxCoordinates(weldPart.NodeIds);
                                    double[] min = boundaryCoordinates.Min;
                                    double[] max = boundaryCoordinates.Max;
                                    double[] pointNodeJA;

                                    // When the bounding box is a true box, the point is projected
                                    // onto the part plane if some node lies off the min-max
                                    // diagonal, otherwise onto the line through the first two
                                    // nodes. Points that land inside the box are skipped.
                                    if (boundaryCoordinates.IsBoxCoordinate)
                                    {
                                        double[] OtherNode = new double[] { };

                                        foreach (int nId in weldPart.NodeIds)
                                        {
                                            INode otherNode = model.Nodes.GetById(nId);
                                            double pointLineDistOther = RecognitionMethods.PointToLineDistance(min, max, otherNode.Xyz).Round(6);
                                            if (pointLineDistOther.IsNotZero(1e-10))
                                            {
                                                OtherNode = otherNode.Xyz;
                                                break;
                                            }
                                        }
                                        // OtherNode keeps its empty array when every node lies on
                                        // the diagonal.
                                        if (OtherNode.Length != 3)
                                        {
                                            pointNodeJA = RecognitionMethods.ProjectPointOnLine(nodeJA, node1.Xyz, node2.Xyz);
                                        }
                                        else
                                        {
                                            pointNodeJA = Common.Vector.ProjectPointOnSurface(node1.Xyz, node2.Xyz, node0Proj.Xyz, nodeJA).Round(6);
                                        }

                                        if (boundaryCoordinates.IsPointInsideBoundary(pointNodeJA, true))
                                        {
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        pointNodeJA = RecognitionMethods.ProjectPointOnLine(nodeJA, min, max).Round(6);

                                        double a = Common.Vector.Length(min, pointNodeJA);
                                        double b = Common.Vector.Length(max, pointNodeJA);
                                        double c = Common.Vector.Length(min, max);

                                        // On a degenerate box, the point lies between min and max
                                        // only when a + b equals c. For example, with a = 3, b = 2
                                        // and c = 5 the point is between the two ends and is used.
                                        // A sum larger than c by more than 0.01 percent means
                                        // outside, so the point is skipped.
                                        if (a + b > c && !c.IsEqualPercents(a + b, 0.01))
                                        {
                                            continue;
                                        }
                                    }

                                    // Finds the node of the part nearest the projected point. It
                                    // becomes a cut node only when it coincides with the point
                                    // within 1e-10, and pos stays 0 when the part has no nodes.
                                    int pos = 0;
                                    double distance = double.MaxValue;

                                    foreach (int nId in weldPart.NodeIds)
                                    {
                                        INode node = model.Nodes.GetById(nId);
                                        double length = Common.Vector.Length(pointNodeJA, node.Xyz);
                                        if (length < distance)
                                        {
                                            pos = nId;
                                            distance = length;
                                        }
                                    }

                                    if (pos != 0 && distance.IsZero(1e-10))
                                    {
                                        otherIntersectionNodesCorner.Add(pos);
                                    }

                                    projectedNodes.Add(pointNodeJA);
                                }
                            }

                            // Ends of the parts, including the coincident cut nodes, keyed by node
                            // id with a double value used for ordering.
                            Dictionary<int, double> allPartsEnds = GetAllPartsEnds(model, wpParts, otherIntersectionNodesCorner);

                            // Ends with the same value are grouped, only the first of each group
                            // is kept, and the groups are sorted by value. For example, values 0,
                            // 2.5, 2.5 and 6 give three ends and two slices.
                            var groupedForUsingFirst = allPartsEnds.GroupBy((Func<KeyValuePair<int, double>, double>)(g => g.Value)).OrderBy(g => g.Key);

                            var groupedFirstOrdered = groupedForUsingFirst.Select(g => g.FirstOrDefault()).ToArray();

                            // Each consecutive pair of ends bounds one slice, and every part is
                            // cut to the nodes and elements lying between the two end planes.
                            for (int i = 0; i < groupedFirstOrdered.Length - 1; i++)
                            {
                                List<WeldPartSolid> groupWeldParts = new List<WeldPartSolid>();

                                foreach (WeldPartSolid projWP in wpParts)
                                {
                                    // Coordinate system, origin and length are recomputed before
                                    // the axes are read.
                                    projWP.GetCoordinateSystem(model);
                                    projWP.CalculateOrigin(model, projWP.NodeIds);
                                    projWP.CalculateLength(model, projWP.NodeIds);
                                    Common.Vector axisVector = projWP.CoordinateSystemVectors[1];
                                    Common.Vector projVec = projWP.CoordinateSystemVectors[2];

                                    var firstEnd = model.Nodes.GetById(groupedFirstOrdered[i].Key);
                                    // Each end plane passes through its end node and is spanned by
                                    // the part's second and third axes.
                                    var firstEndOrientPoint = firstEnd.Location + new Location(axisVector.Xyz);
                                    var firstEndAnotherOrientPoint = firstEnd.Location + new Location(projVec.Xyz);

                                    var secondEnd = model.Nodes.GetById(groupedFirstOrdered[i + 1].Key);
                                    var secondEndOrientPoint = secondEnd.Location + new Location(axisVector.Xyz);
                                    var secondEndAnotherOrientPoint = secondEnd.Location + new Location(projVec.Xyz);

                                    var nodesPart = model.Nodes.GetEntities(projWP.NodeIds);

                                    var elementsPart = model.Elements.GetEntities(projWP.ElementIds);

                                    List<int> nodeMid = new List<int>();
                                    foreach (var nodePf in nodesPart)
                                    {
                                        double[] proj1 = Common.Vector.ProjectPointOnSurface(firstEnd.Xyz, firstEndOrientPoint.Xyz, firstEndAnotherOrientPoint.Xyz, nodePf.Xyz);
                                        double[] proj2 = Common.Vector.ProjectPointOnSurface(secondEnd.Xyz, secondEndOrientPoint.Xyz, secondEndAnotherOrientPoint.Xyz, nodePf.Xyz);

                                        double d11 = Common.Vector.Length(nodePf.Xyz, proj1);
                                        double d12 = Common.Vector.Length(nodePf.Xyz, proj2);
                                        double d22 = Common.Vector.Length(proj1, proj2);

                                        // A point between the planes has distances to its two
                                        // projections that add up to the gap between those
                                        // projections. For example, 1 + 3 against a gap of 4 is
                                        // kept and 1 + 5 is not, with a 0.01 percent tolerance.
                                        if (d11 + d12 <= d22 || (d22.IsEqualPercents(d11 + d12, 0.01)))
                                        {
                                            nodeMid.Add(nodePf.Id);
                                        }
                                    }

                                    List<int> elementMid = new List<int>();
                                    foreach (var elemPf in elementsPart)
                                    {
                                        // Elements are placed by their centre point, with the same
                                        // test as nodes.
                                        var center = elemPf.GetCenterArray;
                                        double[] proj1 = Common.Vector.ProjectPointOnSurface(firstEnd.Xyz, firstEndOrientPoint.Xyz, firstEndAnotherOrientPoint.Xyz, center);
                                        double[] proj2 = Common.Vector.ProjectPointOnSurface(secondEnd.Xyz, secondEndOrientPoint.Xyz, secondEndAnotherOrientPoint.Xyz, center);

                                        double d11 = Common.Vector.Length(center, proj1);
                                        double d12 = Common.Vector.Length(center, proj2);
                                        double d22 = Common.Vector.Length(proj1, proj2);

                                        if (d11 + d12 <= d22 || (d22.IsEqualPercents(d11 + d12, 0.01)))
                                        {
                                            elementMid.Add(elemPf.Id);
                                        }
                                    }

                                    if (nodeMid.Any() && elementMid.Any())
                                    {
                                        // A slice is kept only if it holds both nodes and
                                        // elements. The new part gets id 1 and keeps the parent
                                        // weld of the part it came from.
                                        groupWeldParts.Add(new WeldPartSolid(1, "", projWP.ParentWeld, nodeMid, elementMid));
                                    }
                                }

                                if (groupWeldParts.Any())
                                {
                                    finalWps.Add(groupWeldParts);
                                }
                                else if (!finalWps.Contains(connectedSolidWeldParts))
                                {
                                    // When no part yields a slice, the region's full part list is
                                    // added instead, at most once, as Contains compares list
                                    // references.
                                    finalWps.Add(connectedSolidWeldParts);
                                }
                            }
                        }
                        foreach (List<WeldPartSolid> item in finalWps)
                        {
                            // Weld nodes of the group's parts, and all of their elements.
                            HashSet<int> mergedWeldNodes = new HashSet<int>(item.SelectMany<WeldPartSolid, int>((Func<WeldPartSolid, IEnumerable<int>>)(p => p.NodeIds.Where<int>(new Func<int, bool>(weldNodes.Contains)))));
                            HashSet<int> mergedWeldElements = new HashSet<int>(item.SelectMany<WeldPartSolid, int>((Func<WeldPartSolid, IEnumerable<int>>)(p => p.ElementIds)));
                            // Wrappers touching exactly one of these weld nodes seed the search
                            // for one-node-connected solids, which then join the weld's elements.
                            IEnumerable<SolidWeldElementWrapper> source = sweWrappers.Where<SolidWeldElementWrapper>((Func<SolidWeldElementWrapper, bool>)(s => s.GetFaceNodesIds().Where<int>(new Func<int, bool>(mergedWeldNodes.Contains)).Count<int>() == 1));
                            List<SolidWeldElementWrapper> oneNodeConnectedV2 = GetSolidsWithOneNodeConnectedV2(model, new HashSet<int>(source.Select<SolidWeldElementWrapper, int>((Func<SolidWeldElementWrapper, int>)(e => e.SolidElement.Id))), mergedWeldNodes, mergedWeldElements.ToList<int>(), sweWrappers);

                            mergedWeldElements.UnionWith(oneNodeConnectedV2.Select<SolidWeldElementWrapper, int>((Func<SolidWeldElementWrapper, int>)(e => e.SolidElement.Id)));

                            // Each WeldSolid built here has id 1 and an empty name.
                            WeldSolid weldSolid = new WeldSolid(1, "", mergedWeldElements.ToList<int>(), mergedWeldNodes.ToList<int>());
                            int partId = 1;

                            foreach (WeldPartSolid weldPartSolid in item)
                            {
                                // Parts are linked to the new weld and renumbered from 1 inside
                                // it. Their dimensions and coordinate system are reset after the
                                // parent changes.
                                weldPartSolid.ParentWeld = (IWeld)weldSolid;
                                ((EntityId)weldPartSolid).Id = partId;
                                weldPartSolid.ResetDimensionsAndCsys();
                                weldSolid.WeldParts.Add((IWeldPart)weldPartSolid);
                                ++partId;
                            }

                            // Parameters are analysed only after all parts are attached.
                            weldSolid.AnalyzeParameters(model, wfSettings.WeldIfDifferentProperties, nonLinearFaceElementsList, false);
                            solidWeldsList.Add(weldSolid);
                        }
                        // Each weld built so far whose parts hold non-weld nodes from a recorded
                        // crossing is split by GetSplitWeldsByNodes at those nodes.
                        List<IWeld> resultWeldsTest = new List<IWeld>();
                        foreach (WeldSolid weld in solidWeldsList)
                        {
                            bool s = false;
                            List<int[]> repeatedNodesList = new List<int[]>();
                            foreach (IWeldPart wPart in weld.WeldParts)
                            {
                                foreach (var commonNodesIJ in nodesIntersectionList)
                                {
                                    var commonNodes3 = commonNodesIJ.Intersect(wPart.NodeIds).Except(weldNodes).ToArray();
                                    if (commonNodes3.Any())
                                    {
                                        s = true;
                                        repeatedNodesList.Add(commonNodes3);
                                    }
                                }
                            }
                            if (s)
                            {
                                var wlds = GetSplitWeldsByNodes(model, weld, repeatedNodesList);
                                resultWeldsTest.AddRange(wlds);
                            }
                            else
                            {
                                resultWeldsTest.Add(weld);
                            }
                        }

                    }

                    // Holds the welds of every region, in the order the regions were processed.
                    return solidWeldsList;
                }
            }
        }
    }
}
