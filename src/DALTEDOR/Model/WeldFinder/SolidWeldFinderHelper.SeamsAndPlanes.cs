/*
 * Splits weld nodes into seam groups and face elements into planar groups.
 * GetConnectedNodesGroupsFreeFaceV2 floods the source nodes into groups linked through free faces
 * of the filtered face elements. It then finds corner nodes where a group bends more than the
 * angle limit, regroups the remaining nodes by calling itself, and attaches the corners back to
 * the new groups. GetElementsByPlanesV3 buckets wrapped elements by rounded normal, then keeps
 * merging buckets that share face nodes and meet at a shallow angle. The two methods share no
 * state.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using DALTEDOR.Model.Recognition;
using SharedResources;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using FModel = ModelInterface.IModel;

namespace DALTEDOR.Model.WeldFinder
{
    static public partial class SolidWeldFinderHelper
    {
        /// <summary>
        /// Returns node groups, each an array of source node ids. Two source nodes join a group
        /// only through a free face of an element in elementsFilter that holds at least two source
        /// nodes. The allWeldNodes set is used only when corners are re-attached after a split.
        /// </summary>
        public static List<int[]> GetConnectedNodesGroupsFreeFaceV2(FModel model, IEnumerable<int> sourceNodes,
            HashSet<int> allWeldNodes, HashSet<int> elementsFilter, double angleBetweenElementsInOneWeld) {
            var sourceNodesSet = new HashSet<int>(sourceNodes);
            List<int[]> nodeGroupsList = new List<int[]>();
            // Holds source nodes already placed in a group. The outer loop ends once every source
            // node is in here.
            HashSet<int> checkedNodes = new HashSet<int>();

            while (!checkedNodes.Count.Equals(sourceNodesSet.Count)) {
                // FirstOrDefault yields 0 when no unchecked node is left, so the test below ends
                // the loop then, and also on any non-positive id.
                int referneceNodeId = sourceNodesSet.FirstOrDefault(nodeId => checkedNodes.Contains(nodeId) == false);
                if (referneceNodeId <= 0) break;

                var referenceNode = model.Nodes.GetById(referneceNodeId);

                // Breaking here drops every source node not yet grouped instead of skipping just
                // this one.
                if (referenceNode == null) break;

                var nodeList = new List<int> { referneceNodeId };

                // nodeList is the whole growing group and nodeGroup is only the nodes added in the
                // last pass. currentCount starts at 0, so the inner loop runs at least once and
                // marks the reference node checked.
                int currentCount = 0;
                var nodeGroup = new List<int>();
                nodeGroup.AddRange(nodeList);
                while (!currentCount.Equals(nodeList.Count)) {
                    currentCount = nodeList.Count;

                    // Neighbours of the latest nodes are limited to source nodes that are
                    // unchecked and are not the start node, so each node lands in at most one
                    // group.
                    var connectedNodes = RecognitionMethods.GetAttachedEntities(model, nodeGroup, MeshType.Node)
                        .Where(nodeId => sourceNodesSet.Contains(nodeId) &&
                                         !checkedNodes.Contains(nodeId) &&
                                        nodeId != referneceNodeId).ToArray();

                    var elements = model.Elements
                        .GetEntities(model.GetElementsByNodes(connectedNodes).Where(elementsFilter.Contains))
                        .OfType<IFaceElement>();

                    var elementsOutOfGroupIds = new HashSet<int>();

                    // A neighbour is kept only if some free face holds it together with at least
                    // one node already in the group and at least two source nodes overall. Nodes
                    // that touch only through interior faces therefore do not join.
                    foreach (var element in elements) {
                        for (int i = 0; i < element.FaceCount; i++) {
                            int faceNumber = i + 1;
                            if (element.FreeFace(faceNumber, model.ElementsInNode).Equals(false)) continue;
                            int[] nodeIds = element.FaceNodes(faceNumber).Select(n => n.Id).ToArray();


                            var connectedWeldNodeIds = nodeIds.Where(sourceNodesSet.Contains).ToArray();

                            if (connectedWeldNodeIds.Length < 2) continue;

                            if (!connectedWeldNodeIds.Any(nodeList.Contains)) continue;
                             elementsOutOfGroupIds.UnionWith(connectedWeldNodeIds);
                        }
                    }

                    connectedNodes = connectedNodes.Where(elementsOutOfGroupIds.Contains).ToArray();

                    // The nodes accepted in this pass become the next frontier. The loop stops
                    // when a pass adds nothing.
                    nodeGroup.Clear();
                    foreach (var id in connectedNodes) {
                        checkedNodes.Add(id);
                    }
                    checkedNodes.Add(referneceNodeId);

                    nodeGroup.AddRange(connectedNodes);
                    nodeList.AddRange(connectedNodes);
                }
                nodeGroupsList.Add(nodeList.ToArray());
            }

            var resultGroupsList = new List<int[]>();

            foreach (var group in nodeGroupsList) {
                // allCorners collects the group nodes whose free-face neighbours do not line up,
                // i.e. where the seam turns.
                var allCorners = new HashSet<int>();
                var nodesIncludedInAllCorners = new HashSet<int>();
                for (var i = 0; i < group.Length; i++) {
                    var nodeInGroup = model.Nodes.GetById(group[i]);
                    nodesIncludedInAllCorners.Add(nodeInGroup.Id);
                    var faceElements = model.Elements.GetEntities(model.ElementsInNode[nodeInGroup.Id]
                            .Where(elementsFilter.Contains))
                        .OfType<IFaceElement>().ToArray();
                    // nodeSegmentsList gathers the other source nodes that share a free face with
                    // this node. These are its seam neighbours.
                    List<int> nodeSegmentsList = new List<int>();
                    foreach (var element in faceElements) {
                        for (int j = 0; j < element.FaceCount; j++) {
                            if (element.FreeFace(j + 1, model.ElementsInNode).Equals(false)) continue;

                            var faceNodesList = element.FaceNodes(j + 1);

                            var faceNodesIds = faceNodesList.Select(n => n.Id).Where(id => sourceNodesSet.Contains(id))
                                .ToArray();

                            if (!faceNodesIds.Contains(group[i])) continue;

                            var nodesInFaceOfSourceGroup = faceNodesIds.Where(id => !(group[i] == id)).ToArray();
                            nodeSegmentsList.AddRange(nodesInFaceOfSourceGroup);
                            nodesIncludedInAllCorners.UnionWith(nodesInFaceOfSourceGroup);
                        }
                    }
                    nodeSegmentsList = nodeSegmentsList.Distinct().ToList();
                    // Nodes with fewer than two distinct neighbours are seam ends and are never
                    // treated as corners.
                    if (nodeSegmentsList.Count < 2) continue;

                    // Starts above any possible angle and keeps the smallest folded angle over all
                    // neighbour pairs. A node is a corner only if no pair of its neighbours is
                    // close to a straight line through it.
                    var maxAngelInCorner = 361.0;
                    for (var j = 0; j < nodeSegmentsList.Count - 1; j++) {
                        var segmentNode1 = model.Nodes.GetById(nodeSegmentsList[j]);
                        for (var k = j + 1; k < nodeSegmentsList.Count; k++) {
                            var segmentNode2 = model.Nodes.GetById(nodeSegmentsList[k]);
                            var angle = Vector.AngleByThreePointsInDegrees(segmentNode1.Xyz, segmentNode2.Xyz,
                                nodeInGroup.Xyz);
                            // Folds the angle into 0..90, so both straight and reversed lines give
                            // a small value. For example, 170 gives 10, 100 gives 80 and 90 stays
                            // 90.
                            if (angle >= 90) angle = 180 - angle;
                            if (angle < maxAngelInCorner) maxAngelInCorner = angle;
                        }
                    }

                    if (maxAngelInCorner > angleBetweenElementsInOneWeld) {
                        allCorners.Add(nodeInGroup.Id);
                    }
                }

                if (allCorners.Any()) {
                    // Corners are members of the group, so the recursive call always gets a
                    // strictly smaller node set, which bounds the recursion. Corners and
                    // neighbours are recomputed on that smaller set.
                    var groupNodWithoutCorners = group.Where(id => !allCorners.Contains(id)).ToArray();
                    var newGroups = GetConnectedNodesGroupsFreeFaceV2(model, groupNodWithoutCorners, allWeldNodes,
                        elementsFilter, angleBetweenElementsInOneWeld);
                    // Records how many results existed before the split, so the code can tell
                    // whether the split produced any group.
                    var resultCountBeforeSplit = resultGroupsList.Count;
                    foreach (var groupArray in newGroups) {

                        if (groupArray.Any().Equals(false)) continue;

                        var newGroup = new List<int>(groupArray);
                        
                        var elements = model.Elements
                            .GetEntities(model.GetElementsByNodes(groupArray).Where(elementsFilter.Contains))
                            .OfType<IFaceElement>();
                        
                        // For a lone node, each corner on the free faces of its elements is added.
                        // When such an element has more than two weld nodes, a corner is added
                        // only if no other weld node lies closer to the lone node than it does.
                        if (groupArray.Length < 2) {
                            var onlyNodeId = groupArray[0];
                            
                            foreach (var faceElement in elements) {
                                var intersectNodes = faceElement.GetAllFreeFaceNodeIds(model.ElementsInNode)
                                    .Where(allCorners.Contains).ToArray();

                                if (intersectNodes.Any().Equals(false)) continue;
                                var weldIntersectNodes = faceElement.GetAllFreeFaceNodeIds(model.ElementsInNode)
                                    .Where(allWeldNodes.Contains).ToArray();
                                
                                foreach (var intersectNode in intersectNodes) {
                                    if (weldIntersectNodes.Length > 2) {
                                        var distIntersectNodeToSource = Common.Vector.Length(
                                            model.Nodes.GetById(intersectNode).Xyz, 
                                            model.Nodes.GetById(onlyNodeId).Xyz);

                                        bool nodeNotCorner = false;
                                        foreach (var id in weldIntersectNodes) {
                                            if (id == intersectNode || id == onlyNodeId) continue;
                                            var dist = Common.Vector.Length(model.Nodes.GetById(onlyNodeId).Xyz,
                                                model.Nodes.GetById(id).Xyz);
                                            if (distIntersectNodeToSource < dist) continue;
                                            nodeNotCorner = true;
                                        }

                                        if (nodeNotCorner) continue;
                                    }
                                    newGroup.Add(intersectNode);
                                }
                            }
                            resultGroupsList.Add(newGroup.ToArray());
                        }
                        else {
                            // newNodes holds the group nodes on each free face together with their
                            // attached nodes that lie on the same face and are in the group or are
                            // corners.
                            var newNodes = new List<int>();
                            foreach (var faceElement in elements) {
                                for (int j = 0; j < faceElement.FaceCount; j++) {
                                    if (faceElement.FreeFace(j + 1, model.ElementsInNode).Equals(false)) continue;

                                    var intersectNodes = faceElement.FaceNodeIds(j + 1).Intersect(newGroup).ToArray();
                                    if (intersectNodes.Length < 1) continue;
                                    var jointNodes = RecognitionMethods
                                        .GetAttachedEntities(model, intersectNodes, MeshType.Node)
                                        .Intersect(faceElement.FaceNodeIds(j + 1)
                                            .Intersect(newGroup.Union(allCorners)));
                                    newNodes.AddRange(jointNodes);
                                }
                            }
                            newNodes = newNodes.Distinct().ToList();

                            // Starts with the group's own ids, so a corner is added at most once
                            // and a group node is never re-added as a corner.
                            var checkedCornerIds = new HashSet<int>(newGroup);
                            foreach (var faceElement in elements) {
                                for (int j = 0; j < faceElement.FaceCount; j++) {
                                    if (faceElement.FreeFace(j + 1, model.ElementsInNode).Equals(false)) continue;

                                    var jointCorners = faceElement.FaceNodeIds(j + 1).Where(allCorners.Contains)
                                        .ToArray();
                                    if (jointCorners.Any().Equals(false)) continue;
                                    var twoWeldNewNodes = faceElement.FaceNodeIds(j + 1).Intersect(newNodes)
                                        .ToArray();
                                    if (twoWeldNewNodes.Length < 2) continue;

                                    // Adds the newNodes lying on a free face that also holds a
                                    // corner. Their first two entries then define the seam
                                    // direction for the corner test.
                                    newGroup.AddRange(twoWeldNewNodes);

                                    var p0 = model.Nodes.GetById(twoWeldNewNodes[0]);
                                    var p1 = model.Nodes.GetById(twoWeldNewNodes[1]);

                                    foreach (var cornerID in jointCorners) {
                                        if (checkedCornerIds.Contains(cornerID)) continue;
                                        var corner = model.Nodes.GetById(cornerID);
                                        // The angle is measured with p0 as the third point,
                                        // between the corner and p1, and folded into 0..90. A
                                        // corner is added only when it lies within the angle limit
                                        // of the p0 to p1 line.
                                        var angel = Vector.AngleByThreePointsInDegrees(corner.Xyz, p1.Xyz, p0.Xyz);
                                        if (angel >= 90) angel = 180 - angel;

                                        if (angel > angleBetweenElementsInOneWeld) continue;
                                        newGroup.Add(corner.Id);
                                        checkedCornerIds.Add(corner.Id);
                                    }

                                }
                            }
                            resultGroupsList.Add(newGroup.Distinct().ToArray());
                        }
                    }

                    // Fallback for when the split added nothing, for instance when every node was
                    // a corner and the recursive call got an empty set. Each free face whose weld
                    // nodes are exactly two corners becomes a two-node group.
                    if (resultGroupsList.Count == resultCountBeforeSplit) {
                        var appropriateElements = model.Elements
                            .GetEntities(model.GetElementsByNodes(allCorners).Where(elementsFilter.Contains))
                            .OfType<IFaceElement>();

                        foreach (var element in appropriateElements) {
                            for (var i = 0; i < element.FaceCount; i++) {
                                if (element.FreeFace(i + 1, model.ElementsInNode).Equals(false)) continue;
                                var nodesIdInFace = element.FaceNodes(i + 1).Select(n => n.Id);
                                var weldNodes = nodesIdInFace.Where(allWeldNodes.Contains).Intersect(allCorners)
                                    .ToArray();
                                if (weldNodes.Length != 2) continue;
                                // Faces carrying more than two weld nodes are skipped even when
                                // exactly two of them are corners.
                                if (nodesIdInFace.Count(allWeldNodes.Contains) > 2) continue;
                                resultGroupsList.Add(weldNodes);
                            }
                        }
                    }
                }
                else {
                    // A group without corners is returned as found.
                    resultGroupsList.Add(group);
                }
            }
            return resultGroupsList;
        }

        /// <summary>
        /// Returns lists of elements where each list is one merged plane. Two buckets merge when
        /// their nearest boundary normals differ by less than minInclinationAngle after folding
        /// into 0..90.
        /// </summary>
        private static List<List<SolidWeldElementWrapper>> GetElementsByPlanesV3(
            List<SolidWeldElementWrapper> inputElements, double minInclinationAngle) {

            // Elements are keyed by their normal after Round(1), so elements whose rounded normals
            // form equal Location keys start in one bucket.
            Dictionary<ILocation, List<SolidWeldElementWrapper>> dict = new Dictionary<ILocation, List<SolidWeldElementWrapper>>();
            foreach (var element in inputElements) {
                var loc = new Location(element.GetNormal().Round(1));
                if (dict.ContainsKey(loc)) {
                    dict[loc].Add(element);
                } else {
                    dict.Add(loc, new List<SolidWeldElementWrapper>{element});
                }
            }
            var planeElements = dict.Select(pair => pair.Value).ToList();

            // Each pass merges into the first bucket that has mergeable neighbours and then
            // rescans from the start, because removals shift the indices. It stops after a full
            // pass with no merge.
            while (true) {
                var planeMergeFlag = false;
                for (var elem1 = 0; elem1 < planeElements.Count; elem1++) {
                    var currentPlane = planeElements[elem1];
                    var smoothPlanesToCurrentPlane = new HashSet<int>();
                    for (var elem2 = elem1 + 1; elem2 < planeElements.Count; elem2++) {
                        var planesToCheck = planeElements[elem2];

                        // Shared face nodes show that two buckets touch. Buckets with none in
                        // common are never merged, however close their normals are.
                        var connectedNodes = currentPlane
                            .SelectMany(p => p.GetFaceNodesIds())
                            .Intersect(planesToCheck.SelectMany(p => p.GetFaceNodesIds()))
                            .ToArray();

                        if (connectedNodes.Any().Equals(false)) continue;

                        var ownEdgeElements = currentPlane
                            .Where(p => p.GetFaceNodesIds().Intersect(connectedNodes).Any()).ToArray();

                        var planeElementsFaceWithPlane = planesToCheck
                            .Where(p => p.GetFaceNodesIds().Intersect(connectedNodes).Any())
                            .ToArray();

                        // Keeps the smallest folded angle among the boundary element pairs. For
                        // example, normals (0,0,1) and (0,0,-1) give 180, which folds to 0, so
                        // opposite-facing buckets merge.
                        double maxAngle = 361.0;

                        foreach (var element1 in ownEdgeElements) {
                            var normal1 = element1.GetNormal();

                            foreach (var element2 in planeElementsFaceWithPlane) {
                                var normal2 = element2.GetNormal();
                                var angle = Vector.AngleBetweenVectorsInDegrees(normal1, normal2);
                                if (angle > 90.0) angle = 180.0 - angle;
                                if (angle < maxAngle) maxAngle = angle;
                            }
                        }

                        if (maxAngle >= minInclinationAngle) continue;

                        smoothPlanesToCurrentPlane.Add(elem2);
                        planeMergeFlag = true;
                    }

                    // Elements of every mergeable later bucket are appended to the current bucket
                    // before any removal, while the indices are still valid.
                    var planesToMerge = new List<int>();
                    foreach (var plane in smoothPlanesToCurrentPlane) {
                        var currentPlanes = planeElements[elem1];
                        var checkedPlanes = planeElements[plane];
                        currentPlanes.AddRange(checkedPlanes);
                        planesToMerge.Add(plane);
                    }
                    planesToMerge = planesToMerge.Distinct().ToList();
                    planesToMerge.Sort();

                    // Indices are removed from highest to lowest so that earlier removals do not
                    // shift the indices still waiting to be removed.
                    for (var index = planesToMerge.Count - 1; index >= 0; index--) {
                        planeElements.RemoveAt(planesToMerge[index]);
                    }

                    // Restarts the scan after a merge, since the enlarged bucket may now touch
                    // buckets it was already compared with.
                    if (smoothPlanesToCurrentPlane.Any()) break;
                }

                if (planeMergeFlag.Equals(false)) break;
            }

            return planeElements;
        }
    }
}
