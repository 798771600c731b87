/*
 * Models a solid regular hexagon from one radius, stored in FemDimensions slot 0 and read from
 * slot 40 past DimOffset. The outline, the six boundary segments and the area all come from
 * vertices at multiples of 60 degrees on that radius. The corners lie on the local horizontal
 * axis, so the bounding box is 2·Radius wide and Radius·√3 high.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ModelInterface;
using Shape = ModelInterface.Shape;
using DaltedorShapeType = ModelInterface.Shape.DaltedorShapeType;

namespace Entity.Shapes {
    public class FemShapeHexBar : FemShape, IShapeRadius, ModelInterface.Shape.IFemapDimensions, IShapeAreaCalculated {

        #region Properties
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.HexagonalBar;

        public override Bitmap GetPicture => Properties.Resources.HexBar;

        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;

        /// <summary>
        /// Height is the flat-to-flat size and Width the corner-to-corner size: Radius 10 gives
        /// 17.32 and 20.
        /// </summary>
        public override double Height => Radius * Math.Sqrt(3);
        public override double Width => 2 * Radius;
        public double Radius { get => FemDimensions[0]; private set => FemDimensions[0] = value; }

        public override Shape.ShapeType Type => Shape.ShapeType.HexBarSection;
        #endregion

        /// <summary>
        /// The single annotation runs from the centre to the vertex at 120 degrees, (-Radius/2,
        /// Radius·√3/2), and is labelled with Radius.
        /// </summary>
        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font) {
            var points = GetShapePoints();
            var dims = new System.Collections.Generic.List<DimensionsHolder>(){
                new DimensionsHolder(Radius, DimensionsDrawer.TypeOfLine.HorizontalLine, new PointF(0,0),
                    new PointF((float)(Radius * Math.Cos(2 * Math.PI/3)),(float) (Radius * Math.Sin(2 * Math.PI /3))))
            };
            PolygonDrawer drawer = new PolygonDrawer();
            return drawer.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dims, font, points);
        }

        /// <summary>
        /// Steps from 0 to 360 inclusive, so seven points come out and the last repeats the first,
        /// closing the outline.
        /// </summary>
        private System.Collections.Generic.List<PointF> GetShapePoints() {
            System.Collections.Generic.List<PointF> shapePoints = new System.Collections.Generic.List<PointF>();
            for (int i = 0; i <= 360; i += 60) {
                double angle = (i * Math.PI / 180);
                shapePoints.Add(new PointF((float)(Radius * Math.Cos(angle)), (float)(Radius * Math.Sin(angle))));
            }
            return shapePoints;
        }

        protected override void ParseDimensions(double[] vpval) {
            this.FemDimensions = new double[1];
            Radius = vpval[40 + this.DimOffset];
        }
        protected override void InitDimensionsNames() {
            DimensionsNames = new string[] { "r" };
        }

        /// <summary>
        /// Returns half the bounding box in each direction, swapped when not horizontal: Radius 10
        /// gives 10 and 8.66.
        /// </summary>
        public override double CalculateCentroidY() {
            return IsOrientationHorizontal() ? Radius : Math.Sqrt(3) * Radius / 2;
        }

        public override double CalculateCentroidZ() {
            return IsOrientationHorizontal() ? Math.Sqrt(3) * Radius / 2 : Radius;
        }

        public FemShapeHexBar(double[] vpval, bool endA) : base(vpval, endA) { }

        /// <summary>
        /// The segments follow the outer boundary from the vertex at 300 degrees round and back to
        /// it, centred on the origin with no centroid shift.
        /// </summary>
        public override System.Collections.Generic.List<PointPair> GetPointPairs() {
            Point3D point1 = new Point3D(
            Radius * Math.Cos(5 * Math.PI / 3),
            Radius * Math.Sin(5 * Math.PI / 3), 0);

            Point3D point2 = new Point3D(
            Radius * Math.Cos(0),
            Radius * Math.Sin(0), 0);

            Point3D point3 = new Point3D(
            Radius * Math.Cos(1 * Math.PI / 3),
            Radius * Math.Sin(1 * Math.PI / 3), 0);

            Point3D point4 = new Point3D(
            Radius * Math.Cos(2 * Math.PI / 3),
            Radius * Math.Sin(2 * Math.PI / 3), 0);

            Point3D point5 = new Point3D(
            Radius * Math.Cos(3 * Math.PI / 3),
            Radius * Math.Sin(3 * Math.PI / 3), 0);

            Point3D point6 = new Point3D(
            Radius * Math.Cos(4 * Math.PI / 3),
            Radius * Math.Sin(4 * Math.PI / 3), 0);

            return new System.Collections.Generic.List<PointPair>() { new PointPair(point1, point2), new PointPair(point2, point3), new PointPair(point3, point4),
                new PointPair(point4, point5), new PointPair(point5, point6), new PointPair(point6, point1)};
        }

        /// <summary>
        /// Holds six zeros, one per segment of GetPointPairs.
        /// </summary>
        public override System.Collections.Generic.List<double> GetThicknessesForEachPart() {

            return new System.Collections.Generic.List<double>(6) { 0, 0, 0, 0, 0, 0 };
        }

        /// <summary>
        /// For a positive Radius, Height (√3·Radius) is below Width, so this returns Height, the
        /// full flat-to-flat size.
        /// </summary>
        public override double GetThickness() {
            return Math.Min(Height, Width);
        }

        /// <summary>
        /// Uses the same six-slot layout as the hat section; only position 0 is filled.
        /// </summary>
        public double[] GetDimensions() {

            return new double[] { Radius, 0, 0, 0,0, 0 };
        }

        /// <summary>
        /// Computes the area of a regular hexagon, (3√3/2)·Radius²: Radius 10 gives about 259.81.
        /// </summary>
        public double GetArea() {
            return (3 * Math.Sqrt(3) / 2) * Math.Pow(Radius, 2);
        }
    }
}
