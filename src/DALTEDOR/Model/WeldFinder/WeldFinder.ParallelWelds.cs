/*
 * Groups welds, each paired with its solid element wrappers, whose lines run parallel and whose
 * element normals face the same or opposite ways. GetParallelConnectedWelds builds one group per
 * anchor weld from the nearest facing candidates. GetMergedParallelConnectedWelds fuses groups
 * that share a weld with the same element IDs. GetMergedTuples regroups a flat list by normal
 * direction and nearest distance, and GetMaxCenterDistanceAllParallelParts measures how far apart
 * grouped welds lie. All four methods are static and keep no shared state: each weld's position is
 * the average of its node coordinates, and its line runs through its first two nodes.
 */
using Common;
using FemapAPI;
using ModelInterface;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Recognition;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DALTEDOR.Model.WeldFinder
{
    public partial class WeldFinder : EntityIdTitle, IWeldFinder
    {
        private static List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> GetMergedTuples(IModel model, List<Tuple<IWeld, SolidWeldElementWrapper[]>> parallelConnectedWeld)
        {
            // toRemove holds indexes that must not be used again as an anchor or a candidate, and
            // addedPartsIndex holds indexes already placed in an earlier anchor's group.
            HashSet<int> toRemove = new HashSet<int>();
            HashSet<int> addedPartsIndex = new HashSet<int>();
            List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> mergedTuples = new List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>>();
            for (int i = 0; i < parallelConnectedWeld.Count; i++)
            {
                if (toRemove.Contains(i))
                {
                    continue;
                }

                Tuple<IWeld, SolidWeldElementWrapper[]> weldPart = parallelConnectedWeld[i];
                double[] partANormal = weldPart.Item2.FirstOrDefault()?.GetNormal();
                // A part with no element wrappers yields no normal and is skipped without a result
                // entry, and it is not marked as removed.
                if (partANormal == null)
                {
                    continue;
                }

                double[] nodesAverageCoordinate = model.GetNodesAverageCoordinate(weldPart.Item1.NodeIDs, MeshType.Node);

                Tuple<IWeld, SolidWeldElementWrapper[]> mergedParallelPart = null;
                toRemove.Add(i);

                // A part already placed in an earlier group still gets its own entry here, built
                // by GetList, instead of becoming an anchor.
                if (addedPartsIndex.Contains(i))
                {
                    mergedTuples.Add(weldPart.GetList());
                    continue;
                }

                List<Tuple<IWeld, SolidWeldElementWrapper[]>> mergedSelectedPart = new List<Tuple<IWeld, SolidWeldElementWrapper[]>>();
                List<int> internalProcessedIndexes = new List<int>();

                int removedMergerPartsIndex = -1;
                // Only later indexes are tried, so each unordered pair of parts is compared once,
                // from the lower index.
                for (int j = (i + 1); j < parallelConnectedWeld.Count; j++)
                {
                    Tuple<IWeld, SolidWeldElementWrapper[]> weldPartb = parallelConnectedWeld[j];

                    if (toRemove.Contains(j))
                    {
                        continue;
                    }

                    double[] partBNormal = weldPartb.Item2.FirstOrDefault()?.GetNormal();
                    if (partBNormal == null)
                    {
                        continue;
                    }

                    double angle = Vector.AngleBetweenVectorsInDegrees(partANormal, partBNormal);

                    // Normals 175° or more apart point in opposite directions, for example the two
                    // faces of a plate, and that part becomes a candidate.
                    if (angle >= 175)
                    {
                        mergedSelectedPart.Add(weldPartb);
                        internalProcessedIndexes.Add(j);

                        if (mergedParallelPart == null)
                        {
                            mergedParallelPart = weldPartb;
                            removedMergerPartsIndex = j;
                        }
                        else
                        {
                            double[] nodesAverageCoordinateA = model.GetNodesAverageCoordinate(mergedParallelPart.Item1.NodeIDs, MeshType.Node);
                            double[] nodesAverageCoordinateB = model.GetNodesAverageCoordinate(weldPartb.Item1.NodeIDs, MeshType.Node);
                            double[] vOfJoin2Mergerpart = Vector.GetVectorOfTwoPoints(nodesAverageCoordinateA, nodesAverageCoordinate);
                            double[] vOfJoin2Midpart = Vector.GetVectorOfTwoPoints(nodesAverageCoordinateB, nodesAverageCoordinate);

                            double AMidpartVJ2Mpart = Vector.AngleBetweenVectorsInDegrees(partANormal, vOfJoin2Mergerpart);
                            AMidpartVJ2Mpart = Math.Min(AMidpartVJ2Mpart, 180 - AMidpartVJ2Mpart);

                            double AMidpartVJ2BMidpart = Vector.AngleBetweenVectorsInDegrees(partANormal, vOfJoin2Midpart);
                            AMidpartVJ2BMidpart = Math.Min(AMidpartVJ2BMidpart, 180 - AMidpartVJ2BMidpart);

                            if (AMidpartVJ2BMidpart < AMidpartVJ2Mpart)
                            {
                                mergedParallelPart = weldPartb;
                                removedMergerPartsIndex = j;
                            }
                        }
                    }
                    else if (angle <= 5)
                    {
                        mergedSelectedPart.Add(weldPartb);
                        internalProcessedIndexes.Add(j);
                    }
                }

                double[] passPointOfMainLineA = model.GetNodesAverageCoordinate(weldPart.Item1.NodeIDs, MeshType.Node);

                // minDistance becomes the smallest non-zero distance from any candidate's center
                // to the anchor's line. If every distance is zero, it stays float.MaxValue.
                float minDistance = float.MaxValue;
                float maxDistance = float.MinValue;

                // The anchor's line runs through its first two nodes, so every weld here needs at
                // least two node IDs.
                INode linePoint1 = ((IMesh)model).Nodes.GetById(weldPart.Item1.NodeIDs[0]);
                INode linePoint2 = ((IMesh)model).Nodes.GetById(weldPart.Item1.NodeIDs[1]);

                foreach (Tuple<IWeld, SolidWeldElementWrapper[]> weldPartBPassingThroughRegion in mergedSelectedPart)
                {
                    double[] passPointOfMainLineB3 = model.GetNodesAverageCoordinate(weldPartBPassingThroughRegion.Item1.NodeIDs, MeshType.Node);

                    double[] projectedPoint = RecognitionMethods.ProjectPointOnLine(passPointOfMainLineB3, linePoint1.Xyz, linePoint2.Xyz);

                    double distance = Vector.Length(passPointOfMainLineB3, projectedPoint);

                    // Zero distances are left out of the minimum, so candidates lying on the
                    // anchor's line do not pull it down to zero.
                    if (distance.IsZero())
                    {
                        continue;
                    }

                    minDistance = Math.Min(minDistance, (float)distance);
                    maxDistance = Math.Max(maxDistance, (float)distance);
                }

                List<Tuple<IWeld, SolidWeldElementWrapper[]>> filteredMergedSelectedPart = new List<Tuple<IWeld, SolidWeldElementWrapper[]>>();
                List<int> filteredIndexes = new List<int>();
                for (int k = 0; k < mergedSelectedPart.Count; k++)
                {
                    Tuple<IWeld, SolidWeldElementWrapper[]> weldPartBPassingThroughRegion = mergedSelectedPart[k];
                    double[] passPointOfMainLineB3 = model.GetNodesAverageCoordinate(weldPartBPassingThroughRegion.Item1.NodeIDs, MeshType.Node);

                    double[] projectedPoint = RecognitionMethods.ProjectPointOnLine(passPointOfMainLineB3, linePoint1.Xyz, linePoint2.Xyz);
                    double distance = Vector.Length(passPointOfMainLineB3, projectedPoint);

                    // Only the nearest candidates survive, and ties are kept. With distances 2, 3
                    // and 2, minDistance is 2, so the first and third stay. Zero-distance
                    // candidates always pass this test.
                    if ((float)distance > minDistance)
                    {
                        continue;
                    }

                    filteredMergedSelectedPart.Add(weldPartBPassingThroughRegion);
                    filteredIndexes.Add(internalProcessedIndexes[k]);
                }

                List<Tuple<IWeld, SolidWeldElementWrapper[]>> parallelParts = new List<Tuple<IWeld, SolidWeldElementWrapper[]>>();
                parallelParts.Add(weldPart);

                parallelParts.AddRange(filteredMergedSelectedPart);
                // Kept candidates are recorded as placed. Candidates that were matched but
                // filtered out go into toRemove, so they never become an anchor and never appear
                // in any group.
                addedPartsIndex.UnionWith(filteredIndexes);
                toRemove.UnionWith(internalProcessedIndexes.Except(filteredIndexes));

                // CreateMerged Parts
                mergedTuples.Add(parallelParts);
            }

            return mergedTuples;
        }

        private static double GetMaxCenterDistanceAllParallelParts(IModel model, List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> parallelConnectedWelds)
        {
            // -1 marks that no distance has been measured yet. It is returned unchanged if nothing
            // is compared.
            double maxCenterDistance = -1;
            // When at least one group holds several welds, distances are measured inside groups.
            // Otherwise the distances between the groups' single welds are used.
            if (parallelConnectedWelds.Any(t => t.Count > 1))
            {
                foreach (List<Tuple<IWeld, SolidWeldElementWrapper[]>> parallelConnectedWeld in parallelConnectedWelds)
                {
                    if (parallelConnectedWeld.Count > 1)
                    {
                        // For every pair (A, B) in a group, the distance is measured from A's
                        // center to the line through B's first two nodes, which is the
                        // perpendicular spacing of parallel welds.
                        for (int i = 0; i < parallelConnectedWeld.Count - 1; i++)
                        {
                            Tuple<IWeld, SolidWeldElementWrapper[]> weldItemA = parallelConnectedWeld[i];
                            double[] weldAIAx2TranslatedToWeldAx1 = model.GetNodesAverageCoordinate(weldItemA.Item1.NodeIDs, MeshType.Node);

                            for (int j = (i + 1); j < parallelConnectedWeld.Count; j++)
                            {
                                Tuple<IWeld, SolidWeldElementWrapper[]> weldItemB = parallelConnectedWeld[j];

                                INode linePoint1 = ((IMesh)model).Nodes.GetById(weldItemB.Item1.NodeIDs[0]);
                                INode linePoint2 = ((IMesh)model).Nodes.GetById(weldItemB.Item1.NodeIDs[1]);

                                double[] projectedPoint = RecognitionMethods.ProjectPointOnLine(weldAIAx2TranslatedToWeldAx1, linePoint1.Xyz, linePoint2.Xyz);

                                double distance = Vector.Length(weldAIAx2TranslatedToWeldAx1, projectedPoint);
                                if (distance > maxCenterDistance)
                                {
                                    maxCenterDistance = distance;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Each group's first weld stands for the group, so every group must be non-empty.
                // Centers are compared directly, point to point.
                for (int i = 0; i < parallelConnectedWelds.Count - 1; i++)
                {
                    List<Tuple<IWeld, SolidWeldElementWrapper[]>> weldItemA = parallelConnectedWelds[i];
                    double[] weldAIAx2TranslatedToWeldAx1 = model.GetNodesAverageCoordinate(weldItemA[0].Item1.NodeIDs, MeshType.Node);

                    for (int j = (i + 1); j < parallelConnectedWelds.Count; j++)
                    {
                        List<Tuple<IWeld, SolidWeldElementWrapper[]>> weldItemB = parallelConnectedWelds[j];
                        double[] weldBIAx1 = model.GetNodesAverageCoordinate(weldItemB[0].Item1.NodeIDs, MeshType.Node);

                        double distance = Vector.Length(weldAIAx2TranslatedToWeldAx1, weldBIAx1);
                        if (distance > maxCenterDistance)
                        {
                            maxCenterDistance = distance;
                        }
                    }
                }

                // A largest distance of zero, for example when all centers coincide, is replaced
                // by float.MaxValue.
                if (maxCenterDistance.IsZero())
                {
                    maxCenterDistance = float.MaxValue;
                }
            }

            return maxCenterDistance;
        }

        private static List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> GetMergedParallelConnectedWelds(IModel model, List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> parallelConnectedWelds)
        {
            // mergedIndexes marks groups that have already been emitted or absorbed. When group i
            // is handled, every lower index is already in it, so in effect only later groups can
            // be absorbed.
            HashSet<int> mergedIndexes = new HashSet<int>();
            List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> combinedList = new List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>>();

            for (int i = 0; i < parallelConnectedWelds.Count; i++)
            {
                if (mergedIndexes.Contains(i))
                {
                    continue;
                }

                List<Tuple<IWeld, SolidWeldElementWrapper[]>> parallelConnectedWeld = parallelConnectedWelds[i];
                mergedIndexes.Add(i);

                // A copy is built, so the input groups are not changed by the AddRange below.
                List<Tuple<IWeld, SolidWeldElementWrapper[]>> mergedParllel = new List<Tuple<IWeld, SolidWeldElementWrapper[]>>(parallelConnectedWeld);

                for (int j = 0; j < parallelConnectedWelds.Count; j++)
                {
                    if (i == j)
                    {
                        continue;
                    }

                    if (mergedIndexes.Contains(j))
                    {
                        continue;
                    }

                    List<Tuple<IWeld, SolidWeldElementWrapper[]>> otherWelds = parallelConnectedWelds[j];

                    // Only the tuples first in group i are matched against group j. Tuples
                    // absorbed from other groups are not used to find further matches.
                    foreach (Tuple<IWeld, SolidWeldElementWrapper[]> tuple in parallelConnectedWeld)
                    {
                        // Welds match when they have the same number of element IDs and all of
                        // them appear in the other weld's set. This works as set equality when IDs
                        // within a weld are unique.
                        Tuple<IWeld, SolidWeldElementWrapper[]>[] similarElements = otherWelds.Where(list => (list.Item1.ElementsIds.Count == tuple.Item1.ElementsIds.Count) &&
                                                                             list.Item1.ElementsIds.Intersect(tuple.Item1.ElementsIds).Count() == tuple.Item1.ElementsIds.Count).ToArray();

                        if (similarElements.Any())
                        {
                            // Except relies on Tuple equality, which compares Item1 and Item2 with
                            // their own Equals. existing holds group j's remaining welds, and
                            // mereging holds group i's remaining welds.
                            Tuple<IWeld, SolidWeldElementWrapper[]>[] existing = otherWelds.Except(similarElements).ToArray();
                            Tuple<IWeld, SolidWeldElementWrapper[]>[] mereging = parallelConnectedWeld.Except(similarElements).ToArray();

                            Tuple<IWeld, SolidWeldElementWrapper[]> mergingPart = similarElements[0];

                            INode linePoint1 = ((IMesh)model).Nodes.GetById(mergingPart.Item1.NodeIDs[0]);
                            INode linePoint2 = ((IMesh)model).Nodes.GetById(mergingPart.Item1.NodeIDs[1]);

                            // The groups fuse only if every remaining weld in j lies at the same
                            // distance from the shared weld's line as every remaining weld in i.
                            // If either side is empty, nothing is compared and the groups fuse.
                            bool hasDistanceDifference = false;
                            foreach (Tuple<IWeld, SolidWeldElementWrapper[]> exiItem in existing)
                            {
                                double[] exiCenter = model.GetNodesAverageCoordinate(exiItem.Item1.NodeIDs, MeshType.Node);
                                double[] exiProjectedPoint = RecognitionMethods.ProjectPointOnLine(exiCenter, linePoint1.Xyz, linePoint2.Xyz);
                                double exiDistance = Vector.Length(exiCenter, exiProjectedPoint);

                                foreach (Tuple<IWeld, SolidWeldElementWrapper[]> meregItem in mereging)
                                {
                                    double[] meregeItemAverageCoord = model.GetNodesAverageCoordinate(meregItem.Item1.NodeIDs, MeshType.Node);

                                    double[] meregngPartProjectedPoint2 = RecognitionMethods.ProjectPointOnLine(meregeItemAverageCoord, linePoint1.Xyz, linePoint2.Xyz);
                                    double dolta = Vector.Length(meregeItemAverageCoord, meregngPartProjectedPoint2);

                                    if (dolta.IsNotEqual(exiDistance))
                                    {
                                        hasDistanceDifference = true;
                                        break;
                                    }
                                }

                                if (hasDistanceDifference)
                                {
                                    break;
                                }
                            }

                            if (hasDistanceDifference)
                            {
                                // A distance mismatch only skips this shared tuple. The next tuple
                                // of group i may still match group j.
                                continue;
                            }

                            mergedIndexes.Add(j);
                            // All of group j's distinct tuples are appended, including the shared
                            // weld, and the tuple loop stops so that j is absorbed only once.
                            mergedParllel.AddRange(otherWelds.Distinct());
                            break;
                        }
                    }
                }

                combinedList.Add(mergedParllel);
            }

            // Reassigning the parameter only changes the local variable. The caller receives a new
            // list holding the combined groups.
            parallelConnectedWelds = new List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>>(combinedList);

            return parallelConnectedWelds;
        }

        private static List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> GetParallelConnectedWelds(IModel model, Tuple<IWeld, SolidWeldElementWrapper[]>[] connectedWelds)
        {
            List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> parallelConnectedWeldsVerticalWelds = new List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>>();
            HashSet<int> processedIndex = new HashSet<int>();

            for (int i = 0; i < connectedWelds.Length; i++)
            {
                if (processedIndex.Contains(i))
                {
                    continue;
                }

                // The anchor weld's first two nodes give its line and its direction vectorV1.
                // parentNormal comes from the normal of its first element wrapper.
                INode node1 = ((IMesh)model).Nodes.GetById(connectedWelds[i].Item1.NodeIDs[0]);
                INode node2 = ((IMesh)model).Nodes.GetById(connectedWelds[i].Item1.NodeIDs[1]);
                HashSet<int> parentNodes = new HashSet<int>(connectedWelds[i].Item1.NodeIDs);
                Location vectorV1 = node1.Location - node2.Location;
                double[] parentNormal = connectedWelds[i].Item2.FirstOrDefault().GetNormal();

                List<Tuple<IWeld, SolidWeldElementWrapper[]>> processedParelllels = new List<Tuple<IWeld, SolidWeldElementWrapper[]>>();

                processedParelllels.Add(connectedWelds[i]);
                processedIndex.Add(i);

                double minDistance = double.MaxValue;
                // maxDistance ends as the smallest distance to the anchor's line from any
                // parallel-direction weld with a different node set, whatever its normal.
                // minDistance ends as the smallest distance among the accepted candidates.
                double maxDistance = double.MaxValue;

                List<Tuple<IWeld, SolidWeldElementWrapper[]>> addedList = new List<Tuple<IWeld, SolidWeldElementWrapper[]>>();
                List<int> indexs = new List<int>();
                // Every weld is scanned, including the anchor itself and welds already grouped, so
                // a weld can be a candidate for several anchors.
                for (int j = 0; j < connectedWelds.Length; j++)
                {
                    INode node1B = ((IMesh)model).Nodes.GetById(connectedWelds[j].Item1.NodeIDs[0]);
                    INode node2B = ((IMesh)model).Nodes.GetById(connectedWelds[j].Item1.NodeIDs[1]);

                    List<int> parentNodesB = new List<int>(connectedWelds[j].Item1.NodeIDs);

                    Location vectorV2 = node1B.Location - node2B.Location;
                    double angle = Vector.AngleBetweenVectorsInDegrees(vectorV1.Xyz, vectorV2.Xyz);

                    // Directions must be within 5° of parallel or antiparallel. Any angle strictly
                    // between 5° and 175° rejects the weld.
                    if (angle >= 5 && angle <= 175)
                    {
                        continue;
                    }

                    double[] partBNormal = connectedWelds[j].Item2.FirstOrDefault().GetNormal();
                    double angleParts = Vector.AngleBetweenVectorsInDegrees(parentNormal, partBNormal);

                    Location nodesAverageCoordinate = new Location(model.GetNodesAverageCoordinate(connectedWelds[j].Item1.NodeIDs, MeshType.Node));
                    double distanceToLine = RecognitionMethods.PointToLineDistance(node1.Location, node2.Location, nodesAverageCoordinate);

                    // Two welds count as the same when they have the same number of node IDs and
                    // share all of them.
                    bool isNotheSameWeld = parentNodes.Count != parentNodesB.Count || parentNodes.Intersect(parentNodesB).Count() != parentNodesB.Count;
                    if (isNotheSameWeld && distanceToLine <= maxDistance)
                    {
                        maxDistance = distanceToLine;
                    }

                    // Candidates need normals facing the anchor's normal, more than 175° apart.
                    // The anchor itself, at 0°, is always rejected here.
                    if (angleParts <= 175)
                    {
                        continue;
                    }

                    double[] nodesAverageCoordinateA = model.GetNodesAverageCoordinate(connectedWelds[j].Item1.NodeIDs, MeshType.Node);
                    double[] passPointOfMainLine = RecognitionMethods.ProjectPointOnLine(nodesAverageCoordinateA, node1.Xyz, node2.Xyz);
                    double[] vJ2passPointOfMainLine = Vector.GetVectorOfTwoPoints(nodesAverageCoordinateA, passPointOfMainLine);

                    // The offset from the candidate's center to its projection on the anchor's
                    // line must run along the anchor's normal, within 5° either way. This keeps
                    // only welds lying straight across from the anchor, not shifted sideways.
                    double angleHeight = Vector.AngleBetweenVectorsInDegrees(vJ2passPointOfMainLine, parentNormal);
                    if (angleHeight >= 5 && angleHeight <= 175)
                    {
                        continue;
                    }

                    addedList.Add(connectedWelds[j]);
                    indexs.Add(j);
                    if (distanceToLine <= minDistance)
                    {
                        minDistance = distanceToLine;
                    }
                }

                if (addedList.Any())
                {
                    // Distances are rounded to 6 places before comparing. Example: a same-normal
                    // parallel weld at 4 and a candidate at 6 give maxDistance 4 and minDistance
                    // 6, so 6 ≥ 4 and the candidate joins. If the only candidate shares the
                    // anchor's node set, maxDistance stays double.MaxValue and nothing joins.
                    if (minDistance.Round(6) >= maxDistance.Round(6))
                    {
                        for (int j = 0; j < addedList.Count; j++)
                        {
                            Tuple<IWeld, SolidWeldElementWrapper[]> tuple = addedList[j];
                            Location parallelNodes = new Location(model.GetNodesAverageCoordinate(tuple.Item1.NodeIDs, MeshType.Node));
                            double distanceToLine = RecognitionMethods.PointToLineDistance(node1.Location, node2.Location, parallelNodes);
                            // Only candidates at the nearest distance join the group. Those join
                            // indexes are marked processed, so they do not start groups of their
                            // own later.
                            if (distanceToLine.IsEqual(minDistance))
                            {
                                processedIndex.Add(indexs[j]);
                                processedParelllels.Add(tuple);
                            }
                        }
                    }
                }

                parallelConnectedWeldsVerticalWelds.Add(processedParelllels);
            }

            return parallelConnectedWeldsVerticalWelds;
        }
    }
}
