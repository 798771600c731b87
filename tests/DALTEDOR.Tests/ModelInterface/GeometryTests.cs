/*
 * Checks 3D polygon ordering and point-in-polygon tests, Location arithmetic and tolerant
 * equality, line length and on-line tests, and transforms between coordinate systems. The expected
 * values follow from simple axis-aligned shapes, so each one can be traced by hand.
 */
using System.Collections.Generic;
using System.Linq;
using Entity;
using ModelInterface;
using ModelInterface.Node;
using ModelInterface.Polygon;
using Xunit;

namespace DALTEDOR.Tests
{
    public class ModelGeometryTests
    {
        /// <summary>
        /// Short helper that keeps the polygon corner lists compact.
        /// </summary>
        private static ILocation L(double x, double y, double z) => new Location(x, y, z);

        [Fact]
        public void PolygonOrdersPointsAndTestsInside()
        {
            // Corners given out of order: the polygon orders them around their centre.
            var square = new Polygon3D(new[] { L(0, 0, 0), L(2, 2, 0), L(2, 0, 0), L(0, 2, 0) });
            // The average of the four corners is (1, 1, 0).
            Assert.Equal(new Location(1, 1, 0), square.CenterAverageCoordinate);
            Assert.True(square.IsPointInsidePolygon(new double[] { 1.5, 0.5, 0 }));
            Assert.False(square.IsPointInsidePolygon(new double[] { 3, 1, 0 }));
            // A point just below the bottom edge is outside, so the test does not count points
            // near an edge as inside.
            Assert.False(square.IsPointInsidePolygon(new double[] { 1, -0.1, 0 }));
        }

        [Fact]
        public void ProjectedTestHandlesTiltedAndConcavePolygons()
        {
            var square = new Polygon3D(new[] { L(0, 0, 0), L(1, 0, 0), L(1, 1, 0), L(0, 1, 0) });
            // L-shaped polygon in the plane x = 5.
            var lShape = new List<ILocation> { L(5, 0, 0), L(5, 2, 0), L(5, 2, 1), L(5, 1, 1), L(5, 1, 2), L(5, 0, 2) };
            // In the y-z plane, (0.5, 1.5) lies in the tall arm of the L.
            Assert.True(square.IsPointInsidePolygon3DProjectedTo2D(new double[] { 5, 0.5, 1.5 }, lShape));
            // (1.5, 1.5) falls in the notch cut out of the L, so it is outside.
            Assert.False(square.IsPointInsidePolygon3DProjectedTo2D(new double[] { 5, 1.5, 1.5 }, lShape));
            // Two points enclose no area, so no point can be inside.
            Assert.False(square.IsPointInsidePolygon3DProjectedTo2D(new double[] { 5, 0.5, 0.5 }, lShape.Take(2).ToList()));
        }

        [Fact]
        public void LocationAndLineGeometry()
        {
            var a = new Location(1, 2, 3);
            var b = new Location(4, 6, 3);
            Assert.Equal(new Location(5, 8, 6), a + b);
            Assert.Equal(new Location(1.5, 2, 0), (b - a) / 2);
            // A difference of 1e-7 still counts as equal, but 1e-3 does not.
            Assert.Equal(a, new Location(1.0000001, 2, 3));
            Assert.NotEqual(a, new Location(1.001, 2, 3));

            var line = new Line(a.Xyz, b.Xyz);
            // The sides 3 and 4 give a length of √(9 + 16) = 5.
            Assert.Equal(5, line.Length(), 9);
            Assert.True(line.IsPointOnLine(new double[] { 2.5, 4, 3 }));
            // (7, 10, 3) = a + 2·(b − a) lies on the extension beyond the end, so only the segment
            // counts.
            Assert.False(line.IsPointOnLine(new double[] { 7, 10, 3 }));
            var copy = line.Clone();
            copy.End.X = 0;
            // Changing the clone leaves the original End at 4, so the points are copied.
            Assert.Equal(4, line.End.X);
        }

        [Fact]
        public void PointsTransformBetweenCoordinateSystems()
        {
            var global = new CoordinateSystem(0, "Global");
            // Origin at x = 5, turned 90 degrees about Z: local x points along global y.
            var local = new CoordinateSystem(1, "Local", 5, 0, 0, 0, 0, 90);

            // Relative to the origin at x = 5 the point is (0, 2, 1); turned by 90° about Z this
            // becomes local (2, 0, 1).
            var inLocal = global.GetPointInNewCoordinateSystem(new double[] { 5, 2, 1 }, local);
            Assert.Equal(new[] { 2.0, 0.0, 1.0 }, inLocal.Select(v => System.Math.Round(v, 6) + 0.0));

            var back = global.GetPointInCurrentCoordinateSystem(inLocal, local);
            Assert.Equal(new[] { 5.0, 2.0, 1.0 }, back.Select(v => System.Math.Round(v, 6) + 0.0));

            // RotateToNew turns a direction without shifting it by the origin, so global y becomes
            // local x.
            var direction = global.RotateToNew(new double[] { 0, 1, 0 }, local);
            Assert.Equal(new[] { 1.0, 0.0, 0.0 }, direction.Select(v => System.Math.Round(v, 6) + 0.0));
        }
    }
}
