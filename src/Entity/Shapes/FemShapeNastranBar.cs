/*
 * Models a solid rectangular bar with height in slot 0 and width in slot 1, read from a raw value
 * array or given directly. These two values drive the centred outline and dimension arrows of the
 * description bitmap, four closed edge segments with zero thicknesses, the centroid and the area.
 * They also fill the six-value GetDimensions list, in which only the first two entries can be
 * non-zero.
 */
using Common;
using ModelInterface;
using ModelInterface.Shape;
using System.Collections.Generic;
using System.Drawing;

namespace Entity.Shapes
{
    public class FemShapeNastranBar : FemShapeNastranBase, IShapeRectangularBar, IFemapDimensions, IShapeAreaCalculated
    {
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.RectangleBar;
        public override ModelInterface.SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;
        public override double Height { get => FemDimensions[0]; protected set => FemDimensions[0] = value; }
        public override double Width { get => FemDimensions[1]; protected set => FemDimensions[1] = value; }

        /// <summary>
        /// H and B are the longer and shorter sides whichever one is the height, so a 20 by 50 bar
        /// gives H 50 and B 20.
        /// </summary>
        public double H => System.Math.Max(Height, Width);

        public double B => System.Math.Min(Height, Width);
        /// <summary>
        /// Dim1 is the width and Dim2 the height, the reverse of storage order. Dim3 to Dim6 keep
        /// the base value of zero, so GetDimensions returns width, height and four zeros.
        /// </summary>
        public override double Dim1 => Width;
        public override double Dim2 => Height;

        public override ShapeType Type => ShapeType.NastranBarSection;

        public override Bitmap GetPicture => Properties.Resources.RectangularBar;

        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
        {
            List<PointF> shapePoints = GetShapePoints();
            List<DimensionsHolder> dimensions = new List<DimensionsHolder>()
            {
                new DimensionsHolder(Width, DimensionsDrawer.TypeOfLine.HorizontalValueAtTop, new PointF((float) (Width / 2), (float) (-Height / 2)), new PointF((float)(-Width / 2), (float)(-Height / 2))),
                new DimensionsHolder(Height, DimensionsDrawer.TypeOfLine.VerticalArrow, new PointF((float) (Width / 2), (float) (-Height / 2)), new PointF((float) (Width / 2), (float) (Height / 2))),
            };
            PolygonDrawer drawer = new PolygonDrawer(0.6);
            return drawer.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dimensions, font, new List<PointF>[] { shapePoints });
        }

        protected List<PointF> GetShapePoints()
        {
            List<PointF> basePoints = new List<PointF>()
            {
                new PointF((float)(-Width / 2), (float)(-Height / 2)),
                new PointF((float)(Width / 2), (float)(-Height / 2)),
                new PointF((float)(Width / 2), (float)(Height / 2)),
                new PointF((float)(-Width / 2), (float)(Height / 2)),
            };
            
            return basePoints;
        }

        protected override void ParseDimensions(double[] vpval)
        {
            // The array is allocated before the setters. The raw value at 40 + DimOffset is the
            // width and the next one is the height, the reverse of storage order.
            FemDimensions = new double[2];
            Height = vpval[41 + DimOffset];
            Width = vpval[40 + DimOffset];
        }

        protected override void InitDimensionsNames()
        {
            // Names follow storage slot order.
            DimensionsNames = new[] {"h", "w"};
        }

        public FemShapeNastranBar(double height, double width) : base("")
        {
            FemDimensions = new double[2];
            Height = height;
            Width = width;
        }

        public override double CalculateCentroidY()
        {
            // Horizontal orientations measure Y across the width and Z across the height; the
            // other orientations swap them.
            return IsOrientationHorizontal() ? Width/2 : Height/2;
        }

        public override double CalculateCentroidZ()
        {
            return IsOrientationHorizontal() ? Height / 2 : Width / 2;
        }

        public FemShapeNastranBar(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        public override List<PointPair> GetPointPairs()
        {
            // The corners are centred on the origin, and the four pairs close the loop back to p1.
            Point3D p1 = new Point3D(-Width / 2, -Height / 2, 0);
            Point3D p2 = new Point3D(Width / 2, -Height / 2, 0);
            Point3D p3 = new Point3D(Width / 2, Height / 2, 0);
            Point3D p4 = new Point3D(-Width / 2, Height / 2, 0);

            List<PointPair> pairs = new List<PointPair>()
            {
                new PointPair(p1, p2),
                new PointPair(p2, p3),
                new PointPair(p3, p4),
                new PointPair(p4, p1)
            };
            return pairs;
        }

        public override List<double> GetThicknessesForEachPart()
        {
            // One zero per edge pair, matching the four pairs from GetPointPairs.
            return new List<double>()
            {
                0, 0, 0, 0
            };
        }

        public override double GetThickness()
        {
            // The shorter side serves as the thickness, for example 20 for a 20 by 50 bar.
            return System.Math.Min(Width, Height);
        }

        public double[] GetDimensions() => new[] { Dim1, Dim2, Dim3, Dim4, Dim5, Dim6};

        public double GetArea()
        {
            return Width*Height;
        }
    }
}
