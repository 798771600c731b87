/*
 * Recognises structure in a finite-element mesh held by an IModel: it gathers node and element ids
 * into connected groups, splits groups at corners or at property changes, orders nodes along a
 * chain, traces border paths between two nodes, and answers point, line and segment geometry
 * questions. Adjacency comes from the model's lookups (ElementsInNode, GetElementsByNodes,
 * GetCornerNodesByElements) and from per-element tests such as AreNodesNeighbours and FreeFace.
 * The flood-fill grouping methods share one pattern: pick an unvisited seed, grow a frontier until
 * a pass adds nothing, then seed again. Higher-level methods such as
 * GetStraightConnectedNodesGroups, GetOutlineFreeEdges and GetStraightNodesGroupsByLineElements
 * call the lower-level grouping and free-edge methods and post-process what they return.
 */
using Common;
using Entity.Elements;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Property;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.ApplicationLevel;using DALTEDOR.Collections.Collections.Entity;

namespace DALTEDOR.Model.Recognition
{
    /// <summary>
    /// Holds no fields, so its methods share no state between calls and can be called in any order.
    /// </summary>
    public static class RecognitionMethods
    {
        /// <summary>
        /// The first element attached to the node that is a T, or null when none is.
        /// </summary>
        public static T GetFirstAttachedElementsByClass<T>(this INode node) where T : class
        {
            return node.Elements.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Splits sourceNodes into connected groups by breadth-first flood fill. With isOutlineOnly
        /// true, two nodes are linked only along a free edge of the elements in elementsFilter;
        /// otherwise they are linked when they share any element, and elementsFilter is not
        /// consulted. Only source nodes can join a group, so a chain broken by a non-source node
        /// becomes two groups. Example: sources {1,2,3,7}, where 1-2 and 2-3 share elements and 7
        /// touches neither, give [1,2,3] and [7]; each array starts with its seed and then lists
        /// nodes wave by wave.
        /// </summary>
        public static List<int[]> GetConnectedNodesGroups(IModel model, IEnumerable<int> sourceNodes, HashSet<int> elementsFilter, bool isOutlineOnly)
        {
            var groups = new List<int[]>();
            var checkedNodes = new HashSet<int>();
            var sourceNodesSet = new HashSet<int>(sourceNodes);
            // checkedNodes only ever receives ids taken from sourceNodesSet, so equal counts mean
            // every source node has been placed in a group.
            while (checkedNodes.Count != sourceNodesSet.Count)
            {
                var firstNodeId = sourceNodesSet.FirstOrDefault(nodeId => !checkedNodes.Contains(nodeId));
                // FirstOrDefault yields 0 when no unchecked node is left; any id of 0 or below is
                // treated the same way and ends the search.
                if (firstNodeId <= 0)
                {
                    break;
                }

                // A seed that the model cannot resolve ends the whole search, so the source nodes
                // not yet checked appear in no group.
                var firstNode = model.Nodes.GetById(firstNodeId);
                if (firstNode == null)
                {
                    break;
                }

                checkedNodes.Add(firstNodeId);


                var group = new List<int>();
                group.Add(firstNodeId);
                // count starts at 0 so the inner loop runs at least once; it stops after a pass
                // that adds no node to the group.
                var count = 0;
                var tmpNodes = new List<int>();
                tmpNodes.AddRange(group);
                while (count != group.Count)
                {
                    count = group.Count;
                    // Both adjacency sources can return the frontier nodes themselves besides
                    // their neighbours; the checkedNodes filter removes those and anything already
                    // grouped, so each node enters one group only.
                    var localIds = isOutlineOnly ? GetAttachedEntitiesOnFreeEdge(model, tmpNodes, elementsFilter)
                        .Where(nodeId => sourceNodesSet.Contains(nodeId) && !checkedNodes.Contains(nodeId)).ToArray()
                        : GetAttachedEntities(model, tmpNodes, MeshType.Node).Where(nodeId => sourceNodesSet.Contains(nodeId) && !checkedNodes.Contains(nodeId)).ToArray();

                    // The frontier becomes just the nodes found in this pass, so each node is
                    // expanded once.
                    tmpNodes.Clear();

                    foreach (int localId in localIds)
                    {
                        checkedNodes.Add(localId);
                    }
                    tmpNodes.AddRange(localIds);
                    group.AddRange(localIds);

                }
                groups.Add(group.ToArray());
            }

            return groups;
        }

        /// <summary>
        /// Works like GetConnectedNodesGroups, but seeds only at chain ends and, outside outline
        /// mode, lets a node join only if an element at a node of the previous wave reports it as
        /// that node's neighbour. A chain therefore grows from one end one step at a time, and each
        /// group lists its nodes roughly in order along it. A connected set of source nodes with no
        /// chain end, such as a closed ring, has nothing to seed from and appears in no group.
        /// </summary>
        public static List<int[]> GetConnectedNeighbourSortedNodesGroups(IModel model, IEnumerable<int> sourceNodes, HashSet<int> elementsFilter, bool isOutlineOnly, HashSet<int> elements)
        {
            var groups = new List<int[]>();


            var checkedNodes = new HashSet<int>();
            var sourceNodesSet = new HashSet<int>(sourceNodes);

            var getNodesWithSingleConnection = new List<int>();
            foreach (var nodeId in sourceNodesSet)
            {
                var elementInNode = model.Nodes.GetById(nodeId).Elements;
                // Counts source nodes that share an element with this node and that one of this
                // node's elements reports as its neighbour through AreNodesNeighbours.
                var localIds = GetAttachedEntities(model, nodeId.GetArray(), MeshType.Node).Where(x => sourceNodesSet.Contains(x) && elementInNode.Any(el => el.AreNodesNeighbours(x, nodeId))).ToList();
                // Fewer than two such neighbours marks a chain end or an isolated node; these are
                // the only nodes later used as seeds.
                if (localIds.Count < 2)
                {
                    getNodesWithSingleConnection.Add(nodeId);
                }
            }

            while (checkedNodes.Count != sourceNodesSet.Count)
            {
                // Seeds come only from the chain-end list; once every end is checked,
                // FirstOrDefault yields 0 and grouping stops even if other source nodes remain.
                int firstNodeId = getNodesWithSingleConnection.FirstOrDefault(nodeId => !checkedNodes.Contains(nodeId));
                if (firstNodeId <= 0)
                {
                    break;
                }

                var firstNode = model.Nodes.GetById(firstNodeId);
                if (firstNode == null)
                {
                    break;
                }

                checkedNodes.Add(firstNodeId);


                var group = new List<int>();
                group.Add(firstNodeId);
                var count = 0;
                var tmpNodes = new List<int>();
                tmpNodes.AddRange(group);
                // lastNode holds the node entities of the previous wave; the neighbour test in the
                // non-outline branch is made against them, and the list is refreshed with the new
                // wave at the end of each pass.
                var lastNode = new List<INode>() { model.Nodes.GetById(group[group.Count - 1]) };


                while (count != group.Count)
                {
                    count = group.Count;
                    // In outline mode the previous-wave neighbour test is not applied, so
                    // free-edge adjacency alone decides membership, as in GetConnectedNodesGroups.
                    var localIds = isOutlineOnly ? GetAttachedEntitiesOnFreeEdge(model, tmpNodes, elementsFilter)
                        .Where(nodeId => sourceNodesSet.Contains(nodeId) && !checkedNodes.Contains(nodeId)).ToArray()
                        : GetAttachedEntities(model, tmpNodes, MeshType.Node).Where(nodeId => sourceNodesSet.Contains(nodeId) && !checkedNodes.Contains(nodeId) && lastNode.Any(node => node.Elements.Any((x => x.AreNodesNeighbours(node.Id, nodeId))))).ToArray();

                    tmpNodes.Clear();

                    foreach (int localId in localIds)
                    {
                        checkedNodes.Add(localId);
                    }
                    tmpNodes.AddRange(localIds);
                    group.AddRange(localIds);
                    lastNode.Clear();
                    lastNode.AddRange(model.Nodes.GetEntities(localIds));
                }
                groups.Add(group.ToArray());
            }

            return groups;
        }

        /// <summary>
        /// Groups sourceNodes by shared elements, then splits each group of three or more nodes at
        /// its corners: the nodes reported by GetCorners are dropped and the rest are regrouped.
        /// Example: a polyline 1-2-3-4-5 bent at 3, where 2 and 4 share no element, returns [1,2]
        /// and [4,5], and node 3 is in no group. Groups of one or two nodes are kept whole.
        /// </summary>
        public static List<int[]> GetStraightConnectedNodesGroups(IModel model, IEnumerable<int> sourceNodes, HashSet<int> elementsFilter, double angleTolerance)
        {
            var groups = new List<int[]>();

            var nearilLinearGroups = GetConnectedNodesGroups(model, sourceNodes, elementsFilter, false);
            foreach (var nodes in nearilLinearGroups)
            {
                if (nodes.Length < 3)
                {
                    groups.Add(nodes);
                    continue;
                }

                var corners = GetCorners(model, angleTolerance, nodes, elementsFilter);
                if (corners.Any())
                {
                    // Removing the corner nodes disconnects the runs on either side of each bend,
                    // so the regrouping returns one group per run that shares elements.
                    var inputGroup = nodes.Except(corners).ToArray();
                    var newNodes = GetConnectedNodesGroups(model, inputGroup, elementsFilter, false);
                    foreach (var array in newNodes)
                    {
                        groups.Add(array);
                    }
                }
                else
                {
                    groups.Add(nodes);
                }

            }
            return groups;
        }

        /// <summary>
        /// Returns the group nodes whose folded angle exceeds angleTolerance degrees. For each node
        /// it gathers the other group nodes lying on free faces of the filtered face elements at
        /// that node, where the face also holds one of its directly attached group nodes, measures
        /// the angle for every pair of them with the node, keeps the largest, and folds values
        /// above 90 to 180 minus the value. Example: a largest angle of 170 folds to 10 and, with
        /// tolerance 15, is not a corner, while 90 stays 90 and is. A node with fewer than two
        /// gathered nodes keeps maxAngle 0 and never counts.
        /// </summary>
        public static List<int> GetCorners(IModel model, double angleTolerance, IEnumerable<int> group, HashSet<int> elementIdsFilter, bool includeEndNodes = false)
        {
            var result = new List<int>();


            var groupSet = new HashSet<int>(group);
            foreach (var nodeId in groupSet)
            {


                // Group nodes sharing any element with this node; a node with none is isolated
                // within the group and is skipped.
                var attachedEntities = GetAttachedEntities(model, nodeId.GetArray(), MeshType.Node).Where(id => id != nodeId && groupSet.Contains(id)).ToArray();
                if (attachedEntities.Length == 0)
                {
                    continue;
                }
                var cornerNodeIds = new List<int>();

                // Only face elements that are in elementIdsFilter and touch the node are examined;
                // other element kinds drop out at OfType.
                var elementIdsInNode = model.GetElementsByNodes(nodeId.GetArray()).Where(elementIdsFilter.Contains);
                var surfaceElements = model.Elements.GetEntities(elementIdsInNode).OfType<IFaceElement>();
                foreach (var surfaceElement in surfaceElements)
                {
                    for (var facetNumber = 0; facetNumber < surfaceElement.FaceCount; facetNumber++)
                    {
                        // The loop counter is zero-based, but FreeFace and FaceNodeIds take face
                        // numbers starting at 1.
                        var path = facetNumber + 1;
                        if (!surfaceElement.FreeFace(path, model.ElementsInNode))
                        {
                            continue;
                        }

                        var facetNodeIds = new HashSet<int>(surfaceElement.FaceNodeIds(path));
                        // A free face counts only when it also holds one of the nodes attached to
                        // this node, so other free faces of the same element add nothing.
                        if (attachedEntities.Any(facetNodeIds.Contains))
                        {
                            var attachedCornerIdsInFacet = surfaceElement.FaceNodeIds(path).Where(id => id != nodeId && groupSet.Contains(id));
                            cornerNodeIds.AddRange(attachedCornerIdsInFacet);
                        }
                    }
                }

                // Distinct removes nodes seen on more than one free face, so each pair below is
                // measured once.
                cornerNodeIds = cornerNodeIds.Distinct().ToList();
                // With includeEndNodes the method returns the gathered nodes of the first node, in
                // set order, that has attached group nodes, and stops scanning instead of testing
                // angles.
                if (includeEndNodes)
                {
                    result = cornerNodeIds;
                    break;
                }
                else
                {
                    double maxAngle = 0.0;
                    var nodeInGroup = model.Nodes.GetById(nodeId);
                    for (int i = 0; i < cornerNodeIds.Count - 1; i++)
                    {
                        var attachedNodeFirts = model.Nodes.GetById(cornerNodeIds[i]);
                        for (int j = i + 1; j < cornerNodeIds.Count; j++)
                        {
                            var attachedNode = model.Nodes.GetById(cornerNodeIds[j]);
                            double angle = Vector.AngleByThreePointsInDegrees(attachedNodeFirts.Xyz, attachedNode.Xyz, nodeInGroup.Xyz);
                            if (angle > maxAngle)
                            {
                                maxAngle = angle;
                            }
                        }
                    }

                    // Folding makes the test symmetric around a right angle: a largest angle of
                    // 120 and one of 60 both give 60.
                    if (maxAngle > 90.0) maxAngle = 180 - maxAngle;
                    if (maxAngle > angleTolerance)
                    {
                        result.Add(nodeId);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns nodesIdsInput sorted along the chain or ring they form through elements in
        /// modelPartToCheck. Ends are nodes with exactly one other input node among the corner
        /// nodes of their filtered elements. For a ring, where no such node exists, the start is a
        /// node of the farthest-apart pair and the end is one of its neighbours along a free edge.
        /// The walk then steps from the start to the next unvisited input node, holding the end
        /// back so it can be appended last.
        /// </summary>
        public static List<int> GetOrderedNodes(IModel model, IEnumerable<int> nodesIdsInput, HashSet<int> modelPartToCheck)
        {
            var lineElementIds = nodesIdsInput.ToList();
            // Two or fewer nodes are returned as given, without ordering.
            if (lineElementIds.Count < 3) return lineElementIds;

            int startNodeId = 0;
            int endNodeId = 0;
            var nodeIdsSet = new HashSet<int>(lineElementIds);
            foreach (int currentNodeId in lineElementIds)
            {
                var elements = model.ElementsInNode[currentNodeId].Where(modelPartToCheck.Contains);
                var nodeIds = model.GetCornerNodesByElements(elements).Where(nodeId => nodeId != currentNodeId && nodeIdsSet.Contains(nodeId)).ToArray();

                // The first single-link node found becomes the start and the second the end; the
                // scan stops once both are set, so further single-link nodes are ignored.
                if (nodeIds.Length == 1)
                {
                    if (startNodeId == 0)
                    {
                        startNodeId = currentNodeId;
                    }
                    else
                    {
                        endNodeId = currentNodeId;
                    }

                    if (startNodeId != 0 && endNodeId != 0)
                    {
                        break;
                    }
                }
            }

            // No single-link node was found, as on a closed ring. The start becomes the first node
            // of the farthest pair over all pairs; on a square with corners (0,0), (1,0), (1,1),
            // (0,1) both diagonals measure about 1.414, and the first met in list order wins
            // because the comparison is strict.
            if (startNodeId == 0)
            {
                double maxDistance = double.MinValue;

                for (int i = 0; i < lineElementIds.Count; i++)
                {
                    var firstNode = model.Nodes.GetById(lineElementIds[i]);
                    for (int j = i + 1; j < lineElementIds.Count; j++)
                    {
                        var lastNode = model.Nodes.GetById(lineElementIds[j]);
                        if (firstNode.Id == lastNode.Id)
                        {
                            continue;
                        }
                        var currentDistance = Vector.Length(firstNode.Xyz, lastNode.Xyz);
                        if (currentDistance > maxDistance)
                        {
                            startNodeId = firstNode.Id;
                            maxDistance = currentDistance;
                        }
                    }
                }

                if (startNodeId > 0)
                {
                    // A neighbour of the start along a free edge of the filtered elements becomes
                    // the end, so the walk goes round the ring away from it and finishes beside
                    // the start. Example: ring 1-2-3-4-5-6 with start 1 and end 6 is ordered
                    // 1,2,3,4,5,6.
                    var tempNodesId = GetOnlyConnectedNodesOnFreeEdge2(model, startNodeId.GetArray(), modelPartToCheck).Where(nodeId => nodeId != startNodeId && nodeIdsSet.Contains(nodeId));
                    var secondLastNodeId = tempNodesId.FirstOrDefault();
                    if (secondLastNodeId != 0)
                    {
                        endNodeId = secondLastNodeId;
                    }
                }
            }

            // The start id is added even when it is 0; if no start was found, for example when
            // every input id is the same, the result holds just 0.
            var orderedNodes = new HashSet<int>() { startNodeId };
            if (startNodeId > 0)
            {
                var currentNodeId = startNodeId;
                // Because the end is excluded from candidates, the count cannot reach the input
                // count while an end is set, and the walk finishes through the no-progress check
                // below.
                while (orderedNodes.Count != lineElementIds.Count)
                {
                    var currentCount = orderedNodes.Count;

                    var elements = model.ElementsInNode[currentNodeId].Where(modelPartToCheck.Contains);
                    // Candidates are unvisited input nodes that share a filtered element with the
                    // current node, other than the held-back end.
                    var nodeIds = model.GetCornerNodesByElements(elements).Where(nodeId => nodeId != endNodeId && nodeIdsSet.Contains(nodeId)).Where(nodeId => !orderedNodes.Contains(nodeId)).ToArray();
                    // A single candidate is taken directly. With several, one that shares exactly
                    // one filtered element with the current node, where that element reports them
                    // as neighbours, wins at once; otherwise the nearest by straight-line distance
                    // is taken.
                    if (nodeIds.Length == 1)
                    {
                        orderedNodes.Add(nodeIds[0]);
                        currentNodeId = nodeIds[0];
                    }
                    else if (nodeIds.Length > 1)
                    {
                        var currentNode = model.Nodes.GetById(currentNodeId);
                        if (currentNode != null)
                        {
                            var closestNodeId = 0;
                            var dist = double.MaxValue;
                            var elementsInModelPart = model.ElementsInNode[currentNode.Id].Where(modelPartToCheck.Contains).ToArray();
                            foreach (var id in nodeIds)
                            {
                                var commonElementIds = model.ElementsInNode[id].Where(modelPartToCheck.Contains).ToArray();
                                var commonElements = elementsInModelPart.Intersect(commonElementIds).ToArray();

                                if (commonElements.Length == 1)
                                {
                                    var element = model.Elements.GetById(commonElements[0]);
                                    if (element != null)
                                    {
                                        if (element.AreNodesNeighbours(currentNodeId, id))
                                        {
                                            closestNodeId = id;
                                            break;
                                        }
                                    }
                                }

                                // Distance is the fallback ranking, and candidates the model
                                // cannot resolve are skipped for it.
                                var node = model.Nodes.GetById(id);
                                if (node == null)
                                {
                                    continue;
                                }
                                var currentDist = Vector.Length(currentNode.Xyz, node.Xyz);
                                if (currentDist < dist)
                                {
                                    closestNodeId = id;
                                    dist = currentDist;
                                }
                            }

                            if (closestNodeId > 0)
                            {
                                orderedNodes.Add(closestNodeId);
                                currentNodeId = closestNodeId;
                            }
                        }

                    }

                    // No node was added in this pass, for example when the remaining nodes cannot
                    // be reached from the current one, so the walk stops and those nodes are left
                    // out.
                    if (currentCount == orderedNodes.Count)
                    {
                        break;
                    }
                }
            }

            // The end is appended only after the walk, which puts it last even though it was
            // chosen before the walk began.
            if (endNodeId > 0) orderedNodes.Add(endNodeId);

            return orderedNodes.ToList();
        }

        /// <summary>
        /// Flood-fills sourceNodes exactly like GetConnectedNodesGroups, but two nodes are linked
        /// only when they are neighbours on a filtered element and exactly one filtered line
        /// element joins them, as decided by GetAttachedEntitiesCommonEdgeLineElement.
        /// </summary>
        public static List<int[]> GetConnectedNodesGroupsCommonEdgeLineElement(IModel model, IEnumerable<int> sourceNodes, HashSet<int> elementsFilter)
        {
            var groups = new List<int[]>();

            var checkedNodes = new HashSet<int>();
            var sourceNodesSet = new HashSet<int>(sourceNodes);


            while (checkedNodes.Count != sourceNodesSet.Count)
            {
                int firstNodeId = sourceNodesSet.FirstOrDefault(nodeId => !checkedNodes.Contains(nodeId));
                if (firstNodeId <= 0)
                {
                    break;
                }

                var firstNode = model.Nodes.GetById(firstNodeId);
                if (firstNode == null)
                {
                    break;
                }

                checkedNodes.Add(firstNodeId);


                var group = new List<int>();
                group.Add(firstNodeId);
                var count = 0;
                var tmpNodes = new List<int>();
                tmpNodes.AddRange(group);

                while (count != group.Count)
                {
                    count = group.Count;
                    var localIds = GetAttachedEntitiesCommonEdgeLineElement(model, tmpNodes, elementsFilter).Where(nodeId => sourceNodesSet.Contains(nodeId) && !checkedNodes.Contains(nodeId)).ToArray();

                    tmpNodes.Clear();

                    foreach (int localId in localIds)
                    {
                        checkedNodes.Add(localId);
                    }
                    tmpNodes.AddRange(localIds);
                    group.AddRange(localIds);
                }
                groups.Add(group.ToArray());
            }

            return groups;
        }

        /// <summary>
        /// Groups sourceElements into connected sets by flood fill. Each pass looks at filtered
        /// elements sharing a corner node with any element already in the group; a line element
        /// joins if it touches at least one group corner node, any other element needs at least
        /// two. Example: quads A and B share an edge and C touches B at one corner; seeding from A,
        /// B joins and C does not, giving [A,B] and later [C].
        /// </summary>
        public static List<int[]> GetConnectedElementGroups(IModel model, IEnumerable<int> sourceElements, HashSet<int> elementsFilter)
        {
            var groups = new List<int[]>();

            var checkedElements = new HashSet<int>();
            var sourceElemntsSet = new HashSet<int>(sourceElements);


            while (checkedElements.Count != sourceElemntsSet.Count)
            {
                int firstId = sourceElemntsSet.FirstOrDefault(elemId => !checkedElements.Contains(elemId));
                if (firstId <= 0)
                {
                    break;
                }

                var firstElem = model.Elements.GetById(firstId);
                if (firstElem == null)
                {
                    break;
                }

                checkedElements.Add(firstId);


                var group = new List<int>();
                group.Add(firstId);
                var count = 0;

                while (count != group.Count)
                {
                    count = group.Count;
                    // Neighbours are taken from the whole group each pass, not only the elements
                    // added last, and are limited to elementsFilter rather than to sourceElements.
                    var localElements = model.Elements.GetEntities(GetOnlyConnectedEntities(model, group, MeshType.Element, elementsFilter)
                        .Where(elementId => !checkedElements.Contains(elementId)));

                    // The group's corner node set is built once per pass, so an element accepted
                    // in this pass counts toward others only in the next pass.
                    var groupNodeIdsInModel = new HashSet<int>(model.GetCornerNodesByElements(group));

                    foreach (var element in localElements)
                    {
                        // A skipped element is not marked checked, so it can still join in a later
                        // pass once the group shares enough corner nodes with it.
                        if (element.IsLineElement)
                        {
                            if (element.GetCornerNodesIds().Count(groupNodeIdsInModel.Contains) == 0)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (element.GetCornerNodesIds().Count(groupNodeIdsInModel.Contains) < 2)
                            {
                                continue;
                            }
                        }
                        group.Add(element.Id);
                        checkedElements.Add(element.Id);
                    }
                }
                groups.Add(group.ToArray());
            }

            return groups;
        }

        /// <summary>
        /// Buckets face elements by their normal rounded with Round(1), then puts each line element
        /// into the first bucket whose normal is not within minInclinationAngle of perpendicular to
        /// the line. Example with minInclinationAngle 10: a line at 85 degrees to a bucket normal
        /// is skipped for that bucket, one at 30 degrees is added. Elements that are neither faces
        /// nor lines, and lines that fit no bucket, are left out of the result.
        /// </summary>
        public static List<List<IElement>> GetElementsByPlanes(List<IElement> inputElements, double minInclinationAngle)
        {
            var elementsChecked = new HashSet<int>();
            var planesDictionary = new Dictionary<ILocation, List<IElement>>();

            var elements = inputElements.Where(elem => !elementsChecked.Contains(elem.Id)).ToArray();
            foreach (var elem in elements)
            {
                var surfaceElement = elem as IFaceElement;
                if (surfaceElement == null) continue;

                // Elements share a bucket only when their rounded normals compare equal as
                // dictionary keys; opposite normals such as (0,0,1) and (0,0,-1) give different
                // keys, so the two sides of one plane land in separate buckets.
                var elemNormal = new Location(surfaceElement.GetNormal().Round(1));
                if (planesDictionary.ContainsKey(elemNormal))
                {
                    planesDictionary[elemNormal].Add(surfaceElement);
                    continue;
                }

                planesDictionary.Add(elemNormal, new List<IElement>(surfaceElement.GetArray()));
            }

            var lineElements = elements.Where(elem => elem is ILineElement).ToArray();
            foreach (var lineElem in lineElements)
            {
                if (lineElem == null)
                {
                    continue;
                }

                // The line direction comes from its first two nodes; its sign does not matter,
                // because reversing it turns an angle of 90 plus x into 90 minus x and the
                // rejected band is symmetric about 90.
                var point1 = lineElem.Nodes[0].Location;
                var point2 = lineElem.Nodes[1].Location;
                var currentLineVector = point1 - (point2);

                var isPlaceFound = false;
                // Dictionary key order decides which bucket wins when several qualify, since the
                // loop stops at the first one accepted.
                foreach (var plane in planesDictionary.Keys)
                {
                    double angle = Vector.AngleBetweenVectorsInDegrees(currentLineVector.Xyz, plane.Xyz);
                    if (angle >= (90 - minInclinationAngle) && angle <= (90 + minInclinationAngle)) continue;
                    planesDictionary[plane].Add(lineElem);
                    break;
                }
            }

            var result = planesDictionary.Select(pair => pair.Value).ToList();
            return result;
        }

        /// <summary>
        /// Returns neighbours through shared elements without any filter. For nodes, it gives
        /// corner nodes of every element touching the given nodes, which includes the given nodes
        /// when they are corners. For elements, it gives the elements touching their corner nodes,
        /// which includes the given elements.
        /// </summary>
        public static IEnumerable<int> GetAttachedEntities(IModel model, IEnumerable<int> ids, MeshType meshType)
        {
            if (meshType == MeshType.Node)
            {
                return model.GetCornerNodesByElements(model.GetElementsByNodes(ids));
            }

            return model.GetElementsByNodes(model.GetCornerNodesByElements(ids));
        }

        /// <summary>
        /// Returns the given nodes plus their neighbours along free edges of the filtered set. For
        /// each filtered element at an input node, every corner node that the element reports as a
        /// neighbour is tested: if the elements common to both nodes, limited to elementsFilter,
        /// hold exactly one plane element, the edge bounds the selection and both nodes are added.
        /// Example: an edge shared by two filtered quads has two such elements and is skipped; an
        /// edge on the rim of the selection has one and is kept.
        /// </summary>
        public static IEnumerable<int> GetAttachedEntitiesOnFreeEdge(IModel model, IEnumerable<int> nodeIds, HashSet<int> elementsFilter)
        {
            var result = new List<int>();

            var nodeIdsContent = nodeIds.ToArray();
            // The input nodes are always part of the result, which is why callers filter out ids
            // they already hold.
            result.AddRange(nodeIdsContent);

            var elementsInNodeSet = new HashSet<int>(model.GetElementsByNodes(nodeIdsContent).Where(elementsFilter.Contains));
            foreach (var nodeId in nodeIdsContent)
            {
                var relatedSurfaceElementsIds = model.ElementsInNode[nodeId].Where(elementsInNodeSet.Contains).ToArray();
                var relatedSurfaceElements = model.Elements.GetEntities(relatedSurfaceElementsIds);
                foreach (var element in relatedSurfaceElements)
                {
                    // A node that is not a corner of the element gives -1 and is skipped, since
                    // only corner-to-corner edges are tested.
                    var thisNodeCornerIndex = element.GetCornerNodeIndexInElement(nodeId);
                    if (thisNodeCornerIndex == -1)
                    {
                        continue;
                    }

                    foreach (var neighbour in element.GetCornerNodes())
                    {
                        if (neighbour.Id == nodeId)
                        {
                            continue;
                        }

                        if (!element.AreNodesNeighbours(neighbour.Id, nodeId))
                        {
                            continue;
                        }

                        var neighbourNodeSurfaceElements = new HashSet<int>(model.ElementsInNode[neighbour.Id]);
                        var thisNodeSurfaceElements = new HashSet<int>(model.ElementsInNode[nodeId]);

                        // Elements of other topologies are dropped by GetElementsByTopology, so a
                        // filtered line element lying along the edge does not stop it from being
                        // free.
                        var shellsIds = model.GetElementsByTopology(DaltedorElementTopology.Plane, neighbourNodeSurfaceElements.Intersect(thisNodeSurfaceElements).Where(elementsFilter.Contains));
                        if (shellsIds.Count() == 1)
                        {
                            result.Add(nodeId);
                            result.Add(neighbour.Id);
                        }
                    }
                }
            }

            return result.Distinct();
        }

        /// <summary>
        /// Same walk as GetAttachedEntitiesOnFreeEdge, but every filtered element common to the two
        /// nodes is counted regardless of topology, so a filtered line element lying along a rim
        /// edge makes the count two and that edge is not reported.
        /// </summary>
        public static IEnumerable<int> GetAttachedEntitiesOnFreeEdge2(IModel model, IEnumerable<int> nodeIds, HashSet<int> elementsFilter)
        {
            var result = new List<int>();

            var nodeIdsContent = nodeIds.ToArray();
            result.AddRange(nodeIdsContent);

            var elementsInNodeSet = new HashSet<int>(model.GetElementsByNodes(nodeIdsContent).Where(elementsFilter.Contains));
            foreach (var nodeId in nodeIdsContent)
            {
                var relatedSurfaceElementsIds = model.ElementsInNode[nodeId].Where(elementsInNodeSet.Contains).ToArray();
                var relatedSurfaceElements = model.Elements.GetEntities(relatedSurfaceElementsIds);
                foreach (var element in relatedSurfaceElements)
                {
                    var thisNodeCornerIndex = element.GetCornerNodeIndexInElement(nodeId);
                    if (thisNodeCornerIndex == -1)
                    {
                        continue;
                    }

                    foreach (var neighbour in element.GetCornerNodes())
                    {
                        if (neighbour.Id == nodeId)
                        {
                            continue;
                        }

                        if (!element.AreNodesNeighbours(neighbour.Id, nodeId))
                        {
                            continue;
                        }

                        var neighbourNodeSurfaceElements = new HashSet<int>(model.ElementsInNode[neighbour.Id]);
                        var thisNodeSurfaceElements = new HashSet<int>(model.ElementsInNode[nodeId]);

                        var shellsIds = neighbourNodeSurfaceElements.Intersect(thisNodeSurfaceElements).Where(elementsFilter.Contains);
                        if (shellsIds.Count() == 1)
                        {
                            result.Add(nodeId);
                            result.Add(neighbour.Id);
                        }
                    }
                }
            }

            return result.Distinct();
        }

        /// <summary>
        /// Same walk as GetAttachedEntitiesOnFreeEdge, but an edge is accepted when exactly one
        /// filtered line element joins its two nodes, which links nodes along chains of line
        /// elements instead of along shell rims.
        /// </summary>
        public static IEnumerable<int> GetAttachedEntitiesCommonEdgeLineElement(IModel model, IEnumerable<int> nodeIds, HashSet<int> elementsFilter)
        {
            var result = new List<int>();

            var nodeIdsContent = nodeIds.ToArray();
            result.AddRange(nodeIdsContent);

            var elementsInNodeSet = new HashSet<int>(model.GetElementsByNodes(nodeIdsContent).Where(elementsFilter.Contains));
            foreach (var nodeId in nodeIdsContent)
            {
                var relatedSurfaceElementsIds = model.ElementsInNode[nodeId].Where(elementsInNodeSet.Contains).ToArray();
                var relatedSurfaceElements = model.Elements.GetEntities(relatedSurfaceElementsIds);
                foreach (var element in relatedSurfaceElements)
                {
                    var thisNodeCornerIndex = element.GetCornerNodeIndexInElement(nodeId);
                    if (thisNodeCornerIndex == -1)
                    {
                        continue;
                    }

                    foreach (var neighbour in element.GetCornerNodes())
                    {
                        if (neighbour.Id == nodeId)
                        {
                            continue;
                        }

                        if (!element.AreNodesNeighbours(neighbour.Id, nodeId))
                        {
                            continue;
                        }

                        var neighbourNodeSurfaceElements = new HashSet<int>(model.ElementsInNode[neighbour.Id]);
                        var thisNodeSurfaceElements = new HashSet<int>(model.ElementsInNode[nodeId]);

                        var lineElementIds = model.GetElementsByTopology(DaltedorElementTopology.Line, neighbourNodeSurfaceElements.Intersect(thisNodeSurfaceElements).Where(elementsFilter.Contains));
                        if (lineElementIds.Count() == 1)
                        {
                            result.Add(nodeId);
                            result.Add(neighbour.Id);
                        }
                    }
                }
            }

            return result.Distinct();
        }


        /// <summary>
        /// Tests whether node lies inside the segment segmentStart-segmentEnd. The endpoints
        /// themselves give false. A node within tolerance times the segment length of either
        /// endpoint gives true, so tolerance 0.01 on a segment 10 long accepts nodes within 0.1 of
        /// an end. Otherwise the node must be on the line and its distances to the two ends must
        /// add up to no more than the length: on a segment from x=0 to x=10 a node at x=4 gives
        /// 4+6=10 and passes, one at x=12 gives 12+2=14 and fails.
        /// </summary>
        public static bool IsNodeInsideOfSegment(INode node, INode segmentStart, INode segmentEnd, double tolerance)
        {
            if (node.Equals(segmentStart) || node.Equals(segmentEnd))
            {
                return false;
            }

            // Lengths are rounded to six decimals so that tiny floating-point differences do not
            // decide the sum test below.
            var dist = Vector.Length(segmentEnd.Xyz, segmentStart.Xyz).Round(6);
            var distToler = tolerance * dist;

            // This proximity check comes before IsNodeOnLine, so a node near an endpoint is
            // accepted even when it is off the line.
            if (Math.Sqrt((segmentStart.X - node.X) * (segmentStart.X - node.X) +
                         (segmentStart.Y - node.Y) * (segmentStart.Y - node.Y) +
                         (segmentStart.Z - node.Z) * (segmentStart.Z - node.Z)) <= distToler ||
                Math.Sqrt((node.X - segmentEnd.X) * (node.X - segmentEnd.X) +
                         (node.Y - segmentEnd.Y) * (node.Y - segmentEnd.Y) +
                         (node.Z - segmentEnd.Z) * (node.Z - segmentEnd.Z)) <= distToler)
            {
                return true;
            }

            if (LineElementsRecognition.IsNodeOnLine(node, segmentStart, segmentEnd))
            {
                var dist1 = Vector.Length(node.Xyz, segmentStart.Xyz).Round(6);
                var dist2 = Vector.Length(node.Xyz, segmentEnd.Xyz).Round(6);
                if (dist1 + dist2 <= dist)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the shortest distance between segments p1-p2 and p3-p4 in 3D. It finds
        /// parameters sc and tc in 0..1 of the closest points on the two segments, clamping to a
        /// segment end when the unclamped point falls outside. Example: (0,0,0)-(1,0,0) and
        /// (0,1,0)-(1,1,0) are parallel, so D is 0, sc and tc both end at 0, the difference vector
        /// is w = (0,-1,0) and the result is 1. Only indices 0 to 2 of each array are read.
        /// </summary>
        public static double GetShortestDistance(double[] p1, double[] p2, double[] p3, double[] p4)
        {
            double SMALL_NUM = 0.00000001;
            double[] u = new double[3] { p2[0] - p1[0], p2[1] - p1[1], p2[2] - p1[2] };
            double[] v = new double[3] { p4[0] - p3[0], p4[1] - p3[1], p4[2] - p3[2] };
            double[] w = new double[3] { p1[0] - p3[0], p1[1] - p3[1], p1[2] - p3[2] };

            double a = dot(u, u);        // always >= 0
            double b = dot(u, v);
            double c = dot(v, v);        // always >= 0
            double d = dot(u, w);
            double e = dot(v, w);
            double D = a * c - b * b;        // always >= 0
            double sc, sN, sD = D;        // sc = sN / sD, default sD = D >= 0
            double tc, tN, tD = D;        // tc = tN / tD, default tD = D >= 0

            // compute the line parameters of the two closest points
            if (D < SMALL_NUM)  // the lines are almost parallel
            {
                sN = 0.0;        // force using point P0 on segment S1
                sD = 1.0;        // to prevent possible division by 0.0 later
                tN = e;
                tD = c;
            }
            else  // get the closest points on the infinite lines
            {
                sN = (b * e - c * d);
                tN = (a * e - b * d);
                if (sN < 0.0) // sc < 0 => the s=0 edge is visible
                {
                    sN = 0.0;
                    tN = e;
                    tD = c;
                }
                else if (sN > sD) // sc > 1  => the s=1 edge is visible
                {
                    sN = sD;
                    tN = e + b;
                    tD = c;
                }
            }

            // This second clamp corrects sc after tc was pinned to a segment end, because the
            // closest point on the first segment moves once the second point is fixed.
            if (tN < 0.0) // tc < 0 => the t=0 edge is visible
            {
                tN = 0.0;
                // recompute sc for this edge
                if (-d < 0.0)
                    sN = 0.0;
                else if (-d > a)
                    sN = sD;
                else
                {
                    sN = -d;
                    sD = a;
                }
            }
            else if (tN > tD)      // tc > 1  => the t=1 edge is visible
            {
                tN = tD;
                // recompute sc for this edge
                if ((-d + b) < 0.0)
                    sN = 0;
                else if ((-d + b) > a)
                    sN = sD;
                else
                {
                    sN = (-d + b);
                    sD = a;
                }
            }
            // finally do the division to get sc and tc
            sc = (Math.Abs(sN) < SMALL_NUM ? 0.0 : sN / sD);
            // Values under SMALL_NUM snap to 0, which also avoids 0/0 when the second segment has
            // zero length and both tN and tD are 0.
            tc = (Math.Abs(tN) < SMALL_NUM ? 0.0 : tN / tD);

            // get the difference of the two closest points
            double[] dP = new double[3] {     
                w[0] + (sc * u[0]) - (tc * v[0]),  // = S1(sc) - S2(tc)
                w[1] + (sc * u[1]) - (tc * v[1]),  // = S1(sc) - S2(tc)
                w[2] + (sc * u[2]) - (tc * v[2])  // = S1(sc) - S2(tc)
            };

            return Math.Sqrt(dot(dP, dP));   // return the closest distance
        }

        private static double dot(double[] c1, double[] c2)
        {
            return c1[0] * c2[0] + c1[1] * c2[1] + c1[2] * c2[2];
        }

        /// <summary>
        /// Returns the two end nodes of a chain of elements as [start, end], or an empty array when
        /// two ends cannot be found. With more than two nodes, the ends are the first two nodes
        /// belonging to exactly one element of the set; with exactly two, both nodes are taken.
        /// Example: elements A-B and B-C give A and C, in the order GetNodesByElements lists them;
        /// a closed ring has no single-element node and yields an empty array.
        /// </summary>
        public static int[] GetLineElementSetStartEndNode(IModel model, IEnumerable<int> inputLineElements)
        {
            var startNodeId = 0;
            var endNodeId = 0;

            var lineElements = new HashSet<int>(inputLineElements);
            var cornerNodes = model.GetNodesByElements(lineElements);
            if (cornerNodes.Length > 2)
            {
                foreach (var cornerNodeId in cornerNodes)
                {
                    // только конец стержня будет входить только в один элемент
                    if (model.ElementsInNode[cornerNodeId].Count(lineElements.Contains) != 1) continue;

                    if (startNodeId == 0)
                    {
                        startNodeId = cornerNodeId;
                    }
                    else
                    {
                        endNodeId = cornerNodeId;
                        break;
                    }
                }
            }
            else if (cornerNodes.Length == 2)
            {
                startNodeId = cornerNodes[0];
                endNodeId = cornerNodes[1];
            }

            // On a branching set with three or more single-element nodes, only the first two in
            // node order are used.
            if (startNodeId == 0 || endNodeId == 0) return new int[0];
            return new[] { startNodeId, endNodeId };
        }

        /// <summary>
        /// Splits the line elements among inputLineElements into straight runs; non-line ids are
        /// dropped first by the topology filter. Each element not yet in a run seeds
        /// GetLineByElement, which extends it in both directions through elements pointing the same
        /// way within angleTolerance.
        /// </summary>
        public static List<int[]> GetStraightLineElements(IModel model, IEnumerable<int> inputLineElements, double angleTolerance)
        {
            var result = new List<int[]>();

            var inputLineElementsSet = new HashSet<int>(model.GetElementsByTopology(DaltedorElementTopology.Line, inputLineElements));
            var currentLineElementSet = new HashSet<int>(inputLineElementsSet);
            var checkedLineElementsSet = new HashSet<int>();
            foreach (var inputLineElementId in inputLineElementsSet)
            {
                if (checkedLineElementsSet.Contains(inputLineElementId))
                {
                    continue;
                }
                // currentLineElementSet loses each run once it is found, so later runs cannot take
                // its elements and each element lands in one run only.
                var line = GetLineByElement(model, inputLineElementId, currentLineElementSet, angleTolerance).ToArray();
                if (line.Any())
                {
                    foreach (var linePartId in line)
                    {
                        checkedLineElementsSet.Add(linePartId);
                    }
                    result.Add(line);
                    currentLineElementSet.ExceptWith(line);
                }
            }
            return result;
        }

        /// <summary>
        /// Returns groups of source nodes lying on straight runs of filtered line elements. It
        /// flood-fills the source nodes through shared line elements, splits each group's line
        /// elements into straight runs and maps every run back to the source nodes on it. Any
        /// exception is logged and an empty list is returned.
        /// </summary>
        public static List<int[]> GetStraightNodesGroupsByLineElements(IModel model, IEnumerable<int> sourceNodes, HashSet<int> elementsFilter, double angleTolerance)
        {
            try
            {
                var elementIds = new HashSet<int>(model.GetElementsByTopology(DaltedorElementTopology.Line, elementsFilter));
                var sourceNodeIds = new HashSet<int>(sourceNodes);

                // Linking only through filtered line elements keeps separate chains apart before
                // they are split into straight runs.
                var allGroups = GetConnectedNodesGroupsCommonEdgeLineElement(model, sourceNodeIds, elementIds);

                var result = new List<int[]>();
                foreach (var group in allGroups)
                {
                    // Line elements touching the group's nodes are limited back to the filtered
                    // line set.
                    var localElementIds = model.GetElementsByNodesByTopology(group, DaltedorElementTopology.Line).Where(elementIds.Contains);

                    var straightGroups = GetStraightLineElements(model, localElementIds, angleTolerance);
                    foreach (var straightGroup in straightGroups)
                    {
                        // Nodes of a run are limited to the source nodes, and a run touching fewer
                        // than two of them is not returned.
                        var linenodeIds = model.GetNodesByElements(straightGroup).Where(sourceNodeIds.Contains).ToArray();
                        if (linenodeIds.Length > 1)
                        {
                            result.Add(linenodeIds);
                        }
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                Logger.Log(e);
                return new List<int[]>();
            }

        }

        /// <summary>
        /// Splits each line set in inputLineElements where two consecutive elements carry different
        /// properties. The nodes are put in chain order, and a node joining exactly two elements of
        /// the set whose GetPropertiesByElements result does not hold exactly one entry becomes a
        /// break node that opens a new segment. Break nodes are then removed and each segment maps
        /// back to the input elements touching its remaining nodes. Example: A-B with property P
        /// and B-C with property Q order as A,B,C; B breaks, giving node lists [A] and [B,C], which
        /// map to {A-B} and {B-C}.
        /// </summary>
        public static List<int[]> BreakLinesOn1DJoint(IModel model, IEnumerable<int[]> inputLineElements)
        {
            var result = new List<int[]>();
            foreach (var elementIds in inputLineElements)
            {
                var elements = new HashSet<int>(model.GetElementsByTopology(DaltedorElementTopology.Line, elementIds));
                var orderedNodes = model.GetOrderedNodes(model.GetCornerNodesByElements(elements), elements);


                var breakNodes = new HashSet<int>();
                var orderNodesList = new List<List<int>> { new List<int>() };
                foreach (int orderNode in orderedNodes)
                {
                    var nodeElementsArray = model.ElementsInNode[orderNode].Where(elements.Contains).ToArray();
                    // Chain ends (one element) and junctions (three or more) never break a
                    // segment; only a node between exactly two elements is tested.
                    if (nodeElementsArray.Length != 2)
                    {
                        orderNodesList[orderNodesList.Count - 1].Add(orderNode);
                    }
                    else
                    {
                        var prop = model.GetPropertiesByElements(nodeElementsArray);
                        if (prop.Count != 1)
                        {
                            breakNodes.Add(orderNode);
                            orderNodesList.Add(new List<int>());
                            orderNodesList[orderNodesList.Count - 1].Add(orderNode);
                        }
                        else
                        {
                            orderNodesList[orderNodesList.Count - 1].Add(orderNode);
                        }
                    }
                }

                foreach (var list in orderNodesList)
                {
                    // Without removing break nodes, each segment would also pull in the element on
                    // the far side of its break node.
                    var nodesTemp = list.Where(node => !breakNodes.Contains(node));
                    // Intersecting with the caller's ids keeps only input elements, dropping other
                    // elements that touch the same nodes.
                    var newElements = model.GetElementsByNodes(nodesTemp).Intersect(elementIds).ToArray();
                    if (newElements.Length == 0)
                    {
                        continue;
                    }

                    result.Add(newElements);
                }
            }
            return result;
        }

        /// <summary>
        /// Collects the straight run through elemId: from the element's first node it repeatedly
        /// takes a matching element at the current end node and moves to that element's far node,
        /// then does the same from the second node. Example: collinear A-B, B-C and C-D seeded with
        /// B-C find A-B one way and C-D the other, giving {B-C, A-B, C-D}. A walk stops when no
        /// element matches or an element already in the run comes back, which ends rings.
        /// </summary>
        private static IEnumerable<int> GetLineByElement(IModel model, int elemId, HashSet<int> elements, double angleTolerance)
        {
            var result = new HashSet<int>();
            result.Add(elemId);

            //путь1 к одному узлу
            var elem = model.Elements.GetById(elemId);
            var beginNode = elem.Nodes[0];
            int tmpElemId;
            while (true)
            {
                tmpElemId = GetLineElemByFirstNodeAndDirection(model, elem, beginNode.Id, elements, angleTolerance);
                if (tmpElemId == 0)
                {
                    break;
                }

                elem = model.Elements.GetById(tmpElemId);
                // The walk moves to whichever node of the new element is not the one it arrived
                // through.
                beginNode = beginNode.Id == elem.Nodes[0].Id ? elem.Nodes[1] : elem.Nodes[0];

                if (result.Contains(tmpElemId))
                {
                    break;
                }

                result.Add(tmpElemId);
            }

            // другой узел
            elem = model.Elements.GetById(elemId);
            // The second walk restarts from the seed element and its second node, so the two walks
            // run in opposite directions.
            var endNode = elem.Nodes[1];
            while (true)
            {
                tmpElemId = GetLineElemByFirstNodeAndDirection(model, elem, endNode.Id, elements, angleTolerance);
                if (tmpElemId == 0)
                {
                    break;
                }

                elem = model.Elements.GetById(tmpElemId);
                endNode = endNode.Id == elem.Nodes[0].Id ? elem.Nodes[1] : elem.Nodes[0];
                if (result.Contains(tmpElemId))
                {
                    break;
                }

                result.Add(tmpElemId);
            }

            return result;
        }

        /// <summary>
        /// Returns the id of the first line element at nodeId that is in elements, points the same
        /// way as elem within angleTolerance and does not join the same two nodes as elem, or 0
        /// when none does.
        /// </summary>
        private static int GetLineElemByFirstNodeAndDirection(IModel model, IElement elem, int nodeId, HashSet<int> elements, double angleTolerance)
        {
            double[] elemDirection = CalculateDirection(elem);
            var possibleElems = model.Elements.GetEntities(model.GetElementsByTopology(DaltedorElementTopology.Line, model.ElementsInNode[nodeId]));

            foreach (var element in possibleElems)
            {
                if (!elements.Contains(element.Id))
                {
                    continue;
                }

                var isCorrectDirection = Vector.IsSameDirections(CalculateDirection(element), elemDirection, angleTolerance);
                if (!isCorrectDirection)
                {
                    continue;
                }

                // Matching the node pair in either order excludes elem itself and any other
                // element over the same two nodes.
                var isSameNodes =
                    (element.Nodes[0].Id == elem.Nodes[0].Id && element.Nodes[1].Id == elem.Nodes[1].Id) ||
                    (element.Nodes[1].Id == elem.Nodes[0].Id && element.Nodes[0].Id == elem.Nodes[1].Id);
                if (isSameNodes)
                {
                    continue;
                }

                return element.Id;
            }

            return 0;
        }

        /// <summary>
        /// Returns the normalized difference of elem's first and second nodes, with the sign chosen
        /// so that the first component not near zero (by 1e-10) is positive. This makes the result
        /// independent of node order: nodes (0,0,0) and (2,0,0) give (-2,0,0), the module becomes
        /// -2 and the direction is (1,0,0); the reverse order gives (2,0,0)/2, the same (1,0,0).
        /// </summary>
        private static double[] CalculateDirection(IElement elem)
        {
            double[] direction = {Convert.ToDouble(elem.Nodes[0].X - elem.Nodes[1].X),
                      Convert.ToDouble(elem.Nodes[0].Y - elem.Nodes[1].Y),
                      Convert.ToDouble(elem.Nodes[0].Z - elem.Nodes[1].Z) };
            double module = Math.Sqrt(direction[0] * direction[0] + direction[1] * direction[1] + direction[2] * direction[2]);

            double power = 1.0;

            if (SystemTypesExtensions.IsNotZero(direction[0], 1e-10))
            {
                if (direction[0] < 0)
                    module = -module;
            }
            else if (SystemTypesExtensions.IsNotZero(direction[1], 1e-10))
            {
                if (direction[1] < 0)
                    module = -module;

            }
            else
            {
                // With x and y both near zero, the z component decides the sign.
                if (direction[2] < 0)
                    module = -module;
            }

            direction[0] /= module;
            direction[1] /= module;
            direction[2] /= module;

            return direction;
        }

        /// <summary>
        /// Returns neighbours of inputIds through shared elements, leaving out the inputs and any
        /// id not in entitiesFilter. For elements it takes elements touching the inputs' corner
        /// nodes; for nodes it takes the nodes of elements touching the inputs. The filter is
        /// tested against the returned ids, so it must hold ids of the kind being returned, as the
        /// border-path methods do by passing a set of corner node ids.
        /// </summary>
        public static IEnumerable<int> GetOnlyConnectedEntities(IModel model, IEnumerable<int> inputIds, MeshType meshType, HashSet<int> entitiesFilter)
        {

            var ids = new HashSet<int>(inputIds);

            return meshType == MeshType.Element ? model.GetElementsByNodes(model.GetCornerNodesByElements(ids)).Where(id => !ids.Contains(id) && entitiesFilter.Contains(id)) : model.GetNodesByElements(model.GetElementsByNodes(ids)).Where(id => !ids.Contains(id) && entitiesFilter.Contains(id));



        }

        /// <summary>
        /// Free-edge neighbours of the input nodes from GetAttachedEntitiesOnFreeEdge, without the
        /// inputs themselves.
        /// </summary>
        public static IEnumerable<int> GetOnlyConnectedNodesOnFreeEdge(IModel model, IEnumerable<int> inputIds, HashSet<int> elementsFilter)
        {
            var ids = new HashSet<int>(inputIds);
            return GetAttachedEntitiesOnFreeEdge(model, ids, elementsFilter).Where(id => !ids.Contains(id));
        }

        /// <summary>
        /// As GetOnlyConnectedNodesOnFreeEdge, but through GetAttachedEntitiesOnFreeEdge2, where
        /// any filtered element along an edge counts.
        /// </summary>
        public static IEnumerable<int> GetOnlyConnectedNodesOnFreeEdge2(IModel model, IEnumerable<int> inputIds, HashSet<int> elementsFilter)
        {
            var ids = new HashSet<int>(inputIds);
            return GetAttachedEntitiesOnFreeEdge2(model, ids, elementsFilter).Where(id => !ids.Contains(id));
        }

        /// <summary>
        /// Passes every element id of the model as the filter.
        /// </summary>
        public static IEnumerable<int> GetOnlyConnectedEntitiesFromModel(IModel model, IEnumerable<int> inputIds, MeshType meshType)
        {
            var allModelElements = new HashSet<int>(model.Elements.GetIds());
            return GetOnlyConnectedEntities(model, inputIds, meshType, allModelElements);
        }

        /// <summary>
        /// Collects nodes on free edges of non-line elements, judged against the whole model: an
        /// edge is free when its two corner nodes share exactly one element anywhere in the model.
        /// Corner nodes are paired cyclically, the last with the first, and only the first free
        /// edge found on each element adds its two nodes. Example: a lone quad 1-2-3-4 contributes
        /// 1 and 2 only.
        /// </summary>
        public static IEnumerable<int> GetFreeEdgeNodesByFullModel(IModel model, IEnumerable<int> elementIds)
        {
            var edgeNodes = new List<int>();

            var inputElements = model.Elements.GetEntities(elementIds);
            foreach (var element in inputElements)
            {
                var cornerNodes = element.GetCornerNodes();
                if (element.DaltedorTopology != DaltedorElementTopology.Line)
                {
                    for (var i = 0; i < cornerNodes.Length; i++)
                    {
                        var currentNodeId = cornerNodes[i].Id;
                        var nextNodeId = i != cornerNodes.Length - 1 ? cornerNodes[i + 1].Id : cornerNodes[0].Id;
                        HashSet<int> elementsInNode1 = new HashSet<int>(model.ElementsInNode[currentNodeId]);
                        List<int> elementsInNode2 = model.ElementsInNode[nextNodeId];
                        var commonElements = elementsInNode2.Where(elementId => elementsInNode1.Contains(elementId)).ToArray();

                        if (commonElements.Length == 1)
                        {
                            edgeNodes.Add(currentNodeId);
                            edgeNodes.Add(nextNodeId);
                            break;
                        }
                    }
                }
            }

            return edgeNodes.Distinct();
        }

        /// <summary>
        /// Returns nodes on the boundary of the selection elementIds. A single element returns all
        /// its corner nodes. For line elements, corner nodes used by one selected element are open
        /// ends and are kept; for plane elements, each cyclic edge whose two nodes share exactly
        /// one selected plane element adds both nodes; other topologies add nothing. Example: quads
        /// 1-2-5-4 and 2-3-6-5 report all six nodes, since 2 and 5 also lie on outer edges, while
        /// the shared edge 2-5 is not counted.
        /// </summary>
        public static IEnumerable<int> GetFreeEdgeNodesBySelection(IModel model, IEnumerable<int> elementIds)
        {
            var edgeNodes = new List<int>();

            var inputElementIds = new HashSet<int>(elementIds);
            var inputElements = model.Elements.GetEntities(inputElementIds);


            if (inputElements.Count == 1)
            {
                return inputElements[0].GetCornerNodesIds();
            }

            foreach (var element in inputElements)
            {
                if (element.DaltedorTopology == DaltedorElementTopology.Line)
                {
                    // A node shared by two selected line elements is interior to the chain and is
                    // not kept.
                    var openNodes = element.GetCornerNodesIds().Where(cornerNode => model.ElementsInNode[cornerNode].Count(inputElementIds.Contains) == 1);
                    edgeNodes.AddRange(openNodes);
                }
                else if (element.DaltedorTopology == DaltedorElementTopology.Plane)
                {
                    var cornerNodes = element.GetCornerNodes();

                    for (var i = 0; i < cornerNodes.Length; i++)
                    {
                        int[] arr1 = model.ElementsInNode[cornerNodes[i].Id].Where(inputElementIds.Contains).ToArray();
                        int[] arr2 = (i != cornerNodes.Length - 1) ? model.ElementsInNode[cornerNodes[i + 1].Id].Where(inputElementIds.Contains).ToArray() : model.ElementsInNode[cornerNodes[0].Id].Where(inputElementIds.Contains).ToArray();
                        // Only plane elements count as sharing the edge, so a selected line
                        // element lying along it does not stop the edge from being free.
                        var commonArray = model.GetElementsByTopology(DaltedorElementTopology.Plane, SharedResources.Extention.IntersectWith(arr1, arr2));

                        if (commonArray.Count() == 1)
                        {
                            edgeNodes.Add(cornerNodes[i].Id);
                            edgeNodes.Add((i != cornerNodes.Length - 1) ? cornerNodes[i + 1].Id : cornerNodes[0].Id);
                        }
                    }
                }
            }

            return edgeNodes.Distinct().ToArray();

        }

        /// <summary>
        /// Returns the outer boundary nodes of the selection. Free-edge nodes are split into loops
        /// by an outline flood fill, and a single loop is the result. With several, each later
        /// loop's bounding box is compared with the first loop's box, and the last one that
        /// strictly encloses it on at least two axes is chosen; otherwise the first loop stays.
        /// Example: if the first loop is a hole spanning 2..3 in x and y and another loop spans
        /// 0..10, the 0..10 loop is taken.
        /// </summary>
        public static IEnumerable<int> GetOutlineFreeEdges(IModel model, IEnumerable<int> elementIds,
            bool orderedNodes = false)
        {
            var input = new HashSet<int>(elementIds);
            var edgeNodes = GetFreeEdgeNodesBySelection(model, input);
            // A single selected element returns its corner nodes straight away, before grouping
            // and without ordering, even when orderedNodes is true.
            if (input.Count == 1) return edgeNodes;

            List<int[]> groups = RecognitionMethods.GetConnectedNodesGroups(model, edgeNodes, input, true);
            if (groups.Count == 0)
                return new int[0];
            if (groups.Count == 1) return groups[0];

            double[] curMin, curMax;
            model.GetSelectionMinMax(groups[0], out curMin, out curMax);

            var outline = groups[0];
            for (var i = 1; i < groups.Count; i++)
            {
                double[] tempMin, tempMax;
                model.GetSelectionMinMax(groups[i], out tempMin, out tempMax);
                var biggerByX = curMin[0] > tempMin[0] && curMax[0] < tempMax[0];
                var biggerByY = curMin[1] > tempMin[1] && curMax[1] < tempMax[1];
                var biggerByZ = curMin[2] > tempMin[2] && curMax[2] < tempMax[2];
                // Enclosing means strictly wider at both ends on two of the three axes, so a flat
                // selection can qualify through its two in-plane axes alone.
                if (biggerByX && biggerByY || (biggerByX && biggerByZ) || (biggerByY && biggerByZ))
                {
                    outline = groups[i];
                }
            }

            // Ordering is applied to the chosen loop only, after selection.
            if (orderedNodes)
            {
                outline = model.GetOrderedNodes(outline, input).ToArray();
            }
            return outline;
        }

        /// <summary>
        /// Returns hole boundaries of the selection as ordered node lists: free-edge nodes not on
        /// the outline are split into loops by an outline flood fill. When any loop exists, the
        /// first is returned; a later loop is added only when its bounding box lies strictly inside
        /// the first loop's box on at least two axes. An empty list comes back when every free-edge
        /// node is on the outline.
        /// </summary>
        public static List<int[]> GetInlineFreeEdges(IModel model, IEnumerable<int> elementIds)
        {
            var input = new HashSet<int>(elementIds);
            var edgeNodes = GetFreeEdgeNodesBySelection(model, input);
            var freeNodes = edgeNodes.ToArray();


            var outline = GetOutlineFreeEdges(model, input, false);
            var nodesWithoutOutline = freeNodes.Except(outline);

            var groups = GetConnectedNodesGroups(model, nodesWithoutOutline, input, true);
            if (groups.Count == 0)
                return new List<int[]>();


            double[] curMin, curMax;
            model.GetSelectionMinMax(groups[0], out curMin, out curMax);
            // The first loop is ordered and kept unconditionally, and its box stays the reference
            // for every later comparison.
            var inlines = new List<int[]> { model.GetOrderedNodes(groups[0], input).ToArray() };

            for (var i = 1; i < groups.Count; i++)
            {
                double[] tempMin, tempMax;
                model.GetSelectionMinMax(groups[i], out tempMin, out tempMax);
                var biggerByX = curMin[0] < tempMin[0] && curMax[0] > tempMax[0];
                var biggerByY = curMin[1] < tempMin[1] && curMax[1] > tempMax[1];
                var biggerByZ = curMin[2] < tempMin[2] && curMax[2] > tempMax[2];
                if (biggerByX && biggerByY || (biggerByX && biggerByZ) || (biggerByY && biggerByZ))
                {
                    inlines.Add(model.GetOrderedNodes(groups[i], input).ToArray());
                }
            }

            return inlines;
        }

        /// <summary>
        /// Returns the arithmetic mean of the normals of the plane elements in elementIds, not
        /// rescaled to unit length. Example: normals (0,0,1) and (1,0,0) average to (0.5,0,0.5),
        /// about 0.707 long. With no plane elements the zero vector comes back.
        /// </summary>
        public static double[] GetAverageNormal(IModel model, IEnumerable<int> elementIds)
        {
            var result = new double[3];
            // Plane elements are cast to FemFaceElement, so a plane element of another class makes
            // Cast throw InvalidCastException.
            var elements = model.Elements.GetEntities(elementIds)
                .Where(elem => elem.DaltedorTopology == DaltedorElementTopology.Plane).Cast<FemFaceElement>().ToArray();

            if (elements.Length == 0) return result;

            foreach (var element in elements)
            {
                var normal = element.GetNormal();
                result[0] += normal[0];
                result[1] += normal[1];
                result[2] += normal[2];
            }

            result[0] /= elements.Length;
            result[1] /= elements.Length;
            result[2] /= elements.Length;

            // Normals that cancel, such as (0,0,1) and (0,0,-1), give a zero mean, and the first
            // element's normal is returned instead.
            if (Vector.Length(result).IsZero())
            {
                return elements.FirstOrDefault()?.GetNormal();
            }

            return result;
        }

        /// <summary>
        /// Returns the point halfway along the curve set by orderedPoints by averaging neighbouring
        /// points pairwise until one remains, the repeated-midpoint construction of a Bezier curve
        /// at parameter 0.5. Example: (0,0,0), (2,2,0), (4,0,0) give (1,1,0) and (3,1,0), then
        /// (2,1,0). Fewer than two points return the first point, or the default value for an empty
        /// list.
        /// </summary>
        public static Location GetMidpointOfSpline(List<Location> orderedPoints)
        {
            var newSpline = new List<Location>();
            var vectors = new List<Location>(orderedPoints);
            if (orderedPoints.Count < 2) return orderedPoints.FirstOrDefault();

            // newSpline starts empty, so the loop runs at least once; each pass shortens the list
            // by one, so n points take n-1 passes.
            while (newSpline.Count != 1 || newSpline.Count == 0)
            {
                newSpline.Clear();
                for (int i = 0; i < vectors.Count - 1; i++)
                {
                    var first = vectors[i];
                    var second = vectors[i + 1];
                    var midpoint = (first + second) / 2.0;
                    newSpline.Add(midpoint);
                }
                vectors = newSpline.CloneList();
            }

            return vectors[0];
        }

        /// <summary>
        /// Returns the id of the node in nodeIdsToMeasure closest to nodeId, or 0 when the start
        /// node cannot be resolved or no candidate is given.
        /// </summary>
        public static int GetClosestNodeId(IModel model, int nodeId, List<int> nodeIdsToMeasure)
        {
            return GetClosestNode(model.Nodes.GetById(nodeId), model.Nodes.GetEntities(nodeIdsToMeasure))?.Id ?? 0;
        }

        /// <summary>
        /// Linear scan by straight-line distance; the strict comparison keeps the first of equally
        /// close nodes, and a null node or empty list gives null.
        /// </summary>
        public static INode GetClosestNode(INode node, List<INode> nodeIdsToMeasure)
        {
            if (node == null) return null;
            INode closestNode = null;

            double maxDistance = double.MaxValue;
            foreach (var nodeIdToMeasure in nodeIdsToMeasure)
            {
                var currentDistance = Vector.Length(node.Xyz, nodeIdToMeasure.Xyz);
                if (currentDistance < maxDistance)
                {
                    maxDistance = currentDistance;
                    closestNode = nodeIdToMeasure;
                }
            }
            return closestNode;
        }

        /// <summary>
        /// Get closest path as line,  distance more than direct connection will be filtered out.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="nodeidFrom"></param>
        /// <param name="nodeIdTo"></param>
        /// <param name="elementIds"></param>
        /// <returns></returns>
        public static int[] GetClosestBorderPath(IModel model, int nodeidFrom, int nodeIdTo, int[] elementIds)
        {
            // Walks greedily from nodeidFrom toward nodeIdTo over corner nodes of elementIds. Each
            // step keeps nodes attached to the path that are neighbours of the last path node on a
            // shared element and whose ProjectPointOnLine projection onto the start-end line lies
            // closer to the end than the start does, then picks the one nearest that line. The end
            // node is taken as soon as it is a neighbour. The walk stops when no node can be
            // added, so the path may not reach the end; exceptions are logged and give an empty
            // array.
            try
            {
                var cornerNodesHashSet = model.GetCornerNodesByElementsHashSet(elementIds);

                var startNode = model.Nodes.GetById(nodeidFrom);
                var endNode = model.Nodes.GetById(nodeIdTo);


                var distBetweenStartAndTargetNode = Vector.Length(startNode.Xyz, endNode.Xyz);

                var idsInPath = new List<int>();
                idsInPath.Add(startNode.Id);
                while (true)
                {
                    var beforeGroupAdd = idsInPath.Count;
                    // Candidates come from the whole path, limited to corner nodes of the given
                    // elements; GetOnlyConnectedEntities already leaves out nodes in the path.
                    var attachedNodesToGroup = new HashSet<int>(GetOnlyConnectedEntities(model, idsInPath, MeshType.Node, cornerNodesHashSet));
                    if (attachedNodesToGroup.Count == 0)
                    {
                        break;
                    }

                    var allowedNextNodes = new HashSet<int>();
                    var lastNodeInGroup = idsInPath.LastOrDefault();
                    foreach (var attachedNode in attachedNodesToGroup)
                    {
                        var elems = model.Elements.GetEntities(model.ElementsInNode[attachedNode].Intersect(model.ElementsInNode[lastNodeInGroup]));
                        // Only nodes that some shared element reports as a neighbour of the last
                        // path node can be the next step.
                        if (elems.Any(elem => elem.AreNodesNeighbours(lastNodeInGroup, attachedNode)) == false)
                        {
                            continue;
                        }

                        var attachedNodeById = model.Nodes.GetById(attachedNode);
                        if (attachedNodeById == null)
                        {
                            continue;
                        }
                        if (attachedNodeById.Id == endNode.Id)
                        {
                            // Once the end node is found to be a neighbour, it replaces every
                            // other candidate.
                            allowedNextNodes = new HashSet<int>(attachedNode.GetArray());
                            break;
                        }

                        var defaultPoint = ProjectPointOnLine(attachedNodeById.Xyz, startNode.Xyz, endNode.Xyz);
                        var projectedPointDistance = Vector.Length(defaultPoint, endNode.Xyz);
                        // Example: with start and end 10 apart, a node whose projection is 10 or
                        // more from the end is rejected; the filtered and straightest variants use
                        // > and still accept exactly 10.
                        if (projectedPointDistance >= distBetweenStartAndTargetNode)
                        {
                            continue;
                        }

                        allowedNextNodes.Add(attachedNode);
                    }

                    var closestNodeId = 0;
                    var maxAngle = 361.0;

                    if (allowedNextNodes.Contains(endNode.Id))
                    {
                        idsInPath.Add(endNode.Id);
                        break;
                    }

                    var nodes = model.Nodes.GetEntities(allowedNextNodes);
                    // Candidates are ranked by perpendicular distance to the start-end line,
                    // compared with IsEqual, so several can tie.
                    var lines = nodes.Select(node => PointToLineDistance(startNode.Location, endNode.Location, node.Location)).ToList();
                    var minDist = lines.Any() ? lines.Min() : 0;
                    var closestNodes = new List<INode>();
                    for (int i = 0; i < lines.Count; i++)
                    {
                        var dist = lines[i];

                        if (dist.IsEqual(minDist))
                        {
                            closestNodes.Add(nodes[i]);
                        }
                    }

                    if (closestNodes.Any(node => node.Id == endNode.Id))
                    {
                        idsInPath.Add(endNode.Id);
                        break;
                    }

                    var item = closestNodes.FirstOrDefault();
                    // On a tie the choice is remade over every allowed node, not only the tied
                    // ones, by the projection nearest the end; the first such node in list order
                    // wins.
                    if (closestNodes.Count != 1)
                    {
                        var projectedPointsList = nodes.Select(node => ProjectPointOnLine(node.Xyz, startNode.Xyz, endNode.Xyz)).ToList();
                        var pointLengths = projectedPointsList.Select(projectedPoint => Vector.Length(projectedPoint, endNode.Xyz)).ToList();
                        minDist = pointLengths.Any() ? pointLengths.Min() : 0;
                        closestNodes = new List<INode>();
                        for (int i = 0; i < pointLengths.Count; i++)
                        {
                            var dist = pointLengths[i];

                            if (dist.IsEqual(minDist))
                            {
                                closestNodes.Add(nodes[i]);
                            }
                        }

                        if (closestNodes.Count > 0)
                        {
                            item = closestNodes[0];
                        }
                    }

                    if (item != null)
                    {
                        idsInPath.Add(item.Id);
                    }

                    // A pass that adds nothing, including one with no allowed candidates, ends the
                    // walk.
                    if (idsInPath.Count == beforeGroupAdd)
                    {
                        break;
                    }

                }
                return idsInPath.ToArray();
            }
            catch (Exception e)
            {
                Logger.Log(e);
                return new int[0];
            }
        }

        /// <summary>
        /// Same walk as GetClosestBorderPath, except that nodes in nodesToExclude cannot be stepped
        /// on and a node whose projection is exactly as far from the end as the start is still
        /// accepted. The start and end ids are removed from nodesToExclude first, so the caller's
        /// set is changed by this call.
        /// </summary>
        public static int[] GetClosestBorderPathWithFilter(IModel model, int nodeidFrom, int nodeIdTo, int[] elementIds,
            HashSet<int> nodesToExclude)
        {
            try
            {
                if (nodesToExclude.Contains(nodeIdTo))
                {
                    nodesToExclude.Remove(nodeIdTo);
                }

                if (nodesToExclude.Contains(nodeidFrom))
                {
                    nodesToExclude.Remove(nodeidFrom);
                }

                var cornerNodesHashSet =
                    model.GetCornerNodesByElementsHashSet(elementIds).Where(x => !nodesToExclude.Contains(x)).ToHashSet();

                var startNode = model.Nodes.GetById(nodeidFrom);
                var endNode = model.Nodes.GetById(nodeIdTo);


                var distBetweenStartAndTargetNode = Vector.Length(startNode.Xyz, endNode.Xyz);

                var idsInPath = new List<int>();
                idsInPath.Add(startNode.Id);
                while (true)
                {
                    var beforeGroupAdd = idsInPath.Count;
                    var attachedNodesToGroup =
                        new HashSet<int>(GetOnlyConnectedEntities(model, idsInPath, MeshType.Node, cornerNodesHashSet));
                    if (attachedNodesToGroup.Count == 0)
                    {
                        break;
                    }

                    var allowedNextNodes = new HashSet<int>();
                    var lastNodeInGroup = idsInPath.LastOrDefault();
                    foreach (var attachedNode in attachedNodesToGroup)
                    {
                        var elems = model.Elements.GetEntities(model.ElementsInNode[attachedNode]
                            .Intersect(model.ElementsInNode[lastNodeInGroup]));
                        if (elems.Any(elem => elem.AreNodesNeighbours(lastNodeInGroup, attachedNode)) == false)
                        {
                            continue;
                        }

                        var attachedNodeById = model.Nodes.GetById(attachedNode);
                        if (attachedNodeById == null)
                        {
                            continue;
                        }

                        if (attachedNodeById.Id == endNode.Id)
                        {
                            allowedNextNodes = new HashSet<int>(attachedNode.GetArray());
                            break;
                        }

                        var defaultPoint = ProjectPointOnLine(attachedNodeById.Xyz, startNode.Xyz, endNode.Xyz);
                        var projectedPointDistance = Vector.Length(defaultPoint, endNode.Xyz);
                        if (projectedPointDistance > distBetweenStartAndTargetNode)
                        {
                            continue;
                        }

                        allowedNextNodes.Add(attachedNode);
                    }

                    var closestNodeId = 0;
                    var maxAngle = 361.0;

                    if (allowedNextNodes.Contains(endNode.Id))
                    {
                        idsInPath.Add(endNode.Id);
                        break;
                    }

                    var nodes = model.Nodes.GetEntities(allowedNextNodes);
                    var lines = nodes.Select(node => PointToLineDistance(startNode.Location, endNode.Location, node.Location)).ToList();
                    var minDist = lines.Any() ? lines.Min() : 0;
                    var closestNodes = new List<INode>();
                    for (int i = 0; i < lines.Count; i++)
                    {
                        var dist = lines[i];

                        if (dist.IsEqual(minDist))
                        {
                            closestNodes.Add(nodes[i]);
                        }
                    }


                    if (closestNodes.Any(node => node.Id == endNode.Id))
                    {
                        idsInPath.Add(endNode.Id);
                        break;
                    }

                    var item = closestNodes.FirstOrDefault();
                    if (closestNodes.Count != 1)
                    {
                        var projectedPointsList = nodes
                            .Select(node => ProjectPointOnLine(node.Xyz, startNode.Xyz, endNode.Xyz)).ToList();
                        var pointLengths = projectedPointsList.Select(projectedPoint => Vector.Length(projectedPoint, endNode.Xyz)).ToList();
                        minDist = pointLengths.Any() ? pointLengths.Min() : 0;
                        closestNodes = new List<INode>();
                        for (int i = 0; i < pointLengths.Count; i++)
                        {
                            var dist = pointLengths[i];

                            if (dist.IsEqual(minDist))
                            {
                                closestNodes.Add(nodes[i]);
                            }
                        }

                        if (closestNodes.Count > 0)
                        {
                            item = closestNodes[0];
                        }
                    }

                    if (item != null)
                    {
                        idsInPath.Add(item.Id);
                    }

                    if (idsInPath.Count == beforeGroupAdd)
                    {
                        break;
                    }

                }
                return idsInPath.ToArray();
            }
            catch (Exception e)
            {
                Logger.Log(e);
                return new int[0];
            }
        }

        /// <summary>
        /// Same walk as GetClosestBorderPath with the &gt; projection test, plus a rule that keeps
        /// the path moving away from the start: candidates must be at least as far from the start
        /// as the last path node. If no candidate passes that rule, the choice falls back to every
        /// allowed node, ranked by projection nearest the end.
        /// </summary>
        public static int[] GetClosestBorderPathStraightest(IModel model, int nodeidFrom, int nodeIdTo,
            int[] elementIds)
        {
            try
            {
                var cornerNodesHashSet = model.GetCornerNodesByElementsHashSet(elementIds);

                var startNode = model.Nodes.GetById(nodeidFrom);
                var endNode = model.Nodes.GetById(nodeIdTo);

                var vectorFromStartToEnd = Vector.GetVectorOfTwoPoints(startNode.Xyz, endNode.Xyz);
                Vector.NormalizeVector(ref vectorFromStartToEnd);

                var distBetweenStartAndTargetNode = Vector.Length(startNode.Xyz, endNode.Xyz);

                var idsInPath = new List<int>();
                idsInPath.Add(startNode.Id);
                while (true)
                {
                    var beforeGroupAdd = idsInPath.Count;
                    var attachedNodesToGroup = new HashSet<int>(GetOnlyConnectedEntities(model, idsInPath, MeshType.Node, cornerNodesHashSet));
                    if (attachedNodesToGroup.Count == 0)
                    {
                        break;
                    }

                    var allowedNextNodes = new HashSet<int>();
                    var lastNodeInGroup = idsInPath.LastOrDefault();
                    foreach (var attachedNode in attachedNodesToGroup)
                    {
                        var elems = model.Elements.GetEntities(model.ElementsInNode[attachedNode].Intersect(model.ElementsInNode[lastNodeInGroup]));
                        if (elems.Any(elem => elem.AreNodesNeighbours(lastNodeInGroup, attachedNode)) == false)
                        {
                            continue;
                        }

                        var attachedNodeById = model.Nodes.GetById(attachedNode);
                        if (attachedNodeById == null)
                        {
                            continue;
                        }
                        if (attachedNodeById.Id == endNode.Id)
                        {
                            allowedNextNodes = new HashSet<int>(attachedNode.GetArray());
                            break;
                        }

                        var defaultPoint = ProjectPointOnLine(attachedNodeById.Xyz, startNode.Xyz, endNode.Xyz);
                        var projectedPointDistance = Vector.Length(defaultPoint, endNode.Xyz);
                        if (projectedPointDistance > distBetweenStartAndTargetNode)
                        {
                            continue;
                        }

                        allowedNextNodes.Add(attachedNode);
                    }

                    var closestNodeId = 0;
                    var maxAngle = 361.0;

                    if (allowedNextNodes.Contains(endNode.Id))
                    {
                        idsInPath.Add(endNode.Id);
                        break;
                    }

                    var nodes = model.Nodes.GetEntities(allowedNextNodes);


                    //get next most far from start node
                    var lastNodeId = idsInPath.LastOrDefault();
                    double currentDistanceToFirst = 0.0;
                    if (lastNodeId != 0)
                    {
                        currentDistanceToFirst = Vector.Length(model.Nodes.GetById(lastNodeId).Xyz, startNode.Xyz);
                    }
                    // Example: if the last path node is 4 from the start, a candidate 3.5 from it
                    // is set aside and one 4.5 away is kept.
                    var nodesWithDistanceFromStart = nodes.Select(node => (node, Vector.Length(node.Xyz, startNode.Xyz))).Where(entry => entry.Item2 >= currentDistanceToFirst).ToList();


                    var lines = nodesWithDistanceFromStart.Select(node => PointToLineDistance(startNode.Location, endNode.Location, node.node.Location)).ToList();

                    var minDist = lines.Any() ? lines.Min() : 0;
                    var closestNodes = new List<INode>();
                    for (int i = 0; i < lines.Count; i++)
                    {
                        var dist = lines[i];

                        if (dist.IsEqual(minDist))
                        {
                            closestNodes.Add(nodesWithDistanceFromStart[i].node);
                        }
                    }

                    // The fallback list is filled only after line distances were measured, so
                    // closestNodes stays empty and selection goes through the projection step
                    // below.
                    if (nodesWithDistanceFromStart.Count == 0)
                    {
                        foreach (var node in nodes)
                        {
                            nodesWithDistanceFromStart.Add((node, 0));
                        }
                    }

                    if (closestNodes.Any(node => node.Id == endNode.Id))
                    {
                        idsInPath.Add(endNode.Id);
                        break;
                    }

                    var item = closestNodes.FirstOrDefault();
                    if (closestNodes.Count != 1)
                    {
                        var projectedPointsList = nodesWithDistanceFromStart
                            .Select(node => ProjectPointOnLine(node.Item1.Xyz, startNode.Xyz, endNode.Xyz)).ToList();
                        var pointLengths = projectedPointsList.Select(projectedPoint => Vector.Length(projectedPoint, endNode.Xyz)).ToList();
                        minDist = pointLengths.Any() ? pointLengths.Min() : 0;
                        closestNodes = new List<INode>();
                        for (int i = 0; i < pointLengths.Count; i++)
                        {
                            var dist = pointLengths[i];

                            if (dist.IsEqual(minDist))
                            {
                                closestNodes.Add(nodesWithDistanceFromStart[i].Item1);
                            }
                        }

                        if (closestNodes.Count > 0)
                        {
                            item = closestNodes[0];
                        }
                    }

                    if (item != null)
                    {
                        idsInPath.Add(item.Id);
                    }

                    if (idsInPath.Count == beforeGroupAdd)
                    {
                        break;
                    }

                }
                return idsInPath.ToArray();
            }
            catch (Exception e)
            {
                Logger.Log(e);
                return new int[0];
            }
        }

        public static double PointToLineDistance(INode a, INode b, INode p)
        {
            return PointToLineDistance(a.Location, b.Location, p.Location);
        }

        public static double PointToLineDistance(double[] a, double[] b, double[] p)
        {
            return PointToLineDistance(new Location(a), new Location(b), new Location(p));
        }

        /// <summary>
        /// Computes |b-p| times |b-a| times the sine of the angle between them, divided by |b-a|,
        /// which is the perpendicular distance from p to the unbounded line through a and b.
        /// Example: a=(0,0,0), b=(10,0,0), p=(5,3,0) give sqrt(34) times 3/sqrt(34), which is 3. It
        /// returns 0 when IsValue rejects the angle or when a and b coincide.
        /// </summary>
        public static double PointToLineDistance(ILocation a, ILocation b, ILocation p)
        {
            var angle = Vector.AngleBetweenVectorsInRadians(new[] { b.X - p.X, b.Y - p.Y, b.Z - p.Z },
                new[] { b.X - a.X, b.Y - a.Y, b.Z - a.Z });
            if (!angle.IsValue()) return 0;
            var pretendLine =
                Math.Sqrt(Math.Pow(b.X - p.X, 2) + Math.Pow(b.Y - p.Y, 2) + Math.Pow(b.Z - p.Z, 2)) *
                Math.Sqrt(Math.Pow(b.X - a.X, 2) + Math.Pow(b.Y - a.Y, 2) + Math.Pow(b.Z - a.Z, 2)) * Math.Sin(angle);
            var abLine = Math.Sqrt(Math.Pow(b.X - a.X, 2) + Math.Pow(b.Y - a.Y, 2) + Math.Pow(b.Z - a.Z, 2));
            if (abLine.IsZero()) return 0;
            return pretendLine / abLine;

        }

        /// <summary>
        /// Returns point moved by its perpendicular distance to the line through linePointStart and
        /// linePointEnd, along the normalized result of
        /// vectorStartEnd.GetRejection(vectorStartPoint). The line ends are swapped first so that
        /// linePoint1 is the one nearer the point. Example: for line (0,0,0)-(10,0,0) and point
        /// (4,3,0) the nearer end is the start (5 against about 6.7), the unit vector from the
        /// point toward it is (-0.8,-0.6,0) and the offset length is 3.
        /// </summary>
        public static double[] ProjectPointOnLine(double[] point, double[] linePointStart, double[] linePointEnd)
        {
            var linePoint1 = new Location(linePointStart);
            var linePoint2 = new Location(linePointEnd);
            var cPoint = new Location(point);

            var startPointToProjectedPointLength = Vector.Length(linePointStart, point);
            var endPointToProjectedPointLength = Vector.Length(linePointEnd, point);
            if (startPointToProjectedPointLength > endPointToProjectedPointLength)
            {
                linePoint1 = new Location(linePointEnd);
                linePoint2 = new Location(linePointStart);
            }

            var vectorStartEnd = new Vector((linePoint1 - linePoint2).Xyz);
            vectorStartEnd.NormalizeVector();


            var vectorStartPoint = new Vector((linePoint1 - cPoint).Xyz);
            vectorStartPoint.NormalizeVector();

            // A point lying on the nearer line end normalizes to a zero vector and is returned
            // unchanged.
            if (vectorStartPoint.LengthProp.IsZero()) return point;

            var tempDistance = PointToLineDistance(linePoint1, linePoint2, cPoint);

            var normalizedRejectVector = vectorStartEnd.GetRejection(vectorStartPoint);
            normalizedRejectVector.NormalizeVector();

            // When the rejection vanishes, the point moves along its direction to the nearer end
            // instead; for a point on the line tempDistance is 0, so the point comes back
            // unchanged.
            if (normalizedRejectVector.LengthProp.IsZero())
            {
                return ((new Vector(point)) + vectorStartPoint * tempDistance).Xyz;
            }

            return ((new Vector(point)) + normalizedRejectVector * tempDistance).Xyz;
        }

        /// <summary>
        /// Sums Length over the ids and rounds to three decimals, so 1.2345 plus 2.0001 gives
        /// 3.235. Any id that cannot be resolved to a line element makes the whole result 0.
        /// </summary>
        public static double CalculateLineElementsLength(IModel model, List<int> elements)
        {
            double length = 0;
            foreach (var elementId in elements)
            {
                var element = model.Elements.GetById(elementId) as ILineElement;
                if (element == null)
                    return 0;
                length += element.Length;
            }
            return Math.Round(length, 3);
        }

        /// <summary>
        /// Returns the intersection point of segments p-p2 and q-q2, or null. Parallel and
        /// collinear segments give null. Both parameters must lie in 0..1 with the ends included,
        /// so segments that only touch at an endpoint still intersect. Example: p=(0,0,0),
        /// p2=(2,0,0), q=(1,-1,0), q2=(1,1,0) give both parameters 0.5 and the point (1,0,0).
        /// </summary>
        public static ILocation GetLineSegementsIntersection(Vector p, Vector p2, Vector q, Vector q2, bool considerCollinearOverlapAsIntersect = false)
        {
            var r = p2 - p;
            var s = q2 - q;
            var rxs = Vector.GetCrossProduct3D(r.Xyz, s.Xyz);
            var qpxr = Vector.GetCrossProduct3D((q - p).Xyz, r.Xyz);

            // If r x s = 0 and (q - p) x r = 0, then the two lines are collinear.
            if (rxs.IsZero() && qpxr.IsZero())
            {
                // 1. If either  0 ≤ (q - p) * r ≤ r * r or 0 ≤ (p - q) * s ≤ * s
                // then the two lines are overlapping,
                if (considerCollinearOverlapAsIntersect)
                    if ((0 <= Vector.GetDotProduct3D((q - p).Xyz, r.Xyz) && Vector.GetDotProduct3D((q - p).Xyz, r.Xyz) <= Vector.GetDotProduct3D(r.Xyz, r.Xyz))
                        || (0 <= Vector.GetDotProduct3D((q - p).Xyz, s.Xyz) && Vector.GetDotProduct3D((q - p).Xyz, s.Xyz) <= Vector.GetDotProduct3D(s.Xyz, s.Xyz)))

                    {
                        return null;
                    }

                // 2. If neither 0 ≤ (q - p) * r = r * r nor 0 ≤ (p - q) * s ≤ s * s
                // then the two lines are collinear but disjoint.
                // No need to implement this expression, as it follows from the expression above.

                return null;
            }
            else if (rxs.IsZero() && !qpxr.IsZero())
            {
                // 3. If r x s = 0 and (q - p) x r != 0, then the two lines are parallel and non-intersecting.
                return null;
            }

            // t = (q - p) x s / (r x s)
            var temp = Vector.GetCrossProduct3D((q - p).Xyz, s.Xyz) / rxs;
            // Rounding to six decimals lets a crossing at an endpoint that computes as 1.0000001
            // still pass the 0..1 test.
            temp = temp.Round(6);

            // u = (q - p) x r / (r x s)
            var u = Vector.GetCrossProduct3D((q - p).Xyz, r.Xyz) / rxs;
            u = u.Round(6);

            if (!(rxs.IsZero()) && (0 <= temp && temp <= 1) && (0 <= u && u <= 1))
            {
                Location q1 = new Location((p + temp * r).Xyz);
                return q1;
            }

            return null;
        }

        /// <summary>
        /// Same computation as the Vector overload, on Location operands.
        /// </summary>
        public static ILocation GetLineSegementsIntersection(Location p, Location p2, Location q, Location q2, bool considerCollinearOverlapAsIntersect = false)
        {
            var r = p2 - p;
            var s = q2 - q;
            var rxs = Vector.GetCrossProduct3D(r.Xyz, s.Xyz);
            var qpxr = Vector.GetCrossProduct3D((q - p).Xyz, r.Xyz);

            // If r x s = 0 and (q - p) x r = 0, then the two lines are collinear.
            if (rxs.IsZero() && qpxr.IsZero())
            {
                // 1. If either  0 ≤ (q - p) * r ≤ r * r or 0 ≤ (p - q) * s ≤ * s
                // then the two lines are overlapping,
                if (considerCollinearOverlapAsIntersect)
                    if ((0 <= Vector.GetDotProduct3D((q - p).Xyz, r.Xyz) && Vector.GetDotProduct3D((q - p).Xyz, r.Xyz) <= Vector.GetDotProduct3D(r.Xyz, r.Xyz))
                        || (0 <= Vector.GetDotProduct3D((q - p).Xyz, s.Xyz) && Vector.GetDotProduct3D((q - p).Xyz, s.Xyz) <= Vector.GetDotProduct3D(s.Xyz, s.Xyz)))

                    {
                        return null;
                    }

                // 2. If neither 0 ≤ (q - p) * r = r * r nor 0 ≤ (p - q) * s ≤ s * s
                // then the two lines are collinear but disjoint.
                // No need to implement this expression, as it follows from the expression above.

                return null;
            }
            else if (rxs.IsZero() && !qpxr.IsZero())
            {
                // 3. If r x s = 0 and (q - p) x r != 0, then the two lines are parallel and non-intersecting.
                return null;
            }

            // t = (q - p) x s / (r x s)
            var temp = Vector.GetCrossProduct3D((q - p).Xyz, s.Xyz) / rxs;
            temp = temp.Round(6);

            // u = (q - p) x r / (r x s)
            var u = Vector.GetCrossProduct3D((q - p).Xyz, r.Xyz) / rxs;
            u = u.Round(6);

            if (!(rxs.IsZero()) && (0 <= temp && temp <= 1) && (0 <= u && u <= 1))
            {
                var q1 = new Location((p + temp * r).Xyz);
                return q1;
            }

            return null;
        }

        /// <summary>
        /// Returns ids of plane elements with at least one free edge in the whole model, meaning an
        /// edge whose two nodes share exactly one element of any topology. Nodes are paired
        /// cyclically from element.Nodes, the last with the first, and each element is listed once
        /// because its scan stops at the first free edge.
        /// </summary>
        public static IEnumerable<int> GetElementsFreeEdge(IModel model)
        {
            var result = new List<int>();
            foreach (var element in model.Elements)
            {
                List<INode> cornerNodes = element.Nodes;
                if (element.DaltedorTopology != DaltedorElementTopology.Plane)
                {
                    continue;
                }
                for (int i = 0; i < cornerNodes.Count; i++)
                {
                    List<int> elementsInNode1 = model.ElementsInNode[cornerNodes[i].Id];
                    List<int> elementsInNode2 = (i != cornerNodes.Count - 1) ? model.ElementsInNode[cornerNodes[i + 1].Id] : model.ElementsInNode[cornerNodes[0].Id];
                    var commonElements = elementsInNode1.Intersect(elementsInNode2).ToArray();
                    if (commonElements.Length == 1)
                    {
                        result.Add(element.Id);
                        break;
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Resolves ids to nodes, skipping ids the model cannot resolve, then picks the extreme
        /// one.
        /// </summary>
        public static INode GetExtremeNode(IModel model, IEnumerable<int> nodeIds)
        {
            return GetExtremeNode(nodeIds.Select(id => model.Nodes.GetById(id)).Where(i => i != null));
        }

        /// <summary>
        /// Picks the node with the largest X, breaking ties by largest Y and then largest Z;
        /// GroupBy compares coordinates by exact equality. Example: (5,1,0), (5,3,0) and (4,9,9)
        /// give (5,3,0). An empty sequence makes First throw InvalidOperationException.
        /// </summary>
        public static INode GetExtremeNode(IEnumerable<INode> nodes)
        {
            return nodes.GroupBy(n => n.X).OrderByDescending(g => g.Key).First().
                GroupBy(n => n.Y).OrderByDescending(g => g.Key).First().
                GroupBy(n => n.Z).OrderByDescending(g => g.Key).First().First();
        }
    }
}
