/*
 * Models a hat section whose brims rest on a flat plate: the hat wall has Thickness, and the plate
 * has ThicknessBottom and spans the full Width beneath the brims. The five values sit in
 * FemDimensions, filled from a raw value array or from a ShapeParametersNastranHat1. The picture
 * is drawn from two polygons, hat and plate. GetPointPairs shifts five centreline segments by the
 * centroid and neutral-axis offsets and treats the brim and the plate under it as one layer.
 * GetArea and the height-wise centroid split the material differently but reach the same total.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ModelInterface;
using ModelInterface.Shape;

namespace Entity.Shapes
{
    public class FemShapeNastranHat1 : FemShapeNastranBase, IShapeThickness, IFemapDimensions, IShapeAreaCalculated
    {
        public override DaltedorShapeType DaltedorSectionType
        {
            get { return DaltedorShapeType.Hat; }
        }

        /// <summary>
        /// Here Dim1 is the overall width and Dim2 the height, while Dim4 is the wall thickness and
        /// Dim5 the plate thickness.
        /// </summary>
        public override double Dim1
        {
            get { return Width; }
        }

        public override double Dim2
        {
            get { return Height; }
        }

        public override double Dim3
        {
            get { return WidthTop; }
        }

        public override double Dim4
        {
            get { return Thickness; }
        }

        public override double Dim5
        {
            get { return ThicknessBottom; }
        }


        public override Bitmap GetPicture
        {
            get { return Properties.Resources.NastranHat1; }
        }

        public override SectionStiffenedType StiffenedType
        {
            get { return SectionStiffenedType.Combined; }
        }

        /// <summary>
        /// Slots are Height 0, Width 1, WidthTop 2, ThicknessBottom 3 and Thickness 4. Thickness
        /// uses the last slot, so the array needs five elements.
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
            get => FemDimensions[4];
            private set => FemDimensions[4] = value;
        }

        public double ThicknessBottom
        {
            get => FemDimensions[3];
            private set => FemDimensions[3] = value;
        }


        public override ShapeType Type
        {
            get { return ShapeType.NastranHat1Section; }
        }

        /// <summary>
        /// Both polygons go to the drawer in one array. The labels mark the crown width, overall
        /// Width, Height, a thickness at the crown corner and one at the left end of the plate.
        /// </summary>
        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints,
            bool showPointNumbers, Font font)
        {
            List<PointF> shapePoints1 = GetShapePoints1();
            List<PointF> shapePoints2 = GetShapePoints2();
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
                    new PointF((float) (WidthTop / 2 - Thickness), (float) (-Height / 2))),
                new DimensionsHolder(Thickness, DimensionsDrawer.TypeOfLine.VerticalInside,
                    new PointF((float) (-Width / 2), (float) (Height / 2 - ThicknessBottom)),
                    new PointF((float) (-Width / 2), (float) (Height / 2)))
            };
            PolygonDrawer drw = new PolygonDrawer();
            return drw.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dimentionsToDraw, font,
                new List<PointF>[] {shapePoints1, shapePoints2});
        }

        /// <summary>
        /// Same outline as a plain hat, except that the legs stop at Height/2 - ThicknessBottom and
        /// the brims lie between that line and one Thickness above it, which leaves room for the
        /// plate.
        /// </summary>
        private List<PointF> GetShapePoints1()
        {
            List<PointF> shapePoints = new List<PointF>()
            {
                new PointF((float) (-WidthTop / 2), (float) (-Height / 2)),
                new PointF((float) (WidthTop / 2), (float) (-Height / 2)),
                new PointF((float) (WidthTop / 2), (float) (Height / 2 - ThicknessBottom - Thickness)),
                new PointF((float) (Width / 2), (float) (Height / 2 - ThicknessBottom - Thickness)),
                new PointF((float) (Width / 2), (float) (Height / 2 - ThicknessBottom)),
                new PointF((float) (WidthTop / 2 - Thickness), (float) (Height / 2 - ThicknessBottom)),
                new PointF((float) (WidthTop / 2 - Thickness), (float) (-Height / 2 + Thickness)),
                new PointF((float) (-WidthTop / 2 + Thickness), (float) (-Height / 2 + Thickness)),
                new PointF((float) (-WidthTop / 2 + Thickness), (float) (Height / 2 - ThicknessBottom)),
                new PointF((float) (-Width / 2), (float) (Height / 2 - ThicknessBottom)),
                new PointF((float) (-Width / 2), (float) (Height / 2 - ThicknessBottom - Thickness)),
                new PointF((float) (-WidthTop / 2), (float) (Height / 2 - ThicknessBottom - Thickness))
            };
            return shapePoints;
        }

        /// <summary>
        /// Plate rectangle spanning the full Width, from Height/2 - ThicknessBottom to Height/2.
        /// </summary>
        private List<PointF> GetShapePoints2()
        {
            List<PointF> shapePoints = new List<PointF>()
            {
                new PointF((float) (-Width / 2), (float) (Height / 2 - ThicknessBottom)),
                new PointF((float) (Width / 2), (float) (Height / 2 - ThicknessBottom)),
                new PointF((float) (Width / 2), (float) (Height / 2)),
                new PointF((float) (-Width / 2), (float) (Height / 2))
            };
            return shapePoints;
        }

        /// <summary>
        /// The array is replaced first because the setters write into it. Every value is read
        /// directly with no sums; Width is the offset-40 value.
        /// </summary>
        protected override void ParseDimensions(double[] vpval)
        {
            FemDimensions = new double[5];
            Height = vpval[41 + DimOffset];
            WidthTop = vpval[42 + DimOffset];
            Width = vpval[40 + DimOffset];
            ThicknessBottom = vpval[44 + DimOffset];
            Thickness = vpval[43 + DimOffset];
        }

        protected override void InitDimensionsNames()
        {
            // Seven labels: the first two come from shared string resources, followed by five
            // short symbols.
            DimensionsNames = new[]
            {
                SharedResources.Properties.Resources.Wind_Height,
                SharedResources.Properties.Resources.Report_Width,
                "h",
                "wt",
                "wb",
                "t2",
                "t1",
            };
        }

        public FemShapeNastranHat1(ShapeParametersNastranHat1 parameters) : base("")
        {
            // Five slots, because Thickness writes index 4.
            FemDimensions = new double[5];
            Height = parameters.Height;
            WidthTop = parameters.WidthTop;
            Width = parameters.Width;
            ThicknessBottom = parameters.ThicknessBottom;
            Thickness = parameters.Thickness;
        }

        public override double CalculateCentroidY()
        {
            return IsOrientationHorizontal() ? CalculateCentroidLocalY() : CalculateCentroidLocalZ();
        }

        public override double CalculateCentroidZ()
        {
            return IsOrientationHorizontal() ? CalculateCentroidLocalZ() : CalculateCentroidLocalY();
        }

        /// <summary>
        /// Hat and plate are both mirror-symmetric about the mid-width, so no weighting is needed.
        /// </summary>
        private double CalculateCentroidLocalY()
        {
            return Width / 2; // symetric
        }

        /// <summary>
        /// Takes a weighted average along the height from the plate's outer face. The plate sits at
        /// ThicknessBottom/2, the brims one half Thickness above it, the legs midway between plate
        /// and crown, and the crown at Height - Thickness/2. With Height 60, Width 100, WidthTop
        /// 60, Thickness 4 and ThicknessBottom 6: areas 2*96, 2*184, 240 and 600 at 8, 33, 58 and 3
        /// give 29400 / 1400 = 21.
        /// </summary>
        private double CalculateCentroidLocalZ()
        {
            double A1 = (Width - WidthTop + 2 * Thickness) / 2 * Thickness;
            double A2 = (Height - 2 * Thickness - ThicknessBottom) * Thickness;
            double A3 = WidthTop * Thickness;
            double Abot = Width * ThicknessBottom;
            double y1 = Thickness / 2 + ThicknessBottom;
            double y2 = (Height - 2 * Thickness - ThicknessBottom) / 2 + Thickness + ThicknessBottom;
            double y3 = Height - Thickness / 2;
            double yBot = ThicknessBottom / 2;
            double result = (2 * A1 * y1 + 2 * A2 * y2 + A3 * y3 + Abot * yBot) /
                            (2 * A1 + 2 * A2 + A3 + Abot);
            return result;
        }

        public FemShapeNastranHat1(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        /// <summary>
        /// Uses the same centre shift as the plain hat. The end segments lie at the mid-thickness
        /// of brim and plate taken together, -Height/2 + (Thickness + ThicknessBottom)/2; the legs
        /// sit half a Thickness inside ±WidthTop/2, and the crown half a Thickness in from
        /// Height/2. The order is end, leg, crown, leg, end, matching GetThicknessesForEachPart.
        /// </summary>
        public override List<PointPair> GetPointPairs()
        {
            double intelCenterY = Width / 2 + NeutralAxisOffsetZ - CalculateCentroidZ();
            double intelCenterZ = Height / 2 + NeutralAxisOffsetY - CalculateCentroidY();
            var pointTopLeft = new Point3D(-Width / 2 + intelCenterY,
                -Height / 2 + (Thickness + ThicknessBottom) / 2 + intelCenterZ, 0);
            var pointCenterTopLeft = new Point3D(-WidthTop / 2 + Thickness / 2 + intelCenterY,
                -Height / 2 + (Thickness + ThicknessBottom) / 2 + intelCenterZ, 0);
            var pointCenterBottumLeft = new Point3D(-WidthTop / 2 + Thickness / 2 + intelCenterY,
                Height / 2 - Thickness / 2 + intelCenterZ, 0);
            var pointCenterBottum =
                new Point3D(WidthTop / 2 - Thickness / 2 + intelCenterY, Height / 2 - Thickness / 2 + intelCenterZ, 0);
            var pointCenterTopRight = new Point3D(WidthTop / 2 - Thickness / 2 + intelCenterY,
                -Height / 2 + (Thickness + ThicknessBottom) / 2 + intelCenterZ, 0);
            var pointTopRight = new Point3D(Width / 2 + intelCenterY,
                -Height / 2 + (Thickness + ThicknessBottom) / 2 + intelCenterZ, 0);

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
            // The merged end segments carry the sum of the two thicknesses so they hold both the
            // brim and the plate material. For example, t2 4 and t1 6 give 10.
            return new List<double>()
                {Thickness + ThicknessBottom, Thickness, Thickness, Thickness, Thickness + ThicknessBottom};
        }

        /// <summary>
        /// Only Dim6 is inherited here; Dim1 to Dim5 are overridden above.
        /// </summary>
        public double[] GetDimensions()
        {
            return new[] {Dim1, Dim2, Dim3, Dim4, Dim5, Dim6};
        }

        /// <summary>
        /// Counts the plate Dim1*Dim5, the crown Dim4*Dim3, two legs between crown and plate, and
        /// both brims as (Dim1 - Dim3)*Dim4. With the centroid example this is 600 + 240 + 400 +
        /// 160 = 1400, matching that denominator.
        /// </summary>
        public double GetArea()
        {
            return Dim1 * Dim5 + Dim4 * Dim3 + (Dim2 - Dim4 - Dim5) * Dim4 * 2 + (Dim1 - Dim3) * Dim4;
        }
    }

    /// <summary>
    /// Plain holder for the parameter constructor; Thickness is the hat wall and ThicknessBottom is
    /// the plate.
    /// </summary>
    public struct ShapeParametersNastranHat1
    {
        public double Height { get; set; }
        public double WidthTop { get; set; }
        public double Width { get; set; }
        public double ThicknessBottom { get; set; }
        public double Thickness { get; set; }
    }
}
