/*
 * Builds groups of solid weld faces that face each other or lie side by side, measures the gap
 * between grouped faces, and collects the nodes that lie in the gap between two paired faces.
 * GetMergedTuples groups each weld with later welds whose centre coincides with it or whose normal
 * is within 5° of it or opposed to it by at least 175°, keeping only the nearest ones.
 * GetMaxPartsCenterDistance measures how far grouped faces lie from each other along a normal.
 * GetAllInnerNodesBetweenWeldParts uses the first two welds of a group to fix a reference plane
 * and side, grows a node set pass by pass, then filters it; it writes its results into the
 * allNodes, elementsIncluded and elementsExcluded sets passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;
using ModelInterface.Weld_Finder;
using ModelInterface.Node;
using ModelInterface.Elements;
using ModelInterface.Polygon;
using DALTEDOR.Model.Recognition;
using SharedResources;

namespace DALTEDOR.Model.WeldFinder
{
	public static partial class SolidWeldFinderHelper
	{
		/// <summary>
		/// Expects mergedTupple to hold at least two welds, each with at least two node ids,
		/// because the reference plane is taken through the first two nodes of the first weld and
		/// the first node of the second weld; every distance and projection below refers to that
		/// plane.
		/// </summary>
		private static void GetAllInnerNodesBetweenWeldParts(IModel model, HashSet<int> solidElementsSet,
			HashSet<int> weldNodes, List<Tuple<IWeld, SolidWeldElementWrapper[]>> mergedTupple,
			INode notConnectedNode, int[] allPlaneNonWeldNodeIds, HashSet<int> allNodes, HashSet<int> elementsIncluded, HashSet<int> elementsExcluded)
		{
			double[] p1, p2, p3, p4;
			p1 = model.Nodes.GetById(mergedTupple[0].Item1.NodeIDs[0]).Xyz;
			p2 = model.Nodes.GetById(mergedTupple[0].Item1.NodeIDs[1]).Xyz;
			p3 = model.Nodes.GetById(mergedTupple[1].Item1.NodeIDs[0]).Xyz;
			p4 = model.Nodes.GetById(mergedTupple[1].Item1.NodeIDs[1]).Xyz;

			// The normal is left unnormalized because only its direction is used, in angle tests
			// and in the sign of dot products.
			Location surfaceNormal = new Location(Vector.GetSurfaceNormalNotNormilized(p1, p2, p3));

			// One polygon per weld; projected points are tested against these with XOR, so a point
			// counts as inside only when it falls in an odd number of polygons.
			List<Polygon3D> polygons = mergedTupple.Select(t => new Polygon3D(model.Nodes.GetEntities(t.Item1.NodeIDs).Select(n => n.Location).Distinct().ToList())).ToList();

			Polygon3D tuplePolygon = new Polygon3D(mergedTupple.SelectMany(t => model.Nodes.GetEntities(t.Item1.NodeIDs).Select(n => n.Location)).Distinct());
			// If any single weld polygon's centre differs from the centre of the polygon built
			// from all welds' nodes, the combined polygon replaces the per-weld list.
			if (polygons.Any(p => Vector.Length(tuplePolygon.CenterAverageCoordinate.Xyz, p.CenterAverageCoordinate.Xyz).IsNotZero()))
			{
				polygons = new List<Polygon3D>() { tuplePolygon };
			}
			
			double[] projectedOnLine = RecognitionMethods.ProjectPointOnLine(notConnectedNode.Xyz, p1, p2);
			// The vector from notConnectedNode to its projection on the plane has length equal to
			// the node's distance from the plane. For example, a node 8 units away gives
			// halfDistance 4, and later candidates farther than 4 from the plane are rejected.
			projectedOnLine = Vector.ProjectPointOnSurface(p1, p2, p3, notConnectedNode.Xyz);
			Location pointOfWeldLine = new Location(Vector.GetVectorOfTwoPoints(notConnectedNode.Xyz, projectedOnLine));
			// Flips the normal when needed so that it points from p1 towards the side of the plane
			// where notConnectedNode lies.
			double[] toCenterVector = (notConnectedNode.Location - new Location(p1)).Xyz;
			Vector.NormalizeVector(ref toCenterVector);
			double dot = Vector.GetDotProduct3D(surfaceNormal.Xyz, toCenterVector);
			if (dot < 0)
			{
				surfaceNormal *= -1;
			}
			double halfDistance = (double)Vector.Length(pointOfWeldLine.Xyz) / 2.0;
			halfDistance = Math.Round(halfDistance, 6);

			// savedAll is the search frontier: elements touching it are checked on each pass, and
			// the nodes of each chosen face are added so the next pass reaches further.
			var savedAll = new HashSet<int>(allNodes);
			
			// Set once, outside both loops, and only ever cleared, so after the first non-weld
			// node off the plane is met, the side test below can exclude elements on every later
			// element and pass.
			var wasZeroLength = true;
			
			var tempNonWeldNodes = new HashSet<int>(allPlaneNonWeldNodeIds);
			// Stops when a pass yields no new candidates or when allNodes did not grow.
			while (true)
			{
				IEnumerable<IFaceElement> checkingElements =
					model.Elements.GetEntities(model.GetElementsByNodes(savedAll).Where(solidElementsSet.Contains)).OfType<IFaceElement>();
				int countBefore = allNodes.Count;
				List<int> candidatesByMaxDistance = new List<int>();
				foreach (IFaceElement element in checkingElements)
				{
					if (elementsExcluded.Contains(element.Id))
					{
						continue;
					}
					int maxFaceIndex = -1;
					var lasyFacesMaxDist = Double.MaxValue;
					bool wasParallel = false;

					foreach (INode node in element.Nodes)
					{
						// The vector from a node's projection back to the node is always along the
						// plane normal, so its angle to surfaceNormal is close to 0 or close to
						// 180; a value of 5 or less means the node lies on the notConnectedNode
						// side.
						double[] projectedOnSurface = Vector.ProjectPointOnSurface(p1, p2, p3, node.Xyz);
						double[] lineToSurface = Vector.GetVectorOfTwoPoints(projectedOnSurface, node.Xyz);
						if (weldNodes.Contains(node.Id))
						{
							continue;
						}
						if (Vector.Length(lineToSurface).IsZero())
						{
							continue;
						}
						wasZeroLength = false;
						Vector.NormalizeVector(ref lineToSurface);
						double angle = Vector.AngleBetweenVectorsInDegrees(lineToSurface, surfaceNormal.Xyz);
						if (angle <= 5)
						{
							wasParallel = true;
							break;
						}
					}
					// Elements with no node on the notConnectedNode side are excluded for good, so
					// later passes skip them at once.
					if (!wasParallel && !wasZeroLength)
					{
						elementsExcluded.Add(element.Id);
						continue;
					}

					// The smallest rounded node-to-plane distance of the element is the bound that
					// a face must meet to be chosen.
					double minCenterDistanceAllPoins = Double.MaxValue;
					foreach (INode node in element.Nodes)
					{
						double dist = Math.Round(Vector.GetPointToSurfaceDistance(p1, p2, p3, node.Xyz), 6);
						if (dist < minCenterDistanceAllPoins)
						{
							minCenterDistanceAllPoins = dist;
						}
					}

					double minCenterDist = Double.MaxValue;
					for (int faceIndex = 0; faceIndex < element.FaceCount; faceIndex++)
					{

						// FaceNodes takes 1-based face numbers, so faceIndex is shifted by one.
						int i = faceIndex + 1;
						List<INode> faceNodes = element.FaceNodes(i);

						double[] center1 = model.GetNodesAverageCoordinate(faceNodes.Select(n => n.Id));
						double dist1 = Vector.GetPointToSurfaceDistance(p1, p2, p3, center1).Round(6);

						// A face qualifies only if its centre is no farther from the plane than
						// the element's closest node. Faces whose centre lies on the opposite side
						// (angle 90 or more) are skipped, while faces whose centre lies on the
						// plane pass without the angle test.
						if (dist1 <= minCenterDistanceAllPoins)
						{
							double[] projectedOnSurface = Vector.ProjectPointOnSurface(p1, p2, p3, center1).Round(6);
							double[] lineToSurface = (new Location(center1) - new Location(projectedOnSurface)).Xyz;
							if (Vector.Length(lineToSurface).IsNotZero())
							{
								double angle = Vector.AngleBetweenVectorsInDegrees(lineToSurface, surfaceNormal.Xyz).Round(6);
								if (angle >= 90)
								{
									continue;
								}
							}

							double dist2 = Vector.Length(lineToSurface);
							// Among qualifying faces, the one with the smaller centre distance
							// wins, but only if one of its nodes is no farther than the best node
							// distance seen so far and the element minimum.
							if (dist2 < minCenterDist)
							{
								foreach (INode node in faceNodes)
								{
									double dist = Vector.GetPointToSurfaceDistance(p1, p2, p3, node.Xyz)
										.Round(6);
									if (dist <= lasyFacesMaxDist && dist <= minCenterDistanceAllPoins)
									{
										lasyFacesMaxDist = dist;
										maxFaceIndex = i;
										minCenterDist = dist2;
									}
								}
							}
						}
					}
					// No qualifying face was found, so the element is excluded.
					if (maxFaceIndex == -1)
					{
						elementsExcluded.Add(element.Id);
						continue;
					}
					elementsIncluded.Add(element.Id);
					List<int> equaldist = new List<int>();
					List<INode> faceNodesMax = element.FaceNodes(maxFaceIndex);
					// Only nodes of the chosen face whose distance matches lasyFacesMaxDist under
					// IsEqualPercents with 0.01 become candidates; the whole face still joins the
					// frontier.
					foreach (INode node in faceNodesMax)
					{
						
						var dist = Math.Round(Vector.GetPointToSurfaceDistance(p1, p2, p3, node.Xyz), 6);
						if (dist.IsEqualPercents(lasyFacesMaxDist, 0.01))
						{
							equaldist.Add(node.Id);
						}
					}
					savedAll.UnionWith(faceNodesMax.Select(n => n.Id));
					candidatesByMaxDistance.AddRange(equaldist);		
				}
				// Candidates already accepted, or already rejected in an earlier pass, are not
				// tested again.
				candidatesByMaxDistance = candidatesByMaxDistance.Except(allNodes).Except(tempNonWeldNodes).ToList();
				if (candidatesByMaxDistance.Count == 0)
				{
					break;
				}
				foreach (int nodeId in candidatesByMaxDistance)
				{
					var xyz = model.Nodes.GetById(nodeId).Xyz;
					double[] projected = Vector.ProjectPointOnSurface(p1, p2, p3, xyz).Round(6);
					double[] lineToSurface = (new Location(xyz) - new Location(projected)).Xyz;
					// Rejects a candidate whose projection falls outside the polygons, and, below,
					// one lying farther from the plane than halfDistance; rejected nodes are
					// remembered in tempNonWeldNodes.
					var f = polygons.Select(p => p.IsPointInsidePolygon(projected)).Aggregate((a, b) => a ^ b);
					if (!f)
					{
						tempNonWeldNodes.Add(nodeId);
						continue;
					}
					var originalLength = Vector.Length(lineToSurface).Round(6);
					if (originalLength > halfDistance)
					{
						tempNonWeldNodes.Add(nodeId);
						continue;
					}
					allNodes.Add(nodeId);
				}
				if (countBefore == allNodes.Count)
				{
					break;
				}
			}

			// After growth, an included element is kept only if it touches an accepted node, its
			// centre projects inside the polygons, and its centre lies on the plane or strictly on
			// the normal side (dot product greater than 0).
			var savedInner = new HashSet<int>(allNodes);
			
			var elements = model.Elements.GetEntities(elementsIncluded).OfType<IFaceElement>();
			var c = new HashSet<int>();
			foreach (IFaceElement element in elements)
			{
				int[] nodesIds = element.NodesIDs.Where(savedInner.Contains).ToArray();
				if (!nodesIds.Any())
				{
					continue;
				}
				var center = element.GetCenterArray.Round(6);
				

				double[] projectedOnSurface = Vector.ProjectPointOnSurface(p1, p2, p3, center).Round(6);
				bool aggregate = polygons.Select(p => p.IsPointInsidePolygon(projectedOnSurface)).Aggregate((a, b) => a ^ b);
				if (!aggregate) continue;
				
				var toCenterVector1 = Vector.GetVectorOfTwoPoints(projectedOnSurface, center).Round(6);
				if (Vector.Length(toCenterVector1).IsNotZero())
				{
					var dot1 = Vector.GetDotProduct3D(toCenterVector1, surfaceNormal.Xyz).Round(6);
					if (dot1 <= 0)
					{
						continue;
					}
				}
				
				c.Add(element.Id);
			}
			// allNodes is narrowed to the kept elements' corner nodes that were also accepted, and
			// elementsIncluded to the kept elements, replacing the caller's contents.
			int[] bounds = model.GetCornerNodesByElements(c).Intersect(allNodes).ToArray();
			allNodes.Clear();
			allNodes.UnionWith(bounds);
			elementsIncluded.Clear();
			elementsIncluded.UnionWith(c);
		}

		/// <summary>
		/// Returns the largest distance found between grouped faces, or
		/// maxCenterDistanceAllParallelParts when nothing could be measured and the value stays at
		/// -1.
		/// </summary>
		private static double GetMaxPartsCenterDistance(IModel model, double maxCenterDistanceAllParallelParts, 
			List<Tuple<IWeld, SolidWeldElementWrapper[]>> mergedTupple)
		{
			double maxCenterDist = -1;
			if (mergedTupple.Count > 1)
			{
				// Checks each ordered pair (index, j): the centre of weld j is projected onto weld
				// index's polygon, and the offset counts only when it lies within 5° of weld
				// index's normal, i.e. in front of that face.
				for (int index = 0; index < mergedTupple.Count - 1; index++)
				{
					Tuple<IWeld, SolidWeldElementWrapper[]> t = mergedTupple[index];
					var elem = t.Item2.FirstOrDefault()?.GetNormal();
					if (elem == null)
						continue;
					List<double[]> nodesPolygon = model.Nodes.GetEntities(t.Item1.NodeIDs).Select(n => n.Xyz).ToList();
					double[] o = model.GetNodesAverageCoordinate(t.Item1.NodeIDs);

					for (int j = index + 1; j < mergedTupple.Count; j++)
					{
						Tuple<IWeld, SolidWeldElementWrapper[]> tn = mergedTupple[j];
						double[] tnp = model.GetNodesAverageCoordinate(tn.Item1.NodeIDs);
						double[] proj = ProjectPointOnPolygon(tnp, nodesPolygon);
						double[] vector = Vector.GetVectorOfTwoPoints(proj, tnp);

						double average = Vector.AngleBetweenVectorsInDegrees(elem, vector);
						// Pairs whose angle fails IsValue are skipped.
						if (!average.IsValue())
							continue;
						if (average > 5)
						{
							continue;
						}

						double maxDist = Vector.Length(tnp, proj);
						if (maxDist > maxCenterDist)
						{
							maxCenterDist = maxDist;
						}
					}
				}
			}
			else if (mergedTupple.Count == 1)
			{
				// With a single weld, the result is the farthest distance from any node of its
				// wrappers' faces to the weld polygon; with no such nodes it stays -1 and falls
				// back.
				var t = mergedTupple[0];
				List<double[]> nodesPolygon = model.Nodes.GetEntities(t.Item1.NodeIDs).Select(n => n.Xyz).ToList();
				INode[] weldWrapperNodes = t.Item2.SelectMany(w => w.GetFaceNodes()).ToArray();

				double[] distances = weldWrapperNodes.Select(n => PointToPolygonDistance(n.Xyz, nodesPolygon)).ToArray();
				
				if (distances.Any())
					maxCenterDist = distances.Max();
			}

			if (maxCenterDist == -1)
			{
				maxCenterDist = maxCenterDistanceAllParallelParts;
			}
			return maxCenterDist;
		}

		/// <summary>
		/// Each returned group starts with a weld, followed by the later welds matched to it. A
		/// weld whose first wrapper has no normal is skipped as a group head, and as a later weld
		/// it is never matched, so it may appear in no group.
		/// </summary>
		private static List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> GetMergedTuples(IModel model, 
			List<Tuple<IWeld, SolidWeldElementWrapper[]>> parallelConnectedWeld)
		{
			// candidates holds indices already placed in a group; nonRelativeBefore holds indices
			// that matched an earlier weld but were dropped as too far away.
			var candidates = new HashSet<int>();
			var nonRelativeBefore = new HashSet<int>();
			List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> mergedTuples = new List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>>();

			for (var index = 0; index < parallelConnectedWeld.Count; index++)
			{
				if (candidates.Contains(index))
				{
					continue;
				}

				Tuple<IWeld, SolidWeldElementWrapper[]> t = parallelConnectedWeld[index];
				var tnorm = t.Item2.FirstOrDefault()?.GetNormal();
				if (tnorm == null)
					continue;
				double[] tp = model.GetNodesAverageCoordinate(t.Item1.NodeIDs);
				Tuple<IWeld, SolidWeldElementWrapper[]> tupleConnectedTo = null;
				candidates.Add(index);

				// A weld dropped earlier becomes a group of its own, with no search for partners.
				if (nonRelativeBefore.Contains(index))
				{
					mergedTuples.Add(new List<Tuple<IWeld, SolidWeldElementWrapper[]>>{t});
					continue;
				}

				var same = new List<Tuple<IWeld, SolidWeldElementWrapper[]>>();
				var sc = new List<int>();

				int sameToFirstMinIndex = -1;
				
				for (int j = index + 1; j < parallelConnectedWeld.Count; j++)
				{
					Tuple<IWeld, SolidWeldElementWrapper[]> tn = parallelConnectedWeld[j];
					if (candidates.Contains(j))
					{
						continue;
					}
					var tnnorm = tn.Item2.FirstOrDefault()?.GetNormal();
					if (tnnorm == null)
						continue;
					double[] tnp = model.GetNodesAverageCoordinate(tn.Item1.NodeIDs);
					
					// A weld with the same centre is grouped whatever its normal, and becomes
					// tupleConnectedTo.
					if (Vector.Length(tnp, tp).IsZero())
					{
						same.Add(tn);
						sc.Add(j);
						tupleConnectedTo = tn;
						sameToFirstMinIndex = j;
						continue;
					}
					double angle = Vector.AngleBetweenVectorsInDegrees(tnorm, tnnorm);
					// For opposed welds, tupleConnectedTo keeps the one whose centre-to-centre
					// direction is closest to the normal axis; min(a, 180 - a) folds both
					// directions together, so 10° and 170° both score 10.
					if (angle >= 175)
					{
						same.Add(tn);
						sc.Add(j);


						if (tupleConnectedTo == null)
						{
							tupleConnectedTo = tn;
							sameToFirstMinIndex = j;
						}
						else
						{
							double[] f = model.GetNodesAverageCoordinate(tupleConnectedTo.Item1.NodeIDs);
							double[] s = model.GetNodesAverageCoordinate(tn.Item1.NodeIDs);
							var v1 = Vector.GetVectorOfTwoPoints(f, tp);
							var v2 = Vector.GetVectorOfTwoPoints(s, tp);
							
							double d11 = Vector.AngleBetweenVectorsInDegrees(tnorm, v1);
							d11 = Math.Min(d11, 180 - d11);
							double d12 = Vector.AngleBetweenVectorsInDegrees(tnorm, v2);
							d12 = Math.Min(d12, 180 - d12);
							if (d12 < d11)
							{
								tupleConnectedTo = tn;
								sameToFirstMinIndex = j;
							}
						}
					}
					
					else if (angle <= 5)
					{
						// Nearly parallel welds join the group without competing for
						// tupleConnectedTo.
						same.Add(tn);
						sc.Add(j);
					}
				}
				
				// minDist is the smallest distance from a matched weld's centre to its projection
				// on the head weld's polygon; welds lying on the polygon (within 1e-10) do not set
				// it.
				double minDist = double.MaxValue;
				float maxDist = float.MinValue;
				List<double[]> nodesPolygon = model.Nodes.GetEntities(t.Item1.NodeIDs).Select(n => n.Xyz).ToList();
				foreach (Tuple<IWeld, SolidWeldElementWrapper[]> tn in same)
				{
					double[] tnp = model.GetNodesAverageCoordinate(tn.Item1.NodeIDs);
					double[] proj = ProjectPointOnPolygon(tnp, nodesPolygon);
					double asd = Vector.Length(tnp, proj);
					if (asd.IsZero(1e-10))
					{
						continue;
					}

					minDist = Math.Min(minDist, asd);
					maxDist = (float)Math.Max(maxDist, asd);
				}
				var nextList = new List<Tuple<IWeld, SolidWeldElementWrapper[]>>();
				var nextListSurrounding = new List<int>();
				// Only matched welds at minDist are kept, ties included. For distances 2, 2 and 5,
				// the two at 2 are kept and the third is left out of this group.
				for (var i = 0; i < same.Count; i++)
				{
					Tuple<IWeld, SolidWeldElementWrapper[]> tn = same[i];
					double[] tnp = model.GetNodesAverageCoordinate(tn.Item1.NodeIDs);
					double[] proj = ProjectPointOnPolygon(tnp, nodesPolygon);
					double countny = Vector.Length(tnp, proj);
					// When every face in the group is coincident, minDist stays at double.MaxValue,
					// so all of them are kept.
					if (countny > minDist)
					{
						continue;
					}
					nextList.Add(tn);
					nextListSurrounding.Add(sc[i]);
				}
				var l = new List<Tuple<IWeld, SolidWeldElementWrapper[]>>();
				l.Add(t);
				l.AddRange(nextList);
				// Kept welds are marked as placed; matched welds that were left out go to
				// nonRelativeBefore, so each later forms a group of its own unless a group formed
				// before its turn claims it.
				candidates.UnionWith(nextListSurrounding);
				nonRelativeBefore.UnionWith(sc.Except(nextListSurrounding));
				mergedTuples.Add(l);
			}
			return mergedTuples;
		}
	}
}
