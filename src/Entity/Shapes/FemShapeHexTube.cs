/*
 * Models a hexagonal tube as an outer regular hexagon of vertex radius Radius and an inner one of
 * vertex radius Radius - Thickness. Both have their corners on the local horizontal axis. The
 * values live in FemDimensions slots 0 and 1, filled either from value-array slots 40 and 45 past
 * DimOffset or directly by the two-argument constructor. The drawing uses both outlines.
 * GetPointPairs, GetThicknessesForEachPart and GetArea describe the wall: six segments on the
 * mid-radius and the area between the hexagons.
 */
using System;
using System.Drawing;
using ModelInterface;
using Shape = ModelInterface.Shape;
using DaltedorShapeType = ModelInterface.Shape.DaltedorShapeType;

namespace Entity.Shapes {
    public class FemShapeHexTube : FemShape, IShapeRadius, IShapeThickness, ModelInterface.Shape.IFemapDimensions, IShapeAreaCalculated {
        #region Properties
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.HexagonalTube;

        public override Bitmap GetPicture => Properties.Resources.HexTube;

        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;

        public override double Height => Radius * Math.Sqrt(3);
        public override double Width => 2 * Radius;
        public double Radius { get => FemDimensions[0]; private set => FemDimensions[0] = value; }
        public double Thickness { get => FemDimensions[1]; private set => FemDimensions[1] = value; }

        public override Shape.ShapeType Type => Shape.ShapeType.HexTubeSection;

        #endregion
        /// <summary>
        /// The thickness annotation runs up the vertical axis between the inner and outer flat
        /// edges, at y = (Radius - Thickness)·√3/2 and Radius·√3/2. The inner outline is passed to
        /// the drawer as the hole.
        /// </summary>
        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font) {
            var points = GetShapePoints();
            var innerPoints = GetShapeInneePoints();
            PolygonDrawer drawer = new PolygonDrawer();
            var dims = new System.Collections.Generic.List<DimensionsHolder>(){
                new DimensionsHolder(Radius, DimensionsDrawer.TypeOfLine.HorizontalLine, new PointF(0,0),
                    new PointF((float)(Radius * Math.Cos(2 * Math.PI/3)),(float) (Radius * Math.Sin(2 * Math.PI /3)))),
                new DimensionsHolder(Thickness, DimensionsDrawer.TypeOfLine.VerticalInsideWithouLines, new PointF(0, (float)((Radius - Thickness) * Math.Sin(2 * Math.PI / 3))),
                    new PointF(0,(float) (Radius * Math.Sin(2 * Math.PI /3))))
            };
            return drawer.GetBitmapHole(width, height, Width, Height, points, innerPoints, Orientation, IsNastranSection, dims, font);
        }

        /// <summary>
        /// Gives seven points from 0 to 360 degrees inclusive, the last repeating the first;
        /// GetShapeInneePoints repeats the loop on the reduced radius.
        /// </summary>
        protected System.Collections.Generic.List<PointF> GetShapePoints() {
            System.Collections.Generic.List<PointF> shapePoints = new System.Collections.Generic.List<PointF>();
            for (int i = 0; i <= 360; i += 60) {
                double angle = (i * Math.PI / 180);
                shapePoints.Add(new PointF((float)(Radius * Math.Cos(angle)), (float)(Radius * Math.Sin(angle))));
            }
            return shapePoints;
        }
        protected System.Collections.Generic.List<PointF> GetShapeInneePoints() {
            System.Collections.Generic.List<PointF> shapePoints = new System.Collections.Generic.List<PointF>();
            for (int i = 0; i <= 360; i += 60) {
                double angle = (i * Math.PI / 180);
                shapePoints.Add(new PointF((float)((Radius-Thickness) * Math.Cos(angle)), (float)((Radius-Thickness) * Math.Sin(angle))));
            }
            return shapePoints;
        }
        /// <summary>
        /// Here slot 45 past DimOffset holds the thickness, matching position 5 in GetDimensions.
        /// </summary>
        protected override void ParseDimensions(double[] vpval) {
            this.FemDimensions = new double[2];
            Radius = vpval[40 + this.DimOffset];
            Thickness = vpval[45 + this.DimOffset];
        }

