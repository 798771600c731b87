using System;
using System.Collections.Generic;
using System.Drawing;

using Entity.Properties;
using ModelInterface;
using ModelInterface.Shape;

namespace Entity.Shapes
{
    /// <summary>
    /// Width fills both flange widths, and ThicknessFlange fills both flange thicknesses.
    /// </summary>
    public struct ShapeParametersNastranI1
    {
        public double Height { get; set; }
        public double Width { get; set; }
        public double ThicknessWeb { get; set; }
        public double ThicknessFlange { get; set; }
    }

    public class FemShapeNastranI1 : FemShapeIBase, IShapeNastran, IFemapDimensions, IShapeAreaCalculated
    {
        /// <summary>
        /// Width less web gives the value read at offset 40, and height less both flange
        /// thicknesses gives the clear web depth read at offset 42. Dim5 and Dim6 are fixed at
        /// zero.
        /// </summary>
        public double Dim1 => Width -Thickness;
        public double Dim2 => Thickness;
        public double Dim3 => Height - 2*TopFlangeThickness;
        public double Dim4 => Height;
        public double Dim5 => 0;
        public double Dim6 => 0;

        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.Ibeam;
        public override Bitmap GetPicture => Resources.BeamI;
        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;
        public override double Height
        {
            get { return FemDimensions[0]; }
            protected set { FemDimensions[0] = value; }
        }

        /// <summary>
        /// Both flanges share one width, so the bottom one serves as the overall width.
        /// </summary>
        public override double Width => BottomFlangeWidth;

        public override double TopFlangeWidth
        {
            get { return FemDimensions[1]; }
            protected set { FemDimensions[1] = value; }
        }

        public override double BottomFlangeWidth
        {
            get { return FemDimensions[2]; }
            protected set { FemDimensions[2] = value; }
        }

        public override double TopFlangeThickness
        {
            get { return FemDimensions[3]; }
            protected set { FemDimensions[3] = value; }
        }

        public override double BottomFlangeThickness
        {
            get { return FemDimensions[5]; }
            protected set { FemDimensions[5] = value; }
        }

        public override double WebThickness
        {
            get { return FemDimensions[4]; }
            protected set { FemDimensions[4] = value; }
        }

