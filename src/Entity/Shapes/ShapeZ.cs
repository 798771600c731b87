/*
 * Models a Z-shaped beam section from six dimensions kept in FemDimensions, and derives from them
 * a drawing, a mid-thickness centreline and a centroid. Dimensions arrive through ShapeParametersZ
 * or through ParseDimensions reading a flat value array. Both paths fill a freshly allocated
 * six-slot array, since each dimension property reads and writes a fixed slot of it.
 * GetShapePoints gives an eight-vertex outline centred on the origin, which GetDescriptionPicture
 * hands to PolygonDrawer with dimension lines. GetPointPairs builds three centreline segments
 * placed relative to the centroid, choosing axes and signs by Orientation, and
 * GetThicknessesForEachPart lists their thicknesses in the same order.
 */
using ModelInterface;
using ModelInterface.Shape;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;

namespace Entity.Shapes
{
    /// <summary>
    /// Input for the FemShapeZ constructor. Thickness is the web thickness, while ThicknessTop and
    /// ThicknessBottom belong to the flanges.
    /// </summary>
    public struct ShapeParametersZ
    {
        public double Height { get; set; }
        public double WidthTop { get; set; }
        public double WidthBottom { get; set; }
        public double ThicknessTop { get; set; }
        public double ThicknessBottom { get; set; }

        public double Thickness { get; set; }
    }

    /// <summary>
    ///     Simple Z beam, specified by six dimensions.
    ///     ThicknessTop and Thickness are measured perpendicularly to the top and bottom flange part element.
    ///         _|
    ///        |		
    /// </summary>
    public class FemShapeZ : FemShape, IShapeThickness, IFemapDimensions
    {
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.Z;
        public override Bitmap GetPicture { get => Properties.Resources.StandardZ; }

        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;

        /// <summary>
        /// FemDimensions layout: slot 0 height, 1 top width, 2 bottom width, 3 top flange
        /// thickness, 4 web thickness, 5 bottom flange thickness. Slots 4 and 5 are in the reverse
        /// of the order used by ParseDimensions, the constructor and GetDimensions.
        /// </summary>
        public override double Height
        {
            get => FemDimensions[0];
            protected set => FemDimensions[0] = value;
        }

        /// <summary>
        /// The flanges meet over the web, so its thickness is counted once: WidthTop 50,
        /// WidthBottom 60 and Thickness 5 give 105.
        /// </summary>
        public override double Width => WidthBottom + WidthTop - this.Thickness;

        public double WidthTop
        {
            get => FemDimensions[1];
            set => FemDimensions[1] = value;
        }

        public double WidthBottom
        {
            get => FemDimensions[2];
            set => FemDimensions[2] = value;
        }

        public double ThicknessTop
        {
            get => FemDimensions[3];
            set => FemDimensions[3] = value;
        }

        public double ThicknessBottom
        {
            get => FemDimensions[5];
            set => FemDimensions[5] = value;
        }

        public double Thickness
        {
            get => FemDimensions[4];
            private set => FemDimensions[4] = value;
        }

        public override ShapeType Type => ShapeType.ZSection;


        /// <summary>
        /// Dimension lines use the same origin-centred model coordinates as the outline, with
        /// negative y on the top flange side, and PolygonDrawer maps both to pixels.
        /// IsNastranSection is passed as the left-handed coordinate flag.
        /// </summary>
        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis,
            bool showPoints, bool showPointNumbers, Font font)
        {
            var shapePoints = GetShapePoints();
            var dimensionsHolders = new List<DimensionsHolder>
            {
                new DimensionsHolder(WidthTop, DimensionsDrawer.TypeOfLine.HorizontalValueAtTop, 
                new PointF((float)(this.Width / 2), (float)(-this.Height / 2)),
                new PointF((float)(this.Width / 2 - this.WidthTop), (float)(-this.Height / 2))),
                new DimensionsHolder(Height, DimensionsDrawer.TypeOfLine.VerticalArrow, 
                new PointF((float)(this.Width / 2), (float)(-this.Height / 2)),
                new PointF((float)(this.Width / 2), (float)(this.Height / 2))),
                new DimensionsHolder(WidthBottom, DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom, 
                new PointF((float)(-this.Width / 2 + this.WidthBottom), (float)(this.Height / 2)), 
                new PointF((float)(-this.Width / 2), (float)(this.Height / 2))),
                new DimensionsHolder(Thickness, DimensionsDrawer.TypeOfLine.HorizontalInside,
                new PointF((float)(this.Width / 2 - this.WidthTop + Thickness), (float)(-this.Height / 2 + ThicknessTop)),
                new PointF((float)(this.Width / 2 - this.WidthTop), (float)(-this.Height / 2 + ThicknessTop))),
                new DimensionsHolder(ThicknessTop, DimensionsDrawer.TypeOfLine.VerticalInside,
                new PointF((float)(-this.Width / 2 + this.WidthBottom - Thickness), (float)(-this.Height / 2)),
                new PointF((float)(-this.Width / 2 + this.WidthBottom - Thickness), (float)(-this.Height / 2 + ThicknessTop))),
                new DimensionsHolder(ThicknessBottom, DimensionsDrawer.TypeOfLine.VerticalInside,
                new PointF((float)(-this.Width / 2), (float)(this.Height / 2 - ThicknessBottom)),
                new PointF((float)(-this.Width / 2), (float)(this.Height / 2)))
            };
            // A new drawer is made per call; on a drawing failure it returns an empty bitmap
            // instead of throwing.
            PolygonDrawer drawer = new PolygonDrawer();
            return drawer.GetBitmap(width, height, this.Width, this.Height, Orientation, IsNastranSection, dimensionsHolders, font, shapePoints);
        }

