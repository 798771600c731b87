using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Model.Recognition;
using SharedResources.Message;
using SharedResources.Properties;

namespace DALTEDOR.Model
{
	/// <summary>
	/// Finds edges of selected elements on which corner nodes of other selected elements lie, then
	/// gathers touching edges into groups. One instance keeps state from the last FindNonconforming
	/// call, so calls must not overlap.
	/// </summary>
	public class FreeEdgeFinder
	{
        /// <summary>
        /// Represents an index of a zone in a three-dimensional grid.
        /// </summary>
        private class ZoneIndex
        {
            /// <summary>
            /// The X coordinate index.
            /// </summary>
            public int X { private get; set; }
            /// <summary>
            /// The Y coordinate index.
            /// </summary>
            public int Y { private get; set; }
            /// <summary>
            /// The Z coordinate index.
            /// </summary>
            public int Z { private get; set; }
            /// <summary>
            /// Checks if two ZoneIndex objects are equal.
            /// </summary>
            /// <param name="obj">The object to compare with.</param>
            /// <returns>True if the objects are equal, otherwise false.</returns>
            public override bool Equals(object obj) =>
                obj is ZoneIndex other && X == other.X && Y == other.Y && Z == other.Z;

            /// <summary>
            /// Gets the hash code of the ZoneIndex object.
            /// </summary>
            /// <returns>The hash code.</returns>
            public override int GetHashCode() => X ^ Y ^ Z;
        }
        /// <summary>
        /// Represents a zone in a 3D model.
        /// </summary>
        private class Zone
        {
            /// <summary>
            /// Unique identifier for the zone.
            /// </summary>
            public int Id { get; set; }

            /// <summary>
            /// List of elements included in the zone.
            /// </summary>
            public List<IElement> Elements { get; set; }

            /// <summary>
            /// Radius of the zone.
            /// </summary>
            public double Radius { get; set; }

            /// <summary>
            /// Center point of the zone.
            /// </summary>
            public Vector Center { get; set; }

            /// <summary>
            /// Initializes a new instance of the Zone class.
            /// </summary>
            public Zone()
            {
                Elements = new List<IElement>();
            }
        }

		private readonly IModel _model;
		private List<IElement>[] _zoneNeighbours;
		private ISelectionRule _selection;

		public FreeEdgeFinder(IModel model)
		{
			_model = model;
		}

