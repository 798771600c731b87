/*
 * Measures and merges groups of parallel solid welds, where each weld is paired with its element
 * wrappers. GetMergedParallelConnectedWelds greedily folds later groups into an earlier one when
 * the two groups share a weld over the same element set and their other welds sit at equal
 * distances from that shared weld's outline. That distance test goes through
 * ProjectPointOnPolygon. GetMaxCenterDistanceAllParallelParts reports the widest spacing, measured
 * either between welds inside a group or between the first welds of different groups. Node
 * coordinates are looked up through the model by node ID.
 */
using Common;
using ModelInterface;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;
using DALTEDOR.Model.Recognition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DALTEDOR.Model.WeldFinder
{
    public static partial class SolidWeldFinderHelper
    {
        /// <summary>
        /// Works in one of two modes, chosen by whether any group holds more than one weld, and
        /// returns the largest distance it measures.
        /// </summary>
        private static double GetMaxCenterDistanceAllParallelParts(IModel model, List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> parallelConnectedWelds)
        {
            // Starting at -1 lets any measured distance replace it. If nothing gets measured, -1
            // is what comes back.
            double res = -1;
            // If any group has two or more welds, only such groups are measured, pair by pair
            // inside each group. Single-weld groups are ignored in this mode.
            if (parallelConnectedWelds.Any(t => t.Count > 1))
            {
                foreach (List<Tuple<IWeld, SolidWeldElementWrapper[]>> list in parallelConnectedWelds)
                {
                    if (list.Count > 1)
                    {
                        for (int i = 0; i < list.Count - 1; i++)
                        {
                            Tuple<IWeld, SolidWeldElementWrapper[]> item = list[i];
                            for (int j = i + 1; j < list.Count; j++)
                            {
                                Tuple<IWeld, SolidWeldElementWrapper[]> item2 = list[j];
                                foreach (int nodeID in item.Item1.NodeIDs)
                                {
                                    INode baseNode = model.Nodes.GetById(nodeID);
                                    // The dictionary is keyed by node ID, so the second weld's
                                    // node IDs must be distinct or Add throws. Distances are
                                    // rounded to 6 decimals before they are stored.
                                    Dictionary<int, double> nodeToCoordinate = new Dictionary<int, double>();
                                    foreach (int item2NodeID in item2.Item1.NodeIDs)
                                    {
                                        INode nodeForVisibility = model.Nodes.GetById(item2NodeID);
                                        double nodesLength = Common.Vector.Length(baseNode.Xyz, nodeForVisibility.Xyz).Round(6);
                                        nodeToCoordinate.Add(nodeForVisibility.Id, nodesLength);
                                    }
                                    // Sorting by distance puts the second weld's two nodes nearest
                                    // the base node first, and they define the line measured
                                    // against. A second weld with fewer than two nodes is skipped
                                    // for this base node.
                                    Dictionary<int, double> lineNodes = nodeToCoordinate.OrderBy(p => p.Value).ToDictionary(p => p.Key, p => p.Value);
                                    if (lineNodes.Count > 1)
                                    {
                                        int lineStartNodeID = lineNodes.ElementAt(0).Key;
                                        int lineEndNodeID = lineNodes.ElementAt(1).Key;
                                        // get distance point from baseNode to line
                                        // start and end lines node
                                        INode lineStartNode = model.Nodes.GetById(lineStartNodeID);
                                        INode lineEndNode = model.Nodes.GetById(lineEndNodeID);
                                        // The base node is projected onto the line through those
                                        // two nodes, and the gap to that projection is taken. For
                                        // example, base (0,0,1) against nodes (0,0,0) and (1,0,0)
                                        // projects to (0,0,0), giving 1.
                                        double[] projectPoint = RecognitionMethods.ProjectPointOnLine(baseNode.Xyz, lineStartNode.Xyz, lineEndNode.Xyz);
                                        double distanceFromBaseToProjected = Common.Vector.Length(baseNode.Xyz, projectPoint);
                                        if (distanceFromBaseToProjected > res)
                                        {
                                            res = distanceFromBaseToProjected;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // In this branch no group has more than one weld. Each group's first weld is read
                // directly, so a group must not be empty. Centers are node averages: centers
                // (0,0,0) and (3,4,0) give 5.
                for (int i = 0; i < parallelConnectedWelds.Count - 1; i++)
                {
                    List<Tuple<IWeld, SolidWeldElementWrapper[]>> list1 = parallelConnectedWelds[i];
                    double[] center1 = model.GetNodesAverageCoordinate(list1[0].Item1.NodeIDs);
                    for (int j = i + 1; j < parallelConnectedWelds.Count; j++)
                    {
                        List<Tuple<IWeld, SolidWeldElementWrapper[]>> list2 = parallelConnectedWelds[j];
                        double[] center2 = model.GetNodesAverageCoordinate(list2[0].Item1.NodeIDs);
                        double length = Common.Vector.Length(center1, center2);
                        if (length > res)
                        {
                            res = length;
                        }
                    }
                }
                // Coincident centers give zero, which is replaced by float.MaxValue so that a zero
                // spacing is not reported from this branch.
                if (res.IsZero())
                {
                    res = float.MaxValue;
                }
            }
            return res;
        }

        /// <summary>
        /// Returns a new list of groups in which each unabsorbed input group starts one output
        /// group and takes in every later-scanned group that passes the shared-weld and
        /// equal-distance test.
        /// </summary>
        private static List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> GetMergedParallelConnectedWelds(IModel model, List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> parallelConnectedWelds)
        {
            // This set tracks groups already emitted or absorbed. An absorbed group never starts
            // its own output entry, so the result depends on group order.
            HashSet<int> usedIndexes = new HashSet<int>();
            List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> output = new List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>>();
            for (int i = 0; i < parallelConnectedWelds.Count; i++)
            {
                if (usedIndexes.Contains(i))
                {
                    continue;
                }
                List<Tuple<IWeld, SolidWeldElementWrapper[]>> left = parallelConnectedWelds[i];
                usedIndexes.Add(i);
                // The group is copied so that appending merged welds leaves the input group
                // unchanged.
                List<Tuple<IWeld, SolidWeldElementWrapper[]>> weldsSource = new List<Tuple<IWeld, SolidWeldElementWrapper[]>>(left);
                for (int j = 0; j < parallelConnectedWelds.Count; j++)
                {
                    if (i == j)
                    {
                        continue;
                    }
                    if (usedIndexes.Contains(j))
                    {
                        continue;
                    }
                    List<Tuple<IWeld, SolidWeldElementWrapper[]>> right = parallelConnectedWelds[j];
                    foreach (Tuple<IWeld, SolidWeldElementWrapper[]> tLeft in left)
                    {
                        // These are right welds that cover exactly tLeft's element IDs: the counts
                        // are equal and the whole of tLeft's set appears in the intersection.
                        Tuple<IWeld, SolidWeldElementWrapper[]>[] sameTuples = right.Where(list => list.Item1.ElementsIds.Count == tLeft.Item1.ElementsIds.Count && list.Item1.ElementsIds.Intersect(tLeft.Item1.ElementsIds).Count() == tLeft.Item1.ElementsIds.Count).ToArray();
                        if (sameTuples.Any())
                        {
                            // Except uses Tuple's default equality, which compares the paired
                            // items, so only the matching welds are removed here.
                            Tuple<IWeld, SolidWeldElementWrapper[]>[] others1 = right.Except(sameTuples).ToArray();
                            Tuple<IWeld, SolidWeldElementWrapper[]>[] others2 = left.Except(sameTuples).ToArray();
                            
                            // choose first source and check that polygon normal is same.
                            // if normals not the same - skip this right List and continue merge with other list.
                            Tuple<IWeld, SolidWeldElementWrapper[]> choosedTuple = sameTuples[0];
                            // The outline is the vertex list of the first matching right weld's
                            // nodes.
                            var polygon = model.Nodes.GetEntities(choosedTuple.Item1.NodeIDs).Select(n => n.Xyz).ToList();
                            bool hasWeldsWithDifferentNormals = false;
                            // Every pair made of one remaining right weld and one remaining left
                            // weld must have equal center-to-outline distances under IsEqual. If
                            // either side has no remaining welds, no pair is tested and the groups
                            // merge.
                            foreach (var fTuple in others1)
                            {
                                double[] center = model.GetNodesAverageCoordinate(fTuple.Item1.NodeIDs);
                                double[] newCenter = ProjectPointOnPolygon(center, polygon);
                                double dist = Common.Vector.Length(center, newCenter);
                                foreach (var sTuple in others2)
                                {
                                    double[] center2 = model.GetNodesAverageCoordinate(sTuple.Item1.NodeIDs);
                                    double[] newCenter2 = ProjectPointOnPolygon(center2, polygon);
                                    double dist2 = Common.Vector.Length(center2, newCenter2);
                                    if (!dist.IsEqual(dist2))
                                    {
                                        hasWeldsWithDifferentNormals = true;
                                        break;
                                    }
                                }
                                if (hasWeldsWithDifferentNormals)
                                {
                                    break;
                                }
                            }
                            if (hasWeldsWithDifferentNormals)
                            {
                                // This continue advances to the next weld of left, so the same
                                // right group can still merge through another shared weld.
                                continue;
                            }
                            else
                            {
                                // On a merge, right's welds are appended. Distinct only drops
                                // repeats within right, so welds matching left ones are added too.
                                // Later groups are still compared against the original left only.
                                usedIndexes.Add(j);
                                weldsSource.AddRange(right.Distinct());
                                break;
                            }
                        }
                    }
                }   
                output.Add(weldsSource);
            }
            parallelConnectedWelds = new List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>>(output);
            return output;
        }

        /// <summary>
        /// Approximates the projection onto the outline by using the line through the two vertices
        /// nearest the point, not the full polygon.
        /// </summary>
        private static double[] ProjectPointOnPolygon(double[] point, List<double[]> polygon)
        {
            var normalPoints = polygon.Select(p => new Location(p));
            var pointLocation = new Location(point);
            // Sorted ascending by distance, so the two vertices nearest to the point come
            // first; vertices at equal distance stay in one group in their original order.
            var nearestPoints = normalPoints.GroupBy(p => Common.Vector.Length(p.Xyz, pointLocation.Xyz)).OrderBy(p => p.Key).SelectMany(p => p).ToArray();
            // With zero or one vertex the point comes back unchanged, so the caller measures a
            // distance of zero.
            if (nearestPoints.Count() < 2)
                return point;
            else
            {
                var point1 = nearestPoints[0];
                var point2 = nearestPoints[1];
                return RecognitionMethods.ProjectPointOnLine(point, point1.Xyz, point2.Xyz);
            }
        }
        /// <summary>
        /// Uses the same nearest-two-vertices rule but returns a distance. A single vertex gives
        /// the distance to that vertex, and an empty polygon gives 0. PointToLineDistance takes the
        /// line ends first and the point last.
        /// </summary>
        private static double PointToPolygonDistance(double[] point, List<double[]> polygon)
        {
            var normalPoints = polygon.Select(p => new Location(p));
            var pointLocation = new Location(point);
            var nearestPoints = normalPoints.GroupBy(p => Common.Vector.Length(p.Xyz, pointLocation.Xyz)).OrderBy(p => p.Key).SelectMany(p => p).ToArray();
            if (nearestPoints.Count() < 2)
                return nearestPoints.Any() ? Common.Vector.Length(nearestPoints[0].Xyz, point) : 0;
            else
            {
                var point1 = nearestPoints[0];
                var point2 = nearestPoints[1];
                return RecognitionMethods.PointToLineDistance(point1.Xyz, point2.Xyz, point);
            }
        }
    }
}
