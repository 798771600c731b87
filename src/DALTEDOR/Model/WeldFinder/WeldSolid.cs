/*
 * Models a weld seam on a solid mesh, held as the seam node ids in NodeIDs, the weld's element ids
 * in ElementsIds and the parts in WeldParts. Most methods treat NodeIDs as ordered along the seam:
 * neighbours, tangents, end tests and curvature all read adjacent entries of that list.
 * AnalyzeParameters drives the analysis: it refreshes parameters, resets user limits, sets
 * IsCurved, runs FindWeldParts, analyzes each part and then classifies welded elements.
 * GetIsWeldCircular feeds GetFaces and the wrap-around case of GetLocalCoordinateSystem.
 * GetWeldDirection, GetFaces and each part's coordinate system feed the bead outlines built by
 * GetDrawPlotData.
 */
using ModelInterface;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;
using DALTEDOR.FEMInterface;
using DALTEDOR.FEMInterface.Enums;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Recognition;
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using SharedResources;
using ModelInterface.Elements;

namespace DALTEDOR.Model.WeldFinder
{
    public class WeldSolid : Weld
    {
        public override WeldTopologyType WeldTopologyType => WeldTopologyType.Solid;

        public WeldSolid(int id, string title, List<int> ids, List<int> weldNodeIDs) : base(id, title, ids, weldNodeIDs)
        {
        }

        /// <summary>
        /// Resets the element-to-face map of every solid part so each part's face lookup starts
        /// empty again.
        /// </summary>
        public void ClearFacesToElementMap()
        {
            foreach (WeldPartSolid weldPart in WeldParts.OfType<WeldPartSolid>())
            {
                weldPart.SetElementToFaceIdMap(null);
            }
        }

        /// <summary>
        /// Concatenates the face ids that each solid part reports for the element. The circular
        /// flag is recomputed for every part inside the lambda.
        /// </summary>
        public int[] GetFaces(IModel model, int elementId)
        {
            return WeldParts.OfType<WeldPartSolid>().SelectMany(wp => wp.GetFaceId(model, elementId, GetIsWeldCircular(model))).ToArray();
        }

        /// <summary>
        /// Returns { seam tangent, normal x tangent, face normal } for one element face, or null
        /// when the face touches no seam node or the seam has a single node.
        /// </summary>
        public Vector[] GetLocalCoordinateSystem(IModel model, IFaceElement element, int faceId)
        {
            // Only seam nodes lying on this face are kept, so the tangent is built from the part
            // of the seam that the face touches.
            HashSet<int> elemetnNodes = element.FaceNodeIds(faceId).ToHashSet();
            HashSet<int> weldNodes = NodeIDs.ToHashSet();
            weldNodes.IntersectWith(elemetnNodes);

            if (weldNodes.Count == 0)
                return null;


            double[] normlToElemtnFaceDouble = element.NormalToFace(faceId);
            Vector normalToElementFace = new Vector(normlToElemtnFaceDouble);
            Vector firstAxisVector = null;

            // With one seam node on the face, the tangent comes from its neighbours in NodeIDs: a
            // forward difference at the start, a backward one at the end, and next minus previous
            // in the middle.
            if (weldNodes.Count == 1)
            {
                int nodeId = weldNodes.First();
                INode node = model.Nodes.GetById(nodeId);
                int weldNodeIndex = NodeIDs.IndexOf(nodeId);
                // The node always comes from NodeIDs, so IndexOf is never -1 here. A one-node seam
                // has no neighbour to build a tangent from.
                if (NodeIDs.Count < 2)
                    return null;
                if (weldNodeIndex == 0)
                {
                    //first index
                    INode firstIndex = model.Nodes.GetById(NodeIDs[1]);
                    firstAxisVector = new Vector(firstIndex.X - node.X, firstIndex.Y - node.Y, firstIndex.Z - node.Z);
                }
                else if (weldNodeIndex == NodeIDs.Count - 1)
                {
                    //last index
                    INode lastIndex = model.Nodes.GetById(NodeIDs[NodeIDs.Count - 2]);
                    firstAxisVector = new Vector(node.X - lastIndex.X, node.Y - lastIndex.Y, node.Z - lastIndex.Z);
                }
                else
                {
                    //middle index
                    INode nextNode = model.Nodes.GetById(NodeIDs[weldNodeIndex + 1]);
                    INode previousNode = model.Nodes.GetById(NodeIDs[weldNodeIndex - 1]);
                    firstAxisVector = new Vector(nextNode.X - previousNode.X, nextNode.Y - previousNode.Y, nextNode.Z - previousNode.Z);
                }
            }
            else
            {
                // First and last are taken in the set's own enumeration order after the
                // intersection.
                int lastWeldNodeId = weldNodes.Last();
                int firstWeldNodeId = weldNodes.First();
                INode lastNode = model.Nodes.GetById(lastWeldNodeId);
                INode firstNode = model.Nodes.GetById(firstWeldNodeId);
                // On a closed seam, a face holding both the final and the first node of NodeIDs
                // straddles the closing gap. The vector then runs from the last node to the first,
                // continuing the loop. For example, with NodeIDs [10..20], a face holding 20 and
                // 10 gives a tangent from 20 towards 10.
                if (GetIsWeldCircular(model) && 
                    lastWeldNodeId == NodeIDs.Last() &&
                    firstWeldNodeId == NodeIDs.First())
                {
                    firstAxisVector = new Vector(firstNode.X - lastNode.X, firstNode.Y - lastNode.Y, firstNode.Z - lastNode.Z);
                }
                else
                {
                    firstAxisVector = new Vector(lastNode.X - firstNode.X, lastNode.Y - firstNode.Y, lastNode.Z - firstNode.Z);
                }
            }
            // Normalizing here keeps the cross product below a unit-length tangent whenever the
            // face normal has unit length.
            firstAxisVector.NormalizeVector();

            // The second axis is face normal × tangent, built from the raw normal array. The
            // returned normal is left as the element reported it.
            Vector secondAxisVector = new Vector(Vector.CrossProductVector3D(normlToElemtnFaceDouble, firstAxisVector.Xyz), true);

            return new Vector[] { firstAxisVector, secondAxisVector, normalToElementFace };
        }

