/*
 * Models a hat-shaped section from four values held in FemDimensions: height, top width, bottom
 * width and thickness. ParseDimensions fills them from fixed slots of a value array. The drawing,
 * the centroid formulas and the five mid-thickness segments are all derived from those four
 * values. GetThicknessesForEachPart and GetDimensions report the same values back: one thickness
 * per segment, and a six-slot array laid out like the source slots.
 */
using System;
using System.Drawing;
using ModelInterface;
using Shape = ModelInterface.Shape;
using DaltedorShapeType = ModelInterface.Shape.DaltedorShapeType;

namespace Entity.Shapes {
    public class FemShapeHat : FemShape, IShapeThickness, ModelInterface.Shape.IFemapDimensions {
        #region Properties
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.Hat;

        public override Bitmap GetPicture => Properties.Resources.StandardHat;

        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;

        /// <summary>
        /// FemDimensions slots: 0 height, 1 top width, 2 bottom width, 3 thickness. Width is the
        /// bottom width, so the bounding box and the centroid use the flange span.
        /// </summary>
        public override double Height { get => FemDimensions[0]; protected set => FemDimensions[0] = value; }
        public override double Width => WidthBottom;
        public double WidthTop { get => FemDimensions[1]; set => FemDimensions[1] = value; }
        public double WidthBottom { get => FemDimensions[2]; set => FemDimensions[2] = value; }
        public double Thickness { get => FemDimensions[3]; private set => FemDimensions[3] = value; }

        public override Shape.ShapeType Type => Shape.ShapeType.HatSection;
        #endregion

