using System;
using Entity.Properties;
using ModelInterface.Shape;
using ModelInterface;
using System.Drawing;
using System.Collections.Generic;

namespace Entity.Shapes
{
    /// <summary>
    /// ThicknessTop and ThicknessBottom are the flange thicknesses and Thickness is the web. The
    /// constructor taking this struct maps each field to the matching property.
    /// </summary>
    public struct ShapeParametersNastranI
    {
        public double Height { get; set; }
        public double WidthTop { get; set; }
        public double WidthBottom { get; set; }
        public double ThicknessTop { get; set; }
        public double Thickness { get; set; }
        public double ThicknessBottom { get; set; }
    }

    public class FemShapeNastranI : FemShapeIBase, IShapeNastran, IFemapDimensions, IShapeAreaCalculated
    {
        /// <summary>
        /// Dim1 to Dim6 give height, bottom width, top width, web, bottom flange thickness and top
        /// flange thickness.
        /// </summary>
        public double Dim1 => Height;
        public double Dim2 => BottomFlangeWidth;
        public double Dim3 => TopFlangeWidth;

        public double Dim4 => Thickness;
        public double Dim5 => BottomFlangeThickness;
        public double Dim6 => TopFlangeThickness;

        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.Ibeam;
        public override Bitmap GetPicture => Resources.BeamI;
        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;
        /// <summary>
        /// FemDimensions slots hold 0 height, 1 top width, 2 bottom width, 3 top flange thickness,
        /// 4 web and 5 bottom flange thickness. This matches the name list h, wt, wb, tf2, tw, tf1.
        /// </summary>
        public override double Height
        {
            get { return FemDimensions[0]; }
            protected set { FemDimensions[0] = value; }
        }

        /// <summary>
        /// The wider flange sets the overall width, which is used for the drawing extents and the
        /// point offsets.
        /// </summary>
        public override double Width => Math.Max(BottomFlangeWidth, TopFlangeWidth);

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

        public override ShapeType Type => ShapeType.NastranISection;

        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints,
            bool showPointNumbers, Font font)
        {
            // In the picture the top flange lies at −WebHeight/2 and the bottom flange at
            // +WebHeight/2.
            var polygon = GetShapePoints(WebHeight, TopFlangeWidth, BottomFlangeWidth, WebThickness,
                BottomFlangeThickness, TopFlangeThickness);

            // Six annotations: each flange width on its outer edge, the total height at the wider
            // flange's right edge, the web thickness just inside a flange, and each flange
            // thickness on its left edge.
            var dimensions = new List<DimensionsHolder>
            {
                new DimensionsHolder(TopFlangeWidth, DimensionsDrawer.TypeOfLine.HorizontalValueAtTop,
                    new PointF((float) (TopFlangeWidth/2), (float) (-WebHeight/2)),
                    new PointF((float) (-TopFlangeWidth/2), (float) (-WebHeight/2))),
                new DimensionsHolder(Height, DimensionsDrawer.TypeOfLine.VerticalArrow,
                    new PointF((float) Math.Max(BottomFlangeWidth/2, TopFlangeWidth/2), (float) (-Height/2)),
                    new PointF((float) Math.Max(BottomFlangeWidth/2, TopFlangeWidth/2), (float) (Height/2))),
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
                    new PointF((float) (-TopFlangeWidth/2), (float) (-WebHeight/2 + TopFlangeThickness)))
            };

