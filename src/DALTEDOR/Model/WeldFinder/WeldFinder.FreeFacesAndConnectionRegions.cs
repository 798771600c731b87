/*
 * Finds groups of elements and builds Weld objects for the weld finder. Free-face groups grow
 * outward from seed elements through faces that share nodes, and wrapped solid faces are split
 * into sets whose normals nearly match. Free faces that lie almost flush with a neighbouring
 * included face are kept if they pass an angle test against the weld nodes. Curved welds are cut
 * into shorter welds where the chord-to-path ratio drops. Connector and contact regions are turned
 * into welds by grouping their nodes into connected sets, analysing each weld with the finder
 * settings and appending it to Welds.
 */
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using Common;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Model;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;
using DALTEDOR.FEM;
using DALTEDOR.Model.Recognition;
using SharedResources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DALTEDOR.Model.WeldFinder
{
    public partial class WeldFinder : EntityIdTitle, IWeldFinder
    {
        /// <summary>
        /// Returns one array of element ids per group, each grown from a seed taken from
        /// sourceElements; neighbours reached during growth join the group even when they are not
        /// in sourceElements.
        /// </summary>
        public List<int[]> GetConnectedElementGroupsFreeFace(IModel model, HashSet<int> weldNodeIds,
            IEnumerable<int> sourceElements, HashSet<int> elementsFilter)
        {
            //1.  Grupy powiązanych ze sobą elementów, (w sensie max płaszczyzna po przestrzeni one-free-face)
            List<int[]> valueWithGroupsOfConnectedElements = new List<int[]>();

            // Shared across all seeds, so an element that joins one group is never a seed or
            // member of a later group.
            HashSet<int> checkedElements = new HashSet<int>();
            HashSet<int> elementsWithFreeFaces = new HashSet<int>(sourceElements);

            while (elementsWithFreeFaces.Any(id => !checkedElements.Contains(id)))
            {
                // FirstOrDefault yields 0 when nothing is left, so any id of 0 or below ends the
                // whole search.
                int elementId = elementsWithFreeFaces.FirstOrDefault(nodeId => !checkedElements.Contains(nodeId));
                if (elementId <= 0)
                    break;

                // A seed that is not a face element stops the outer loop entirely, leaving later
                // unchecked seeds ungrouped.
                if (!(model.Elements.GetById(elementId) is IFaceElement faceElement))
                    break;

                checkedElements.Add(elementId);

                List<int> elementGroup = new List<int>();
                elementGroup.Add(elementId);

                int lastCount = 0;
                // Node set of the group's free faces so far; a neighbour joins only if one of its
                // free faces touches this set, and then that face's nodes are added to it.
                HashSet<int> freeFaceNodes = new HashSet<int>(faceElement.GetAllFreeFaceNodeIds(model.ElementsInNode));

                // Repeats until a pass adds no element, so chains of neighbours are followed to
                // their end.
                while (lastCount != elementGroup.Count)
                {
                    lastCount = elementGroup.Count;
                    // Neighbours of the whole current group, limited by elementsFilter, minus
                    // anything already checked.
                    List<IElement> attachedElements = model.Elements.GetEntities(
                        RecognitionMethods.GetOnlyConnectedEntities(model, elementGroup, MeshType.Element,
                            elementsFilter)
                        .Where(connectedId => !checkedElements.Contains(connectedId)));

                    IEnumerable<IFaceElement> faceElements = attachedElements.OfType<IFaceElement>();
                    foreach (var element in faceElements)
                    {
                        for (int faceNumber = 0; faceNumber < element.FaceCount; faceNumber++)
                        {
                            // Face numbers passed to FreeFace and FaceNodes are 1-based.
                            int num = faceNumber + 1;

                            if (!element.FreeFace(num, model.ElementsInNode))
                                continue;

                            int[] faceNodes = element.FaceNodes(num)
                                .Select(n => n.Id).ToArray();

                            // Example: seed free face {1,2,3,4}, neighbour free face {3,4,5,6}
                            // shares node 3, so it joins and the set becomes {1..6}; a later face
                            // {5,6,7,8} can then join on the next pass.
                            if (faceNodes.Any(freeFaceNodes.Contains))
                            {
                                freeFaceNodes.UnionWith(faceNodes);
                                elementGroup.Add(element.Id);
                                checkedElements.Add(element.Id);
                                // One matching free face is enough; only that face's nodes are
                                // merged, and the element's other free faces are not examined.
                                break;
                            }
                        }
                    }
                }

                valueWithGroupsOfConnectedElements.Add(elementGroup.ToArray());
            }

            return valueWithGroupsOfConnectedElements;
        }

        /// <summary>
        /// Splits the wrappers into lists whose normals lie within 5 degrees of the first
        /// unassigned wrapper's normal; returns an empty list for empty input.
        /// </summary>
        List<List<SolidWeldElementWrapper>> GetElementsByPlanes(List<SolidWeldElementWrapper> inputElements)
        {
            List<List<SolidWeldElementWrapper>> result = new List<List<SolidWeldElementWrapper>>();
            if (inputElements.Count == 0)
                return result;

            HashSet<SolidWeldElementWrapper> analysedElementsSet = new HashSet<SolidWeldElementWrapper>();

            // Ends when every wrapper is assigned; if the set can never reach the list count, the
            // empty-plane check below stops the loop instead.
            while (analysedElementsSet.Count != inputElements.Count)
            {
                List<SolidWeldElementWrapper> currentPlane = new List<SolidWeldElementWrapper>();
                foreach (var element1 in inputElements)
                {
                    if (analysedElementsSet.Contains(element1))
                        continue;
                    double[] normal1 = element1.GetNormal();

                    currentPlane.Add(element1);
                    analysedElementsSet.Add(element1);

                    foreach (var element2 in inputElements)
                    {
                        if (analysedElementsSet.Contains(element2))
                            continue;

                        // Rounded to whole degrees, so 4.4 degrees becomes 4 and joins, while 4.6
                        // becomes 5 and does not.
                        double angle = System.Math.Round(Vector.AngleBetweenVectorsInDegrees(normal1, element2.GetNormal()));

                        // Each candidate is compared with the seed only, not with other members,
                        // so two members can differ by nearly 10 degrees.
                        if (angle < 5)
                        {
                            currentPlane.Add(element2);
                            analysedElementsSet.Add(element2);
                        }
                    }

                    // Only one seed is used per pass, so each pass of the outer loop produces one
                    // plane.
                    break;
                }

                if (currentPlane.Count > 0)
                {
                    result.Add(currentPlane);
                }
                else
                {
                    break;
                }
            }


            return result;
        }

        /// <summary>
        /// Returns a wrapper for each free face of the analysed elements that lies within 5 degrees
        /// of a touching free face listed in solidsWithFreeFaces for an adjacent included element,
        /// and that passes the weld-node angle test below.
        /// </summary>
        List<SolidWeldElementWrapper> GetSolidsWithOneNodeConnected(IModel model, HashSet<int> elementsToAnalyze, IEnumerable<int> weldNodeIds, List<int> includedElements, HashSet<SolidWeldElementWrapper> solidsWithFreeFaces)
        {
            List<SolidWeldElementWrapper> resultWrappers = new List<SolidWeldElementWrapper>();
            if (elementsToAnalyze.Any())
            {
                HashSet<int> commonNodesSet = new HashSet<int>(weldNodeIds);
                foreach (var elementId in elementsToAnalyze)
                {
                    if (!(model.Elements.GetById(elementId) is IFaceElement element))
                        continue;
                    // Adjacent elements of this element that are also in includedElements.
                    HashSet<int> commonWeldElementIds = new HashSet<int>(RecognitionMethods.GetAttachedEntities(model, element.Id.GetArray(), MeshType.Element).Where(includedElements.Contains));

                    // Maps each such neighbour id to the free face numbers recorded for it in
                    // solidsWithFreeFaces.
                    Dictionary<int, int[]> includedElementFaces = solidsWithFreeFaces.Where(wraper => commonWeldElementIds.Contains(wraper.SolidElement.Id))
                        .GroupBy(s => s.SolidElement.Id).Where(gr => gr.Any())
                        .Select(s => new { Key = s.First().SolidElement.Id, Value = s.Select(v => v.FreeFaceId).ToArray() }).ToDictionary(x => x.Key, x => x.Value);

                    for (int faceNumber = 0; faceNumber < element.FaceCount; faceNumber++)
                    {
                        int num = faceNumber + 1;

                        if (!element.FreeFace(num, model.ElementsInNode))
                            continue;

                        HashSet<int> elementNodeIds = new HashSet<int>(element.FaceNodes(num).Select(n => n.Id));
                        double[] elementFreeFaceNodes = element.NormalToFace(num);
                        // Starts above any possible angle, so a face with no touching neighbour
                        // face keeps 361 and fails the 5 degree test; the minimum spans all
                        // neighbours for this face.
                        double minAngle = 361;
                        foreach (var includedElementData in includedElementFaces)
                        {
                            int includedElementId = includedElementData.Key;
                            IFaceElement includedElement = model.Elements.GetById(includedElementId) as IFaceElement;
                            if (includedElement == null)
                                continue;

                            for (int i = 0; i < includedElementData.Value.Count(); i++)
                            {
                                int includedFaceNumber = includedElementData.Value[i];
                                if (!includedElement.FreeFace(includedFaceNumber, model.ElementsInNode))
                                    continue;

                                var includedNodeIds = includedElement.FaceNodes(includedFaceNumber).Select(n => n.Id);
                                // A neighbour face counts only if it shares at least one node with
                                // this face.
                                if (includedNodeIds.Count(elementNodeIds.Contains) == 0)
                                    continue;

                                double[] includedElementNormal = includedElement.NormalToFace(includedFaceNumber);
                                var angleBetweenFreeFaces = Vector.AngleBetweenVectorsInDegrees(elementFreeFaceNodes, includedElementNormal);
                                // Folds the angle into 0..90 so opposite-facing normals count as
                                // parallel, e.g. 178 degrees becomes 2.
                                if (angleBetweenFreeFaces > 90)
                                    angleBetweenFreeFaces = 180 - angleBetweenFreeFaces;
                                if (angleBetweenFreeFaces < minAngle)
                                {
                                    minAngle = angleBetweenFreeFaces;
                                }
                            }

                            // An exact zero cannot be beaten, so the remaining neighbours are
                            // skipped.
                            if (minAngle.IsZero(1e-10))
                                break;
                        }
                        if (minAngle <= 5)
                        {
                            // Takes the first face node that is a weld node (0 if none) and the
                            // first other weld node from the set.
                            int commonWeldNode = elementNodeIds.FirstOrDefault(commonNodesSet.Contains);
                            int otherWeldNode = commonNodesSet.FirstOrDefault(id => id != commonWeldNode);
                            var outsiteNodes = elementNodeIds.Except(new int[] { otherWeldNode, commonWeldNode });

                            INode weldNode1 = model.Nodes.GetById(commonWeldNode);
                            INode weldNode2 = model.Nodes.GetById(otherWeldNode);
                            // If either node lookup fails, the face is accepted without the angle
                            // test.
                            if (weldNode1 != null && weldNode2 != null)
                            {
                                bool found = false;
                                foreach (int outsiteNodeId in outsiteNodes)
                                {
                                    INode outsideNode = model.Nodes.GetById(outsiteNodeId);
                                    double angle = Vector.AngleByThreePointsInDegrees(weldNode2.Xyz, outsideNode.Xyz, weldNode1.Xyz);
                                    // A face is rejected as soon as one of its remaining nodes
                                    // gives an angle above 95 degrees with the two weld nodes.
                                    if (angle > 95)
                                    {
                                        found = true;
                                        break;
                                    }

                                }
                                if (!found)
                                {
                                    resultWrappers.Add(new SolidWeldElementWrapper(element, num));
                                }

                            }
                            else
                            {
                                resultWrappers.Add(new SolidWeldElementWrapper(element, num));
                            }

                        }
                    }
                }

            }
            return resultWrappers;
        }
        /// <summary>
        /// Passes straight welds through unchanged and cuts each curved weld into consecutive node
        /// runs, each becoming a new weld.
        /// </summary>
        List<IWeld> SplitCurvedWelds(IModel model, List<IWeld> inputWelds)
        {
            List<IWeld> splittedWelds = new List<IWeld>();

            // Threshold of about 0.966 for the ratio of straight distance to walked path length.
            double splitAngle = System.Math.Cos(15 * System.Math.PI / 180);

            foreach (var inputWeld in inputWelds)
            {
                if (!inputWeld.GetIsWeldCurved(model))
                {
                    splittedWelds.Add(inputWeld);
                    continue;
                }

                var firstNode = model.Nodes.GetById(inputWeld.NodeIDs[0]);
                // Holds the path length walked since the segment's first node, not an angle.
                var currentAngle = 0d;

                List<int> currentNodes = new List<int> { inputWeld.NodeIDs[0] };
                bool isLoop = true;
                for (int i = 1; i < inputWeld.NodeIDs.Count; i++)
                {
                    // The next node is i+1; past the end it wraps to index 0 for a circular weld,
                    // otherwise it stays at i.
                    int next = i + 1 > inputWeld.NodeIDs.Count - 1 ? (inputWeld.GetIsWeldCircular(model) ? 0 : i) : i + 1;
                    var commonNode = model.Nodes.GetById(inputWeld.NodeIDs[i]);
                    var nextNode = model.Nodes.GetById(inputWeld.NodeIDs[next]);

                    // Nodes are added twice across iterations; duplicates are removed before the
                    // weld is built.
                    currentNodes.Add(inputWeld.NodeIDs[i]);
                    currentNodes.Add(inputWeld.NodeIDs[next]);

                    var directLength = Vector.Length(firstNode.Xyz, nextNode.Xyz);

                    currentAngle += Vector.Length(commonNode.Xyz, nextNode.Xyz);
                    // isLoop is true only on the first step of a segment, when the leg from the
                    // segment's first node to node i has not yet been counted.
                    if (isLoop)
                        currentAngle += Vector.Length(commonNode.Xyz, firstNode.Xyz);

                    // Example: two unit legs at a right angle give sqrt(2)/2 ≈ 0.707, below 0.966,
                    // so a split occurs; collinear legs give 1 and continue.
                    var resultAngle = directLength / currentAngle;

                    // No split on angle at the second-to-last index; at the last index the segment
                    // always closes. Since a split at index k resumes at k+2 and k is at most
                    // Count-3, the last index is always reached.
                    if ((resultAngle < splitAngle && (i != inputWeld.NodeIDs.Count - 2))
                        || i == inputWeld.NodeIDs.Count - 1)
                    {
                        List<IElement> attachedElements = model.Elements.GetEntities(model.ElementsInNode[nextNode.Id]);

                        List<IElement> facesForSplitting = new List<IElement>();
                        // Computed from the elements at the split node before the circular case
                        // below replaces attachedElements.
                        bool alone = attachedElements.Any(element => element.GetCornerNodesIds().Intersect(inputWeld.NodeIDs).Count() < 2);
                        var firstNodeWorking = nextNode;

                        // For a circular weld the final segment closes back to the first node and
                        // uses the weld's elements at that node with fewer than two corners on the
                        // weld.
                        if (i == inputWeld.NodeIDs.Count - 1 && inputWeld.GetIsWeldCircular(model))
                        {
                            currentNodes.Add(inputWeld.NodeIDs[0]);
                            firstNodeWorking = model.Nodes.GetById(inputWeld.NodeIDs[0]);
                            attachedElements = model.Elements.GetEntities(model.ElementsInNode[inputWeld.NodeIDs[0]].Intersect(inputWeld.ElementsIds)).Where(elem => elem.GetCornerNodesIds().Intersect(inputWeld.NodeIDs).Count() < 2).ToList();
                        }
                        if (alone)
                        {
                            //jesli konczymy w miejscu gdzie nie ma sensownego kierunku-splitujemy fejse po kierunku nastepnego segmentu
                            foreach (var element in attachedElements)
                            {
                                var weldDirection = inputWeld.GetWeldDirection(model, element);
                                foreach (var fcornerId in element.GetCornerNodesIds())
                                {
                                    if (fcornerId == firstNodeWorking.Id)
                                        continue;
                                    var cornerNode = model.Nodes.GetById(fcornerId);
                                    if (cornerNode == null)
                                        continue;
                                    var vectTwoPoints = Vector.GetVectorOfTwoPoints(cornerNode.Xyz, firstNodeWorking.Xyz);
                                    Vector.NormalizeVector(ref vectTwoPoints);
                                    var dif = Vector.AngleBetweenVectorsInDegrees(weldDirection, vectTwoPoints);
                                    // Elements with some corner direction within 93 degrees of the
                                    // weld direction are added even though they do not lie along
                                    // the segment.
                                    if (dif < 93)
                                    {
                                        facesForSplitting.Add(element);
                                        break;
                                    }
                                }
                            }
                        }
                        currentNodes = currentNodes.Distinct().ToList();
                        List<int> acceptedElements = model.GetElementsByNodes(currentNodes).Intersect(inputWeld.ElementsIds).ToList();
                        // Keeps only weld elements with at least two corners among this segment's
                        // nodes.
                        acceptedElements = model.Elements.GetEntities(acceptedElements).Where(element => element.GetCornerNodesIds().Intersect(currentNodes).Count() > 1).Select(elem => elem.Id).ToList();
                        acceptedElements.AddRange(facesForSplitting.Select(elem => elem.Id));

                        // Every piece gets id 1 and the title "Weld 1".
                        splittedWelds.Add(new Weld(1, "Weld 1", acceptedElements, currentNodes));
                        currentNodes.Clear();
                        // The split node becomes the first node of the next segment.
                        firstNode = nextNode;
                        currentNodes.Add(firstNode.Id);
                        // Together with the loop increment, this moves past the split node, which
                        // is already the new first node.
                        ++i;
                        currentAngle = 0;
                        isLoop = true;

                    }
                    else
                        isLoop = false;
                }
            }
            return splittedWelds;
        }

        /// <summary>
        /// Creates welds from connector master regions, or for Ansys from contact regions, one weld
        /// per connected group of nodes.
        /// </summary>
        void FindWeldsConnectionRegions(IModel model)
        {
            // Passed to AnalyzeParameters for every weld created here.
            HashSet<int> wfSelectionSet = new HashSet<int>(WeldFinderSettings.Selection.Items());
            if (FEM.Context.Get().AppType != AppName.Ansys)
            {
                // Returns when there are no connection regions, but the loop below iterates
                // Connectors.
                if (model.ConnectionRegions.Count == 0)
                    return;
                // Only connectors whose master region is element-based are used.
                var masterRegions = model.Connectors.Where(c => c.MasterRegion.MeshType == MeshType.Element);
                foreach (IFemConnector connector in masterRegions)
                {
                    // Border nodes of the master region split into connected groups within the
                    // master region's elements.
                    var weldNodeGroups = RecognitionMethods.GetConnectedNodesGroups(model, connector.MasterRegion.BorderNodeIds,
                    new HashSet<int>(connector.MasterRegion.ElementIds), false);
                    foreach (var weldNodeIds in weldNodeGroups)
                    {
                        int[] commonElementIds = model.GetElementsByNodes(weldNodeIds).Intersect(connector.MasterRegion.ElementIds).ToArray();
                        // Groups touching no master region element produce no weld.
                        if (!commonElementIds.Any())
                            continue;

                        Weld weld = new Weld(Welds.FollowingId, $"Weld {Welds.FollowingId} ({connector.Title})", commonElementIds.ToList(), weldNodeIds.ToList());
                        weld.AnalyzeParameters(model, WeldFinderSettings.WeldIfDifferentProperties, wfSelectionSet);
                        Welds.Add(weld);
                    }
                }
            }
            else
            {
                if (model.ContactRegions.Count == 0)
                    return;
                foreach (var connector in model.ContactRegions)
                {
                    // Only contact regions whose source type is mesh elements, edge, face or body
                    // are used.
                    if (connector.SourceType != AnsysSelectionInfoType.MeshElements &&
                        connector.SourceType != AnsysSelectionInfoType.Edge &&
                        connector.SourceType != AnsysSelectionInfoType.Face &&
                        connector.SourceType != AnsysSelectionInfoType.Body)
                    {
                        continue;
                    }
                    var weldNodeIds = model.GetCornerNodesByElementsHashSet(connector.SourceElementIds);
                    // Keeps only source nodes that are corner nodes of the source elements, in
                    // their original order.
                    var cleanWeldIds = connector.SourceNodeIds.Where(weldNodeIds.Contains).ToArray();
                    var weldNodeGroups = RecognitionMethods.GetConnectedNodesGroups(model, cleanWeldIds,
                        new HashSet<int>(connector.SourceElementIds), false);
                    foreach (var weldNodeGroup in weldNodeGroups)
                    {
                        // Unlike the non-Ansys branch, a weld is created here even when this
                        // intersection is empty.
                        int[] commonElementIds = model.GetElementsByNodes(weldNodeGroup).Intersect(connector.SourceElementIds).ToArray();

                        Weld weld = new Weld(Welds.FollowingId, $"Weld {Welds.FollowingId} ({connector.Title})", commonElementIds.ToList(), weldNodeGroup.ToList());
                        weld.AnalyzeParameters(model, WeldFinderSettings.WeldIfDifferentProperties, wfSelectionSet);
                        this.Welds.Add(weld);
                    }
                }
            }
        }
        /// <summary>
        /// Finds welds lying between connection regions. All elements connected with the connectors are included.
        /// </summary>
        void FindWeldsConnectors(IModel model, HashSet<int> wfSelectionSet)
        {
            // Each connector yields at most one weld, built from the border nodes of both its
            // regions.
            if (model.Connectors.Count == 0)
                return;
            foreach (IFemConnector connector in model.Connectors)
            {
                IFemConnectionRegion masterRegion = connector.MasterRegion;
                IFemConnectionRegion slaveRegion = connector.SlaveRegion;

                int[] connectedNodeIds = masterRegion.BorderNodeIds.Union(slaveRegion.BorderNodeIds).ToArray();
                var connectedNodes = model.Nodes.GetEntities(connectedNodeIds);
                // Nodes are narrowed by the connector's minimum bounds before elements are
                // collected.
                connectedNodes = FilterNodes(connectedNodes, connector.GetMinimumBounds());
                connectedNodeIds = connectedNodes.Select(node => node.Id).ToArray();

                int[] connectedElementIds = model.GetElementsByNodes(connectedNodeIds).ToArray();

                // Only elements of either region that touch the remaining nodes are assigned, not
                // every element of the regions.
                int[] assignedElementIds = masterRegion.ElementIds.Intersect(connectedElementIds)
                    .Union(slaveRegion.ElementIds.Intersect(connectedElementIds)).ToArray();

                // A single remaining node or none produces no weld.
                if (connectedNodeIds.Length > 1)
                {
                    // Uses the connector's IdTitle as the title, or an empty string if it is null.
                    Weld weld = new Weld(Welds.FollowingId, connector.IdTitle ?? "", assignedElementIds.ToList(), connectedNodeIds.ToList());
                    weld.AnalyzeParameters(model, WeldFinderSettings.SetAllPartsWeldedIfDifferentPropertyIds, wfSelectionSet, false);

                    Welds.Add(weld);
                }
            }
        }
    }
}