        /// <summary>
        /// Traces the outline starting from the top flange's outer corner at (Width/2, -Height/2).
        /// With Width 105, WidthTop 50, WidthBottom 60 and Thickness 5, the web spans x 2.5 to 7.5,
        /// the top flange x 2.5 to 52.5, and the bottom flange x -52.5 to 7.5.
        /// </summary>
        protected List<PointF> GetShapePoints()
        {
            var shapePoints = new List<PointF>
            {
                new PointF((float)(this.Width / 2), (float)(-this.Height / 2)),
                new PointF((float)(this.Width / 2), (float)(-this.Height / 2 + ThicknessTop)),
                new PointF((float)(this.Width / 2 - this.WidthTop + Thickness), (float)(-this.Height / 2 + ThicknessTop)),
                new PointF((float)(this.Width / 2 - this.WidthTop + Thickness), (float)(this.Height / 2)),
                new PointF((float)(-this.Width / 2), (float)(this.Height / 2)),
                new PointF((float)(-this.Width / 2), (float)(this.Height / 2 - ThicknessBottom)),
                new PointF((float)(-this.Width / 2 + this.WidthBottom - Thickness), (float)(this.Height / 2 - ThicknessBottom)),
                new PointF((float)(-this.Width / 2 + this.WidthBottom - Thickness), (float)(-this.Height / 2))
            };
            return shapePoints;
        }

