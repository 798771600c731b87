/*
 * Tests beam cross-sections built either from Femap property arrays or from bare dimensions.
 * Areas, centroids, second moments, elastic and plastic moduli and fibre distances are checked
 * against hand formulas. Other checks cover orientation offsets, symmetry, cloning, conversion to
 * Nastran sections, field lists and rendered pictures. Two helpers build a Femap-style array and
 * pass it, with a shape code, to the factory; each check then casts the result to the concrete
 * shape type that code must produce.
 */
using System;
using System.Drawing;
using Entity.Shapes;
using ModelInterface;
using ModelInterface.Shape;
using Xunit;

namespace DALTEDOR.Tests.EntityTests
{
    public class ShapeTests
    {
        // Femap's property array: 0-7 properties, 16/17 neutral axis offsets, 40+ dimensions, 50 orientation.
        private static double[] FemapArray(double area, double izz, double iyy, OrientDirection orientation, params double[] dims)
        {
            // 80 slots, so that index 50 and the offsets at 16 and 17 exist. Every slot not set
            // stays zero.
            var pVal = new double[80];
            pVal[0] = area;
            pVal[1] = izz;
            pVal[2] = iyy;
            for (int i = 0; i < dims.Length; i++) pVal[40 + i] = dims[i];
            // The orientation is stored as its enum's integer value inside the double array.
            pVal[50] = (int)orientation;
            return pVal;
        }

        private static IShape FromFemap(int femapCode, double[] pVal) =>
            FemShape.Create("S", pVal, new[] { 0, femapCode }, null, true);

        [Fact]
        public void ISection_FromFemapArrays_MatchesHandFormulas()
        {
            // h=200, flanges 100x10, web 6; Up: the Z axis runs along the web.
            double iMajor = (100 * Math.Pow(200, 3) - 94 * Math.Pow(180, 3)) / 12;
            var shape = (FemShapeI)FromFemap(9, FemapArray(3080, iMajor, 1.7e6, OrientDirection.Up, 200, 100, 100, 10, 10, 6));

            Assert.Equal(ShapeType.Ishape, shape.Type);
            // Area returns the array value 3080, while GetArea recomputes 2·100·10 + 180·6 = 3080
            // from the dimensions.
            Assert.Equal(3080, shape.Area);
            Assert.Equal(100 * 10 * 2 + 180 * 6, shape.GetArea(), 9);
            // The centroid sits at half the flange width (50) and half the height (100).
            Assert.Equal(50, shape.CalculateCentroidY(), 9);
            Assert.Equal(100, shape.CalculateCentroidZ(), 9);
            Assert.Equal(iMajor, shape.IyySymmetric(), 6);
            // The elastic modulus is the inertia divided by the extreme fibre distance of 100.
            Assert.Equal(iMajor / 100, shape.CalculateSx(), 6);
            // Plastic modulus: the two flanges of 100·10 have levers of 95, which together give
            // 100·10·190. The web gives 2·(6·90)·45 = 0.25·6·180².
            Assert.Equal(100 * 10 * 190 + 0.25 * 6 * 180 * 180, shape.CalculateZy(), 6);
            Assert.Equal(100, shape.GetMaxDistanceToFibreZ(), 9);
        }

        [Fact]
        public void BoxTubeAndAngle_FromDimensions_MatchHandFormulas()
        {
            // A 100 x 60 box with 5 walls has a 90 x 50 hollow.
            var box = (FemShapeRectangularTube)FemShape.CreateWithoutProperties(ShapeType.RectangularTubeSection, new double[] { 100, 60, 5 });
            Assert.Equal(100 * 60 - 90 * 50, box.GetArea(), 9);
            // The inertia about the 100 direction divided by half of 100 gives S = I / 50.
            Assert.Equal((60 * Math.Pow(100, 3) - 50 * Math.Pow(90, 3)) / 12 / 50, box.CalculateSx(), 6);
            // Plastic modulus b·h²/4 of the outer block less the hollow: 60·100²/4 - 50·90²/4,
            // where 90²/4 = 45².
            Assert.Equal(60 * 100 * 100 / 4.0 - 50 * 45 * 45, box.CalculateZx(), 6);

            // The area formula shows that 50 is the outer radius: an outer diameter of 100 and an
            // inner one of 90 with a wall of 5.
            var tube = (FemShapeCircularTube)FemShape.CreateWithoutProperties(ShapeType.CircularTubeSection, new double[] { 50, 5 });
            Assert.Equal(Math.PI * (100 * 100 - 90 * 90) / 4, tube.GetArea(), 9);
            Assert.Equal(Math.PI * (Math.Pow(100, 4) - Math.Pow(90, 4)) / 64 / 50, tube.CalculateSx(), 6);
            // The plastic modulus of a tube is (D³ - d³) / 6.
            Assert.Equal((Math.Pow(100, 3) - Math.Pow(90, 3)) / 6, tube.CalculateZx(), 6);

            // Angle h=100, w=80, legs 10 thick, Up orientation: Y runs along the flange.
            var angle = (FemShapeAngle)FromFemap(11, FemapArray(1700, 1.2e6, 1.6e6, OrientDirection.Up, 100, 80, 0, 0, 10, 10));
            // The flange is 80 x 10 (area 800, centre y 40, z 5) and the rest of the leg is 10 x
            // 90 (area 900, centre y 5, z 55), for an area of 1700.
            double cy = (800 * 40 + 900 * 5) / 1700.0, cz = (800 * 5 + 900 * 55) / 1700.0;
            Assert.Equal(1700, angle.GetArea(), 9);
            Assert.Equal(cy, angle.CalculateCentroidY(), 9);
            Assert.Equal(cz, angle.CalculateCentroidZ(), 9);
            // The extreme Y fibre is the flange tip at 80, measured from the centroid.
            Assert.Equal(80 - cy, angle.GetMaxDistanceToFibreY(), 9);
            // Sx uses the given Izz of 1.2e6 divided by that distance.
            Assert.Equal(1.2e6 / (80 - cy), angle.CalculateSx(), 6);
            // Equal-area axis at y = 8.5: flange 10 x (71.5² + 8.5²)/2, leg 90 x (1.5² + 8.5²)/2.
            Assert.Equal(10 * (71.5 * 71.5 + 8.5 * 8.5) / 2 + 90 * (1.5 * 1.5 + 8.5 * 8.5) / 2, angle.CalculateZx(), 6);
        }