		/// <summary>
		/// Initializes the zone neighbours with the given selection and callback.
		/// </summary>
		/// <param name="selection">The selection rule used to determine the zone neighbours.</param>
		/// <param name="callBack">The callback to track the progress of the initialization.</param>
		private void InitZoneNeighbours(ISelectionRule selection, IProgressPercentCallback callBack)
		{
			// Items() is called twice, so both calls must return the same ids in the same order;
			// index i below pairs elementIds, the radius arrays, zonesIndices and _zoneNeighbours.
			int elementCount = selection.Items().Length;
			int[] elementIds = selection.Items();
			int[] elementsNodeIds = _model.GetCornerNodesByElements(elementIds).ToArray();

			// Calc diams of elements
			double[] elRadiuses = new double[elementCount + 1];
			double[,] elCenters = new double[elementCount + 1, 3];
			for (int i = 0; i < elementCount; i++)
			{
				IElement element = _model.Elements.GetById(elementIds[i]);
				elCenters[i, 0] = element.Center.X;
				elCenters[i, 1] = element.Center.Y;
				elCenters[i, 2] = element.Center.Z;
				elRadiuses[i] = 0;
				foreach (INode node in element.Nodes)
				{
					double distance = Vector.Length(node.Xyz, element.Center.Xyz);
					if (distance > elRadiuses[i])
					{
						elRadiuses[i] = distance;
					}
				}
			}

			// The zone edge length is twice the largest element radius, so any element spans at
			// most two zones per axis. Example: largest radius 0.5 gives zones 1.0 wide. If every
			// element has zero size this is zero and the zone indices below come from a division
			// by zero.
			double meanDiameter = 2 * elRadiuses.Max();

			// Define a box containing all the elements we want to check for free edges
			_model.GetSelectionMinMax(elementsNodeIds, out double[] minPoint, out double[] maxPoint);
			double dx = Math.Abs(maxPoint[0] - minPoint[0]);
			double dy = Math.Abs(maxPoint[1] - minPoint[1]);
			double dz = Math.Abs(maxPoint[2] - minPoint[2]); // dimensions of the box

			// Create 3D "boxes"
			var zonesDict = new Dictionary<ZoneIndex, HashSet<int>>();
			var zonesIndices = new List<ZoneIndex>[elementCount];

			#region New Method of grouping elements into zones

			// Iterate through the points of every element and place the element into the right box
			for (int i = 0; i < elementCount; i++)
			{
				IElement element = _model.Elements.GetById(elementIds[i]);
				int cornerNodesCount = element.CornerNodesCount;
				int xMin = int.MaxValue, yMin = int.MaxValue, zMin = int.MaxValue;
				int xMax = int.MinValue, yMax = int.MinValue, zMax = int.MinValue;
				for (int j = 0; j < cornerNodesCount; j++)
				{
					INode node = element.Nodes[j];
					// The index is the distance from the box minimum divided by the zone size,
					// truncated. Example: min 0, node at 2.3, size 1.0 gives index 2. Math.Abs
					// folds points below the minimum onto positive indices.
					int xIndex = (int)Math.Abs((minPoint[0] - node.X) / meanDiameter);
					int yIndex = (int)Math.Abs((minPoint[1] - node.Y) / meanDiameter);
					int zIndex = (int)Math.Abs((minPoint[2] - node.Z) / meanDiameter);
					var zoneIndex = new ZoneIndex
					{ X = xIndex, Y = yIndex, Z = zIndex };
					// The range of zones spanned by the corner nodes is kept for the element, so its
					// neighbour list comes from every zone in that range.
					xMin = Math.Min(xMin, xIndex); xMax = Math.Max(xMax, xIndex);
					yMin = Math.Min(yMin, yIndex); yMax = Math.Max(yMax, yIndex);
					zMin = Math.Min(zMin, zIndex); zMax = Math.Max(zMax, zIndex);

					// Every element sharing this node goes into the zone, including elements
					// outside the selection; those are dropped later by the selection check.
					List<int> elementsInNode = _model.ElementsInNode[node.Id];

					if (!zonesDict.Keys.Contains(zoneIndex))
					{
						zonesDict.Add(zoneIndex, new HashSet<int>());
					}

					HashSet<int> zone = zonesDict[zoneIndex];
					for (int k = 0; k < elementsInNode.Count; k++)
					{
						if (!zone.Contains(elementsInNode[k]))
						{
							zone.Add(elementsInNode[k]);
						}
					}
				}

				zonesIndices[i] = new List<ZoneIndex>();
				for (int xi = xMin; xi <= xMax; xi++)
					for (int yi = yMin; yi <= yMax; yi++)
						for (int zi = zMin; zi <= zMax; zi++)
							zonesIndices[i].Add(new ZoneIndex { X = xi, Y = yi, Z = zi });
			}

			// Defining elements which are in neighbouring zones
			_zoneNeighbours = new List<IElement>[elementCount];
			for (int i = 0; i < elementCount; i++)
			{
				List<ZoneIndex> elementZones = zonesIndices[i];
				// An element with no corner nodes never gets a zone index and is given an empty
				// neighbour list.
				if (elementZones.Count > 0)
				{
					var neighbourIds = new HashSet<int>();
					foreach (ZoneIndex zoneIndex in elementZones)
					{
						if (zonesDict.TryGetValue(zoneIndex, out HashSet<int> cellIds))
						{
							neighbourIds.UnionWith(cellIds);
						}
					}
					_zoneNeighbours[i] = _model.Elements.GetEntities(neighbourIds);
				}
				else
				{
					_zoneNeighbours[i] = new List<IElement>();
				}
			}

			#endregion
    }