            var pd = new PolygonDrawer();
            return pd.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dimensions, font, new []{polygon});
        }

        private static List<PointF> GetShapePoints(double webHeight, double topFlangeWidth, double bottomFlangeWidth,
            double webThickness, double bottomFlangeThickness, double topFlangeThickness)
        {
            // Twelve vertices traced around the outline. The trace starts at the left web face on
            // the bottom flange, goes round the bottom flange, up the right web face, round the
            // top flange and back down to the left web face.
            var points = new List<PointF>
            {
                new PointF((float) (-webThickness/2), (float) (webHeight/2 - bottomFlangeThickness)),
                new PointF((float) (-bottomFlangeWidth/2), (float) (webHeight/2 - bottomFlangeThickness)),
                new PointF((float) (-bottomFlangeWidth/2), (float) (webHeight/2)),
                new PointF((float) (bottomFlangeWidth/2), (float) (webHeight/2)),
                new PointF((float) (bottomFlangeWidth/2), (float) (webHeight/2 - bottomFlangeThickness)),
                new PointF((float) (webThickness/2), (float) (webHeight/2 - bottomFlangeThickness)),
                new PointF((float) (webThickness/2), (float) (-webHeight/2 + topFlangeThickness)),
                new PointF((float) (topFlangeWidth/2), (float) (-webHeight/2 + topFlangeThickness)),
                new PointF((float) (topFlangeWidth/2), (float) (-webHeight/2)),
                new PointF((float) (-topFlangeWidth/2), (float) (-webHeight/2)),
                new PointF((float) (-topFlangeWidth/2), (float) (-webHeight/2 + topFlangeThickness)),
                new PointF((float) (-webThickness/2), (float) (-webHeight/2 + topFlangeThickness))
            };

            return points;
        }

        public override List<PointPair> GetPointPairs()
        {
            // Starting from half of each extent moves the centred coordinates below to a
            // corner-based origin. The neutral-axis offset less the centroid is then added, with X
            // paired to Y when horizontal and to Z otherwise.
            double offsetX = Width / 2;
            double offsetY = Height / 2;

            if (IsOrientationHorizontal())
            {
                offsetX += NeutralAxisOffsetY - CalculateCentroidY();
                offsetY += NeutralAxisOffsetZ - CalculateCentroidZ();
            }
            else
            {
                offsetX += NeutralAxisOffsetZ - CalculateCentroidZ();
                offsetY += NeutralAxisOffsetY - CalculateCentroidY();
            }

            // The points lie on the flange mid-thickness lines and the web centre line. For
            // example, width 100 and height 200, with offsets equal to the centroid, give offsetX
            // 50 and offsetY 100. That puts point2 at (50, 200 − tf2/2) and point4 at (50, tf1/2).
            var point1 = new Point3D(-TopFlangeWidth / 2 + offsetX, Height / 2 - TopFlangeThickness / 2 + offsetY, 0);
            var point2 = new Point3D(0 + offsetX, Height / 2 - TopFlangeThickness / 2 + offsetY, 0);
            var point3 = new Point3D(TopFlangeWidth / 2 + offsetX, Height / 2 - TopFlangeThickness / 2 + offsetY, 0);
            var point4 = new Point3D(0 + offsetX, - Height / 2 + BottomFlangeThickness / 2 + offsetY, 0);
            var point5 = new Point3D(-BottomFlangeWidth / 2 + offsetX, -Height / 2 + BottomFlangeThickness / 2 + offsetY, 0);
            var point6 = new Point3D(BottomFlangeWidth / 2 + offsetX, -Height / 2 + BottomFlangeThickness / 2 + offsetY, 0);
         
            // Five segments: two top flange halves meeting at the web, the web itself, and two
            // bottom flange halves. The thickness list below must keep this same order.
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

        public override List<double> GetThicknessesForEachPart()
        {
            // One thickness per pair above: the top flange twice, the web, then the bottom flange
            // twice.
            return new List<double> {TopFlangeThickness, TopFlangeThickness, Thickness, BottomFlangeThickness, BottomFlangeThickness};
        }

        protected override void ParseDimensions(double[] vpval)
        {
            // Allocated before the setters, because they write straight into its six slots.
            FemDimensions = new double[6];
            // Offsets 40 to 45 are read in the same order Dim1 to Dim6 report them; only the
            // FemDimensions slots use a different order.
            Height = vpval[40 + DimOffset];
            TopFlangeWidth =  vpval[42 + DimOffset];
            BottomFlangeWidth = vpval[41 + DimOffset];
            TopFlangeThickness =  vpval[45 + DimOffset];
            Thickness =  vpval[43 + DimOffset];
            BottomFlangeThickness =  vpval[44 + DimOffset];
        }

        protected override void InitDimensionsNames()
        {
            DimensionsNames = new []{"h", "wt", "wb", "tf2", "tw", "tf1"};
        }

        
        public FemShapeNastranI(double[] vpval, bool endA):base(vpval, endA)
        {}

        /// <summary>
        /// The argument order puts the web thickness before the two flange thicknesses, unlike the
        /// parameter struct.
        /// </summary>
        public FemShapeNastranI(double height, double widthTop, double widthBottom, double thicknessWeb, double thicknessTop, double thicknessBottom) : base("")
        {
            FemDimensions = new double[6];
            Height = height;
            TopFlangeWidth = widthTop;
            BottomFlangeWidth = widthBottom;
            TopFlangeThickness = thicknessTop;
            Thickness = thicknessWeb;
            BottomFlangeThickness = thicknessBottom;
        }

        public FemShapeNastranI(ShapeParametersNastranI parameters) : base("")
        {
            FemDimensions = new double[6];
            Height = parameters.Height;
            TopFlangeWidth = parameters.WidthTop;
            BottomFlangeWidth = parameters.WidthBottom;
            TopFlangeThickness = parameters.ThicknessTop;
            Thickness = parameters.Thickness;
            BottomFlangeThickness = parameters.ThicknessBottom;
        }

        /// <summary>
        /// Fixed at false for this section, whatever the orientation.
        /// </summary>
        public override bool IsZAxisAlongWeb() => false;

        public double[] GetDimensions()
        {
            return new []{Dim1, Dim2, Dim3, Dim4,Dim5,Dim6};
        }
        public double GetArea()
        {
            // Area of the web between the flanges plus the two flange rectangles. H 200, tf2 10,
            // tf1 12, tw 6, wt 100 and wb 120 give 178·6 + 12·120 + 10·100 = 3508.
            return (Height - TopFlangeThickness - BottomFlangeThickness) * 
                WebThickness + BottomFlangeThickness * BottomFlangeWidth + TopFlangeThickness * TopFlangeWidth;
        }
    }
}
