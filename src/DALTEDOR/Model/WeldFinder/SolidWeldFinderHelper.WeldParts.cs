/*
 * Finds solid weld parts, groups them and measures where their end and intersection nodes lie
 * along the weld. GetConnectedSolidWeldParts turns groups of parallel connected welds and their
 * solid element faces into WeldPartSolid objects. GetMergedWeldParts repeatedly joins those parts
 * into groups when they share enough non-intersection weld nodes and point in a similar direction.
 * GetAllPartsEnds uses GetEachPartsEnds to map end nodes, intersection nodes and each part's own
 * ends to distances measured from one end of the group. PlotWeldPartsLocal shows a list of parts
 * in the FEM application for inspection.
 */
using SharedResources;
using DALTEDOR.Collections.Collections;
using Entity;
using DALTEDOR.FEM;
using ModelInterface;
using Common;
using ModelInterface.Weld_Finder;
using ModelInterface.Elements;
using System;
using System.Collections.Generic;
using System.Linq;
using ModelInterface.Node;

namespace DALTEDOR.Model.WeldFinder
{
    public static partial class SolidWeldFinderHelper
    {
        private static List<IWeld> GetSplitWeldsByNodes(IModel model, IWeld weld, List<int[]> breakNodes)
        {
            var weldElementsIds = weld.ElementsIds.ToList();

            // A weld with no elements cannot be split, so it is handed back alone in a one-item
            // list.
            if (weldElementsIds.Count == 0)
                return weld.GetList();

            var weldElementsSet = new HashSet<int>(weldElementsIds);

            // With no break nodes there is nothing to split at, so the weld is returned unchanged
            // in a one-item list.
            if (breakNodes.Count == 0)
            {
                return weld.GetList();
            }

            var res = new List<IWeld>();

            var addedElements = new HashSet<int>();

            return res;
        }



        private static void IntersectWelds(IModel model, List<List<WeldPartSolid>> mergedPartsList)
        {
         
        }



        /// <summary>
        /// Wraps the given parts in a temporary WeldSolid so the plotter can draw them as weld
        /// parts, then highlights each part's nodes.
        /// </summary>
        private static void PlotWeldPartsLocal(IModel model1, List<WeldPartSolid> list)
        {


            var weld = new WeldSolid(1, "", new List<int>(), new List<int>());
            var weldPartId = 1;

            foreach (var part in list)
            {
                // Overwrites the Id of every part in the caller's list with 1, 2, 3 and so on, in
                // list order.
                part.Id = weldPartId;
                weldPartId++;
            }

            weld.WeldParts.AddRange(list.Cast<IWeldPart>().ToArray());

            // The weld is wrapped in a one-item list because PlotByType takes a list of welds.
            WeldFinderPlotter.PlotByType(model1, weld.GetList<IWeld>(), WeldFinderPlotType.WeldParts, false, false, false);

            foreach (var weldPartSolid in list)
            {
                Context.Get().FemApplication().HighlightEntities(MeshType.Node, weldPartSolid.NodeIds, null);
            }
        }

        /// <summary>
        /// Returns node id to distance along the group, with distances taken from planes spanned by
        /// part 0's second and third coordinate-system vectors. The list must not be empty, because
        /// part 0 supplies the vectors. Worked example: with the first end found at 0, an
        /// intersection at 4 and the far end at 10, the dictionary holds {end1: 0, intersection: 4,
        /// end2: 10}, followed by any part ends not already present.
        /// </summary>
        private static Dictionary<int, double> GetAllPartsEnds(IModel model, List<WeldPartSolid> weldPartToSplit, HashSet<int> intersectionNodes)
        {
            // The return value is discarded; the CoordinateSystemVectors read just below come from
            // part 0 after this call.
            weldPartToSplit[0].GetCoordinateSystem(model);
            var start = model.Nodes.GetEntities(weldPartToSplit.SelectMany(p => p.NodeIds).Distinct().ToList());
            var vectorA = weldPartToSplit[0].CoordinateSystemVectors[1];
            var vectorB = weldPartToSplit[0].CoordinateSystemVectors[2];
            // The reference plane for the first search passes through the average position of
            // every distinct node in the group.
            var startXCoordinateAllParts = model.GetNodesAverageCoordinate(start.Select(n => n.Id));
            var startX = new Location(startXCoordinateAllParts);
            var startY = startX + new Location(vectorA.Xyz);
            var startZ = startX + new Location(vectorB.Xyz);
            // If the group has no nodes, these defaults stay, so the first end is id 0 with an
            // empty coordinate array.
            double[] endNode1XYZCoordinates = new double[0];
            int endNode1Id = 0;
            var maxDistance = double.MinValue;
            foreach (var node in start)
            {
                // Distances are rounded before comparison, and the strict greater-than keeps the
                // first node in list order when two nodes tie.
                var distance = Vector.GetPointToSurfaceDistance(startX.Xyz, startY.Xyz, startZ.Xyz, node.Xyz);
                distance = distance.Round(6);
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    endNode1XYZCoordinates = node.Xyz;
                    endNode1Id = node.Id;
                }
            }

