/*
 * Finds the ids of elements that link two nodes, element by element, along the straight segment
 * between them. GetElementsBetween2Nodes first gathers every node inside the axis-aligned box
 * spanned by the two nodes. It then keeps only the nodes on the segment and sorts them from A to
 * B. For each pair of neighbouring nodes it takes one element that both nodes share and that the
 * filter allows. If any pair shares no element, or the lookup throws, the whole result is an empty
 * list rather than a partial chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ModelInterface;
using ModelInterface.Node;
using ModelInterface.Selection;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Entities.Items;
using DALTEDOR.Model.Selection;
using SharedResources.Message;

namespace DALTEDOR.Model.Recognition
{
    public static class LineElementsRecognition
    {
        public static List<int> GetElementsBetween2Nodes(IModel model, IRecognitionTools recognitionTools, int nodeAid, int nodeBid, EntitySet elementsFilter)
        {
            var ndA = model.Nodes.GetById(nodeAid);
            var ndB = model.Nodes.GetById(nodeBid);
            var nodesInside = GetAllNodesInsideTwoNodes(model, recognitionTools, ndA, ndB);
            nodesInside = GetSortedNodesBetweenTwoNodes(nodesInside, ndA, ndB);
            var beamsOnLine = GetCommonElementsOnNodes(model, nodesInside, elementsFilter);
            return beamsOnLine;
        }
        public static INode[] GetAllNodesInsideTwoNodes(IModel model, IRecognitionTools recognitionTools, INode ndA, INode ndB)
        {
            // Per-axis bounds of the box spanned by A and B. For a segment parallel to an axis the
            // box is flat: A(0,0,0) and B(4,0,0) give x in [0,4] but y and z in [0,0], so only
            // nodes with exactly those y and z values pass.
            double xMax = 0, yMax = 0, zMax = 0, xMin = 0, yMin = 0, zMin = 0;
            if (ndA.X < ndB.X) { xMax = ndB.X; xMin = ndA.X; } else { xMax = ndA.X; xMin = ndB.X; }
            if (ndA.Y < ndB.Y) { yMax = ndB.Y; yMin = ndA.Y; } else { yMax = ndA.Y; yMin = ndB.Y; }
            if (ndA.Z < ndB.Z) { zMax = ndB.Z; zMin = ndA.Z; } else { zMax = ndA.Z; zMin = ndB.Z; }
            var conditionCoordinates = new ConditionCoordinates(model);
            // Operation slots 2i and 2i+1 hold the lower and upper test for axis i (0 = x, 1 = y,
            // 2 = z), in the same order as the values set below. Both tests are inclusive, so
            // nodes on the box faces are kept.
            for (var i = 0; i <= 2; i++)
            {
                conditionCoordinates.Operations[2 * i] = ComparisonOperation.MoreEqual;
                conditionCoordinates.Operations[2 * i + 1] = ComparisonOperation.LessEqual;
            }
            conditionCoordinates.OperationValues[0] = xMin; conditionCoordinates.OperationValues[1] = xMax;
            conditionCoordinates.OperationValues[2] = yMin; conditionCoordinates.OperationValues[3] = yMax;
            conditionCoordinates.OperationValues[4] = zMin; conditionCoordinates.OperationValues[5] = zMax;
            // The condition yields node ids, which are turned back into node objects one by one.
            var ndList = conditionCoordinates.Entities(MeshType.Node, new NodeIndexSelector(model), recognitionTools);
            var result = new INode[ndList.Length];
            for (var j = 0; j <= result.Length - 1; j++)
            {
                result[j] = model.Nodes.GetById(ndList[j]);
            }
            return result;
        }
        public static INode[] GetSortedNodesBetweenTwoNodes(INode[] nodes, INode ndA, INode ndB)
        {
            // A and B are added up front; IsNodeOnLine rejects ratios of 0 and 1, so the endpoints
            // are never added a second time.
            var finalNodes = new List<INode>() { ndA, ndB };
            for (var i = 0; i <= nodes.Length - 1; i++)
            {
                if (IsNodeOnLine(nodes[i], ndA, ndB))
                {
                    finalNodes.Add(nodes[i]);
                }
            }

            var necessaryNodesArr = finalNodes.ToArray();
            var lengthFactors = new double[necessaryNodesArr.Length];
            var l = ndB.X - ndA.X;
            var m = ndB.Y - ndA.Y;
            var n = ndB.Z - ndA.Z;
            for (var i = 0; i <= necessaryNodesArr.Length - 1; i++)
            {
                // Each key is the dot product of the node with the direction AB, which grows along
                // the line. For A(0,0,0) and B(2,0,0), l = 2, so A gets 0, a node at x = 1 gets 2,
                // and B gets 4. Array.Sort then reorders the nodes to match their keys.
                lengthFactors[i] = (l * necessaryNodesArr[i].X) + (m * necessaryNodesArr[i].Y) + (n * necessaryNodesArr[i].Z);
            }
            Array.Sort(lengthFactors, necessaryNodesArr);
            return necessaryNodesArr;
        }

        public static List<int> GetCommonElementsOnNodes(IModel model, INode[] sortedNodes, EntitySet elementsFilter)
        {
            var finalElements = new List<int>();
            // Walks the n-1 neighbouring pairs; with fewer than two nodes the loop does not run
            // and the list is empty.
            for (var i = 0; i <= (sortedNodes.Count() - 1) - 1; i++)
            {
                var commonElementid = 0;
                try
                {
                    commonElementid = GetCommonElementIdBy2Nodes(model, sortedNodes[i].Id, sortedNodes[i + 1].Id,elementsFilter);
                    // An id of 0 or less, including the -1 returned when nothing is shared, means
                    // the chain is broken, so all results gathered so far are dropped.
                    if(commonElementid <= 0) return new List<int>();
                }
                catch (Exception exception)
                {
                    // The exception is only reported to the user; the caller sees the same empty
                    // list as for a broken chain.
                    Msg.Errors(exception.Message);
                    return new List<int>();
                }

                finalElements.Add(commonElementid);
            }
            return finalElements;
        }
        /// <summary>
        /// Takes the ratio along the first nonzero axis of AB after checking the node lies on AB, and
        /// rounds differences to six decimals. The tolerance, 1e-6, keeps points strictly inside the segment.
        /// </summary>
        public static bool IsNodeOnLine(INode currentNode, INode lineStartNode, INode lineEndNode)
        {
            var roundPrecision = 6;
            var tolerance = Math.Pow(0.1, roundPrecision);
            var vec1_x = Math.Round(currentNode.X - lineStartNode.X, roundPrecision);
            var vec1_y = Math.Round(currentNode.Y - lineStartNode.Y, roundPrecision);
            var vec1_z = Math.Round(currentNode.Z - lineStartNode.Z, roundPrecision);
            var vec2_x = Math.Round(lineEndNode.X - lineStartNode.X, roundPrecision);
            var vec2_y = Math.Round(lineEndNode.Y - lineStartNode.Y, roundPrecision);
            var vec2_z = Math.Round(lineEndNode.Z - lineStartNode.Z, roundPrecision);
            double multipleRatio = 0;
            // The ratio is read from the first nonzero component of AB. If A and B coincide, all
            // three components are zero, the ratio stays 0, and the final test rejects the node.
            if (vec2_x != 0)
            {
                multipleRatio = vec1_x / vec2_x;
            }
            else if (vec2_y != 0)
            {
                multipleRatio = vec1_y / vec2_y;
            }
            else if (vec2_z != 0)
            {
                multipleRatio = vec1_z / vec2_z;
            }

            // The node must lie on the line: its distance from AB, taken from the unrounded
            // coordinates, may be at most the tolerance times AB's length.
            if (RecognitionMethods.PointToLineDistance(lineStartNode, lineEndNode, currentNode) > tolerance * Math.Sqrt(vec2_x * vec2_x + vec2_y * vec2_y + vec2_z * vec2_z))
            {
                return false;
            }

            // The node must sit strictly between the endpoints. For A(0,0,0) and B(4,0,0), a node
            // at (1,0,0) gives 0.25 and passes, A itself gives 0 and fails, and (5,0,0) gives 1.25
            // and fails.
            return !((multipleRatio < tolerance) | (multipleRatio > (1 - tolerance)));
        }
        public static int GetCommonElementIdBy2Nodes(IModel model, int ndAid, int ndBid,EntitySet elementsFilter)
        {
            // Each node's elements are intersected with the filter before the two nodes are
            // compared.
            var ndAelements = elementsFilter.GetCommonIDs(model.ElementsInNode[ndAid]).ToArray();
            var ndBelements = elementsFilter.GetCommonIDs(model.ElementsInNode[ndBid]).ToArray();
            // When several elements join the two nodes, the first one in A's order is returned; -1
            // means no shared element.
            for (var j = 0; j <= ndAelements.Length - 1; j++)
            {
                for (var k = 0; k <= ndBelements.Length - 1; k++)
                {
                    if (ndAelements[j] != ndBelements[k]) continue;
                    return ndAelements[j];
                }
            }
            return -1;
        }
    }
}
