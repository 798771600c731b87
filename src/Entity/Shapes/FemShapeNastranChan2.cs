/*
 * Describes a channel section turned so its web runs along the horizontal drawing axis, stored as
 * four dimensions: height, width, one flange thickness and the web thickness. Both flange widths
 * alias Width and both flange thicknesses alias one slot, so the section is always symmetric about
 * its web's mid-length. From these values it builds a rotated outline with dimension arrows, a
 * six-value dimension list, an area, and centre-line segments whose axes are swapped relative to
 * the upright channel. FemDimensions must be allocated with four slots before any dimension setter
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ModelInterface;
using ModelInterface.Shape;

namespace Entity.Shapes
{
    public class FemShapeNastranChan2 : FemShapeChannelBase, IShapeNastran, IShapeAreaCalculated
    {
        #region Properties

        /// <summary>
        /// Dim1 and Dim2 are the flange and web thicknesses, while Dim3 and Dim4 are the width and
        /// the height.
        /// </summary>
        public double Dim1 => TopFlangeThickness;

        public double Dim2 => WebThickness;

        public double Dim4 => Height;

        public double Dim3 => Width;

        public double Dim5 => 0;

        public double Dim6 => 0;
        
        public override Bitmap GetPicture => Properties.Resources.NastanChannel_Up;

        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.CBeam;

        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Stiffened;
        
        #region Dimensions
        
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

        public override double Width
        {
            get => FemDimensions[1];
            protected set => FemDimensions[1] = value;
        }

        /// <summary>
        /// Slot 2 holds the single flange thickness; TopFlangeThickness reads and writes this same
        /// slot.
        /// </summary>
        public override double BottomFlangeThickness
        {
            get => FemDimensions[2];

            protected set => FemDimensions[2] = value;
        }

        public override double WebThickness
        {
            get => FemDimensions[3];

            protected set => FemDimensions[3] = value;
        }

        public override double TopFlangeWidth
        {
            get => Width;
            protected set => Width = value;
        }

        public override double BottomFlangeWidth
        {
            get => Width;
            protected set => Width = value;
        }
        public override double TopFlangeThickness
        {
            get => BottomFlangeThickness;

            protected set => BottomFlangeThickness = value;
        }

        /// <summary>
        /// Ydistance maps to Width and Zdistance to Height, in line with the web lying along the Z
        /// axis.
        /// </summary>
        public override double Ydistance => Width;
        
        public override double Zdistance => Height;

        #endregion

        public override ShapeType Type => ShapeType.NastranChan2Section;

        #endregion
        
        #region Methods

        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers,
            Font font)
        {
            // Both flange widths come from TopFlangeWidth, which is Width, so maximum equals Width
            // and both offsets are zero.
            var tp = TopFlangeWidth;
            var bp = TopFlangeWidth;
            var hp = WebHeight;
            var shapePoints = GetShapePoints(hp, tp, bp, WebThickness, TopFlangeThickness, BottomFlangeThickness);

            var maximum = Math.Max(tp, bp);

            var offsetBp = (maximum - bp) / 2;
            var offsetTp = (maximum - tp) / 2;

            // Four annotations: the overall height along the web side, the width at the positive-x
            // end, the flange thickness at the flange tip, and the web thickness drawn 30 percent
            // of the height left of centre.
            var dimensionsHolders = new List<DimensionsHolder>
            {
                new DimensionsHolder(
                    hp,
                    DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom,
                    new PointF((float)hp / 2, (float)maximum / 2),
                    new PointF((float)-hp / 2, (float)maximum / 2)),

                new DimensionsHolder(
                    tp,
                    DimensionsDrawer.TypeOfLine.VerticalArrow,
                    new PointF((float) hp / 2, (float) (-bp / 2 + offsetBp)),
                    new PointF((float) hp / 2, (float) maximum / 2 )),

                new DimensionsHolder(
                    TopFlangeThickness,
                    DimensionsDrawer.TypeOfLine.HorizontalInsideWithLines,
                    new PointF((float) hp / 2 , (float) (-offsetTp - tp / 2)),
                    new PointF((float) (hp / 2 - MinFlangeThickness), (float) (-offsetTp - tp / 2))),

                new DimensionsHolder(
                    WebThickness,
                    DimensionsDrawer.TypeOfLine.VerticalInsideWithouLines,
                    new PointF((float) -hp * 0.30f, (float) (maximum / 2 - WebThickness)),
                    new PointF((float) -hp * 0.30f, (float) maximum / 2))
            };

            var polygonDrawer = new PolygonDrawer();

            // The outline spans Height along x and Width along y.
            return polygonDrawer.GetBitmap(width, height, Width, Height, Orientation,
                IsNastranSection, dimensionsHolders, font, new[] { shapePoints });
        }
        
        /// <summary>
        /// Same eight-vertex traversal as the upright channel with x and y swapped. The web lies
        /// along x, between y = maxFlange / 2 - webThickness and y = maxFlange / 2. The flanges
        /// stand at x = ±webHeight / 2 and extend toward negative y. Example: height 100, width 50,
        /// web 5 and flange 4 put the web between y 20 and 25 and the inner flange faces at x 46
        /// and -46.
        /// </summary>
        private static List<PointF> GetShapePoints(double webHeight, double topFlangeWidth, double bottomFlangeWidth,
            double webThickness, double topFlangeThickness, double bottomFlangeThickness)
        {
            var shapePoints = new List<PointF>();

            var maxFlange = Math.Max(topFlangeWidth, bottomFlangeWidth);

            var topOffset = (maxFlange - topFlangeWidth) / 2;
            var bottomOffset = (maxFlange - bottomFlangeWidth) / 2;

            shapePoints.Add(new PointF((float)(webHeight / 2 - topFlangeThickness), (float)(-topFlangeWidth / 2 + topOffset)));
            shapePoints.Add(new PointF((float)(webHeight / 2 - topFlangeThickness), (float)(maxFlange / 2 - webThickness)));
            shapePoints.Add(new PointF((float)(-webHeight / 2 + bottomFlangeThickness), (float) (maxFlange / 2 - webThickness)));
            shapePoints.Add(new PointF((float)(-webHeight / 2 + bottomFlangeThickness), (float)(-bottomFlangeWidth / 2 + bottomOffset)));
            shapePoints.Add(new PointF((float)-webHeight / 2, (float)(-bottomFlangeWidth / 2 + bottomOffset)));
            shapePoints.Add(new PointF((float)-webHeight / 2, (float)maxFlange / 2));
            shapePoints.Add(new PointF((float)webHeight / 2, (float)maxFlange / 2));
            shapePoints.Add(new PointF((float)webHeight / 2, (float)(-topFlangeWidth / 2 + topOffset)));

            return shapePoints;
        }

        /// <summary>
        /// Reads the four raw values directly, without rounding. The value at 40 + DimOffset goes
        /// into the shared flange-thickness slot through TopFlangeThickness.
        /// </summary>
        protected override void ParseDimensions(double[] vpval)
        {
            FemDimensions = new double[4];
            
            Height = vpval[43 + DimOffset];
            Width = vpval[42 + DimOffset];
            TopFlangeThickness = vpval[40 + DimOffset];
            WebThickness = vpval[41 + DimOffset];
        }

        protected override void InitDimensionsNames()
        {
            DimensionsNames = new[]
            {
                "h", "w", "tf", "tw"
            };
        }

        #endregion
        
        #region Constructors

        /// <summary>
        /// Dimension setup is left to the base constructor.
        /// </summary>
        public FemShapeNastranChan2(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        public FemShapeNastranChan2(double height, double width, double thicknessWeb, double thicknessFlange) : base("")
        {
            // Four slots must exist before the setters below, which write fixed indices.
            FemDimensions = new double[4];
            
            Height = height;
            Width = width;
            BottomFlangeThickness = thicknessFlange;
            Thickness = thicknessWeb;
        }

        public FemShapeNastranChan2(ShapeParametersNastranChan1 parameters) : base("")
        {
            FemDimensions = new double[4];

            Height = parameters.Height;
            Width = parameters.Width;
            BottomFlangeThickness = parameters.ThicknessFlange;
            Thickness = parameters.ThicknessWeb;
        }
        #endregion
        
        #region NastranMethods

        /// <summary>
        /// Both centroid overrides return the local-axis centroid directly instead of using the
        /// base implementation.
        /// </summary>
        public override double CalculateCentroidY()
        {
            return CalculateCentroidLocalY();
        }
        
        public override double CalculateCentroidZ()
        {
            return CalculateCentroidLocalZ();
        }

        /// <summary>
        /// True for this section, whose web runs along the Z axis; GetPointPairs uses Height for Z
        /// offsets to match.
        /// </summary>
        public override bool IsZAxisAlongWeb()
        {
            return true;
        }
        
        public override List<PointPair> GetPointPairs()
        {
            // Offsets use Height for Z and Width for Y, the reverse of the upright channel. They
            // move points from the geometric centre to centroid-relative coordinates, then add the
            // neutral-axis offsets.
            var offsetZ = Height / 2 + NeutralAxisOffsetZ - CalculateCentroidZ();
            var offsetY = Width / 2 + NeutralAxisOffsetY - CalculateCentroidY();
            // Points sit at flange mid-thickness in Z. The first two are half of Thickness inside
            // the -Width / 2 edge in Y, and the last two are at the +Width / 2 edge.
            var topFlangePoint = new Point3D( Height / 2 - MinFlangeThickness / 2 + offsetZ, -Width / 2 + Thickness / 2 + offsetY, 0);
            var webUpPoint = new Point3D (-Height / 2 + MinFlangeThickness / 2 + offsetZ, -Width / 2 + Thickness / 2 + offsetY, 0);
            var webDownPoint = new Point3D (-Height / 2 + MinFlangeThickness / 2 + offsetZ, Width / 2 +offsetY, 0);
            var bottomFlangePoint = new Point3D (Height / 2 - MinFlangeThickness / 2+ offsetZ, Width / 2 + offsetY, 0);
            
            // Segments form a chain from webDownPoint through webUpPoint and topFlangePoint to
            // bottomFlangePoint, each sharing an end point with the next.
            var pointPairs = new List<PointPair>
            {
                new PointPair(webDownPoint, webUpPoint),
                new PointPair(webUpPoint, topFlangePoint),
                new PointPair(topFlangePoint, bottomFlangePoint)
            };
            return pointPairs;
        }
        
        /// <summary>
        /// Order matches GetPointPairs: the flange thickness for each of the first and last segments and the
        /// web thickness for the middle one.
        /// </summary>
        public override List<double> GetThicknessesForEachPart()
        {
            return new List<double>
            {
                BottomFlangeThickness,
                Thickness,
                BottomFlangeThickness
            };
        }
        
        public double[] GetDimensions()
        {
            // Returned in Dim1 to Dim6 order, so Dim3 (Width) comes before Dim4 (Height) whatever
            // the declaration order.
            return new[] { Dim1, Dim2, Dim3, Dim4, Dim5, Dim6 };
        }

        /// <summary>
        /// Two flanges of (width minus web thickness) each, plus the web across the full height.
        /// Example: h 100, w 50, tw 5, tf 4 give 45 * 4 * 2 + 5 * 100 = 860.
        /// </summary>
        public double GetArea()
        {
            return (Width - WebThickness) * TopFlangeThickness * 2 + WebThickness * Height;
        }
        #endregion
    }
}