        public override void AnalyzeParameters(IModel model, bool setWeldedIfDifferentProperties, HashSet<int> weldFinderSelection, bool findOrderedNodes = true)
        {
            UpdateParameters(model);
            // Parts edited by the user stop the analysis here, so their yield and tensile values
            // and the current parts stay untouched.
            if (ContainsUserModifiedParts()) return;
            // -1 marks the user-defined yield and tensile strength as unset.
            UserDefinedYield = -1;
            UserDefinedTensile = -1;
            IsCurved = GetIsWeldCurved(model);
            FindWeldParts(model, weldFinderSelection);

            foreach (IWeldPart part in WeldParts)
            {
                // Parts are analyzed before FindWeldedNonWeldedElements, which runs on the parts
                // as they stand after this loop.
                part.AnalyzeParameters(model);
            }

            FindWeldedNonWeldedElements(model, setWeldedIfDifferentProperties);
        }

        /// <summary>
        /// Groups the parts by the exact position of their second coordinate-system vector and
        /// returns the system of the first part in the smallest group. With three parts sharing
        /// vector A and one part with vector B, the B part's system wins.
        /// </summary>
        public override Vector[] GetWeldCoordinateSystem(IModel model)
        {
            Vector nullVectors = new Vector(0, 0, 0);

            Dictionary<Location, List<IWeldPart>> coordinateSystemRootVectorPartsDictionary = new Dictionary<Location, List<IWeldPart>>();

            foreach (IWeldPart part in WeldParts)
            {
                Location loc = new Location(part.CoordinateSystemVectors[1].Xyz);
                if (coordinateSystemRootVectorPartsDictionary.ContainsKey(loc))
                {
                    coordinateSystemRootVectorPartsDictionary[loc].Add(part);
                }
                else
                {
                    // A key seen for the first time starts its group from GetList on the part.
                    coordinateSystemRootVectorPartsDictionary.Add(loc, part.GetList());
                }
            }
            // With no parts the minimum is 0. FirstOrDefault then returns a default pair whose
            // Value is null, so the zero-vector fallback below is used.
            int minPartCount = coordinateSystemRootVectorPartsDictionary.Any() ? coordinateSystemRootVectorPartsDictionary.Min(p => p.Value.Count) : 0;

            var keyValuePair = coordinateSystemRootVectorPartsDictionary.FirstOrDefault(p => p.Value.Count == minPartCount);
            List<IWeldPart> list = keyValuePair.Value;

            return list?.FirstOrDefault()?.CoordinateSystemVectors ?? new Vector[] { nullVectors, nullVectors, nullVectors };
        }

