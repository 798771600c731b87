/*
 * Models an H-shaped cross-section. Height, width, the two flange thicknesses taken together and
 * the web thickness go into four FemDimensions slots, filled either by ParseDimensions from a raw
 * value array or from a ShapeParametersNastranH. The outline has two flange strips at x =
 * ±Width/2, each half of ThicknessBottom thick and running the full Height, joined by a web of
 * WebThickness centred on y = 0. The I-beam terms derived from these treat Width as the web height
 * and Height as the flange width. They feed the centroid, area, inertia and section-modulus
 * methods, and the orientation decides which local result each global axis reports.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ModelInterface;
using ModelInterface.Shape;

namespace Entity.Shapes
{
    public class FemShapeNastranH : FemShapeNastranBase, IShapeThickness, IShapeFlange, ISectionModulus, ICentroid,
        IFemapDimensions, IShapeAreaCalculated
    {
        public override DaltedorShapeType DaltedorSectionType
        {
            get { return DaltedorShapeType.H; }
        }

        /// <summary>
        /// Width is stored as the sum of two raw values, and ThicknessBottom keeps the second of
        /// them, so subtracting it recovers the first. For example, Width 110 and ThicknessBottom
        /// 10 give 100.
        /// </summary>
        public override double Dim1
        {
            get { return Width - ThicknessBottom; }
        }

        public override double Dim2
        {
            get { return ThicknessBottom; }
        }

        public override double Dim3
        {
            get { return Height; }
        }

        public override double Dim4
        {
            get { return WebThickness; }
        }

        public override Bitmap GetPicture
        {
            get { return Properties.Resources.NastranH; }
        }

        public override SectionStiffenedType StiffenedType
        {
            get { return SectionStiffenedType.Combined; }
        }

        /// <summary>
        /// Every dimension property reads and writes a fixed slot of FemDimensions: Height is slot
        /// 0, Width 1, ThicknessBottom 2 and WebThickness 3. The array must hold four elements
        /// before any setter runs.
        /// </summary>
        public override double Height
        {
            get => FemDimensions[0];
            protected set => FemDimensions[0] = value;
        }

        public override double Width
        {
            get => FemDimensions[1];
            protected set => FemDimensions[1] = value;
        }

        /// <summary>
        /// Holds the thickness of both flanges together. Each drawn flange strip and each I-beam
        /// flange uses half of it.
        /// </summary>
        public double ThicknessBottom
        {
            get => FemDimensions[2];
            private set => FemDimensions[2] = value;
        }

        public double WebThickness
        {
            get => FemDimensions[3];
            private set => FemDimensions[3] = value;
        }

        /// <summary>
        /// Alias for WebThickness, so a write through Thickness lands in slot 3.
        /// </summary>
        public double Thickness
        {
            get => WebThickness;
            private set => WebThickness = value;
        }

        /// <summary>
        /// Equals ThicknessBottom. The drawing code halves it to get the thickness of one flange
        /// strip.
        /// </summary>
        private double BothFlangesThickness => Dim2;

        public override ShapeType Type
        {
            get { return ShapeType.NastranHSection; }
        }

        /// <summary>
        /// I-beam view of the section: each flange runs the full Height and takes half the stored
        /// flange thickness, while the web spans Width. With Height 100, Width 110 and
        /// ThicknessBottom 10, each flange is 100 by 5 and the clear web between them is 100 long.
        /// </summary>
        public double TopFlangeWidth => Height;
        public double BottomFlangeWidth => Height;
        public double TopFlangeThickness => FemDimensions[2] / 2d;
        public double BottomFlangeThickness => FemDimensions[2] / 2d;
        public double WebHeight => Width;
        public double WebHeightNoFlanges => WebHeight - TopFlangeThickness - BottomFlangeThickness;
        /// <summary>
        /// Both flanges come from the same values, so each minimum equals either flange's value.
        /// The symmetric formulas use these minima.
        /// </summary>
        private double MinFlangeThickness => Math.Min(BottomFlangeThickness, TopFlangeThickness);
        private double MinFlangeWidth => Math.Min(BottomFlangeWidth, TopFlangeWidth);
        public double WebArea => WebHeight * WebThickness;

        /// <summary>
        /// Clear web plus two flanges. With the numbers above and WebThickness 6 this is 100*6 +
        /// 2*(100*5) = 1600, the same total GetArea returns.
        /// </summary>
        public double AreaSymmetric =>
            (WebHeight - 2 * MinFlangeThickness) * WebThickness + 2 * (MinFlangeWidth * MinFlangeThickness);

        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints,
            bool showPointNumbers, Font font)
        {
            // Five labels are placed on the outline: the overall Width along the y = Height/2
            // edge, Height along the right edge, the web thickness at 80% of the half width, and
            // each flange strip's ThicknessBottom/2 on the y = -Height/2 edge.
            List<PointF> shapePoints = GetShapePoints();
            List<DimensionsHolder> dimentionsToDraw = new List<DimensionsHolder>
            {
                new DimensionsHolder(Width, DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom,
                    new PointF((float) (Width / 2), (float) (Height / 2)),
                    new PointF((float) (-Width / 2), (float) (Height / 2))),
                new DimensionsHolder(Height, DimensionsDrawer.TypeOfLine.VerticalArrow,
                    new PointF((float) (Width / 2), (float) (-Height / 2)),
                    new PointF((float) (Width / 2), (float) (Height / 2))),
                new DimensionsHolder(WebThickness, DimensionsDrawer.TypeOfLine.VerticalInsideWithouLines,
                    new PointF((float) (Width / 2 * 0.8), (float) (-WebThickness / 2)),
                    new PointF((float) (Width / 2 * 0.8), (float) (WebThickness / 2))),
                new DimensionsHolder(BothFlangesThickness / 2, DimensionsDrawer.TypeOfLine.HorizontalInsideWithLines,
                    new PointF((float) (-Width / 2 + BothFlangesThickness / 2), (float) (-Height / 2)),
                    new PointF((float) (-Width / 2), (float) (-Height / 2))),
                new DimensionsHolder(BothFlangesThickness / 2, DimensionsDrawer.TypeOfLine.HorizontalInsideWithLines,
                    new PointF((float) (Width / 2), (float) (-Height / 2)),
                    new PointF((float) (Width / 2 - BothFlangesThickness / 2), (float) (-Height / 2)))
            };
            // The drawer receives the model-space Width, Height and orientation together with the
            // outline, which is passed as a one-element array of polygons.
            PolygonDrawer drw = new PolygonDrawer();
            return drw.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dimentionsToDraw, font,
                new List<PointF>[] {shapePoints});
        }

        /// <summary>
        /// Traces twelve corners around the H, all centred on the origin. It starts at the outer
        /// corner of the left flange, steps in by half of ThicknessBottom, runs along one face of
        /// the web to the right flange, up that flange's full height, and back along the other web
        /// face to the left flange.
        /// </summary>
        private List<PointF> GetShapePoints()
        {
            List<PointF> shapePoints = new List<PointF>()
            {
                new PointF((float) (-Width / 2), (float) (-Height / 2)),
                new PointF((float) (-Width / 2 + BothFlangesThickness / 2), (float) (-Height / 2)),
                new PointF((float) (-Width / 2 + BothFlangesThickness / 2), (float) (-WebThickness / 2)),
                new PointF((float) (Width / 2 - BothFlangesThickness / 2), (float) (-WebThickness / 2)),
                new PointF((float) (Width / 2 - BothFlangesThickness / 2), (float) (-Height / 2)),
                new PointF((float) (Width / 2), (float) (-Height / 2)),
                new PointF((float) (Width / 2), (float) (Height / 2)),
                new PointF((float) (Width / 2 - BothFlangesThickness / 2), (float) (Height / 2)),
                new PointF((float) (Width / 2 - BothFlangesThickness / 2), (float) (WebThickness / 2)),
                new PointF((float) (-Width / 2 + BothFlangesThickness / 2), (float) (WebThickness / 2)),
                new PointF((float) (-Width / 2 + BothFlangesThickness / 2), (float) (Height / 2)),
                new PointF((float) (-Width / 2), (float) (Height / 2))
            };
            return shapePoints;
        }

        /// <summary>
        /// FemDimensions is replaced first because each setter writes into it. Width is the sum of
        /// the values at offsets 40 and 41 rounded to six decimals (e.g. 100 + 10 = 110). The
        /// offset-41 value is also kept as ThicknessBottom, which lets Dim1 recover the offset-40
        /// value.
        /// </summary>
        protected override void ParseDimensions(double[] vpval)
        {
            FemDimensions = new double[4];
            Height = vpval[42 + DimOffset];
            Width = Math.Round(vpval[40 + DimOffset] + vpval[41 + DimOffset], 6);
            ThicknessBottom = vpval[41 + DimOffset];
            Thickness = vpval[43 + DimOffset];
        }

        protected override void InitDimensionsNames()
        {
            // Labels follow the same order as the FemDimensions slots.
            DimensionsNames = new[]
            {
                "h",
                "w",
                "tf",
                "tw",
            };
        }

        public FemShapeNastranH(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        /// <summary>
        /// The array is allocated before the setters run. Unlike ParseDimensions, this constructor
        /// takes Width as given rather than building it from a sum.
        /// </summary>
        public FemShapeNastranH(ShapeParametersNastranH parameters) : base("")
        {
            FemDimensions = new double[4];
            Height = parameters.Height;
            Width = parameters.Width;
            ThicknessBottom = parameters.ThicknessBottom;
            Thickness = parameters.Thickness;
        }

        /// <summary>
        /// Right and Left orientations return the result measured along the web (across Width);
        /// every other orientation returns the result across the flanges. CalculateCentroidZ uses
        /// the opposite mapping.
        /// </summary>
        public override double CalculateCentroidY()
        {
            if (Orientation == OrientDirection.Right || Orientation == OrientDirection.Left)
                return CalculateCentroidLocalY();
            else return CalculateCentroidLocalZ();
        }

        public override double CalculateCentroidZ()
        {
            if (Orientation == OrientDirection.Right || Orientation == OrientDirection.Left)
                return CalculateCentroidLocalZ();
            else return CalculateCentroidLocalY();
        }

        /// <summary>
        /// Takes a weighted average of three pieces measured along the web: a flange at each end,
        /// each half of ThicknessBottom thick, and the clear web between them. With Height 100,
        /// Width 110, ThicknessBottom 10 and WebThickness 6, areas 500, 600 and 500 at 2.5, 55 and
        /// 107.5 give 88000 / 1600 = 55, which is half the Width.
        /// </summary>
        private double CalculateCentroidLocalY()
        {
            double A1 = BottomFlangeWidth * BottomFlangeThickness;
            double A2 = TopFlangeWidth * TopFlangeThickness;
            double A3 = (WebHeight - TopFlangeThickness - BottomFlangeThickness) * WebThickness;
            double y1 = BottomFlangeThickness / 2;
            double y2 = BottomFlangeThickness + (WebHeight - TopFlangeThickness - BottomFlangeThickness) / 2;
            double y3 = WebHeight - TopFlangeThickness / 2;
            double result = (A1 * y1 + A3 * y2 + A2 * y3) / (A1 + A3 + A2);
            return result;
        }

        /// <summary>
        /// Every piece is centred at half the larger flange width, so the weighted average is
        /// Height/2 whenever the summed area is not zero.
        /// </summary>
        private double CalculateCentroidLocalZ()
        {
            double A1 = BottomFlangeWidth * BottomFlangeThickness;
            double A2 = TopFlangeWidth * TopFlangeThickness;
            double A3 = (WebHeight - TopFlangeThickness - BottomFlangeThickness) * WebThickness;
            double y1 = Math.Max(BottomFlangeWidth, TopFlangeWidth) / 2;
            double y2 = Math.Max(BottomFlangeWidth, TopFlangeWidth) / 2;
            double y3 = Math.Max(BottomFlangeWidth, TopFlangeWidth) / 2;
            double result = (A1 * y1 + A3 * y2 + A2 * y3) / (A1 + A3 + A2);
            return result;
        }

        /// <summary>
        /// Builds centreline segments. The left and right lines sit half of Thickness (the web
        /// thickness) in from ±Width/2 and run from -Height/2 to Height/2, each split at y = 0, and
        /// a crossbar joins their midpoints. The five pairs come in the order
        /// GetThicknessesForEachPart lists its values.
        /// </summary>
        public override List<PointPair> GetPointPairs()
        {
            var pointTopLeft = new Point3D(-Width / 2 + Thickness / 2, -Height / 2, 0);
            var pointCenterLeft = new Point3D(-Width / 2 + Thickness / 2, 0, 0);
            var pointBottomLeft = new Point3D(-Width / 2 + Thickness / 2, Height / 2, 0);
            var pointTopRight = new Point3D(Width / 2 - Thickness / 2, -Height / 2, 0);
            var pointCenterRight = new Point3D(Width / 2 - Thickness / 2, 0, 0);
            var pointBottomRight = new Point3D(Width / 2 - Thickness / 2, Height / 2, 0);

            var points = new List<PointPair>
            {
                new PointPair(pointTopLeft, pointCenterLeft),
                new PointPair(pointCenterLeft, pointBottomLeft),
                new PointPair(pointCenterLeft, pointCenterRight),
                new PointPair(pointCenterRight, pointBottomRight),
                new PointPair(pointCenterRight, pointTopRight),
            };
            return points;
        }

        public override List<double> GetThicknessesForEachPart()
        {
            // Gives one value per segment of GetPointPairs, in the same order: the four end-line
            // halves take ThicknessBottom and the crossbar takes Thickness.
            return new List<double>() {ThicknessBottom, ThicknessBottom, Thickness, ThicknessBottom, ThicknessBottom};
        }

        /// <summary>
        /// A horizontal orientation swaps the axes, so Sx uses the formula for the other axis. All
        /// four modulus methods pass Width as the web height, Height as the flange width and half
        /// of ThicknessBottom as the flange thickness.
        /// </summary>
        public double CalculateSx()
        {
            if (IsOrientationHorizontal())
                return ShapePropertiesCalculator.CalculateSyForIBeam(WebHeight, MinFlangeWidth, MinFlangeThickness,
                    WebThickness);
            return ShapePropertiesCalculator.CalculateSxForIBeam(WebHeight, MinFlangeWidth, MinFlangeThickness,
                WebThickness);
        }

        /// <summary>
        /// Mirror of CalculateSx, with the two branches swapped.
        /// </summary>
        public double CalculateSy()
        {
            if (IsOrientationHorizontal())
                return ShapePropertiesCalculator.CalculateSxForIBeam(WebHeight, MinFlangeWidth, MinFlangeThickness,
                    WebThickness);
            return ShapePropertiesCalculator.CalculateSyForIBeam(WebHeight, MinFlangeWidth, MinFlangeThickness,
                WebThickness);
        }

        /// <summary>
        /// The plastic moduli follow the same axis swap as the elastic ones.
        /// </summary>
        public double CalculateZx()
        {
            if (IsOrientationHorizontal())
                return ShapePropertiesCalculator.CalculateZyForIBeam(WebHeight, MinFlangeWidth, MinFlangeThickness,
                    WebThickness);
            return ShapePropertiesCalculator.CalculateZzForIBeam(WebHeight, MinFlangeWidth, MinFlangeThickness,
                WebThickness);
        }

        public double CalculateZy()
        {
            if (IsOrientationHorizontal())
                return ShapePropertiesCalculator.CalculateZzForIBeam(WebHeight, MinFlangeWidth, MinFlangeThickness,
                    WebThickness);
            return ShapePropertiesCalculator.CalculateZyForIBeam(WebHeight, MinFlangeWidth, MinFlangeThickness,
                WebThickness);
        }

        /// <summary>
        /// Both sides of each comparison are derived from the same stored values.
        /// </summary>
        public bool IsSymmetric()
        {
            return TopFlangeThickness.IsEqual(BottomFlangeThickness) && TopFlangeWidth.IsEqual(BottomFlangeWidth);
        }

        public double IyySymmetric()
        {
            return CalculateImajorSymmetric();
        }

        public double IzzSymmetric()
        {
            return CalculateIminorSymmetric();
        }

        /// <summary>
        /// Halves the inherited Ydistance; ZcMaxSymmetric does the same with Zdistance.
        /// </summary>
        public double YcMaxSymmetric()
        {
            return Ydistance / 2;
        }

        public double ZcMaxSymmetric()
        {
            return Zdistance / 2;
        }

        public bool IsZAxisAlongWeb()
        {
            return true;
        }

        /// <summary>
        /// Adds the web term to parallel-axis terms for two flanges about the web's midpoint. With
        /// Height 100, Width 110, ThicknessBottom 10 and WebThickness 6: the web gives 6*100^3/12 =
        /// 500000, and each flange of area 100*5 has an own term of 1041.7 at a distance of 55 -
        /// 2.5 = 52.5, for a total of about 3258333.
        /// </summary>
        private double CalculateImajorSymmetric()
        {
            double Iw = 1d / 12 * WebThickness * Math.Pow(WebHeight - 2 * MinFlangeThickness, 3);
            double Area = MinFlangeWidth * MinFlangeThickness;
            double Imin = 1d / 12 * MinFlangeWidth * Math.Pow(MinFlangeThickness, 3);
            var distance = WebHeight / 2 - MinFlangeThickness / 2;
            return Iw + 2 * Imin + 2 * Area * Math.Pow(distance, 2);
        }

        /// <summary>
        /// Sums the own terms about the axis through the web. The same example gives 5*100^3/12 =
        /// 416666.7 for each flange and 100*6^3/12 = 1800 for the web, about 835133 in total.
        /// </summary>
        private double CalculateIminorSymmetric()
        {
            double flanges = 1d / 12 * MinFlangeThickness * Math.Pow(MinFlangeWidth, 3);
            double web = 1d / 12 * (WebHeight - 2 * MinFlangeThickness) * Math.Pow(WebThickness, 3);
            return web + 2 * flanges;
        }

        /// <summary>
        /// Dim5 and Dim6 are inherited, since this class overrides only Dim1 to Dim4.
        /// </summary>
        public double[] GetDimensions()
        {
            return new[] {Dim1, Dim2, Dim3, Dim4, Dim5, Dim6};
        }

        /// <summary>
        /// Both flanges together as Dim2*h plus the web Dim1*tw. For example, with tf 10, h 100, w 110 and tw
        /// 6: 10*100 + 100*6 = 1600.
        /// </summary>
        public double GetArea()
        {
            return Dim2 * Dim3 + Dim1 * Dim4;
        }
    }

    /// <summary>
    /// Plain value holder for the parameter constructor. Thickness becomes the web thickness, and
    /// Width is stored as given.
    /// </summary>
    public struct ShapeParametersNastranH
    {
        public double Height { get; set; }
        public double Width { get; set; }
        public double ThicknessBottom { get; set; }
        public double Thickness { get; set; }
    }
}
