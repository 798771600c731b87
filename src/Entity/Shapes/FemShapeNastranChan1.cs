/*
 * Describes a channel cross-section built from six stored dimensions: height, two flange widths,
 * two flange thicknesses and the web thickness. From these it derives an outline with dimension
 * arrows for drawing, a six-value dimension list with an area, and centre-line segments with one
 * thickness per segment. Every dimension property reads and writes one fixed slot of
 * FemDimensions, so that array must be allocated before any setter runs; the parser and both value
 * constructors do this first. The outline and the arrows share one frame where the web's outer
 * face sits at x = maxFlange / 2. The centre-line points are shifted by the centroid and by the
 * neutral-axis offsets from the base class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ModelInterface;
using ModelInterface.Shape;

namespace Entity.Shapes
{
    public class FemShapeNastranChan1 : FemShapeChannelBase, IShapeNastran, IShapeAreaCalculated
    {
        #region Properties

        /// <summary>
        /// Flange overhang beyond the web; with Width 50 and WebThickness 5 this is 45.
        /// </summary>
        public double Dim1 => Width - WebThickness;

        public double Dim2 => Thickness;

        /// <summary>
        /// Clear depth between the flanges, using the base class's smaller flange thickness; Height
        /// 100 and MinFlangeThickness 4 give 92.
        /// </summary>
        public double Dim3 => Height - 2 * MinFlangeThickness;

        public double Dim4 => Height;

        /// <summary>
        /// Dim5 and Dim6 are fixed at zero and only fill the six-value layout returned by
        /// GetDimensions.
        /// </summary>
        public double Dim5 => 0;

        public double Dim6 => 0;
        
        public override Bitmap GetPicture => Properties.Resources.StandardChannel;

        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.CBeam;

        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Stiffened;

        #region Dimensions

        /// <summary>
        /// WebHeight aliases Height, so both read and write FemDimensions[0].
        /// </summary>
        public override double WebHeight
        {
            get => Height;
            protected set => Height = value;
        }

        public override double Height
        {
            get => FemDimensions[0];
            protected set => FemDimensions[0] = value;
        }

        /// <summary>
        /// Width aliases TopFlangeWidth in slot 1; the bottom flange width has its own slot 2 and
        /// is not changed through Width.
        /// </summary>
        public override double Width
        {
            get => TopFlangeWidth;
            protected set => TopFlangeWidth = value;   
        }

        public override double TopFlangeWidth
        {
            get => FemDimensions[1];
            protected set => FemDimensions[1] = value;
        }

        public override double BottomFlangeWidth
        {
            get => FemDimensions[2];

            protected set => FemDimensions[2] = value;
        }
        
        public override double TopFlangeThickness
        {
            get => FemDimensions[3];

            protected set => FemDimensions[3] = value;
        }

        /// <summary>
        /// Slot order follows InitDimensionsNames: index 4 holds the web thickness and index 5 the
        /// bottom flange thickness, so the thickness slots do not follow property order.
        /// </summary>
        public override double BottomFlangeThickness
        {
            get => FemDimensions[5];

            protected set => FemDimensions[5] = value;
        }

        public override double WebThickness
        {
            get => FemDimensions[4];

            protected set => FemDimensions[4] = value;
        }

        #endregion

        public override bool IsZAxisAlongWeb()
        {
            return false;
        }

        public override ShapeType Type => ShapeType.NastranChan1Section;

        #endregion
        
        #region Methods

        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
        {
            var shapePoints = GetShapePoints(WebHeight, TopFlangeWidth, BottomFlangeWidth, WebThickness, TopFlangeThickness, BottomFlangeThickness);

            // Both flanges are aligned to the web's outer face at x = maxFlange / 2, and each
            // offset moves a flange tip so it ends at maxFlange / 2 minus its own width. Example:
            // top 50 and bottom 40 give maxFlange 50, the top tip at -25 and the bottom tip at
            // -15.
            var maxFlange = Math.Max(TopFlangeWidth, BottomFlangeWidth);
            var bottomOffset = (maxFlange - BottomFlangeWidth) / 2;
            var topOffset = (maxFlange - TopFlangeWidth) / 2;

            // Six annotations: each flange width along its outer edge, the overall height on the
            // web side, the Thickness value measured inward from the web face, and each flange
            // thickness at a flange tip.
            var dimensionsHolders = new List<DimensionsHolder>
            {
                new DimensionsHolder(
                    TopFlangeWidth,
                    DimensionsDrawer.TypeOfLine.HorizontalValueAtTop,
                    new PointF((float)maxFlange / 2, (float)-WebHeight / 2),
                    new PointF((float)(-TopFlangeWidth / 2 + topOffset), (float)-WebHeight / 2)),

                new DimensionsHolder(
                    BottomFlangeWidth,
                    DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom,
                    new PointF((float)maxFlange / 2, (float)WebHeight / 2),
                    new PointF((float)(-BottomFlangeWidth / 2 + bottomOffset), (float)WebHeight / 2)),

                new DimensionsHolder(
                    WebHeight,
                    DimensionsDrawer.TypeOfLine.VerticalArrow,
                    new PointF((float)maxFlange / 2, (float)-WebHeight / 2),
                    new PointF((float)maxFlange / 2 , (float)WebHeight / 2)),

                new DimensionsHolder(
                    Thickness,
                    DimensionsDrawer.TypeOfLine.HorizontalInside,
                    new PointF((float)maxFlange / 2, (float)-WebHeight / 2),
                    new PointF((float)(maxFlange / 2 - Thickness), (float)-WebHeight / 2)),

                new DimensionsHolder(
                    TopFlangeThickness,
                    DimensionsDrawer.TypeOfLine.VerticalInside,
                    new PointF((float)(-TopFlangeWidth / 2 + topOffset), (float)-WebHeight / 2),
                    new PointF((float)(-TopFlangeWidth / 2 + topOffset), (float)(-WebHeight / 2 + TopFlangeThickness))),

                new DimensionsHolder(
                    BottomFlangeThickness,
                    DimensionsDrawer.TypeOfLine.VerticalInside,
                    new PointF((float)(-TopFlangeWidth / 2 + bottomOffset), (float)(WebHeight / 2 - TopFlangeThickness)),
                    new PointF((float)(-TopFlangeWidth / 2 + bottomOffset), (float)WebHeight / 2)),
            };

            var polygonDrawer = new PolygonDrawer();

            // The bitmap is scaled to the overall Width and Height, with the outline passed as a
            // single polygon.
            return polygonDrawer.GetBitmap(width, height, Width, Height, Orientation, 
                IsNastranSection, dimensionsHolders, font, new []{ shapePoints } );
        }

        /// <summary>
        /// Returns eight vertices in order: the top flange's inner tip, the inner web face at top
        /// and bottom, the bottom flange's inner and outer tips, the two outer web corners, and
        /// finally the top flange's outer tip. The first point is not repeated at the end.
        /// </summary>
        private static List<PointF> GetShapePoints(double webHeight, double topFlangeWidth, double bottomFlangeWidth,
            double webThickness, double topFlangeThickness, double bottomFlangeThickness)
        {
            var shapePoints = new List<PointF>();
            
            var maxFlange = Math.Max(topFlangeWidth, bottomFlangeWidth);
            
            var topOffset = (maxFlange - topFlangeWidth) / 2;
            var bottomOffset = (maxFlange - bottomFlangeWidth) / 2;
            
            shapePoints.Add(new PointF((float)(-topFlangeWidth / 2 + topOffset), (float)(-webHeight / 2 + topFlangeThickness)));
            shapePoints.Add(new PointF((float)(maxFlange / 2 - webThickness), (float)(-webHeight / 2 + topFlangeThickness)));
            shapePoints.Add(new PointF((float)(maxFlange / 2 - webThickness), (float)(webHeight / 2 - bottomFlangeThickness)));
            shapePoints.Add(new PointF((float)(-bottomFlangeWidth / 2 + bottomOffset), (float)(webHeight / 2 - bottomFlangeThickness)));
            shapePoints.Add(new PointF((float)(-bottomFlangeWidth / 2 + bottomOffset), (float)webHeight / 2));
            shapePoints.Add(new PointF((float)maxFlange / 2, (float)webHeight / 2));
            shapePoints.Add(new PointF((float)maxFlange / 2, (float)-webHeight / 2));
            shapePoints.Add(new PointF((float)(-topFlangeWidth / 2 + topOffset), (float)-webHeight / 2));
            
            return shapePoints;
        }

        /// <summary>
        /// Fills the six slots from raw values at positions 40 to 43, shifted by DimOffset. Both
        /// flanges receive the same width and thickness, so the parsed section is symmetric about
        /// its mid-height.
        /// </summary>
        protected override void ParseDimensions(double[] vpval)
        {
            FemDimensions = new double[6];
            Height = vpval[43 + DimOffset];
            // The flange width is the sum of two raw values, rounded to six decimals; raw 45 and 5
            // give 50.
            var topFlangeWidth = Math.Round(vpval[41 + DimOffset] + vpval[40 + DimOffset], 6);
            TopFlangeWidth = topFlangeWidth;
            BottomFlangeWidth = topFlangeWidth;
            // Each flange thickness is half the difference between the full height and the raw
            // value at 42 + DimOffset; raw 100 and 92 give 4.
            var topFlangeThickness = Math.Round((vpval[43 + DimOffset] - vpval[42 + DimOffset]) / 2, 6);
            TopFlangeThickness = topFlangeThickness;
            BottomFlangeThickness = topFlangeThickness;
            Thickness = vpval[41 + DimOffset];
        }

        protected override void InitDimensionsNames()
        {
            DimensionsNames = new[]
            {
                "h", "wt", "wb", "tf2", "tw", "tf1"
            };
        }
        
        #endregion

        #region Constructors

        /// <summary>
        /// Dimension setup is left to the base constructor, which receives the raw values and the
        /// end flag.
        /// </summary>
        public FemShapeNastranChan1(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        public FemShapeNastranChan1(double height, double width, double thicknessWeb, double thicknessFlange) : base("")
        {
            // The array must be sized to six slots first, because each setter below writes a fixed
            // index.
            FemDimensions = new double[6];
            
            Height = height;
            TopFlangeWidth = width;
            BottomFlangeWidth = width;
            TopFlangeThickness = thicknessFlange;
            BottomFlangeThickness = thicknessFlange;
            WebThickness = thicknessWeb;
        }

        public FemShapeNastranChan1(ShapeParametersNastranChan1 parameters) : base("")
        {
            FemDimensions = new double[6];

            Height = parameters.Height;
            TopFlangeWidth = parameters.Width;
            BottomFlangeWidth = parameters.Width;
            TopFlangeThickness = parameters.ThicknessFlange;
            BottomFlangeThickness = parameters.ThicknessFlange;
            WebThickness = parameters.ThicknessWeb;
        }
        #endregion
        
        #region NastranMethods

        public override List<PointPair> GetPointPairs()
        {
            // Moves points from the section's geometric centre to centroid-relative coordinates,
            // then adds the neutral-axis offset. Example: Width 50, centroid Z 20 and offset 0
            // give offsetZ 5.
            var offsetZ = Width / 2 + NeutralAxisOffsetZ - CalculateCentroidZ();
            var offsetY = Height / 2 + NeutralAxisOffsetY - CalculateCentroidY();
            // Each point lies on a plate mid-line. Flange points sit half the smaller flange
            // thickness inside the top or bottom face. Web points sit half of Thickness inside the
            // web face at -MinFlangeWidth / 2.
            var topFlangePoint = new Point3D(MinFlangeWidth / 2 + offsetZ, -Height / 2 + MinFlangeThickness / 2 + offsetY, 0);
            var webUpPoint = new Point3D(-MinFlangeWidth / 2 + Thickness / 2 + offsetZ, -Height / 2 + MinFlangeThickness / 2 + offsetY, 0);
            var webDownPoint = new Point3D(-MinFlangeWidth / 2 + Thickness / 2 + offsetZ, Height / 2 - MinFlangeThickness / 2 + offsetY, 0);
            var bottomFlangePoint = new Point3D(MinFlangeWidth / 2 + offsetZ, Height / 2 - MinFlangeThickness / 2 + offsetY, 0);

            
            // Three chained segments: top flange to web top, down the web, then web bottom to
            // bottom flange. Adjacent segments share end points, so the centre-line is continuous.
            var pointPairs = new List<PointPair>
            {
                new PointPair(topFlangePoint, webUpPoint),
                new PointPair(webUpPoint, webDownPoint),
                new PointPair(webDownPoint, bottomFlangePoint)
            };
            return pointPairs;
        }
        
        public override List<double> GetThicknessesForEachPart()
        {
            // One thickness per segment from GetPointPairs, in list order.
            return new List<double>
            {
                BottomFlangeThickness,
                WebThickness,
                TopFlangeThickness
            };
        }

        #region Implementation of IDimensions

        public double[] GetDimensions()
        {
            // Six values in the fixed Dim1 to Dim6 order.
            return new []{ Dim1, Dim2, Dim3, Dim4, Dim5, Dim6 };
        }

        #region Implementation of IShapeAreaCalculated

        public double GetArea()
        {
            // The full bounding rectangle minus the open slot between the flanges. Example: Height
            // 100, Width 50, web 5, Thickness 5 and MinFlangeThickness 4 give Dim1 45 and Dim3 92,
            // so 100 * 50 - 92 * 45 = 860.
            return Dim4 * (Dim1 + Dim2) - Dim3 * Dim1;
        }

        #endregion

        #endregion

        #endregion
    }

    /// <summary>
    /// Plain value holder for the four channel inputs; both channel classes accept it in a
    /// constructor.
    /// </summary>
    public struct ShapeParametersNastranChan1
    {
        public double Height { get; set; }

        public double Width { get; set; }

        public double ThicknessFlange { get; set; }

        public double ThicknessWeb { get; set; }
    }
}