        /// <summary>
        /// Each case casts to IShapeAreaCalculated and checks only GetArea. The inertias are zero,
        /// so the area must come from the four dimensions alone.
        /// </summary>
        [Fact]
        public void NastranSections_AreaFromFemapArrays_MatchesHandFormulas()
        {
            // CHAN: w 50, h 100, tw 5, tf 4 - two flanges plus the web between them.
            Assert.Equal(2 * 50 * 4 + 92 * 5, ((IShapeAreaCalculated)FromFemap(20, FemapArray(0, 0, 0, OrientDirection.Up, 50, 100, 5, 4))).GetArea(), 9);
            // CHAN2: legs tf 4, base tw 5, legs 50 long, base 100 long.
            Assert.Equal(100 * 5 + 2 * 45 * 4, ((IShapeAreaCalculated)FromFemap(30, FemapArray(0, 0, 0, OrientDirection.Up, 4, 5, 50, 100))).GetArea(), 9);
            // CROSS: overhangs 90 in total, vertical arm 10 x 100, horizontal arm 8 thick.
            Assert.Equal(10 * 100 + 90 * 8, ((IShapeAreaCalculated)FromFemap(24, FemapArray(0, 0, 0, OrientDirection.Up, 90, 10, 100, 8))).GetArea(), 9);
            // H: web 100 x 6 between two flanges of 5 x 100 (DIM2 = 10 for both).
            Assert.Equal(100 * 6 + 2 * 5 * 100, ((IShapeAreaCalculated)FromFemap(25, FemapArray(0, 0, 0, OrientDirection.Up, 100, 10, 100, 6))).GetArea(), 9);
            // HAT: h 50, t 4, crown 40, brims 30: crown, two walls of 46 and two brims.
            Assert.Equal(40 * 4 + 2 * 46 * 4 + 2 * 30 * 4, ((IShapeAreaCalculated)FromFemap(34, FemapArray(0, 0, 0, OrientDirection.Up, 50, 4, 40, 30))).GetArea(), 9);
            // Z: overhang 40, tw 6, clear height 180, h 200: web plus two 40 x 10 overhangs.
            Assert.Equal(200 * 6 + 2 * 40 * 10, ((IShapeAreaCalculated)FromFemap(29, FemapArray(0, 0, 0, OrientDirection.Up, 40, 6, 180, 200))).GetArea(), 9);
        }

        [Fact]
        public void TrapezoidWiderAtTop_CentroidOnAxis_AndEdgesKeepTheirWidths()
        {
            // h 30, wt 40, wb 20: the axis of symmetry is half the wider side from the edge.
            var bar = (FemShapeTrapezoidalBar)FromFemap(3, FemapArray(900, 0, 0, OrientDirection.Up, 30, 40, 20));
            Assert.Equal(20, bar.CalculateCentroidY(), 9);
            Assert.Equal(20, bar.GetMaxDistanceToFibreY(), 9);
            // Pair 0 spans the 20-wide bottom and pair 2 the 40-wide top. Only horizontal spans
            // are compared, through Abs.
            var pairs = bar.GetPointPairs();
            Assert.Equal(20, Math.Abs(pairs[0].Point2.X - pairs[0].Point1.X), 9);
            Assert.Equal(40, Math.Abs(pairs[2].Point2.X - pairs[2].Point1.X), 9);
        }

        [Fact]
        public void ChannelTurnedLeft_ShiftsItsLinesAcrossByTheYOffset()
        {
            // The two arrays are the same until slot 16 is set to 3 below.
            var plain = FemapArray(0, 0, 0, OrientDirection.Left, 200, 80, 80, 10, 10, 6);
            var shifted = FemapArray(0, 0, 0, OrientDirection.Left, 200, 80, 80, 10, 10, 6);
            shifted[16] = 3;
            var a = ((FemShapeChannel)FromFemap(10, plain)).GetPointPairs()[0].Point1;
            var b = ((FemShapeChannel)FromFemap(10, shifted)).GetPointPairs()[0].Point1;
            // An offset of 3 in slot 16 moves the first line's start 3 along X and not at all
            // along Y.
            Assert.Equal(3, b.X - a.X, 9);
            Assert.Equal(0, b.Y - a.Y, 9);
        }