            //2) For Node1 only:
            var endNode2Id = 0;
            // The second search measures from a plane through the first end node, so the farthest
            // node is the opposite end and maxDistance becomes the span between them.
            maxDistance = double.MinValue;
            var origal1Y = new Location(endNode1XYZCoordinates) + new Location(vectorA.Xyz);
            var origalZ = new Location(endNode1XYZCoordinates) + new Location(vectorB.Xyz);
            foreach (var node in start)
            {
                var distance = Vector.GetPointToSurfaceDistance(endNode1XYZCoordinates, origal1Y.Xyz, origalZ.Xyz, node.Xyz);
                distance = distance.Round(6);
                if (distance > maxDistance)
                {
                    maxDistance = distance;
                    endNode2Id = node.Id;
                }
            }

            // Entries are added in priority order: first end, intersections, far end, then
            // per-part ends. Because of the ContainsKey checks, a node that appears twice keeps
            // its earliest distance.
            var nodeIdToDistance = new Dictionary<int, double>();

            if (!nodeIdToDistance.ContainsKey(endNode1Id))
            {
                nodeIdToDistance.Add(endNode1Id, 0);
            }

            // Each intersection node is measured from the same plane through the first end node,
            // so its value is its position between 0 and maxDistance.
            foreach (var intersection in intersectionNodes)
            {
                var intersectionNode = model.Nodes.GetById(intersection);
                var distance = Vector.GetPointToSurfaceDistance(endNode1XYZCoordinates, (new Location(endNode1XYZCoordinates) + new Location(vectorA.Xyz)).Xyz, (new Location(endNode1XYZCoordinates) + new Location(vectorB.Xyz)).Xyz, intersectionNode.Xyz);

                distance = distance.Round(6);
                if (!nodeIdToDistance.ContainsKey(intersectionNode.Id))
                {
                    nodeIdToDistance.Add(intersectionNode.Id, distance);
                }
            }

            if (!nodeIdToDistance.ContainsKey(endNode2Id))
            {
                nodeIdToDistance.Add(endNode2Id, maxDistance);
            }


            //get each one from each part
            var dictEach = GetEachPartsEnds(model, weldPartToSplit, endNode1XYZCoordinates);

            // Per-part ends come from GetEachPartsEnds, measured from the group's first end node,
            // and only fill in nodes not already recorded.
            foreach (var val in dictEach)
            {
                if (!nodeIdToDistance.ContainsKey(val.Key))
                {
                    nodeIdToDistance.Add(val.Key, val.Value);
                }
            }

            return nodeIdToDistance;
           
        }

