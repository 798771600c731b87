/*
 * Provides IElement extensions that compute an element's centroid and interpolate corner-node
 * results at a point. Line elements use their first two corners. Plane elements use three or four
 * corners in a local in-plane frame. Volume elements are not supported. Interpolation needs a
 * value for each corner node, keyed by node ID, and the point is projected onto the element's line
 * or rotated into its plane before linear interpolation.
 */
using Common;
using ModelInterface.Node;
using System;
using System.Collections.Generic;
using System.Linq;
namespace ModelInterface.Elements
{
    public static class ExtensionIElement
    {
        public static double[] CalculateCentroid(this IElement element)
        {
            INode[] corners = element.GetCornerNodes();
            switch (element.DaltedorTopology)
            {
                case DaltedorElementTopology.First:
                    {
                        INode corner1 = corners[0];
                        INode corner2 = corners[1];
                        // A line element's centroid is the midpoint of its first two corner nodes.
                        return new double[] { (corner1.X + corner2.X) / 2, (corner1.Y + corner2.Y) / 2, (corner1.Z + corner2.Z) / 2 };
                    }
                case DaltedorElementTopology.Plane:
                    {
                        if (corners.Length == 3)
                        {
                            INode corner1 = corners[0];
                            INode corner2 = corners[1];
                            INode corner3 = corners[2];
                            return new double[] { (corner1.X + corner2.X + corner3.X) / 3, (corner1.Y + corner2.Y + corner3.Y) / 3, (corner1.Z + corner2.Z + corner3.Z) / 3 };
                        }
                        else
                        {
                            // A quad is split into triangles 1-2-3 and 3-4-1, and the centroids of
                            // the two triangles are averaged, weighted by area. For a unit square
                            // (0,0),(1,0),(1,1),(0,1), the centroids are (2/3,1/3) and (1/3,2/3),
                            // each with area 0.5, which gives (0.5,0.5).
                            INode corner1_1 = corners[0];
                            INode corner2_1 = corners[1];
                            INode corner3_1 = corners[2];
                            INode corner4_1 = corners[3];
                            double[] centroid1_1 = new double[] { (corner1_1.X + corner2_1.X + corner3_1.X) / 3, (corner1_1.Y + corner2_1.Y + corner3_1.Y) / 3, (corner1_1.Z + corner2_1.Z + corner3_1.Z) / 3 };
                            double weight1 = CalculateTriangleArea(corner1_1.Xyz, corner2_1.Xyz, corner3_1.Xyz);
                            double[] centroid2 = new double[] { (corner3_1.X + corner4_1.X + corner1_1.X) / 3, (corner3_1.Y + corner4_1.Y + corner1_1.Y) / 3, (corner3_1.Z + corner4_1.Z + corner1_1.Z) / 3 };
                            double weight2 = CalculateTriangleArea(corner3_1.Xyz, corner4_1.Xyz, corner1_1.Xyz);
                            // If both triangles have zero area, the division is 0/0 and every
                            // coordinate comes out as NaN.
                            return new double[] { (centroid1_1[0] * weight1 + centroid2[0] * weight2) / (weight1 + weight2), (centroid1_1[1] * weight1 + centroid2[1] * weight2) / (weight1 + weight2), (centroid1_1[2] * weight1 + centroid2[2] * weight2) / (weight1 + weight2) };
                        }
                    }
                case DaltedorElementTopology.Volume:
                default:
                    throw new NotSupportedException("Not implemented");
            }
        }
        /// <summary>
        /// Uses Heron's formula on the three side lengths. For sides 3, 4 and 5, s = 6 and the area
        /// is √(6·3·2·1) = 6.
        /// </summary>
        private static double CalculateTriangleArea(double[] p1, double[] p2, double[] p3)
        {
            double a = Vector.Length(p1, p2);
            double b = Vector.Length(p2, p3);
            double c = Vector.Length(p3, p1);
            double s = (a + b + c) / 2;
            return Math.Sqrt(s * (s - a) * (s - b) * (s - c));
        }
        /// <summary>
        /// Volume and any other topology return NaN. A map whose size differs from the corner count
        /// throws before any interpolation.
        /// </summary>
        public static double InterpolateNodalResult(this IElement element, Dictionary<int, double> cornerNodeToValueMap, ILocation coordinate)
        {
            var resultValue = double.NaN;
            if (element.CornerNodesCount != cornerNodeToValueMap.Count)
                throw new Exception("cornerNodeToValueMap count not equal to corner nodes count");
            var cornerNodes = element.GetCornerNodes();
            switch (element.DaltedorTopology)
            {
                case DaltedorElementTopology.First:
                    resultValue = InterpolateNodalResult1D(cornerNodeToValueMap, coordinate, cornerNodes);
                    break;
                case DaltedorElementTopology.Plane:
                    resultValue = InterpolateNodalResult2D(cornerNodeToValueMap, coordinate, cornerNodes);
                    break;
                case DaltedorElementTopology.Volume:
                    break;
                default:
                    break;
            }
            return resultValue;
        }
        private static double InterpolateNodalResult2D(Dictionary<int, double> cornerNodeToValueMap, ILocation coordinate, INode[] cornerNodes)
        {
            var node1 = cornerNodes[0];
            var node2 = cornerNodes[1];
            var node3 = cornerNodes[2];
            // A triangle reuses node 3 as the fourth corner, so the 3-4 "edge" has zero length and
            // CalculateValueOnLine returns node 3's value on it.
            var node4 = cornerNodes.Length > 3 ? cornerNodes[3] : cornerNodes[2];
            // The local frame has x along node1→node2 and z along the surface normal, with y
            // completing it. Points are rotated but not shifted, which does not change linear
            // interpolation because every point goes through the same rotation.
            var rotationMatrix = GetRotationMatrix(node1.Location, node2.Location, node3.Location);
            var uv = GetLocalCoordinate2D(coordinate, rotationMatrix);
            var x = uv[0];
            var y = uv[1];
            var uv1 = GetLocalCoordinate2D(node1.Location, rotationMatrix);
            var x1 = uv1[0];
            var y1 = uv1[1];
            var nodeValue1 = cornerNodeToValueMap[node1.Id];
            var uv2 = GetLocalCoordinate2D(node2.Location, rotationMatrix);
            var x2 = uv2[0];
            var y2 = uv2[1];
            var nodeValue2 = cornerNodeToValueMap[node2.Id];
            var uv3 = GetLocalCoordinate2D(node3.Location, rotationMatrix);
            var x3 = uv3[0];
            var y3 = uv3[1];
            var nodeValue3 = cornerNodeToValueMap[node3.Id];
            var uv4 = GetLocalCoordinate2D(node4.Location, rotationMatrix);
            var x4 = uv4[0];
            var y4 = uv4[1];
            var nodeValue4 = cornerNodeToValueMap[node4.Id];
            var diagonalCrossing = CFunctionsCurvesAndPoints.LineLineIntersection2D(new[] { x2, y2 }, new[] { x3, y3 }, new[] { x1, y1 }, new[] { x4, y4 });
            //If it doesn't exist, the target point belongs unambiguously to one of the sides, no interpolation is required
            if (diagonalCrossing == null)
            {
                // Interpolates along x on edge 1-2 and on edge 3-4, then interpolates between
                // those two results along y, between y1 and y3.
                var leftValue = CalculateValueOnLine(x, x1, nodeValue1, x2, nodeValue2);
                var rightValue = CalculateValueOnLine(x, x3, nodeValue3, x4, nodeValue4);
                var value = CalculateValueOnLine(y, y1, leftValue, y3, rightValue);
                return value;
            }
            // Finds where the line from the target point through the crossing meets edges 1-2 and
            // 3-4. If an intersection is null, the crossing point is used instead. The value is
            // interpolated along x on each edge and then along y between the two hit points.
            var leftSegment = CFunctionsCurvesAndPoints.LineLineIntersection2D(new[] { x1, y1 }, new[] { x2, y2 }, new[] { x, y }, diagonalCrossing) ?? diagonalCrossing;
            var rightSegment = CFunctionsCurvesAndPoints.LineLineIntersection2D(new[] { x3, y3 }, new[] { x4, y4 }, new[] { x, y }, diagonalCrossing) ?? diagonalCrossing;
            var left = CalculateValueOnLine(leftSegment[0], x1, nodeValue1, x2, nodeValue2);
            var right = CalculateValueOnLine(rightSegment[0], x3, nodeValue3, x4, nodeValue4);
            var val = CalculateValueOnLine(y, leftSegment[1], left, rightSegment[1], right);
            return val;
        }
        /// <summary>
        /// Linear interpolation by weights. For x1=0, z1=10, x2=4, z2=30 and x=1, the result is
        /// 3·10/4 + 1·30/4 = 15. If the span is zero, the result is the average of the two values.
        /// An x outside the span extrapolates.
        /// </summary>
        private static double CalculateValueOnLine(double x, double x1, double z1, double x2, double z2)
        {
            var total = x2 - x1;
            if (total.IsZero())
                return (z1 + z2) / 2;
            return (x2 - x) * z1 / total + (x - x1) * z2 / total;
        }
        private static double[] GetLocalCoordinate2D(ILocation coordinate, double[,] rotationMatrix)
        {
            // The result has three components, and the 2D callers use only the first two.
            var uvw = Common.Geometry.VectorRotation.MultiplyMatrixonVector(rotationMatrix, coordinate.Xyz);
            return uvw;
        }
        private static double[,] GetRotationMatrix(ILocation cornerNodeStart, ILocation cornerNode1, ILocation cornerNode2)
        {
            var surfaceNorm = Vector.GetSurfaceNormal(cornerNodeStart.Xyz, cornerNode1.Xyz, cornerNode2.Xyz);
            var vector = new Vector(cornerNode1.X - cornerNodeStart.X, cornerNode1.Y - cornerNodeStart.Y, cornerNode1.Z - cornerNodeStart.Z, normalize: true);
            var normalvector = Vector.CrossProductVector3D(surfaceNorm, vector.Xyz);
            var rotationMatrix = Common.Geometry.VectorRotation.GetRotationalMatrix(Vector.GlobalXVector, Vector.GlobalYVector, Vector.GlobalZVector,
                vector.Xyz, normalvector, surfaceNorm);
            return rotationMatrix;
        }
        private static double InterpolateNodalResult1D(Dictionary<int, double> cornerNodeToValueMap, ILocation coordinate, INode[] cornerNodes)
        {
            var resultValue = double.NaN;
            var node1 = cornerNodes[0];
            var node2 = cornerNodes[1];
            // The point is projected onto the node1→node2 direction, so any offset away from the
            // line is ignored and positions past either end are not clamped.
            var x = GetLocalCoordinate1D(coordinate, node1.Location, node2.Location);
            var nodeValue1 = cornerNodeToValueMap[node1.Id];
            var x1 = 0;
            var nodeValue2 = cornerNodeToValueMap[node2.Id];
            var q = Vector.Length(node2.X - node1.X, node2.Y - node1.Y, node2.Z - node1.Z);
            var x2 = q;
            // If the two corners coincide, the result is the average of the two end values.
            // Otherwise, for values 10 and 20 with length 4 and projection 1, the result is 10 +
            // 1·10/4 = 12.5.
            if (q.IsZero())
            {
                resultValue = (nodeValue2 + nodeValue1) / 2;
            }
            else
            {
                resultValue = nodeValue1 + (x - x1) * (nodeValue2 - nodeValue1) / (x2 - x1);
            }
            return resultValue;
        }
        private static double GetLocalCoordinate1D(ILocation coordinate, ILocation start, ILocation end)
        {
            var segment = new Vector(end.X - start.X, end.Y - start.Y, end.Z - start.Z);
            segment.NormalizeVector();
            var proj = new Vector(coordinate.X - start.X, coordinate.Y - start.Y, coordinate.Z - start.Z);
            // The dot product with the unit segment gives the signed distance from start along the
            // element.
            var localx = Vector.GetDotProduct3D(segment.Xyz, proj.Xyz);
            return localx;
        }
    }
}
