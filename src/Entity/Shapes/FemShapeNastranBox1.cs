/*
 * Describes a hollow rectangular box cross-section whose four walls each have their own thickness.
 * The sizes are stored in a six-slot FemDimensions array in the order width, height, top, bottom,
 * right, left, which is also the order of the names w, h, t1..t4 and of Dim1..Dim6. Sizes come
 * from a numeric array through ParseDimensions or from either constructor, and each property maps
 * to exactly one slot. From those slots the class builds a labelled drawing with a hole, four wall
 * midline segments with their thicknesses in matching order, and the area.
 */
using ModelInterface;
using ModelInterface.Shape;
using Entity.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media.Media3D;

namespace Entity.Shapes
{
    public class FemShapeNastranBox1 : FemShapeRectangularTubeBase, IShapeNastran, IShapeAreaCalculated
    {
        /// <summary>
        /// Dim3..Dim6 read the array directly rather than through the named properties, so they
        /// follow slot order: top, bottom, right, left.
        /// </summary>
        public double Dim1 => Width;
        public double Dim2 => Height;
        public double Dim3 => FemDimensions[2];
        public double Dim4 => FemDimensions[3];
        public double Dim5 => FemDimensions[4];
        public double Dim6 => FemDimensions[5];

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
        /// Each wall thickness owns its own slot here; right is slot 4 and left is slot 5, so the
        /// order of these properties does not match the slot order.
        /// </summary>
        public override double ThicknessRight
        {
            get => FemDimensions[4];
            protected set => FemDimensions[4] = value;
        }

        public override double ThicknessTop
        {
            get => FemDimensions[2];
            protected set => FemDimensions[2] = value;
        }

        public override double ThicknessBottom
        {
            get => FemDimensions[3];
            protected set => FemDimensions[3] = value;
        }

        public override double ThicknessLeft
        {
            get => FemDimensions[5];
            protected set => FemDimensions[5] = value;
        }
        public override Bitmap GetPicture => Resources.NastranBox_4t;
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.RectangularTube;
        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;
        public override ShapeType Type => ShapeType.NastranBox1Section;

        /// <summary>
        /// Labels all six sizes in coordinates centred on the section middle. Width goes along one
        /// horizontal edge and height along the right edge. Right and top thickness sit at the
        /// corner at minus half width and minus half height, left thickness at the opposite
        /// horizontal corner, and bottom thickness at the corner at plus half height.
        /// </summary>
        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
        {
            var shapePoints = GetShapePoints();
            var innerPoints = GetShapeInnerPoints();

            var dims = new List<DimensionsHolder>
            {
                new DimensionsHolder(Width, DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom,new PointF((float)(Width / 2), (float)(Height / 2)), new PointF((float)(-Width/2), (float)(Height / 2))),
                new DimensionsHolder(Height, DimensionsDrawer.TypeOfLine.VerticalArrow,new PointF((float)(Width / 2), (float)(-Height / 2)), new PointF((float)(Width / 2), (float)(Height / 2))),
                new DimensionsHolder(ThicknessRight, DimensionsDrawer.TypeOfLine.HorizontalInside,new PointF((float)(-Width / 2 + ThicknessRight), (float)(-Height / 2)), new PointF((float)(-Width / 2), (float)(-Height / 2))),
                new DimensionsHolder(ThicknessTop, DimensionsDrawer.TypeOfLine.VerticalInside, new PointF((float)(-Width / 2), (float)(-Height / 2)), new PointF((float)(-Width / 2), (float)(-Height / 2 +ThicknessTop))),
                new DimensionsHolder(ThicknessLeft, DimensionsDrawer.TypeOfLine.HorizontalInside, new PointF((float)(Width / 2), (float)(-Height / 2)), new PointF((float)(Width / 2 - ThicknessLeft), (float)(-Height / 2))),
                new DimensionsHolder(ThicknessBottom, DimensionsDrawer.TypeOfLine.VerticalInside, new PointF((float)(-Width / 2), (float)(Height / 2 - ThicknessBottom)), new PointF((float)(-Width / 2), (float)(Height / 2))),
            };
            return new PolygonDrawer().GetBitmapHole(width, height, Width, Height, shapePoints, innerPoints, Orientation, IsNastranSection, dims, font);

        }


