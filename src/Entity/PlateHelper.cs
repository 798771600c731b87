/*
 * Builds solid geometry from plate elements. SpreadPlateNodesByThickness shifts each corner node
 * half the plate thickness each way along the element normal, giving the upper points and then the
 * lower points. TransformPlateToSolid takes such a point list and gives the faces of a brick for
 * four corners or a wedge for three. NodePointData carries each point's index, coordinates and
 * source node id.
 */
using System.Collections.Generic;
using ModelInterface.Node;
using ModelInterface.Elements;
using Common;
using ModelInterface.Property;

namespace Entity
{
    public static class PlateHelper
    {
        public static List<NodePointData> SpreadPlateNodesByThickness(IFaceElement element)
        {
            // Only properties with a thickness are handled; any other property gives null.
            if (element.Property is IThickness)
            {
                var thickness = element.Property as IThickness;
                var fullTickness = thickness.T1;
                // With T1 = 10, the points move +5 and -5 along the normal.
                var halfThickness = fullTickness / 2;
                var normalVector = new Vector(element.GetNormal());

                List<NodePointData> upperNodes = new List<NodePointData>();
                List<NodePointData> lowerNodes = new List<NodePointData>();

                foreach (INode node in element.GetCornerNodes())
                {
                    var upper = normalVector.MovePoint(node.Xyz, halfThickness);
                    var bottom = normalVector.MovePoint(node.Xyz, -halfThickness);
                    // The upper point takes the element's index for this node, and the lower point
                    // takes that index plus 4, so index 1 pairs with 5.
                    var nodeId=element.GetTopPointOfInterestIndexByNode(node.Id);
                    upperNodes.Add(new NodePointData(nodeId, upper, node.Id));
                    lowerNodes.Add(new NodePointData(nodeId+4, bottom, node.Id));
                }

                // The result lists all upper points in corner order, followed by all lower points
                // in the same order.
                upperNodes.AddRange(lowerNodes);
                return upperNodes;
            }
            else return null;
        }

        public static List<List<double[]>> TransformPlateToSolid(IElement element, List<double[]> nodes)
        {
            var count = element.CornerNodesCount;

            var faces = new List<List<double[]>>();

            // count + 2 faces are built: six for a four-corner brick and five for a three-corner
            // wedge. Any other corner count gives an empty list.
            for (int i = 1; i <= count + 2; i++)
            {
                switch (count)
                {
                    case 4:
                        faces.Add(GetBridkFaces(nodes, i));
                        break;
                    case 3:
                        faces.Add(GetWedgeFaces(nodes, i));
                        break;
                }
            }
            return faces;
        }

        private static List<NodePointData> MoveNodesUpwards(IElement element, Vector displacementVector)
        {
            // Shifts every node of the element by the vector and takes the element's top index for
            // each one.
            var newNodes = new List<NodePointData>();
            foreach (INode node in element.Nodes)
            {
                var x = node.X + displacementVector.X;
                var y = node.Y + displacementVector.Y;
                var z = node.Z + displacementVector.Z;
                var nodeId = element.GetTopPointOfInterestIndexByNode(node.Id);
                newNodes.Add(new NodePointData(nodeId, new double[] { x, y, z }, node.Id));
            }
            return newNodes;
        }

        private static List<NodePointData> MoveNodesDownwards(IElement element, Vector displacementVector)
        {
            var newNodes = new List<NodePointData>();
            foreach (INode node in element.Nodes)
            {
                var x = node.X - displacementVector.X;
                var y = node.Y - displacementVector.Y;
                var z = node.Z - displacementVector.Z;
                // Subtracts the vector instead, and offsets the index by 4 as the lower points do.
                var nodeId = element.GetTopPointOfInterestIndexByNode(node.Id) + 4;
                newNodes.Add(new NodePointData(nodeId, new double[] { x, y, z }, node.Id));
            }
            return newNodes;
        }

        /// <summary>
        /// nodes needs six entries, with point i+3 lying opposite point i. A faceId outside 1 to 5
        /// gives an empty face.
        /// </summary>
        private static List<double[]> GetWedgeFaces(List<double[]> nodes, int faceId)
        {
            List<double[]> face = new List<double[]>();
            switch (faceId)
            {
                case 1:
                    face.Add(nodes[0]);
                    face.Add(nodes[2]);
                    face.Add(nodes[1]);
                    break;
                case 2:
                    face.Add(nodes[5]);
                    face.Add(nodes[3]);
                    face.Add(nodes[4]);
                    break;
                case 3:
                    face.Add(nodes[0]);
                    face.Add(nodes[1]);
                    face.Add(nodes[4]);
                    face.Add(nodes[3]);
                    break;
                case 4:
                    face.Add(nodes[1]);
                    face.Add(nodes[2]);
                    face.Add(nodes[5]);
                    face.Add(nodes[4]);
                    break;
                case 5:
                    face.Add(nodes[0]);
                    face.Add(nodes[3]);
                    face.Add(nodes[5]);
                    face.Add(nodes[2]);
                    break;
            }
            return face;
        }

        /// <summary>
        /// nodes needs eight entries, with point i+4 lying opposite point i; faces 1 and 2 list the
        /// two layers in opposite orders. A faceId outside 1 to 6 gives an empty face.
        /// </summary>
        private static List<double[]> GetBridkFaces(List<double[]> nodes, int faceId)
        {
            List<double[]> face = new List<double[]>();
            switch (faceId)
            {
                case 1:
                    face.Add(nodes[3]);
                    face.Add(nodes[2]);
                    face.Add(nodes[1]);
                    face.Add(nodes[0]);
                    break;
                case 2:
                    face.Add(nodes[4]);
                    face.Add(nodes[5]);
                    face.Add(nodes[6]);
                    face.Add(nodes[7]);
                    break;
                case 3:
                    face.Add(nodes[0]);
                    face.Add(nodes[1]);
                    face.Add(nodes[5]);
                    face.Add(nodes[4]);
                    break;
                case 4:
                    face.Add(nodes[6]);
                    face.Add(nodes[5]);
                    face.Add(nodes[1]);
                    face.Add(nodes[2]);
                    break;
                case 5:
                    face.Add(nodes[6]);
                    face.Add(nodes[2]);
                    face.Add(nodes[3]);
                    face.Add(nodes[7]);
                    break;
                case 6:
                    face.Add(nodes[0]);
                    face.Add(nodes[4]);
                    face.Add(nodes[7]);
                    face.Add(nodes[3]);
                    break;
            }
            return face;
        }
    }

    /// <summary>
    /// Copying this struct shares the Xyz array reference rather than duplicating it.
    /// </summary>
    public struct NodePointData
    {
        public int PointIndex { get; set; }
        public double[] Xyz { get; set; }
        public int NodeId { get; set; }

        public NodePointData(int pointIndex,double[] xyz, int nodeId)
            :this()
        {
            this.PointIndex = pointIndex;
            this.Xyz = xyz;
            this.NodeId = nodeId;
        }
    }

}
