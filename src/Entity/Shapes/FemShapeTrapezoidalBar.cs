/*
 * Describes a solid trapezoidal bar defined by its height and two parallel widths, kept in a
 * three-slot FemDimensions array filled from consecutive positions of a value array. Width reports
 * the wider of the two. The class draws the outline with its dimensions and places the centroid
 * with the trapezoid formula. It builds the outline as four point pairs around the centroid and
 * the neutral-axis offsets, swapping local Y and Z by orientation. An area, a smallest-dimension
 * thickness and a six-slot dimension array complete the interface members.
 */
using Entity.Shapes;
using ModelInterface;
using ModelInterface.Shape;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Entity.Shapes
{
    public class FemShapeTrapezoidalBar : FemShape, IFemapDimensions, IShapeAreaCalculated
    {
        #region Properties
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.TrapezoidalBar;
        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Stiffened;
        public override double Height { get => FemDimensions[0]; protected set => FemDimensions[0] = value; }
        public override double Width => WidthBottom > WidthTop ? WidthBottom : WidthTop;
        public double WidthTop { get => FemDimensions[1]; private set => FemDimensions[1] = value; }
        public double WidthBottom { get => FemDimensions[2]; private set => FemDimensions[2] = value; }
        public override ShapeType Type => ShapeType.TrapezoidalBarSection;
        #endregion
        public override Bitmap GetPicture => Entity.Properties.Resources.TrapezoidalBar;

        #region ParseDimensions
        protected override void ParseDimensions(double[] vpval)
        {
            // The array must exist before the private setters run, because each one writes
            // straight into its slot.
            FemDimensions = new double[3];
            Height = vpval[40 + DimOffset];
            WidthTop = vpval[41 + DimOffset];
            WidthBottom = vpval[42 + DimOffset];
        }
        protected override void InitDimensionsNames()
        {
            DimensionsNames = new string[3] { "h", "wt", "wb" };
        }
        #endregion

        #region CentroidOffsetY,CentroidOffsetZ
        public override double CalculateCentroidY()
        {
            return IsOrientationHorizontal() ? CalculateCentroidLocalY() : CalculateCentroidLocalZ();
        }
        public override double CalculateCentroidZ()
        {
            return IsOrientationHorizontal() ? CalculateCentroidLocalZ() : CalculateCentroidLocalY();
        }
        /// <summary>
        /// The trapezoid is symmetric about its middle, so the centroid lies half the wider width
        /// from that width's left end.
        /// </summary>
        private double CalculateCentroidLocalY()
        {
            return Math.Max(WidthBottom, WidthTop) / 2;
        }
        /// <summary>
        /// Distance from the WidthBottom edge. With Height 90, WidthTop 20 and WidthBottom 40, this
        /// is 90 × 80 / 180 = 40, nearer the wider edge. If both widths are zero, the division
        /// yields NaN.
        /// </summary>
        private double CalculateCentroidLocalZ()
        {
            return Height * (2 * WidthTop + WidthBottom) / (3 * (WidthTop + WidthBottom));
        }
        #endregion

        public FemShapeTrapezoidalBar(double[] vpval, bool endA) : base(vpval, endA) { }

        #region GetDescriptionPicture

        public override System.Drawing.Bitmap GetDescriptionPicture(int width,
            int height, 
            bool showAxis, 
            bool showPoints, 
            bool showPointNumbers,
            Font font)
        {
            // The outline comes with three annotations: the height along the right end of the
            // bottom width, the top width at y = -Height/2, and the bottom width at y = +Height/2.
            List<PointF> points = GetShapePoints();
            List<DimensionsHolder> dimensions = new List<DimensionsHolder>()
            {
                { new DimensionsHolder(Height, DimensionsDrawer.TypeOfLine.VerticalArrow, new PointF((float)(WidthBottom/2),(float)(-Height/2)),new PointF((float)(WidthBottom/2),(float)(Height/2))) },
                { new DimensionsHolder(WidthTop, DimensionsDrawer.TypeOfLine.HorizontalValueAtTop, new PointF((float)(WidthTop/2),(float)(-Height/2)),new PointF((float)(-WidthTop/2),(float)(-Height/2))) },
                { new DimensionsHolder(WidthBottom, DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom, new PointF((float)(WidthBottom/2),(float)(Height/2)),new PointF((float)(-WidthBottom/2),(float)(Height/2))) }
            };

            PolygonDrawer testDrawer = new PolygonDrawer();
            // The section is solid, so the plain GetBitmap is used rather than the hole variant.
            return testDrawer.GetBitmap(width, height,Width,Height, Orientation, IsNastranSection, dimensions, font, points);
        }
        /// <summary>
        /// The corners run top-left, top-right, bottom-right, bottom-left, with the WidthTop edge
        /// at y = -Height/2.
        /// </summary>
        protected List<PointF> GetShapePoints()
        {
            List<PointF> points = new List<PointF>
            {
                new PointF((float) (-WidthTop/2), (float) (-Height/2)),
                new PointF((float) ( WidthTop/2), (float) (-Height/2)),
                new PointF((float) ( WidthBottom/2), (float) ( Height/2)),
                new PointF((float) (-WidthBottom/2), (float) ( Height/2)),
            };
            return points;
        }
        #endregion

        #region Geometry
        /// <summary>
        /// The neutral-axis offsets are added to every corner. In the Left and Right orientations
        /// the Y and Z offsets are exchanged so they follow the turned section.
        /// </summary>
        public override List<PointPair> GetPointPairs()
        {
            double offsetY = 0;
            double offsetZ = 0;

            if (Orientation == OrientDirection.Down | Orientation == OrientDirection.Up)
            {
                offsetY += NeutralAxisOffsetY;
                offsetZ += NeutralAxisOffsetZ;
            }
            else if (Orientation == OrientDirection.Left | Orientation == OrientDirection.Right)
            {
                offsetY += NeutralAxisOffsetZ;
                offsetZ += NeutralAxisOffsetY;
            }
            Point3D a = null;Point3D b = null;Point3D c = null;Point3D d = null;
            // The WidthBottom edge sits at minus the centroid distance, and the WidthTop edge lies
            // Height further on. With Height 90, widths 20 and 40, a centroid of 40 and no
            // offsets, the Down branch gives a(-20,-40), b(20,-40), c(10,50), d(-10,50). Up and
            // Left mirror these corners, and Right and Left use CalculateCentroidY instead of
            // CalculateCentroidZ. If no branch matches, the corners stay null.
            if (Orientation == OrientDirection.Down)
            {
                a = new Point3D(-WidthBottom / 2 + offsetY, - CalculateCentroidZ() + offsetZ, 0);
                b = new Point3D( WidthBottom / 2 + offsetY, - CalculateCentroidZ() + offsetZ, 0);
                // WidthBottom/2 - (WidthBottom/2 - WidthTop/2) reduces to WidthTop/2; the same
                // reduction appears in every branch.
                c = new Point3D( WidthBottom / 2 - (WidthBottom/2-WidthTop/2) + offsetY, - CalculateCentroidZ() + Height + offsetZ, 0);
                d = new Point3D(-WidthBottom / 2 + (WidthBottom/2-WidthTop/2) + offsetY, - CalculateCentroidZ() + Height + offsetZ, 0);
            }
            else if (Orientation == OrientDirection.Up)
            {
                a = new Point3D( WidthBottom / 2 + offsetY,  CalculateCentroidZ() + offsetZ, 0);
                b = new Point3D(-WidthBottom / 2 + offsetY,  CalculateCentroidZ() + offsetZ, 0);
                c = new Point3D(-WidthBottom / 2 + (WidthBottom / 2 - WidthTop / 2) + offsetY, CalculateCentroidZ() - Height + offsetZ, 0);
                d = new Point3D( WidthBottom / 2 - (WidthBottom / 2 - WidthTop / 2) + offsetY, CalculateCentroidZ() - Height + offsetZ, 0);
            }
            else if (Orientation == OrientDirection.Right)
            {
                a = new Point3D(-WidthBottom / 2 + offsetY, -CalculateCentroidY() + offsetZ, 0);
                b = new Point3D( WidthBottom / 2 + offsetY, -CalculateCentroidY() + offsetZ, 0);
                c = new Point3D( WidthBottom / 2 - (+WidthBottom / 2 - WidthTop / 2) + offsetY, -CalculateCentroidY() + Height + offsetZ, 0);
                d = new Point3D(-WidthBottom / 2 + (+WidthBottom / 2 - WidthTop / 2) + offsetY, -CalculateCentroidY() + Height + offsetZ, 0);
            }
            else if (Orientation == OrientDirection.Left)
            {
                a = new Point3D( WidthBottom / 2 + offsetY, CalculateCentroidY() + offsetZ, 0);
                b = new Point3D(-WidthBottom / 2 + offsetY, CalculateCentroidY() + offsetZ, 0);
                c = new Point3D(-WidthBottom / 2 + (+WidthBottom / 2 - WidthTop / 2) + offsetY, CalculateCentroidY() - Height + offsetZ, 0);
                d = new Point3D( WidthBottom / 2 - (+WidthBottom / 2 - WidthTop / 2) + offsetY, CalculateCentroidY() - Height + offsetZ, 0);
            }
            List<PointPair> points = new List<PointPair>()
            {
                new PointPair(a, b),
                new PointPair(b, c),
                new PointPair(c, d),
                new PointPair(d, a)
            };
            return points;
        }
        #endregion

        /// <summary>
        /// Returns one zero per side of the outline.
        /// </summary>
        public override List<double> GetThicknessesForEachPart()
        {
            return new List<double>()
            {
                0,0,0,0
            };
        }

        /// <summary>
        /// Returns the smallest of the two widths and the height.
        /// </summary>
        public override double GetThickness()
        {
            return new double[] { WidthTop, WidthBottom, Height }.Min();
        }

        public double[] GetDimensions()
        {
            // Layout: Height, WidthTop, WidthBottom, then three zero slots.
            return new double[] { Height, WidthTop, WidthBottom, 0, 0, 0};
        }

        public double GetArea()
        {
            // Mean width times height. Height 90 with widths 20 and 40 gives 2700.
            return Height * ((WidthBottom + WidthTop) / 2);
        }
    }
}
