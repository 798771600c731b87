/*
 * Geometric and topological helpers for the stiffened panel finder: they work on mesh nodes,
 * element edges and panel edges, and roll up panels and stiffeners across sections. Node helpers
 * pick the best-aligned neighbour of a border node and detect direction reversals in node chains.
 * SplitConnectedGroups breaks a node group at branch nodes into ordered chains. Edge helpers find
 * the nearest edge and border node and intersect lines stretched to three times the longest edge
 * length. FindAttachedElementsModified performs one non-recursive growth step of an element group
 * across panel borders. The rest read the class's Sections and Model.
 */
using ModelInterface;
using ModelInterface.Node;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Recognition;
using System;
using System.Collections.Generic;
using System.Linq;

using Common;
using Entity;


using SharedResources.Message;
using SharedResources;
using ModelInterface.Elements;
using DALTEDOR.Model.PanelFinders;
using System.Security;
using ModelInterface.Stiffened_Panel_Finder;

namespace DALTEDOR.Model.PanelFindersNew
{
	public partial class StiffenedPanelFinder : EntityIdTitle, IStiffenedPanelFinder
	{
		/// <summary>
		/// Considers only neighbours that share an element edge with the border node. It sorts them
		/// by the angle between `direction` and the vector from the border node to each neighbour.
		/// It returns the smallest-angle node, or the largest-angle node when reversed. With no
		/// such neighbour, the default tuple makes the result 0.
		/// </summary>
		private int GetFirstGapNode(IModel model, INode borderNode, double[] direction, bool isReverseDirection)
		{
			var nodeNeighbours = RecognitionMethods.GetAttachedEntities(model, new int[] { borderNode.Id }, MeshType.Node)
			.Where(n => n != borderNode.Id && borderNode.Elements.Any(el => el.AreNodesNeighbours(borderNode.Id, n)));

			var angleNodes = nodeNeighbours.Select(x => (x, Vector.AngleBetweenVectorsInDegrees(direction, Vector.GetVectorOfTwoPoints(borderNode.Xyz, model.Nodes.GetById(x).Xyz)))).OrderBy(x => x.Item2);

			return isReverseDirection ? angleNodes.LastOrDefault().Item1 : angleNodes.FirstOrDefault().Item1;
		}