        /// <summary>
        /// For each part, finds two end nodes with that part's own coordinate system and adds them
        /// to one dictionary shared across parts. The parameter receives a point, here the group's
        /// first end node.
        /// </summary>
        private static Dictionary<int, double> GetEachPartsEnds(IModel model, List<WeldPartSolid> weldPartToSplit, double[] startXCoordinateAllParts)
        {

            var dict = new Dictionary<int, double>();
            foreach (var part in weldPartToSplit)
            {
                // The coordinate system and origin are set up on the part before its vectors and
                // Origin are read.
                part.GetCoordinateSystem(model);
                part.CalculateOrigin(model, part.NodeIds);
                var vectorA = part.CoordinateSystemVectors[1];
                var vectorB = part.CoordinateSystemVectors[2];
                var nodes = model.Nodes.GetEntities(part.NodeIds);
                var origin = new Location(part.Origin);
                var originY = origin + new Location(vectorA.Xyz);
                var originZ = origin + new Location(vectorB.Xyz);
                var endNode1Id = 0;
                var maxDistance = double.MinValue;
                foreach (var node in nodes)
                {
                    // The first end is the node farthest from the plane through the part's own
                    // origin, and it is recorded with distance 0.
                    var distance = Vector.GetPointToSurfaceDistance(origin.Xyz, originY.Xyz, originZ.Xyz, node.Xyz);
                    distance = distance.Round(6);
                    if (distance > maxDistance)
                    {
                        maxDistance = distance;
                        endNode1Id = node.Id;
                    }
                }

                //2) For Node1 only:
                var endNode2Id = 0;
                maxDistance = double.MinValue;
                // The second end is the node farthest from a plane through the shared start point,
                // oriented by this part's vectors, and it is stored with that distance.
                var origal1Y = new Location(startXCoordinateAllParts) + new Location(vectorA.Xyz);
                var origalZ = new Location(startXCoordinateAllParts) + new Location(vectorB.Xyz);
                foreach (var node in nodes)
                {
                    var distance = Vector.GetPointToSurfaceDistance(startXCoordinateAllParts, origal1Y.Xyz, origalZ.Xyz, node.Xyz);
                    distance = distance.Round(6);
                    if (distance > maxDistance)
                    {
                        maxDistance = distance;
                        endNode2Id = node.Id;
                    }
                }
                // If two parts share an end node, the first part processed keeps its value.
                if (!dict.ContainsKey(endNode1Id))
                {
                    dict.Add(endNode1Id, 0);
                }
                if (!dict.ContainsKey(endNode2Id))
                {
                    dict.Add(endNode2Id, maxDistance);
                }
            }

            return dict;
        }

