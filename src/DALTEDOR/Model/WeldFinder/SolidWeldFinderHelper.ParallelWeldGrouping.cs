/*
 * Groups solid welds into sets that lie parallel to one another. A first pass builds one group
 * around each weld that is not yet grouped. It adds every other weld whose line direction and
 * first element normal are within 5 degrees of parallel or antiparallel, and every weld sharing
 * its center whose element normals differ by at least 150 degrees. A second pass repeats until the
 * number of groups stops changing, and splits each set further. It keeps only welds whose normals
 * face opposite ways, whose offset lies along the normal, whose spans overlap, and which are
 * nearest to the seed weld. Geometry comes from model nodes looked up by each weld's node ids, and
 * normals come from the wrapper array paired with each weld.
 */
using Common;
using ModelInterface;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;
using DALTEDOR.Model.Recognition;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALTEDOR.Model.WeldFinder
{
    public static partial class SolidWeldFinderHelper
    {
        /// <summary>
        /// Returns the groups from the last refinement pass, and each group holds at least its seed
        /// weld. Every weld must have at least two node ids, because its line runs through the
        /// first two nodes. Every wrapper array must have a first entry, because that entry's
        /// normal stands for the whole weld.
        /// </summary>
        private static List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> GetParallelConnectedWeldsV2(IModel model, 
            Tuple<IWeld, SolidWeldElementWrapper[]>[] connectedWeldsInput)
        {
            var parallelWeldsRegions = new List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>>();
            // Holds input indices already placed in a group, so that they do not seed a group of
            // their own. Only the seed index is checked against it; j is not filtered, so a weld
            // can join more than one group.
            var visitedWelds = new HashSet<int>();

            for (int i = 0; i < connectedWeldsInput.Length; i++)
            {
                if (visitedWelds.Contains(i)) continue;
                var node1 = model.Nodes.GetById(connectedWeldsInput[i].Item1.NodeIDs[0]);
                var node2 = model.Nodes.GetById(connectedWeldsInput[i].Item1.NodeIDs[1]);
                // Only the direction of this vector matters, because later tests compare angles
                // within a 5..175 band that accepts either orientation.
                Location location1 = node1.Location - node2.Location;
                var weldedElementNormal1 = connectedWeldsInput[i].Item2.FirstOrDefault().GetNormal();

                List<Tuple<IWeld, SolidWeldElementWrapper[]>> parllelWelds = new List<Tuple<IWeld, SolidWeldElementWrapper[]>>();
                parllelWelds.Add(connectedWeldsInput[i]);
                visitedWelds.Add(i);
                var currentWeldCenterCoordinate1 = model.GetNodesAverageCoordinate(connectedWeldsInput[i].Item1.NodeIDs);
                for (int j = 0; j < connectedWeldsInput.Length; j++)
                {
                  if (i == j) continue;

                  var node1_nextWeld = model.Nodes.GetById(connectedWeldsInput[j].Item1.NodeIDs[0]);
                  var node2_nextWeld = model.Nodes.GetById(connectedWeldsInput[j].Item1.NodeIDs[1]);
                  Location location2 = node1_nextWeld.Location - node2_nextWeld.Location;
                  double angleBetweenWeldLines = Vector.AngleBetweenVectorsInDegrees(location1.Xyz, location2.Xyz);

                  var currentWeldCenterCoordinate2 = model.GetNodesAverageCoordinate(connectedWeldsInput[j].Item1.NodeIDs);
                  // Centers closer than 10e-11 (that is, 1e-10) count as the same center, the
                  // code's tube case. Here the line direction is ignored and only the element
                  // normals decide.
                  if (Vector.Length(currentWeldCenterCoordinate1, currentWeldCenterCoordinate2).IsZero(10e-11)) //=> Tube Welds
                  {
                    var Value = false;
                    var maxAngle = 0.0;
                    foreach (var item1 in connectedWeldsInput[i].Item2)
                    {
                      var normal1 = item1.GetNormal();

                      foreach (var item2 in connectedWeldsInput[j].Item2)
                      {
                        var normal2 = item2.GetNormal();

                        var angleBetweenWeldElementNormals = Vector.AngleBetweenVectorsInDegrees(normal1, normal2);

                        if (angleBetweenWeldElementNormals > maxAngle)
                        {
                          maxAngle = angleBetweenWeldElementNormals;
                        }

                        // One pair of normals at 150 degrees or more is enough; for example,
                        // (0,0,1) against (0,0,-1) gives 180 and weld j joins. The breaks stop the
                        // scan at the first such pair.
                        if (angleBetweenWeldElementNormals >= 150)
                        {
                          Value = true;
                          break;
                        }
                      }

                      if (Value)
                      {
                        break;
                      }
                    }

                    if (Value)
                    {
                      parllelWelds.Add(connectedWeldsInput[j]);
                      visitedWelds.Add(j);
                    }

                    // Same-center welds skip the line and normal tests below, whether or not they
                    // were added.
                    continue;
                  }

                  // Rejects welds whose lines are not parallel: 3 or 178 degrees passes, 90
                  // degrees is skipped.
                  if (angleBetweenWeldLines >= 5 && angleBetweenWeldLines <= 175)
                  {
                    continue;
                  }

                  var weldedElementNormal2 = connectedWeldsInput[j].Item2.FirstOrDefault().GetNormal();
                  // Normalizes in place through ref, so weldedElementNormal1 is normalized again
                  // on each j; a unit vector stays the same.
                  Vector.NormalizeVector(ref weldedElementNormal1);
                  Vector.NormalizeVector(ref weldedElementNormal2);
                  var weldedElementsNormal = Vector.AngleBetweenVectorsInDegrees(weldedElementNormal1, weldedElementNormal2);

                  // Uses the same band on the normals, so welds on parallel faces pass whether
                  // their normals point the same way or opposite ways.
                  if (weldedElementsNormal >= 5 && weldedElementsNormal <= 175)
                  {
                    continue;
                  }

                  parllelWelds.Add(connectedWeldsInput[j]);
                  visitedWelds.Add(j);
                }

                parallelWeldsRegions.Add(parllelWelds);
            }

            // Collects the output of each refinement pass; the list is reused and cleared between
            // passes.
            List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> regionParallelWelds = new List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>>();

            // Each pass re-splits every group. The loop stops when a pass yields as many groups as
            // it received.
            while (true)
            {
              foreach (var sets_of_parallelWeld in parallelWeldsRegions)
              {
                // Reset for each set, because indices here are positions within the current set,
                // not in the input.
                visitedWelds = new HashSet<int>();
                for (int i = 0; i < sets_of_parallelWeld.Count; i++)
                {
                  if (visitedWelds.Contains(i)) continue;
                  var node1 = model.Nodes.GetById(sets_of_parallelWeld[i].Item1.NodeIDs[0]);
                  var node2 = model.Nodes.GetById(sets_of_parallelWeld[i].Item1.NodeIDs[1]);

                  var currentWeldNodeIds = new HashSet<int>(sets_of_parallelWeld[i].Item1.NodeIDs);

                  Location location1 = node1.Location - node2.Location;
                  var weldedElementNormal1 = sets_of_parallelWeld[i].Item2.FirstOrDefault().GetNormal();

                  List<Tuple<IWeld, SolidWeldElementWrapper[]>> parllelWelds = new List<Tuple<IWeld, SolidWeldElementWrapper[]>>();
                  parllelWelds.Add(sets_of_parallelWeld[i]); //add current weld
                  visitedWelds.Add(i);
                  var currentWeldCenterCoordinate1 = model.GetNodesAverageCoordinate(sets_of_parallelWeld[i].Item1.NodeIDs);

                  var boundaryBoxCoordinates1 = model.GetSelectionBoundaryBoxCoordinates(sets_of_parallelWeld[i].Item1.NodeIDs);
                  // Holds the same value as currentWeldCenterCoordinate1; both are the seed weld's
                  // center.
                  var currentWeldCenterCoordinate2 = model.GetNodesAverageCoordinate(sets_of_parallelWeld[i].Item1.NodeIDs);
                  // Both minimums start at MaxValue, meaning none found yet. The first tracks the
                  // nearest collected candidate. The second tracks the nearest of all
                  // line-parallel welds, checked before the normal filter.
                  var normalWeldDistanceWhenSameCenter = double.MaxValue;
                  var minParallelWeldDistance = double.MaxValue;
                  var collectParallelWelds = new List<Tuple<IWeld, SolidWeldElementWrapper[]>>();
                  var visitedWeldIndex = new List<int>();

                  for (int j = 0; j < sets_of_parallelWeld.Count; j++)
                  {
                    if (i == j) continue;

                    var node1_nextWeld = model.Nodes.GetById(sets_of_parallelWeld[j].Item1.NodeIDs[0]);
                    var node2_nextWeld = model.Nodes.GetById(sets_of_parallelWeld[j].Item1.NodeIDs[1]);

                    var nextWeldNodeIds = new List<int>(sets_of_parallelWeld[j].Item1.NodeIDs);

                    Location location2 = node1_nextWeld.Location - node2_nextWeld.Location;

                    var currentWeldCenterCoordinate_normalWeld = model.GetNodesAverageCoordinate(sets_of_parallelWeld[j].Item1.NodeIDs);

                    // Same-center welds are only collected here; whether they join the group is
                    // decided after the loop.
                    if (Vector.Length(currentWeldCenterCoordinate2, currentWeldCenterCoordinate_normalWeld).IsZero(10e-11)) //=> Tube Welds
                    {
                      var Value = false;
                      var maxAngle = 0.0;
                      foreach (var item1 in sets_of_parallelWeld[i].Item2)
                      {
                        var normal1 = item1.GetNormal();

                        foreach (var item2 in sets_of_parallelWeld[j].Item2)
                        {
                          var normal2 = item2.GetNormal();

                          var angleBetweenWeldElementNormals = Vector.AngleBetweenVectorsInDegrees(normal1, normal2);

                          if (angleBetweenWeldElementNormals > maxAngle)
                          {
                            maxAngle = angleBetweenWeldElementNormals;
                          }

                          if (angleBetweenWeldElementNormals >= 150)
                          {
                            Value = true;
                            break;
                          }
                        }

                        if (Value)
                        {
                          break;
                        }
                      }

                      if (Value)
                      {
                        collectParallelWelds.Add(sets_of_parallelWeld[j]);
                        visitedWeldIndex.Add(j);
                      }

                      continue;
                    }

                    double angleBetweenWeldLines = Vector.AngleBetweenVectorsInDegrees(location1.Xyz, location2.Xyz);

                    if (angleBetweenWeldLines >= 5 && angleBetweenWeldLines <= 175)
                    {
                      continue;
                    }

                    var weldedElementNormal2 = sets_of_parallelWeld[j].Item2.FirstOrDefault().GetNormal();
                    var weldedElementsNormal = Vector.AngleBetweenVectorsInDegrees(weldedElementNormal1, weldedElementNormal2);

                    var weldCenter2 = new Location(model.GetNodesAverageCoordinate(sets_of_parallelWeld[j].Item1.NodeIDs));

                    // Perpendicular distance from the candidate's center to the line through the
                    // seed's first two nodes. It is rounded to 6 decimals so that near-equal
                    // distances compare equal later.
                    var weldedElementCenterDistance = SystemTypesExtensions.Round(RecognitionMethods.PointToLineDistance(node1.Location, node2.Location, weldCenter2), 6);

                    // A weld counts only if it lies off the seed line and its node set differs
                    // from the seed's. For example, seed {1,2,3} and candidate {3,2,1} share every
                    // id, so that candidate is excluded.
                    if (weldedElementCenterDistance > 0 && 
                        (currentWeldNodeIds.Count != nextWeldNodeIds.Count ||
                        currentWeldNodeIds.Intersect(nextWeldNodeIds).Count() != nextWeldNodeIds.Count) && 
                        weldedElementCenterDistance <= minParallelWeldDistance)
                    {
                      minParallelWeldDistance = weldedElementCenterDistance;
                    }

                    // Only welds whose first normals are more than 175 degrees apart go on, as
                    // when two welds face each other. Parallel welds facing the same way still
                    // affected minParallelWeldDistance above.
                    if (weldedElementsNormal <= 175) //Parallel welds but not perpendicular welds
                    {
                      continue;
                    }
                    // Foot of the perpendicular from the candidate's center onto the seed line;
                    // the vector from the center to this foot is the offset between the two welds.
                    var pointOnWeldOnLine = Extention.Round(RecognitionMethods.ProjectPointOnLine(weldCenter2.Xyz, node1.Xyz, node2.Xyz), 6);
                    var locationVector = Vector.GetVectorOfTwoPoints(weldCenter2.Xyz, pointOnWeldOnLine);

                    var angle = Vector.AngleBetweenVectorsInDegrees(locationVector, weldedElementNormal1);

                    // The offset must lie within 5 degrees of the seed normal, so the welds sit
                    // across from each other rather than side by side. With seed normal (0,0,1), a
                    // weld straight below gives 180 and passes; a sideways offset gives 90 and is
                    // rejected.
                    if (angle >= 5 && angle <= 175)
                    {
                      continue;
                    }

                    var pointOnWeldOnNormal = Extention.Round(RecognitionMethods.ProjectPointOnLine(currentWeldCenterCoordinate1, node1_nextWeld.Xyz, node2_nextWeld.Xyz), 6);
                    var boundaryBoxCoordinates = model.GetSelectionBoundaryBoxCoordinates(sets_of_parallelWeld[j].Item1.NodeIDs);

                    // The candidate is rejected only if neither projection falls inside the other
                    // weld's bounding box, so a shorter weld within the span of a longer one
                    // passes.
                    if (!boundaryBoxCoordinates1.IsPointInsideBoundary(pointOnWeldOnLine) &&
                        !boundaryBoxCoordinates.IsPointInsideBoundary(pointOnWeldOnNormal))
                    {
                      continue;
                    }

                    collectParallelWelds.Add(sets_of_parallelWeld[j]);
                    visitedWeldIndex.Add(j);

                    if (weldedElementCenterDistance <= normalWeldDistanceWhenSameCenter)
                    {
                      normalWeldDistanceWhenSameCenter = weldedElementCenterDistance;
                    }
                  }

                  // Collected welds join only if no other parallel weld lies strictly closer than
                  // the nearest collected one. With an opposite weld at 10 and a same-facing weld
                  // at 4, 4 >= 10 fails and the seed stays alone. If only same-center welds were
                  // collected while some parallel weld exists, MaxValue on the right makes the
                  // test fail.
                  if (SystemTypesExtensions.Round(minParallelWeldDistance, 6) >= SystemTypesExtensions.Round(normalWeldDistanceWhenSameCenter, 6))
                  {
                    for (int k = 0; k < collectParallelWelds.Count; k++)
                    {
                      var item = collectParallelWelds[k];
                      var weldCenterInSelection = new Location(model.GetNodesAverageCoordinate(item.Item1.NodeIDs));

                      var actualWeldCenter = SystemTypesExtensions.Round(RecognitionMethods.PointToLineDistance(node1.Location, node2.Location, weldCenterInSelection), 6);
                      // Takes the candidates at the nearest distance. If only same-center welds
                      // were collected and the nearest distance is still MaxValue, it takes all
                      // collected welds.
                      if (actualWeldCenter.IsEqual(normalWeldDistanceWhenSameCenter, 1e-10) ||
                          normalWeldDistanceWhenSameCenter.IsEqual(double.MaxValue, 1e-10))
                      {
                        // visitedWeldIndex runs in step with collectParallelWelds, so k maps back
                        // to the index within the set. Marking it stops an accepted weld from
                        // seeding its own group later in this set.
                        visitedWelds.Add(visitedWeldIndex[k]);
                        parllelWelds.Add(item);
                      }
                    }
                  }

                  regionParallelWelds.Add(parllelWelds);
                }
              }

              // Every seed yields exactly one group, so equal counts mean that no set was split on
              // this pass.
              if (regionParallelWelds.Count == parallelWeldsRegions.Count)
              {
                break;
              }

              // Copied before Clear, because parallelWeldsRegions must not share the list that is
              // emptied and refilled on the next pass.
              parallelWeldsRegions = new List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>>(regionParallelWelds);
              regionParallelWelds.Clear();
            }

            return regionParallelWelds;
        }
    }
}
