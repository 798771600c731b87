/*
 * Describes a T-shaped section for NASTRAN. The bar is across the top and the stem runs down from
 * it, and all four sizes are kept in FemDimensions. The setters and ParseDimensions write into the
 * array slots, and the Dim values, flange view, area, outline and centreline segments all read
 * from those slots. The array must be created before any setter runs. Slot 0 is width, 1 is
 * height, 2 is the bar thickness t1 and 3 is the stem thickness t2.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Common;
using SharedResources;
using ModelInterface;
using ModelInterface.Shape;

namespace Entity.Shapes
{
    /// <summary>
    /// Provides an abstraction of a 'simple' T shaped 'non-stiffened part'.
    /// </summary>
    public class FemShapeNastranT2 : FemShapeTBase, IShapeNastran, IDimensions, IShapeFlange, IFemapDimensions, IShapeAreaCalculated
    {
        public override Bitmap GetPicture => Properties.Resources.NastranT_Up;

        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.Tbeam;

        #region Interface for NASTRAN

        /// <summary>
        /// Dim1 to Dim4 read slots 0 to 3 in order. Dim5 and Dim6 are always zero, so GetDimensions
        /// always returns six values with the last two zero.
        /// </summary>
        public double Dim1 => Width;

        public double Dim2 => Height;

        public double Dim3 => ThicknessWeb;

        public double Dim4 => ThicknessFlange;

        public double Dim5 => 0.0;

        public double Dim6 => 0.0;

        #endregion


        #region IShapeFlange Members

        /// <summary>
        /// The flange view reads through the Dim values. Web thickness is Dim4 (slot 3) and top
        /// flange thickness is Dim3 (slot 2). This matches GetShapePoints, which uses Dim4 for the
        /// stem and Dim3 for the bar.
        /// </summary>
        public double WebThickness => Dim4;

        public double WebHeight => Dim2;

        public double TopFlangeThickness => Dim3;

        /// <summary>
        /// There is no bottom flange, so both bottom values are zero and WebHeightNoFlanges reduces
        /// to Dim2 - Dim3.
        /// </summary>
        public double BottomFlangeThickness => 0;

        public double TopFlangeWidth => Dim1;

        public double BottomFlangeWidth => 0;

        public double WebHeightNoFlanges => WebHeight - TopFlangeThickness - BottomFlangeThickness;

        public double WebArea => WebHeight * WebThickness;

        /// <summary>
        /// This gives the same value as GetArea. With w 10, h 20, t1 2, t2 1 it is (20 - 2) * 1 +
        /// 10 * 2 = 38.
        /// </summary>
        public double AreaSymmetric => (Height - TopFlangeThickness) * WebThickness + TopFlangeWidth * TopFlangeThickness;
        #endregion

        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;

        public override double Height
        {
            get => FemDimensions[1];
            protected set => FemDimensions[1] = value;
        }

        public override double Width
        {
            get => FemDimensions[0];
            protected set => FemDimensions[0] = value;
        }

        /// <summary>
        /// Reads slot 0, the same slot as Width, so the horizontal segments in GetPointPairs span
        /// the full width.
        /// </summary>
        private double WidthBottom => FemDimensions[0];

        public double ThicknessBottom
        {
            get => FemDimensions[2];
            private set => FemDimensions[2] = value;
        }

        /// <summary>
        /// Reads and writes slot 2 through ThicknessBottom, so setting either property changes the
        /// other.
        /// </summary>
        public override double ThicknessWeb
        {
            get => ThicknessBottom;
            protected set => ThicknessBottom = value;
        }

        public override double ThicknessFlange
        {
            get => FemDimensions[3];
            protected set => FemDimensions[3] = value;
        }

        public override bool IsZAxisAlongWeb()
        {
            return false;
        }

        /// <summary>
        /// These private aliases set the stem width (Dim4) and the bar depth (Dim3) of the outline.
        /// </summary>
        private double VerticalPartThickness => Dim4;

        private double HorizontalPartThickness => Dim3;

        public override ShapeType Type => ShapeType.NastranT2Section;


        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
        {
            // Each dimension line is given in the same centred coordinates as the outline, with y
            // running from -Height/2 to +Height/2. The ThicknessFlange label spans the stem across
            // its bottom end.
            List<PointF> pointsOuter = GetShapePoints();

            List<DimensionsHolder> dimensions = new List<DimensionsHolder>()
            {
                new DimensionsHolder(TopFlangeWidth,DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom, new PointF((float) (TopFlangeWidth/2),(float) (WebHeight/2)), new PointF((float) (-TopFlangeWidth/2),(float) (WebHeight/2))),
                new DimensionsHolder(WebHeight,DimensionsDrawer.TypeOfLine.VerticalArrow, new PointF((float) (TopFlangeWidth/2),(float) (-WebHeight/2)), new PointF((float) (TopFlangeWidth/2),(float) (WebHeight/2))),
                new DimensionsHolder(ThicknessFlange,DimensionsDrawer.TypeOfLine.HorizontalInsideWithLines,new PointF((float) (WebThickness/2),(float) (-WebHeight/2)), new PointF((float) (-WebThickness/2),(float) (-WebHeight/2))),
                new DimensionsHolder(TopFlangeThickness,DimensionsDrawer.TypeOfLine.VerticalInside,new PointF((float) (-TopFlangeWidth/2),(float) (WebHeight/2-TopFlangeThickness)), new PointF((float) (-TopFlangeWidth/2),(float) (WebHeight/2))),
            };

            PolygonDrawer polygonDrawer = new PolygonDrawer();
            return polygonDrawer.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dimensions, font, new List<PointF>[] { pointsOuter });
        }

        private List<PointF> GetShapePoints()
        {
            // The eight corners go counter-clockwise from the bottom-left of the stem. The bar
            // occupies y from Height/2 - Dim3 up to Height/2, and the bounding box is centred on
            // the origin.
            List<PointF> pointsOuter = new List<PointF>()
            {
                new PointF((float)(-VerticalPartThickness / 2), (float) (-Height / 2)),
                new PointF((float) (VerticalPartThickness / 2), (float)(-Height / 2)),
                new PointF((float) (VerticalPartThickness / 2), (float)(Height / 2 - HorizontalPartThickness)),
                new PointF((float) (Width / 2), (float) (Height / 2 - HorizontalPartThickness)),
                new PointF((float) (Width / 2), (float) (Height / 2)),
                new PointF((float) (-Width / 2), (float) (Height / 2)),
                new PointF((float) (-Width / 2), (float) (Height / 2 - HorizontalPartThickness)),
                new PointF((float) (-VerticalPartThickness / 2),(float) (Height / 2 - HorizontalPartThickness)),
            };
            return pointsOuter;
        }

        protected override void ParseDimensions(double[] vpval)
        {
            // The array is allocated before any setter runs because every setter writes into it.
            // The four values are read from vpval slots 40 to 43, shifted by DimOffset.
            FemDimensions = new double[4];
            Height = vpval[41 + DimOffset];
            Width = vpval[40 + DimOffset];
            ThicknessBottom = vpval[42 + DimOffset];
            ThicknessFlange = vpval[43 + DimOffset];
        }

        protected override void InitDimensionsNames()
        {
            // The names follow the FemDimensions slot order, so the name at index i labels
            // FemDimensions[i].
            DimensionsNames = new string[] { "w", "h", "t1", "t2" };
        }

        public FemShapeNastranT2(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        public FemShapeNastranT2(double height, double width, double thickness, double thicknessBottom) : base("")
        {
            // The argument thickness goes to slot 3 (t2) and thicknessBottom goes to slot 2 (t1).
            FemDimensions = new double[4];
            Height = height;
            Width = width;
            ThicknessBottom = thicknessBottom;
            ThicknessFlange = thickness;
        }

        public FemShapeNastranT2(ShapeParametersNastranT parameters) : base("")
        {
            // parameters.ThicknessFlange is stored in slot 2 and parameters.ThicknessWeb in slot
            // 3.
            FemDimensions = new double[4];
            Height = parameters.Height;
            Width = parameters.Width;
            ThicknessBottom = parameters.ThicknessFlange;
            ThicknessFlange = parameters.ThicknessWeb;
        }

        public override List<PointPair> GetPointPairs()
        {
            // Each offset simplifies to centroid minus half the size plus the neutral axis offset.
            // For example, width 10, centroid 5 and offset 0 give offsetY 0.
            double offsetY = Width / 2 + NeutralAxisOffsetZ - (Width - CalculateCentroidZ());
            double offsetZ = Height / 2 + NeutralAxisOffsetY - (Height - CalculateCentroidY());
            // pt3 sits on the vertical centreline at the mid-depth of the slot-2 thickness above
            // the bottom edge. pt1 and pt4 sit at the same level at the left and right ends, and
            // pt2 is at the top of the centreline.
            Point3D pt1 = new Point3D(-WidthBottom / 2 + offsetY, -Height / 2 + ThicknessBottom / 2 + offsetZ, 0);
            Point3D pt2 = new Point3D(offsetY, Height / 2 + offsetZ, 0);
            Point3D pt3 = new Point3D(offsetY, -Height / 2 + ThicknessBottom / 2 + offsetZ, 0);
            Point3D pt4 = new Point3D(WidthBottom / 2 + offsetY, -Height / 2 + ThicknessBottom / 2 + offsetZ, 0);
            // Left half, right half, then vertical segment. This order must match the list from
            // GetThicknessesForEachPart.
            List<PointPair> pairs = new List<PointPair>()
            {
                new PointPair(pt1, pt3),new PointPair(pt3, pt4),new PointPair(pt3, pt2)
            };
            return pairs;
        }

        public override List<double> GetThicknessesForEachPart()
        {
            // This gives one thickness per segment of GetPointPairs, in the same order: the slot-2
            // value for both horizontal halves and the slot-3 value for the vertical one.
            return new List<double>() { ThicknessBottom, ThicknessBottom, ThicknessFlange };
        }

        #region IProperties Members

        public double[] GetDimensions()
        {
            return new double[] { Dim1, Dim2, Dim3, Dim4, Dim5, Dim6 };
        }

        #endregion

        public double GetArea()
        {
            // The area is the bar plus the stem below it: t1 * w + t2 * (h - t1). With w 10, h 20,
            // t1 2, t2 1 it is 20 + 18 = 38.
            return Dim3 * Dim1 + Dim4 * (Dim2 - Dim3);
        }
    }
}