        public override ShapeType Type => ShapeType.NastranI1Section;

        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints,
            bool showPointNumbers, Font font)
        {
            // Only the bottom flange thickness is passed. Every assignment in this class gives
            // both flanges the same thickness, so that one value sizes both.
            var polygon = GetShapePoints(WebHeight, TopFlangeWidth, BottomFlangeWidth, WebThickness,
                BottomFlangeThickness);

            var dimensions = new List<DimensionsHolder>
            {
                new DimensionsHolder(TopFlangeWidth, DimensionsDrawer.TypeOfLine.HorizontalValueAtTop,
                    new PointF((float) (TopFlangeWidth/2), (float) (-WebHeight/2)),
                    new PointF((float) (-TopFlangeWidth/2), (float) (-WebHeight/2))),
                new DimensionsHolder(Height, DimensionsDrawer.TypeOfLine.VerticalArrow,
                    new PointF((float) (BottomFlangeWidth/2), (float) (-Height/2)),
                    new PointF((float) (BottomFlangeWidth/2), (float) (Height/2))),
                new DimensionsHolder(BottomFlangeWidth, DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom,
                    new PointF((float) (BottomFlangeWidth/2), (float) (WebHeight/2)),
                    new PointF((float) (-BottomFlangeWidth/2), (float) (WebHeight/2))),
                new DimensionsHolder(WebThickness, DimensionsDrawer.TypeOfLine.HorizontalInside,
                    new PointF((float) (WebThickness/2), (float) (-WebHeight/2 + BottomFlangeThickness)),
                    new PointF((float) (-WebThickness/2), (float) (-WebHeight/2 + BottomFlangeThickness))),
                new DimensionsHolder(BottomFlangeThickness, DimensionsDrawer.TypeOfLine.VerticalInside,
                    new PointF((float) (-BottomFlangeWidth/2), (float) (WebHeight/2 - BottomFlangeThickness)),
                    new PointF((float) (-BottomFlangeWidth/2), (float) (WebHeight/2))),
                new DimensionsHolder(TopFlangeThickness, DimensionsDrawer.TypeOfLine.VerticalInside,
                    new PointF((float) (-TopFlangeWidth/2), (float) (-WebHeight/2)),
                    new PointF((float) (-TopFlangeWidth/2), (float) (-WebHeight/2 + BottomFlangeThickness)))
            };

            var pd = new PolygonDrawer();

            return pd.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dimensions, font, new[] { polygon });
        }

        private static List<PointF> GetShapePoints(double webHeight, double topFlangeWidth, double bottomFlangeWidth,
            double webThickness, double bottomFlangeThickness)
        {
            // Twelve vertices traced around the outline, starting from the left web face at the
            // bottom flange; both flanges use bottomFlangeThickness.
            var points = new List<PointF>
            {
                new PointF((float) (-webThickness/2), (float) (webHeight/2 - bottomFlangeThickness)),
                new PointF((float) (-bottomFlangeWidth/2), (float) (webHeight/2 - bottomFlangeThickness)),
                new PointF((float) (-bottomFlangeWidth/2), (float) (webHeight/2)),
                new PointF((float) (bottomFlangeWidth/2), (float) (webHeight/2)),
                new PointF((float) (bottomFlangeWidth/2), (float) (webHeight/2 - bottomFlangeThickness)),
                new PointF((float) (webThickness/2), (float) (webHeight/2 - bottomFlangeThickness)),
                new PointF((float) (webThickness/2), (float) (-webHeight/2 + bottomFlangeThickness)),
                new PointF((float) (topFlangeWidth/2), (float) (-webHeight/2 + bottomFlangeThickness)),
                new PointF((float) (topFlangeWidth/2), (float) (-webHeight/2)),
                new PointF((float) (-topFlangeWidth/2), (float) (-webHeight/2)),
                new PointF((float) (-topFlangeWidth/2), (float) (-webHeight/2 + bottomFlangeThickness)),
                new PointF((float) (-webThickness/2), (float) (-webHeight/2 + bottomFlangeThickness))
            };

            return points;
        }

        protected override void ParseDimensions(double[] vpval)
        {
            // Allocated first because the setters below write directly into its slots.
            FemDimensions = new double[6];
            // Offset 43 is the overall height, 40 plus 41 the flange width, 41 the web, and half
            // of (43 − 42) each flange thickness. Inputs 90, 10, 180 and 200 give width 100, web
            // 10, flange thickness 10 and height 200, and Dim1 to Dim4 then return 90, 10, 180 and
            // 200.
            Height = vpval[43 + DimOffset];
            // Rounding to six decimals drops the floating-point noise left by the sum and by the
            // halving below.
            TopFlangeWidth = Math.Round(vpval[40 + DimOffset] + vpval[41 + DimOffset], 6);
            BottomFlangeWidth = Math.Round(vpval[40 + DimOffset] + vpval[41 + DimOffset], 6);
            TopFlangeThickness = Math.Round((vpval[43 + DimOffset] - vpval[42 + DimOffset]) / 2.0, 6);
            Thickness = vpval[41 + DimOffset];
            BottomFlangeThickness = Math.Round((vpval[43 + DimOffset] - vpval[42 + DimOffset]) / 2.0, 6);
        }

        protected override void InitDimensionsNames()
        {
            DimensionsNames = new[] { "h", "wt", "wb", "tf2", "tw", "tf1" };
        }
        
        public FemShapeNastranI1(double[] vpval, bool endA):base(vpval, endA)
        {}

        /// <summary>
        /// One width and one flange thickness set both the top and bottom values.
        /// </summary>
        public FemShapeNastranI1(double height, double width, double thicknessWeb, double thicknessFlange) : base("")
        {
            FemDimensions = new double[6];
            Height = height;
            TopFlangeWidth = width;
            BottomFlangeWidth = width;
            TopFlangeThickness = thicknessFlange;
            Thickness = thicknessWeb;
            BottomFlangeThickness = thicknessFlange;
        }

        public FemShapeNastranI1(ShapeParametersNastranI1 parameters) : base("")
        {
            FemDimensions = new double[6];
            Height = parameters.Height;
            TopFlangeWidth = parameters.Width;
            BottomFlangeWidth = parameters.Width;
            TopFlangeThickness = parameters.ThicknessFlange;
            Thickness = parameters.ThicknessWeb;
            BottomFlangeThickness = parameters.ThicknessFlange;
        }

        public override List<PointPair> GetPointPairs()
        {
            // Points sit on the flange mid-thickness lines and the web centre line, centred on the
            // origin with no neutral-axis shift. Height 200 and flange thickness 10 put point2 at
            // (0, 95) and point4 at (0, −95).
            var point1 = new Point3D(-TopFlangeWidth / 2, Height / 2 - TopFlangeThickness / 2, 0);
            var point2 = new Point3D(0, Height / 2 - TopFlangeThickness / 2, 0);
            var point3 = new Point3D(TopFlangeWidth / 2, Height / 2 - TopFlangeThickness / 2, 0);
            var point4 = new Point3D(0, -Height / 2 + BottomFlangeThickness / 2, 0);
            var point5 = new Point3D(-Width / 2, -Height / 2 + BottomFlangeThickness / 2, 0);
            var point6 = new Point3D(Width / 2, -Height / 2 + BottomFlangeThickness / 2, 0);
         
            // Five segments: two top flange halves, the web and two bottom flange halves, in the
            // same order as the thickness list.
            var pairs = new List<PointPair>
            {
                new PointPair(point1, point2),
                new PointPair(point2, point3),
                new PointPair(point2, point4),
                new PointPair(point4, point5),
                new PointPair(point4, point6)
            };

            return pairs;
        }

        public override bool IsZAxisAlongWeb() => false;

        public override List<double> GetThicknessesForEachPart()
        {
            // One thickness per segment, in the order GetPointPairs returns them.
            return new List<double> {TopFlangeThickness, TopFlangeThickness, Thickness, BottomFlangeThickness, BottomFlangeThickness};
        }

        public double[] GetDimensions()
        {
            return new []{Dim1, Dim2, Dim3, Dim4,Dim5,Dim6};
        }
        public double GetArea()
        {
            // Area of the web between the flanges plus both flange rectangles. Height 200, flanges
            // 100 × 10 and web 10 give 180·10 + 1000 + 1000 = 3800.
            return (Height - TopFlangeThickness - BottomFlangeThickness) * 
                WebThickness + BottomFlangeThickness * BottomFlangeWidth + TopFlangeThickness * TopFlangeWidth;
        }
    }
}