		/// <summary>
		/// Fills the zones with elements based on their selection element IDs and nodes zones.
		/// </summary>
		/// <param name="selectionCount">The total number of selection elements.</param>
		/// <param name="selectionElementIDs">The IDs of the selection elements.</param>
		/// <param name="zones">The zones where the elements will be grouped.</param>
		/// <param name="nodesZones">The nodes zones dictionary.</param>
		/// <returns>A list of lists containing the IDs of the zones for each selection element.</returns>
		private List<int[]>[] FillZonesWithElements(int selectionCount, int[] selectionElementIDs, List<IElement>[,,] zones, Dictionary<int, List<int[]>> nodesZones)
		{
			// The returned list holds, for each selection element, every zone cell it was added
			// to, in x, y, z loop order.
			List<int[]>[] zonesForElement = new List<int[]>[selectionCount]; // for each selection element

			for (int i = 0; i <= selectionCount - 1; i++)
			{
				IElement element = _model.Elements.GetById(selectionElementIDs[i]);
				int xIndMin = nodesZones[element.Nodes[0].Index][0][0];
				int yIndMin = nodesZones[element.Nodes[0].Index][0][1];
				int zIndMin = nodesZones[element.Nodes[0].Index][0][2];
				// The maxima start at -1 and the minima at the first node's first zone, so with no
				// zones at all the cell loops do not run.
				int xIndMax = -1;
				int yIndMax = -1;
				int zIndMax = -1;
				foreach (INode node in element.Nodes)
				{
					foreach (int[] zone in nodesZones[node.Index])
					{
						xIndMin = Math.Min(xIndMin, zone[0]);
						yIndMin = Math.Min(yIndMin, zone[1]);
						zIndMin = Math.Min(zIndMin, zone[2]);

						xIndMax = Math.Max(xIndMax, zone[0]);
						yIndMax = Math.Max(yIndMax, zone[1]);
						zIndMax = Math.Max(zIndMax, zone[2]);
					}
				}

				zonesForElement[i] = new List<int[]>();
				for (int xIndex = xIndMin; xIndex <= xIndMax; xIndex++)
				{
					for (int yIndex = yIndMin; yIndex <= yIndMax; yIndex++)
					{
						for (int zIndex = zIndMin; zIndex <= zIndMax; zIndex++)
						{
							// Cells past the upper end of the grid are skipped; negative indices
							// are not checked, so the grid must start at the minimum point.
							if (xIndex < zones.GetLength(0) & yIndex < zones.GetLength(1) & zIndex < zones.GetLength(2))
							{
								zones[xIndex, yIndex, zIndex].Add(element);
								zonesForElement[i].Add(new[] { xIndex, yIndex, zIndex });
							}
						}
					}
				}
			}

			return zonesForElement;
		}

		/// <summary>
		/// Divides the zones that each node belongs to based on coordinates.
		/// </summary>
		/// <param name="minPoint">The minimum point of each dimension.</param>
		/// <param name="meanDiameter">The mean diameter of all nodes.</param>
		/// <returns>A dictionary mapping node indices to a list of zone indices that the node belongs to.</returns>
		private Dictionary<int, List<int[]>> DefineZonesWhichEachNodeBelongeTo(double[] minPoint, double meanDiameter)
		{
			Dictionary<int, List<int[]>> nodesZones = new Dictionary<int, List<int[]>>();
			for (int i = 0; i < _model.Nodes.Count; i++)
			{
				var node = _model.Nodes[i];
				// Coordinates are converted to decimal before truncating; values outside the
				// decimal range throw an OverflowException.
				int xFrom = (int)Math.Truncate(Convert.ToDecimal((node.X - minPoint[0]) / meanDiameter));
				// A node within a millionth of a zone size below a zone boundary is also placed in
				// the next zone. Example: size 1.0, x = 0.9999995 gives zones 0 and 1.
				int xTo = (int)Math.Truncate(Convert.ToDecimal((node.X - minPoint[0] + 0.000001 * meanDiameter) / meanDiameter));
				var nodeZones0 = new List<int> { xFrom };
				if (xFrom != xTo) { nodeZones0.Add(xTo); }

				int yFrom = (int)Math.Truncate(Convert.ToDecimal((node.Y - minPoint[1]) / meanDiameter));
				int yTo = (int)Math.Truncate(Convert.ToDecimal((node.Y - minPoint[1] + 0.000001 * meanDiameter) / meanDiameter));
				var nodeZones1 = new List<int> { yFrom };
				if (yFrom != yTo) { nodeZones1.Add(yTo); }

				int zFrom = (int)Math.Truncate(Convert.ToDecimal((node.Z - minPoint[2]) / meanDiameter));
				int zTo = (int)Math.Truncate(Convert.ToDecimal((node.Z - minPoint[2] + 0.000001 * meanDiameter) / meanDiameter));
				var nodeZones2 = new List<int> { zFrom };
				if (zFrom != zTo) { nodeZones2.Add(zTo); }

				// The node belongs to every combination of its per-axis zones: one to eight cells.
				var nodeZones = nodeZones0.SelectMany(j0 => nodeZones1, (j0, j1) => new { j0, j1 }).SelectMany(a => nodeZones2, (a, j2) => new[] { a.j0, a.j1, j2 }).ToList();

				nodesZones.Add(i, nodeZones);
			}
			return nodesZones;
		}

