/*
 * Models one weld in a finite-element mesh as an ordered list of weld-line node IDs plus the IDs
 * of the weld-area elements, grouped into weld parts by element plane. AnalyzeParameters is the
 * main pipeline. It takes minimum material strengths from the elements, orders the nodes, records
 * start and end points and the curved flag, then rebuilds the weld parts. After that it analyses
 * each part, marks parts welded or not welded, adjusts corner-weld axes and shifts part origins.
 * The geometry queries (direction, lengths, coordinate system, symmetry and angle checks) read
 * node positions and element normals from the model. They compare normals against a 5 degree
 * tolerance. GetDrawPlotData turns each welded part's dimensions into triangle and quad outlines
 * for display.
 */
using CommonInterfaces;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Entity_Comparer;
using ModelInterface.HotSpotLocationFinder;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;
using DALTEDOR.Model.Recognition;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALTEDOR.Model.WeldFinder
{
    /// <summary>
    /// First and last entries of NodeIDs are treated as the weld ends by several methods, so the
    /// list order carries meaning.
    /// </summary>
    public class Weld : EntityIdTitle, IWeld

    {
        /// <summary>
        /// Tolerance in degrees. It serves as the near-parallel test (angle below 5 or above 175),
        /// the near-perpendicular band (85 to 95), and the plus or minus search window when parts
        /// are grouped by plane.
        /// </summary>
        public const double PerpendicularAngleTolerance = 5.0;

        /// <summary>
        /// Weld-area element IDs. FindWeldParts splits these into parts, and UpdateElementsIDs
        /// drops entries the model no longer holds.
        /// </summary>
        public List<int> ElementsIds { get; set; }

        /// <summary>
        /// Weld-line nodes in order along the weld. AnalyzeParameters can replace this list with a
        /// reordered one of the same length, and Edit and UpdateElementsIDs also rewrite it.
        /// </summary>
        public List<int> NodeIDs { get; set; }

        /// <summary>
        /// Computed by UpdateParameters as the smallest yield stress over the weld elements'
        /// materials. A user value is kept apart in UserDefinedYield.
        /// </summary>
        public float MinimumYield { get; set; }

        /// <summary>
        /// Shell topology here; a derived weld can report another topology by overriding this.
        /// </summary>
        public virtual WeldTopologyType WeldTopologyType => WeldTopologyType.Shell;

        public float MinimumTensile { get; set; }

        /// <summary>
        /// Starts as a zero vector from the constructor. AnalyzeParameters sets it from the first
        /// node once the weld has at least two nodes.
        /// </summary>
        public double[] StartCoordinate { get; set; }

        public double[] EndCoordinate { get; set; }

        /// <summary>
        /// Set by AnalyzeParameters through GetIsWeldCurved. A curved weld is left out by
        /// IsWeldIncludedInCalculations.
        /// </summary>
        public bool IsCurved { get; set; }

        /// <summary>
        /// Concatenates element IDs of welded parts in part order. An element held by two welded
        /// parts appears twice.
        /// </summary>
        public List<int> GetWeldedElements()
        {
            var result = new List<int>();
            foreach (var part in WeldParts)
            {
                if (part.IsWelded)
                    result.AddRange(part.ElementIds);
            }
            return result;
        }

        /// <summary>
        /// Mirror of GetWeldedElements for parts whose IsWelded flag is false.
        /// </summary>
        public List<int> GetNotWeldedElements()
        {
            var result = new List<int>();
            foreach (var part in WeldParts)
            {
                if (!part.IsWelded)
                    result.AddRange(part.ElementIds);
            }
            return result;
        }

        /// <summary>
        /// True as soon as one part reports itself linear, for example a part built from line
        /// elements.
        /// </summary>
        public bool ContainsLinePart(IModel model)
        {
            return WeldParts.Any(part => part.GetIsPartLinear(model));
        }

        /// <summary>
        /// A user-modified part freezes automatic processing: AnalyzeParameters and UpdateTitle
        /// both return early when this is true.
        /// </summary>
        public bool ContainsUserModifiedParts()
        {
            return WeldParts.Any(part => part.IsUserModified);
        }

        #region Dependent

        /// <summary>
        /// Starts as null rather than an empty list, so any reader must check for null first.
        /// </summary>
        public List<int> SecondLayerElementsIDs { get; set; } = null;

        /// <summary>
        /// Rebuilt from scratch by FindWeldParts. Part IDs come from the collection's FollowingId
        /// at insertion time.
        /// </summary>
        public ICollectionIdTitle<IWeldPart> WeldParts { get; set; } = new CollectionIdTitle<IWeldPart>();

        /// <summary>
        /// The value -1 means no user override. GetMinimumYield then falls back to MinimumYield,
        /// and SetMinimumYield restores -1 when the user value equals the computed one.
        /// </summary>
        public float UserDefinedYield { get; protected set; } = -1;

        public float UserDefinedTensile { get; protected set; } = -1;

        /// <summary>
        /// Elements excluded from chain growth in GetNodesChains. UpdateElementsIDs prunes them
        /// like the other ID lists.
        /// </summary>
        public List<int> WeldTipsElements { get; set; } = new List<int>();

        /// <summary>
        /// Nodes excluded when GetNodesChains collects free-face nodes beside the weld line.
        /// </summary>
        public List<int> WeldTipsNodes { get; set; } = new List<int>();

        public List<IHotSpotLocation> TipHotSpotLocations { get; set; } = new List<IHotSpotLocation>();

        public override EntityType EntityType => EntityType.Weld;

        /// <summary>
        /// Localized yes or no text for displaying the curved flag.
        /// </summary>
        public string IsCurvedDescription => IsCurved ? SharedResources.Properties.Resources.Yes : SharedResources.Properties.Resources.No;

        #endregion

        #region Methods

        /// <summary>
        /// Copies both input lists entry by entry into new lists, so later changes to the caller's
        /// lists do not reach the weld. The base description is empty.
        /// </summary>
        public Weld(int id, string title, List<int> ids, List<int> weldNodeIDs) : base(id, title, "")
        {
            // Coordinates start at the origin until AnalyzeParameters runs.
            ElementsIds = new List<int>();
            NodeIDs = new List<int>();
            StartCoordinate = new double[3];
            EndCoordinate = new double[3];

            for (int i = 0; i <= ids.Count - 1; i++)
            {
                ElementsIds.Add(ids[i]);
            }

            for (int i = 0; i <= weldNodeIDs.Count - 1; i++)
            {
                NodeIDs.Add(weldNodeIDs[i]);
            }
        }

        /// <summary>
        /// Calculates the average coordinates of all of the weld's nodes.
        /// </summary>
        public double[] GetCenterCoord(IModel model)
        {
            // With fewer than two nodes there is no line to average, so the origin is returned.
            // UpdateTitle then prints zeros.
            if (NodeIDs.Count < 2) return new double[3];
            return model.GetNodesAverageCoordinate(NodeIDs);
        }

        /// <summary>
        /// Returns the node at nodeIndex with its neighbours along the weld, ordered previous,
        /// current, next. At either end it wraps to the opposite end only when the model shows that
        /// end node attached to the current one, which is the closed-loop case. Example: NodeIDs
        /// [10, 11, 12] with index 0 gives [12, 10, 11] if node 12 is attached to node 10,
        /// otherwise [10, 11]. An out-of-range index gives an empty list.
        /// </summary>
        public virtual IList<int> GetNeigbourNodesByIndex(IModel model, int nodeIndex)
        {
            // Invalid index
            if (nodeIndex < 0 || nodeIndex >= NodeIDs.Count)
            {
                return new List<int>();
            }

            var nodes = new List<int>();

            // If not first index, add previous node
            if (nodeIndex > 0)
            {
                nodes.Add(NodeIDs[nodeIndex - 1]);
            }
            else
            {
                // Check if first node is adjacent to last
                var intersect =
                    new HashSet<int>(RecognitionMethods.GetAttachedEntities(model, NodeIDs[nodeIndex].GetArray(), MeshType.Node).Intersect(NodeIDs));

                if (intersect.Contains(NodeIDs[NodeIDs.Count - 1]))
                {
                    nodes.Add(NodeIDs[NodeIDs.Count - 1]);
                }
            }

            // Add current node
            nodes.Add(NodeIDs[nodeIndex]);

            // If not last index, add next node
            if (nodeIndex != NodeIDs.Count - 1)
            {
                nodes.Add(NodeIDs[nodeIndex + 1]);
            }
            else
            {
                // Check if first node is adjacent to last
                var intersect =
                    new HashSet<int>(RecognitionMethods.GetAttachedEntities(model, NodeIDs[nodeIndex].GetArray(), MeshType.Node).Intersect(NodeIDs));

                if (intersect.Contains(NodeIDs[0]))
                {
                    nodes.Add(NodeIDs[0]);
                }
            }
            return nodes;
        }

        /// <summary>
        /// Compares against the last node only; IsStartOrEndNode checks both ends.
        /// </summary>
        public virtual bool IsEndNode(int nodeId)
        {
            if (NodeIDs.Count == 0) return false;
            return NodeIDs[NodeIDs.Count - 1] == nodeId;
        }

        public virtual bool IsStartOrEndNode(int nodeId)
        {
            if (NodeIDs.Count == 0) return false;
            return NodeIDs[0] == nodeId || NodeIDs[NodeIDs.Count - 1] == nodeId;
        }

        /// <summary>
        /// Finds two weld nodes on the given element and returns the unit vector from the second to
        /// the first. Example: A at (2,0,0) and B at (0,0,0) give (1,0,0). When the element touches
        /// the weld at only one corner, the second node comes from the corner nodes of other weld
        /// elements sharing that node. The result is an empty array when the weld has under two
        /// nodes, the element touches no weld node, or no second node is found.
        /// </summary>
        public virtual double[] GetWeldDirection(IModel model, IElement element)
        {
            if (NodeIDs.Count < 2) return new double[0];
            var intersectionIds = element.GetCornerNodesIds().Intersect(NodeIDs).ToList();
            if (intersectionIds.Count < 1) return new double[0];

            var nodeA = model.Nodes.GetById(intersectionIds[0]);
            INode nodeB = null;
            if (intersectionIds.Count == 1)
            {
                // Restricts the search to weld-area elements around the single shared node, so the
                // partner node lies on the weld rather than on an attached plate.
                var elementsByNode = model.ElementsInNode[intersectionIds[0]].Intersect(ElementsIds).ToList();
                var nodesIds = model.GetCornerNodesByElements(elementsByNode).Intersect(NodeIDs).Except(new int[] { nodeA.Id }).ToArray();
                if (!nodesIds.Any()) return new double[0];
                nodeB = model.Nodes.GetById(nodesIds[0]);
            }
            else
            {
                nodeB = model.Nodes.GetById(intersectionIds[1]);
            }

            if (nodeA == null || nodeB == null) return new double[0];

            var result = new double[3];
            result[0] = nodeA.X - nodeB.X;
            result[1] = nodeA.Y - nodeB.Y;
            result[2] = nodeA.Z - nodeB.Z;
            Common.Vector.NormalizeVector(ref result);
            return result;
        }

        /// <summary>
        /// Builds the weld axes. X runs from the last node to the first, normalized. Y is the
        /// normal of a face element attached at the first node. Z is their normalized cross
        /// product. All three are rounded to 6 decimals. Three zero vectors are returned when there
        /// are fewer than two nodes, no plane group or face element exists, or an end node is
        /// missing.
        /// </summary>
        public virtual Common.Vector[] GetWeldCoordinateSystem(IModel model)
        {
            var zeroVector = new Common.Vector(0, 0, 0);
            if (NodeIDs.Count < 2) return new Common.Vector[] { zeroVector, zeroVector, zeroVector };
            var nodeA = model.Nodes.GetById(NodeIDs[0]);
            var nodeB = model.Nodes.GetById(NodeIDs[NodeIDs.Count - 1]);
            // Groups the elements around the first node by plane. Each group's first element is a
            // candidate for the Y axis.
            var planeElementsByNodes = GetElementsByPlanes(model.Elements.GetEntities(model.ElementsInNode[NodeIDs[0]]));
            if (planeElementsByNodes.Count == 0) return new Common.Vector[] { zeroVector, zeroVector, zeroVector };
            if (planeElementsByNodes[0].Count == 0) return new Common.Vector[] { zeroVector, zeroVector, zeroVector };
            if (nodeA == null || nodeB == null) return new Common.Vector[] { zeroVector, zeroVector, zeroVector };
            var xWeldAxis = new Common.Vector(nodeA.X - nodeB.X, nodeA.Y - nodeB.Y, nodeA.Z - nodeB.Z, true);

            IFaceElement element = planeElementsByNodes[0][0] as IFaceElement;
            // Takes each plane group's first face element. The loop breaks at the first candidate
            // whose normal fails the component-equality test against the X axis, so if none breaks
            // it the last face element seen is used.
            foreach (List<IElement> elements in planeElementsByNodes)
            {
                var currentElement = elements[0] as IFaceElement;
                if (currentElement is null) continue;
                element = currentElement;
                var normal = element.GetNormal();
                if (!xWeldAxis.X.IsEqual(normal[0]) | !xWeldAxis.Y.IsEqual(normal[1]) & !xWeldAxis.Z.IsEqual(normal[2])) break;
            }

            if (element is null) return new Common.Vector[] { zeroVector, zeroVector, zeroVector };
            var yWeldAxis = new Common.Vector(element.GetNormal());
            // The cross product of X and Y gives Z, normalized through the constructor flag, which
            // completes a right-handed set.
            var zWeldAxis = new Common.Vector(Common.CFunctionsCurvesAndPoints.CrossProductVector3D(xWeldAxis.Xyz, yWeldAxis.Xyz), true);

            // Rounding to 6 decimals removes floating noise, so near-zero components compare as
            // zero downstream.
            xWeldAxis.RoundValues(6);
            yWeldAxis.RoundValues(6);
            zWeldAxis.RoundValues(6);

            return new Common.Vector[] { xWeldAxis, yWeldAxis, zWeldAxis };

        }

        /// <summary>
        /// Returns the first part whose element list contains the element, or null when no part
        /// holds it.
        /// </summary>
        public IWeldPart GetWeldPartByElement(int elementId)
        {
            return WeldParts.FirstOrDefault(part => part.ElementIds.IndexOf(elementId) >= 0);
        }

        /// <summary>
        /// Yields 0 when no part contains the element, because FirstOrDefault on a double sequence
        /// returns 0.
        /// </summary>
        public double GetThroatThicknessByElement(int inputElementId)
        {
            return WeldParts.Where(weldPart => weldPart.ElementIds.Any(elementId => elementId == inputElementId)).Select(weldPart => weldPart.ThroatThickness).FirstOrDefault();
        }
        /// <summary>
        /// Straight-line distance between the same two weld nodes that GetWeldDirection picks for
        /// this element. Example: nodes at (0,0,0) and (3,4,0) give 5. Returns 0 for an unknown
        /// element, fewer than two weld nodes, no shared node, or no partner node.
        /// </summary>
        public double GetLengthByElement(IModel model, int inputElementId)
        {
            var element = model.Elements.GetById(inputElementId);
            if (element is null)
                return 0;
            if (NodeIDs.Count < 2) return 0;
            var intersectionIds = element.GetCornerNodesIds().Intersect(NodeIDs).ToList();
            if (intersectionIds.Count < 1) return 0;

            var nodeA = model.Nodes.GetById(intersectionIds[0]);
            INode nodeB = null;
            if (intersectionIds.Count == 1)
            {
                var elementsByNode = model.ElementsInNode[intersectionIds[0]].Intersect(ElementsIds).ToList();
                var nodesIds = model.GetCornerNodesByElements(elementsByNode).Intersect(NodeIDs).Except(new int[] { nodeA.Id }).ToArray();
                if (!nodesIds.Any()) return 0;
                nodeB = model.Nodes.GetById(nodesIds[0]);
            }
            else
            {
                nodeB = model.Nodes.GetById(intersectionIds[1]);
            }

            if (nodeA == null || nodeB == null) return 0;

            var weldDeltaVector = new Common.Vector { X = nodeA.X - nodeB.X, Y = nodeA.Y - nodeB.Y, Z = nodeA.Z - nodeB.Z };
            return weldDeltaVector.LengthProp;
        }

        /// <summary>
        /// For each weld node on the element's corners, it gathers the weld nodes on the corners of
        /// all elements around that node. It then adds half the distance between each consecutive
        /// pair in that gathered list, in the order the model returns them. Returns 0 outright if
        /// any such gathering finds no weld node.
        /// </summary>
        public virtual double GetLengthByElementNodal(IModel model, int inputElementId)
        {
            var element = model.Elements.GetById(inputElementId);
            if (element is null)
                return 0;
            if (NodeIDs.Count < 2) return 0;
            var intersectionIds = element.GetCornerNodesIds().Intersect(NodeIDs).ToList();
            if (intersectionIds.Count < 1) return 0;

            double resultLength = 0;
            foreach (int id in intersectionIds)
            {
                var elementsByNode = model.GetCornerNodesByElements(model.ElementsInNode[id]).Intersect(NodeIDs).ToList();
                if (elementsByNode.Count < 1) return 0;

                for (int j = 0; j < elementsByNode.Count - 1; j++)
                {
                    var nodeA = model.Nodes.GetById(elementsByNode[j]);
                    var nodeB = model.Nodes.GetById(elementsByNode[j + 1]);
                    resultLength += Common.Vector.Length(nodeA.Xyz, nodeB.Xyz) / 2.0;
                }
            }
            return resultLength;
        }
        /// <summary>
        /// Tributary weld length at one corner of the element. It is half the distance to every
        /// other weld node sharing an element with that corner, or the full distance when there is
        /// only one such node (a weld end). Example: neighbours at 2 and 4 give 1 + 2 = 3; a single
        /// neighbour at 2 gives 2. A corner index of -1 or beyond the corner count returns 0.
        /// </summary>
        public virtual double GetLengthByElementNodal(IModel model, int inputElementId, int cornerNodeIndex)
        {
            var element = model.Elements.GetById(inputElementId);
            if (element is null)
                return 0;
            if (NodeIDs.Count < 2) return 0;
            if (cornerNodeIndex == -1 || cornerNodeIndex >= element.CornerNodesCount) return 0;
            var nodeA = element.Nodes[cornerNodeIndex];
            var intersectionIds = new List<int> { nodeA.Id }.Intersect(NodeIDs).ToList();
            // The requested corner is not on the weld, so a weld corner to measure from is chosen
            // instead.
            if (intersectionIds.Count < 1)
            {
                //get neighbour nodes
                var intersectCornerNodes = NodeIDs.Intersect(element.GetCornerNodesIds()).ToList();
                var neighbourNodes = element.GetCornerNodesIds().Except(intersectCornerNodes).ToList();
                // Exactly one weld corner on the element: the length is measured there by
                // recursing with that corner's index, which is on the weld so the recursion stops.
                if (intersectCornerNodes.Count == 1)
                {
                    var cornerId = element.GetCornerNodeIndexInElement(intersectCornerNodes[0]);
                    return GetLengthByElementNodal(model, inputElementId, cornerId);
                }
                // Only one corner is off the weld: the result is the average of the lengths
                // measured at each weld corner.
                if (neighbourNodes.Count == 1)
                {
                    double resultsss = 0;
                    foreach (int intersectCornerNode in intersectCornerNodes)
                    {
                        var cornerId = element.GetCornerNodeIndexInElement(intersectCornerNode);
                        resultsss += GetLengthByElementNodal(model, inputElementId, cornerId);
                    }
                    return resultsss / intersectCornerNodes.Count;
                }
                else
                {
                    // Otherwise it moves to a weld corner that is an edge neighbour of the
                    // requested corner. If none is found, nodeA stays off the weld and the
                    // measurement below starts from it.
                    for (int j = 0; j < intersectCornerNodes.Count; j++)
                    {
                        if (nodeA.Id == intersectCornerNodes[j]) continue;
                        if (element.AreNodesNeighbours(nodeA.Id, intersectCornerNodes[j]))
                        {
                            nodeA = model.Nodes.GetById(intersectCornerNodes[j]);
                            break;
                        }
                    }
                }
            }

            double result = 0;
            // Weld nodes on corners of every element around nodeA, excluding nodeA itself. These
            // are the nodes whose spacing defines the tributary length.
            var elementsByNodeFinal = model.GetCornerNodesByElements(model.ElementsInNode[nodeA.Id]).Intersect(NodeIDs).Except(new int[] { nodeA.Id }).ToList();
            if (elementsByNodeFinal.Count < 1) return 0;

            // Each neighbour owns half of the shared segment. With a single neighbour the whole
            // segment is assigned to this corner.
            int div = 2;
            if (elementsByNodeFinal.Count == 1)
            {
                div = 1;
            }

            for (int i = 0; i < elementsByNodeFinal.Count; i++)
            {
                var nodeB = model.Nodes.GetById(elementsByNodeFinal[i]);
                result += Common.Vector.Length(nodeA.Xyz, nodeB.Xyz) / div;
            }
            return result;
        }

        /// <summary>
        /// A value equal to the computed minimum (by IsEqual) clears the override back to -1;
        /// anything else becomes the override. Example: with MinimumYield 355, setting 355 stores
        /// -1 and setting 420 stores 420.
        /// </summary>
        public void SetMinimumYield(float newValue)
        {
            if (newValue.IsEqual(MinimumYield))
            {
                UserDefinedYield = -1.0f;
            }
            else
                UserDefinedYield = newValue;
        }

        /// <summary>
        /// Same override rule as SetMinimumYield, applied to tensile strength.
        /// </summary>
        public void SetMinimumTensile(float newValue)
        {
            if (newValue.IsEqual(MinimumTensile))
            {
                UserDefinedTensile = -1.0f;
            }
            else
                UserDefinedTensile = newValue;
        }

        /// <summary>
        /// Order matters. Material minimums come first, then node order, ends and curvature.
        /// FindWeldParts must precede per-part analysis and the welded classification, which both
        /// read WeldParts. The corner-axis rotation and origin shift use the parts' coordinate
        /// systems and welded flags. With user-modified parts the method stops after the material
        /// update, keeping parts and overrides.
        /// </summary>
        public virtual void AnalyzeParameters(IModel model, bool setWeldedIfDifferentProperties, HashSet<int> weldFinderSelection, bool findOrderedNodes = true)
        {
            UpdateParameters(model);
            if (ContainsUserModifiedParts()) return;

            // Automatic analysis discards earlier user strength overrides.
            UserDefinedYield = -1.0f;
            UserDefinedTensile = -1.0f;

            // Reordering is skipped for two or fewer nodes. The ordered list is accepted only when
            // it has the same count, so a partial ordering never drops nodes.
            if (findOrderedNodes && NodeIDs.Count > 2)
            {
                List<int> currentWeldNodes = model.GetOrderedNodes(NodeIDs, weldFinderSelection);
                if (currentWeldNodes.Count == NodeIDs.Count)
                {
                    NodeIDs = currentWeldNodes;
                }
            }

            // Reads the nodes straight from the model. Start and end keep their earlier values
            // when the weld has fewer than two nodes.
            if (NodeIDs.Count > 1)
            {
                StartCoordinate = model.Nodes.GetById(NodeIDs[0]).Xyz;
                EndCoordinate = model.Nodes.GetById(NodeIDs[NodeIDs.Count - 1]).Xyz;
            }

            IsCurved = GetIsWeldCurved(model);

            FindWeldParts(model, weldFinderSelection);

            foreach (var part in WeldParts)
            {
                part.AnalyzeParameters(model);
            }
            FindWeldedNonWeldedElements(model, setWeldedIfDifferentProperties);
            RotateYDirectionForCornerWeld();

            foreach (var weldPart in WeldParts)
            {
                weldPart.ShiftOriginOnNeighborPartsThickness(model);
            }
        }

        /// <summary>
        /// Applies only to a weld of exactly two parts whose Y axes are not collinear. A part's X
        /// and Y axes are negated when its Y axis makes more than 90 degrees with the other part's
        /// Z axis. Example: an angle of 120 degrees between part 0's Y and part 1's Z flips part
        /// 0's X and Y, leaving its Z unchanged.
        /// </summary>
        private void RotateYDirectionForCornerWeld()
        {
            if (WeldParts.Count == 2)
            {
                var yPart1 = WeldParts[0].CoordinateSystemVectors[1];
                var yPart2 = WeldParts[1].CoordinateSystemVectors[1];
                var zPart1 = WeldParts[0].CoordinateSystemVectors[2];
                var zPart2 = WeldParts[1].CoordinateSystemVectors[2];

                bool cols = Common.Vector.IsCollinear(yPart1, yPart2);
                if (!cols)
                {
                    double angle = Common.Vector.AngleBetweenVectorsInDegrees(yPart1, zPart2);
                    if (angle > 90.0)
                    {
                        WeldParts[0].CoordinateSystemVectors[0] *= -1.0;
                        WeldParts[0].CoordinateSystemVectors[1] *= -1.0;
                    }
                    angle = Common.Vector.AngleBetweenVectorsInDegrees(yPart2, zPart1);
                    if (angle > 90.0)
                    {
                        WeldParts[1].CoordinateSystemVectors[0] *= -1.0;
                        WeldParts[1].CoordinateSystemVectors[1] *= -1.0;
                    }
                }
            }
        }

        /// <summary>
        /// Splits the weld elements by plane and collects node chains of free-face nodes per plane.
        /// Chains that share a node are merged, and each chain becomes a part holding the weld
        /// elements that touch its nodes. Weld elements no chain reaches are gathered into one
        /// extra part, so every element ends up in some part.
        /// </summary>
        public virtual void FindWeldParts(IModel model, HashSet<int> weldFinderSelection)
        {
            WeldParts.Clear();
            var planeElements = GetElementsByPlanes(model.Elements.GetEntities(ElementsIds));
            var chains = new List<List<int>>();

            foreach (var planeElement in planeElements)
            {
                var currentChain = GetNodesChains(model, planeElement, weldFinderSelection);
                chains.AddRange(currentChain);
            }

            var oldChainsCount = 0;
            // After each merge the scan restarts from the beginning. The outer loop ends once a
            // full pass leaves the chain count unchanged, meaning no two chains share a node.
            while (chains.Count != oldChainsCount)
            {
                oldChainsCount = chains.Count;
                for (int i = 0; i < chains.Count - 1; i++)
                {
                    var nodesChainSet = new HashSet<int>(chains[i]);

                    bool inserted = false;
                    for (int j = i + 1; j < chains.Count; j++)
                    {
                        if (chains[j].Any(chainNode => nodesChainSet.Contains(chainNode)))
                        {
                            chains[i].AddRange(chains[j]);
                            chains.RemoveAt(j);
                            inserted = true;
                            break;
                        }
                    }

                    if (inserted) { break; }
                }
            }

            var elementIdsSet = new HashSet<int>(ElementsIds);

            foreach (var chain in chains)
            {
                // Keeps only elements of this weld, so attached plate elements touching chain
                // nodes do not enter the part.
                List<int> nodesElements = model.GetElementsByNodes(chain).Where(weldElement => elementIdsSet.Contains(weldElement)).ToList();
                if (nodesElements.Any())
                    WeldParts.Add(new WeldPart(WeldParts.FollowingId, "Weld Part " + this.Id + "." + WeldParts.FollowingId, this, nodesElements, NodeIDs, false, ""));
            }

            // Elements not assigned by any chain form a final catch-all part.
            var weldpartsIds = GetAllWeldpartsElements();
            var weldNotFound = elementIdsSet.Except(weldpartsIds).ToList();
            if (weldNotFound.Any())
            {
                WeldParts.Add(new WeldPart(WeldParts.FollowingId, "Weld Part " + this.Id + "." + WeldParts.FollowingId, this, weldNotFound, NodeIDs, false, ""));
            }
        }

        /// <summary>
        /// Gathers tip nodes: the nodes of free faces (as filtered against the selection) that
        /// touch the weld line, minus the weld nodes themselves and the stored WeldTipsNodes. It
        /// then grows chains of connected tip nodes. Each chain starts from the first remaining tip
        /// node and absorbs tip nodes on corners of weld elements around the chain. When none are
        /// found there, it falls back to attached non-weld elements. Returns an empty list for an
        /// empty plane group.
        /// </summary>
        protected List<List<int>> GetNodesChains(IModel model, List<IElement> planeElements, HashSet<int> weldFinderSelection)
        {
            var allChains = new List<List<int>>();
            var planeElementsIds = planeElements.Select(element => element.Id).ToArray();
            if (planeElementsIds.Length == 0) return allChains;
            var weldTipsNodes = new List<int>();

            foreach (var element in planeElements)
            {
                if (!(element is IFaceElement faceElement)) continue;

                for (int i = 0; i < faceElement.FaceCount; i++)
                {
                    // Face numbers passed to the element are 1-based, so the loop index is offset
                    // by one.
                    if (faceElement.FreeFaceByFilter(i + 1, model.ElementsInNode, weldFinderSelection))
                    {
                        var faceElementNodeIds = faceElement.FaceNodes(i + 1).Select(node => node.Id).ToArray();

                        // Free faces away from the weld line are ignored.
                        if (!faceElementNodeIds.Intersect(NodeIDs).Any())
                        {
                            continue;
                        }

                        faceElementNodeIds = faceElementNodeIds.Except(NodeIDs).Except(WeldTipsNodes).ToArray();
                        weldTipsNodes.AddRange(faceElementNodeIds);
                    }
                }
            }

            var elementIdsSet = new HashSet<int>(ElementsIds);
            var weldTipsIdsSet = new HashSet<int>(WeldTipsElements);
            // Elements around the weld line that belong neither to the weld nor to its tip
            // elements. These are the fallback route for joining tip nodes across the plates.
            var allAttachedElements = new HashSet<int>(model.GetElementsByNodes(NodeIDs).Where(elem => !elementIdsSet.Contains(elem)).Where(elem => !weldTipsIdsSet.Contains(elem)));

            while (weldTipsNodes.Count > 0)
            {
                int oldSize = 0;
                var chain = new List<int>() { weldTipsNodes[0] };

                // The loop repeats until the chain stops growing. Each pass adds only nodes not
                // yet in the chain, so it ends after finitely many passes.
                while (oldSize != chain.Count)
                {
                    var weldAreaElements = model.GetElementsByNodes(chain).Where(elem => elementIdsSet.Contains(elem)).Where(elem => !weldTipsIdsSet.Contains(elem)).ToArray();
                    var commonNodes = model.GetCornerNodesByElements(weldAreaElements).Except(chain).Intersect(weldTipsNodes).ToList();

                    if (!commonNodes.Any())
                    {
                        weldAreaElements = model.GetElementsByNodes(chain).Where(elem => !elementIdsSet.Contains(elem)).Where(elem => allAttachedElements.Contains(elem)).ToArray();
                        commonNodes = model.GetCornerNodesByElements(weldAreaElements).Except(chain).Intersect(weldTipsNodes).ToList();
                        if (!commonNodes.Any())
                        {
                            break;
                        }
                    }
                    chain.AddRange(commonNodes);
                }
                // Removes the finished chain's nodes from the pool so the next chain starts from
                // an unused tip node.
                weldTipsNodes = weldTipsNodes.Except(chain).ToList();
                allChains.Add(chain);
            }

            return allChains;
        }

        /// <summary>
        /// For each interior node it measures the angle between the vectors from that node back to
        /// the first node and forward to the next node. It folds the angle into 0 to 90 degrees and
        /// reports curvature above 3 degrees. Example: nodes (0,0,0), (1,0,0), (2,0.1,0) give about
        /// 174.3 degrees, folded to 5.7, so the weld is curved. Two or fewer nodes always count as
        /// straight.
        /// </summary>
        public virtual bool GetIsWeldCurved(IModel model)
        {
            if (NodeIDs.Count <= 2) return false;

            double angle = 0;
            var p0 = model.Nodes.GetById(NodeIDs[0]);
            for (int i = 1; i < NodeIDs.Count - 1; i++)
            {
                var p1 = model.Nodes.GetById(NodeIDs[i]);
                var p2 = model.Nodes.GetById(NodeIDs[i + 1]);
                var u = new double[] { p1.X - p0.X, p1.Y - p0.Y, p1.Z - p0.Z };
                var v = new double[] { p1.X - p2.X, p1.Y - p2.Y, p1.Z - p2.Z };

                double result = Common.Vector.AngleBetweenVectorsInDegrees(u, v);
                // Collinear points give 180 degrees; folding turns that into a deviation of 0.
                if (result > 90)
                    result = 180 - result;

                if (Math.Abs(result) > 3 || Math.Abs(angle) > 3)
                    return true;
            }
            return false;
        }

        protected List<int> GetAllWeldpartsElements()
        {
            var result = new List<int>();
            foreach (var part in WeldParts)
            {
                result.AddRange(part.ElementIds);
            }
            return result;
        }

        /// <summary>
        /// Returns parts whose welded flag matches the argument, as a new list.
        /// </summary>
        public List<IWeldPart> GetWeldPartsByType(bool weldedYesNo)
        {
            return WeldParts.Where(weldPart => weldPart.IsWelded == weldedYesNo).Select(part => part).ToList();
        }

        /// <summary>
        /// Decides which parts are welded. With several plane groups, a mismatch between distinct
        /// properties or distinct thicknesses and the plane count marks every part welded. With one
        /// plane only the thinnest part is welded. Otherwise the plane with the most parts is
        /// unwelded and the rest welded. A tie falls back to thickness, where the plane with the
        /// smallest thickness is unwelded if all thicknesses match, and the thinnest plane is
        /// welded otherwise. Errors are logged and shown, leaving flags as they were.
        /// </summary>
        protected void FindWeldedNonWeldedElements(IModel model, bool setWeldedIfDifferentProperties)
        {
            try
            {
                double minimumThickness = 0;
                int thiknessPartIndex = -1;
                var planes = GetWeldPartsByPlanes(model);
                if (planes.Count > 1)
                {
                    if (setWeldedIfDifferentProperties)
                    {
                        var weldProperties = model.GetPropertiesByElements(GetAllWeldpartsElements());
                        // Each part carries its own property but parts outnumber planes, so every
                        // part is marked welded and classification stops.
                        if (weldProperties.Count == WeldParts.Count && weldProperties.Count != planes.Count)
                        {
                            foreach (var part in WeldParts)
                            {
                                part.IsWelded = true;
                            }
                            return;
                        }
                    }
                    else
                    {
                        var thicknessesFromParts = new List<double>();
                        foreach (var part in WeldParts)
                        {
                            thicknessesFromParts.Add(part.GetWeldPartThickness(model, MinMaxType.Max));
                        }
                        // Same test as the property branch, using the parts' maximum thicknesses
                        // instead of properties.
                        thicknessesFromParts = thicknessesFromParts.Distinct().ToList();
                        if (thicknessesFromParts.Count == WeldParts.Count && thicknessesFromParts.Count != planes.Count)
                        {
                            foreach (var part in WeldParts)
                            {
                                part.IsWelded = true;
                            }
                            return;
                        }
                    }
                }

                //if only one "plane"
                if (planes.Count == 1)
                {
                    minimumThickness = planes[0][0].GetWeldPartThickness(model, MinMaxType.Max);
                    thiknessPartIndex = 0;
                    //find current minimum.
                    for (int i = 1; i < planes[0].Count; i++)
                    {
                        double tempMin = planes[0][i].GetWeldPartThickness(model, MinMaxType.Max);
                        if (tempMin < minimumThickness)
                        {
                            minimumThickness = tempMin;
                            thiknessPartIndex = i;
                        }
                    }
                    for (int i = 0; i < WeldParts.Count; i++)
                    {
                        if (i != thiknessPartIndex && thiknessPartIndex != -1)
                        {
                            WeldParts[i].IsWelded = false;
                        }
                        else
                        {
                            WeldParts[i].IsWelded = (thiknessPartIndex != -1);
                        }
                    }
                    return;
                }

                // Finds the plane holding the most parts. If a later plane matches the running
                // maximum the index becomes -1, signalling a tie.
                int maxLength = planes[0].Count;
                int maxPlanesCountIndex = 0;
                for (int i = 1; i < planes.Count; i++)
                {
                    if (maxLength < planes[i].Count)
                    {
                        maxPlanesCountIndex = i;
                        maxLength = planes[i].Count;
                    }
                    else if (planes[i].Count == maxLength)
                    {
                        maxPlanesCountIndex = -1;
                    }
                }

                // The unique largest plane is the base plate and stays unwelded; parts in all
                // other planes are welded.
                if (maxPlanesCountIndex != -1)
                {
                    for (int i = 0; i < planes.Count; i++)
                    {
                        bool welded = (i != maxPlanesCountIndex);
                        foreach (IWeldPart part in planes[i])
                        {
                            part.IsWelded = welded;
                        }
                    }
                    return;
                }

                //if the planes have an equal number of weldparts - we use the min thickness criteria
                var thicknesses = new List<double>();
                foreach (var x in planes)
                {
                    var temp = x.Select(part => part.GetWeldPartThickness(model, MinMaxType.Max)).ToArray();
                    if (temp.Count() > 0)
                        thicknesses.AddRange(temp);
                }
                thicknesses = thicknesses.Distinct().ToList();
                // All parts share one thickness. The first plane with the largest part count is
                // unwelded, or every part is welded when the largest count is 1.
                if (thicknesses.Count == 1)
                {
                    int maxPlanesLength = planes[0].Count;
                    int maxPlanesIndex = 0;
                    for (int i = 1; i < planes.Count; i++)
                    {
                        if (maxPlanesLength < planes[i].Count)
                        {
                            maxPlanesLength = planes[i].Count;
                            maxPlanesIndex = i;


                        }
                    }
                    if (maxPlanesLength > 1)
                    {
                        thiknessPartIndex = maxPlanesIndex;
                    }

                    if (thiknessPartIndex == -1)
                    {
                        foreach (var part in planes)
                        {
                            foreach (var p in part)
                                p.IsWelded = true;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < planes.Count; i++)
                        {
                            foreach (var weldPart in planes[i])
                                weldPart.IsWelded = !(i == thiknessPartIndex);
                        }
                    }
                    return;
                }

                // Thicknesses differ. Each plane gets one representative thickness: its single
                // value, or its minimum when it holds several values and the first plane was
                // single-valued. The first plane uses its minimum when it holds several. The plane
                // with the smallest representative becomes welded.
                minimumThickness = 0;
                var planeMinThicknesses = new List<double>();
                var minTicknessFirstPlane = planes[0].Select(weldPart => weldPart.GetWeldPartThickness(model, MinMaxType.Max)).Distinct().ToList();

                bool flagFirstPlaneMaxType = false;
                if (minTicknessFirstPlane.Count > 0)
                {
                    minimumThickness = minTicknessFirstPlane.Max();

                    if (minTicknessFirstPlane.Count > 1)
                    {
                        minimumThickness = minTicknessFirstPlane.Min();
                        flagFirstPlaneMaxType = true;
                    }

                    planeMinThicknesses.Add(minimumThickness);
                    thiknessPartIndex = 0;
                }

                for (int i = 1; i < planes.Count; i++)
                {
                    double currentMinimum = 0;
                    var currentPlanes = planes[i].Select(weldPart => weldPart.GetWeldPartThickness(model, MinMaxType.Max)).Distinct().ToList();
                    if (currentPlanes.Any())
                    {
                        double maxCurrent = currentPlanes.Max();
                        if (currentPlanes.Count > 1 && !flagFirstPlaneMaxType)
                        {
                            maxCurrent = currentPlanes.Min();
                        }

                        if (i == 0)
                        {
                            minimumThickness = maxCurrent;
                        }
                        currentMinimum = maxCurrent;
                        planeMinThicknesses.Add(maxCurrent);
                    }

                    if (currentMinimum < minimumThickness)
                    {
                        minimumThickness = currentMinimum;
                        thiknessPartIndex = i;
                    }
                }

                // Only the chosen plane is welded; the rest are not. If no plane was chosen, every
                // part is marked not welded.
                for (int i = 0; i < planes.Count; i++)
                {
                    if (i != thiknessPartIndex && thiknessPartIndex != -1)
                    {
                        foreach (var weldPart in planes[i])
                            weldPart.IsWelded = false;
                    }
                    else
                    {
                        foreach (var weldPart in planes[i])
                            weldPart.IsWelded = !(thiknessPartIndex == -1);
                    }
                }
            }
            catch (Exception ex)
            {
                ApplicationLevel.Logger.Log(ex);
                SharedResources.Message.Msg.Errors(ex.Message, false);
            }
        }

        /// <summary>
        /// Sorts elements into groups. Line elements form one group added last. Elements that are
        /// neither line nor face are dropped. Face elements are grouped greedily: the first
        /// ungrouped face element seeds a group, and every later ungrouped face element with a
        /// normal within 5 degrees of parallel or antiparallel to the seed joins it. Returns an
        /// empty list for empty input.
        /// </summary>
        protected List<List<IElement>> GetElementsByPlanes(List<IElement> inputElements)
        {
            var result = new List<List<IElement>>();
            if (inputElements.Count == 0) return result;
            var elementsAdded = new HashSet<int>();
            var line = new List<IElement>();

            foreach (var element in inputElements)
            {
                if (element.IsLineElement)
                {
                    elementsAdded.Add(element.Id);
                    line.Add(element);
                }
            }

            while (elementsAdded.Count != inputElements.Count)
            {
                var currentPlaneElements = new List<IElement>();
                foreach (var element in inputElements)
                {
                    if (elementsAdded.Contains(element.Id)) continue;

                    if (!(element is IFaceElement faceElement))
                    {
                        elementsAdded.Add(element.Id);
                        continue;
                    }

                    var normalFirstElement = faceElement.GetNormal();
                    currentPlaneElements.Add(element);
                    elementsAdded.Add(element.Id);
                    foreach (var currentSecondElement in inputElements)
                    {
                        if (elementsAdded.Contains(currentSecondElement.Id)) continue;

                        if (!(currentSecondElement is IFaceElement faceElement2))
                        {
                            elementsAdded.Add(currentSecondElement.Id);
                            continue;
                        }

                        // Rounding to whole degrees makes the 5 degree bounds act on integers. For
                        // example, 4.6 rounds to 5 and is rejected.
                        var angle = Math.Round(Common.Vector.AngleBetweenVectorsInDegrees(normalFirstElement, faceElement2.GetNormal()));
                        if (angle < PerpendicularAngleTolerance || angle > 180 - PerpendicularAngleTolerance)
                        {
                            currentPlaneElements.Add(currentSecondElement);
                            elementsAdded.Add(currentSecondElement.Id);
                        }
                    }
                    // Only one seed is handled per pass, so each outer iteration yields exactly
                    // one plane group.
                    break;
                }
                if (currentPlaneElements.Count > 0)
                {
                    result.Add(currentPlaneElements);
                }
                else
                {
                    // Stops when a pass finds no face element. Otherwise, the loop could repeat
                    // without progress.
                    break;
                }
            }
            if (line.Count > 0)
                result.Add(line);
            return result;
        }

        /// <summary>
        /// Groups parts by the rounded angle between their plane normal and the first part's
        /// normal. A part joins an existing group when its angle, or 180 minus it, lies within 5
        /// degrees of the group's recorded angle; otherwise it starts a new group. Example:
        /// recorded angles 0 and 88, then a part at 90 matches 88 through the plus or minus 2
        /// search. Part order decides which angle represents a group.
        /// </summary>
        private List<List<IWeldPart>> GetWeldPartsByPlanes(IModel model)
        {
            var normalsAngles = new List<double>();
            var resultList = new List<List<IWeldPart>>();
            if (WeldParts.Count == 0) return resultList;
            resultList.Add(new List<IWeldPart>());
            resultList.Last().Add(WeldParts[0]);
            normalsAngles.Add(0);
            double[] firstNormal = WeldParts[0].GetPlaneNormal(model);
            for (int i = 1; i < WeldParts.Count; i++)
            {
                double currentAngle = Math.Round(Common.Vector.AngleBetweenVectorsInDegrees(firstNormal, WeldParts[i].GetPlaneNormal(model)));
                // An undefined angle (for example a zero normal) becomes 361, which no real angle
                // within tolerance can reach.
                if (double.IsNaN(currentAngle) || double.IsInfinity(currentAngle)) currentAngle = 361;
                int index = normalsAngles.IndexOf(currentAngle);
                if (index == -1)
                {
                    for (int z = 1; z <= PerpendicularAngleTolerance; z++)
                    {
                        if (index == -1)
                            index = normalsAngles.IndexOf(currentAngle + z);
                        if (index == -1)
                            index = normalsAngles.IndexOf(currentAngle - z);
                        if (index >= 0)
                            break;
                    }
                }
                if (index == -1)
                {
                    // Also matches parts whose normal points the opposite way, which still lie in
                    // a parallel plane.
                    index = normalsAngles.IndexOf(180 - currentAngle);
                    for (int z = 1; z <= PerpendicularAngleTolerance; z++)
                    {
                        if (index == -1)
                            index = normalsAngles.IndexOf(180 - currentAngle + z);
                        if (index == -1)
                            index = normalsAngles.IndexOf(180 - currentAngle - z);
                        if (index >= 0)
                            break;
                    }
                }
                if (index == -1)
                {
                    resultList.Add(new List<IWeldPart>());
                    resultList.Last().Add(WeldParts[i]);
                    normalsAngles.Add(currentAngle);
                    continue;
                }
                resultList[index].Add(WeldParts[i]);
            }
            return resultList;
        }

        /// <summary>
        /// Drops element, tip and node IDs the model no longer knows, then recomputes material
        /// minimums. If the element list shrank, the counter rises once and a flag suppresses
        /// further increments. Otherwise each shrinking tip, node or tip-node list, and any part
        /// reporting bad IDs, adds one to the counter.
        /// </summary>
        public void UpdateElementsIDs(IModel model, ref int problematicWeldsCount)
        {
            bool problematicUpdate = false;

            int oldCount = ElementsIds.Count;
            ElementsIds = model.Elements.GetEntities(ElementsIds).Select(elem => elem.Id).ToList();
            if (oldCount != ElementsIds.Count)
            {
                problematicWeldsCount++;
                problematicUpdate = true;
            }
            UpdateParameters(model);

            oldCount = WeldTipsElements.Count;
            WeldTipsElements = model.Elements.GetEntities(WeldTipsElements).Select(elem => elem.Id).ToList();
            if (oldCount != WeldTipsElements.Count)
            {
                if (!problematicUpdate)
                    problematicWeldsCount++;
            }

            oldCount = NodeIDs.Count;
            NodeIDs = model.Nodes.GetEntities(NodeIDs).Select(elem => elem.Id).ToList();
            if (oldCount != NodeIDs.Count)
            {
                if (!problematicUpdate)
                    problematicWeldsCount++;
            }

            oldCount = WeldTipsNodes.Count;
            WeldTipsNodes = model.Nodes.GetEntities(WeldTipsNodes).Select(elem => elem.Id).ToList();
            if (oldCount != WeldTipsNodes.Count)
            {
                if (!problematicUpdate)
                    problematicWeldsCount++;
            }

            int badParts = 0;

            foreach (var weldPart in WeldParts)
            {
                weldPart.UpdateElementsIDs(model, ref badParts);
            }
            if (!problematicUpdate && badParts > 0)
            {
                problematicWeldsCount++;
            }

        }

        /// <summary>
        /// Takes the smallest yield and tensile value over the weld elements' materials, counting a
        /// missing material as 0. An empty element list sets both to 0.
        /// </summary>
        public void UpdateParameters(IModel model)
        {
            if (ElementsIds.Count == 0)
            {
                MinimumYield = 0;
                MinimumTensile = 0;
                return;
            }

            var materials = model.Elements.GetEntities(ElementsIds).Select(element => element.Material).ToArray();

            var yields = materials.Select(mtl => mtl?.YieldStress ?? 0).ToArray();
            MinimumYield = (yields.Any()) ? (float)yields.Min() : 0;

            var tensiles = materials.Select(mtl => mtl?.TensileStrength ?? 0).ToArray();
            MinimumTensile = (tensiles.Any()) ? (float)tensiles.Min() : 0;
        }

        /// <summary>
        /// Copies another Weld's lists, coordinates and strengths. Coordinate arrays are shared by
        /// reference, not copied. Parts are synced by ID: parts present in both are edited in
        /// place, parts only here are removed, and parts only in the source are cloned and
        /// re-parented to this weld. A non-Weld argument updates only the base fields.
        /// </summary>
        public override void Edit(IEntityId newEntity)
        {
            base.Edit(newEntity);
            var tempWeld = newEntity as Weld;
            if (tempWeld is null) return;
            IsCurved = tempWeld.IsCurved;
            ElementsIds.Clear();
            ElementsIds.AddRange(tempWeld.ElementsIds);
            NodeIDs.Clear();
            NodeIDs.AddRange(tempWeld.NodeIDs);
            StartCoordinate = tempWeld.StartCoordinate;
            EndCoordinate = tempWeld.EndCoordinate;
            WeldTipsElements.Clear();
            WeldTipsElements.AddRange(tempWeld.WeldTipsElements);
            WeldTipsNodes.Clear();
            WeldTipsNodes.AddRange(tempWeld.WeldTipsNodes);

            MinimumYield = tempWeld.MinimumYield;
            UserDefinedYield = tempWeld.UserDefinedYield;
            MinimumTensile = tempWeld.MinimumTensile;
            UserDefinedTensile = tempWeld.UserDefinedTensile;

            var commonPartsIds = tempWeld.WeldParts.GetIds().Intersect(WeldParts.GetIds()).ToArray();
            var notCommonRemovedPartsIds = WeldParts.GetIds().Except(tempWeld.WeldParts.GetIds()).ToArray();
            var notCommonNewPartsIds = tempWeld.WeldParts.GetIds().Except(WeldParts.GetIds()).ToArray();

            foreach (int id in commonPartsIds)
            {
                var weldPartToSet = tempWeld.WeldParts.GetById(id);
                // A null source part maps to ID 0, which normally finds nothing, so that part is
                // skipped.
                var weldPartInCollection = WeldParts.GetById(weldPartToSet?.Id ?? 0);
                if (weldPartInCollection is null) continue;
                weldPartInCollection.Edit((IEditable)weldPartToSet);
            }

            WeldParts.RemoveRange(notCommonRemovedPartsIds);
            var clonedWeldParts = tempWeld.WeldParts.GetEntities(notCommonNewPartsIds).Select(weldPart => weldPart.CloneDirectType()).ToArray();
            foreach (IWeldPart part in clonedWeldParts)
            {
                // Clones still point at the source weld, so they are re-parented before being
                // added.
                part.ParentWeld = this;
            }

            WeldParts.AddRange(clonedWeldParts);
        }

        public override IEntityId Clone()
        {
            // The constructor builds fresh lists; Edit then fills the remaining fields and clones
            // the parts.
            var newWeld = new Weld(Id, Title, ElementsIds, NodeIDs);
            newWeld.Edit(this);
            return newWeld;
        }

        /// <summary>
        /// Clears and nulls the lists and the part collection, so the weld must not be queried
        /// after disposal.
        /// </summary>
        public override void Dispose()
        {
            ElementsIds?.Clear();
            ElementsIds = null;
            WeldTipsElements?.Clear();
            WeldTipsElements = null;
            WeldTipsNodes?.Clear();
            WeldTipsNodes = null;
            NodeIDs?.Clear();
            NodeIDs = null;
            WeldParts?.Clear();
            WeldParts = null;
        }

        public void UpdateTitle(IModel model, string defaultWeldTitle)
        {
            if (ContainsUserModifiedParts()) return;
            var center = GetCenterCoord(model);
            // Example: default title "Weld", ID 5 and centre (1.234, 0, 4.5) give "Weld 5 [1.23;
            // 0; 4.5]".
            Title = $"{defaultWeldTitle} {Id} [{Math.Round(center[0], 2)}; {Math.Round(center[1], 2)}; {Math.Round(center[2], 2)}]";
        }

        /// <summary>
        /// Problematic when parts, nodes or elements are too few, a part has zero length, or part
        /// lengths differ. It is also problematic when there are more than two parts and they are
        /// all welded or all unwelded.
        /// </summary>
        public bool IsWeldProblematic(IModel model)
        {
            if (WeldParts.Count == 0) return true;
            if (NodeIDs.Count < 2) return true;
            if (ElementsIds.Count < 2) return true;

            if (WeldParts.Any(part => part.Length.IsZero())) return true;

            // Truncation to 3 decimals lets near-equal lengths match. For example, 12.3456 and
            // 12.3459 both become 12.345.
            var partsLengths = WeldParts.Select(part => part.Length.Truncate(3));

            if (partsLengths.Distinct().Count() > 1) return true;

            if (WeldParts.Count > 2 && (WeldParts.All(part => part.IsWelded) || WeldParts.All(part => !part.IsWelded))) return true;

            return false;
        }

        public bool IsWeldIncludedInCalculations(IModel model)
        {
            // Only straight, non-angle welds whose parts are parallel or perpendicular enter
            // calculations.
            return !IsCurved && !IsAngleWeldType(model) && IsWeldDoubleSymmetric(model);
        }

        /// <summary>
        /// True when there are at most two plane groups and every non-linear part's normal is
        /// parallel, antiparallel or perpendicular to the first part's within 5 degrees. With no
        /// parts it returns false.
        /// </summary>
        public bool IsWeldDoubleSymmetric(IModel model)
        {
            if (WeldParts.Count == 0) return false;
            var planes = GetWeldPartsByPlanes(model);
            if (planes.Count > 2) return false;

            var normal1 = WeldParts[0].GetPlaneNormal(model);
            for (int i = 1; i < WeldParts.Count; i++)
            {
                var normal2 = WeldParts[i].GetPlaneNormal(model);
                if (WeldParts[i].GetIsPartLinear(model)) continue;
                double angle = Common.Vector.AngleBetweenVectorsInDegrees(normal1, normal2);
                if ((angle < 90 + PerpendicularAngleTolerance && angle > 90 - PerpendicularAngleTolerance) ||
                    (angle < PerpendicularAngleTolerance) ||
                    (angle > 180 - PerpendicularAngleTolerance)) continue;
                return false;
            }

            return true;
        }

        /// <summary>
        /// An angle weld has exactly two parts, the second non-linear, whose normals meet at more
        /// than 5 and less than 175 degrees. For example, a 45 degree joint qualifies and a 90
        /// degree one does too.
        /// </summary>
        public bool IsAngleWeldType(IModel model)
        {
            if (WeldParts.Count != 2) return false;
            var normal1 = WeldParts[0].GetPlaneNormal(model);
            for (int i = 1; i < WeldParts.Count; i++)
            {
                var normal2 = WeldParts[i].GetPlaneNormal(model);
                if (WeldParts[i].GetIsPartLinear(model)) return false;
                double angle = Common.Vector.AngleBetweenVectorsInDegrees(normal1, normal2);
                if (angle > PerpendicularAngleTolerance && angle < 180 - PerpendicularAngleTolerance) return true;
            }
            return false;
        }

        public IList<int> GetNodeIdsWithoutFirstAndLast()
        {
            // Interior nodes only; two or fewer nodes give an empty list.
            if (NodeIDs.Count <= 2) return new List<int>();
            return NodeIDs.GetRange(1, NodeIDs.Count - 2);
        }

        /// <summary>
        /// Circular when the two end nodes share a weld element or the list starts and ends on the
        /// same node. Welds of two or fewer nodes are never circular.
        /// </summary>
        public virtual bool GetIsWeldCircular(IModel model)
        {
            if (NodeIDs.Count <= 2) return false;
            var frontElements = model.ElementsInNode[NodeIDs[0]];
            var backElements = model.ElementsInNode[NodeIDs[NodeIDs.Count - 1]];
            var commonElements = frontElements.Intersect(backElements).Intersect(ElementsIds);
            bool result = commonElements.Any() || NodeIDs[0] == NodeIDs[NodeIDs.Count - 1];
            return result;
        }

        /// <summary>
        /// Largest angle between consecutive parts' plane normals, folded into 0 to 90 degrees. The
        /// last part is paired with the first. A pair with a linear part sets the result to 90.
        /// Fewer than two parts give 0, and -1 remains if an exception occurs before any angle is
        /// recorded.
        /// </summary>
        public double GetMaxPartsAngle(IModel model)
        {
            if (WeldParts.Count < 2) return 0;

            double maxAngle = -1;

            try
            {

                for (int i = 0; i < WeldParts.Count; i++)
                {
                    IWeldPart currentPart = WeldParts[i];
                    IWeldPart nextPart = (i == WeldParts.Count - 1) ? WeldParts[0] : WeldParts[i + 1];

                    if (currentPart.GetIsPartLinear(model) || nextPart.GetIsPartLinear(model))
                    {
                        maxAngle = 90;
                        continue;
                    }

                    double[] currentPlaneNormal = currentPart.GetPlaneNormal(model);
                    double[] nexfPartNormal = nextPart.GetPlaneNormal(model);
                    double angle = Common.Vector.AngleBetweenVectorsInDegrees(currentPlaneNormal, nexfPartNormal);
                    if (angle > 90) angle = 180 - angle;

                    if (angle > maxAngle) maxAngle = angle;
                }
            }
            catch (Exception ex)
            {
                ApplicationLevel.Logger.Log(ex);
            }

            return maxAngle;
        }

        public float GetMinimumYield()
        {
            // Exact comparison with the -1 sentinel set by the setters and by AnalyzeParameters.
            if (UserDefinedYield == -1.0f) return MinimumYield;
            return UserDefinedYield;
        }

        public float GetMinimumTensile()
        {
            if (UserDefinedTensile == -1.0f) return MinimumTensile;
            return UserDefinedTensile;
        }

        /// <summary>
        /// Copies dimensions part by part by position and stops at the shorter of the two part
        /// collections.
        /// </summary>
        public void CopyDimensions(IWeld sourceWeld)
        {
            for (int i = 0; i < sourceWeld.WeldParts.Count; i++)
            {
                if (i >= WeldParts.Count)
                    return;

                var sourcePart = sourceWeld.WeldParts[i];
                var part = WeldParts[i];

                part.CopyDimensions(sourcePart);
            }
        }

        public bool IsAllWeldedPartsDimensionsSet()
        {
            return WeldParts.All(part => part.IsDimensionsSet());
        }

        /// <summary>
        /// Counts must match and every ID list here must be contained in the subject's, so list
        /// order does not matter, while parts are compared by position. A null subject returns
        /// false through the first test.
        /// </summary>
        public bool IsContentEqual(IWeld subject)
        {
            if (IsCurved != subject?.IsCurved) return false;
            if (ElementsIds.Count != subject.ElementsIds.Count) return false;
            if (NodeIDs.Count != subject.NodeIDs.Count) return false;
            if (WeldTipsElements.Count != subject.WeldTipsElements.Count) return false;
            if (WeldTipsNodes.Count != subject.WeldTipsNodes.Count) return false;
            if (WeldParts.Count != subject.WeldParts.Count) return false;
            if (ElementsIds.Intersect(subject.ElementsIds).Count() != ElementsIds.Count) return false;
            if (NodeIDs.Intersect(subject.NodeIDs).Count() != NodeIDs.Count) return false;
            if (WeldTipsElements.Intersect(subject.WeldTipsElements).Count() != WeldTipsElements.Count) return false;
            if (WeldTipsNodes.Intersect(subject.WeldTipsNodes).Count() != WeldTipsNodes.Count) return false;

            for (int i = 0; i < WeldParts.Count; i++)
            {
                if (!WeldParts[i].IsContentEqual(subject.WeldParts[i])) return false;
            }
            return true;
        }

        /// <summary>
        /// Forms the part's axes: X along the weld at its first element, Y its plane normal, Z
        /// their cross product. Returns every part, the given one included if it matches, whose
        /// plane normal lies along Z within tolerance.
        /// </summary>
        public IEnumerable<IWeldPart> GetPerpendicularWeldParts(IWeldPart part, IModel model)
        {
            var xWeldAxis = new Common.Vector(GetWeldDirection(model, model.Elements.GetById(part.ElementIds.FirstOrDefault())));
            var yWeldAxis = new Common.Vector(part.GetPlaneNormal(model));
            var zWeldAxis = new Common.Vector(Common.Vector.CrossProductVector3D(xWeldAxis.Xyz, yWeldAxis.Xyz));

            return WeldParts.Where(wp => CheckIfPerpendicular(model, wp, zWeldAxis));
        }

        private static bool CheckIfPerpendicular(IModel model, IWeldPart wp, Common.Vector zWeldAxis)
        {
            // Accepts both orientations of Z, so a normal at 178 degrees still counts.
            double angle = Math.Abs(Common.Vector.AngleBetweenVectorsInDegrees(wp.GetPlaneNormal(model), zWeldAxis.Xyz));
            return angle <= PerpendicularAngleTolerance || angle >= 180 - PerpendicularAngleTolerance;
        }

        /// <summary>
        /// Builds outlines for each welded part with non-zero H and a non-zero S or R. For every
        /// element, each weld node is pushed along the in-plane direction away from the weld by
        /// half the thickest perpendicular part. It is then offset by half the part thickness to
        /// each side. The result is a profile: the point H further out, the R offset, the face
        /// point and the S offset. Consecutive node profiles are joined into quads.
        /// </summary>
        public virtual IEnumerable<DrawEntityInfo> GetDrawPlotData(IModel model, FemColor color = FemColor.Blue)
        {
            var result = new List<DrawEntityInfo>();
            var nodesSet = new HashSet<int>(NodeIDs);
            foreach (var weldPart in WeldParts)
            {
                if (!weldPart.IsWelded) { continue; }

                var h = weldPart.H;
                var s = weldPart.S;
                var r = weldPart.R;
                var partTargetThickness = weldPart.WeldPartOriginalThickness;

                if ((s.IsZero() && r.IsZero()) || h.IsZero())
                    continue;

                var perpendicularWeldPartList = GetPerpendicularWeldParts(weldPart, model).ToArray();
                // Half the thickest perpendicular part, so the drawn weld starts at that plate's
                // surface rather than its mid-plane.
                var perpendicularMaxThickness = perpendicularWeldPartList.Length == 0 ? 0
                    : perpendicularWeldPartList.Max(wp => wp.WeldPartOriginalThickness) / 2f;

                foreach (var elementId in weldPart.ElementIds)
                {
                    var element = model.Elements.GetById(elementId);
                    if (element is IFaceElement faceElement)
                    {
                        var nodesInSet = faceElement.Nodes.Where(n => nodesSet.Contains(n.Id)).ToArray();
                        var dirCurrentElement = new Common.Vector(GetWeldDirection(model, faceElement));
                        var normalCurrentElement = new Common.Vector(faceElement.GetNormal());
                        // Flips the element normal to agree with the part's Y axis, so top and
                        // bottom mean the same side for every element.
                        if (Common.Vector.AngleBetweenVectorsInDegrees(normalCurrentElement, weldPart.CoordinateSystemVectors[1]) >= 90)
                        {
                            normalCurrentElement *= -1.0;
                        }
                        var crossPro = new Common.Vector(Common.Vector.CrossProductVector3D(dirCurrentElement.Xyz, normalCurrentElement.Xyz));

                        if (nodesInSet.Length != 0)
                        {
                            var v = new Common.Vector(faceElement.Center.X - nodesInSet.First().X, faceElement.Center.Y - nodesInSet.First().Y,
                                  faceElement.Center.Z - nodesInSet.First().Z);
                            // Turns the in-plane direction toward the element centre, so the
                            // profile is drawn on the element's side of the weld line.
                            if (Common.Vector.AngleBetweenVectorsInDegrees(v, crossPro) > 90)
                            {
                                crossPro *= -1.0;
                            }
                        }
                        var pointsTopListByNodes = new List<List<double[]>>();
                        var pointsBottomListByNodes = new List<List<double[]>>();
                        foreach (var node in nodesInSet)
                        {
                            double[] point = node.Xyz;
                            List<double[]> pointsTopList = new List<double[]>();
                            List<double[]> pointsBottomList = new List<double[]>();

                            // Example: thickness 10, H 6 and a perpendicular offset of 5 give a
                            // face point 5 along the in-plane direction and 5 along the normal,
                            // and a tip 6 further along the in-plane direction.
                            point = crossPro.MovePoint(point, perpendicularMaxThickness);
                            var movedPointTop = normalCurrentElement.MovePoint(point, partTargetThickness / 2);
                            var movedPointBottom = normalCurrentElement.MovePoint(point, -partTargetThickness / 2);

                            var topPoint = crossPro.MovePoint(movedPointTop, h);
                            var bottomPoint = crossPro.MovePoint(movedPointBottom, h);
                            pointsTopList.Add(topPoint);
                            pointsBottomList.Add(bottomPoint);

                            if (r.IsNotZero())
                            {
                                var rightMovedPoint = normalCurrentElement.MovePoint(movedPointTop, r);
                                var leftMovedPoint = normalCurrentElement.MovePoint(movedPointBottom, -r);
                                pointsTopList.Add(rightMovedPoint);
                                pointsBottomList.Add(leftMovedPoint);
                            }

                            pointsTopList.Add(movedPointTop);
                            pointsBottomList.Add(movedPointBottom);

                            if (s.IsNotZero())
                            {
                                var leftMovedPoint = normalCurrentElement.MovePoint(movedPointTop, -s);
                                var rightMovedPoint = normalCurrentElement.MovePoint(movedPointBottom, s);
                                pointsTopList.Add(leftMovedPoint);
                                pointsBottomList.Add(rightMovedPoint);
                            }
                            pointsTopListByNodes.Add(pointsTopList);
                            pointsBottomListByNodes.Add(pointsBottomList);
                        }
                        // A single-sided fillet draws only one side. PlusY uses the top
                        // (plus-normal) points; any other side uses the bottom points.
                        if (weldPart.WeldType == WeldType.SingleFillet)
                        {
                            FillResultForDraw(color, weldPart.SingleFilletWeldSide == SingleFilletWeldSide.PlusY ? pointsTopListByNodes : pointsBottomListByNodes, result);
                        }
                        else
                        {
                            FillResultForDraw(color, pointsTopListByNodes, result);
                            FillResultForDraw(color, pointsBottomListByNodes, result);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The list must hold at least one node profile, since index 0 is read first. Each profile
        /// becomes one polygon, and consecutive profiles, including last back to first, are joined
        /// by quads between matching points, with the last point joined back to the first. Profiles
        /// are read by position, so each must be at least as long as the one before it.
        /// </summary>
        protected static void FillResultForDraw(FemColor color, List<List<double[]>> pointTopListByNodes, List<DrawEntityInfo> result)
        {
            var listPrevious = pointTopListByNodes[0];
            result.Add(CreateDrawEntityInfo(color, listPrevious));

            // Running i up to Count lets the final pass reuse the first profile, closing the strip
            // from the last node back to the first.
            for (int i = 1; i <= pointTopListByNodes.Count; i++)
            {
                List<double[]> listCurrentNode;
                if (pointTopListByNodes.Count > i)
                {
                    listCurrentNode = pointTopListByNodes[i];
                    result.Add(CreateDrawEntityInfo(color, listCurrentNode));
                }
                else
                {
                    listCurrentNode = pointTopListByNodes[0];
                }

                double[] prevPoint = listCurrentNode[0];//hte first point in the nodelist
                double[] prevPointList = listPrevious[0];//hte first point in the pervious nodelist

                // The final j pass pairs the last points with the first, closing each band around
                // the profile.
                for (int j = 1; j <= listCurrentNode.Count; j++)
                {
                    double[] iNCurr;
                    double[] iNPrev;
                    if (listCurrentNode.Count > j)
                    {
                        iNCurr = listCurrentNode[j];
                        iNPrev = listPrevious[j];
                    }
                    else
                    {
                        iNCurr = listCurrentNode[0];
                        iNPrev = listPrevious[0];
                    }

                    var drawEntityInfo = new DrawEntityInfo { Color = color, Type = DrawEntityType.Quad4, Points = new List<double[]> { prevPoint, prevPointList, iNPrev, iNCurr } };
                    result.Add(drawEntityInfo);

                    prevPoint = iNCurr;
                    prevPointList = iNPrev;
                }
                listPrevious = listCurrentNode;
            }
        }

        private static DrawEntityInfo CreateDrawEntityInfo(FemColor color, List<double[]> listCurrent)
        {
            // Three or fewer points become a triangle, four or more a quad.
            DrawEntityInfo drawEntityInfo = new DrawEntityInfo { Color = color, Type = listCurrent.Count > 3 ? DrawEntityType.Quad4 : DrawEntityType.Tria3, Points = listCurrent };
            return drawEntityInfo;
        }
        #endregion
    }
}
