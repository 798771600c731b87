/*
 * Describes a rectangular tube whose four walls share one thickness, stored with height and width
 * in a three-slot FemDimensions array. The dimensions come either from a value array read at fixed
 * indices shifted by DimOffset or from an explicit height, width and thickness. Centroid, moduli
 * and symmetric-section maths are inherited from FemShapeRectangularTubeBase. This class supplies
 * the dimension storage, a description bitmap with a hole, the wall mid-line outline as point
 * pairs, the per-wall thicknesses and a closed-form area.
 */
using Entity.Shapes;
using ModelInterface;
using ModelInterface.Shape;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Entity.Shapes
{
    public class FemShapeRectangularTube : FemShapeRectangularTubeBase, IShapeThickness, IFemapDimensions, IShapeAreaCalculated
    {
        #region Properties
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.RectangularTube;
        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Stiffened;
        public override ShapeType Type => ShapeType.RectangularTubeSection;
        /// <summary>
        /// Slot 0 holds the height and slot 1 the width.
        /// </summary>
        public override double Height { get => FemDimensions[0]; protected set => FemDimensions[0] = value; }
        public override double Width { get => FemDimensions[1]; protected set => FemDimensions[1] = value; }
        /// <summary>
        /// All four side thicknesses and Thickness below read and write slot 2. The walls are
        /// therefore always equal, and setting any one of them sets them all.
        /// </summary>
        public override double ThicknessLeft { get => FemDimensions[2]; protected set => FemDimensions[2] = value; }
        public override double ThicknessTop { get => FemDimensions[2]; protected set => FemDimensions[2] = value; }
        public override double ThicknessBottom { get => FemDimensions[2]; protected set => FemDimensions[2] = value; }
        public override double ThicknessRight { get => FemDimensions[2]; protected set => FemDimensions[2] = value; }
        public double Thickness { get => FemDimensions[2]; set => FemDimensions[2] = value; }
        #endregion

        #region Methods
        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
        {
            // The outer and inner rectangles together outline the tube wall, and GetBitmapHole
            // receives both.
            List<PointF> points = GetShapePoints();
            List<PointF> innerPoints = GetShapeInnerPoints();
            // There are three annotations: the width across the edge at y = -Height/2, the height
            // up the right edge, and the wall thickness measured inward from the corner at
            // (-Width/2, -Height/2).
            List<DimensionsHolder> dimensions = new List<DimensionsHolder>()
            {
                { new DimensionsHolder(Width, DimensionsDrawer.TypeOfLine.HorizontalValueAtTop, new PointF((float)(Width/2),(float)( -Height/2)),new PointF((float)(-Width/2), (float)(-Height/2))) },
                { new DimensionsHolder(Height, DimensionsDrawer.TypeOfLine.VerticalArrow, new PointF((float)(Width/2),(float)(-Height/2)),new PointF((float)(Width/2),(float)(Height/2))) },
                { new DimensionsHolder(ThicknessLeft,DimensionsDrawer.TypeOfLine.HorizontalInside,new PointF((float)(-Width/2+ThicknessLeft),(float)(-Height/2)),new PointF((float)(-Width/2),(float)(-Height/2)))}
            };
            PolygonDrawer testDrawer = new PolygonDrawer();
            return testDrawer.GetBitmapHole(width, height, Width, Height, points, innerPoints, Orientation, IsNastranSection, dimensions, font);
        }
        public override Bitmap GetPicture => Entity.Properties.Resources.RectangularTube;
        #endregion

        #region GetPointPairs
        /// <summary>
        /// Returns the four sides of the rectangle through the wall mid-lines, placed around the
        /// centroid, with each corner half a wall thickness inside the outer edge. Take Width 100,
        /// Height 200, thickness 10, with the centroid methods returning 50 and 100. The Down
        /// branch then gives a(-45,-95), b(45,-95), c(45,95) and d(-45,95). The other orientations
        /// reorder the corners or swap the roles of centroid Y and Z.
        /// </summary>
        public override List<PointPair> GetPointPairs()
        {
            Point3D a = null;
            Point3D b = null;
            Point3D c = null;
            Point3D d = null;
            // If Orientation matches none of the four branches, a to d stay null and the pairs are
            // built from null corners.
            if (Orientation == OrientDirection.Down)
            {
                a = new Point3D(-CalculateCentroidY() + ThicknessLeft / 2, - CalculateCentroidZ() + ThicknessLeft/2, 0);
                b = new Point3D(+ CalculateCentroidY() - ThicknessLeft/2, - CalculateCentroidZ() + ThicknessLeft/2, 0);
                c = new Point3D(+ CalculateCentroidY() - ThicknessLeft/2, + CalculateCentroidZ() - ThicknessLeft/2, 0);
                d = new Point3D(- CalculateCentroidY() + ThicknessLeft/2, + CalculateCentroidZ() - ThicknessLeft/2, 0);
            }
            else if (Orientation == OrientDirection.Up)
            {
                a = new Point3D(CalculateCentroidY()-ThicknessLeft / 2, CalculateCentroidZ()-ThicknessLeft / 2, 0);
                b = new Point3D(-CalculateCentroidY() + ThicknessLeft / 2, CalculateCentroidZ() - ThicknessLeft / 2, 0);
                c = new Point3D(-CalculateCentroidY() + ThicknessLeft / 2, - CalculateCentroidZ() + ThicknessLeft / 2, 0);
                d = new Point3D(CalculateCentroidY() - ThicknessLeft / 2, - CalculateCentroidZ() + ThicknessLeft/2, 0);
            }
            else if (Orientation == OrientDirection.Right)
            {
                a = new Point3D(-CalculateCentroidZ() + ThicknessLeft/2, -CalculateCentroidY() + ThicknessLeft / 2, 0);
                b = new Point3D( CalculateCentroidZ() - ThicknessLeft / 2,-CalculateCentroidY() + ThicknessLeft / 2, 0);
                c = new Point3D( CalculateCentroidZ() - ThicknessLeft / 2, CalculateCentroidY() - ThicknessLeft / 2, 0);
                d = new Point3D(-CalculateCentroidZ() + ThicknessLeft / 2, CalculateCentroidY() - ThicknessLeft / 2, 0);
            }
            else if (Orientation == OrientDirection.Left)
            {
                a = new Point3D( CalculateCentroidZ() -ThicknessLeft / 2, CalculateCentroidY() - ThicknessLeft / 2, 0);
                b = new Point3D(-CalculateCentroidZ() +ThicknessLeft/2, CalculateCentroidY() - ThicknessLeft / 2, 0);
                c = new Point3D(-CalculateCentroidZ() +ThicknessLeft/2, -CalculateCentroidY() + ThicknessLeft / 2, 0);
                d = new Point3D(CalculateCentroidZ() - ThicknessLeft/2, -CalculateCentroidY() + ThicknessLeft / 2, 0);
            }
            // The pairs close the loop a-b-c-d-a, with one pair per wall.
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

        #region Thickness
        public override List<double> GetThicknessesForEachPart()
        {
            return new List<double>()
            {
                ThicknessLeft, ThicknessLeft, ThicknessLeft, ThicknessLeft
            };
        }
        #endregion

        protected override void ParseDimensions(double[] vpval)
        {
            // The array must exist before the property setters run, because each setter writes
            // straight into its slot.
            FemDimensions = new double[3];
            Height = vpval[40 + DimOffset];
            Width = vpval[41 + DimOffset];
            Thickness = vpval[45 + DimOffset];
        }
        protected override void InitDimensionsNames()
        {
            DimensionsNames = new string[3] { "h", "w", "t" };
        }

        public FemShapeRectangularTube(double[] vpval, bool endA) : base(vpval, endA) { }

        /// <summary>
        /// Builds a tube from explicit sizes, passing an empty title to the base.
        /// </summary>
        public FemShapeRectangularTube(double height, double width, double thickness) : base("")
        {
            FemDimensions = new double[3];
            Height = height;
            Width = width;
            Thickness = thickness;
        }

        public double[] GetDimensions()
        {
            // Layout: height, width, three zero slots, then the thickness in the sixth position.
            return new double[] { Height, Width, 0, 0, 0, Thickness };
        }

        public double GetArea()
        {
            // Outer rectangle minus the hollow. Height 200, Width 100 and thickness 10 give 20000
            // - 180 × 80 = 5600.
            return Height * Width - (Height - 2 * Thickness) * (Width - 2 * Thickness);
        }
    }
}