		/// <summary>
		/// Find the minimum point of the model.
		/// </summary>
		/// <returns>An array containing the minimum X, Y, and Z coordinates of the model.</returns>
		private double[] FindMinPoint()
		{
			double[] minPoint = new double[3];
			// Reads the first node directly, so an empty node list throws.
			minPoint[0] = _model.Nodes[0].X;
			minPoint[1] = _model.Nodes[0].Y;
			minPoint[2] = _model.Nodes[0].Z;
			foreach (var node in _model.Nodes)
			{
				if (node.X < minPoint[0]) minPoint[0] = node.X;
				if (node.Y < minPoint[1]) minPoint[1] = node.Y;
				if (node.Z < minPoint[2]) minPoint[2] = node.Z;
			}
			return minPoint;
		}

		/// <summary>
		/// Finds the free edges with hanging nodes.
		/// </summary>
		/// <param name="callBack">The progress percent callback.</param>
		/// <param name="tolerance">The tolerance value.</param>
		/// <returns>A list of FreeEdgeItem objects representing the free edges with hanging nodes.</returns>
		private List<FreeEdgeItem> FindFreeEdgesWithHangingNodes(IProgressPercentCallback callBack, double tolerance)
		{
			var allFreeEdges = new List<FreeEdgeItem>();
			int[] elementIds = _selection.Items();
			// Finding free-edges
			int nElements = elementIds.Length;
			HashSet<int> sel = new HashSet<int>(elementIds);
			string progressString = Resources.ProblemFinder_CheckingFreeEdges;
			int prevState1 = 0;
			int prevState2 = 0;
			for (int i = 0; i <= nElements - 1; i++)
			{
				int state = (int)(100.0 * i / nElements);
				// Progress is reported when the percentage has risen or when new edges were found
				// since the last report, and always for the first element.
				if (!(i != 0 && prevState1 >= state) || prevState2 < allFreeEdges.Count)
				{
					if (callBack != null)
					{
						callBack.SetTaskName(string.Format(progressString, allFreeEdges.Count));
						callBack.StepTo(state);
						prevState1 = state;
						prevState2 = allFreeEdges.Count;
						if (callBack.IsAborting)
						{
							return allFreeEdges;
						}
					}
				}

				// Get nodes of the element
				IElement element = _model.Elements.GetById(elementIds[i]);
				if (!sel.Contains(element.Id))
				{
					continue;
				}

				int nNodes = element.CornerNodesCount;
				// Only elements with two to four corner nodes are checked; others are skipped.
				if (nNodes > 4)
				{
					continue;
				}

				// Edges run from node k to node k+1, wrapping to node 0. Example: a 4-node element
				// gives sides 0 to 3, that is edges 0-1, 1-2, 2-3 and 3-0. A two-node element
				// gives the single edge 0-1.
				int nSides = Convert.ToInt32(nNodes > 2 ? nNodes - 1 : 0);

				for (int j = 0; j < this._zoneNeighbours[i].Count; j++)
				{
					IElement neighbour = this._zoneNeighbours[i][j];
					if (element.Id == neighbour.Id)
					{
						continue;
					}

					if (!sel.Contains(neighbour.Id))
					{
						continue;
					}

					// Inside long neighbour lists, abort is also checked every 100 neighbours.
					if ((j + 1) % 100 == 0)
					{
						if (callBack != null)
						{
							if (callBack.IsAborting)
							{
								return allFreeEdges;
							}
						}
					}

					for (int k = 0; k <= nSides; k++)
					{
						INode node1 = element.Nodes[k];
						INode node2 = element.Nodes[(k + 1) % nNodes];
						bool isEdgeIn = false;
						var elements = new List<IElement>();
						int cornerNodesCount = neighbour.CornerNodesCount;
						for (int l = 0; l < cornerNodesCount; l++)
						{
							// The neighbour is added once for each of its corner nodes lying on
							// the segment, so it can appear more than once.
							if (!RecognitionMethods.IsNodeInsideOfSegment(neighbour.Nodes[l], node1, node2, tolerance))
							{
								continue;
							}
							isEdgeIn = true;
							elements.Add(neighbour);
						}

						if (!isEdgeIn)
						{
							continue;
						}

						elements.Add(element);
						bool sameExistedEdgeFlag = false;
						// An edge already recorded (by ids or by position, either direction) gains
						// these elements instead of becoming a new item.
						foreach (FreeEdgeItem existedItem in allFreeEdges)
						{
							if (!existedItem.SameEdge(node1, node2))
							{
								continue;
							}
							existedItem.AddElement(elements);
							sameExistedEdgeFlag = true;
							break;
						}

						if (!sameExistedEdgeFlag)
						{
							FreeEdgeItem freeEdgeItem = new FreeEdgeItem(FreeEdgeType.EdgeWithHangingNodes, node1, node2, elements);
							allFreeEdges.Add(freeEdgeItem);
						}
					}
				}
			}

			return allFreeEdges;
		}

