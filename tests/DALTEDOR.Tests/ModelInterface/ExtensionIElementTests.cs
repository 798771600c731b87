/*
 * Checks centroid and nodal-result interpolation on line, triangle and quad elements built in
 * memory. Nodes gives each node a 1-based id, and Values keys results by those ids. The plate
 * cases use linear fields, so the exact answer can be worked out by hand.
 */
using System;
using System.Collections.Generic;
using Entity;
using Entity.Elements;
using Entity.Props;
using ModelInterface;
using ModelInterface.Elements;
using ModelInterface.Node;
using Xunit;

namespace DALTEDOR.Tests
{
    public class ExtensionIElementTests
    {
        private static INode[] Nodes(params double[][] xyz)
        {
            var nodes = new INode[xyz.Length];
            // Node ids start at 1, matching the keys that Values produces.
            for (var i = 0; i < xyz.Length; i++) nodes[i] = new Node(i + 1, xyz[i][0], xyz[i][1], xyz[i][2], i);
            return nodes;
        }

        /// <summary>
        /// Three points make a triangle and any other count makes a quad.
        /// </summary>
        private static FemElement Plate(params double[][] xyz)
            => new FemElement(1, 0, xyz.Length == 3 ? ElementTopology.TriPlate : ElementTopology.QuadPlate, new FemPlate(1, "Plate", new FemPlateParameters()), Nodes(xyz));

        private static Dictionary<int, double> Values(params double[] v)
        {
            var map = new Dictionary<int, double>();
            for (var i = 0; i < v.Length; i++) map[i + 1] = v[i];
            return map;
        }

        [Fact]
        public void LineElementCentroidAndInterpolation()
        {
            var rod = new FemElement(1, 0, ElementTopology.Beam, new FemRod(1, "Rod", new FemRodParameters()), Nodes(new double[] { 0, 0, 0 }, new double[] { 4, 0, 0 }));
            Assert.Equal(new double[] { 2, 0, 0 }, rod.CalculateCentroid());
            // The target is projected onto the element axis.
            Assert.Equal(15, rod.InterpolateNodalResult(Values(10, 30), new Location(1, 5, 0)), 9);
            // Giving a value for only one of the two nodes throws.
            Assert.Throws<Exception>(() => rod.InterpolateNodalResult(Values(10), new Location(1, 0, 0)));
        }

        [Fact]
        public void PlateCentroidsWeightTrianglesByArea()
        {
            // The triangle centroid (0+3+0, 0+0+3, 0)/3 = (1, 1, 0).
            Assert.Equal(new double[] { 1, 1, 0 }, Plate(new double[] { 0, 0, 0 }, new double[] { 3, 0, 0 }, new double[] { 0, 3, 0 }).CalculateCentroid());
            var quad = Plate(new double[] { 0, 0, 0 }, new double[] { 2, 0, 0 }, new double[] { 2, 2, 0 }, new double[] { 0, 2, 0 }).CalculateCentroid();
            Assert.Equal(new double[] { 1, 1, 0 }, quad);
        }

        [Fact]
        public void PlateInterpolationReproducesLinearField()
        {
            // f = 5x + 5y on a square (parallel sides) and f = x + 2y on a trapezoid.
            var square = Plate(new double[] { 0, 0, 0 }, new double[] { 2, 0, 0 }, new double[] { 2, 2, 0 }, new double[] { 0, 2, 0 });
            // Node values 0, 10, 20, 10 follow 5x + 5y, so (0.5, 1.5) gives 10.
            Assert.Equal(10, square.InterpolateNodalResult(Values(0, 10, 20, 10), new Location(0.5, 1.5, 0)), 9);
            var trapezoid = Plate(new double[] { 0, 0, 0 }, new double[] { 4, 0, 0 }, new double[] { 3, 2, 0 }, new double[] { 1, 2, 0 });
            // Node values 0, 4, 7, 5 follow x + 2y, so (2, 1) gives 4.
            Assert.Equal(4, trapezoid.InterpolateNodalResult(Values(0, 4, 7, 5), new Location(2, 1, 0)), 9);
        }
    }
}
