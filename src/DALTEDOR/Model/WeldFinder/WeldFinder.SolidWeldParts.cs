/*
 * Builds solid weld parts from groups of parallel connected welds by growing a node set outward
 * from the weld nodes across neighbouring solid face elements. GetConnectedSolidWeldParts drives
 * the flow: it seeds the node set for each merged weld tuple and picks a distance limit from
 * GetMaxPartsCenterDistance. It then grows the set with GetAllInnerNodesBetweenWeldParts when the
 * tuple has several welds, or with GetAllNodesExpandedByOnePart when it has one. Both growth
 * routines mutate the caller's node list and element sets in place and loop until a pass yields no
 * new candidate node. GetMergedWeldParts separately joins weld parts that share enough
 * non-intersection weld nodes.
 */
using Common;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Recognition;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALTEDOR.Model.WeldFinder
{
    public partial class WeldFinder : EntityIdTitle, IWeldFinder, IDisposable, IAnsysTreeNodeAttributes, IEntitiesByElementId
    {
		/// <summary>
		/// Repeats merge passes until a pass merges nothing. Example with all nodes as weld nodes
		/// and no intersections: A{1,2,3}, B{2,3,4}, C{4,5}. In pass 1, A absorbs B through nodes 2
		/// and 3, giving the node set {1,2,3,4}. C shares only node 4, so it stays alone, and the
		/// result is [[A,B],[C]]. Pass 2 again finds only node 4 shared and stops.
		/// </summary>
		private static List<List<WeldPartSolid>> GetMergedWeldParts(List<WeldPartSolid> weldParts, HashSet<int> weldNodes, HashSet<int> allIntersections)
		{

            // Each part starts as its own one-item list, so later passes can merge groups that
            // earlier passes built.
            List<List<WeldPartSolid>> mergedWeldParts = new List<List<WeldPartSolid>>(weldParts.Select(p => p.GetList()));

			while (true)
            {
                // Counts merges in this pass; zero means the grouping is stable and the outer loop
                // ends.
                int numberOfMerge = 0;
                List<List<WeldPartSolid>> newMergedWeldParts = new List<List<WeldPartSolid>>();

                // Marks lists already used in this pass, either as a seed or as absorbed, so no
                // list lands in two output groups.
                HashSet<int> mergedIndices = new HashSet<int>();

				for (int i = 0; i < mergedWeldParts.Count; i++)
				{
                    if (mergedIndices.Contains(i))
                    {
                        continue;
                    }

                    List<WeldPartSolid> wp1 = mergedWeldParts[i];
					// Only weld nodes count. This set grows as lists are absorbed, so a later j
					// can join through nodes brought in by an earlier absorbed list. A j skipped
					// before the set grew is retried in the next pass.
					HashSet<int> mergedWeldNodes = new HashSet<int>(wp1.SelectMany(p => p.NodeIds.Where(weldNodes.Contains)));

					List<WeldPartSolid> newMergedList = new List<WeldPartSolid>();
					mergedIndices.Add(i);
					newMergedList.AddRange(wp1);

					for (int j = 0; j < mergedWeldParts.Count; j++)
					{
                        if (mergedIndices.Contains(j))
                        {
                            continue;
                        }

						List<WeldPartSolid> wp2 = mergedWeldParts[j];
						int[] tuple1_2SameNodes = wp2.SelectMany(p => p.NodeIds.Where(weldNodes.Contains)).Distinct().ToArray();
						// Shared nodes that are intersections are ignored when testing whether two
						// lists belong together.
						int[] nonIntersectionNodes = tuple1_2SameNodes.Where(id => mergedWeldNodes.Contains(id) && !allIntersections.Contains(id)).ToArray();

						// A single shared node is not enough; at least two common non-intersection
						// weld nodes are required.
						if (nonIntersectionNodes.Length < 2)
						{
							continue;
						}

						// All of wp2's weld nodes are added, intersection nodes included, so they
						// can count toward further merges in this pass.
						mergedWeldNodes.UnionWith(tuple1_2SameNodes);
						newMergedList.AddRange(wp2);
						mergedIndices.Add(j);
						numberOfMerge++;
					}

					newMergedWeldParts.Add(newMergedList);
				}

                // The groups from this pass become the input of the next pass.
                mergedWeldParts = newMergedWeldParts.CloneList();
                if (numberOfMerge == 0)
                {
					break;
                }
            }

            return mergedWeldParts;
		}

		/// <summary>
		/// Returns one WeldPartSolid per merged tuple that has a face normal and at least one
		/// element. Its nodes are the grown node set, and its elements are the welds' own elements
		/// plus those accepted during growth.
		/// </summary>
		private static List<WeldPartSolid> GetConnectedSolidWeldParts(IModel model, List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> parallelConnectedWelds, double maxCenterDistanceAllParallelParts, List<INode> groupObjects, HashSet<int> solidElementsSet, HashSet<int> weldNodes)
		{
            List<WeldPartSolid> connectedWeldPartSolids = new List<WeldPartSolid>();
            foreach (List<Tuple<IWeld, SolidWeldElementWrapper[]>> tupules in parallelConnectedWelds)
			{
                List<List<Tuple<IWeld, SolidWeldElementWrapper[]>>> mergedTuples = GetMergedTuples(model, tupules);

				foreach (List<Tuple<IWeld, SolidWeldElementWrapper[]>> mergedTupple in mergedTuples)
				{					
                    // Distance limit used only by the single-weld growth.
                    double maxPartsCenterDistance = GetMaxPartsCenterDistance(model, maxCenterDistanceAllParallelParts, mergedTupple);
					SolidWeldElementWrapper[] allNeighbourWeldWrappers = mergedTupple.SelectMany(t => t.Item2).ToArray();

                    // The normal comes from the first wrapper only; a tuple with no wrappers is
                    // skipped.
                    double[] mergedPlaneNormal = allNeighbourWeldWrappers.FirstOrDefault()?.GetNormal();
                    if (mergedPlaneNormal == null)
                    {
                        continue;
                    }

					HashSet<int> tupleWeldNodes = new HashSet<int>(mergedTupple.SelectMany(t => t.Item1.NodeIDs).Distinct());
					
					int[] allPlaneNodeIds = allNeighbourWeldWrappers.SelectMany(p => p.GetFaceNodesIds()).Distinct().ToArray();
					int[] allPlaneWeldNodeIds = allPlaneNodeIds.Where(tupleWeldNodes.Contains).ToArray();
					// Face nodes not on the welds; the multi-weld growth starts with them marked
					// as rejected so it never adds them.
					int[] allPlaneNonWeldNodeIds = allPlaneNodeIds.ExcludeItems(allPlaneWeldNodeIds).ToArray();
					List<int> allNodes = groupObjects.Select(n => n.Id).ToList();
					// The first face node that is not a weld node of the tuple; it fixes which
					// side of the weld the growth moves toward. When it is null, no growth runs
					// and the part keeps only its seed nodes.
					INode notConnectedNode = model.Nodes.GetById(allPlaneNodeIds.FirstOrDefault(n => !tupleWeldNodes.Contains(n)));

					allNodes.Clear();
					// The seed for growth is the set of face nodes that are also weld nodes of
					// this tuple.
					allNodes.AddRange(allPlaneWeldNodeIds);

                    // Starts with the welds' own elements and receives every element the growth
                    // routines accept, which they get as elementsIncluded.
                    HashSet<int> tupleAllElements = new HashSet<int>(mergedTupple.SelectMany(t => t.Item1.ElementsIds).Distinct().ToList());
					HashSet<int> elementsExcluded = new HashSet<int>();

					// Several welds span a plane between the first two welds; a single weld
					// instead uses a plane built from its line and the face normal.
					if (mergedTupple.Count > 1 && notConnectedNode != null)
					{
						GetAllInnerNodesBetweenWeldParts(model, solidElementsSet, weldNodes, mergedTupple, notConnectedNode, allPlaneNonWeldNodeIds, allNodes, tupleAllElements, elementsExcluded);
					}
					else
					{
                        if (notConnectedNode != null)
                        {
							GetAllNodesExpandedByOnePart(model, solidElementsSet, weldNodes, mergedTupple, mergedPlaneNormal, notConnectedNode, allNodes, elementsExcluded, maxPartsCenterDistance, tupleAllElements);
						}
					}

					if (tupleAllElements.Any())
					{
						// The flag records whether the part came from more than one weld; id,
						// names and the third argument are left empty.
						connectedWeldPartSolids.Add(new WeldPartSolid(0, "", null, allNodes, tupleAllElements.ToList(), mergedTupple.Count > 1, ""));
					}
				}
			}

			return connectedWeldPartSolids;
		}

		/// <summary>
		/// Works against a reference plane that holds the first weld's line and the face normal.
		/// Each pass collects solid face elements touching allNodes, then rejects elements whose
		/// off-plane nodes are not on the chosen side. It also skips elements too far from the
		/// plane and proposes the nearest face's closest nodes as candidates. Each candidate goes
		/// either into allNodes or into outOfPlaneNodes. Both sets only grow and the candidates
		/// exclude them, so the loop ends once no new nodes appear.
		/// </summary>
		private static void GetAllNodesExpandedByOnePart(IModel model, HashSet<int> solidElementsSet, HashSet<int> weldNodes, List<Tuple<IWeld, SolidWeldElementWrapper[]>> mergedTupple, double[] planeNormal, INode notConnectedNode, List<int> allNodes, HashSet<int> elementsExcluded, double maxPartsCenterDistance, HashSet<int> elementsIncluded)
		{
			double[] weldNode1Xyz = model.Nodes.GetById(mergedTupple[0].Item1.NodeIDs[0]).Xyz;
			double[] weldNode2Xyz = model.Nodes.GetById(mergedTupple[0].Item1.NodeIDs[1]).Xyz;
			// The third plane point is the first weld node shifted by the negated normal, so the
			// plane contains the weld line and the normal direction.
			double[] weldNode1Xyz2 = (new ModelInterface.Node.Location(weldNode1Xyz) + new ModelInterface.Node.Location(planeNormal) * (-1))
				.Xyz;

			double[] projWeldNotConnectedNode = RecognitionMethods.ProjectPointOnLine(notConnectedNode.Xyz, weldNode1Xyz, weldNode2Xyz);			
			// After the flip below, this side vector has a non-negative dot product with the
			// vector from the first weld node to notConnectedNode, so it points toward that node's
			// side.
			ModelInterface.Node.Location vectorNotConnectedNode = new ModelInterface.Node.Location(Vector.GetVectorOfTwoPoints(notConnectedNode.Xyz, projWeldNotConnectedNode));

			double[] vectorWeldNode1 = (notConnectedNode.Location - new ModelInterface.Node.Location(weldNode1Xyz)).Xyz;
			Vector.NormalizeVector(ref vectorWeldNode1);
			double dotProduct = Vector.GetDotProduct3D(vectorNotConnectedNode.Xyz, vectorWeldNode1);
			if (dotProduct < 0)
			{
				vectorNotConnectedNode *= -1;
			}

			// Greatest distance from a node of the first weld to their average. Example: nodes at
			// (0,0,0) and (10,0,0) give centre (5,0,0) and limit 5. Projections farther than that
			// from the centre lie beyond the weld's span.
			double maxDistanceFromWeldCenter = double.MinValue;
			List<INode> weldCenterNodes = model.Nodes.GetEntities(mergedTupple[0].Item1.NodeIDs);
			double[] weldCenterNode = model.GetNodesAverageCoordinate(mergedTupple[0].Item1.NodeIDs);

			foreach (INode weldCenterNodeItem in weldCenterNodes)
			{
				double distToCenterNode = Vector.Length(weldCenterNodeItem.Xyz, weldCenterNode);
				if (distToCenterNode > maxDistanceFromWeldCenter)
				{
					maxDistanceFromWeldCenter = distToCenterNode;
				}
			}

			HashSet<int> outOfPlaneNodes = new HashSet<int>();

			while (true)
			{
				IEnumerable<IFaceElement> neighborsElements = model.Elements.GetEntities(model.GetElementsByNodes(allNodes).Where(solidElementsSet.Contains)).OfType<IFaceElement>();				
				List<int> allExpandedNodeIds = new List<int>();

				foreach (IFaceElement neighboreElement in neighborsElements)
				{
					// Holds a 1-based face id; -1 means no face was found.
					int closestFaceCount = -1;
					double minDistFrom = double.MaxValue;
					bool isClockWise = false;
					bool isParallelSurface = true;

					foreach (INode elementNode in neighboreElement.Nodes)
					{
						double[] elementProjNode = Vector.ProjectPointOnSurface(weldNode1Xyz, weldNode2Xyz, weldNode1Xyz2, elementNode.Xyz);
						if (weldNodes.Contains(elementNode.Id))
						{
							continue;
						}

						double[] projOfProjElementNodes = RecognitionMethods.ProjectPointOnLine(elementProjNode, weldNode1Xyz, weldNode2Xyz);
						double projLength = Vector.Length(projOfProjElementNodes, weldCenterNode);
						// Rounding to 6 places keeps nodes right at the weld ends from being
						// dropped by float noise.
						if (projLength.Round(6) > maxDistanceFromWeldCenter.Round(6))
						{
							continue;
						}

						double[] vectorProjToElement = Vector.GetVectorOfTwoPoints(elementProjNode, elementNode.Xyz);
						// Nodes lying in the plane give no direction. An element whose considered
						// nodes all lie in the plane keeps isParallelSurface true and passes the
						// side test.
						if (Vector.Length(vectorProjToElement).IsZero(1e-10))
						{
							continue;
						}

						isParallelSurface = false;

						Vector.NormalizeVector(ref vectorProjToElement);
						
						double angle = Vector.AngleBetweenVectorsInDegrees(vectorProjToElement, vectorNotConnectedNode.Xyz);

						// One node within 5 degrees of the side vector is enough to accept the
						// element's side.
						if (angle <= 5)
						{
							isClockWise = true;
							break;
						}
					}

					// The element has off-plane nodes but none on the chosen side.
					if (!isClockWise && !isParallelSurface)
					{
						elementsExcluded.Add(neighboreElement.Id);
						continue;
					}

					double minDistance = double.MaxValue;
					foreach (INode neighborsElementNode in neighboreElement.Nodes)
					{
						double distance = Vector.GetPointToSurfaceDistance(weldNode1Xyz, weldNode2Xyz, weldNode1Xyz2, neighborsElementNode.Xyz).Round(6);
						if (distance < minDistance)
						{
							minDistance = distance;
						}
					}

					// Example: with a limit of 4, an element whose closest node is 6 or more from
					// the plane is skipped. It is neither included nor excluded, so a later pass
					// can meet it again.
					if (minDistance >= maxPartsCenterDistance * 1.5)
					{
						continue;
					}

					for (int facesIndex = 0; facesIndex < neighboreElement.FaceCount; facesIndex++)
					{
						int facesId = facesIndex + 1;
						List<INode> neighborFace = neighboreElement.FaceNodes(facesId);
						foreach (INode faceNode in neighborFace)
						{
							double faceNodePlaneDist = Vector.GetPointToSurfaceDistance(weldNode1Xyz, weldNode2Xyz, weldNode1Xyz2, faceNode.Xyz).Round(6);
							// Picks the last face, in id order, that has a node at or below the
							// element's smallest rounded distance to the plane.
							if (faceNodePlaneDist <= minDistFrom && faceNodePlaneDist <= minDistance)
							{
								minDistFrom = faceNodePlaneDist;
								closestFaceCount = facesId;
							}
						}
					}

					if (closestFaceCount == -1)
					{
						elementsExcluded.Add(neighboreElement.Id);
						continue;
					}

					elementsIncluded.Add(neighboreElement.Id);

					List<int> existingOnSurfaceFaceIds = new List<int>();
					List<INode> finalFace = neighboreElement.FaceNodes(closestFaceCount);
					foreach (INode finalFaceNode in finalFace)
					{
						double finalFaceNodePlaneDist = Vector.GetPointToSurfaceDistance(weldNode1Xyz, weldNode2Xyz, weldNode1Xyz2, finalFaceNode.Xyz).Round(6);
						// Keeps only the chosen face's nodes at exactly the minimum distance;
						// these become candidates.
						if (!finalFaceNodePlaneDist.IsEqual(minDistFrom, 1e-10))
						{
							continue;
						}

						existingOnSurfaceFaceIds.Add(finalFaceNode.Id);
					}

					allExpandedNodeIds.AddRange(existingOnSurfaceFaceIds);
				}

				// Except also removes duplicates, so each candidate is checked once per pass.
				allExpandedNodeIds = allExpandedNodeIds
					.Except(allNodes)
					.Except(outOfPlaneNodes)
					.ToList();

				if (allExpandedNodeIds.Count == 0)
				{
					break;
				}

				foreach (int nodeId in allExpandedNodeIds)
				{					
                    double[] checkedNode = model.Nodes.GetById(nodeId).Xyz;
					double[] projectedPointOnSurface = Vector.ProjectPointOnSurface(weldNode1Xyz, weldNode2Xyz, weldNode1Xyz2, checkedNode);
					double[] projCheckedNode = RecognitionMethods.ProjectPointOnLine(projectedPointOnSurface, weldNode1Xyz, weldNode2Xyz);
					double[] vectorProjNode = (new ModelInterface.Node.Location(projCheckedNode) - new ModelInterface.Node.Location(projectedPointOnSurface)).Xyz;
					// A node whose plane projection lies on the weld line has no direction and is
					// rejected.
					if (Vector.Length(vectorProjNode).IsZero(1e-10))
					{
						outOfPlaneNodes.Add(nodeId);
						continue;
					}
					double distance = Vector.Length(checkedNode, projCheckedNode);
					if (distance > maxPartsCenterDistance)
					{
						outOfPlaneNodes.Add(nodeId);
						continue;
					}
					// The in-plane offset from the projection to the weld line must lie within 5
					// degrees of the face normal.
					double angle = Vector.AngleBetweenVectorsInDegrees(vectorProjNode, planeNormal);
					if (angle > 5)
					{
						outOfPlaneNodes.Add(nodeId);
						continue;
					}
					double centerNodeDist = Vector.Length(projCheckedNode, weldCenterNode);
					if (centerNodeDist.Round(6) > maxDistanceFromWeldCenter.Round(6))
					{
						outOfPlaneNodes.Add(nodeId);
						continue;
					}
					Vector.NormalizeVector(ref vectorProjNode);
					double dotProductVectors = Vector.GetDotProduct3D(vectorProjNode, vectorNotConnectedNode.Xyz);
					// Accepted only on the notConnectedNode side; every rejection is remembered in
					// outOfPlaneNodes.
					if (dotProductVectors >= 0)
					{
						allNodes.Add(nodeId);
						continue;
					}

					outOfPlaneNodes.Add(nodeId);
				}				
			}
		}

		/// <summary>
		/// Expects at least two tuples and uses the plane through the first weld's two nodes and
		/// the second weld's first node. The side vector is that plane's normal, flipped toward
		/// notConnectedNode. Elements already included or excluded are skipped, and there is no
		/// distance cutoff. A candidate is kept only if it lies between the two weld lines and is a
		/// weld node, lies in the plane, or lies on the chosen side.
		/// </summary>
		private static void GetAllInnerNodesBetweenWeldParts(IModel model, HashSet<int> solidElementsSet, HashSet<int> weldNodes, List<Tuple<IWeld, SolidWeldElementWrapper[]>> mergedTupple, INode notConnectedNode, int[] allPlaneNonWeldNodeIds, List<int> allNodes, HashSet<int> elementsIncluded, HashSet<int> elementsExcluded)
		{
			double[] weldNode1Xyz = model.Nodes.GetById(mergedTupple[0].Item1.NodeIDs[0]).Xyz;
			double[] weldNode2Xyz = model.Nodes.GetById(mergedTupple[0].Item1.NodeIDs[1]).Xyz;
			double[] weldNodeTup2StXyz = model.Nodes.GetById(mergedTupple[1].Item1.NodeIDs[0]).Xyz;
			double[] weldNodeTup2NdXyz = model.Nodes.GetById(mergedTupple[1].Item1.NodeIDs[1]).Xyz;

			ModelInterface.Node.Location vectorNotConnectedNode = new ModelInterface.Node.Location(Vector.GetSurfaceNormal(weldNode1Xyz, weldNode2Xyz, weldNodeTup2StXyz));
			double[] vectorWeldNode1 = (notConnectedNode.Location - new ModelInterface.Node.Location(weldNode1Xyz)).Xyz;
			Vector.NormalizeVector(ref vectorWeldNode1);
			double dotProduct = Vector.GetDotProduct3D(vectorNotConnectedNode.Xyz, vectorWeldNode1);
			if (dotProduct < 0)
			{
				vectorNotConnectedNode *= -1;
			}

			bool isParallelSurface = true;
			// The wrappers' own non-weld face nodes start out rejected, so growth can only move
			// away from those faces.
			HashSet<int> outOfPlaneNodes = new HashSet<int>(allPlaneNonWeldNodeIds);

			while (true)
			{
				IEnumerable<IFaceElement> neighborsElements = model.Elements.GetEntities(model.GetElementsByNodes(allNodes).Where(solidElementsSet.Contains)).OfType<IFaceElement>();
				List<int> allExpandedNodeIds = new List<int>();
				
				foreach (IFaceElement neighboreElement in neighborsElements)
				{
					//if this element has been checked before
					if (elementsIncluded.Contains(neighboreElement.Id) || elementsExcluded.Contains(neighboreElement.Id))
					{
						continue;
					}

					int closestFaceCount = -1;
					double minDistFrom = double.MaxValue;
					bool isClockWise = false;


					foreach (INode elementNode in neighboreElement.Nodes)
					{						
						double[] elementProjNode = Vector.ProjectPointOnSurface(weldNode1Xyz, weldNode2Xyz, weldNodeTup2StXyz, elementNode.Xyz);
						double[] vectorProjToElement = Vector.GetVectorOfTwoPoints(elementProjNode, elementNode.Xyz);
						if (Vector.Length(vectorProjToElement).IsZero(1e-10))
						{
							continue;
						}

						isParallelSurface = false;

						Vector.NormalizeVector(ref vectorProjToElement);
						double angle = Vector.AngleBetweenVectorsInDegrees(vectorProjToElement, vectorNotConnectedNode.Xyz);
						if (angle <= 5)
						{
							isClockWise = true;
							break;
						}
					}

					if (!isClockWise && !isParallelSurface)
					{
						elementsExcluded.Add(neighboreElement.Id);
						continue;
					}

					double minDistance = double.MaxValue;
					foreach (INode neighborsElementNode in neighboreElement.Nodes)
					{
						double distance = Vector.GetPointToSurfaceDistance(weldNode1Xyz, weldNode2Xyz, weldNodeTup2StXyz, neighborsElementNode.Xyz).Round(6);
						if (distance < minDistance)
						{
							minDistance = distance;
						}
					}

					for (int facesIndex = 0; facesIndex < neighboreElement.FaceCount; facesIndex++)
					{
						int facesId = facesIndex + 1;
						List<INode> neighborFace = neighboreElement.FaceNodes(facesId);
						foreach (INode faceNode in neighborFace)
						{
							double faceNodePlaneDist = Vector.GetPointToSurfaceDistance(weldNode1Xyz, weldNode2Xyz, weldNodeTup2StXyz, faceNode.Xyz).Round(6);
							if (faceNodePlaneDist <= minDistFrom && faceNodePlaneDist <= minDistance)
							{
								minDistFrom = faceNodePlaneDist;
								closestFaceCount = facesId;
							}
						}
					}

					if (closestFaceCount == -1)
					{
						elementsExcluded.Add(neighboreElement.Id);
						continue;
					}

					elementsIncluded.Add(neighboreElement.Id);

					List<int> existingOnSurfaceFaceIds = new List<int>();
					List<INode> finalFace = neighboreElement.FaceNodes(closestFaceCount);
					foreach (INode finalFaceNode in finalFace)
					{
						double finalFaceNodePlaneDist = Vector.GetPointToSurfaceDistance(weldNode1Xyz, weldNode2Xyz, weldNodeTup2StXyz, finalFaceNode.Xyz).Round(6);
						if (!finalFaceNodePlaneDist.IsEqual(minDistFrom, 1e-10))
						{
							continue;
						}

						existingOnSurfaceFaceIds.Add(finalFaceNode.Id);
					}

					allExpandedNodeIds.AddRange(existingOnSurfaceFaceIds);
				}

				allExpandedNodeIds = allExpandedNodeIds
					.Except(allNodes)
					.Except(outOfPlaneNodes)
					.ToList();

				if (allExpandedNodeIds.Count == 0)
				{
					break;
				}

				foreach (int nodeId in allExpandedNodeIds)
				{
					double[] exNode = model.Nodes.GetById(nodeId).Xyz;
					double[] prOnSur = Vector.ProjectPointOnSurface(weldNode1Xyz, weldNode2Xyz, weldNodeTup2StXyz, exNode);
					double[] exProNode1 = RecognitionMethods.ProjectPointOnLine(exNode, weldNode1Xyz, weldNode2Xyz);
					double[] exProNode2 = RecognitionMethods.ProjectPointOnLine(exNode, weldNodeTup2StXyz, weldNodeTup2NdXyz);

					//when exNode is out of weld1 and weld2 segment area
					double distAlongWeld1 = Vector.Length(exProNode1, exProNode2).Truncate(6);
					double distAlongWeld2 = Vector.Length(prOnSur, exProNode2).Truncate(6);
					double distAlongWeld3 = Vector.Length(prOnSur, exProNode1).Truncate(6);
					
					if (distAlongWeld2 + distAlongWeld3 > distAlongWeld1)
					{
						outOfPlaneNodes.Add(nodeId);
						continue;
					}

					double[] vectorExNodeProjNode = (new ModelInterface.Node.Location(exNode) - new ModelInterface.Node.Location(prOnSur)).Xyz;
					// Weld nodes and nodes lying in the plane are accepted without the side test.
					if (weldNodes.Contains(nodeId) || Vector.Length(vectorExNodeProjNode).IsZero(1e-10))
					{
						allNodes.Add(nodeId);
						continue;
					}

					Vector.NormalizeVector(ref vectorExNodeProjNode);
					double dotProductVectors = Vector.GetDotProduct3D(vectorExNodeProjNode, vectorNotConnectedNode.Xyz);
					// Off-plane nodes are kept only when they lie on the notConnectedNode side.
					if (dotProductVectors >= 0)
					{
						allNodes.Add(nodeId);
						continue;
					}

					outOfPlaneNodes.Add(nodeId);
				}
			}
		}

		/// <summary>
		/// For each pair of welds, takes the distance from the earlier weld's centre to the later
		/// weld's line. The pair counts only when the three-point angle is a valid number above 5
		/// degrees. The result is the largest such distance. Example: two parallel welds 3 apart
		/// give 3.
		/// </summary>
		private static double GetMaxPartsCenterDistance(IModel model, double maxCenterDistanceAllParallelParts, List<Tuple<IWeld, SolidWeldElementWrapper[]>> mergedTupple)
		{
			double maxPartsCenterDistance = -1;
			if (mergedTupple.Count > 1)
			{
				for (int ind = 0; ind < mergedTupple.Count - 1; ind++)
				{
					(IWeld weld, _) = mergedTupple[ind];
					double[] weldSelCenter = model.GetNodesAverageCoordinate(weld.NodeIDs);
					for (int ind2 = ind + 1; ind2 < mergedTupple.Count; ind2++)
					{
						Tuple<IWeld, SolidWeldElementWrapper[]> next = mergedTupple[ind2];
						INode weldNode1 = model.Nodes.GetById(next.Item1.NodeIDs[0]);
						INode weldNode2 = model.Nodes.GetById(next.Item1.NodeIDs[1]);
						
						double[] projSelCenter = RecognitionMethods.ProjectPointOnLine(weldSelCenter, weldNode1.Xyz, weldNode2.Xyz);
						double angle = Vector.AngleByThreePointsInDegrees(weldNode1.Xyz, weldNode2.Xyz, weldSelCenter);
						if (!angle.IsValue())
						{
							continue;
						}
						if (angle > 5)
						{
							double distance = Vector.Length(weldSelCenter, projSelCenter);
							if (distance > maxPartsCenterDistance)
							{
								maxPartsCenterDistance = distance;
							}
						}
					}
				}
			}

			// A single weld, or no qualifying pair, falls back to the limit shared by all parallel
			// parts.
			if (maxPartsCenterDistance == -1)
			{
				maxPartsCenterDistance = maxCenterDistanceAllParallelParts;
			}
			return maxPartsCenterDistance;
		}
	}
}