        /// <summary>
        /// Starts with each part in its own group, then makes passes that absorb other groups into
        /// the first unconsumed group. It repeats until a pass merges nothing and returns the
        /// remaining groups.
        /// </summary>
        private static List<List<WeldPartSolid>> GetMergedWeldParts(IModel model, List<WeldPartSolid> weldParts, HashSet<int> weldNodes, HashSet<int> allIntersections)
        {
            var mergedParts = new List<List<WeldPartSolid>>(weldParts.Select(p => p.GetList()));

            // Each pass can join groups that only became neighbours in the previous pass, so one
            // pass is not enough to reach a stable result.
            while (true)
            {
                var anyMerge = 0;
                var reducedParts = new List<List<WeldPartSolid>>();
                var mergedPartsIndices = new HashSet<int>();

                for (var i = 0; i < mergedParts.Count; i++)
                {
                    if (mergedPartsIndices.Contains(i))
                    {
                        continue;
                    }

                    var part = mergedParts[i];
                    // Only weld nodes count for adjacency. This set grows as groups are absorbed,
                    // so a later group in the same pass can attach through nodes brought in by an
                    // earlier one.
                    var mergedWeldNodes = new HashSet<int>(part.SelectMany(p => p.NodeIds.Where(weldNodes.Contains)));

                    var initialPartX = part[0].CoordinateSystemVectors[0].Xyz;
                    // A group whose first part lacks an X or Z vector is never added to
                    // reducedParts, so it drops out of the result.
                    if (initialPartX == null)
                        continue;
                    var initialPartZ = part[0].CoordinateSystemVectors[2].Xyz;
                    if (initialPartZ == null)
                        continue;

                    var initialAvg = model.GetNodesAverageCoordinate(part[0].NodeIds);

                    var mergedPart = new List<WeldPartSolid>();
                    mergedPartsIndices.Add(i);
                    mergedPart.AddRange(part);
                    for (var ii = 0; ii < mergedParts.Count; ii++)
                    {
                        if (mergedPartsIndices.Contains(ii))
                        {
                            continue;
                        }

                        var tmpPart = mergedParts[ii];
                        var newWeldNodes = tmpPart.SelectMany(p => p.NodeIds.Where(weldNodes.Contains)).Distinct().ToArray();
                        // Groups must share at least two weld nodes that are not intersection
                        // nodes. Sharing only an intersection node, or a single node, does not
                        // merge them.
                        var nonIntersectNodes = newWeldNodes.Where(id => mergedWeldNodes.Contains(id) && !allIntersections.Contains(id)).ToArray();
                        if (nonIntersectNodes.Length < 2)
                        {
                            continue;
                        }

                        var newPartX = tmpPart[0].CoordinateSystemVectors[0].Xyz;
                        if (newPartX == null)
                            continue;
                        var newPartZ = tmpPart[0].CoordinateSystemVectors[2].Xyz;
                        if (newPartZ == null)
                            continue;

                        var angleX = Vector.AngleBetweenVectorsInDegrees(initialPartX, newPartX);
                        // Angles are folded into 0 to 90 degrees, so opposite directions count as
                        // parallel. For example, 170 degrees becomes 10.
                        if (angleX > 90) angleX = 180 - angleX;
                        var angleZ = Vector.AngleBetweenVectorsInDegrees(initialPartZ, newPartZ);
                        if (angleZ > 90) angleZ = 180 - angleZ;

                        // If the first parts' X axes differ by 5 degrees or more, the groups merge
                        // only when their first parts have the same average node position.
                        if (angleX >= 5)
                        {
                            var newAvg = model.GetNodesAverageCoordinate(tmpPart[0].NodeIds);

                            if (Vector.Length(initialAvg, newAvg).IsNotZero())
                            {
                                continue;
                            }

                           
                        }

                        // Absorbed groups are marked used so that no later i or ii picks them up
                        // in this pass.
                        mergedWeldNodes.UnionWith(newWeldNodes);
                        mergedPart.AddRange(tmpPart);
                        mergedPartsIndices.Add(ii);
                        anyMerge++;
                    }

                    reducedParts.Add(mergedPart);
                }

                // The next pass works on a copy of this pass's groups, and the loop stops once a
                // pass makes no merge.
                mergedParts = reducedParts.CloneList();
                if (anyMerge == 0)
                    break;
            }
            return mergedParts;
        }

        /// <summary>
        /// Returns the vector between the two merged weld nodes on an element's corners. It uses
        /// the last element with exactly two such corners and returns null if no element has them.
        /// The sign depends on the order in which GetCornerNodesIds returns the corners.
        /// </summary>
        private static double[] GetPartXDirection(IModel model, List<WeldPartSolid> mergedPart, HashSet<int> mergedWeldNodes)
        {
            double[] expectedVector = null;
            var mergedElements = mergedPart.SelectMany(p => p.ElementIds);
            foreach (var elementId in mergedElements)
            {
                var element = model.Elements.GetById(elementId);
                var addedNodes = element.GetCornerNodesIds().Where(mergedWeldNodes.Contains);
                var nodesToAdd = addedNodes.ToArray();
                if (nodesToAdd.Length == 2)
                {
                    var node1APos = model.Nodes.GetById(nodesToAdd[0]);
                    var node1BPos = model.Nodes.GetById(nodesToAdd[1]);
                    expectedVector = (node1BPos.Location - node1APos.Location).Xyz;
                }
            }

            return expectedVector;
        }