		/// <summary>
		/// Builds unit vectors between consecutive nodes in the order GetEntities returns them. It
		/// reports a bend when any segment turns more than 90 degrees from the first. For example,
		/// a chain going +x then -x gives 180 and returns true. With fewer than two nodes the
		/// vector list is empty, so Any returns false without reading index 0.
		/// </summary>
		private bool CheckIfNodesGroupHaveBending(IModel model, int[] nodeIds)
		{
			List<INode> nodes =  model.Nodes.GetEntities(nodeIds);
			List<double[]> vectorBetweenNeighbours = new List<double[]>();

			for (int i =0; i < nodes.Count - 1; i++)
			{

				double[] v = Vector.GetVectorOfTwoPoints(nodes[i].Xyz, nodes[i + 1].Xyz);

				Vector.NormalizeVector(ref v);
				vectorBetweenNeighbours.Add(v);
			}

			if (vectorBetweenNeighbours.Any(v =>Vector.AngleBetweenVectorsInDegrees(vectorBetweenNeighbours[0], v) > 90))
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Nodes with more than two edge neighbours inside planeElements are branch nodes. If there
		/// are none, the whole group comes back as one array. Otherwise the branch nodes are
		/// removed and the rest is re-chained and ordered. Each branch node, with its outside
		/// neighbour, is then appended to the chains that touch that neighbour. Any exception is
		/// logged and yields an empty list.
		/// </summary>
		private List<int []> SplitConnectedGroups(List<int> group, IModel model, HashSet<int> planeElements)
		{
			try
			{

			List<int[]> newGroup = new List<int[]>();
			HashSet<int> groupHashSet = group.ToHashSet();
			List<int> nodeIds = new List<int>();

			foreach (var i in group)
			{
				var linkedElements = model.Nodes.GetById(i).Elements.Where(el=>planeElements.Contains(el.Id));
				List<int> connectedElementNodes = new List<int>();
				HashSet<int> connectedElements = RecognitionMethods.GetAttachedEntities(model, i.GetArray(), MeshType.Node).Where(n=>n!=i).ToHashSet();

				foreach (IElement element in linkedElements)
				{
					connectedElementNodes.AddRange(connectedElements.Where(x => x!=i && element.AreNodesNeighbours(i, x)));
				}

				connectedElementNodes = connectedElementNodes.Distinct().ToList();

				if (connectedElementNodes.Count>2)// if there connected elements for more than 2 and linked only with two nodes => this means that node is definately should not be considered as part of continuous line (cannot be split)
				{
					nodeIds.Add(i);// this node connected to more than 2 nodes - cannot split
				}

			}

			if (!nodeIds.Any())
			{
				return new List<int[]>() { group.ToArray() };
			}

			List<int> mainElements = group.ToList();// clone list



			// Because `neighbours` keeps growing inside the loop, a later branch node's set also
			// holds outside nodes attached to earlier entries, not only to itself.
			Dictionary<int, HashSet<int>> neighboursPerIndex = new Dictionary<int, HashSet<int>>();
			List<int> neighbours = new List<int>();
			neighbours.AddRange(nodeIds);

			// to find closest neighbours for complicated panel with bending geometry
			foreach (var i in nodeIds)
			{
				var attachedNeighbours = RecognitionMethods.GetAttachedEntities(model, neighbours, MeshType.Node).Where(n => !groupHashSet.Contains(n)).ToHashSet();
				neighbours.AddRange(attachedNeighbours);
				neighboursPerIndex.Add(i, attachedNeighbours);
			}

			neighbours = neighbours.Distinct().ToList();

			foreach(int n in neighbours)
			{
				mainElements.Remove(n);
			}

			// Removing branch nodes here is what cuts the group into separate connected chains.
			// Each chain is then re-sorted along the plane elements.
			var listOfGroup = RecognitionMethods.GetConnectedNeighbourSortedNodesGroups(model, mainElements, new HashSet<int>(), false, planeElements);

			for (int i = 0; i < listOfGroup.Count; i++)
			{
				listOfGroup[i] = model.GetOrderedNodes(listOfGroup[i], planeElements).ToArray();
			}

			foreach (var kp in neighboursPerIndex)
			{
				List<int> indexesUsed = new List<int>();

				foreach (var i in kp.Value)
				{
					HashSet<int> attachedNeighbours = RecognitionMethods.GetAttachedEntities(model, i.GetArray(), MeshType.Node).Where(n => !groupHashSet.Contains(n)).ToHashSet();

					List<int> indexes = new List<int>();

					// A chain qualifies only when exactly two of its nodes are attached to this
					// outside neighbour.
					var listOfGr = listOfGroup.Where(x => x.Intersect(attachedNeighbours).Count() == 2).ToList();

					foreach (var li in listOfGr)
					{
						indexes.Add(listOfGroup.IndexOf(li));
					}

					for (int index = 0; index < indexes.Count; index++)
					{
						// indexesUsed lets each chain receive at most one neighbour/branch pair
						// per branch node, even if several neighbours qualify.
						if (indexesUsed.Any(x=>x== indexes[index]))
						{
							continue;
						}

						// The pair is appended after ordering, so it sits at the chain's end
						// regardless of its geometric position.
						List<int> list = new List<int>(listOfGroup[indexes[index]]);
						list.Add(i);
						list.Add(kp.Key);
						listOfGroup[indexes[index]] = list.ToArray();
						indexesUsed.Add(indexes[index]);
					}
				}
			}

			return listOfGroup;
			}
			catch (Exception ex)
			{
				Logger.Log(ex);
				return new List<int[]>();
			}

		}
		/// <summary>
		/// Returns the node itself when there is no edge and null when the edge has no nodes. The
		/// angle is folded into 0 to 90 degrees so the sign of borderDirection does not matter. For
		/// example, 170 becomes 10, and the edge node whose vector to `node` is most parallel to
		/// the direction wins.
		/// </summary>
		private INode GetClosestBorderNode(IModel model, PanelEdge closestEdge, INode node, double[] borderDirection)
		{
			if (closestEdge == null)
				return node;

			double minAngle = 360;
			INode closestBorderNode = null;

			foreach (int n in closestEdge.NodesIds)
			{
				INode closestEdgeNode = model.Nodes.GetById(n);
				double[] currentVector = Vector.GetVectorOfTwoPoints(closestEdgeNode.Xyz, node.Xyz);
				double angle = Vector.AngleBetweenVectorsInDegrees(borderDirection, currentVector);

				if (angle > 90)
					angle = 180 - angle;

				if (angle < minAngle)
				{
					minAngle = angle;
					closestBorderNode = closestEdgeNode;
				}
			}

			return closestBorderNode;
		}

		/// <summary>
		/// Measures each edge's distance as the distance to its infinite line, not to the segment.
		/// Because of `&gt;=`, ties go to the later edge in the list. An empty list or an exception
		/// yields null.
		/// </summary>
		private PanelEdge GetClosestEdge(List<PanelEdge> notCollinearEdges, INode node)
		{
			try
			{

				if (notCollinearEdges.Count == 0)
					return null;

				PanelEdge closestEdge = notCollinearEdges[0];
				double closestDistance = RecognitionMethods.PointToLineDistance(closestEdge.StartLocation, closestEdge.EndLocation, node.Location);
				double tempDistance = closestDistance;

				for (int i = 1; i < notCollinearEdges.Count; i++)
				{
					PanelEdge currentEdge = notCollinearEdges[i];
					tempDistance = RecognitionMethods.PointToLineDistance(currentEdge.StartLocation, currentEdge.EndLocation, node.Location);

					if (closestDistance >= tempDistance)
					{
						closestDistance = tempDistance;
						closestEdge = currentEdge;
					}
				}

				return closestEdge;
			}
			catch (Exception ex)
			{
				Logger.Log(ex);
				return null;
			}

		}

		/// <summary>
		/// Both segments lie on the start–end line, one centred on each node and reaching 3 ×
		/// longestEdgeDistance each way. An edge crossing both segments is added twice.
		/// </summary>
		private List<PanelEdge> GetAllIntersectedEdges(List<PanelEdge> notCollinearEdges, INode startNode, INode endNode, float longestEdgeDistance)
		{
			if (notCollinearEdges.Count == 0)
				return new List<PanelEdge>();

			double[] vect = (startNode.Location - endNode.Location).Xyz.ToArray();
			Vector.NormalizeVector(ref vect);

			Location lineVect = new Location(vect);

			Location sp = startNode.Location + lineVect * longestEdgeDistance * 3;
			Location sn = startNode.Location - lineVect * longestEdgeDistance * 3;

			Location ep = endNode.Location + lineVect * longestEdgeDistance * 3;
			Location en = endNode.Location - lineVect * longestEdgeDistance * 3;

			List<PanelEdge> intersectedEdges = new List<PanelEdge>();

			foreach (PanelEdge pe in notCollinearEdges)
			{
				Location p1 = (Location)pe.StartLocation;
				Location p2 = (Location)pe.EndLocation;

				ILocation intersectionPoint1 = RecognitionMethods.GetLineSegementsIntersection(sp, sn, p1, p2, true);

				if (intersectionPoint1 != null)
				{
					intersectedEdges.Add(pe);
				}

				ILocation intersectionPoint2 = RecognitionMethods.GetLineSegementsIntersection(ep, en, p1, p2, true);

				if (intersectionPoint2 != null)
				{
					intersectedEdges.Add(pe);
				}
			}

			return intersectedEdges;
		}


		/// <summary>
		/// Casts a ray of length 3 × longestEdgeDistance backward from startNode when intersectLeft
		/// is set, otherwise forward from endNode. It returns the hit from the first edge in list
		/// order, not the nearest one. Edge endpoints come from the class Model by node id, not
		/// from the edge's stored locations.
		/// </summary>
		private ILocation GetIntersectionPointOfLineToClosestEdge(List<PanelEdge> notCollinearEdges, double[] startNode, double[] endNode, float longestEdgeDistance, bool intersectLeft)
		{
			if (notCollinearEdges.Count == 0)
				return null;

			double[] lineDirection = Vector.GetVectorOfTwoPoints(startNode, endNode);
			Vector.NormalizeVector(ref lineDirection);

			var lineDirectionDouble = new Location(lineDirection);

			var startNodeVector = new Location(startNode);
			var endNodeVector = new Location(endNode);

			Location lineStart, lineEnd;

			if (intersectLeft)
			{
				lineStart = startNodeVector;
				lineEnd = lineStart - lineDirectionDouble * (longestEdgeDistance * 3);
			}
			else
			{
				lineStart = endNodeVector;
				lineEnd = lineStart + lineDirectionDouble * (longestEdgeDistance * 3);
			}

			foreach (PanelEdge pe in notCollinearEdges)
			{
				Location p1 = (Location)Model.Nodes.GetById(pe.StartNodeId).Location.Clone();
				Location p2 = (Location)Model.Nodes.GetById(pe.EndNodeId).Location.Clone();

				ILocation intersectionPoint = RecognitionMethods.GetLineSegementsIntersection(lineStart, lineEnd, p1, p2, true);

				if (intersectionPoint != null)
				{
					return intersectionPoint;
				}
			}

			return null;
		}

		/// <summary>
		/// `borders` and `borderTypes` are indexed by node id, and each border list is parallel to
		/// its type list. Every corner edge of the element, including the closing last-to-first
		/// edge, is examined from its first node. A missing border entry, or a plain border, lets
		/// through every panel element sharing both nodes. A beam or predefined girder border lets
		/// through only plane elements. Elements already in elemsChecked are skipped. The caller
		/// must repeat the call to grow the group further.
		/// </summary>
		public void FindAttachedElementsModified(ref HashSet<int> elemsChecked, HashSet<int> group, List<int>[] borders, List<PanelFinderBorderType>[] borderTypes, IElement element, IModel model, int[] panelElements, int[] panelPlatesElementsOnly, HashSet<int> panelElementsExist)
		{
			if (element == null || borders == null)
			{
				return;
			}

			if (elemsChecked.Contains(element.Id))
			{
				return;
			}


			List<int> cur = new List<int>();
			bool anyAdded = false;

			for (int i = 0; i <= element.CornerNodesCount - 1; i++)
			{

				// A corner node with no border list contributes nothing, even for the edge leading
				// to its neighbour.
				if (borders[element.Nodes[i].Id] == null)
				{
					continue;
				}

				// Closing edge from the last corner node back to the first corner node.
				if (i == element.CornerNodesCount - 1)
				{
					int k = borders[element.Nodes[i].Id].IndexOf(element.Nodes[0].Id);

					if (k == -1)
					{
						var crosses = model.ElementsInNode[element.Nodes[i].Id].Intersect(model.ElementsInNode[element.Nodes[0].Id]).Where(panelElementsExist.Contains);

						foreach (int c in crosses)
						{

							if (elemsChecked.Contains(c))
							{
								continue;
							}
							cur.Add(c);

						}
					}
					else
					{
						if (borderTypes[element.Nodes[i].Id][k] != PanelFinderBorderType.BeamBorder && borderTypes[element.Nodes[i].Id][k] != PanelFinderBorderType.PredefinedGirderBorder)
						{
							var crosses = model.ElementsInNode[element.Nodes[i].Id].Intersect(model.ElementsInNode[element.Nodes[0].Id]).Where(panelElementsExist.Contains);

							foreach (int c in crosses)
							{

								if (elemsChecked.Contains(c))
								{
									continue;
								}
								cur.Add(c);

							}

						}
						else
						{
							var crosses = model.ElementsInNode[element.Nodes[i].Id].Intersect(model.ElementsInNode[element.Nodes[0].Id]).Where(panelElementsExist.Contains);
							var crossesPlates = model.GetElementsByTopology(DaltedorElementTopology.Plane, crosses);

							foreach (int c in crossesPlates)
							{

								if (elemsChecked.Contains(c))
								{
									continue;
								}
								cur.Add(c);

							}
						}
					}



				}
				else
				{

					int j = borders[element.Nodes[i].Id].IndexOf(element.Nodes[i + 1].Id);

					if (j == -1)
					{
						var crosses = model.ElementsInNode[element.Nodes[i].Id].Intersect(model.ElementsInNode[element.Nodes[i + 1].Id]).Where(panelElementsExist.Contains).ToArray();

						for (int m = 0; m <= crosses.Length-1; m++)
						{
							if (elemsChecked.Contains(crosses[m]))
							{
								continue;
							}
							cur.Add(crosses[m]);
						}

					}
					else
					{
						if (borderTypes[element.Nodes[i].Id][j] != PanelFinderBorderType.BeamBorder && borderTypes[element.Nodes[i].Id][j] != PanelFinderBorderType.PredefinedGirderBorder)
						{
							var crosses = model.ElementsInNode[element.Nodes[i].Id].Intersect(model.ElementsInNode[element.Nodes[i + 1].Id]).Where(panelElementsExist.Contains);

							foreach (int c in crosses)
							{

								if (elemsChecked.Contains(c))
								{
									continue;
								}
								cur.Add(c);

							}

						}
						else
						{
							var crosses = model.ElementsInNode[element.Nodes[i].Id].Intersect(model.ElementsInNode[element.Nodes[i + 1].Id]).Where(panelElementsExist.Contains);
							var crossesPlates = model.GetElementsByTopology(DaltedorElementTopology.Plane, crosses);

							foreach (int c in crossesPlates)
							{

								if (elemsChecked.Contains(c))
								{
									continue;
								}
								cur.Add(c);

							}
						}
					}


				}




			}


			cur = cur.Distinct().ToList();



			// The element is marked only after its neighbours are collected, so a later call on it
			// returns at the earlier check.
			elemsChecked.Add(element.Id);

			for (int i = 0; i <= cur.Count - 1; i++)
			{
				if (group.Contains(cur[i]))
				{
					continue;
				}

				group.Add(cur[i]);
				anyAdded = true;
			}



			cur.Clear();

			// If no new element was found, the element itself is still placed in the group.
			if (anyAdded == false)
			{
				if (!group.Contains(element.Id))
				{
					group.Add(element.Id);
				}
			}


		}

		private void CheckOnElementDuplicates(List<IPanelFinderSection> sections, bool showMessage)
		{
			CheckOnElementDuplicates(GetAllPlatesFromSections(sections), showMessage);
		}

		/// <summary>
		/// Only signals repeats: when an element id appears in more than one entity and showMessage
		/// is set, a message is shown. Nothing is returned or removed.
		/// </summary>
		private void CheckOnElementDuplicates<T>(List<T> plates, bool showMessage)where T : IPanelFinderSectionEntity
		{
			int[] elemIds = plates.SelectMany(plate => plate.ElementsIds).ToArray();

			if (elemIds.Length == 0)
			{
				return;
			}

			int[] uniqueElemIds = elemIds.Distinct().ToArray();

			if (uniqueElemIds.Length == elemIds.Length)
				return;

			if (showMessage)
			{
				Msg.Simple(SharedResources.Properties.Resources.PF_CommonElementsInEntities);
			}
		}

		/// <summary>
		/// Concatenates each section's active panels in section order. Removed panels are collected
		/// separately below.
		/// </summary>
		public List<IPanelFinderPanel> GetAllPanels()
		{
			List<IPanelFinderPanel> localPanels = new List<IPanelFinderPanel>();

			foreach (var section in Sections)
			{
				localPanels.AddRange(section.Panels);
			}
			return localPanels;
		}

		public List<IPanelFinderPanel> GetAllPanelsRemoved()
		{
			List<IPanelFinderPanel> localPanels = new List<IPanelFinderPanel>();

			foreach (var section in Sections)
			{
				localPanels.AddRange(section.PanelsRemoved);
			}
			return localPanels;

		}

		public List<IPanelFinderPanel> GetAllPanelsFromSections(List<IPanelFinderSection> sections)
		{
			return sections.SelectMany(section => section.Panels).ToList();
		}

		/// <summary>
		/// Dictionary.Add throws if the same stiffener appears under two panels. After sorting by
		/// the numeric StiffenerOrGirderDummy value, Keys and Values of one dictionary enumerate in
		/// matching order. So the i-th returned stiffener matches the i-th title appended to
		/// ownerTitles.
		/// </summary>
		public List<IPanelFinderStiffener> GetAllStiffenersAndGirdersByFilter(List<IPanelFinderSection> sections,
			List<string> ownerTitles)
		{
			Dictionary<IPanelFinderStiffener, string> stiffenerSectionPair =
				new Dictionary<IPanelFinderStiffener, string>();


			foreach (var section in sections)
			{
				foreach (var panels in section.Panels)
				{
					foreach (var st in panels.Stiffeners)
					{
						stiffenerSectionPair.Add(st,GetOwnerShortDescription(section,panels));
					}
				}
			}

			var stiffenerSectionPairOrdered = stiffenerSectionPair.OrderBy(kp=>(int)kp.Key.StiffenerOrGirderDummy).ToDictionary(p => p.Key);

			ownerTitles.AddRange(stiffenerSectionPairOrdered.Values.Select(value => value.Value));

			var stiffeners =
				stiffenerSectionPairOrdered.Keys.ToList();
				return stiffeners;
		}
		/// <summary>
		/// Section Frame 3 with panel 7 gives "S (X): Id = 3; P: Id = 7". Custom gives "S (Custom
		/// ): …". A type not listed adds nothing inside the brackets.
		/// </summary>
		private string GetOwnerShortDescription(IPanelFinderSection section, IPanelFinderPanel panel)
		{
			string descrip = "S (";

			switch (section.Type)
			{
				case SectionType.Frame:
					descrip += "X";
					break;
				case SectionType.Longitudinal:
					descrip += "Y";
					break;
				case SectionType.Deck:
					descrip += "Z";
					break;
				case SectionType.Custom:
					descrip += "Custom ";
					break;
			}

			descrip += "): Id = " + Convert.ToString(section.Id) + "; ";
			descrip += "P: Id = " + Convert.ToString(panel.Id);


			return descrip;
		}



	}
}
