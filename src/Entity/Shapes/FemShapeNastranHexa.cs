/*
 * Models a six-sided bar section made of a flat-sided rectangle with a triangle on each side, from
 * three values in FemDimensions: height, corner inset and overall width. The values come from a
 * parameter struct or from a value array through ParseDimensions, and the array must be allocated
 * before any setter writes into it. The same corner coordinates feed both the preview polygon and
 * the edge pairs. Area, radius and thickness all derive from the same three stored values.
 */
using System;
using Entity.Properties;
using ModelInterface.Shape;
using ModelInterface;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;

namespace Entity.Shapes
{
    /// <summary>
    /// AngledWidth becomes WidthTop, the horizontal inset from each pointed corner to the nearest
    /// end of the flat top and bottom sides.
    /// </summary>
    public struct ShapeParametersNastranHexa
    {
        public double Height { get; set; }
        public double Width { get; set; }
        public double AngledWidth { get; set; }
    }

    public class FemShapeNastranHexa: FemShapeNastranBase, IFemapDimensions, IShapeAreaCalculated
    {
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.HexagonalBar;
        /// <summary>
        /// Dim1 to Dim3 follow the order ParseDimensions reads the value array: inset at offset 40,
        /// width at 41 and height at 42.
        /// </summary>
        public override double Dim1 => WidthTop;
        public override double Dim2 => Width;
        public override double Dim3 => Height;
        public override Bitmap GetPicture => Resources.NastranHexBar;
        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;
        /// <summary>
        /// FemDimensions slots hold height in 0, the inset in 1 and the overall width in 2, the
        /// same order as the names h, a, w.
        /// </summary>
        public override double Height
        {
            get { return FemDimensions[0]; }
            protected set { FemDimensions[0] = value; }
        }

        public override double Width
        {
            get { return FemDimensions[2]; }
            protected set { FemDimensions[2] = value; }
        }

        public double WidthTop
        {
            get { return FemDimensions[1]; }
            private set { FemDimensions[1] = value; }
        }
  
        /// <summary>
        /// Length of each flat side is the overall width minus the inset at both ends; width 10 and
        /// inset 2 give 6.
        /// </summary>
        private double TopSideWidth => Dim2 - Dim1 - Dim1;

        public override ShapeType Type => ShapeType.NastranHexaSection;
        /// <summary>
        /// Distance from the centre to the farthest vertex. That is either a pointed corner at half
        /// the width, or a flat-side end at (width/2 − inset, height/2). Width 10, inset 2 and
        /// height 6 give max(5, √(9+9) ≈ 4.24) = 5.
        /// </summary>
        public double Radius => Math.Max(Dim2 / 2, Math.Sqrt(Math.Pow(Dim2 / 2 - Dim1, 2)  + Math.Pow(Dim3 / 2, 2)));

        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints,
            bool showPointNumbers, Font font)
        {
            var polygon = GetShapePoints();
            // There are three annotations: the overall width along the +height/2 edge, the height
            // on the right, and the inset. The inset is measured from the left end of the
            // −height/2 side out to the left corner, since (Width − TopSideWidth)/2 equals
            // WidthTop.
            var dimensions = new List<DimensionsHolder>
            {
                new DimensionsHolder(Width, DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom,
                    new PointF((float) (Width/2), (float) (Height/2)),
                    new PointF((float) (-Width/2), (float) (Height/2))),
                new DimensionsHolder(Height, DimensionsDrawer.TypeOfLine.VerticalArrow,
                    new PointF((float) (Width/2), (float) (-Height/2)),
                    new PointF((float) (Width/2), (float) (Height/2))),
                new DimensionsHolder((Width - TopSideWidth)/2, DimensionsDrawer.TypeOfLine.HorizontalValueAtTop,
                    new PointF((float) (-TopSideWidth/2), (float) (-Height/2)),
                    new PointF((float) (-Width/2), (float) (-Height/2)))
            };

            var pd = new PolygonDrawer();
            return pd.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dimensions, font, new[] { polygon });
        }

        private List<PointF> GetShapePoints()
        {

            // Six vertices centred on the origin, in order around the outline: the flat side at
            // −height/2, the right corner, the flat side at +height/2, then the left corner.
            return new List<PointF>
            {
                new PointF((float) (-TopSideWidth/2), (float) (-Height/2)),
                new PointF((float) (TopSideWidth/2), (float) (-Height/2)),
                new PointF((float) (Width/2), 0),
                new PointF((float) (TopSideWidth/2), (float) (Height/2)),
                new PointF((float) (-TopSideWidth/2), (float) (Height/2)),
                new PointF((float) -Width/2, 0)
            };
        }

        protected override void ParseDimensions(double[] vpval)
        {
            // Allocated first because the setters below write directly into slots 0 to 2.
            FemDimensions = new double[3];
            Height = vpval[42 + DimOffset];
            Width =  vpval[41 + DimOffset];
            WidthTop = vpval[40 + DimOffset];
        }

        protected override void InitDimensionsNames()
        {
            DimensionsNames = new[] {"h", "a", "w"};
        }

        public FemShapeNastranHexa(ShapeParametersNastranHexa parameters) : base("")
        {
            FemDimensions = new double[3];
            Height = parameters.Height;
            Width = parameters.Width;
            WidthTop = parameters.AngledWidth;
        }

        public override double CalculateCentroidY()
        {
            // The outline is symmetric, so the centroid sits at half of each extent measured from
            // a corner. A horizontal orientation swaps which extent pairs with Y: width 10 and
            // height 6 give Y = 5 when horizontal, otherwise 3.
            return IsOrientationHorizontal() ? Width / 2 : Height / 2;
        }

        public override double CalculateCentroidZ()
        {
            return IsOrientationHorizontal() ? Height / 2 : Width / 2;
        }

        public FemShapeNastranHexa(double[] vpval, bool endA):base(vpval, endA)
        {}

        public override List<PointPair> GetPointPairs()
        {
            // These are the same six corners as the preview polygon. The pairs close the loop
            // 1-2-3-6-5-4-1, with one segment per edge.
            var point1 = new Point3D(-TopSideWidth / 2, -Height / 2, 0);
            var point2 = new Point3D(-Width / 2, 0, 0);
            var point3 = new Point3D(-TopSideWidth / 2, Height / 2, 0);
            var point4 = new Point3D(TopSideWidth / 2, -Height / 2, 0);
            var point5 = new Point3D(Width / 2, 0, 0);
            var point6 = new Point3D(TopSideWidth / 2, Height / 2, 0);

            var pairs = new List<PointPair>
            {
                new PointPair(point1, point2),
                new PointPair(point2, point3),
                new PointPair(point3, point6),
                new PointPair(point6, point5),
                new PointPair(point5, point4),
                new PointPair(point4, point1),
            };

            return pairs;
        }

        public override List<double> GetThicknessesForEachPart()
        {
            // One zero for each of the six edge pairs, in the order GetPointPairs returns them.
            return new List<double> {0,0,0,0,0,0 };
        }
        public override double GetThickness()
        {
            // Smallest of the three stored dimensions.
            return (new[] { Height,  WidthTop, Width }).Min();
        }

        public double[] GetDimensions()
        {
            return new []{Dim1, Dim2, Dim3, Dim4,Dim5,Dim6};
        }

        public double GetArea()
        {
            // Area of the central rectangle (width − 2·inset)·height plus two triangles of
            // inset·height/2 each. Width 10, inset 2 and height 6 give 6·6 + 6·2 = 48.
            return (Dim2 - 2*Dim1) * Dim3 + Dim3 * Dim1;
        }
    }
}