        public override void FindWeldParts(IModel model, HashSet<int> weldFinderSelection)
        {
        }

        /// <summary>
        /// Sums, for each element corner lying on the seam, half the distances between consecutive
        /// seam nodes found among the corners of all elements at that corner. If corners A and B
        /// both see the seam nodes [A, B] and are 4 apart, the result is 2 + 2 = 4.
        /// </summary>
        public override double GetLengthByElementNodal(IModel model, int inputElementId)
        {
            var element = model.Elements.GetById(inputElementId);
            if (element == null)
                return 0d;

            if(NodeIDs.Count < 2)
                return 0d;

            // Intersect keeps the element's corner order and drops duplicates. An element with no
            // corner on the seam contributes 0.
            var interCorner = element.GetCornerNodesIds().Intersect(NodeIDs).ToList();
            if (interCorner.Count < 1)
                return 0d;

            double length = 0d;
            foreach (var nodeKey in interCorner)
            {
                var rawElFromNode = model.GetCornerNodesByElements(model.ElementsInNode[nodeKey]);
                var correctWdNodes = rawElFromNode.Intersect(NodeIDs).ToList();
                // If any seam corner yields no seam neighbours, the whole result is 0, not just
                // that corner's share.
                if (correctWdNodes.Count < 1)
                    return 0d;

                for (int rfn = 0; rfn < correctWdNodes.Count-1; rfn++)
                {
                    var nc1 = model.Nodes.GetById(correctWdNodes[rfn]);
                    var nc2 = model.Nodes.GetById(correctWdNodes[rfn + 1]);
                    length += Vector.Length(nc1.Xyz, nc2.Xyz)/2;
                }
            }
            return length;
        }

        /// <summary>
        /// Returns the seam length attributed to one corner of the element, given by its index
        /// among the element's corner nodes. An index of -1 or one past the corner count gives 0.
        /// </summary>
        public override double GetLengthByElementNodal(IModel model, int inputElementId, int cornerNodeIndex)
        {
            var element = model.Elements.GetById(inputElementId);
            if(element == null)
                return 0d;

            if(NodeIDs.Count < 2)
                return 0d;

            if(cornerNodeIndex == -1 || cornerNodeIndex >= element.CornerNodesCount)
                return 0d;

            var node = element.Nodes[cornerNodeIndex];

            // A corner that is not on the seam is redirected to seam corners before any length is
            // measured.
            var iCorner = NodeIDs.Intersect(new int[] { node.Id }).ToList();
            if (iCorner.Count < 1)
            {
                var interCorner = NodeIDs.Intersect(element.GetCornerNodesIds()).ToList();
                var andCut = element.GetCornerNodesIds().Except(interCorner).ToList();
                // With exactly one seam corner, the call repeats for that corner. With exactly one
                // corner off the seam, the result is the average over all seam corners. The
                // recursive calls pass seam nodes, so they do not branch here again.
                if (interCorner.Count == 1)
                {
                    int ind = element.GetCornerNodeIndexInElement(interCorner[0]);
                    return GetLengthByElementNodal(model, inputElementId, ind);
                }
                else if (andCut.Count == 1)
                {
                    double len = 0d;
                    foreach(var hd in interCorner)
                    {
                        var ide = element.GetCornerNodeIndexInElement(hd);
                        len += GetLengthByElementNodal(model, inputElementId, ide);
                    }
                    return len / interCorner.Count;
                }
                else
                {
                    // Otherwise the corner is swapped for the first seam corner adjacent to it in
                    // the element. If none is adjacent, the original corner is kept.
                    for (int intr = 0; intr < interCorner.Count; intr++)
                    {
                        if (node.Id == interCorner[intr])
                        {
                            continue;
                        }

                        if (element.AreNodesNeighbours(node.Id, interCorner[intr]))
                        {
                            node = model.Nodes.GetById(interCorner[intr]);
                            break;
                        }
                    }
                }
            }

            double length = 0d;
            var rawElFromNode = model.GetCornerNodesByElements(model.ElementsInNode[node.Id]);
            // Collects the seam nodes among the corners of every element at the node, except the
            // node itself, in the order those corners are returned.
            var correctWdNodes = rawElFromNode.Intersect(NodeIDs).Except(new int[] {node.Id }).ToList();
            if (correctWdNodes.Count < 1)
                    return 0d;

            // Each distance is halved when the node has two or more seam neighbours, and counted
            // whole when it has one. A seam end with one neighbour 6 away gives 6. A middle node
            // with neighbours 4 and 6 away gives 2 + 3 = 5.
            int dd = 2;
            if(correctWdNodes.Count == 1)
            {
                dd = 1;
            }

            for (int rfn = 0; rfn < correctWdNodes.Count; rfn++)
            {
                var nc = model.Nodes.GetById(correctWdNodes[rfn]);
                length += Vector.Length(node.Xyz, nc.Xyz)/ dd;
            }

            return length;
        }