        /// <summary>
        /// Returns the mid-thickness centreline as three chained segments: top flange, web and
        /// bottom flange. Local offsets run from the top flange's free edge (y 0) toward the bottom
        /// flange's far end, and upward from the bottom face (z 0). This is the same frame
        /// CalculateCentroidLocalY and CalculateCentroidLocalZ use, so subtracting the centroid
        /// places the line relative to it.
        /// </summary>
        public override List<PointPair> GetPointPairs()
        {
            // Left and Down add the neutral axis offsets to the matching axes. Right and Up add
            // them crossed, with the Z offset on the first coordinate and the Y offset on the
            // second.
            double yOffset = 0;
            double zOffset = 0;
            if (this.Orientation == OrientDirection.Left || this.Orientation == OrientDirection.Down)
            {
                yOffset += NeutralAxisOffsetY;
                zOffset += NeutralAxisOffsetZ;
            }
            else if (this.Orientation == OrientDirection.Right || this.Orientation == OrientDirection.Up)
            {
                yOffset += NeutralAxisOffsetZ;
                zOffset += NeutralAxisOffsetY;
            }
            // Only the four orientations below assign these points; for any other value all four
            // stay null.
            Point3D point1TopFlange = null;
            Point3D point2TopFlange = null;
            Point3D point3WebPart = null;
            Point3D point4BottomFlange = null;
            if (this.Orientation == OrientDirection.Left) // 2 - Z | 1 - Y
            {
                point1TopFlange = new Point3D(
                    -CalculateCentroidY() + yOffset, -CalculateCentroidZ() + this.Height - this.ThicknessTop / 2 + zOffset, 0);
                point2TopFlange = new Point3D(-CalculateCentroidY() + this.WidthTop - this.Thickness / 2 + yOffset,
                    -CalculateCentroidZ() + this.Height - this.ThicknessTop / 2 + zOffset, 0);
                point3WebPart = new Point3D(-CalculateCentroidY() + this.WidthTop - this.Thickness / 2 + yOffset,
                    -CalculateCentroidZ() + this.ThicknessBottom / 2 + zOffset, 0);
                point4BottomFlange = new Point3D(-CalculateCentroidY() + this.WidthTop - this.Thickness + this.WidthBottom + yOffset,
                    -CalculateCentroidZ() + this.ThicknessBottom / 2 + zOffset, 0);
            }
            else if (this.Orientation == OrientDirection.Down) // 3 - Y | 2 -- Z
            {
                // Down negates both centroid-relative coordinates of the Left case, while the
                // offsets keep their sign.
                point1TopFlange = new Point3D(
                    CalculateCentroidY() + yOffset,
                    CalculateCentroidZ() - this.Height + this.ThicknessTop / 2 + zOffset,
                    0);
                point2TopFlange = new Point3D(
                    CalculateCentroidY() - this.WidthTop + this.Thickness / 2 + yOffset,
                    CalculateCentroidZ() - this.Height + this.ThicknessTop / 2 + zOffset,
                    0);
                point3WebPart = new Point3D(
                    CalculateCentroidY() - this.WidthTop + this.Thickness / 2 + yOffset,
                    CalculateCentroidZ() - this.ThicknessBottom / 2 + zOffset,
                    0);
                point4BottomFlange = new Point3D(
                    CalculateCentroidY() - this.WidthTop + this.Thickness - this.WidthBottom + yOffset,
                    CalculateCentroidZ() - this.ThicknessBottom / 2 + zOffset,
                    0);
            }
            else if (this.Orientation == OrientDirection.Right) // 0 - Z | 3 - Y
            {
                // Right negates the first coordinate of the Left pattern and bases it on
                // CalculateCentroidZ, with CalculateCentroidY in the second coordinate.
                point1TopFlange = new Point3D(
                    CalculateCentroidZ() + yOffset,
                    -CalculateCentroidY() + this.Height - this.ThicknessTop / 2 + zOffset,
                    0);
                point2TopFlange = new Point3D(
                    CalculateCentroidZ() - this.WidthTop + this.Thickness / 2 + yOffset,
                    -CalculateCentroidY() + this.Height - this.ThicknessTop / 2 + zOffset,
                    0);
                point3WebPart = new Point3D(
                    CalculateCentroidZ() - this.WidthTop + this.Thickness / 2 + yOffset,
                    -CalculateCentroidY() + this.ThicknessBottom / 2 + zOffset,
                    0);
                point4BottomFlange = new Point3D(
                    CalculateCentroidZ() - this.WidthTop + this.Thickness - this.WidthBottom + yOffset,
                    -CalculateCentroidY() + this.ThicknessBottom / 2 + zOffset,
                    0);
            }
            else if (this.Orientation == OrientDirection.Up) // 1 - Z | 0 - Y
            {
                // Up negates the second coordinate of the Left pattern, again with
                // CalculateCentroidZ in the first coordinate and CalculateCentroidY in the second.
                point1TopFlange = new Point3D(
                    -CalculateCentroidZ() + yOffset,
                    CalculateCentroidY() - this.Height + this.ThicknessTop / 2 + zOffset,
                    0);
                point2TopFlange = new Point3D(
                    -CalculateCentroidZ() + this.WidthTop - this.Thickness / 2 + yOffset,
                    CalculateCentroidY() - this.Height + this.ThicknessTop / 2 + zOffset,
                    0);
                point3WebPart = new Point3D(
                    -CalculateCentroidZ() + this.WidthTop - this.Thickness / 2 + yOffset,
                    CalculateCentroidY() - this.ThicknessBottom / 2 + zOffset,
                    0);
                point4BottomFlange = new Point3D(
                    -CalculateCentroidZ() + this.WidthTop - this.Thickness + this.WidthBottom + yOffset,
                    CalculateCentroidY() - this.ThicknessBottom / 2 + zOffset,
                    0);
            }
            // Adjacent segments share end points, so the three parts form one connected line.
            var pointPairs = new List<PointPair> { new PointPair(point1TopFlange, point2TopFlange), 
                new PointPair(point2TopFlange, point3WebPart), new PointPair(point3WebPart, point4BottomFlange) };
            return pointPairs;

        }

        /// <summary>
        /// Same order as the segments from GetPointPairs: top flange, web, bottom flange.
        /// </summary>
        public override List<double> GetThicknessesForEachPart()
        {
            return new List<double>() { ThicknessTop, Thickness, ThicknessBottom }; 
        }

