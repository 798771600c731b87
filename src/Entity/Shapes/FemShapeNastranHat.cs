/*
 * Models a hat-shaped cross-section with one wall thickness: a crown of WidthTop, two legs
 * spanning Height, and a brim on each side reaching out to the total Width. The four values live
 * in FemDimensions slots, filled from a raw value array or from a ShapeParametersNastranHat, and
 * every other member derives from them. Outline points and labels go to PolygonDrawer for the
 * picture. The centroid methods feed GetPointPairs, which shifts the centreline segments by the
 * centroid and neutral-axis offsets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ModelInterface;
using ModelInterface.Shape;

namespace Entity.Shapes
{
    public class FemShapeNastranHat : FemShapeNastranBase, IShapeThickness, IFemapDimensions, IShapeAreaCalculated
    {
        public override DaltedorShapeType DaltedorSectionType
        {
            get { return DaltedorShapeType.Hat; }
        }

        public override double Dim1
        {
            get { return Height; }
        }

        public override double Dim2
        {
            get { return Thickness; }
        }

        public override double Dim3
        {
            get { return WidthTop; }
        }

        /// <summary>
        /// Length of one brim beyond the crown; for example, Width 100 and WidthTop 60 give 20.
        /// </summary>
        public override double Dim4
        {
            get { return (Width - WidthTop) / 2; }
        }

        public override Bitmap GetPicture
        {
            get { return Properties.Resources.StandardHat; }
        }

        public override SectionStiffenedType StiffenedType
        {
            get { return SectionStiffenedType.Combined; }
        }

        /// <summary>
        /// Slots are Height 0, Width 1, WidthTop 2 and Thickness 3. The array needs four elements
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

        public double WidthTop
        {
            get => FemDimensions[2];
            private set => FemDimensions[2] = value;
        }

        public double Thickness
        {
            get => FemDimensions[3];
            private set => FemDimensions[3] = value;
        }

        public override ShapeType Type
        {
            get { return ShapeType.NastranHatSection; }
        }

        /// <summary>
        /// Labels mark the crown width on the y = -Height/2 edge, the overall Width on the y =
        /// Height/2 edge, Height along the right side, and Thickness measured inward from the crown
        /// corner.
        /// </summary>
        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints,
            bool showPointNumbers, Font font)
        {
            List<PointF> shapePoints = GetShapePoints();
            List<DimensionsHolder> dimentionsToDraw = new List<DimensionsHolder>
            {
                new DimensionsHolder(WidthTop, DimensionsDrawer.TypeOfLine.HorizontalValueAtTop,
                    new PointF((float) (WidthTop / 2), (float) (-Height / 2)),
                    new PointF((float) (-WidthTop / 2), (float) (-Height / 2))),
                new DimensionsHolder(Width, DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom,
                    new PointF((float) (Width / 2), (float) (Height / 2)),
                    new PointF((float) (-Width / 2), (float) (Height / 2))),
                new DimensionsHolder(Height, DimensionsDrawer.TypeOfLine.VerticalArrow,
                    new PointF((float) (Width / 2), (float) (-Height / 2)),
                    new PointF((float) (Width / 2), (float) (Height / 2))),
                new DimensionsHolder(Thickness, DimensionsDrawer.TypeOfLine.HorizontalInside,
                    new PointF((float) (WidthTop / 2), (float) (-Height / 2)),
                    new PointF((float) (WidthTop / 2 - Thickness), (float) (-Height / 2)))
            };
            PolygonDrawer drw = new PolygonDrawer();
            return drw.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dimentionsToDraw, font,
                new List<PointF>[] {shapePoints});
        }

        /// <summary>
        /// Traces twelve corners: across the crown, down the outer face of the right leg to the
        /// brim, out along the brim and back, up the inner face of the leg, across under the crown,
        /// then down and out along the left side. The crown lies on y = -Height/2 and the brims end
        /// on y = Height/2.
        /// </summary>
        private List<PointF> GetShapePoints()
        {
            List<PointF> shapePoints = new List<PointF>()
            {
                new PointF((float) (-WidthTop / 2), (float) (-Height / 2)),
                new PointF((float) (WidthTop / 2), (float) (-Height / 2)),
                new PointF((float) (WidthTop / 2), (float) (Height / 2 - Thickness)),
                new PointF((float) (Width / 2), (float) (Height / 2 - Thickness)),
                new PointF((float) (Width / 2), (float) (Height / 2)),
                new PointF((float) (WidthTop / 2 - Thickness), (float) (Height / 2)),
                new PointF((float) (WidthTop / 2 - Thickness), (float) (-Height / 2 + Thickness)),
                new PointF((float) (-WidthTop / 2 + Thickness), (float) (-Height / 2 + Thickness)),
                new PointF((float) (-WidthTop / 2 + Thickness), (float) (Height / 2)),
                new PointF((float) (-Width / 2), (float) (Height / 2)),
                new PointF((float) (-Width / 2), (float) (Height / 2 - Thickness)),
                new PointF((float) (-WidthTop / 2), (float) (Height / 2 - Thickness))
            };
            return shapePoints;
        }

        /// <summary>
        /// Width is built as WidthTop plus twice the offset-43 value, rounded to six decimals, so
        /// Dim4 later returns that value; for example, 60 + 2*20 = 100.
        /// </summary>
        protected override void ParseDimensions(double[] vpval)
        {
            FemDimensions = new double[4];
            Height = vpval[40 + DimOffset];
            WidthTop = vpval[42 + DimOffset];
            Width = Math.Round(vpval[42 + DimOffset] + 2 * vpval[43 + DimOffset], 6);
            Thickness = vpval[41 + DimOffset];
        }

        protected override void InitDimensionsNames()
        {
            DimensionsNames = new[]
            {
                "h",
                "wb",
                "wt",
                "t",
            };
        }

        /// <summary>
        /// The array is allocated before the setters run. Width is taken as given, so Dim4 is half
        /// of whatever Width - WidthTop turns out to be.
        /// </summary>
        public FemShapeNastranHat(ShapeParametersNastranHat parameters) : base("")
        {
            FemDimensions = new double[4];
            Height = parameters.Height;
            WidthTop = parameters.WidthTop;
            Width = parameters.Width;
            Thickness = parameters.Thickness;
        }

        /// <summary>
        /// A horizontal orientation returns the across-the-width result for Y; otherwise the two
        /// local results swap.
        /// </summary>
        public override double CalculateCentroidY()
        {
            return IsOrientationHorizontal() ? CalculateCentroidLocalY() : CalculateCentroidLocalZ();
        }

        public override double CalculateCentroidZ()
        {
            return IsOrientationHorizontal() ? CalculateCentroidLocalZ() : CalculateCentroidLocalY();
        }

        /// <summary>
        /// Splits the hat into brim-plus-corner pieces A1, legs A2 and the crown A3, measured
        /// across the width, with each side piece mirrored at Width - y. With Height 50, Width 100,
        /// WidthTop 60 and Thickness 5: A1 is 125 at 12.5, A2 is 200 at 22.5 and A3 is 300 at 50,
        /// giving 47500 / 950 = 50, the mid-width.
        /// </summary>
        private double CalculateCentroidLocalY()
        {
            double A1 = (Width - WidthTop + 2 * Thickness) / 2 * Thickness;
            double A2 = (Height - 2 * Thickness) * Thickness;
            double A3 = WidthTop * Thickness;
            double y1 = (Width - WidthTop + 2 * Thickness) / 4;
            double y2 = (Width - WidthTop + 2 * Thickness) / 2 - Thickness / 2;
            double y3 = Width / 2;
            double result = (A1 * y1 + A2 * y2 + A3 * y3 + A2 * (Width - y2) + A1 * (Width - y1)) /
                            (2 * A1 + 2 * A2 + A3);
            return result;
        }

        /// <summary>
        /// Uses the same pieces measured along the height from the brims: brims at Thickness/2,
        /// legs at mid-height, crown at Height - Thickness/2. The example above gives (625 + 10000
        /// + 14250) / 950 ≈ 26.18.
        /// </summary>
        private double CalculateCentroidLocalZ()
        {
            double A1 = (Width - WidthTop + 2 * Thickness) / 2 * Thickness;
            double A2 = (Height - 2 * Thickness) * Thickness;
            double A3 = WidthTop * Thickness;
            double y1 = Thickness / 2;
            double y2 = (Height - 2 * Thickness) / 2 + Thickness;
            double y3 = Height - Thickness / 2;
            double result = (2 * A1 * y1 + 2 * A2 * y2 + A3 * y3) / (2 * A1 + 2 * A2 + A3);
            return result;
        }

        public FemShapeNastranHat(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        /// <summary>
        /// Each shift is half the outline size plus a neutral-axis offset, minus a centroid. When
        /// the orientation is not horizontal, CalculateCentroidZ returns Width/2, so the Y shift
        /// equals NeutralAxisOffsetZ, and the example section gives a Z shift of 25 +
        /// NeutralAxisOffsetY - 26.18. The points run brim end, leg, crown, leg, brim end along the
        /// wall centrelines: the brim line sits half a Thickness in from -Height/2 and the crown
        /// line half a Thickness in from Height/2.
        /// </summary>
        public override List<PointPair> GetPointPairs()
        {
            double intelCenterY = Width / 2 + NeutralAxisOffsetZ - CalculateCentroidZ();
            double intelCenterZ = Height / 2 + NeutralAxisOffsetY - CalculateCentroidY();
            var pointTopLeft = new Point3D(-Width / 2 + intelCenterY, -Height / 2 + Thickness / 2 + intelCenterZ, 0);
            var pointCenterTopLeft = new Point3D(-WidthTop / 2 + Thickness / 2 + intelCenterY, -Height / 2 + Thickness / 2 + intelCenterZ, 0);
            var pointCenterBottumLeft = new Point3D(-WidthTop / 2 + Thickness / 2 + intelCenterY, Height / 2 - Thickness / 2 + intelCenterZ, 0);
            var pointCenterBottum =
                new Point3D(WidthTop / 2 - Thickness / 2 + intelCenterY, Height / 2 - Thickness / 2 + intelCenterZ, 0);
            var pointCenterTopRight = new Point3D(WidthTop / 2 - Thickness / 2 + intelCenterY, -Height / 2 + Thickness / 2 + intelCenterZ, 0);
            var pointTopRight = new Point3D(Width / 2 + intelCenterY, -Height / 2 + Thickness / 2 + intelCenterZ, 0);

            var points = new List<PointPair>
            {
                new PointPair(pointTopLeft, pointCenterTopLeft),
                new PointPair(pointCenterTopLeft, pointCenterBottumLeft),
                new PointPair(pointCenterBottumLeft, pointCenterBottum),
                new PointPair(pointCenterBottum, pointCenterTopRight),
                new PointPair(pointCenterTopRight, pointTopRight)
            };
            return points;
        }

        public override List<double> GetThicknessesForEachPart()
        {
            // One value per segment of GetPointPairs, since the wall has a single thickness.
            return new List<double>() {Thickness, Thickness, Thickness, Thickness, Thickness};
        }

        /// <summary>
        /// Dim5 and Dim6 are inherited, since this class overrides only Dim1 to Dim4.
        /// </summary>
        public double[] GetDimensions()
        {
            return new[] {Dim1, Dim2, Dim3, Dim4, Dim5, Dim6};
        }

        /// <summary>
        /// Counts two brims of Dim4 by Thickness, two full-height legs, and the crown between the
        /// legs. The example section gives 200 + 500 + 250 = 950, the same total as the centroid
        /// pieces.
        /// </summary>
        public double GetArea()
        {
            return Dim2 * Dim4 * 2 + Dim2 * 2 * Dim1 + Dim2 * (Dim3 - Dim2 * 2);
        }
    }

    /// <summary>
    /// Plain holder for the parameter constructor; Width is the overall width including both brims.
    /// </summary>
    public struct ShapeParametersNastranHat
    {
        public double Height { get; set; }
        public double WidthTop { get; set; }
        public double Width { get; set; }
        public double Thickness { get; set; }
    }
}