        /// <summary>
        /// Seams of two nodes or fewer count as straight.
        /// </summary>
        public override bool GetIsWeldCurved(IModel model)
        {
            if (NodeIDs.Count <= 2) { return false; }

            double firstAngle = 0;
            INode n0 = model.Nodes.GetById(NodeIDs[0]);
            // n0 stays the first seam node, so each step compares the chord from the start to n1
            // with the segment from n2 back to n1.
            for (int i = 1; i < NodeIDs.Count - 1; i++)
            {
                INode n1 = model.Nodes.GetById(NodeIDs[i]);
                INode n2 = model.Nodes.GetById(NodeIDs[i + 1]);
                double[] v2 = new double[] { (n1.X - n0.X), (n1.Y - n0.Y), (n1.Z - n0.Z) };
                double[] v3 = new double[] { (n1.X - n2.X), (n1.Y - n2.Y), (n1.Z - n2.Z) };
                double angle = Vector.AngleBetweenVectorsInDegrees(v2, v3);
                // Folding angles above 90 turns a straight line into about 0 degrees. Collinear
                // nodes give 180, which folds to 0, so any fold above 3 degrees marks the seam as
                // curved.
                if (angle > 90) angle = 180 - angle;
                if (Math.Abs(angle) > 3 || Math.Abs(firstAngle) > 3)
                {
                    return true; // est courbée
                }
            }

            return false;
        }

        /// <summary>
        /// Seams of two nodes or fewer are never treated as closed.
        /// </summary>
        public override bool GetIsWeldCircular(IModel model)
        {
            if (NodeIDs.Count <= 2) return false;

            // The seam counts as closed when its first and last node share an element of this
            // weld, or when NodeIDs repeats its first node at the end.
            IEnumerable<int> result = model.ElementsInNode[NodeIDs[0]].Intersect(model.ElementsInNode[NodeIDs[NodeIDs.Count - 1]]).Intersect(ElementsIds);
            bool firstlastuneheadentec = result.Any() || NodeIDs[0] == NodeIDs[NodeIDs.Count - 1];
            return firstlastuneheadentec; // Est circulaire
        }

        /// <summary>
        /// Returns a unit vector from a second seam node towards the first seam corner of the
        /// element. An empty array signals that no direction could be found, and callers test
        /// Length for this.
        /// </summary>
        public override double[] GetWeldDirection(IModel model, IElement element)
        {
            if (NodeIDs.Count < 2)
                return new double[0];

            var weldNodesSet = new HashSet<int>(NodeIDs);
            var nodeIdsOnFace = element.GetCornerNodesIds().Where(weldNodesSet.Contains).ToList();
            // nodeIdsOnFace follows the element's corner order, which fixes which seam node is the
            // work node and so the sign of the result.
            if (nodeIdsOnFace.Count < 1) return new double[0];

            INode weldWorkNode = model.Nodes.GetById(nodeIdsOnFace[0]);
            INode targetNode = null;
            HashSet<int> set = new HashSet<int>(ElementsIds);
            // A single seam corner takes its partner from the corners of the weld's own elements
            // at that node. The first seam node found there, other than the work node, is used.
            if (nodeIdsOnFace.Count == 1)
            {
                List<int> elems = model.ElementsInNode[nodeIdsOnFace[0]].Where(set.Contains).ToList();

                var targetIds = model.GetCornerNodesByElements(elems)
                    .Where(weldNodesSet.Contains)
                    .Except(new int[] { weldWorkNode.Id})
                    .ToArray();

                if (!targetIds.Any())
                    return new double[0];

                targetNode = model.Nodes.GetById(targetIds[0]);
            }
            else
            {
                targetNode = model.Nodes.GetById(nodeIdsOnFace[1]);
            }

            if (weldWorkNode == null || targetNode == null) return new double[0];

            double[] direction = new double[3];
            direction[0] = weldWorkNode.X - targetNode.X;
            direction[1] = weldWorkNode.Y - targetNode.Y;
            direction[2] = weldWorkNode.Z - targetNode.Z;
            Vector.NormalizeVector(ref direction);

            return direction;
        }

