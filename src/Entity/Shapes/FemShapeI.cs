/*
 * Describes an I-section whose six dimensions live in the FemDimensions array. They are filled
 * from a raw value array, from explicit numbers or from a ShapeParametersNastranI. The named
 * properties read and write fixed slots of that array, so each constructor and ParseDimensions
 * allocates it before any setter runs. These dimensions feed a centred 12-vertex outline with
 * dimension arrows for the description bitmap, five centre-line segments whose order matches the
 * five entries of GetThicknessesForEachPart, the area and the dimension list. Centroids and
 * symmetric properties come from FemShapeIBase.
 */
using Common;
using ModelInterface;
using ModelInterface.Shape;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Entity.Shapes
{
    public class FemShapeI : FemShapeIBase, IFemapDimensions, IShapeAreaCalculated
    {
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.Ibeam;
        public override Bitmap GetPicture => Properties.Resources.BeamI;
        public override ModelInterface.SectionStiffenedType StiffenedType => SectionStiffenedType.Stiffened;
        /// <summary>
        /// Storage slots are 0 height, 1 top flange width, 2 bottom flange width, 3 top flange
        /// thickness, 4 web thickness and 5 bottom flange thickness. The web comes before the
        /// bottom flange thickness, matching the names in InitDimensionsNames.
        /// </summary>
        public override double Height { get => FemDimensions[0]; protected set => FemDimensions[0] = value; }
        /// <summary>
        /// The overall width is the wider flange, so flanges of 50 and 40 give 50. It also sets the
        /// horizontal extent of the description bitmap.
        /// </summary>
        public override double Width => Math.Max(TopFlangeWidth, BottomFlangeWidth);
        public override double TopFlangeWidth { get => FemDimensions[1]; protected set => FemDimensions[1] = value; }
        public override double BottomFlangeWidth { get => FemDimensions[2]; protected set => FemDimensions[2] = value; }
        public override double TopFlangeThickness { get => FemDimensions[3]; protected set => FemDimensions[3] = value; }
        public override double BottomFlangeThickness { get => FemDimensions[5]; protected set => FemDimensions[5] = value; }
        public override double WebThickness { get => FemDimensions[4]; protected set => FemDimensions[4] = value; }

        public override bool IsZAxisAlongWeb()
        {
            // The Z axis counts as running along the web exactly when the orientation is
            // horizontal. FemShapeIBase uses this answer to pick the major or minor symmetric
            // inertia and extreme fibre.
            return IsOrientationHorizontal();
        }

        public override ShapeType Type => ShapeType.Ishape;

        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
        {
            // WebHeight equals Height, so the outline spans the full depth with the flanges inside
            // it. It is centred on the origin with the top flange at negative y.
            List<PointF> shapePoints = GetShapePoints(WebHeight, TopFlangeWidth, BottomFlangeWidth, WebThickness, BottomFlangeThickness, TopFlangeThickness);
            // Each holder pairs a value with a line style and two end points in the same centred
            // frame as the outline. The list holds both flange widths along their outer edges, the
            // full height at the edge of the wider flange, and the web and flange thicknesses
            // drawn inside the section.
            List<DimensionsHolder> dimensions = new List<DimensionsHolder>()
            {
                new DimensionsHolder(TopFlangeWidth, DimensionsDrawer.TypeOfLine.HorizontalValueAtTop, new PointF((float) (TopFlangeWidth / 2), (float) (-WebHeight / 2)), new PointF((float)(-TopFlangeWidth / 2), (float)(-WebHeight / 2))),
                new DimensionsHolder(Height, DimensionsDrawer.TypeOfLine.VerticalArrow, new PointF((float) Math.Max(BottomFlangeWidth / 2, TopFlangeWidth / 2), (float) (-Height/ 2)), new PointF((float) Math.Max(BottomFlangeWidth / 2, TopFlangeWidth / 2), (float) (Height / 2))),
                new DimensionsHolder(BottomFlangeWidth, DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom, new PointF((float)(BottomFlangeWidth / 2), (float) (WebHeight / 2)), new PointF((float)(-BottomFlangeWidth / 2), (float)(WebHeight / 2))),
                new DimensionsHolder(WebThickness, DimensionsDrawer.TypeOfLine.HorizontalInside,
                    new PointF((float) (WebThickness / 2), (float) (-WebHeight / 2 + BottomFlangeThickness)),
                    new PointF((float) (-WebThickness / 2), (float) (-WebHeight / 2 + BottomFlangeThickness))),
                new DimensionsHolder(BottomFlangeThickness, DimensionsDrawer.TypeOfLine.VerticalInside,
                    new PointF((float)(-BottomFlangeWidth/2), (float) (WebHeight / 2 - BottomFlangeThickness)),
                    new PointF((float)(-BottomFlangeWidth/2), (float) (WebHeight / 2))),
                new DimensionsHolder(TopFlangeThickness, DimensionsDrawer.TypeOfLine.VerticalInside, new PointF((float) (-TopFlangeWidth / 2), (float) (-WebHeight / 2)),
                    new PointF((float) (-TopFlangeWidth / 2), (float) (-WebHeight / 2 + TopFlangeThickness)))
            };
            PolygonDrawer drawer = new PolygonDrawer();
            // The wider-flange width and the full height are passed as the section extents,
            // together with Orientation and IsNastranSection. The single outline is wrapped in an
            // array because the drawer takes a set of polygons.
            return drawer.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dimensions, font, new List<PointF>[] { shapePoints });
        }

        /// <summary>
        /// Walks the 12 corners once around the perimeter: from where the left web face meets the
        /// bottom flange, across the bottom flange, up the right web face, around the top flange
        /// and back to the left web face. The polygon closes from the last point to the first. For
        /// example, height 100, bottom flange thickness 8 and web 5 give a first vertex of (-2.5,
        /// 42).
        /// </summary>
        private static List<PointF> GetShapePoints(double webHeight, double topFlangeWidth, double bottomFlangeWidth, double webThickness, double bottomFlangeThickness, double topFlangeThickness)
        {
            List<PointF> basePoints = new List<PointF>()
            {
                new PointF((float)(-webThickness/2), (float)(webHeight/2 - bottomFlangeThickness)),
                new PointF((float)(-bottomFlangeWidth/2), (float)(webHeight/2 - bottomFlangeThickness)),
                new PointF((float)(-bottomFlangeWidth/2), (float)(webHeight/2)),
                new PointF((float)(bottomFlangeWidth/2), (float)(webHeight/2)),
                new PointF((float)(bottomFlangeWidth/2), (float)(webHeight/2 - bottomFlangeThickness)),
                new PointF((float)(webThickness/2), (float)(webHeight/2 - bottomFlangeThickness)),
                new PointF((float)(webThickness/2), (float)(-webHeight/2 + topFlangeThickness)),
                new PointF((float)(topFlangeWidth/2), (float)(-webHeight/2 + topFlangeThickness)),
                new PointF((float)(topFlangeWidth/2), (float)(-webHeight/2)),
                new PointF((float)(-topFlangeWidth/2), (float)(-webHeight/2)),
                new PointF((float)(-topFlangeWidth/2), (float)(-webHeight/2 + topFlangeThickness)),
                new PointF((float)(-webThickness/2), (float)(-webHeight/2 + topFlangeThickness))
            };

            return basePoints;
        }

        public override List<PointPair> GetPointPairs()
        {
            double gcsYOffset = 0; //offset stiffener for every orientation.
            double gcsZOffset = 0;
            // Right and Left add the neutral-axis offsets straight through. Up and Down swap them,
            // so the global Y offset takes the Z neutral-axis offset. Any other orientation leaves
            // both offsets at zero.
            if (Orientation == OrientDirection.Right)
            {
                gcsYOffset += NeutralAxisOffsetY;
                gcsZOffset += NeutralAxisOffsetZ;
            }
            else if (Orientation == OrientDirection.Up)
            {
                gcsYOffset += NeutralAxisOffsetZ;
                gcsZOffset += NeutralAxisOffsetY;
            }
            else if (Orientation == OrientDirection.Left)
            {
                gcsYOffset += NeutralAxisOffsetY;
                gcsZOffset += NeutralAxisOffsetZ;
            }
            else if (Orientation == OrientDirection.Down)
            {
                gcsYOffset += NeutralAxisOffsetZ;
                gcsZOffset += NeutralAxisOffsetY;
            }

            // p1, p2 and p3 lie on the top flange mid-thickness line and p4, p5 and p6 on the
            // bottom flange one. p2 and p4 share their first coordinate, so p2–p4 is the vertical
            // web line. If Orientation matches none of the four branches, all six stay null.
            Point3D p1 = null, p2 = null, p3 = null, p4 = null, p5 = null, p6 = null;
            // For Right, the first coordinate is taken relative to CalculateCentroidY and the
            // second relative to CalculateCentroidZ. The bottom flange runs from p5 at -CentroidY
            // to p6 at -CentroidY + BottomFlangeWidth, with p4 at its middle. The top flange line
            // sits at Height - TopFlangeThickness / 2 above -CentroidZ.
            if (Orientation == OrientDirection.Right)
            {
                p1 = new Point3D(-CalculateCentroidY() + (BottomFlangeWidth - TopFlangeWidth) / 2 + gcsYOffset, -CalculateCentroidZ() + Height - TopFlangeThickness / 2 + gcsZOffset, 0);
                p2 = new Point3D(-CalculateCentroidY() + BottomFlangeWidth / 2 + gcsYOffset, -CalculateCentroidZ() + Height - TopFlangeThickness / 2 + gcsZOffset, 0);
                p3 = new Point3D(CalculateCentroidY() - (BottomFlangeWidth - TopFlangeWidth) / 2 + gcsYOffset, -CalculateCentroidZ() + Height - TopFlangeThickness / 2 + gcsZOffset, 0);

                p4 = new Point3D(-CalculateCentroidY() + BottomFlangeWidth / 2 + gcsYOffset, -CalculateCentroidZ() + BottomFlangeThickness / 2 + gcsZOffset, 0);
                p5 = new Point3D(-CalculateCentroidY() + gcsYOffset, -CalculateCentroidZ() + BottomFlangeThickness / 2 + gcsZOffset, 0);
                p6 = new Point3D(-CalculateCentroidY() + BottomFlangeWidth + gcsYOffset, -CalculateCentroidZ() + BottomFlangeThickness / 2 + gcsZOffset, 0);
            }
            else if (Orientation == OrientDirection.Left)
            {
                // Left reuses the Right expressions with every centroid and dimension term
                // negated, which mirrors the nodes. The two offsets keep their sign.
                p1 = new Point3D(CalculateCentroidY() - (BottomFlangeWidth - TopFlangeWidth) / 2 + gcsYOffset, CalculateCentroidZ() - Height + TopFlangeThickness / 2 + gcsZOffset, 0);
                p2 = new Point3D(CalculateCentroidY() - BottomFlangeWidth / 2 + gcsYOffset, CalculateCentroidZ() - Height + TopFlangeThickness / 2 + gcsZOffset, 0);
                p3 = new Point3D(-CalculateCentroidY() + (BottomFlangeWidth - TopFlangeWidth) / 2 + gcsYOffset, CalculateCentroidZ() - Height + TopFlangeThickness / 2 + gcsZOffset, 0);

                p4 = new Point3D(CalculateCentroidY() - BottomFlangeWidth / 2 + gcsYOffset, CalculateCentroidZ() - BottomFlangeThickness / 2 + gcsZOffset, 0);
                p5 = new Point3D(CalculateCentroidY() + gcsYOffset, CalculateCentroidZ() - BottomFlangeThickness / 2 + gcsZOffset, 0);
                p6 = new Point3D(CalculateCentroidY() - BottomFlangeWidth + gcsYOffset, CalculateCentroidZ() - BottomFlangeThickness / 2 + gcsZOffset, 0);
            }
            else if (Orientation == OrientDirection.Up)
            {
                // Up and Down repeat the Right and Left patterns, with CalculateCentroidZ in the
                // first coordinate and CalculateCentroidY in the second.
                p1 = new Point3D(-CalculateCentroidZ() + (BottomFlangeWidth - TopFlangeWidth) / 2 + gcsYOffset, -CalculateCentroidY() + Height - TopFlangeThickness / 2 + gcsZOffset, 0);
                p2 = new Point3D(-CalculateCentroidZ() + BottomFlangeWidth / 2 + gcsYOffset, -CalculateCentroidY() + Height - TopFlangeThickness / 2 + gcsZOffset, 0);
                p3 = new Point3D(CalculateCentroidZ() - (BottomFlangeWidth - TopFlangeWidth) / 2 + gcsYOffset, -CalculateCentroidY() + Height - TopFlangeThickness / 2 + gcsZOffset, 0);

                p4 = new Point3D(-CalculateCentroidZ() + BottomFlangeWidth / 2 + gcsYOffset, -CalculateCentroidY() + BottomFlangeThickness / 2 + gcsZOffset, 0);
                p5 = new Point3D(-CalculateCentroidZ() + gcsYOffset, -CalculateCentroidY() + BottomFlangeThickness / 2 + gcsZOffset, 0);
                p6 = new Point3D(-CalculateCentroidZ() + BottomFlangeWidth + gcsYOffset, -CalculateCentroidY() + BottomFlangeThickness / 2 + gcsZOffset, 0);
            }
            else if (Orientation == OrientDirection.Down)
            {
                p1 = new Point3D(CalculateCentroidZ() - (BottomFlangeWidth - TopFlangeWidth) / 2 + gcsYOffset, CalculateCentroidY() - Height + TopFlangeThickness / 2 + gcsZOffset, 0);
                p2 = new Point3D(CalculateCentroidZ() - BottomFlangeWidth / 2 + gcsYOffset, CalculateCentroidY() - Height + TopFlangeThickness / 2 + gcsZOffset, 0);
                p3 = new Point3D(-CalculateCentroidZ() + (BottomFlangeWidth - TopFlangeWidth) / 2 + gcsYOffset, CalculateCentroidY() - Height + TopFlangeThickness / 2 + gcsZOffset, 0);

                p4 = new Point3D(CalculateCentroidZ() - BottomFlangeWidth / 2 + gcsYOffset, CalculateCentroidY() - BottomFlangeThickness / 2 + gcsZOffset, 0);
                p5 = new Point3D(CalculateCentroidZ() + gcsYOffset, CalculateCentroidY() - BottomFlangeThickness / 2 + gcsZOffset, 0);
                p6 = new Point3D(CalculateCentroidZ() - BottomFlangeWidth + gcsYOffset, CalculateCentroidY() - BottomFlangeThickness / 2 + gcsZOffset, 0);
            }

            // The order is fixed: two top flange pieces meeting at p2, the web p2–p4, then two
            // bottom flange pieces meeting at p4. GetThicknessesForEachPart returns one thickness
            // per entry in this same order, so the two lists must change together.
            List<PointPair> pairs = new List<PointPair>()
            {
                new PointPair(p1, p2), 
                new PointPair(p2, p3), 
                new PointPair(p2, p4), 
                new PointPair(p4, p5), 
                new PointPair(p4, p6), 
            };
            return pairs;
        }

        public override List<double> GetThicknessesForEachPart()
        {
            // Gives top flange, top flange, web, bottom flange, bottom flange, matching the pair
            // order above; Thickness reads WebThickness.
            return new List<double>()
            {TopFlangeThickness, TopFlangeThickness, Thickness, BottomFlangeThickness, BottomFlangeThickness};
        }

        protected override void ParseDimensions(double[] vpval)
        {
            // The array must exist before the setters below, because each writes to a fixed slot.
            // Six consecutive raw values from 40 + DimOffset are read as height, top width, bottom
            // width, top thickness, bottom thickness and web thickness. The setters put the last
            // two into slots 5 and 4.
            FemDimensions = new double[6];
            Height = vpval[40 + DimOffset];
            TopFlangeWidth = vpval[41 + DimOffset];
            BottomFlangeWidth = vpval[42 + DimOffset];
            TopFlangeThickness = vpval[43 + DimOffset];
            BottomFlangeThickness = vpval[44 + DimOffset];
            Thickness = vpval[45 + DimOffset];
        }

        protected override void InitDimensionsNames()
        {
            // Names follow storage slot order, so tf2 labels the top flange thickness, tw the web
            // and tf1 the bottom flange thickness.
            DimensionsNames = new[] {"h", "wt", "wb", "tf2", "tw", "tf1"};
        }

        public FemShapeI(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        /// <summary>
        /// Builds a shape with an empty title from explicit values, allocating the array first
        /// because every setter writes into it. The web thickness is the fourth argument but is
        /// stored in slot 4.
        /// </summary>
        public FemShapeI(double height, double widthTop, double widthBottom, double thicknessWeb,
            double thicknessTop, double thicknessBottom) : base("")
        {
            FemDimensions = new double[6];
            Height = height;
            TopFlangeWidth = widthTop;
            BottomFlangeWidth = widthBottom;
            TopFlangeThickness = thicknessTop;
            BottomFlangeThickness = thicknessBottom;
            Thickness = thicknessWeb;
        }

        /// <summary>
        /// Copies the six values from the parameters object, allocating the array first as the
        /// explicit constructor does.
        /// </summary>
        public FemShapeI(ShapeParametersNastranI parameters) : base("")
        {
            FemDimensions = new double[6];
            Height = parameters.Height;
            TopFlangeWidth = parameters.WidthTop;
            BottomFlangeWidth = parameters.WidthBottom;
            TopFlangeThickness = parameters.ThicknessTop;
            Thickness = parameters.Thickness;
            BottomFlangeThickness = parameters.ThicknessBottom;
        }

        public double[] GetDimensions()
        {
            // Returns the values in parse order rather than storage order: the bottom flange
            // thickness comes before the web thickness here.
            return new[] {Height, TopFlangeWidth, BottomFlangeWidth, TopFlangeThickness, BottomFlangeThickness, WebThickness};
        }

        public double GetArea()
        {
            // Sums both flange rectangles and the clear web between them. For example, height 100,
            // top flange 50 by 10, bottom flange 40 by 8 and web 5 give 500 + 320 + 82 × 5 = 1230.
            return TopFlangeWidth * TopFlangeThickness + BottomFlangeWidth * BottomFlangeThickness +
                   (Height - TopFlangeThickness - BottomFlangeThickness) * WebThickness;
        }
    }
}