        /// <summary>
        /// Works in a frame centred on the origin, with the crown edge at y = -Height/2 and the
        /// flange base at y = +Height/2. Top width is dimensioned along the crown, height at x =
        /// WidthBottom/2, bottom width along the base, and thickness on the left flange end.
        /// </summary>
        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font) {
            var points = GetShapePoints();
            var dims = new System.Collections.Generic.List<DimensionsHolder>(){
                new DimensionsHolder(WidthTop, DimensionsDrawer.TypeOfLine.HorizontalValueAtTop, new PointF((float)(WidthTop/2), (float)(-Height/2)), new PointF((float)((-WidthTop/2)), (float)((-Height/2)))),
                new DimensionsHolder(Height, DimensionsDrawer.TypeOfLine.VerticalArrow, new PointF((float)(WidthBottom/2), (float)(-Height/2)), new PointF((float)((WidthBottom/2)), (float)((Height/2)))),
                new DimensionsHolder(WidthBottom, DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom, new PointF((float)(WidthBottom/2), (float)(Height/2)), new PointF((float)((-WidthBottom/2)), (float)((Height/2)))),
                new DimensionsHolder(Thickness, DimensionsDrawer.TypeOfLine.VerticalInside,new PointF((float)(-WidthBottom/2), (float)((Height/2)-Thickness)), new PointF((float)((-WidthBottom/2)), (float)((Height/2))))
            };
            PolygonDrawer drawer = new PolygonDrawer();
            return drawer.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dims, font, points);
        }

        /// <summary>
        /// Lists twelve corners in order and does not repeat the first. It starts at the inner
        /// corner under the crown, goes down the inside of the left web and out along the base of
        /// the left flange. It then climbs the flange end to the outer web face, goes up to and
        /// across the crown, and mirrors down the right side. With Height 40, WidthTop 20,
        /// WidthBottom 60 and Thickness 2, the first point is (-8, -18).
        /// </summary>
        private System.Collections.Generic.List<PointF> GetShapePoints() {
            System.Collections.Generic.List<PointF> shapePoints = new System.Collections.Generic.List<PointF>(){
                new PointF((float)(-WidthTop/2+Thickness), (float)(-Height/2+Thickness)),
                new PointF((float)(-WidthTop/2+Thickness), (float)(Height/2)),
                new PointF((float)(-WidthBottom/2),(float)(Height/2)),
                new PointF((float)(-WidthBottom/2), (float)((Height/2)-Thickness)),
                new PointF((float)(-WidthTop/2), (float)((Height/2)-Thickness)),
                new PointF((float)(-WidthTop/2), (float)((-Height/2))),
                new PointF((float)(WidthTop/2), (float)((-Height/2))),
                new PointF((float)(WidthTop/2), (float)((Height/2)-Thickness)),
                new PointF((float)(WidthBottom/2), (float)((Height/2)-Thickness)),
                new PointF((float)(WidthBottom/2), (float)((Height/2))),
                new PointF((float)(WidthTop/2-Thickness), ((float)Height/2)),
                new PointF((float)(WidthTop/2-Thickness), (float)((-Height/2)+Thickness))
            };
            return shapePoints;
        }
        /// <summary>
        /// Reads slots 40, 41, 42 and 45 past DimOffset and skips 43 and 44. The array is allocated
        /// first because each property setter writes into it.
        /// </summary>
        protected override void ParseDimensions(double[] vpval) {
            this.FemDimensions = new double[4];
            Height = vpval[40 + this.DimOffset];
            WidthTop = vpval[41 + this.DimOffset];
            WidthBottom = vpval[42 + this.DimOffset];
            Thickness = vpval[45 + this.DimOffset];
        }

        /// <summary>
        /// Names follow the order of FemDimensions slots 0 to 3.
        /// </summary>
        protected override void InitDimensionsNames() {
            DimensionsNames = new string[] { "h", "wt", "wb", "t" };
        }

        /// <summary>
        /// Swaps the local axes when the orientation is not horizontal; CalculateCentroidZ does the
        /// reverse.
        /// </summary>
        public override double CalculateCentroidY() {
            return IsOrientationHorizontal() ? CalculateCentroidLocalY() : CalculateCentroidLocalZ();
        }

        public override double CalculateCentroidZ() {
            return IsOrientationHorizontal() ? CalculateCentroidLocalZ() : CalculateCentroidLocalY();
        }

        /// <summary>
        /// Splits the section into two flanges of area S1, two webs of area S2 between flange and
        /// crown, and the crown of area S3. Each flange is (Width - WidthTop)/2 + Thickness wide.
        /// It then averages their centres, weighted by area, measured from the left flange end. The
        /// pieces are mirrored pairs, so the result is Width/2. With the numbers above: flange
        /// width 22, S1 = 44, S2 = 72, S3 = 40, total 272, result 30. A zero Thickness gives NaN.
        /// </summary>
        private double CalculateCentroidLocalY() {
            double S1 = ((Width - WidthTop + 2 * Thickness) / 2) * Thickness;
            double S2 = (Height - 2 * Thickness) * Thickness;
            double S3 = WidthTop * Thickness;
            double result = (S1 * (((Width - WidthTop + 2 * Thickness) / 2) / 2) + S2 * (((Width - WidthTop + 2 * Thickness) / 2) - Thickness / 2) +
                S3 * Width / 2 + S2 * (Width - ((Width - WidthTop + 2 * Thickness) / 2) + Thickness / 2) +
                S1 * (Width - ((Width - WidthTop + 2 * Thickness) / 2) / 2)) / (2 * S1 + 2 * S2 + S3);
            return result;
        }

        /// <summary>
        /// Uses the same pieces measured from the flange base: flanges at Thickness/2, webs at
        /// mid-height plus Thickness, crown at Height - Thickness/2. With the numbers above: (88 +
        /// 2880 + 1560) / 272 ≈ 16.65, nearer the flanges than the crown.
        /// </summary>
        private double CalculateCentroidLocalZ() {
            double S1 = ((Width - WidthTop + 2 * Thickness) / 2) * Thickness;
            double S2 = (Height - 2 * Thickness) * Thickness;
            double S3 = WidthTop * Thickness;
            double result = (2 * S1 * Thickness / 2 + 2 * S2 * ((Height - 2 * Thickness) / 2 + Thickness) + S3 * (Height - Thickness / 2)) / (2 * S1 + 2 * S2 + S3);
            return result;
        }

        public FemShapeHat(double[] vpval, bool endA) : base(vpval, endA) { }
        /// <summary>
        /// Neutral axis offsets are used as Y/Z for Right and Left, swapped for Up, and swapped as
        /// absolute values for Down. For any other orientation the shifts stay zero and every point
        /// stays null.
        /// </summary>
        public override System.Collections.Generic.List<PointPair> GetPointPairs() {
            double ShiftY = 0;
            double ShiftZ = 0;
            if (Orientation == Shape.OrientDirection.Right || Orientation == Shape.OrientDirection.Left) {
                ShiftY += NeutralAxisOffsetY;
                ShiftZ += NeutralAxisOffsetZ;
            } else if (Orientation == Shape.OrientDirection.Up) {
                ShiftY += NeutralAxisOffsetZ;
                ShiftZ += NeutralAxisOffsetY;
            } else if (Orientation == Shape.OrientDirection.Down) {
                ShiftY += Math.Abs(NeutralAxisOffsetZ);
                ShiftZ += Math.Abs(NeutralAxisOffsetY);
            }
            Point3D point0 = null;
            Point3D point1 = null;
            Point3D point2 = null;
            Point3D point3 = null;
            Point3D point4 = null;
            Point3D point5 = null;
            // The six points follow the mid-thickness line: left flange end, left web foot, left
            // web top, right web top, right web foot, right flange end. Each is placed relative to
            // the centroid. Take Right with centroids 30 and 16.65, no shift and the numbers
            // above. Then point0 is (-30, -15.65), point1 (-9, -15.65), point2 (-9, 22.35), point3
            // (9, 22.35) and point5 (30, -15.65).
            if (Orientation == Shape.OrientDirection.Right) {
                point0 = new Point3D(-CalculateCentroidY() + ShiftY, -CalculateCentroidZ() + Thickness / 2 + ShiftZ, 0);
                point1 = new Point3D(-CalculateCentroidY() + (WidthBottom - WidthTop) / 2 + Thickness / 2 + ShiftY, -CalculateCentroidZ() + Thickness / 2 + ShiftZ, 0);
                point2 = new Point3D(-CalculateCentroidY() + (WidthBottom - WidthTop) / 2 + Thickness / 2 + ShiftY, -CalculateCentroidZ() + Height - Thickness / 2 + ShiftZ, 0);
                point3 = new Point3D(-CalculateCentroidY() + ((WidthBottom - WidthTop) / 2) + WidthTop - Thickness / 2 + ShiftY, -CalculateCentroidZ() + Height - Thickness / 2 + ShiftZ, 0);
                point4 = new Point3D(-CalculateCentroidY() + ((WidthBottom - WidthTop) / 2) + WidthTop - Thickness / 2 + ShiftY, -CalculateCentroidZ() + Thickness / 2 + ShiftZ, 0);
                point5 = new Point3D(-CalculateCentroidY() + WidthBottom + ShiftY, -CalculateCentroidZ() + Thickness / 2 + ShiftZ, 0);
            } else if (Orientation == Shape.OrientDirection.Left) {
                point0 = new Point3D(CalculateCentroidY() + ShiftY, CalculateCentroidZ() - Thickness / 2 + ShiftZ, 0);
                point1 = new Point3D(CalculateCentroidY() - (WidthBottom - WidthTop) / 2 - Thickness / 2 + ShiftY, CalculateCentroidZ() - Thickness / 2 + ShiftZ, 0);
                point2 = new Point3D(CalculateCentroidY() - (WidthBottom - WidthTop) / 2 - Thickness / 2 + ShiftY, CalculateCentroidZ() - Height + Thickness / 2 + ShiftZ, 0);
                point3 = new Point3D(CalculateCentroidY() - ((WidthBottom - WidthTop) / 2) - WidthTop + Thickness / 2 + ShiftY, CalculateCentroidZ() - Height + Thickness / 2 + ShiftZ, 0);
                point4 = new Point3D(CalculateCentroidY() - ((WidthBottom - WidthTop) / 2) - WidthTop + Thickness / 2 + ShiftY, CalculateCentroidZ() - Thickness / 2 + ShiftZ, 0);
                point5 = new Point3D(CalculateCentroidY() - WidthBottom + ShiftY, CalculateCentroidZ() - Thickness / 2 + ShiftZ, 0);
            } else if (Orientation == Shape.OrientDirection.Up) {
                point0 = new Point3D(-CalculateCentroidZ() + ShiftY, -CalculateCentroidY() + Thickness / 2 + ShiftZ, 0);
                point1 = new Point3D(-CalculateCentroidZ() + (WidthBottom - WidthTop) / 2 + Thickness / 2 + ShiftY, -CalculateCentroidY() + Thickness / 2 + ShiftZ, 0);
                point2 = new Point3D(-CalculateCentroidZ() + (WidthBottom - WidthTop) / 2 + Thickness / 2 + ShiftY, -CalculateCentroidY() + Height - Thickness / 2 + ShiftZ, 0);
                point3 = new Point3D(-CalculateCentroidZ() + ((WidthBottom - WidthTop) / 2) + WidthTop - Thickness / 2 + ShiftY, -CalculateCentroidY() + Height - Thickness / 2 + ShiftZ, 0);
                point4 = new Point3D(-CalculateCentroidZ() + ((WidthBottom - WidthTop) / 2) + WidthTop - Thickness / 2 + ShiftY, -CalculateCentroidY() + Thickness / 2 + ShiftZ, 0);
                point5 = new Point3D(-CalculateCentroidZ() + WidthBottom + ShiftY, -CalculateCentroidY() + Thickness / 2 + ShiftZ, 0);
            } else if (Orientation == Shape.OrientDirection.Down) {
                point0 = new Point3D(CalculateCentroidZ() + ShiftY, CalculateCentroidY() - Thickness / 2 + ShiftZ, 0);
                point1 = new Point3D(CalculateCentroidZ() - (WidthBottom - WidthTop) / 2 - Thickness / 2 + ShiftY, CalculateCentroidY() - Thickness / 2 + ShiftZ, 0);
                point2 = new Point3D(CalculateCentroidZ() - (WidthBottom - WidthTop) / 2 - Thickness / 2 + ShiftY, CalculateCentroidY() - Height + Thickness / 2 + ShiftZ, 0);
                point3 = new Point3D(CalculateCentroidZ() - ((WidthBottom - WidthTop) / 2) - WidthTop + Thickness / 2 + ShiftY, CalculateCentroidY() - Height + Thickness / 2 + ShiftZ, 0);
                point4 = new Point3D(CalculateCentroidZ() - ((WidthBottom - WidthTop) / 2) - WidthTop + Thickness / 2 + ShiftY, CalculateCentroidY() - Thickness / 2 + ShiftZ, 0);
                point5 = new Point3D(CalculateCentroidZ() - WidthBottom + ShiftY, CalculateCentroidY() - Thickness / 2 + ShiftZ, 0);
            }

            // Gives five segments in the order flange, web, crown, web, flange, matching
            // GetThicknessesForEachPart entry for entry.
            return new System.Collections.Generic.List<PointPair>() { new PointPair(point0, point1), new PointPair(point1, point2), new PointPair(point2, point3),
                new PointPair(point3, point4), new PointPair(point4, point5)};
        }

        public override System.Collections.Generic.List<double> GetThicknessesForEachPart() {

            return new System.Collections.Generic.List<double>(5) { Thickness, Thickness, Thickness, Thickness, Thickness };
        }

        /// <summary>
        /// Position i holds the value read from slot 40 + i past DimOffset, so positions 3 and 4
        /// stay zero.
        /// </summary>
        public double[] GetDimensions() {

            return new double[] {Height, WidthTop, WidthBottom, 0, 0, Thickness};
        }
    }
}
