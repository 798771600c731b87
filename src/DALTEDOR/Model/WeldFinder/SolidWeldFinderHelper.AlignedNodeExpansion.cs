/*
 * Widens a weld's node and element selection outward from the weld line into neighbouring solid
 * elements, keeping only geometry that lies inside a "frame" built around the weld. First the weld
 * line, a frame offset and the weld's largest radius are derived, and polygons are built from the
 * weld's free faces pushed along their normals. An iterative flood then adds corner nodes of
 * adjacent solid elements, rejecting each candidate that falls outside the frame polygons, beyond
 * the allowed height or radius, or on the wrong side of planeNormal. Finally the reached elements
 * are filtered by distance to the reference plane, position in the frame and face orientation. The
 * result is written back into the caller's allNodes and elementsIncluded sets.
 */
using Common;

using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Polygon;
using ModelInterface.Weld_Finder;

using DALTEDOR.Model.Recognition;

using SharedResources;

using System;
using System.Collections.Generic;
using System.Linq;

namespace DALTEDOR.Model.WeldFinder
{
	public static partial class SolidWeldFinderHelper
	{
		/// <summary>
		///     Новая версия получения узлов сварного шва с выравниванием фрейма через смещение исходя из нормалей соединения.
		/// </summary>
		private static void GetAllNodesExpandedByOnePart_Rev2(IModel model, HashSet<int> solidElementsSet, HashSet<int> weldNodes, Tuple<IWeld, SolidWeldElementWrapper[]> mergedTuple, double[] planeNormal, INode notConnectedNode, HashSet<int> allNodes, HashSet<int> elementsExcluded, double maxPartsCenterDistance, HashSet<int> elementsIncluded)
		{
			// Позиция соединения
			double[] tPoint1 = model.Nodes.GetById(mergedTuple.Item1.NodeIDs[0]).Xyz;
			// The first two weld nodes define the weld line; together with notConnectedNode they
			// also span the reference plane used by every later surface projection.
			double[] tPoint2 = model.Nodes.GetById(mergedTuple.Item1.NodeIDs[1]).Xyz;

			// Проекция начальной точки пилы на линию шва
			double[] tNotConnectedNodeProjection = RecognitionMethods.ProjectPointOnLine(notConnectedNode.Xyz, tPoint1, tPoint2);
			// Вектор от установленной начальной точки до линии шва
			Location tNormalToPoint = new Location(Vector.GetVectorOfTwoPoints(notConnectedNode.Xyz, tNotConnectedNodeProjection));
			double[] tDirectionToNode = (notConnectedNode.Location - new Location(tPoint1)).Xyz;
			Vector.NormalizeVector(ref tDirectionToNode);
			double tDotProduct = Vector.GetDotProduct3D(tNormalToPoint.Xyz, tDirectionToNode);
			// The offset vector is flipped when it points away from the node as seen from tPoint1,
			// so its sign no longer depends on where the projection landed.
			if (tDotProduct < 0)
			{
				tNormalToPoint *= -1;
			}
			// Half the node-to-line distance is the frame offset, e.g. a node 8 units from the
			// line gives faces pushed out by 4.
			double tSideLength = Vector.Length(tNormalToPoint.Xyz) / 2;
			double tMaxDiagonalLength = double.MinValue;

			List<INode> weldNodeObjects = model.Nodes.GetEntities(mergedTuple.Item1.NodeIDs);
			double[] commonCenter = model.GetNodesAverageCoordinate(mergedTuple.Item1.NodeIDs, ModelInterface.MeshType.Node);
			// The largest distance from any weld node to their average, rounded, is the radius
			// that later limits how far along the frame a node may project.
			foreach (var tNode in weldNodeObjects)
			{
				double tDist = Vector.Length(tNode.Xyz, commonCenter);
				if (tDist > tMaxDiagonalLength)
				{
					tMaxDiagonalLength = tDist.Round();
				}
			}

			// Only solid elements touching the weld that are not already in elementsIncluded are
			// examined.
			IFaceElement[] solidElements = model.Elements.GetEntities(model.GetElementsByNodes(mergedTuple.Item1.NodeIDs).Where(id => solidElementsSet.Contains(id) && !elementsIncluded.Contains(id)))
												.OfType<IFaceElement>().ToArray();

			List<SolidWeldElementWrapper> uniformWelds = new List<SolidWeldElementWrapper>();
			foreach (var solidElement in solidElements)
			{
				for (int i = 0; i < solidElement.FaceCount; i++)
				{
					if (!solidElement.FreeFace(i + 1, model.ElementsInNode))
					{
						continue;
					}
					// A free face counts only if at least two of its nodes are already selected,
					// i.e. it shares an edge with the current selection.
					if (solidElement.FaceNodeIds(i + 1).Count(n => allNodes.Contains(n)) < 2)
					{
						continue;
					}
					uniformWelds.Add(new SolidWeldElementWrapper(solidElement, (i + 1)));
				}
			}
			// With no such face, the weld's own element wrappers are used, so the polygon step
			// always has faces to work with.
			if (uniformWelds.Count == 0)
			{
				uniformWelds = new List<SolidWeldElementWrapper>(mergedTuple.Item2);
			}

			List<Location> tupleNormals = uniformWelds.Select(n => new Location(n.GetNormal())).Distinct().ToList();
			Polygon3D tupleNormalsPolygon = new Polygon3D(tupleNormals);

			List<Polygon3D> polygons = new List<Polygon3D>();
			var tNodeWithIndex = new Dictionary<int, List<Location>>();
			for (int i = 0; i < tupleNormalsPolygon.PolygonPointsOrdered.Count; i++)
			{
				// Normals are matched by rounded value within 1e-10, grouping every face that
				// shares one orientation.
				var normalWrappers = uniformWelds.Where(p => Vector.Length((new Location(p.GetNormal().Round()) - (Location)tupleNormalsPolygon.PolygonPointsOrdered[i]).Xyz).IsZero(1e-10));
				foreach (var normalWrapper in normalWrappers)
				{
					var nodes = model.Nodes.GetEntities(normalWrapper.GetFaceNodesIds().Where(mergedTuple.Item1.NodeIDs.Contains));
					List<ILocation> points = new List<ILocation>();
					foreach (var node in nodes)
					{
						// нужен равный отступ от угловых точек, не зависящий от нормали
						Location tMovedPoint = node.Location + new Location(normalWrapper.GetNormal()) * tSideLength;
						points.Add(node.Location);
						points.Add(tMovedPoint);
						// Each weld node collects one shifted point per face normal it sits on.
						if (tNodeWithIndex.ContainsKey(node.Id))
						{
							tNodeWithIndex[node.Id].Add(tMovedPoint);
						}
						else
						{
							tNodeWithIndex.Add(node.Id, tMovedPoint.GetList());
						}
					}

					polygons.Add(new Polygon3D(points));
				}
			}
			foreach (var keyValuePair in tNodeWithIndex)
			{
				// A node shifted along two or more distinct normals sits at a corner; a polygon of
				// those shifted points and the node itself fills the gap between adjacent face
				// frames.
				if (keyValuePair.Value.Distinct().Count() < 2)
				{
					continue;
				}
				Polygon3D prolygon = new Polygon3D(keyValuePair.Value.Union(model.Nodes.GetById(keyValuePair.Key).Location.GetArray()));
				polygons.Add(prolygon);
			}

			// The ten-pass cap applies only when a real distance limit was given or a height was
			// measured; with maxPartsCenterDistance at float.MaxValue and maxHeight untouched, the
			// loop runs until no new nodes appear.
			int allowedWhileIterations = 10;
			int whileCounter = 0;
			double maxHeight = maxPartsCenterDistance * 2;
			HashSet<int> currExcludedNodes = new HashSet<int>();
			HashSet<int> currIncludedNodes = new HashSet<int>(allNodes);
			while (true)
			{
				if (whileCounter >= allowedWhileIterations && (maxPartsCenterDistance.IsNotEqual(float.MaxValue, 1e-10) || maxHeight.IsNotEqual(maxPartsCenterDistance * 2, 1e-10)))
				{
					break;
				}
				whileCounter++;
				// The search front grows cumulatively, so each pass reaches one more layer of
				// elements.
				currIncludedNodes.UnionWith(allNodes);

				IEnumerable<IFaceElement> add = model.Elements.GetEntities(model.GetElementsByNodes(currIncludedNodes).Where(solidElementsSet.Contains).Except(elementsIncluded)).OfType<IFaceElement>();

				int tCountBeforeAdd = allNodes.Count;
				List<int> nodesToAdd = new List<int>();
				// Candidates are the corner nodes of newly reached elements that are neither
				// selected nor already rejected.
				nodesToAdd = add.SelectMany(e => e.GetCornerNodesIds()).Distinct().Except(allNodes).Except(currExcludedNodes).ToList();

				if (nodesToAdd.Count == 0)
				{
					break;
				}

				// Reached elements are marked included even if none of their nodes pass, so they
				// are not revisited.
				elementsIncluded.UnionWith(add.Select(e => e.Id));

				foreach (var node in nodesToAdd)
				{
					// Нужно для того, чтобы определить максимальную высоту соединения
					if (weldNodes.Contains(node))
					{
						INode tNodeToProjectOnLine = model.Nodes.GetById(node);
						double[] projectedOnLine = RecognitionMethods.ProjectPointOnLine(tNodeToProjectOnLine.Xyz, tPoint1, tPoint2);
						double distanceToTopWall = (Vector.Length(projectedOnLine, tNodeToProjectOnLine.Xyz)).Round(6);
						// Candidate weld nodes off the weld line set maxHeight to their distance,
						// if it does not exceed maxPartsCenterDistance; the last such node wins.
						// maxHeight starts at twice that distance, e.g. 10 gives 20.
						if (distanceToTopWall.IsNotZero())
						{
							bool isCorrect = distanceToTopWall <= maxPartsCenterDistance;
							if (!isCorrect)
							{
								continue;
							}

							maxHeight = distanceToTopWall;
						}
					}
				}

				foreach (int node in nodesToAdd)
				{
					double[] nodePoint = model.Nodes.GetById(node).Xyz.Round();
					double[] projected2 = Vector.ProjectPointOnSurface(tPoint1, tPoint2, notConnectedNode.Xyz, nodePoint);
					Location centerAndProjectedVector = new Location(projected2) - new Location(nodePoint);
					// A node whose offset to the reference plane points against planeNormal (angle
					// over 90°) lies on the wrong side and is rejected permanently.
					double angle = Vector.AngleBetweenVectorsInDegrees(centerAndProjectedVector.Xyz, planeNormal);
					if (angle > 90)
					{
						currExcludedNodes.Add(node);
						continue;
					}

					// The first frame polygon containing the node's plane projection is used; none
					// means the node is outside the frame.
					Polygon3D tDebug = polygons.FirstOrDefault(f => (f.IsPointInsidePolygon(projected2.Round())));
					if (tDebug == null)
					{
						// Если точки лежат вне полигона фрейма, то не выбираем их
						currExcludedNodes.Add(node);
						continue;
					}
					// The polygon's points that coincide with weld nodes give the frame line;
					// fewer than two leaves the node undecided rather than rejected, so it may be
					// retried in a later pass.
					INode[] nodesArray = tDebug.PolygonPointsOrdered.Select(n => weldNodeObjects.FirstOrDefault(p => Vector.Length(p.Location.Xyz, n.Xyz).IsZero(1e-10))).Where(n => n != null).ToArray();

					if (nodesArray.Length < 2)
					{
						continue;
					}
					var node0 = nodesArray[0];
					var node1 = nodesArray[1];
					// Projecting onto the plane through the frame line, then onto the line, yields
					// the node's foot on the frame.
					double[] tPart1ProjectionOnPlane = Vector.ProjectPointOnSurface(node0.Xyz, node1.Xyz, notConnectedNode.Xyz, nodePoint).Round();
					double[] tPart1RealNodeProjection = RecognitionMethods.ProjectPointOnLine(tPart1ProjectionOnPlane, node0.Xyz, node1.Xyz).Round();
					// Вектор от проекции на плоскость до проекции на линию фрейма
					double[] tPlaneToLineVector = (new Location(tPart1RealNodeProjection) - new Location(tPart1ProjectionOnPlane)).Xyz;

					// Проекция центра соединения на линию фрейма
					Location part1RealNodeProjectionOnCenter = new Location(RecognitionMethods.ProjectPointOnLine(commonCenter, node0.Xyz, node1.Xyz));

					// Вектор от проекции центра соединения до самого центра соединения
					Location vectorBetweenCenterAndAnalysedNodeProjection = new Location(commonCenter) - part1RealNodeProjectionOnCenter;

					if (Vector.Length(vectorBetweenCenterAndAnalysedNodeProjection.Xyz).IsNotZero(1e-10))
					{
						double tVectorsAngle = Vector.AngleBetweenVectorsInDegrees(vectorBetweenCenterAndAnalysedNodeProjection.Xyz, tPlaneToLineVector);
						// When the weld centre is off the frame line, a plane-to-line vector
						// pointing away from the centre (over 90°) puts the node outside the frame
						// and rejects it.
						if (Vector.Length(tPlaneToLineVector).IsNotZero(0.0001) && tVectorsAngle > 90)
						{
							currExcludedNodes.Add(node);
							continue;
						}
					}

					// The height above the frame must not exceed maxHeight, allowing 1% tolerance.
					double tProjectedOnFrameDistance = Vector.Length(nodePoint, tPart1RealNodeProjection).Round(6);
					if (tProjectedOnFrameDistance > maxHeight &&
						!tProjectedOnFrameDistance.IsEqualPercents(maxHeight, 0.01))
					{
						currExcludedNodes.Add(node);
						continue;
					}

					double tAnalysedNodeDistance = Vector.Length(tPart1RealNodeProjection, commonCenter).Round(6);

					// Если расстояние до проекции центра больше, чем максимальное расстояне соединения, то узел не обрабатывается
					if (tAnalysedNodeDistance > tMaxDiagonalLength)
					{
						currExcludedNodes.Add(node);
						continue;
					}

					allNodes.Add(node);
				}

				// A pass that adds nothing ends the expansion even if candidates remain.
				if (tCountBeforeAdd == allNodes.Count)
				{
					break;
				}
			}

			IFaceElement[] addedElements = model.Elements.GetEntities(elementsIncluded).OfType<IFaceElement>().ToArray();
			bool hasSharpAngles = false;
			// The weld's own elements are always kept in the result.
			HashSet<int> result = new HashSet<int>(mergedTuple.Item1.ElementsIds);
			HashSet<int> excludedElementsIds = new HashSet<int>();
			List<INode> localNodes = model.Nodes.GetEntities(allNodes);
			// The farthest selected node from the reference plane bounds how far element centres
			// may lie from it; with no nodes there is no bound.
			double maxDistanceToSurface = localNodes.Count > 0 ? localNodes.Max(n => Vector.GetPointToSurfaceDistance(tPoint1, tPoint2, notConnectedNode.Xyz, n.Xyz)) : double.MaxValue;
			foreach (var element in addedElements)
			{
				if (!element.NodesIDs.Any(allNodes.Contains))
				{
					continue;
				}
				if (result.Contains(element.Id))
				{
					continue;
				}
				var elCenter = element.GetCenterArray;
				double[] projectedOnSurface = Vector.ProjectPointOnSurface(tPoint1, tPoint2, notConnectedNode.Xyz, elCenter).Round();
				double elemToParallelDist = Vector.GetPointToSurfaceDistance(tPoint1, tPoint2, notConnectedNode.Xyz, elCenter).Round();
				if(elemToParallelDist > maxDistanceToSurface)
				{
					continue;
				}
				// A centre projecting outside every polygon is still accepted if the direction
				// from the nearest polygon centre is within 60° of the nearest weld face normal.
				if (!polygons.Any(p => p.IsPointInsidePolygon(projectedOnSurface)))
				{
					var minDistanceToPolygon = polygons.Min(p => Vector.Length(projectedOnSurface, p.CenterAverageCoordinate.Xyz));
					var closestPolygon = polygons.FirstOrDefault(p => Vector.Length(projectedOnSurface, p.CenterAverageCoordinate.Xyz).Equals(minDistanceToPolygon));
					if (closestPolygon == null)
					{
						continue;
					}
					var normalPolToCenter = Vector.GetVectorOfTwoPoints(closestPolygon.CenterAverageCoordinate.Xyz, projectedOnSurface);
					var minDistanceToWeldElement = uniformWelds.Min(w => Vector.Length(projectedOnSurface, w.SolidElement.GetCenterArray));
					var closestWeldElement = uniformWelds.FirstOrDefault(w => Vector.Length(projectedOnSurface, w.SolidElement.GetCenterArray).Equals(minDistanceToWeldElement));
					if (closestWeldElement == null)
					{
						continue;
					}
					var tAngle = Vector.AngleBetweenVectorsInDegrees(normalPolToCenter, closestWeldElement.GetNormal());
					if (tAngle > 60)
					{
						continue;
					}
				}

				for (int i = 0; i < element.FaceCount; i++)
				{
					int numFace = i + 1;
					if (!element.FreeFace(numFace, model.ElementsInNode))
					{
						continue;
					}
					double[] normalToFace = element.NormalToFace(numFace);
					double face = Vector.AngleBetweenVectorsInDegrees(normalToFace, planeNormal).Round(3);
					// A free face almost opposite planeNormal (175° or more) marks the selection
					// as having sharp angles; angles above 90 are folded, e.g. 120 becomes 60, and
					// any face still over 5° flags the element for exclusion.
					if (face >= 175)
					{
						hasSharpAngles = true;
					}
					if(face > 90)
						face = 180 - face;
					if (face > 5)
					{
						excludedElementsIds.Add(element.Id);
					}
				}

				// At least one element node must project inside a frame polygon.
				bool pointIsInside = false;
				foreach (var node in element.Nodes)
				{
					double[] projectedOnMinMaxSurface = Vector.ProjectPointOnSurface(tPoint1, tPoint2, notConnectedNode.Xyz, node.Xyz).Round();
					if (polygons.Any(p => p.IsPointInsidePolygon(projectedOnMinMaxSurface)))
					{
						pointIsInside = true;
						break;
					}
				}
				// Проверка, что элемент лежит внутри прямоугольника
				if (!pointIsInside)
				{
					continue;
				}

				var tVectToAnalysed = Vector.GetVectorOfTwoPoints(elCenter, projectedOnSurface);
				// The element centre must not lie beyond the plane in the planeNormal direction.
				double tAngleToSurface = Vector.AngleBetweenVectorsInDegrees(tVectToAnalysed, planeNormal).Round(3);
				if (tAngleToSurface > 90)
				{
					continue;
				}
				result.Add(element.Id);
			}

			// Without sharp angles the selection collapses back to the weld nodes and only their
			// adjacent elements that are in the result and have no tilted free face survive.
			if (!hasSharpAngles)
			{
				allNodes.Clear();
				allNodes.UnionWith(mergedTuple.Item1.NodeIDs);
				var excludedElements = (model.GetElementsByNodes(allNodes)).Except(excludedElementsIds);
				var resultElements = excludedElements.Intersect(result);
				result = new HashSet<int>(resultElements);
			}
			else
			{
				// With sharp angles the expanded nodes are kept, limited to corners of the
				// resulting elements.
				var nodes = model.GetCornerNodesByElements(result).Intersect(allNodes).ToArray();
				allNodes.Clear();
				allNodes.UnionWith(nodes);
			}
			// elementsIncluded is overwritten with the result, returning it to the caller.
			elementsIncluded.Clear();
			elementsIncluded.UnionWith(result);
		}
	}
}
