/*
 * Describes a hollow rectangular box cross-section with one thickness shared by the top and bottom
 * walls and another shared by the two side walls. All four sizes live in a four-slot FemDimensions
 * array in the order width, height, horizontal-wall thickness, side-wall thickness. Values arrive
 * either from a numeric array through ParseDimensions or from explicit sizes. The paired
 * Top/Bottom and Left/Right properties read and write the same slot, so setting one changes its
 * partner. Those slots feed the labelled drawing, the wall midline segments with their matching
 * thicknesses, the area, and the six-value Dim1..Dim6 export padded with zeros.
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
    public class FemShapeNastranBox : FemShapeRectangularTubeBase, IShapeNastran, IShapeAreaCalculated
    {
        /// <summary>
        /// Dim1..Dim4 expose width, height, horizontal-wall thickness and side-wall thickness; Dim5
        /// and Dim6 are fixed at zero because this section has only four sizes.
        /// </summary>
        public double Dim1 => Width;
        public double Dim2 => Height;
        public double Dim3 => ThicknessTop;
        public double Dim4 => ThicknessRight;
        public double Dim5 => 0;
        public double Dim6 => 0;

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
        /// ThicknessBottom and ThicknessTop share slot 2, and ThicknessRight and ThicknessLeft
        /// share slot 3, so opposite walls of this box always read the same value.
        /// </summary>
        public override double ThicknessBottom
        {
            get => FemDimensions[2];
            protected set => FemDimensions[2] = value;
        }

        public override double ThicknessTop
        {
            get => FemDimensions[2];
            protected set => FemDimensions[2] = value;
        }

        public override double ThicknessRight
        {
            get => FemDimensions[3];
            protected set => FemDimensions[3] = value;
        }

        public override double ThicknessLeft
        {
            get => FemDimensions[3];
            protected set => FemDimensions[3] = value;
        }
        public override Bitmap GetPicture => Resources.NastranBox;
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.RectangularTube;
        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;
        public override ShapeType Type => ShapeType.NastranBoxSection;

        /// <summary>
        /// Draws the outer and inner outlines as a polygon with a hole, in coordinates centred on
        /// the middle of the section. It labels width along one horizontal edge, height along the
        /// right edge, and one side-wall and one horizontal-wall thickness at the corner at minus
        /// half width and minus half height.
        /// </summary>
        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
        {
            List<PointF> shapePts = GetShapePoints();
            List<PointF> innerPts = GetShapeInnerPoints();

            var polygonDrawer = new PolygonDrawer();

            //dims
            var dims = new List<DimensionsHolder>
            {
                new DimensionsHolder(Width, DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom, new PointF((float)(Width / 2), (float)(Height / 2)), new PointF((float)(-Width/2), (float)(Height / 2))),
                new DimensionsHolder(Height, DimensionsDrawer.TypeOfLine.VerticalArrow, new PointF((float)(Width / 2), (float)(-Height / 2)), new PointF((float)(Width / 2), (float)(Height / 2))),
                new DimensionsHolder(ThicknessRight, DimensionsDrawer.TypeOfLine.HorizontalInside, new PointF((float)(-Width / 2 + ThicknessRight), (float)(-Height / 2)), new PointF((float)(-Width / 2), (float)(-Height / 2))),
                new DimensionsHolder(ThicknessTop, DimensionsDrawer.TypeOfLine.VerticalInside, new PointF((float)(-Width / 2), (float)(-Height / 2)), new PointF((float)(-Width / 2), (float)(-Height / 2 + ThicknessTop))),
            };
            return polygonDrawer.GetBitmapHole(width, height, Width, Height, shapePts, innerPts, Orientation, IsNastranSection, dims, font);
        }


        public FemShapeNastranBox(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        /// <summary>
        /// Reads four consecutive values starting at slot 40 plus DimOffset; the array must be
        /// allocated first because every setter writes into it.
        /// </summary>
        protected override void ParseDimensions(double[] vpval)
        {
            FemDimensions = new double[4];
            Width = vpval[40 + DimOffset];
            Height = vpval[41 + DimOffset];
            ThicknessTop = vpval[42 + DimOffset];
            ThicknessRight = vpval[43 + DimOffset];
        }

        protected override void InitDimensionsNames()
        {
            DimensionsNames = new[] { "w", "h", "t1", "t2" };
        }

        /// <summary>
        /// Takes height before width; thicknessLeft sets the shared side-wall slot and thicknessTop
        /// the shared top/bottom slot.
        /// </summary>
        public FemShapeNastranBox(double height, double width, double thicknessLeft, double thicknessTop) : base("")
        {
            FemDimensions = new double[4];
            Width = width;
            Height = height;
            ThicknessTop = thicknessTop;
            ThicknessLeft = thicknessLeft;
        }

        /// <summary>
        /// The parameters' Thickness becomes the side-wall thickness and ThicknessTop the
        /// top/bottom thickness.
        /// </summary>
        public FemShapeNastranBox(ShapeParametersNastranBox parameters) : this(parameters.Height, parameters.Width, parameters.Thickness, parameters.ThicknessTop)
        {
        }

        /// <summary>
        /// Returns the four wall midlines as a closed loop, each corner inset by half the adjoining
        /// wall thickness. Here the first coordinate spans Height and the second spans Width. Every
        /// point gets the same two offsets, so the loop is translated as one piece.
        /// </summary>
        public override List<PointPair> GetPointPairs()
        {
            var yNeutralOffset = Height / 2 + NeutralAxisOffsetZ - CalculateCentroidZ();
            var zNeutralOffset = Width / 2 + NeutralAxisOffsetY - CalculateCentroidY();

            var point1 = new Point3D(-Height / 2 + ThicknessTop / 2 + yNeutralOffset, -Width / 2 + ThicknessLeft / 2 + zNeutralOffset, 0);
            var point2 = new Point3D(-Height / 2 + ThicknessTop / 2 + yNeutralOffset, Width / 2 - ThicknessLeft / 2 + zNeutralOffset, 0);
            var point3 = new Point3D(Height / 2 - ThicknessTop / 2 + yNeutralOffset, Width / 2 - ThicknessLeft / 2 + zNeutralOffset, 0);
            var point4 = new Point3D(Height / 2 - ThicknessTop / 2 + yNeutralOffset, -Width / 2 + ThicknessLeft / 2 + zNeutralOffset, 0);
            var pairs = new List<PointPair>
            {
                new PointPair(point1, point4),
                new PointPair(point4, point3),
                new PointPair(point3, point2),
                new PointPair(point2, point1)
            };
            return pairs;
        }

        /// <summary>
        /// One value per segment of GetPointPairs in the same order: side wall, horizontal wall,
        /// side wall, horizontal wall.
        /// </summary>
        public override List<double> GetThicknessesForEachPart()
        {
           return new List<double>{ThicknessLeft, ThicknessTop, ThicknessLeft, ThicknessTop};
        }

        public double[] GetDimensions()
        {
            return new [] { Dim1, Dim2, Dim3, Dim4, Dim5, Dim6 };
        }

        /// <summary>
        /// Outer rectangle minus the hollow, whose sides each shrink by two wall thicknesses; for
        /// example width 100, height 50, top 5 and side 4 give 5000 - 40 * 92 = 1320.
        /// </summary>
        public double GetArea()
        {
            return Height * Width - (Height - 2 * ThicknessTop)  * (Width - 2 * ThicknessRight);
        }

        /// <summary>
        /// Returns only the four real sizes, without the zero padding of GetDimensions.
        /// </summary>
        public double[] GetShapeDimensions()
        {
            return new double[] { Dim1, Dim2, Dim3, Dim4 };
        }
    }

    /// <summary>
    /// Plain carrier for the constructor that takes ShapeParametersNastranBox; Thickness is the
    /// side-wall value and ThicknessTop covers both top and bottom.
    /// </summary>
    public struct ShapeParametersNastranBox
    {
        public double Height { get; set; }
        public double Width { get; set; }
        public double ThicknessTop { get; set; }
        public double Thickness { get; set; }
    }
}