        /// <summary>
        /// Only the last entry of NodeIDs counts as the end node, and an empty seam has none.
        /// </summary>
        public override bool IsEndNode(int nodeId)
        {

            if (NodeIDs.Count == 0) return false;

            return NodeIDs[NodeIDs.Count - 1] == nodeId;
        }

        public override bool IsStartOrEndNode(int nodeId)
        {
            if (NodeIDs.Count == 0) return false;

            return NodeIDs[0] == nodeId || NodeIDs[NodeIDs.Count - 1] == nodeId;
        }

        /// <summary>
        /// Returns [previous, node, next] along NodeIDs; an index out of range gives an empty list.
        /// At either end, the opposite end is added only when the model reports it as attached to
        /// that node, so a closed five-node seam gives [N4, N0, N1] for index 0.
        /// </summary>
        public override IList<int> GetNeigbourNodesByIndex(IModel model, int nodeIndex)
        {
            if (nodeIndex < 0 || nodeIndex >= NodeIDs.Count)
                return new List<int>();

            List<int> nodes = new List<int>();

            if (nodeIndex > 0)
            {
                nodes.Add(NodeIDs[nodeIndex - 1]);
            }
            else
            {
                HashSet<int> attachedEntities = new HashSet<int>(RecognitionMethods.GetAttachedEntities(model, NodeIDs[nodeIndex].GetArray(), MeshType.Node).Intersect(NodeIDs));
                if (attachedEntities.Contains(NodeIDs[NodeIDs.Count - 1]))
                {
                    nodes.Add(NodeIDs[NodeIDs.Count - 1]);
                }
            }

            nodes.Add(NodeIDs[nodeIndex]);

            if (nodeIndex != NodeIDs.Count - 1)
            {
                nodes.Add(NodeIDs[nodeIndex + 1]);
            }
            else
            {
                HashSet<int> attachedEntities = new HashSet<int>(RecognitionMethods.GetAttachedEntities(model, NodeIDs[nodeIndex].GetArray(), MeshType.Node).Intersect(NodeIDs));
                if (attachedEntities.Contains(NodeIDs[0]))
                {
                    nodes.Add(NodeIDs[0]);
                }
            }
            return nodes;
        }