        /// <summary>
        /// Reads six consecutive values starting at index 40 plus DimOffset, in the order height,
        /// top width, bottom width, top thickness, bottom thickness, web thickness. The array is
        /// reallocated first because each property setter writes into it.
        /// </summary>
        protected override void ParseDimensions(double[] vpval)
        {
            // Z
            FemDimensions = new double[6];
            Height = vpval[40 + DimOffset];
            WidthTop = vpval[41 + DimOffset];
            WidthBottom = vpval[42 + DimOffset];
            ThicknessTop = vpval[43 + DimOffset];
            ThicknessBottom = vpval[44 + DimOffset];
            Thickness = vpval[45 + DimOffset];
        }

        /// <summary>
        /// Names follow the storage slots, so tw is the web thickness in slot 4 and t1 is the
        /// bottom flange thickness in slot 5.
        /// </summary>
        protected override void InitDimensionsNames()
        {
            DimensionsNames = new string[] { "h", "wt", "wb", "t2", "tw", "t1" };
        }

        /// <summary>
        /// FemDimensions must be allocated before the setters run, since each setter indexes into
        /// it.
        /// </summary>
        public FemShapeZ(ShapeParametersZ parameters) : base("")
        {
            FemDimensions = new double[6];
            Height = parameters.Height;
            WidthTop = parameters.WidthTop;
            WidthBottom = parameters.WidthBottom;
            ThicknessTop = parameters.ThicknessTop;
            ThicknessBottom = parameters.ThicknessBottom;
            Thickness = parameters.Thickness;
        }

        /// <summary>
        /// Depending on IsOrientationHorizontal, the global Y centroid is either the local Y or the
        /// local Z one, and CalculateCentroidZ takes the other.
        /// </summary>
        public override double CalculateCentroidY()
        {
            return IsOrientationHorizontal() ? CalculateCentroidLocalY() : CalculateCentroidLocalZ();
        }

        public override double CalculateCentroidZ()
        {
            return IsOrientationHorizontal() ? CalculateCentroidLocalZ() : CalculateCentroidLocalY();
        }

        /// <summary>
        /// Takes the area-weighted mean of the three parts' centroids across the width, measured
        /// from the top flange's free edge. Flanges use their full widths, and the web uses only
        /// the height between them. Example: Height 100, WidthTop 50, WidthBottom 60 and all
        /// thicknesses 5 give areas 250, 450 and 300 and centroids 25, 47.5 and 75, so the result
        /// is 50125 / 1000 = 50.125.
        /// </summary>
        public double CalculateCentroidLocalY()
        {
            var areaTop = WidthTop * ThicknessTop;
            var areaWeb = (Height - (ThicknessTop + ThicknessBottom)) * Thickness;
            var areaBottom = WidthBottom * ThicknessBottom;

            var localCentroidTop = WidthTop / 2;
            var localCentroidWeb = WidthTop - Thickness / 2;
            var localCentroidBottom = WidthTop - Thickness + WidthBottom / 2;

            return (areaTop * localCentroidTop + areaWeb * localCentroidWeb + areaBottom * localCentroidBottom)
                / (areaTop + areaWeb + areaBottom);
        }

        /// <summary>
        /// Applies the same weighting over the height, measured from the bottom face. With the
        /// previous example the part centroids are 97.5, 50 and 2.5, giving 47625 / 1000 = 47.625.
        /// </summary>
        public double CalculateCentroidLocalZ()
        {
            var areaTop = WidthTop * ThicknessTop;
            var areaWeb = (Height - (ThicknessTop + ThicknessBottom)) * Thickness;
            var areaBottom = WidthBottom * ThicknessBottom;

            var localCentroidLocalTop = Height - ThicknessTop / 2;
            var localCentroidLocalWeb = ThicknessBottom + (Height - ThicknessTop - ThicknessBottom) / 2;
            var localCentroidLocalBottom = ThicknessBottom / 2;

            return (areaTop * localCentroidLocalTop + areaWeb * localCentroidLocalWeb + areaBottom * localCentroidLocalBottom)
                / (areaTop + areaWeb + areaBottom);
        }

        /// <summary>
        /// Passes vpval and endA straight to the base constructor and does nothing more.
        /// </summary>
        public FemShapeZ(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        /// <summary>
        /// Returns the values in input order, with the bottom flange thickness before the web
        /// thickness. This matches ShapeParametersZ and ParseDimensions rather than the storage
        /// slots.
        /// </summary>
        public double[] GetDimensions()
        {
            return new double[] { Height, WidthTop, WidthBottom, ThicknessTop, ThicknessBottom, Thickness };
        }
    }
}
