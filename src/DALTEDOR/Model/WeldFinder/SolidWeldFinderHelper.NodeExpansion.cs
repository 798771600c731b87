/*
 * Grows a set of solid-mesh nodes outward from one weld line toward an unconnected node, then
 * trims the result to a final selection of elements and nodes. A reference plane is built through
 * the first two nodes of the first weld and a point offset from the first node by the plane
 * normal. Each pass takes the face elements touching the current frontier, picks in each the face
 * nearest that plane, and proposes that face's closest nodes. Proposed nodes must pass geometric
 * filters before joining allNodes, and rejected ones are remembered so they are never proposed
 * again. The caller's allNodes, elementsIncluded and elementsExcluded sets are changed in place,
 * and elementsIncluded is fully replaced at the end.
 */
using Common;
using ModelInterface;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Recognition;
using SharedResources;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Xml.Linq;
using ModelInterface.Elements;

namespace DALTEDOR.Model.WeldFinder
{
    public static partial class SolidWeldFinderHelper
    {
        /// <summary>
        /// Requires mergedTupple[0].Item1 to have at least two node ids, since p1 and p2 come from
        /// the first two. The two "include"/"exclude" sets are outputs. allNodes is both the seed
        /// and the result.
        /// </summary>
        private static void GetAllNodesExpandedByOnePart(IModel model, HashSet<int> solidElementsSet, HashSet<int> weldNodes, List<Tuple<IWeld, SolidWeldElementWrapper[]>> mergedTupple, double[] planeNormal, INode notConnectedNode, HashSet<int> allNodes, HashSet<int> elementsExcluded, double maxPartsCenterDistance, HashSet<int> elementsIncluded)
        {
            // adding a perpendicular vector to the one part
            var p1 = model.Nodes.GetById(mergedTupple[0].Item1.NodeIDs[0]).Xyz;
            var p2 = model.Nodes.GetById(mergedTupple[0].Item1.NodeIDs[1]).Xyz;
            // p3 lies one plane-normal step from p1. The reference plane through p1, p2 and p3
            // therefore contains both the weld line and the planeNormal direction.
            var p3 = (new Location(p1) + new Location(planeNormal) * -1).Xyz;
            var projectedPoint = RecognitionMethods.ProjectPointOnLine(notConnectedNode.Xyz, p1, p2);
            // The offset from notConnectedNode to its projection on the p1-p2 line is
            // perpendicular to that line. Its dot product with (node - p1) is therefore non-zero
            // whenever the node is off the line, and its sign shows which way the vector points.
            var vectorPerpendicular = new Location(Vector.GetVectorOfTwoPoints(notConnectedNode.Xyz, projectedPoint));
            var vectorParallelToThePart = (notConnectedNode.Location - new Location(p1)).Xyz;
            Vector.NormalizeVector(ref vectorParallelToThePart);
            var dotParallel = Vector.GetDotProduct3D(vectorPerpendicular.Xyz, vectorParallelToThePart);
            if (dotParallel < 0)
            {
                // it should look toward the positive direction along the part
                vectorPerpendicular *= -1;
            }
            // Half the node-to-line distance. A node 8 units from the weld line gives 4, which
            // later caps how far an accepted node may sit off the reference plane.
            var maxDistanceFromCenter = Vector.Length(vectorPerpendicular.Xyz) / 2;
            // Largest distance from the weld nodes' centroid to any weld node, kept rounded. It
            // bounds how far along the line a candidate may lie. With no weld nodes it stays
            // double.MinValue and every candidate fails that bound.
            var maxPartsCruveDiameter = double.MinValue;
            var nodesList = model.Nodes.GetEntities(mergedTupple[0].Item1.NodeIDs);
            var center = model.GetNodesAverageCoordinate(mergedTupple[0].Item1.NodeIDs);
            foreach (var node in nodesList)
            {
                var distance = Vector.Length(node.Xyz, center);
                if (distance > maxPartsCruveDiameter)
                {
                    maxPartsCruveDiameter = distance.Round();
                }
            }
            // Ten passes at most, but only once the neighbour distance has changed or
            // maxPartsCenterDistance is a real limit. See the break test below.
            var loopMaxCounter = 10;
            var loopCounter = 0;
            // Allowed distance of candidates from the plane or line. It starts at twice
            // maxPartsCenterDistance, for example 3 gives 6, and shrinks when the expansion
            // reaches a weld node.
            var maxNeighborDistance = maxPartsCenterDistance * 2;
            // Node ids, not element ids, that failed a filter. They are subtracted from each
            // pass's proposals so a rejected node is never re-tested.
            var notFinalElements = new HashSet<int>();
            // Search frontier. It receives every node of each chosen face, while allNodes only
            // receives nodes that pass the filters.
            var cloneAllNodes = new HashSet<int>(allNodes);
            var firstRun = true;
            while (true)
            {
                // If maxPartsCenterDistance equals float.MaxValue and maxNeighborDistance is still
                // twice it, the ten-pass cap is ignored. Only the no-growth and face-orientation
                // exits below then end the loop.
                if (loopCounter >= loopMaxCounter &&
                    (maxPartsCenterDistance.IsNotEqual(float.MaxValue, 10e-11) ||
                    maxNeighborDistance.IsNotEqual(maxPartsCenterDistance * 2, 10e-11)))
                {
                    break;
                }
                loopCounter++;
                // Only elements in solidElementsSet that are IFaceElement and share a node with
                // the frontier are examined. Each pass re-examines all of them, including elements
                // handled earlier.
                var faceElements = model.Elements.GetEntities(model.GetElementsByNodes(cloneAllNodes).Where(solidElementsSet.Contains)).OfType<IFaceElement>();
                // Size before this pass. If it is unchanged at the end, no proposal survived and
                // the loop stops.
                var initialCollectionCount = allNodes.Count;
                var checkModelLimitation = false;
                var addedNodes = new List<int>();
                foreach (var faceElement in faceElements)
                {
                    var faceIndex = -1;
                    var minDistance = double.MaxValue;
                    var isFace = false;
                    var checkEdge = true;
                    // Looks for a non-weld node, within the curve radius along the line, whose
                    // offset from the plane points within 5 degrees of vectorPerpendicular. Nodes
                    // lying on the plane are ignored.
                    foreach (var node in faceElement.Nodes)
                    {
                        var projectedPoint2 = Vector.ProjectPointOnSurface(p1, p2, p3, node.Xyz);
                        if (weldNodes.Contains(node.Id))
                        {
                            continue;
                        }
                        var projectedPoint1 = RecognitionMethods.ProjectPointOnLine(projectedPoint2, p1, p2);
                        var distanceFromCenter = Vector.Length(projectedPoint1, center).Round();
                        if (distanceFromCenter > maxPartsCruveDiameter)
                        {
                            continue;
                        }
                        var vectorNodeProject = Vector.GetVectorOfTwoPoints(projectedPoint2, node.Xyz);
                        if (Vector.Length(vectorNodeProject).IsZero(10e-11))
                        {
                            continue;
                        }
                        // At least one off-plane node was examined. From here a missing match
                        // excludes the element.
                        checkEdge = false;
                        Vector.NormalizeVector(ref vectorNodeProject);
                        var angleBetweenTwoVectors = Vector.AngleBetweenVectorsInDegrees(vectorNodeProject, vectorPerpendicular.Xyz);
                        if (angleBetweenTwoVectors <= 5)
                        {
                            isFace = true;
                            break;
                        }
                    }
                    // Elements whose examined nodes all sit on the plane, are weld nodes, or lie
                    // outside the curve radius keep checkEdge true. Such elements are not excluded
                    // here.
                    if (!isFace && !checkEdge)
                    {
                        elementsExcluded.Add(faceElement.Id);
                        continue;
                    }
                    // Rounded distance from the element's closest node to the reference plane.
                    var minDistEdge = double.MaxValue;
                    foreach (var node in faceElement.Nodes)
                    {
                        var uu = (Vector.GetPointToSurfaceDistance(p1, p2, p3, node.Xyz)).Round();
                        if (uu < minDistEdge)
                        {
                            minDistEdge = uu;
                        }
                    }
                    // Elements too far from the plane are skipped without being marked excluded,
                    // so a later pass may still accept them after the frontier grows.
                    if (minDistEdge >= maxNeighborDistance)
                    {
                        continue;
                    }
                    var minDistance2 = double.MaxValue;
                    // FaceNodes and NormalToFace are 1-based, hence fIndex = index + 1.
                    for (var index = 0; index < faceElement.FaceCount; index++)
                    {
                        var fIndex = index + 1;
                        var faceNodes = faceElement.FaceNodes(fIndex);
                        var faceNormal = faceElement.NormalToFace(fIndex);
                        var maxFaceAngle = Vector.AngleBetweenVectorsInDegrees(faceNormal, planeNormal).Round(3);
                        // A face within 5 degrees of facing against the plane normal ends
                        // expansion after this pass, through the checkModelLimitation exit.
                        if (maxFaceAngle >= 175)
                        {
                            checkModelLimitation = true;
                        }
                        var faceCenterLoc = model.GetNodesAverageCoordinate(faceNodes.Select(n => n.Id));
                        var projectedOnTheSurface = Vector.ProjectPointOnSurface(p1, p2, p3, faceCenterLoc);
                        var extendedVector = (new Location(faceCenterLoc) - new Location(projectedOnTheSurface)).Xyz;
                        // extendedVector is the face centroid's offset perpendicular to the
                        // reference plane. Faces whose offset lies within 90 degrees of
                        // planeNormal are skipped.
                        var angleExtendedFromPlaneNormal = Vector.AngleBetweenVectorsInDegrees(extendedVector, planeNormal).Round();
                        if (angleExtendedFromPlaneNormal < 90)
                        {
                            continue;
                        }
                        var maxDistance = Vector.Length(extendedVector).Round();
                        // Only faces whose centroid is nearer the plane than the last chosen face
                        // can be chosen.
                        if (maxDistance >= minDistance2)
                        {
                            continue;
                        }
                        foreach (var node in faceNodes)
                        {
                            var distance = (Vector.GetPointToSurfaceDistance(p1, p2, p3, node.Xyz)).Round();
                            // minDistEdge is the element-wide minimum, so only nodes at that
                            // minimum qualify. Ties are allowed. If faces with centroid offsets 3
                            // then 2 both hold a closest node, the second face wins.
                            if (distance <= minDistance && distance <= minDistEdge)
                            {
                                minDistance = distance;
                                minDistance2 = maxDistance;
                                faceIndex = fIndex;
                            }
                        }
                    }
                    // No face qualified, so the element is excluded.
                    if (faceIndex == -1)
                    {
                        elementsExcluded.Add(faceElement.Id);
                        continue;
                    }
                    elementsIncluded.Add(faceElement.Id);
                    var matchedNodes = new List<int>();
                    var driedNodes = faceElement.FaceNodes(faceIndex);
                    var altAddMin = double.MaxValue;
                    foreach (var node in driedNodes)
                    {
                        var dist = (Vector.GetPointToSurfaceDistance(p1, p2, p3, node.Xyz)).Round();
                        if (altAddMin > dist)
                        {
                            altAddMin = dist;
                        }
                        // Only the chosen face's nodes at the minimum plane distance are proposed.
                        // The rest of the face's nodes widen the frontier only.
                        if (dist.IsEqual(minDistance, 10e-11))
                        {
                            matchedNodes.Add(node.Id);
                        }
                    }
                    cloneAllNodes.UnionWith(driedNodes.Select(n => n.Id));
                    addedNodes.AddRange(matchedNodes);
                }
                // Proposals already accepted or previously rejected are dropped. An empty list
                // means the expansion has converged.
                addedNodes = (addedNodes.Distinct().Except(allNodes).Except(notFinalElements)).ToList();
                if (addedNodes.Count == 0)
                {
                    break;
                }
                // Reaching a weld node that lies off the weld line within maxPartsCenterDistance
                // tightens maxNeighborDistance to that node's distance. With several such nodes,
                // the last one processed sets the value.
                foreach (var addedNode in addedNodes)
                {
                    if (weldNodes.Contains(addedNode))
                    {
                        var nodeAdded = model.Nodes.GetById(addedNode);
                        // first we have to project the node to the line1
                        var weldNodePL = RecognitionMethods.ProjectPointOnLine(nodeAdded.Xyz, p1, p2);
                        var weldNodePLDistance = (Vector.Length(weldNodePL, nodeAdded.Xyz)).Round();
                        if (weldNodePLDistance.IsNotZero(10e-11) && weldNodePLDistance <= maxPartsCenterDistance)
                        {
                            maxNeighborDistance = weldNodePLDistance;
                        }
                    }
                }
                // Box around the nodes accepted before this pass. New nodes must fall inside it.
                var boundaryBoxAdded = model.GetSelectionBoundaryBoxCoordinates(allNodes);
                // When the box reports it is not a full box, the points min + planeNormal and min
                // - planeNormal are added to widen it.
                if (!boundaryBoxAdded.IsBoxCoordinate)
                {
                    var minValModulus = boundaryBoxAdded.Min.CloneArray();
                    var moduleedVector = new Location(minValModulus) + new Location(planeNormal);
                    boundaryBoxAdded.AddLocation(moduleedVector.Xyz);
                    var moduleedVector1 = new Location(minValModulus) - new Location(planeNormal);
                    boundaryBoxAdded.AddLocation(moduleedVector1.Xyz);
                }
                // Each filter below sends the node to notFinalElements. Only a node that passes
                // every filter and has a non-negative dot product with vectorPerpendicular joins
                // allNodes.
                foreach (var addedNode in addedNodes)
                {
                    var initialNode = model.Nodes.GetById(addedNode).Xyz.Round();
                    var initialPoint = Vector.ProjectPointOnSurface(p1, p2, p3, initialNode);
                    var initialOrigin = RecognitionMethods.ProjectPointOnLine(initialPoint, p1, p2);
                    var initialVector = (new Location(initialOrigin) - new Location(initialPoint)).Xyz;
                    var initialDistance = (Vector.Length(initialNode, initialOrigin)).Round();
                    var angleOfPerpendicular = Vector.AngleBetweenVectorsInDegrees(initialVector, planeNormal);
                    // The boundary check is called with false as its flag, while the final element
                    // pass uses true.
                    var isPointInside = boundaryBoxAdded.IsPointInsideBoundary(initialNode, false);
                    var isPointOnSameLine = Vector.Length(initialVector).IsZero(10e-11);
                    var isDistanceLarger = initialDistance <= maxNeighborDistance;
                    // initialVector lies in the plane, from the node's plane projection to the
                    // line. The node is rejected if it is outside the box, if its projection falls
                    // on the line, if it is farther than maxNeighborDistance from the line point,
                    // or if that in-plane offset is more than 5 degrees from planeNormal.
                    if (!isPointInside ||
                        isPointOnSameLine ||
                        !isDistanceLarger ||
                        angleOfPerpendicular > 5)
                    {
                        // it means it is in skewed direction so we should get rid of this node
                        notFinalElements.Add(addedNode);
                        continue;
                    }
                    // Offset of the node from the reference plane. It may not exceed half the
                    // unconnected node's distance from the line.
                    var extendedVector1 = (new Location(initialNode) - new Location(initialPoint)).Xyz;
                    var klopData = (Vector.Length(extendedVector1)).Round();
                    if (klopData > maxDistanceFromCenter)
                    {
                        // it means it is in skewed direction so we should get rid of this node
                        notFinalElements.Add(addedNode);
                        continue;
                    }
                    // A non-trivial plane offset pointing more than 90 degrees away from
                    // vectorPerpendicular means the node lies on the wrong side.
                    var cowde = Vector.AngleBetweenVectorsInDegrees(extendedVector1, vectorPerpendicular.Xyz);
                    if (Vector.Length(extendedVector1) > 0.0001 && cowde > 90)
                    {
                        // it means it is in skewed direction so we should get rid of this node
                        notFinalElements.Add(addedNode);
                        continue;
                    }
                    // The node's foot on the weld line must stay within the curve radius of the
                    // weld centroid.
                    var kine = (Vector.Length(initialOrigin, center)).Round();
                    if (kine > maxPartsCruveDiameter)
                    {
                        // it means it is in skewed direction so we should get rid of this node
                        notFinalElements.Add(addedNode);
                        continue;
                    }
                    // The rounded dot product accepts perpendicular cases (0) and rejects only
                    // strictly opposite ones.
                    Vector.NormalizeVector(ref initialVector);
                    var kikoo = Vector.GetDotProduct3D(initialVector, vectorPerpendicular.Xyz).Round();
                    if (kikoo >= 0)
                    {
                        allNodes.Add(addedNode);
                        continue;
                    }
                    notFinalElements.Add(addedNode);
                }
                // Stops when nothing new was accepted, or when a face nearly opposed to the plane
                // normal was seen in this pass.
                if (initialCollectionCount == allNodes.Count || checkModelLimitation)
                {
                    break;
                }
            }
            // we need to cut the gap and remove all this elements that are not in the firstCorreectlly selected node
            var elements = model.Elements.GetEntities(elementsIncluded).OfType<IFaceElement>();
            // Extent of the grown node set, rounded, projected onto the reference plane below.
            model.GetSelectionMinMax(allNodes.ToArray(), out var minVal, out var maxVal);
            minVal = minVal.Round();
            maxVal = maxVal.Round();
            var vectorMinMax = Vector.GetVectorOfTwoPoints(minVal, maxVal);
            var vectorPlanar = Vector.CrossProductVector3D(vectorMinMax, planeNormal);
            Vector.NormalizeVector(ref vectorPlanar);
            var normalVector = vectorPerpendicular.Xyz.CloneArray(); ;
            Vector.NormalizeVector(ref normalVector);
            var minProjectionPoint = Vector.ProjectPointOnSurface(p1, p2, p3, minVal);
            var maxProjectionPoint = Vector.ProjectPointOnSurface(p1, p2, p3, maxVal);
            // Axis-aligned box spanned by the two projected corners. Each axis uses its min and
            // max, so corner order does not matter.
            var boundaryBox = new BoundaryBoxCoordinates(new[] { Math.Min(minProjectionPoint[0], maxProjectionPoint[0]),
                Math.Min(minProjectionPoint[1], maxProjectionPoint[1]),  Math.Min(minProjectionPoint[2], maxProjectionPoint[2]) },
                new[] { Math.Max(minProjectionPoint[0], maxProjectionPoint[0]),
                Math.Max(minProjectionPoint[1], maxProjectionPoint[1]),  Math.Max(minProjectionPoint[2], maxProjectionPoint[2]) });
            var refaceFinal = false;
            // The weld's own elements are always candidates for the final selection.
            var addingBackElements = new HashSet<int>(mergedTupple[0].Item1.ElementsIds);
            var toExcludeElements = new HashSet<int>();
            foreach (var faceElement in elements)
            {
                // Only included elements that still share a node with the accepted set are
                // considered.
                if (!faceElement.NodesIDs.Any(allNodes.Contains))
                {
                    continue;
                }
                var badCheck = true;
                for (var index = 0; index < faceElement.FaceCount; index++)
                {
                    var fIndex = index + 1;
                    // Only faces that are free with respect to model.ElementsInNode are tested.
                    if (!faceElement.FreeFace(fIndex, model.ElementsInNode))
                    {
                        continue;
                    }
                    var faceNormal = faceElement.NormalToFace(fIndex);
                    var maxFaceAngle = Vector.AngleBetweenVectorsInDegrees(faceNormal, planeNormal).Round(3);
                    // Any free face nearly opposed to the plane normal switches the final step to
                    // keep the grown node set.
                    if (maxFaceAngle >= 175)
                    {
                        refaceFinal = true;
                    }
                    // The angle is folded so parallel and opposed faces both count as aligned. For
                    // example, 178 becomes 2 and is kept, while 170 becomes 10.
                    if (maxFaceAngle > 90)
                        maxFaceAngle = 180 -  maxFaceAngle;
                    // A free face more than 5 degrees off the plane-normal axis marks the element
                    // for exclusion. The element can still be added back below.
                    if (maxFaceAngle > 5)
                    {
                        toExcludeElements.Add(faceElement.Id);
                    }
                }
                if (!badCheck)
                {
                    continue;
                }
                var tube = faceElement.GetCenterArray;
                var tubeState = Vector.ProjectPointOnSurface(p1, p2, p3, tube).Round();
                var someGood = false;
                foreach (var node in faceElement.Nodes)
                {
                    var nodePS = Vector.ProjectPointOnSurface(p1, p2, p3, node.Xyz).Round();
                    if (boundaryBox.IsPointInsideBoundary(nodePS, true))
                    {
                        someGood = true;
                    }
                }
                // The element stays a candidate if any projected node, or else its projected
                // centre, lies inside the projected box.
                if (!someGood)
                {
                    if (!boundaryBox.IsPointInsideBoundary(tubeState, true))
                    {
                        continue;
                    }
                }
                // we need to first check if the direction is compatible with the normal of the part
                var clo = Vector.GetVectorOfTwoPoints(tubeState, tube).Round();
                // When the element centre is off the plane, its offset must point strictly along
                // vectorPerpendicular (positive rounded dot product).
                if (Vector.Length(clo).IsNotZero(10e-11))
                {
                    var gg = Vector.GetDotProduct3D(clo, vectorPerpendicular.Xyz).Round();
                    if (gg <= 0)
                    {
                        continue;
                    }
                }
                // Repeats the side test without rounding, using the angle limit of 90 degrees.
                var cloneVector = Vector.GetVectorOfTwoPoints(tubeState, tube);
                var cloneVectorAngle = Vector.AngleBetweenVectorsInDegrees(cloneVector, vectorPerpendicular.Xyz).Round(3);
                if (cloneVectorAngle > 90)
                {
                    continue;
                }
                // final
                addingBackElements.Add(faceElement.Id);
            }
            // Without an opposed free face, the grown nodes are discarded. The result keeps only
            // elements touching the weld's nodes that were gathered above and not marked for
            // exclusion.
            if (!refaceFinal)
            {
                allNodes.Clear();
                allNodes.UnionWith(mergedTupple[0].Item1.NodeIDs);
                var getResults3 = model.GetElementsByNodes(allNodes).Except(toExcludeElements).Intersect(addingBackElements);
                addingBackElements = new HashSet<int>(getResults3);
            }
            else
            {
                // With an opposed free face, allNodes keeps only the corner nodes of the gathered
                // elements that were already accepted. toExcludeElements is not applied on this
                // path.
                var getResults2 = model.GetCornerNodesByElements(addingBackElements).Intersect(allNodes).ToArray();
                allNodes.Clear();
                allNodes.UnionWith(getResults2);
            }
            // elementsIncluded now holds the final element selection, replacing everything added
            // during expansion.
            elementsIncluded.Clear();
            elementsIncluded.UnionWith(addingBackElements);
        }
    }
}
