/*
 * Recognises the borders that split a selection of plate elements into panels, traces straight
 * edges along node chains, and links stiffeners to their plates and to longer members.
 * InitializePanelProperties selects the section elements and calls FindBordersCustom, which walks
 * every plate edge and records a typed border through SetBorder; extra user borders are then
 * appended. Borders are kept as two parallel arrays indexed by node id: borders[a] lists the
 * neighbour nodes of a, and borderTypes[a] holds the type of each of those links at the same
 * position. GetAllEdges and GetAllConnectedNodeLines grow lines node by node and start a new line
 * wherever the direction turns beyond a tolerance. The stiffener helpers clear and refill
 * RelatedPlates and RelatedGirders, which CalculateLgForStiffeners and CalculateStiffenerWidth
 * then read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Collections.Collections.Entity;
using Common;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using ModelInterface.Property;
using ModelInterface.Stiffened_Panel_Finder;
using Entity.Props;
using SharedResources;
using DALTEDOR.Model;
using DALTEDOR.Model.Recognition;
using DALTEDOR.Model.Selection;


namespace DALTEDOR.Model.PanelFindersNew
{
	public class PanelFinderRecognitionMethods
	{
		/// <summary>
		/// Keeps only plate and laminate elements, then classifies every edge of every face
		/// element. If none remain, it returns without assigning borders or borderTypes, so the
		/// caller's values are left as they were.
		/// </summary>
		public static void FindBordersCustom(IModel model, ref List<int>[] borders, ref List<PanelFinderBorderType>[] borderTypes, int[] panelElements, HashSet<int> girderIds, HashSet<int> stiffenerIds, HashSet<int> userSelectionSet, bool splitPlateIfDifferentThickness,
												Boolean splitPlateIfDifferentPropertyIds, double maximumAngleBetweenInclinedSections)
		{
			List<int> panelElementsIds = new List<int>();
			foreach (var id in panelElements)
			{
				IElement element = model.Elements.GetById(id);
				if (element == null) continue;

				if (element.Property.Type == FemPropertyType.Plate || element.Property.Type == FemPropertyType.Laminate) panelElementsIds.Add(element.Id);
			}

			if (panelElementsIds.Count == 0) return;

			// Arrays are indexed by node id, not by position, so they are sized by the model's
			// next free id; slots of ids with no node stay null.
			borders = new List<int>[model.Nodes.FollowingId];
			borderTypes = new List<PanelFinderBorderType>[model.Nodes.FollowingId];

			HashSet<int> sectionElementsSet = new HashSet<int>(panelElementsIds);

			HashSet<int> cornerNodesOfGirders = model.GetCornerNodesByElementsHashSet(girderIds);
			HashSet<int> cornerNodesOfStiffener = model.GetCornerNodesByElementsHashSet(stiffenerIds);

			// Each existing node gets empty lists before any edge is visited, because SetBorder
			// reads and appends to both endpoints' lists.
			for (int nodeind = 0; nodeind <= model.Nodes.Count - 1; nodeind++)
			{
                borders[model.Nodes[nodeind].Id] = new List<int>();
                borderTypes[model.Nodes[nodeind].Id] = new List<PanelFinderBorderType>();
            }

            IFaceElement[] sectionElements = model.Elements.GetEntities(panelElementsIds).Where(e => e is IFaceElement).Cast<IFaceElement>().ToArray();

			foreach (var e in sectionElements)
			{
				var n = e.CornerNodesCount;
				for (var i = 0; i < n; i++)
				{
					// Walks edges around the element, with the last step closing the loop; for a
					// quad (n = 4) the pairs are (0,1), (1,2), (2,3) and then (0,3), with id1 =
					// node 0 and id2 = node 3.
					var id1 = e.Nodes[i == n - 1 ? 0 : i].Id;
					var id2 = e.Nodes[i == n - 1 ? i : i + 1].Id;

					// An edge whose two nodes are both corner nodes of girders, or else both of
					// stiffeners, gets the predefined type when an element of that set actually
					// joins both nodes; otherwise it falls through to the general classification.
					if (cornerNodesOfGirders.Contains(id2) && cornerNodesOfGirders.Contains(id1))
					{
						if (CheckPredefinedBorder(model, borders, borderTypes, girderIds, id2, id1, PanelFinderBorderType.PredefinedGirderBorder)) continue;
					}
					else if (cornerNodesOfStiffener.Contains(id2) && cornerNodesOfStiffener.Contains(id1))
					{
						if (CheckPredefinedBorder(model, borders, borderTypes, stiffenerIds, id2, id1, PanelFinderBorderType.BeamBorder)) continue;
					}

					FindBordersForTwoNodesCustomType(model, borders, borderTypes, girderIds, e, id2, id1, userSelectionSet, sectionElementsSet, splitPlateIfDifferentThickness, splitPlateIfDifferentPropertyIds, maximumAngleBetweenInclinedSections);
				}
			}
		}

		/// <summary>
		/// Returns true and records the border only if some element in the given id set touches
		/// both nodes; girder and stiffener sets are both passed through the same parameter.
		/// </summary>
		private static bool CheckPredefinedBorder(IModel model, List<int>[] borders, List<PanelFinderBorderType>[] borderTypes, HashSet<int> girderIds, int nodeId2, int nodeId1, PanelFinderBorderType borderType)
		{
			var connectedElements = model.ElementsInNode[nodeId2].Intersect(model.ElementsInNode[nodeId1]).Where(girderIds.Contains);
			if (connectedElements.Any())
			{
				SetBorder(borders, borderTypes, nodeId2, nodeId1, borderType);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Classifies one plate edge from the selected, non-girder elements that share both nodes.
		/// With several such elements, each is tested in turn and may call SetBorder, so the final
		/// type comes from SetBorder's override rules.
		/// </summary>
		private static void FindBordersForTwoNodesCustomType(IModel model, List<int>[] borders, List<PanelFinderBorderType>[] borderTypes, HashSet<int> girdersSet, IFaceElement element,
			int nodeId2, int nodeId1, HashSet<int> userSelectionSet, HashSet<int> sectionElementsSet, Boolean splitPlateIfDifferentThickness, Boolean splitPlateIfDifferentPropertyIds, double maximumAngleBetweenInclinedSections)
		{
			int[] connectedElements = model.ElementsInNode[nodeId2].Intersect(model.ElementsInNode[nodeId1]).Where(userSelectionSet.Contains).ToArray();
			connectedElements = connectedElements.Where(id => !girdersSet.Contains(id)).ToArray();
			// A single shared element that is this plate itself means nothing else is attached, so
			// the edge is a free edge; an edge owned only by another element is left alone.
			if (connectedElements.Length > 1)
			{
				var sectionNormal = element.GetNormal();

				for (int i = 0; i <= connectedElements.Length - 1; i++)
				{
					var line = model.Elements.GetById(connectedElements[i]);
					// Any line element, or one with a line plot-only property, lying along the
					// edge makes it a beam border.
					if (line?.Property is ILineProperty || line?.Property is FemLinePlotOnly)
					{
						SetBorder(borders, borderTypes, nodeId2, nodeId1, PanelFinderBorderType.BeamBorder);
						continue;
					}

					if (line?.Property is FemPlanePlotOnly)
					{
						var plane = model.Elements.GetById(connectedElements[i]);
						var planeNormal = Vector.GetSurfaceNormal(plane.Nodes[0].Location.Xyz, plane.Nodes[1].Location.Xyz, plane.Nodes[2].Location.Xyz);
						var planeNormalAngle = Vector.AngleBetweenVectorsInDegrees(element.GetNormal(), planeNormal);
						// The range test treats both normal orientations alike; with a limit of
						// 30, a 90 degree angle makes a border, while 10 or 170 degrees counts as
						// nearly coplanar.
						if ((planeNormalAngle >= maximumAngleBetweenInclinedSections) && (planeNormalAngle <= (180 - maximumAngleBetweenInclinedSections)))
						{
							SetBorder(borders, borderTypes, nodeId2, nodeId1, PanelFinderBorderType.PlateBorder);
							continue;
						}
					}

					// Elements that are not face elements are skipped here and do not produce any
					// border from the checks below.
					if (!(model.Elements.GetById(connectedElements[i]) is IFaceElement connectedPlate)) continue; // Другие элементы, например Link, в расчёт не берём

					var angle = Vector.AngleBetweenVectorsInDegrees(sectionNormal, connectedPlate.GetNormal());
					if ((angle >= maximumAngleBetweenInclinedSections) && (angle <= (180 - maximumAngleBetweenInclinedSections)))
					{
						SetBorder(borders, borderTypes, nodeId2, nodeId1, PanelFinderBorderType.PlateBorder);
						continue;
					}

					// Counts the section plates on this edge; if only one is found, no second
					// section plate continues past it, so the edge is marked free.
					var secondSectionElementIds = connectedElements.Where(sectionElementsSet.Contains).ToArray();
					if (secondSectionElementIds.Length == 1)
					{
						SetBorder(borders, borderTypes, nodeId2, nodeId1, PanelFinderBorderType.FreeEdge);
						continue;
					}

					// With both split options off, a coplanar shared edge between section plates
					// is not a border at all.
					if (((!splitPlateIfDifferentPropertyIds) && (!splitPlateIfDifferentThickness))) continue;

					// Compares against exactly one neighbouring section plate by its T1 thickness;
					// a thickness change wins over a property id change, which only counts when
					// thicknesses are equal.
					int[] rightPlateIds = secondSectionElementIds.Except(element.Id.GetArray()).ToArray();
					if (rightPlateIds.Length == 1)
					{
						if (!(model.Elements.GetById(rightPlateIds[0]) is IFaceElement rightPlate)) continue;
						var leftPlateThickness = element.GetPlateProperty().T1;
						var rightPlateThickness = rightPlate.GetPlateProperty().T1;
						if (splitPlateIfDifferentThickness && leftPlateThickness.IsNotEqual(rightPlateThickness))
						{
							SetBorder(borders, borderTypes, nodeId2, nodeId1, PanelFinderBorderType.ThicknessBorder);
						}
						else if (splitPlateIfDifferentPropertyIds && (element.Property.Id != rightPlate.Property.Id) && leftPlateThickness.IsEqual(rightPlateThickness))
						{
							SetBorder(borders, borderTypes, nodeId2, nodeId1, PanelFinderBorderType.DifferentPropertyBorder);
						}
					}
					else
					{
						// Zero or several other section plates on the edge make it a plate border
						// without comparing thickness or property.
						SetBorder(borders, borderTypes, nodeId2, nodeId1, PanelFinderBorderType.PlateBorder);
					}
				}
			}
			else if (connectedElements.Length == 1)
			{
				if (connectedElements[0] != element.Id)
				{
					return;
				}

				SetBorder(borders, borderTypes, nodeId2, nodeId1, PanelFinderBorderType.FreeEdge);
			}
		}

		/// <summary>
		/// Stores the link in both directions, so borders[a] containing b implies borders[b]
		/// contains a. A new pair is appended with its type; for an existing pair the type is
		/// replaced only when the stored type is FreeEdge or the new one is PlateBorder, and never
		/// when the stored type is PredefinedGirderBorder.
		/// </summary>
		public static void SetBorder(List<int>[] borders, List<PanelFinderBorderType>[] borderTypes, int nodeId2, int nodeId1, PanelFinderBorderType borderType)
		{
			int index = borders[nodeId2].IndexOf(nodeId1);
			if (index == -1)
			{
				borders[nodeId2].Add(nodeId1);
				borderTypes[nodeId2].Add(borderType);
			}
			else
			{
				//Опрделение границы между секциями по углу между плоскостями или по разнице номера свойства имеет более высокий приоритет
				var currentBorderType = borderTypes[nodeId2][index];

				// For example, a stored FreeEdge becomes ThicknessBorder, a stored BeamBorder
				// becomes PlateBorder, and a stored ThicknessBorder stays when FreeEdge arrives.
				if (currentBorderType == PanelFinderBorderType.FreeEdge || borderType == PanelFinderBorderType.PlateBorder)
				{
					if (currentBorderType != PanelFinderBorderType.PredefinedGirderBorder)
					{
						borderTypes[nodeId2][index] = borderType;
					}	
				}
			}

			// The reverse direction repeats the same rule on the other node's list so both sides
			// keep the same type.
			index = borders[nodeId1].IndexOf(nodeId2);
			if (index == -1)
			{
				borders[nodeId1].Add(nodeId2);
				borderTypes[nodeId1].Add(borderType);
			}
			else
			{
				//Опрделение границы между секциями по углу между плоскостями или по разнице номера свойства имеет более высокий приоритет
				var currentBorderType = borderTypes[nodeId1][index];

				if (currentBorderType == PanelFinderBorderType.FreeEdge || borderType == PanelFinderBorderType.PlateBorder)
				{
					if (currentBorderType != PanelFinderBorderType.PredefinedGirderBorder)
					{
						borderTypes[nodeId1][index] = borderType;
					}
				}
			}
		}

		/// <summary>
		/// Returns false only when the selection is empty; borders and borderTypes are null in that
		/// case and also when the selection holds no plates.
		/// </summary>
		public static bool InitializePanelProperties(IModel model, IPanelFinderSettings panelFinderSettings, out List<int>[] borders,
			out List<PanelFinderBorderType>[] borderTypes, IPanelFinderSection section, HashSet<int> userSelectionSet,
			IRecognitionTools recognitionTools)
		{
			// The solid result elements are passed to the section lookup along with the coordinate
			// tolerance and flat-section angle from the settings.
			ISelectionRule selectionRule = new SelectionRule(model, recognitionTools, MeshType.Element);
			var sectionElementIds = section.GetSectionElementIds(model, recognitionTools, panelFinderSettings.CoordinateTolerance,
				panelFinderSettings.MaximumAngleBetweenFlatSections, model.GetElementsByResultType(ResultElementType.Solid).ToHashSet());
			selectionRule.AddElements(sectionElementIds);
			if (panelFinderSettings.UseSelection)
			{
				selectionRule.ReselectElements(panelFinderSettings.Selection.Items());
			}

			// Set to null first so that a FindBordersCustom call that finds no plates leaves them
			// null, which the check below relies on.
			borders = null;
			borderTypes = null;
			var selectedElementIds = selectionRule.Items();
			if (selectedElementIds.Length == 0)
			{
				return false;
			}

			// Empty girder and stiffener sets mean no predefined borders are produced along this
			// path; every edge goes through the general classification.
			FindBordersCustom(model, ref borders, ref borderTypes, selectedElementIds,
				new HashSet<int>(), new HashSet<int>(), userSelectionSet,
				panelFinderSettings.SplitPlateIfDifferentThickness, panelFinderSettings.SplitPlateIfDifferentPropertyIds, panelFinderSettings.MaximumAngleBetweenInclinedSections);

			if (borders == null) return true; // можно выбрать только линейные стрингеры или рамы, плит в панели нет

			AddExtraBorders(panelFinderSettings.ExtraBorders, borders, borderTypes);

			return true;
		}

		/// <summary>
		/// Each group is a chain of node ids; consecutive pairs are linked with the group's type,
		/// so a group [5, 8, 9] adds 5-8 and 8-9. Groups typed FreeEdge are skipped.
		/// </summary>
		static void AddExtraBorders(PanelFinderExtraBorders extraBorders, List<int>[] borders, List<PanelFinderBorderType>[] borderTypes)
		{
			for (int i = 0; i < extraBorders.BordersGroups.Count; i++)
			{
				if (extraBorders.BordersGroupsTypes[i] == PanelFinderBorderType.FreeEdge) continue;

				for (int j = 0; j <= extraBorders.BordersGroups[i].Count() - 2; j++)
				{
					// A pair already linked keeps its existing type; these links are written
					// directly rather than through SetBorder, so its override rules do not apply.
					if (borders[extraBorders.BordersGroups[i][j]].IndexOf(extraBorders.BordersGroups[i][j + 1]) == -1)
					{
						borders[extraBorders.BordersGroups[i][j]].Add(extraBorders.BordersGroups[i][j + 1]);
						borders[extraBorders.BordersGroups[i][j + 1]].Add(extraBorders.BordersGroups[i][j]);

						borderTypes[extraBorders.BordersGroups[i][j]].Add(extraBorders.BordersGroupsTypes[i]);
						borderTypes[extraBorders.BordersGroups[i][j + 1]].Add(extraBorders.BordersGroupsTypes[i]);
					}
				}
			}
		}

		/// <summary>
		/// Seeds a node selection with the given nodes, lets the attached condition extend it, and
		/// disposes the selection after reading the result.
		/// </summary>
		public static int[] GetAttachedNodes(IModel model, List<int> attachedNodesTo, IRecognitionTools recognitionTools)
		{
			var selectionRule = new SelectionRule(model, recognitionTools, MeshType.Node);
			selectionRule.AddNodes(attachedNodesTo.ToArray());
			selectionRule.AddCondition(new ConditionAddAttached(model));
			int[] nodeIds = selectionRule.Items();
			selectionRule.Dispose();
			return nodeIds;
		}

		/// <summary>
		/// Splits the outline free-edge nodes of the elements into straight PanelEdges. For each
		/// connected group, a line starts at a node, absorbs neighbouring free-edge nodes while the
		/// direction stays within angleTolerance, and the far end becomes the start of the next
		/// line. Node id 0 is used as meaning no node.
		/// </summary>
		public static List<PanelEdge> GetAllEdges(IModel model, HashSet<int> inputElements, double angleTolerance)
		{
			var elementsFilter = new HashSet<int>(inputElements);
			var edges = new List<PanelEdge>();
			var outlineEdges = new HashSet<int>(RecognitionMethods.GetOutlineFreeEdges(model, inputElements));
			var connectedNodesGroupsCommonEdgeLineElement = RecognitionMethods.GetConnectedNodesGroups(model, outlineEdges, elementsFilter, true);
			foreach (var connectedNodesGroup in connectedNodesGroupsCommonEdgeLineElement)
			{
				// Groups with fewer than two nodes cannot form an edge.
				if (connectedNodesGroup.Length < 2) continue;
				var groupNodesIds = connectedNodesGroup.CloneArray();
				var nodesChecked = new HashSet<int>();
				var lastCornerId = 0;
				List<int> cornerCandidates = new List<int>();
				while (true)
				{
					if (groupNodesIds.Length == 0) break;

					// Continues from the corner where the previous line ended, or else from the
					// first node not yet placed on a line.
					int currentNodeId = lastCornerId > 0 ? lastCornerId : groupNodesIds.FirstOrDefault(id => !nodesChecked.Contains(id));
					var currentLineIds = new List<int>() { currentNodeId };
					Vector initialLineDirection = new Vector();
					var lastCornerForCurrentLine = 0;
					var lineEndId = 0;
					var lastNodeChecked = 0;
					while (true)
					{
						// Only nodes not already placed on a line may extend the current line.
						var connectedNodes = new HashSet<int>(RecognitionMethods.GetOnlyConnectedNodesOnFreeEdge(model, currentLineIds, inputElements));
						var availableNodeIds = connectedNodes.Where(id => !nodesChecked.Contains(id)).ToArray();
						// When everything nearby is used, a recorded corner adjacent to the line
						// may close a loop; with several candidates, the first whose resulting
						// edge is not already stored is taken.
						if (availableNodeIds.Length == 0)
						{
							var cycledElements = cornerCandidates.ToArray()
								.Where(connectedNodes.Contains).ToArray();
							if (cycledElements.Length == 1)
							{
								availableNodeIds = SharedResources.Extention.GetArray(cycledElements[0]);
							}
							else
							{
								foreach (var cycledElement in cycledElements)
								{
									var tempEdge = new PanelEdge(SharedResources.Extention.GetArray(cycledElement).Union(currentLineIds).ToList());
									tempEdge.CalculateParameters(model);
									if (edges.Contains(tempEdge)) continue;
									availableNodeIds = SharedResources.Extention.GetArray(cycledElement);
									break;
								}
							}
						}

						bool lineExpanded = false;
						foreach (var nodeId in availableNodeIds)
						{
							// The node rejected as a turn in this line's previous pass is not
							// retried.
							if (lastNodeChecked == nodeId) continue;
							// The second node fixes the reference direction against which all
							// later nodes are measured.
							if (currentLineIds.Count == 1)
							{
								currentLineIds.Add(nodeId);
								lineEndId = nodeId;
								initialLineDirection = new Vector((model.Nodes.GetById(currentNodeId).Location -
								                                   model.Nodes.GetById(nodeId).Location).Xyz, normalize: true);
								lineExpanded = true;
							}
							else
							{
								var localLineEndId = lineEndId;
								var currentLineStartId = lastCornerForCurrentLine > 0 ? lastCornerForCurrentLine : currentLineIds.LastOrDefault(localId => localId != localLineEndId);
								var currentLineStart = model.Nodes.GetById(currentLineStartId);
								var currentLineEnd = model.Nodes.GetById(localLineEndId);
								var targetNode = model.Nodes.GetById(nodeId);
								if (currentLineStart == null || targetNode == null || currentLineEnd == null) continue;
								// Measures the target from the line's start, or from the last
								// corner recorded on this line, and from the current end; each
								// angle is folded into 0 to 90 degrees so direction sign does not
								// matter.
								var targetLineDirection = new Vector((targetNode.Location - currentLineStart.Location).Xyz, normalize: true);
								var testTargetLineDirection = new Vector((targetNode.Location - currentLineEnd.Location).Xyz, normalize: true);

								var angle1 = Vector.AngleBetweenVectorsInDegrees(initialLineDirection.Xyz, testTargetLineDirection.Xyz);
								if (angle1 > 90) angle1 = 180 - angle1;
								var angle2 = Vector.AngleBetweenVectorsInDegrees(initialLineDirection.Xyz, targetLineDirection.Xyz);
								if (angle2 > 90) angle2 = 180 - angle2;
								var angle = Math.Max(angle1, angle2);
								
								// For example, with a tolerance of 5 and a line along X, a target
								// 2 degrees off is added, while one 90 degrees off is rejected,
								// marking a corner.
								if (angle <= angleTolerance || angleTolerance >= 180 - angle)
								{
									lineEndId = nodeId;
									currentLineIds.Add(nodeId);
									lineExpanded = true;
								}
								else
								{
									lastCornerForCurrentLine = currentLineIds.LastOrDefault(localId => localId != lineEndId);
									lastNodeChecked = nodeId;
								}
							}
						}
						// Growing stops after a pass that added no node.
						if (lineExpanded == false) break;
					}

					// A line that never grew restarts from the first unused node if it began at a
					// corner; otherwise the group is finished.
					if (currentLineIds.Count == 1)
					{
						if (nodesChecked.Count != groupNodesIds.Length)
						{
							if (lastCornerId == 0) break;
							lastCornerId = 0;
							continue;
						}
						break;
					}

					foreach (var lineNodeId in currentLineIds)
					{
						nodesChecked.Add(lineNodeId);
					}
					// Ordering the line's nodes makes its two ends the first and last ids.
					currentLineIds = model.GetOrderedNodes(currentLineIds, elementsFilter);
					var firstNode = currentLineIds.FirstOrDefault();
					// The end opposite the start node becomes the next start; the other end is
					// kept as a corner candidate for closing loops.
					lastCornerId = firstNode == currentNodeId ? currentLineIds.LastOrDefault() : firstNode;

					cornerCandidates.AddRange(new[] { currentLineIds.FirstOrDefault(), currentLineIds.LastOrDefault() }
						.Where(localId => localId != lastCornerId));

					var edge = new PanelEdge(currentLineIds);
					edge.CalculateParameters(model);
					edges.Add(edge);
					if (lastCornerId == 0) break;
				}
			}
			// Duplicates are removed using PanelEdge's own equality.
			var resultEdges = edges.Distinct().ToList();
			return resultEdges;
		}

		/// <summary>
		/// Uses the same line-growing method as GetAllEdges, but neighbours come from elements
		/// sharing a common edge line and are kept inside each node group; only the node id arrays
		/// of the distinct lines are returned.
		/// </summary>
		public static List<int[]> GetAllConnectedNodeLines(IModel model, List<int> inputNodes, HashSet<int> elementsFilter, double angleTolerance)
		{
			var edges = new List<PanelEdge>();
			var connectedNodesGroupsCommonEdgeLineElement = RecognitionMethods.GetConnectedNodesGroupsCommonEdgeLineElement(model, inputNodes, elementsFilter);

			foreach (var connectedNodesGroup in connectedNodesGroupsCommonEdgeLineElement)
			{
				if (connectedNodesGroup.Length < 2) continue;
				var groupNodesIds = connectedNodesGroup.CloneArray();
				var nodesChecked = new HashSet<int>();
				var groupSet = new HashSet<int>(groupNodesIds);
				var lastCornerId = 0;
				List<int> cornerCandidates = new List<int>();
				while (true)
				{
					if (groupNodesIds.Length == 0) break;

					int currentNodeId = lastCornerId > 0 ? lastCornerId : groupNodesIds.FirstOrDefault(id => !nodesChecked.Contains(id));
					var currentLineIds = new List<int>() { currentNodeId };
					Vector initialLineDirection = new Vector();
					var lastCornerForCurrentLine = 0;
					var lineEndId = 0;
					var lastNodeChecked = 0;
					while (true)
					{
						// Attached nodes outside the current group are discarded so a line never
						// leaves its group.
						var connectedNodes = RecognitionMethods.GetAttachedEntitiesCommonEdgeLineElement(model, currentLineIds, elementsFilter);
						var groupConnectedNodeIds = new HashSet<int>(connectedNodes.Where(groupSet.Contains));
						var availableNodeIds = groupConnectedNodeIds.Where(id => !nodesChecked.Contains(id)).ToArray();

						if (availableNodeIds.Length == 0)
						{
							var cycledElements = cornerCandidates.ToArray().Where(groupConnectedNodeIds.Contains).ToArray();
							if (cycledElements.Length == 1)
							{
								availableNodeIds = cycledElements[0].GetArray();
							}
							else
							{
								foreach (var cycledElement in cycledElements)
								{
									var tempEdge = new PanelEdge(cycledElement.GetArray().Union(currentLineIds).ToList());
									tempEdge.CalculateParameters(model);
									if (edges.Contains(tempEdge)) continue;
									availableNodeIds = cycledElement.GetArray();
									break;
								}
							}
						}

						bool lineExpanded = false;
						foreach (var nodeId in availableNodeIds)
						{
							if (lastNodeChecked == nodeId) continue;
							if (currentLineIds.Count == 1)
							{
								currentLineIds.Add(nodeId);
								lineEndId = nodeId;
								initialLineDirection = new Vector((model.Nodes.GetById(currentNodeId).Location -
								                                    model.Nodes.GetById(nodeId).Location).Xyz, normalize: true);
								lineExpanded = true;
							}
							else
							{
								var localLineEndId = lineEndId;
								var currentLineStartId = lastCornerForCurrentLine > 0 ? lastCornerForCurrentLine : currentLineIds.LastOrDefault(localId => localId != localLineEndId);
								var currentLineStart = model.Nodes.GetById(currentLineStartId);
								var currentLineEnd = model.Nodes.GetById(localLineEndId);
								var targetNode = model.Nodes.GetById(nodeId);
								if (currentLineStart == null || targetNode == null || currentLineEnd == null) continue;
								var targetLineDirection = new Vector((targetNode.Location - currentLineStart.Location).Xyz, normalize: true);
								var testTargetLineDirection = new Vector((targetNode.Location - currentLineEnd.Location).Xyz, normalize: true);
								var angle1 = Vector.AngleBetweenVectorsInDegrees(initialLineDirection.Xyz, testTargetLineDirection.Xyz);
								if (angle1 > 90) angle1 = 180 - angle1;
								var angle = Vector.AngleBetweenVectorsInDegrees(initialLineDirection.Xyz, targetLineDirection.Xyz);
								if (angle > 90) angle = 180 - angle;
								var angleMax = Math.Max(angle1, angle);
								if (angleMax <= angleTolerance || angleTolerance >= 180 - angleMax)
								{
									lineEndId = nodeId;
									currentLineIds.Add(nodeId);
									lineExpanded = true;
								}
								else
								{
									lastCornerForCurrentLine = currentLineIds.LastOrDefault(localId => localId != lineEndId);
									lastNodeChecked = nodeId;
								}
							}
						}
						if (lineExpanded == false) break;
					}

					if (currentLineIds.Count == 1)
					{
						if (nodesChecked.Count != groupNodesIds.Length)
						{
							if (lastCornerId == 0) break;
							lastCornerId = 0;
							continue;
						}
						break;
					}

					foreach (var lineNodeId in currentLineIds)
					{
						nodesChecked.Add(lineNodeId);
					}

					currentLineIds = model.GetOrderedNodes(currentLineIds, elementsFilter);
					var firstNode = currentLineIds.FirstOrDefault();
					lastCornerId = firstNode == currentNodeId ? currentLineIds.LastOrDefault() : firstNode;

					cornerCandidates.AddRange(new[] { currentLineIds.FirstOrDefault(), currentLineIds.LastOrDefault() }
						.Where(localId => localId != lastCornerId));

					var edge = new PanelEdge(currentLineIds);
					edge.CalculateParameters(model);
					edges.Add(edge);
					if (lastCornerId == 0) break;
				}
			}
			// The PanelEdge list serves only for duplicate checks while looping; callers get plain
			// node id arrays.
			var resultNodesGroup = edges.Distinct().Select(edge => edge.NodesIds.ToArray()).ToList();
			return resultNodesGroup;
		}

		/// <summary>
		/// Replaces RelatedPlates with the owner panel's plates that share at least two corner
		/// nodes with the stiffener, or that contain all of its corner nodes.
		/// </summary>
		public static void FindRelatedStiffenersPlates(IModel model, IPanelFinderStiffener stiffener)
		{
			stiffener.RelatedPlates.Clear();
			var stiffenerNodes = model.GetCornerNodesByElementsHashSet(stiffener.ElementsIds);
			var relatedPlates = stiffener.OwnerPanel.Plates
				.Where(plate => plate.CornerNodes.Count(stiffenerNodes.Contains) > 1).ToList();

			foreach (var plate in stiffener.OwnerPanel.Plates)
			{
				var plateNodes = model.GetCornerNodesByElementsHashSet(plate.ElementsIds);
				// All returns true for an empty set, so a stiffener with no corner nodes matches
				// every plate in this loop.
				if (stiffenerNodes.All(plateNodes.Contains))
				{
					relatedPlates.Add(plate);
				}
			}
			relatedPlates = relatedPlates.Distinct().ToList();

			stiffener.RelatedPlates.AddRange(relatedPlates);
		}

		/// <summary>
		/// Each tuple holds a stiffener, its node ids and its length. Another stiffener becomes a
		/// related girder when it touches the current one's start or end node and is strictly
		/// longer; for example, lengths 2.0 and 3.5 link, but equal lengths do not.
		/// </summary>
		public static void FindRelatedGirders(IModel model, Tuple<IPanelFinderStiffener, HashSet<int>, double> currentStiffenerInfo, Tuple<IPanelFinderStiffener, HashSet<int>, double>[] stiffenersInfo)
        {
			var stiffener = currentStiffenerInfo.Item1;
			stiffener.RelatedGirders.Clear();
			var currentStiffenerLength = currentStiffenerInfo.Item3;

			for (int i = 0; i < stiffenersInfo.Length; i++)
			{
				var otherStiffenerInfo = stiffenersInfo[i];
				if (stiffener.Id == otherStiffenerInfo.Item1.Id) continue;
				var candidateNodeIds = otherStiffenerInfo.Item2;
				if (candidateNodeIds.Contains(stiffener.StartNodeId) || candidateNodeIds.Contains(stiffener.EndNodeId))
				{
					var candidateStiffenerLength = otherStiffenerInfo.Item3;
					if (candidateStiffenerLength > currentStiffenerLength)
					{
						stiffener.RelatedGirders.Add(otherStiffenerInfo.Item1);
					}
				}
			}
		}

		//метод работает только для стрингеров, для шпангоутов RelatedGirders заполняется вне этого метода
		public static void FindRelatedGirdersOnOwnerPanel(IModel model, IPanelFinderStiffener stiffener)
		{
			var allGirders = stiffener.OwnerPanel.Stiffeners.Where(stiff => stiffener.StiffenerOrGirderRecognized == PanelFinderStiffenerOrGirder.Stiffener).ToArray();
			var girdersNodes = allGirders.Select(girder => model.GetCornerNodesByElementsHashSet(girder.ElementsIds)).ToArray();
			stiffener.RelatedGirders.Clear();
			for (int i = 0; i < allGirders.Length; i++)
			{
				var otherStiffener = allGirders[i];
				// Members recognised as girders and the stiffener itself are skipped; a remaining
				// one is related when its corner nodes include the stiffener's start or end node.
				if (otherStiffener.StiffenerOrGirderRecognized == PanelFinderStiffenerOrGirder.Girder) continue;
				if (stiffener.Id == otherStiffener.Id) continue;
				var otherSnNodes = girdersNodes[i];
				if (otherSnNodes.Contains(stiffener.StartNodeId) || otherSnNodes.Contains(stiffener.EndNodeId))
				{
					stiffener.RelatedGirders.Add(otherStiffener);
				}
			}
        }

		/// <summary>
		/// Members recognised as stiffeners are left unchanged; for the others LgOriginal is the
		/// longest related girder length, or the panel-based helper's result when there are none.
		/// </summary>
		public static void CalculateLgForStiffeners(IModel model, IPanelFinderStiffener stiffener)
		{
			if (stiffener.StiffenerOrGirderRecognized == PanelFinderStiffenerOrGirder.Stiffener) return;
			var girderLengths = stiffener.RelatedGirders.Select(t => t.Length).ToList();
			stiffener.LgOriginal = girderLengths.Count > 0
				? girderLengths.Max()
				: CalculateLgUsingPanelParameters(model, stiffener);
		}

		private static float CalculateLgUsingPanelParameters(IModel model, IPanelFinderStiffener stiffener)
		{
			return 0;
		}

		/// <summary>
		/// Averages the widths reported by each related plate for the edge between the start and
		/// end nodes; an unset end node (id 0) or no related plates gives 0.
		/// </summary>
		public static float CalculateStiffenerWidth(IModel model, IPanelFinderStiffener stiffener)
		{
			if (stiffener.StartNodeId == 0 || stiffener.EndNodeId == 0)
			{
				return 0;
			}

			var hValues = stiffener.RelatedPlates.Select(plate => plate.GetWidthFromEdge(model, stiffener.StartNodeId, stiffener.EndNodeId, stiffener.GetNodeIdsOrdered(model))).Select(dummy => (double)dummy).ToList();

			if (hValues.Count == 0) return 0;

			// If any plate reports exactly 12345678, that value is returned instead of an average.
			if (hValues.Any(value => value.IsEqual(12345678)))
			{
				return 12345678;
			}
			// For example, widths 0.6 and 0.8 give 0.7, returned as a float.
			return (float) hValues.Average();
		}
	}
}