        /// <summary>
        /// For each group of parallel connected welds, splits the welds into merged tuple sets and
        /// builds one WeldPartSolid per set from the welds and their solid element faces.
        /// </summary>
        private static List<WeldPartSolid> GetConnectedSolidWeldParts(
          IModel model,
          List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> parallelConnectedWelds,
          double maxCenterDistanceAllParallelParts, HashSet<int> solidElementsSet, HashSet<int> weldNodes)
        {
            var result = new List<WeldPartSolid>();
            foreach (var tupleList in parallelConnectedWelds)
            {
                var mergedTuplesList = GetMergedTuples(model, tupleList);
                foreach (var mergedTuples in mergedTuplesList)
                {
                    // The per-set distance limit comes from GetMaxPartsCenterDistance and is
                    // rounded like the other distances.
                    var maxDistance = GetMaxPartsCenterDistance(model, maxCenterDistanceAllParallelParts, mergedTuples).Round(6);

                    var solidElementWrappers = mergedTuples.SelectMany(t => t.Item2).ToArray();
                    var faceNormals = solidElementWrappers.Select(p => p.GetNormal()).ToArray();
                    // The face normals are averaged per component to get one direction for the
                    // whole set.
                    var avgNormalX = faceNormals.Average(n => n[0]);
                    var avgNormalY = faceNormals.Average(n => n[1]);
                    var avgNormalZ = faceNormals.Average(n => n[2]);
                    var avgNormal = new[] { avgNormalX, avgNormalY, avgNormalZ };

                    // Opposing faces can cancel out. For example, (0,0,1) and (0,0,-1) average to
                    // zero, so the first wrapper's normal is used instead.
                    if (Vector.Length(avgNormal).IsZero())
                    {
                        avgNormal = solidElementWrappers.FirstOrDefault()?.GetNormal();
                    }
                    Vector.NormalizeVector(ref avgNormal);
                    // A set with no usable normal produces no part.
                    if (avgNormal == null)
                        continue;

                    var tupleWeldNodes = new HashSet<int>(mergedTuples.SelectMany(t => t.Item1.NodeIDs).Distinct());
                    var tupleElementsSet = new HashSet<int>(mergedTuples.SelectMany(t => t.Item1.ElementsIds).Distinct());
                    var faceNodesIds = solidElementWrappers.SelectMany(p => p.GetFaceNodesIds()).Distinct().ToArray();

                    var mergedWeldsFaceNodesIds = faceNodesIds.Where(weldNodes.Contains).ToArray();
                    var mergedWeldsFaceNotNodesIds = faceNodesIds.ExcludeItems(mergedWeldsFaceNodesIds).ToArray();

                    // Picks the first face node that is not a weld node of these tuples. If there
                    // is none, FirstOrDefault yields 0, and that id is looked up.
                    var otherNodes = faceNodesIds.FirstOrDefault(n => !tupleWeldNodes.Contains(n));
                    var otherNode = model.Nodes.GetById(otherNodes);

                    // Expansion starts from face nodes that are both global weld nodes and nodes
                    // of these tuples.
                    var expandedNodes = new HashSet<int>(mergedWeldsFaceNodesIds.Intersect(tupleWeldNodes));
                    // This set is seeded with the tuples' element ids, not node ids, before the
                    // expansion helpers receive it.
                    var resultNodes = new HashSet<int>(mergedTuples.SelectMany(t => t.Item1.ElementsIds).Distinct().ToList());
                    var nodesToPlot = new HashSet<int>();


                    // Sets of several tuples are filled by collecting nodes between the parts. A
                    // single tuple is expanded along the averaged normal within maxDistance
                    // instead.
                    if (mergedTuples.Count > 1 && otherNode != null)
                    {
                        GetAllInnerNodesBetweenWeldParts(model, solidElementsSet, weldNodes, mergedTuples, otherNode, mergedWeldsFaceNotNodesIds, expandedNodes, resultNodes, nodesToPlot);
                    }
                    else
                    {
                        if (otherNode != null)
                        {
                            GetAllNodesExpandedByOnePart_Rev2(model, solidElementsSet, weldNodes, mergedTuples[0], avgNormal, otherNode, expandedNodes, nodesToPlot, maxDistance, resultNodes);
                      
                        }
                    }

                    // Only sets left with a non-empty result set become parts. The new part wraps
                    // a Weld of the tuples' elements and nodes and is flagged when it came from
                    // more than one tuple.
                    if (resultNodes.Any())
                    {
                        result.Add(new WeldPartSolid(0, "", new Weld(1, "", tupleElementsSet.ToList(), tupleWeldNodes.ToList()), expandedNodes.Distinct().ToList(), resultNodes.ToList(), mergedTuples.Count > 1, ""));
                    }
                }
            }

            return result;
        }
    }
}
