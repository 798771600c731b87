/*
 * Models a T section lying on its side: a bar ThicknessWeb thick stands across one end along
 * Width, and a stem ThicknessFlange thick runs the rest of Height. ParseDimensions stores Height
 * as raw stem length plus bar thickness. Dim2 subtracts ThicknessWeb again, so GetDimensions hands
 * back the raw stem length. Outline points put Height along x and Width along y.
 * CalculateCentroidY and CalculateCentroidZ swap local axes whenever IsOrientationHorizontal
 * reports true.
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
    public class FemShapeNastranT1: FemShapeTBase, IShapeNastran, IFemapDimensions, IShapeAreaCalculated
    {
        public double Dim1 => Width;
        /// <summary>
        /// Reverses the sum made in ParseDimensions: raw stem 10 and bar 2 give Height 12, and Dim2
        /// returns 10 again, up to the six-decimal rounding.
        /// </summary>
        public double Dim2 => Height-ThicknessWeb;
        public double Dim3 => ThicknessWeb;
        public double Dim4 => ThicknessFlange;
        public double Dim5 => 0;
        public double Dim6 => 0;
        public override Bitmap GetPicture => Properties.Resources.NastranT_Left;
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.Tbeam;
        /// <summary>
        /// WebThickness and HorizontalPartThickness both resolve to ThicknessFlange,
        /// TopFlangeThickness and VerticalPartThickness to ThicknessWeb, and WebHeight equals
        /// Height.
        /// </summary>
        public double WebThickness =>Dim4;
        public double WebHeight => Dim2+Dim3;
        public double TopFlangeThickness => Dim3;
        public double BottomFlangeThickness => 0;
        public double TopFlangeWidth => Dim1;
        public double BottomFlangeWidth => 0;
        public double WebHeightNoFlanges => WebHeight - TopFlangeThickness - BottomFlangeThickness;
        public double WebArea => WebHeight * WebThickness;
        /// <summary>
        /// Gives the same value as GetArea: Height 12, Width 8, ThicknessWeb 2, ThicknessFlange 1
        /// gives 10*1 + 8*2 = 26.
        /// </summary>
        public double AreaSymmetric => (Height - TopFlangeThickness) * WebThickness + TopFlangeWidth * TopFlangeThickness;

        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Stiffened;

        public override double Height { get => FemDimensions[0]; protected set => FemDimensions[0] = value; }
        public override double Width { get => FemDimensions[1]; protected set => FemDimensions[1] = value; }
        public override double ThicknessWeb { get => FemDimensions[2]; protected set { FemDimensions[2] = value; } }
        public override double ThicknessFlange { get => FemDimensions[3]; protected set { FemDimensions[3] = value; } }


        private double VerticalPartThickness => Dim3;
        private double HorizontalPartThickness => Dim4;


        public override ShapeType Type => ShapeType.NastranT1Section;
        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
        {
            List<PointF> shapePoints = GetShapePoints();
            // Callouts use the rotated frame: WebHeight runs along x and TopFlangeWidth along y.
            // The bar thickness sits at the -x end, and the stem thickness sits 80 percent of the
            // way from the centre to the stem tip.
            List<DimensionsHolder> dimHolders = new List<DimensionsHolder>()
            {
                 new DimensionsHolder(WebHeight, DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom, new PointF((float)(WebHeight / 2), (float)(TopFlangeWidth / 2)), new PointF((float)-(WebHeight / 2), (float)(TopFlangeWidth / 2))),
                new DimensionsHolder(TopFlangeWidth, DimensionsDrawer.TypeOfLine.VerticalArrow,new PointF((float)(WebHeight / 2), (float)-(TopFlangeWidth / 2)), new PointF((float)(WebHeight / 2), (float)(TopFlangeWidth / 2))),
                new DimensionsHolder(TopFlangeThickness, DimensionsDrawer.TypeOfLine.HorizontalInsideWithLines, new PointF((float)(-(WebHeight / 2) + VerticalPartThickness), (float)-(TopFlangeWidth / 2 )), new PointF((float)-(WebHeight / 2), (float)-(TopFlangeWidth / 2))),
                new DimensionsHolder(ThicknessFlange, DimensionsDrawer.TypeOfLine.VerticalInsideWithouLines, new PointF((float)(WebHeight / 2 * 0.8) , (float)-(  HorizontalPartThickness / 2)), new PointF((float)(WebHeight / 2 * 0.8), (float)( HorizontalPartThickness / 2)))
            };
            PolygonDrawer shapeDrawer = new PolygonDrawer();
            return shapeDrawer.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dimHolders, font, shapePoints);
        }

        /// <summary>
        /// Eight vertices: the bar covers x from -Height/2 to -Height/2 + VerticalPartThickness
        /// across y = ±Width/2, and the stem runs on to x = Height/2 with half-thickness
        /// HorizontalPartThickness/2. Height 12, Width 8, bar 2, stem 1 gives (-4,-4), (-6,-4),
        /// (-6,4), (-4,4), (-4,0.5), (6,0.5), (6,-0.5), (-4,-0.5).
        /// </summary>
        private List<PointF> GetShapePoints()
        {
            List<PointF> shapePoints = new List<PointF>()
            {
                new PointF(
                    (float)-(Height /2 - VerticalPartThickness),
                    (float)-Width/2),
                new PointF(
                    (float)-Height/2,
                    (float)-Width/2),
                new PointF(
                    (float)-Height/2,
                    (float)(Width/2)),
                new PointF(
                    (float)-(Height /2 - VerticalPartThickness),
                    (float)Width/2),
                new PointF(

                    (float)-(Height /2 - VerticalPartThickness),

                    (float)HorizontalPartThickness/2),
                new PointF(
                    (float)Height/2 ,
                    (float)HorizontalPartThickness/2),
                new PointF(
                    (float)Height/2 ,
                    (float)-HorizontalPartThickness/2),
                new PointF(
                    (float)-(Height /2 - VerticalPartThickness),
                    (float)-HorizontalPartThickness/2),
            };
            return shapePoints;
        }
        protected override void ParseDimensions(double[] vpval)
        {
            FemDimensions = new double[4];
            // Height is stem length (offset 41) plus bar thickness (offset 42), rounded to six
            // decimals so that floating sums such as 0.1 + 0.2 store as 0.3. Offset 40 is Width,
            // 42 is ThicknessWeb and 43 is ThicknessFlange.
            Height = Math.Round(vpval[41 + DimOffset] + vpval[42 + DimOffset],6);
            Width = vpval[40 + DimOffset];
            ThicknessWeb =vpval[42 + DimOffset];
            ThicknessFlange = vpval[43 + DimOffset];
        }
        protected override void InitDimensionsNames()
        {
            DimensionsNames = new string[] { "h", "w", "t2", "t1" };
        }
        public FemShapeNastranT1(double[] vpval, bool endA) : base(vpval, endA)
        {
        }
        /// <summary>
        /// Arguments land crosswise: height is stored as Width, width as Height, thicknessTop as
        /// ThicknessWeb and thickness as ThicknessFlange; Height is used as given, not summed.
        /// </summary>
        public FemShapeNastranT1(double height, double width, double thickness, double thicknessTop):base("")
        {
            FemDimensions = new double[4];
            Width= height;
            Height = width;
            ThicknessWeb = thicknessTop;
            ThicknessFlange = thickness;
        }
        /// <summary>
        /// Height is taken as given, not summed. The struct's ThicknessFlange becomes ThicknessWeb,
        /// and its ThicknessWeb becomes ThicknessFlange.
        /// </summary>
        public FemShapeNastranT1(ShapeParametersNastranT parameters) : base("")
        {
            FemDimensions = new double[4];
            Width = parameters.Width;
            Height = parameters.Height;
            ThicknessWeb = parameters.ThicknessFlange;
            ThicknessFlange = parameters.ThicknessWeb;
        }
        protected virtual List<PointF> GetShapePoints(double webHeight, double flangeHeight, double webThicknes, double flangeThickness)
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
        /// <summary>
        /// IsOrientationHorizontal comes from the base; when it is true, the local Z centroid is
        /// reported as Y here and the local Y centroid as Z below.
        /// </summary>
        public override double CalculateCentroidY()
        {
             return IsOrientationHorizontal() ? CalculateCentroidLocalZ() : CalculateCentroidLocalY();
        }
        public override double CalculateCentroidZ()
        {
            return IsOrientationHorizontal() ? CalculateCentroidLocalY() : CalculateCentroidLocalZ();
        }
        public override bool IsZAxisAlongWeb()
        {
            return true;
        }
        /// <summary>
        /// The stem midline is y = offsetY, from A at the free end (x = -Height/2) to B on the bar
        /// midline (x = Height/2 - ThicknessWeb/2). C and D are the bar ends at ±Width/2. Height
        /// and Width swap roles in the offsets compared with the upright T.
        /// </summary>
        public override List<PointPair> GetPointPairs()
        {
            double offsettZ = Height / 2 + NeutralAxisOffsetZ - CalculateCentroidZ();
            double offsetY = Width / 2 + NeutralAxisOffsetY - CalculateCentroidY();
            Point3D pointA = new Point3D(-Height / 2 + offsettZ, offsetY, 0);
            Point3D pointB = new Point3D(Height / 2 - ThicknessWeb / 2 + offsettZ, offsetY, 0);
            Point3D pointC = new Point3D(Height / 2 - ThicknessWeb / 2 + offsettZ, Width/2 + offsetY, 0);
            Point3D pointD = new Point3D(Height / 2 - ThicknessWeb / 2 + offsettZ, -Width /2 + offsetY, 0);
            List<PointPair> pointPairs = new List<PointPair>() { new PointPair(pointA, pointB), new PointPair(pointB, pointC),new PointPair(pointB, pointD) };
            return pointPairs;
        }

        /// <summary>
        /// Follows GetPointPairs order: the stem A-B uses ThicknessFlange, and the two bar halves
        /// use ThicknessWeb.
        /// </summary>
        public override List<double> GetThicknessesForEachPart()
        {
            return new List<double>() { ThicknessFlange, ThicknessWeb, ThicknessWeb };
        }

        public double[] GetDimensions()
        {
            return new double[] { Dim1, Dim2, Dim3, Dim4, Dim5, Dim6 };
        }

        /// <summary>
        /// Stem Dim4*Dim2 (ThicknessFlange times stem length) plus bar Dim1*Dim3 (Width times
        /// ThicknessWeb).
        /// </summary>
        public double GetArea()
        {
            return Dim4 * Dim2 + Dim1 * Dim3;
        }
    }
}
