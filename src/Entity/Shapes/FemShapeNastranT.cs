/*
 * Models an upright T section: a bar ThicknessWeb thick across one end of Width, plus a stem
 * ThicknessFlange thick running the rest of Height. The four sizes live in FemDimensions, filled
 * from the raw value array or from explicit sizes. The derived properties, the drawn outline, the
 * midline segments and the area all read those slots. The beam-style aliases cross the slot names:
 * TopFlangeThickness resolves to ThicknessWeb and WebThickness to ThicknessFlange. Drawing, point
 * pairs and area all use the sizes in that crossed sense.
 */
using CommonInterfaces;
using Entity.Properties;
using ModelInterface;
using ModelInterface.Shape;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Entity.Shapes
{
    public class FemShapeNastranT: FemShapeTBase, IShapeNastran, IFemapDimensions, IShapeAreaCalculated
    {
        public double Dim1 => Width;
        public double Dim2 => Height;
        public double Dim3 => ThicknessWeb;
        public double Dim4 => ThicknessFlange;
        public double Dim5 => 0;
        public double Dim6 => 0;
        public override Bitmap GetPicture => Properties.Resources.StandardT;
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.Tbeam;
        /// <summary>
        /// The aliases go through Dim: WebThickness is slot 3 (ThicknessFlange), TopFlangeThickness
        /// is slot 2 (ThicknessWeb), and WebHeight is the full Height. Bottom-flange values are
        /// zero because there is one bar.
        /// </summary>
        public double WebThickness => Dim4;
        public double WebHeight => Dim2;
        public double TopFlangeThickness => Dim3;
        public double BottomFlangeThickness => 0;
        public double TopFlangeWidth => Dim1;
        public double BottomFlangeWidth => 0;
        /// <summary>
        /// Stem length below the bar is Height minus ThicknessWeb; WebArea instead spans the full
        /// Height, so it includes the part that overlaps the bar.
        /// </summary>
        public double WebHeightNoFlanges => WebHeight - TopFlangeThickness - BottomFlangeThickness;
        public double WebArea => WebHeight * WebThickness;
        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Stiffened;



        public override double Height { get => FemDimensions[0]; protected set => FemDimensions[0] = value; }
        public override double Width { get => FemDimensions[1]; protected set => FemDimensions[1] = value; }
        public override double ThicknessWeb { get => FemDimensions[2]; protected set { FemDimensions[2] = value; } }
        public override double ThicknessFlange { get => FemDimensions[3]; protected set { FemDimensions[3] = value; } }
        public override bool IsZAxisAlongWeb()
        {
            return false;
        }

        /// <summary>
        /// Gives the same value as GetArea, stem below the bar plus the bar: H 10, W 8,
        /// ThicknessWeb 2, ThicknessFlange 1 gives 8*1 + 8*2 = 24.
        /// </summary>
        public double AreaSymmetric => (Height - ThicknessWeb) *  WebThickness + Width * TopFlangeThickness;

        public override ShapeType Type => ShapeType.NastranTSection;
        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
        {
            // Passes WebThickness (ThicknessFlange) as the stem thickness and ThicknessWeb as the
            // bar thickness.
            List<PointF> shapePoints = GetShapePoints( Height, Width, WebThickness, ThicknessWeb);
            List<DimensionsHolder> dimHolders = new List<DimensionsHolder>()
            {
                 new DimensionsHolder(TopFlangeWidth, DimensionsDrawer.TypeOfLine.HorizontalValueAtTop, new PointF((float)(TopFlangeWidth / 2), (float)-(WebHeight / 2)), new PointF((float)-(TopFlangeWidth / 2), (float)-(WebHeight / 2))),
                new DimensionsHolder(WebHeight, DimensionsDrawer.TypeOfLine.VerticalArrow,new PointF((float)(TopFlangeWidth / 2), (float)-(WebHeight / 2)), new PointF((float)(TopFlangeWidth / 2), (float)(WebHeight / 2))),
                new DimensionsHolder(ThicknessFlange, DimensionsDrawer.TypeOfLine.HorizontalInside, new PointF((float)(WebThickness / 2), (float)-(WebHeight / 2 - ThicknessWeb)), new PointF((float)-(WebThickness / 2), (float)-(WebHeight / 2 - ThicknessWeb))),
                new DimensionsHolder(TopFlangeThickness, DimensionsDrawer.TypeOfLine.VerticalInside, new PointF((float)-(TopFlangeWidth / 2) , (float)-(WebHeight /2)), new PointF((float)-(TopFlangeWidth / 2), (float)(-WebHeight /2 + TopFlangeThickness)))
            };
            PolygonDrawer shapeDrawer = new PolygonDrawer();
            return shapeDrawer.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dimHolders, font, shapePoints);
        }


        /// <summary>
        /// Eight vertices centred on the origin: the stem runs from y = webHeight/2 down to the
        /// bar, and the bar spans x = ±flangeHeight/2 at the -y end. With 10, 8, 1, 2 the points
        /// are (-0.5,5), (-0.5,-3), (-4,-3), (-4,-5), (4,-5), (4,-3), (0.5,-3), (0.5,5).
        /// </summary>
        private static  List<PointF> GetShapePoints(double webHeight, double flangeHeight, double webThicknes, double flangeThickness)
        {
            List<PointF> shapePoints = new List<PointF>()
            {
                new PointF(
                    (float)-webThicknes/2,
                    (float)(webHeight /2)),
                new PointF(
                    (float)-webThicknes/2,
                    (float)(-webHeight /2 + flangeThickness)),
                new PointF(
                    (float)-flangeHeight/2,
                    (float)(-webHeight /2 + flangeThickness)),
                new PointF(
                    (float)-flangeHeight/2,
                    (float)-webHeight /2),
                new PointF(
                    (float)flangeHeight/2,
                    (float)-webHeight /2),
                new PointF(
                    (float)flangeHeight/2,
                    (float)(-webHeight /2 + flangeThickness)),
                new PointF(
                    (float)webThicknes/2,
                    (float)(-webHeight /2 + flangeThickness)),
                new PointF(
                    (float)webThicknes/2,
                    (float)webHeight /2),
            };
            return shapePoints;
        }
        protected override void ParseDimensions(double[] vpval)
        {
            // Allocated first because the setters index into it; raw offsets 40 to 43 become
            // Width, Height, ThicknessWeb, ThicknessFlange, the same order Dim1 to Dim4 return.
            FemDimensions = new double[4];
            Width = vpval[40 + DimOffset];
            Height = vpval[41 + DimOffset];
            ThicknessFlange = vpval[43 + DimOffset];
            ThicknessWeb =vpval[42 + DimOffset];
        }
        protected override void InitDimensionsNames()
        {
            DimensionsNames = new string[] { "w", "h", "t2", "t1" };
        }
        public FemShapeNastranT(double[] vpval, bool endA) : base(vpval, endA)
        {

        }

        /// <summary>
        /// thickness becomes ThicknessFlange (the stem) and thicknessTop becomes ThicknessWeb (the
        /// bar).
        /// </summary>
        public FemShapeNastranT(double height, double width, double thickness, double thicknessTop):base("")
        {
            FemDimensions= new double[4];
            Width = width;
            Height = height;
            ThicknessFlange = thickness;
            ThicknessWeb = thicknessTop;
        }
        /// <summary>
        /// The struct's fields land crosswise: its ThicknessWeb goes to slot 3, which WebThickness
        /// reads, and its ThicknessFlange goes to slot 2, which TopFlangeThickness reads.
        /// </summary>
        public FemShapeNastranT(ShapeParametersNastranT parameters) : base("")
        {
            FemDimensions = new double[4];
            Width = parameters.Width;
            Height = parameters.Height;
            ThicknessFlange = parameters.ThicknessWeb;
            ThicknessWeb = parameters.ThicknessFlange;
        }

        public override List<PointPair> GetPointPairs()
        {
            // The bar midline sits at y = Height/2 - ThicknessWeb/2; B is its centre, A and D are
            // its ends, and C is the free end of the stem. The offsets shift the centred frame
            // onto the centroid plus the neutral-axis offset.
            double offsettZ = Width / 2 + NeutralAxisOffsetZ - CalculateCentroidZ();
            double offsetY = Height / 2 + NeutralAxisOffsetY - CalculateCentroidY();
            Point3D pointA = new Point3D(-Width / 2 + offsettZ, Height / 2 - ThicknessWeb / 2 + offsetY, 0);
            Point3D pointB = new Point3D( offsettZ, Height / 2 - ThicknessWeb / 2+ offsetY, 0);
            Point3D pointC = new Point3D(offsettZ, -Height / 2 + offsetY, 0);
            Point3D pointD = new Point3D(Width / 2 + offsettZ, Height / 2 - ThicknessWeb / 2 + offsetY, 0);
            List<PointPair> pointPairs = new List<PointPair>() { new PointPair(pointA, pointB), new PointPair(pointB, pointD),new PointPair(pointB, pointC) };
            return pointPairs;
        }

        /// <summary>
        /// One entry per pair, in GetPointPairs order: both bar halves (A-B, B-D) use ThicknessWeb
        /// and the stem (B-C) uses ThicknessFlange.
        /// </summary>
        public override List<double> GetThicknessesForEachPart()
        {
            return new List<double>() { ThicknessWeb, ThicknessWeb, ThicknessFlange };
        }

        public double[] GetDimensions()
        {
            return new double[] { Dim1, Dim2, Dim3, Dim4, Dim5, Dim6 };
        }

        public double GetArea()
        {
            // The bar W*ThicknessWeb plus the stem below it: H 10, W 8, ThicknessWeb 2,
            // ThicknessFlange 1 gives 16 + 8 = 24.
            return Width * ThicknessWeb + (Height - ThicknessWeb) * ThicknessFlange;
        }
    }

    /// <summary>
    /// Used by the struct-based constructors of both FemShapeNastranT and FemShapeNastranT1, and
    /// each reads the two thickness fields crosswise.
    /// </summary>
    public struct ShapeParametersNastranT
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double ThicknessWeb { get; set; }
        public double ThicknessFlange { get; set; }
    }
}
