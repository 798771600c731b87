/*
 * Models an L-shaped (angle) section from four sizes held in a four-slot FemDimensions array,
 * filled either from a raw value array at offset DimOffset or from explicit sizes.
 * GetDescriptionPicture reads those slots to draw a centred outline with dimension callouts
 * through PolygonDrawer. GetPointPairs and GetThicknessesForEachPart read the same slots to
 * describe the two legs as midline segments with matching thicknesses. GetDimensions and GetArea
 * also read them to report the sizes and the area. Each path that sets sizes allocates
 * FemDimensions first, because every setter writes straight into a fixed slot.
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
    public class FemShapeNastranL : FemShapeLBase, IShapeNastran, IFemapDimensions, IShapeAreaCalculated
    {
        /// <summary>
        /// Dim1 to Dim4 follow the raw value order read by ParseDimensions (offsets 40 to 43:
        /// width, height, ThicknessBottom, Thickness); Dim5 and Dim6 are always zero.
        /// </summary>
        public double Dim1 => Width;
        public double Dim2 => Height;
        public double Dim3 => ThicknessBottom;
        public double Dim4 => Thickness;
        public double Dim5 => 0;
        public double Dim6 => 0;
        public override Bitmap GetPicture => Properties.Resources.StandardAngle;
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.LBeam;
        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Stiffened;

        /// <summary>
        /// Storage slots are 0 Height, 1 Width, 2 ThicknessBottom, 3 Thickness, an order separate
        /// from the Dim order above.
        /// </summary>
        public override double Height { get => FemDimensions[0]; protected set => FemDimensions[0] = value; }
        public override double Width { get => FemDimensions[1]; protected set => FemDimensions[1] = value; }
        public override double ThicknessBottom { get => FemDimensions[2]; protected set => FemDimensions[2] = value; }
        public override double Thickness { get => FemDimensions[3]; protected set => FemDimensions[3] = value; }

        public override ShapeType Type => ShapeType.NastranLSection;
        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
        {
            List<PointF> shapePoints = GetShapePoints(Height, Width, Thickness, ThicknessBottom);
            // Callouts: Width along the top edge, Height down the right edge, the vertical leg's
            // Thickness across its end, and ThicknessBottom down the left end of the horizontal
            // leg.
            List<DimensionsHolder> dimHolders = new List<DimensionsHolder>()
            {
                new DimensionsHolder(Width, DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom, new PointF((float)(Width / 2), (float)(Height / 2)), new PointF((float)-(Width / 2), (float)(Height / 2))),
                new DimensionsHolder(Height, DimensionsDrawer.TypeOfLine.VerticalArrow,new PointF((float)(Width / 2), (float)-(Height / 2)), new PointF((float)(Width / 2), (float)(Height / 2))),
                new DimensionsHolder(Thickness, DimensionsDrawer.TypeOfLine.HorizontalInsideWithLines, new PointF((float)(Width / 2), (float)-(Height / 2)), new PointF((float)((Width / 2)-Thickness), (float)-(Height / 2))),
                new DimensionsHolder(ThicknessBottom, DimensionsDrawer.TypeOfLine.VerticalInside, new PointF((float)(-Width /2) , (float)(Height /2 -ThicknessBottom)), new PointF((float)-(Width / 2), (float)(Height / 2)))
            };
            PolygonDrawer shapeDrawer = new PolygonDrawer();
            return shapeDrawer.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dimHolders, font, shapePoints);
        }

        /// <summary>
        /// Builds six vertices centred on the origin: a vertical leg of webThickness along x =
        /// +topFlangeWidth/2 and a horizontal leg of topFlangeThickness along y = +webHeight/2.
        /// With H 10, W 6, t 1, tb 2 the vertices are (3,-5), (2,-5), (2,3), (-3,3), (-3,5), (3,5).
        /// </summary>
        private List<PointF> GetShapePoints(double webHeight, double topFlangeWidth, double webThickness, double topFlangeThickness)
        {
            List<PointF> shapePoints = new List<PointF>()
            {
                new PointF(
                    (float)(topFlangeWidth / 2),
                    (float)(-webHeight / 2)),
                new PointF(
                    (float)(topFlangeWidth / 2 - webThickness),
                    (float)(-webHeight / 2)),
                new PointF(
                    (float)(topFlangeWidth / 2 - webThickness),
                    (float)(webHeight / 2 - topFlangeThickness)),
                new PointF(
                    (float)-(topFlangeWidth / 2),
                    (float)(webHeight / 2 - topFlangeThickness)),
                new PointF(
                    (float)-(topFlangeWidth / 2),
                    (float)(webHeight / 2)),
                new PointF(
                    (float)(topFlangeWidth / 2),
                    (float)(webHeight / 2)),
            };
            return shapePoints;
        }

        public override List<PointPair> GetPointPairs()
        {
            // The Width/2 and Height/2 terms move points out of the centred frame, and subtracting
            // the base-class centroid then adding the neutral-axis offset places them about the
            // chosen axis.
            double offsettZ = Width / 2 + NeutralAxisOffsetZ - CalculateCentroidZ();
            double offsetY = Height / 2 + NeutralAxisOffsetY - CalculateCentroidY();
            // A to B runs down the leg midline at z = -W/2 + t/2 to the midline of the bottom leg;
            // B to C follows that midline out to the free end.
            Point3D pointA = new Point3D(-Width / 2 + Thickness / 2 + offsettZ, Height/2 + offsetY, 0);
            Point3D pointB = new Point3D(-Width / 2 + Thickness / 2 + offsettZ, -Height / 2 + ThicknessBottom / 2 + offsetY, 0);
            Point3D pointC = new Point3D(Width / 2 + offsettZ, -Height / 2 + ThicknessBottom / 2 + offsetY, 0);
            List<PointPair> pointPairs = new List<PointPair>() { new PointPair(pointA, pointB), new PointPair(pointB, pointC) };
            return pointPairs;
        }

        /// <summary>
        /// Same order as GetPointPairs: A to B uses Thickness, B to C uses ThicknessBottom.
        /// </summary>
        public override List<double> GetThicknessesForEachPart()
        {
            return new List<double>() { Thickness, ThicknessBottom };
        }

        protected override void ParseDimensions(double[] vpval)
        {
            // Allocated before the setters run because each one indexes into it; raw offsets 40 to
            // 43 become Width, Height, ThicknessBottom, Thickness.
            FemDimensions = new double[4];
            Height = vpval[41 + DimOffset];//web height
            Width = vpval[40 + DimOffset];//top flange width
            Thickness = vpval[43 + DimOffset];
            ThicknessBottom = vpval[42 + DimOffset];
        }
        protected override void InitDimensionsNames()
        {
            // Names match FemDimensions slot by slot: t2 is ThicknessBottom, t1 is Thickness.
            DimensionsNames = new string[] { "h", "w", "t2", "t1" };
        }
        public FemShapeNastranL(double[] vpval, bool endA) : base(vpval, endA)
        {
        }
        public FemShapeNastranL(double height, double width, double thickness, double thicknessBottom) : base("")
        {
            FemDimensions = new double[4];
            Height = height;
            Width = width;
            Thickness = thickness;
            ThicknessBottom = thicknessBottom;
        }
        public FemShapeNastranL(ShapeParametersNastranL parameters) : base("")
        {
            FemDimensions = new double[4];
            Height = parameters.Height;
            Width = parameters.Width;
            Thickness = parameters.Thickness;
            ThicknessBottom = parameters.ThicknessBottom;
        }

        public double[] GetDimensions()
        {
            return new double[] { Dim1, Dim2, Dim3, Dim4, Dim5, Dim6 };
        }

        /// <summary>
        /// Bounding rectangle minus the empty corner: H 10, W 6, Thickness 1, ThicknessBottom 2
        /// gives 60 - 8*5 = 20, the 10*1 vertical leg plus the 5*2 rest of the horizontal leg.
        /// </summary>
        public double GetArea()
        {
            return Height * Width - (Height - ThicknessBottom) * (Width - Thickness);
        }
    }

    /// <summary>
    /// Carries the four sizes for the matching constructor; no checks are made on them.
    /// </summary>
    public struct ShapeParametersNastranL
    {
        public double Height { get; set; }
        public double Width { get; set; }
        public double Thickness { get; set; }
        public double ThicknessBottom { get; set; }

    }
}
