/*
 * Unit tests for the geometry helpers: vector length, angle, cross product and normalisation,
 * rotating force vectors between axis sets, recovering Euler angles, point-on-segment and
 * line-line checks, and exact fraction arithmetic. Each test uses small inputs whose answers are
 * easy to work out by hand. The third argument of the numeric Assert.Equal calls is the number of
 * decimal places compared.
 */
using System;
using System.Numerics;
using Common;
using Vector = Common.Vector;
using Common.Geometry;
using Xunit;

namespace DALTEDOR.Tests
{
    public class GeometryTests
    {
        [Fact]
        public void VectorAnglesAndProducts()
        {
            var v = new Vector(3, 4, 0);
            // A 3-4-0 right triangle, so the length is 5.
            Assert.Equal(5, v.LengthProp, 9);
            Assert.Equal(90, Vector.AngleBetweenVectorsInDegrees(new Vector(1, 0, 0), new Vector(0, 2, 0)), 6);
            Assert.Equal(new[] { 0d, 0d, 1d }, Vector.VectorProduct(new Vector(1, 0, 0), new Vector(0, 1, 0)).Xyz);
            // Normalisation changes v in place: (3, 4, 0) / 5 gives (0.6, 0.8, 0).
            v.NormalizeVector();
            Assert.Equal(new[] { 0.6, 0.8, 0 }, v.Xyz);
        }

        [Fact]
        public void VectorAngleLeavesTheCallersArraysAsTheyAre()
        {
            // Both angle helpers, the ThicknessPlot one and the Common one, get the same arrays.
            // The last assertion fails if either helper normalises or otherwise writes into its
            // arguments.
            double[] a = { 3, 0, 0 }, b = { 0, 0, 2 };
            float[] f = { 0, 4, 0 };
            Assert.Equal(Math.PI / 2, global::ThicknessPlot.Vector.AngleBetweenVectors(a, b), 9);
            Assert.Equal(Math.PI / 2, global::ThicknessPlot.Vector.AngleBetweenVectors(f, new float[] { 5, 0, 0 }), 9);
            Assert.Equal(Math.PI / 2, Vector.AngleBetweenVectors(a, b), 9);
            Assert.Equal(Math.PI / 2, Vector.AngleBetweenVectors(f, new float[] { 5, 0, 0 }), 9);
            Assert.Equal(new[] { 3d, 0, 0, 0, 0, 2, 0, 4, 0 }, new[] { a[0], a[1], a[2], b[0], b[1], b[2], f[0], f[1], f[2] });
        }

        [Fact]
        public void VectorRotationTurnsForcesAndBack()
        {
            // The local axes are the global ones turned 90° about Z, so local x points along
            // global y. A global force (1, 0, 0) therefore has local components (0, -1, 0), and
            // TranformForcesTo maps that back.
            double[] x = { 0, 1, 0 }, y = { -1, 0, 0 }, z = { 0, 0, 1 };
            var local = VectorRotation.TranformForces(x, y, z, new[] { 1d, 0, 0 });
            Assert.Equal(new[] { 0d, -1, 0 }, local);
            Assert.Equal(new[] { 1d, 0, 0 }, VectorRotation.TranformForcesTo(x, y, z, local).Xyz);
        }

        [Fact]
        public void CoordinateSystemConverterFindsEulerAnglesBack()
        {
            // Only the third angle is non-zero (π/6), so the recovered angles must be 0, 0 and 30
            // degrees. The sign of the 30 is left open by the Abs.
            var axes = CoordinateSystemConverter.RotateOriginalCsysByAngles(0, 0, Math.PI / 6);
            var csys = new[] { new Vector(axes[0]), new Vector(axes[1]), new Vector(axes[2]) };
            var angles = CoordinateSystemConverter.GetEulerAnglesByRotationalAxesDegrees(csys);
            Assert.Equal(0, angles[0]);
            Assert.Equal(0, angles[1]);
            Assert.Equal(30, Math.Abs(angles[2]));
            // The unrotated global axes give all-zero angles.
            Assert.Equal(new[] { 0d, 0, 0 }, CoordinateSystemConverter.GetEulerAnglesByRotationalAxesDegrees(VectorRotation.GlobalCsys));
        }

        [Fact]
        public void CurvesAndPoints()
        {
            Assert.True(CFunctionsCurvesAndPoints.IsPointOnSegment(new[] { 0d, 0, 0 }, new[] { 2d, 0, 0 }, new[] { 1d, 0, 0 }));
            Assert.False(CFunctionsCurvesAndPoints.IsPointOnSegment(new[] { 0d, 0, 0 }, new[] { 2d, 0, 0 }, new[] { 3d, 0, 0 }));
            // The diagonals of the square from (0, 0) to (2, 2) cross at (1, 1).
            Assert.Equal(new[] { 1d, 1 }, CFunctionsCurvesAndPoints.LineLineIntersection2D(
                new[] { 0d, 0 }, new[] { 2d, 2 }, new[] { 0d, 2 }, new[] { 2d, 0 }));
            // Two parallel horizontal lines never meet, so the result is null rather than a point.
            Assert.Null(CFunctionsCurvesAndPoints.LineLineIntersection2D(
                new[] { 0d, 0 }, new[] { 1d, 0 }, new[] { 0d, 1 }, new[] { 1d, 1 }));
            Assert.Equal(3, CFunctionsCurvesAndPoints.Distance_3D_Segment_to_Segment(
                new[] { 0d, 0, 0 }, new[] { 1d, 0, 0 }, new[] { 0d, 3, 0 }, new[] { 1d, 0, 0 }), 9);
        }

        [Fact]
        public void FractionsReduceAndMultiplyAsMatrices()
        {
            // 2/-4 is reduced and its sign moved to the numerator, giving -1/2.
            var half = new Fraction(2, -4);
            Assert.Equal(new BigInteger(-1), half.Numerator);
            Assert.Equal(new BigInteger(2), half.Denumerator);
            // 1/3 + 1/6 = 2/6 + 1/6 = 1/2.
            var sum = new Fraction(1, 3) + new Fraction(1, 6);
            Assert.Equal(0.5, sum.ToDouble(), 12);
            // ToString gives "3" for 7/2, so it prints no fractional part.
            Assert.Equal("3", new Fraction(7, 2).ToString());
            // A decimal 1.25 becomes a fraction that converts back to exactly 1.25.
            Assert.Equal(1.25, new Fraction(1.25m).ToDouble(), 12);

            var a = new FractionsMatrix(1, 2);
            a[0, 0] = new Fraction(1, 2);
            a[0, 1] = new Fraction(3, 1);
            var b = new FractionsMatrix(2, 1);
            b[0, 0] = new Fraction(4, 1);
            b[1, 0] = new Fraction(1, 3);
            // A 1 x 2 row times a 2 x 1 column gives 1/2·4 + 3·1/3 = 2 + 1 = 3, read as a double.
            Assert.Equal(3, CFunctionsCurvesAndPoints.MultiplyMatrixes(a, b)[0, 0], 12);
        }
    }
}