        /// <summary>
        /// Builds a closed loop of wall midlines in the order bottom, right, top, left. The first
        /// coordinate spans Width and the second spans Height, and each corner is inset by half of
        /// each adjoining wall's thickness. Example: width 100, height 50, left 6, right 4, bottom
        /// 3 and top 5 give first coordinates -47 and 48 and second coordinates -23.5 and 22.5
        /// before the common offset.
        /// </summary>
        public override List<PointPair> GetPointPairs()
        {
            // Both offsets are added to every point: half the extent plus the neutral-axis offset
            // minus the base class's centroid value, so the whole loop moves together.
            var yNeutralOffset = Width / 2 + NeutralAxisOffsetZ - CalculateCentroidZ();
            var zNeutralOffset = Height / 2 + NeutralAxisOffsetY - CalculateCentroidY();

            var point1 = new Point3D(-Width / 2 + ThicknessLeft / 2 + yNeutralOffset, -Height / 2 + ThicknessBottom / 2 + zNeutralOffset, 0);
            var point2 = new Point3D(Width / 2 - ThicknessRight / 2 + yNeutralOffset, -Height / 2 + ThicknessBottom / 2 + zNeutralOffset, 0);
            var point3 = new Point3D( Width / 2 - ThicknessRight / 2 + yNeutralOffset, Height / 2 - ThicknessTop/ 2 + zNeutralOffset, 0);
            var point4 = new Point3D(-Width / 2 + ThicknessLeft / 2 + yNeutralOffset, Height / 2 - ThicknessTop / 2 + zNeutralOffset, 0);
            var pairs = new List<PointPair>
            {
                new PointPair(point1, point2),
                new PointPair(point2, point3),
                new PointPair(point3, point4),
                new PointPair(point4, point1)
            };
            return pairs;
        }

        /// <summary>
        /// One value per segment of GetPointPairs in the same order, so reordering the loop means
        /// reordering this list as well.
        /// </summary>
        public override List<double> GetThicknessesForEachPart()
        {
            return new List<double> {ThicknessBottom, ThicknessRight, ThicknessTop, ThicknessLeft};
        }



        /// <summary>
        /// Reads six consecutive values from slot 40 plus DimOffset in the order width, height,
        /// top, bottom, right, left; the array is sized first because every setter writes into it.
        /// </summary>
        protected override void ParseDimensions(double[] vpval)
        {
            FemDimensions = new double[6];
            Width = vpval[40 + DimOffset];
            Height = vpval[41 + DimOffset];
            ThicknessTop = vpval[42 + DimOffset];
            ThicknessBottom = vpval[43 + DimOffset];
            ThicknessRight = vpval[44 + DimOffset];
            ThicknessLeft = vpval[45 + DimOffset];
        }

        protected override void InitDimensionsNames()
        {
            DimensionsNames = new string[] { "w", "h", "t1", "t2", "t3", "t4" };
        }

        public FemShapeNastranBox1(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        /// <summary>
        /// Parameter order is height, width, left, right, top, bottom, which differs from the
        /// storage order, so positional callers must follow this signature and not the slot order.
        /// </summary>
        public FemShapeNastranBox1(double height, double width, double thicknessLeft, double thicknessRight,
            double thicknessTop, double thicknessBottom) : base("")
        {
            FemDimensions = new double[6];
            Height = height;
            Width = width;
            ThicknessTop = thicknessTop;
            ThicknessBottom = thicknessBottom;
            ThicknessRight = thicknessRight;
            ThicknessLeft = thicknessLeft;
        }
        /// <summary>
        /// Copies each named value into its own slot, giving the same result as the explicit-size
        /// constructor with matching values.
        /// </summary>
        public FemShapeNastranBox1(ShapeParametersNastranBox1 parameters) : base("")
        {
            FemDimensions = new double[6];
            Height = parameters.Height;
            Width = parameters.Width;
            ThicknessTop = parameters.ThicknessTop;
            ThicknessBottom = parameters.ThicknessBottom;
            ThicknessRight = parameters.ThicknessRight;
            ThicknessLeft = parameters.ThicknessLeft;
        }

        public double[] GetDimensions()
        {
            return new[] { Dim1, Dim2, Dim3, Dim4, Dim5, Dim6 };
        }

        /// <summary>
        /// Outer rectangle minus the hollow, whose width loses both side walls and whose height
        /// loses top and bottom; width 100, height 50, left 6, right 4, top 5 and bottom 3 give
        /// 5000 - 90 * 42 = 1220.
        /// </summary>
        public double GetArea()
        {
            return Height * Width - (Width - ThicknessLeft - ThicknessRight) * (Height - ThicknessTop - ThicknessBottom);
        }
    }

    /// <summary>
    /// Carrier for the six sizes consumed by the parameter constructor; each field sets one extent
    /// or one wall.
    /// </summary>
    public struct ShapeParametersNastranBox1
    {
        public double Height { get; set; }
        public double Width { get; set; }
        public double ThicknessTop { get; set; }
        public double ThicknessBottom { get; set; }

        public double ThicknessRight { get; set; }
        public double ThicknessLeft { get; set; }
    }
}