        /// <summary>
        /// Builds bead outlines for each welded part. For every seam node on each face element of
        /// the part, it lists points across the plate thickness and along the leg h, and
        /// FillResultForDraw turns each side's list into draw entities.
        /// </summary>
        public override IEnumerable<DrawEntityInfo> GetDrawPlotData(IModel model, FemColor color = FemColor.LightGreen)
        {
            var result = new List<DrawEntityInfo>();
            var nodesSet = new HashSet<int>(NodeIDs);
            foreach (var weldPart in WeldParts)
            {
                if (!weldPart.IsWelded)
                    continue;

                var h = weldPart.H;
                var s = weldPart.S;
                var r = weldPart.R;
                var thicknessOriginal = weldPart.WeldPartOriginalThickness;

                // A part needs a nonzero h and at least one of s or r to have a drawable profile.
                if ((s.IsZero() && r.IsZero()) || h.IsZero())
                {
                    continue;
                }

                var perpTmp = GetPerpendicularWeldParts(weldPart, model).ToArray();
                // The bead starts half the thickest perpendicular part away from the seam, or at
                // the seam when there are none.
                float offset = perpTmp.Length > 0 ? perpTmp.Max(wp => wp.WeldPartOriginalThickness) / 2 : 0;

                foreach(var elemId in weldPart.ElementIds)
                {
                    var element = model.Elements.GetById(elemId);
                    var faceElement = element as IFaceElement;
                    if(faceElement != null)
                    {
                        var nodes = faceElement.Nodes.Where(n => nodesSet.Contains(n.Id)).ToArray();
                        var directionXyz = GetWeldDirection(model, faceElement);
                        if (directionXyz.Length == 0)
                            continue;
                        var direction = new Vector(directionXyz);
                        var faces = GetFaces(model, elemId);
                        // The normal of the first face found for the element is flipped, if
                        // needed, so it lies within 90 degrees of the part's second
                        // coordinate-system axis.
                        var normalVector = new Vector(faceElement.NormalToFace(faces.First()));
                        if(Vector.AngleBetweenVectorsInDegrees(normalVector, weldPart.CoordinateSystemVectors[1] ) >= 90)
                        {
                            normalVector = normalVector * -1;
                        }
                        // direction × normal gives the in-plane axis along which the leg h is laid
                        // out. It is flipped, if needed, so it points from the first seam node
                        // towards the element center.
                        var thicknessOffset =  new Vector(Vector.CrossProductVector3D(direction.Xyz, normalVector.Xyz));
                        if (nodes.Any())
                        {
                            var v = new Vector(faceElement.Center.X - nodes.First().X, faceElement.Center.Y - nodes.First().Y, faceElement.Center.Z - nodes.First().Z);
                            if(Vector.AngleBetweenVectorsInDegrees(v, thicknessOffset) > 90)
                            {
                                thicknessOffset = thicknessOffset * -1;
                            }
                        }
                        var largePoints = new List<List<double[]>>();
                        var smallPoints = new List<List<double[]>>();

                        foreach (var node in nodes)
                        {
                            var nodeXyz = node.Xyz;
                            List<double[]> large = new List<double[]>();
                            List<double[]> small = new List<double[]>();

                            nodeXyz = thicknessOffset.MovePoint(nodeXyz, offset);
                            // p1 and p2 sit half the part's original thickness on the positive and
                            // negative normal side. The large profile is built on the p1 side and
                            // the small one on the p2 side.
                            var p1 = normalVector.MovePoint(nodeXyz, thicknessOriginal/2);
                            var p2 = normalVector.MovePoint(nodeXyz, -thicknessOriginal/2);
                            // Each side's points are ordered: leg tip at h, then r beyond the
                            // plate face if r is nonzero, then the face point, then s back inside
                            // if s is nonzero.
                            var p3 = thicknessOffset.MovePoint(p1, h);
                            var p4 = thicknessOffset.MovePoint(p2, h);
                            large.Add(p3);
                            small.Add(p4);

                            if (r.IsNotZero())
                            {
                                var p5 = normalVector.MovePoint(p1, r);
                                var p6 = normalVector.MovePoint(p2, -r);
                                large.Add(p5);
                                small.Add(p6);
                            }

                            large.Add(p1);
                            small.Add(p2);

                            if (s.IsNotZero())
                            {
                                var p7 = normalVector.MovePoint(p1, -s);
                                var p8 = normalVector.MovePoint(p2, s);
                                large.Add(p7);
                                small.Add(p8);
                            }

                            largePoints.Add(large);
                            smallPoints.Add(small);
                        }

                        // A single fillet draws one side only: the large profile for the MinusY
                        // side, otherwise the small one. All other weld types draw both sides.
                        if (weldPart.WeldType == WeldType.SingleFillet)
                        {
                            FillResultForDraw(color, weldPart.SingleFilletWeldSide == SingleFilletWeldSide.MinusY ?
                                largePoints : smallPoints, result);
                        }
                        else
                        {
                            FillResultForDraw(color, largePoints, result);
                            FillResultForDraw(color, smallPoints, result);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a new solid weld from the same id, title and id lists, then calls Edit with this
        /// instance.
        /// </summary>
        public override IEntityId Clone()
        {
            WeldSolid clone = new WeldSolid(Id, Title, ElementsIds, NodeIDs);
            clone.Edit(this);
            return clone;
        }

    }
}