        protected override void InitDimensionsNames() {
            DimensionsNames = new string[] { "r","t" };
        }

        /// <summary>
        /// The setters write into FemDimensions, so the two-slot array is allocated before they
        /// run.
        /// </summary>
        public FemShapeHexTube(double radius, double thickness) : base("") {
            this.FemDimensions = new double[2];
            this.Radius = radius;
            this.Thickness = thickness;
        }

        /// <summary>
        /// Same as the solid hexagon: half the outer bounding box, swapped when not horizontal.
        /// </summary>
        public override double CalculateCentroidY() {
            return IsOrientationHorizontal() ? Radius : Math.Sqrt(3) * Radius / 2;
        }

        public override double CalculateCentroidZ() {
            return IsOrientationHorizontal() ? Math.Sqrt(3) * Radius / 2 : Radius;
        }
        public FemShapeHexTube(double[] vpval, bool endA) : base(vpval, endA) { }


        /// <summary>
        /// The endpoints are vertices of the mid-wall hexagon at radius Radius - Thickness/2, going
        /// from 300 degrees round and back. Radius 10 and Thickness 1 put point2 at (9.5, 0).
        /// </summary>
        public override System.Collections.Generic.List<PointPair> GetPointPairs() {
            Point3D point1 = new Point3D(
           (Radius - Thickness/2) * Math.Cos(5 * Math.PI / 3),
           (Radius - Thickness / 2) * Math.Sin(5 * Math.PI / 3), 0);

            Point3D point2 = new Point3D(
            (Radius - Thickness / 2) * Math.Cos(0),
            (Radius - Thickness / 2) * Math.Sin(0), 0);

            Point3D point3 = new Point3D(
            (Radius - Thickness / 2) * Math.Cos(1 * Math.PI / 3),
            (Radius - Thickness / 2) * Math.Sin(1 * Math.PI / 3), 0);

            Point3D point4 = new Point3D(
            (Radius - Thickness / 2) * Math.Cos(2 * Math.PI / 3),
            (Radius - Thickness / 2) * Math.Sin(2 * Math.PI / 3), 0);

            Point3D point5 = new Point3D(
            (Radius - Thickness / 2) * Math.Cos(3 * Math.PI / 3),
            (Radius - Thickness / 2) * Math.Sin(3 * Math.PI / 3), 0);

            Point3D point6 = new Point3D(
            (Radius - Thickness / 2) * Math.Cos(4 * Math.PI / 3),
            (Radius - Thickness / 2) * Math.Sin(4 * Math.PI / 3), 0);

            return new System.Collections.Generic.List<PointPair>() { new PointPair(point1, point2), new PointPair(point2, point3), new PointPair(point3, point4),
                new PointPair(point4, point5), new PointPair(point5, point6), new PointPair(point6, point1)};
        }

        /// <summary>
        /// Gives one wall thickness for each of the six segments from GetPointPairs.
        /// </summary>
        public override System.Collections.Generic.List<double> GetThicknessesForEachPart() {

            return new System.Collections.Generic.List<double>(6) { Thickness, Thickness, Thickness, Thickness, Thickness, Thickness };
        }

        /// <summary>
        /// Position 0 holds Radius and position 5 holds Thickness, mirroring value-array slots 40
        /// and 45.
        /// </summary>
        public double[] GetDimensions() {

            return new double[] { Radius, 0,0,0,0, Thickness };
        }
        /// <summary>
        /// Takes the outer hexagon area minus the inner one: Radius 10 and Thickness 1 give 2.598 ·
        /// (100 - 81) ≈ 49.36.
        /// </summary>
        public double GetArea() {
            var tempValue = (3 * Math.Sqrt(3) / 2);
            return tempValue * Math.Pow(Radius, 2) - tempValue * Math.Pow(Radius - Thickness, 2);
        }
    }
}