        [Fact]
        public void BoxWithUnequalSideWalls_IsNotDoubleSymmetric_AndSymmetricCopyEvensThem()
        {
            // BOX1: w 100, h 60, top 5, bottom 5, right 4, left 8.
            var box = (FemShapeNastranBox1)FromFemap(32, FemapArray(0, 0, 0, OrientDirection.Up, 100, 60, 5, 5, 4, 8));
            // The top and bottom walls match (5 and 5) but the side walls do not (4 and 8), so the
            // box is symmetric one way only.
            Assert.True(box.IsSingleSymmetric());
            Assert.False(box.IsDoubleSymmetric());
            // The elastic moduli take the thinner wall of each pair: 5 across the top and bottom, 4 at the sides.
            Assert.Equal((100 * Math.Pow(60, 3) - 92 * Math.Pow(50, 3)) / 12 / 30, box.CalculateSx(), 6);
            // Sy uses the same hollow turned on its side, divided by the half width of 50.
            Assert.Equal((60 * Math.Pow(100, 3) - 50 * Math.Pow(92, 3)) / 12 / 50, box.CalculateSy(), 6);
            // GetSymmetric sets both side walls to the thinner 4.
            var symmetric = (FemShapeNastranBox1)box.GetSymmetric();
            Assert.Equal(4, symmetric.ThicknessLeft, 9);
            Assert.Equal(4, symmetric.ThicknessRight, 9);
        }

        [Fact]
        public void FieldList_ShowsEachShearAreaUnderItsOwnName()
        {
            var shape = (FemShape)FemShape.CreateWithoutProperties(ShapeType.CircularTubeSection, new double[] { 50, 5 });
            // Y and Z get different values, so a field shown under the other's name fails the
            // loop's checks.
            shape.ShearAreaY = 1;
            shape.ShearAreaZ = 2;
            for (int i = 0; i < shape.FieldCount; i++)
            {
                if (shape.FieldName(i) == SharedResources.Properties.Resources.Prop_YShearArea) Assert.Equal(1, shape.FieldValue(i));
                if (shape.FieldName(i) == SharedResources.Properties.Resources.Prop_ZShearArea) Assert.Equal(2, shape.FieldValue(i));
            }
        }

        [Fact]
        public void UnknownFemapCode_GivesNotRecognized_AndWeldedCodesGiveNull()
        {
            // Code 99 gives a FemShapeNotRecognized rather than null, while code 40 gives null.
            Assert.IsType<FemShapeNotRecognized>(FromFemap(99, new double[80]));
            Assert.Null(FromFemap(40, new double[80]));
        }

        [Fact]
        public void GeneralShapeClone_KeepsItsOutline()
        {
            // A 10 x 20 outline as (Y, Z, point type) triples.
            var shape = FemShape.Create("G", new double[80], new[] { 0, 15 }, new double[] { 0, 0, 2, 10, 0, 1, 10, 20, 1, 0, 20, 3 }, true);
            var clone = shape.Clone();
            Assert.IsType<FemShapeGeneral>(clone);
            // The tuple compares width, height and name in one assertion.
            Assert.Equal((10.0, 20.0, "G"), (clone.Width, clone.Height, clone.Name));
        }

        [Fact]
        public void ConvertToNastranShape_KeepsDimensions()
        {
            // An angle with dimensions 100, 80, 10 and 8; the Nastran L shape must keep the height
            // of 100 and the width of 80.
            var angle = (FemShapeAngle)FemShape.CreateWithoutProperties(ShapeType.AngleSection, new double[] { 100, 80, 10, 8 });
            var nastran = (FemShapeNastranL)FemShape.ConvertToNastranShape(angle);
            Assert.Equal(ShapeType.NastranLSection, nastran.Type);
            Assert.Equal(100, nastran.Height);
            Assert.Equal(80, nastran.Width);
            // A trapezoidal bar converts to null.
            Assert.Null(FemShape.ConvertToNastranShape(FemShape.CreateWithoutProperties(ShapeType.TrapezoidalBarSection, new double[4])));
        }

        [Fact]
        public void Pictures_HaveTheAskedSize()
        {
            // An I-section built from six dimensions.
            var shape = (FemShape)FemShape.CreateWithoutProperties(ShapeType.Ishape, new double[] { 200, 100, 100, 10, 6, 10 });
            Assert.NotNull(shape.GetPicture);
            // Font and picture are GDI+ objects, released by the using blocks.
            using (var font = new Font(FontFamily.GenericSansSerif, 8))
            using (var picture = shape.GetDescriptionPicture(160, 120, true, true, false, font))
            {
                // The picture must have the requested 160 x 120 size.
                Assert.Equal(new Size(160, 120), picture.Size);
            }
        }
    }
}
