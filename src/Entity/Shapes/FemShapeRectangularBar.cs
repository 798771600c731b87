/*
 * Solid rectangular bar section whose Height and Width are stored in FemDimensions[0] and [1],
 * given either directly or read from a value array at positions 40 and 41 plus DimOffset. The
 * centroid, the corner order of the outline edges and the description picture all depend on
 * Orientation. The section has no plates, so its per-part thicknesses are zero and its thickness
 * and area come from the two sides alone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using ModelInterface;
using ModelInterface.Shape;
using Entity.Properties;
using System.Drawing.Drawing2D;

namespace Entity.Shapes
{
    /// <summary>
    /// Taisnstūra forma
    /// </summary>
    public class FemShapeRectangularBar : FemShape, IShapeRectangularBar, IFemapDimensions, IShapeAreaCalculated
    {
        /// <summary>
        /// Sekcijas forma
        /// </summary>
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.RectangleBar;

        /// <summary>
        /// Stinguma veids
        /// </summary>
        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;

        /// <summary>
        /// Korpusa augstums
        /// </summary>
        public override double Height { get => FemDimensions[0]; protected set => FemDimensions[0] = value; }

        /// <summary>
        /// Korpusa platums
        /// </summary>
        public override double Width { get => FemDimensions[1]; protected set => FemDimensions[1] = value; }

        /// <summary>
        /// Sekcijas lielākā daļa
        /// </summary>
        public double H { get => Math.Max(Height, Width); } 

        /// <summary>
        /// Sekcijas mazākā daļa
        /// </summary>
        public double B { get => Math.Min(Height, Width); }

        public override ShapeType Type
        {
            get => ShapeType.RectangularBarSection;
        }

        public override System.Drawing.Bitmap GetPicture
        {
            get => Resources.RectangularBar;
        }

        /// <summary>
        /// Datu parsēšana no floata vērtībām Femap
        /// </summary>
        /// <param name="vpval">Femap set dati</param>
        protected override void ParseDimensions(double[] vpval)
        {
            // Replaces the array before the Height and Width setters write into it. The setters
            // index FemDimensions directly and need two slots.
            FemDimensions = new double[2];

            // Only the two values at 40 + DimOffset and 41 + DimOffset are used. The rest of vpval
            // is ignored here.
            Height = vpval[40 + DimOffset];
            Width = vpval[41 + DimOffset];
        }

        /// <summary>
        /// Dimensiju nosaukumu uzstadīšana
        /// </summary>
        protected override void InitDimensionsNames()
        {
            // Names in FemDimensions order: height first, then width.
            DimensionsNames = new string[] { "h", "w" };
        }

        /// <summary>
        /// Jauna taisnstūres formas izveidošana no platuma un augstuma
        /// </summary>
        public FemShapeRectangularBar(double height, double width) : base("")
        {
            // Same two-slot layout as ParseDimensions, so both constructors give an identical
            // storage shape.
            FemDimensions = new double[2];
            Height = height;
            Width = width;

        }

        public override double CalculateCentroidY()
        {
            // Half of the side lying along Y for the current orientation. For a horizontal bar
            // that is Width / 2, otherwise Height / 2.
            return IsOrientationHorizontal() ? Width / 2 : Height / 2;
        }

        public override double CalculateCentroidZ()
        {
            // The complementary half-side. Together with CalculateCentroidY it gives the bar's
            // half-extents in the rotated frame.
            return IsOrientationHorizontal() ? Height / 2 : Width / 2;
        }

        /// <summary>
        /// Taisnstūra profials
        /// </summary>
        public FemShapeRectangularBar(double[] vpval, bool endA) : base(vpval, endA) { }

        /// <summary>
        /// Draws the outline from GetShapePoints with a width label along the bottom edge and a
        /// vertical arrow for the height along the right edge, all in coordinates centered on the
        /// origin. It renders through a PolygonDrawer created with 0.6, passing Orientation so the
        /// picture can follow the bar's rotation.
        /// </summary>
        public override Bitmap GetDescriptionPicture(
            int width,
            int height,
            bool showAxis,
            bool showPoints,
            bool showPointNumbers,
            Font font)
        {
            var r = GetShapePoints();

            var dimensionHolders = new List<DimensionsHolder>
            {
                new DimensionsHolder(
                    Width,
                    DimensionsDrawer.TypeOfLine.HorizontalValueAtTop,
                    new PointF((float)(Width/2), (float)(-Height/2)),
                    new PointF((float) (-Width / 2), (float)(-Height / 2))),
                new DimensionsHolder(
                    Height,
                    DimensionsDrawer.TypeOfLine.VerticalArrow,
                    new PointF((float)(Width / 2), (float)(-Height / 2)),
                    new PointF((float) (Width / 2), (float)(Height / 2)))
            };

            var drawer = new PolygonDrawer(0.6);

            return drawer.GetBitmap(
                width,
                height,
                Width,
                Height,
                Orientation,
                IsNastranSection,
                dimensionHolders,
                font,
                r);
        }

        protected List<PointF> GetShapePoints()
        {
            var r1 = new List<PointF>
            {
                new PointF((float) (-Width / 2), (float)(-Height / 2)),
                new PointF((float) (Width / 2), (float)(-Height / 2)),
                new PointF((float) (Width / 2), (float)(Height / 2)),
                new PointF((float) (-Width / 2), (float)(Height / 2))
            };

            return r1;
        }

        /// <summary>
        /// Izveido sekcijas formu
        /// </summary>
        public override List<PointPair> GetPointPairs()
        {
            Point3D point1 = null, point2 = null, point3 = null, point4 = null;
            // Right keeps the half-extents as (Y, Z). Left starts from the opposite corner, which
            // is the same rectangle traversed rotated by 180°. Up and Down swap Y and Z and are
            // each other's 180° turn. Only these four directions assign corners.
            if (Orientation == OrientDirection.Right)
            {
                point1 = new Point3D(-CalculateCentroidY(), -CalculateCentroidZ(), 0);
                point2 = new Point3D(CalculateCentroidY(), -CalculateCentroidZ(), 0);
                point3 = new Point3D(CalculateCentroidY(), CalculateCentroidZ(), 0);
                point4 = new Point3D(-CalculateCentroidY(), CalculateCentroidZ(), 0);
            }
            else if (Orientation == OrientDirection.Left)
            {
                point1 = new Point3D(CalculateCentroidY(), CalculateCentroidZ(), 0);
                point2 = new Point3D(-CalculateCentroidY(), CalculateCentroidZ(), 0);
                point3 = new Point3D(-CalculateCentroidY(), -CalculateCentroidZ(), 0);
                point4 = new Point3D(CalculateCentroidY(), -CalculateCentroidZ(), 0);
            }
            else if (Orientation == OrientDirection.Up)
            {
                point1 = new Point3D(-CalculateCentroidZ(), -CalculateCentroidY(), 0);
                point2 = new Point3D(CalculateCentroidZ(), -CalculateCentroidY(), 0);
                point3 = new Point3D(CalculateCentroidZ(), CalculateCentroidY(), 0);
                point4 = new Point3D(-CalculateCentroidZ(), CalculateCentroidY(), 0);
            }
            else if (Orientation == OrientDirection.Down)
            {
                point1 = new Point3D(CalculateCentroidZ(), CalculateCentroidY(), 0);
                point2 = new Point3D(-CalculateCentroidZ(), CalculateCentroidY(), 0);
                point3 = new Point3D(-CalculateCentroidZ(), -CalculateCentroidY(), 0);
                point4 = new Point3D(CalculateCentroidZ(), -CalculateCentroidY(), 0);
            }
            // The four edges close the loop: 1 to 2, 2 to 3, 3 to 4, and 4 back to 1.
            var pointPairs = new List<PointPair> {
                new PointPair(point1, point2),
                new PointPair(point2, point3),
                new PointPair(point3, point4),
                new PointPair(point4, point1),
            };
            return pointPairs;
        }

        /// <summary>
        /// Atgriež sekciju biezumu vērtības katrā daļā 
        /// </summary>
        public override List<double> GetThicknessesForEachPart()
        {
            // One zero per part, since a solid bar has no separate plates.
            return new List<double> { 0, 0, 0, 0 };
        }

        public override double GetThickness()
        {
            // The smaller side serves as the thickness, the same value as B.
            return Math.Min(Height, Width);
        }

        public double[] GetDimensions()
        {
            // Six-slot layout with Height and Width first and the unused slots zero.
            return new double[] { Height, Width, 0, 0, 0, 0 };
        }

        public double GetArea()
        {
            // For example, 0.1 × 0.05 = 0.005.
            return Height * Width;
        }
    }
}