		/// <summary>
		/// Divides the free edges into groups.
		/// </summary>
		/// <param name="allFreeEdges">The list of all free edges.</param>
		/// <returns>An IEnumerable of FreeEdgeGroup objects representing the groups of free edges.</returns>
		private IEnumerable<FreeEdgeGroup> DivideIntoFreeEdgeGroups(List<FreeEdgeItem> allFreeEdges)
		{
			// Divide into free edge groups
			var resultGroups = new List<FreeEdgeGroup>();
			foreach (var freeEdgeItem in allFreeEdges)
			{
				// Coincident-node items always get their own group and are never merged.
				if (freeEdgeItem.EntityType == FreeEdgeType.CoincidentNodes)
				{
					var group = new FreeEdgeGroup();
					group.AddFreeEdgeItem(freeEdgeItem);
					resultGroups.Add(group);
					continue;
				}

				var touchingGroups = new List<FreeEdgeGroup>();

				foreach (FreeEdgeGroup group in resultGroups)
					if (group.IsTouching(freeEdgeItem))
						touchingGroups.Add(group);

				if (touchingGroups.Count == 0)
				{
					var newGroup = new FreeEdgeGroup();
					newGroup.AddFreeEdgeItem(freeEdgeItem);
					resultGroups.Add(newGroup);
					continue;
				}

				// All groups touching the new edge are merged into one, so an edge can join groups
				// found earlier.
				FreeEdgeGroup mergedGroup = FreeEdgeGroup.MergeGroups(touchingGroups);

				foreach (var touchingGroup in touchingGroups)
					resultGroups.Remove(touchingGroup);

				mergedGroup.AddFreeEdgeItem(freeEdgeItem);
				resultGroups.Add(mergedGroup);
			}

			return resultGroups;
		}

		/// <summary>
		/// Finds elements with unconnected edges in the selected mesh zone.
		/// </summary>
		/// <param name="selection">The selected mesh zone.</param>
		/// <param name="callBack">The progress callback.</param>
		/// <returns>A list of free edge groups.</returns>
		public List<FreeEdgeGroup> FindNonconforming(ISelectionRule selection, IProgressPercentCallback callBack, double tolerance = 1E-06)
		{
			var result = new List<FreeEdgeGroup>();

			// Any exception is logged and shown; groups found until then are not returned, only
			// the empty or partial result list.
			try
			{
				_selection = selection;

				// Divide elements into zones
				InitZoneNeighbours(selection, callBack);
				if (callBack != null)
				{
					// Aborting during zone building returns an empty list.
					if (callBack.IsAborting) return result;
				}

				List<FreeEdgeItem> allFreeEdgeItems = FindFreeEdgesWithHangingNodes(callBack, tolerance);
				result.AddRange(DivideIntoFreeEdgeGroups(allFreeEdgeItems));
			}
			catch (Exception exception)
			{
				Logger.Log(exception);
				Msg.Errors(exception.Message, false);
			}

			return result;
		}
	}

}
