/*
 * Describes a channel cross-section with equal flanges, held in a six-slot FemDimensions array
 * whose slots are named h, wt, wb, tf2, tw, tf1. Several properties alias one another: WebHeight
 * is Height, both flange widths are Width, and BottomFlangeThickness is TopFlangeThickness. The
 * Width and flange-thickness setters each write two slots, so setting any of them fills both the
 * top and bottom entries. Sizes come from a numeric array or the constructors. The eight-point
 * drawing outline, midline segments, thickness list, area and Dim exports all read back through
 * these aliases.
 */
using ModelInterface;
using ModelInterface.Shape;
using Entity.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Media.Media3D;

namespace Entity.Shapes
{
    public class FemShapeNastranChan : FemShapeChannelBase, IShapeNastran,IShapeAreaCalculated
    {
        /// <summary>
        /// Dim3 reads the base Thickness value and Dim4 the shared flange thickness; Dim5 and Dim6
        /// are fixed at zero.
        /// </summary>
        public double Dim1 => Width;
        public double Dim2 => Height;
        public double Dim3 => Thickness; 
        public double Dim4 => BottomFlangeThickness; 
        public double Dim5 => 0;
        public double Dim6 => 0;
        public override Bitmap GetPicture => Resources.StandardChannel;
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.CBeam;
        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;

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
            // Writes slots 1 and 2 together, so the wt and wb entries receive the same width, and
            // both flange-width properties read slot 1.
            protected set
            {
                FemDimensions[1] = value;
                FemDimensions[2] = value;
            }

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
            get => FemDimensions[3];
            // Writes slots 3 and 5 together; BottomFlangeThickness delegates here, so both
            // flange-thickness properties read slot 3.
            protected set
            {
                FemDimensions[3] = value;
                FemDimensions[5] = value;
            }

        }

        public override double BottomFlangeThickness
        {
            get => TopFlangeThickness;
            protected set => TopFlangeThickness = value;
        }

        public override double WebThickness
        {
            get => FemDimensions[4];
            protected set => FemDimensions[4] = value;
        }

        public override bool IsZAxisAlongWeb()
        {
            return false;
        }

        public override ShapeType Type => ShapeType.NastranChanSection;

        /// <summary>
        /// Draws a single filled outline with no hole. It labels both flange widths, the web height
        /// along the web side, the base Thickness at one end of the web, and each flange thickness
        /// at the open flange tips.
        /// </summary>
        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
        {
            var shapePts = GetShapePoints(WebHeight, TopFlangeWidth, BottomFlangeWidth, 
                WebThickness, TopFlangeThickness, BottomFlangeThickness);

            // Takes the wider flange as the overall extent and shifts the narrower one by half the
            // difference so both line up at the web edge; here both widths equal Width, so both
            // offsets are zero.
            var minFlange = Math.Max(TopFlangeWidth, BottomFlangeWidth);
            var offsetBottom = (minFlange - BottomFlangeWidth) / 2;
            var offsetTop = (minFlange - TopFlangeWidth) / 2;
            var dims = new List<DimensionsHolder>
            {
                new DimensionsHolder(TopFlangeWidth, DimensionsDrawer.TypeOfLine.HorizontalValueAtTop, new PointF((float)(minFlange / 2), (float)(-WebHeight / 2)), new PointF((float)(-TopFlangeWidth/2 + offsetTop), (float)(-WebHeight / 2))),
                new DimensionsHolder(BottomFlangeWidth, DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom, new PointF((float)(minFlange / 2), (float)(WebHeight / 2)), new PointF((float)(-BottomFlangeWidth/2 + offsetBottom), (float)(WebHeight / 2))),
                new DimensionsHolder(WebHeight, DimensionsDrawer.TypeOfLine.VerticalArrow, new PointF((float)(minFlange / 2), (float)(-WebHeight / 2)), new PointF((float)(minFlange / 2), (float)(WebHeight / 2))),
                new DimensionsHolder(Thickness, DimensionsDrawer.TypeOfLine.HorizontalInside, new PointF((float)(minFlange / 2), (float)(-WebHeight / 2)), new PointF((float)(minFlange / 2 - Thickness), (float)(-WebHeight / 2))),
                new DimensionsHolder(TopFlangeThickness, DimensionsDrawer.TypeOfLine.VerticalInside, new PointF((float)(-TopFlangeWidth / 2 + offsetTop), (float)(-WebHeight / 2)), new PointF((float)(-TopFlangeWidth / 2 + offsetTop), (float)(-WebHeight / 2 + TopFlangeThickness))),
                new DimensionsHolder(BottomFlangeThickness, DimensionsDrawer.TypeOfLine.VerticalInside, new PointF((float)(-TopFlangeWidth / 2 + offsetBottom), (float)(WebHeight / 2 - TopFlangeThickness)), new PointF((float)(-TopFlangeWidth / 2 + offsetBottom), (float)(WebHeight / 2))),
            };

            var polygonDrawer = new PolygonDrawer();
            return polygonDrawer.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dims, font, shapePts);
        }

        /// <summary>
        /// Returns the outline as eight points: the four inner corners of the opening, then the
        /// four outer corners, with the web on the positive-x side and the opening on the negative
        /// side. Example: flange widths 60, web height 100, web 5 and flanges 8 give (-30,-42),
        /// (25,-42), (25,42), (-30,42), (-30,50), (30,50), (30,-50), (-30,-50).
        /// </summary>
        private static List<PointF> GetShapePoints(double webHeight, double topFlangeWidth, double bottomFlangeWidth,
            double webThickness, double topFlangeThickness, double bottomFlangeThickness)
        {
            var list = new List<PointF>();
            var minFlange = Math.Max(topFlangeWidth, bottomFlangeWidth);
            var offsetBottom = (minFlange - bottomFlangeWidth) / 2;
            var offsetTop = (minFlange - topFlangeWidth) / 2;

            list.Add(new PointF((float)(-topFlangeWidth / 2 + offsetTop), (float)(-webHeight / 2 + topFlangeThickness)));
            list.Add(new PointF((float)(minFlange / 2 - webThickness), (float)(-webHeight / 2 + topFlangeThickness)));
            list.Add(new PointF((float)(minFlange / 2 - webThickness), (float)(webHeight / 2 - bottomFlangeThickness)));
            list.Add(new PointF((float)(-bottomFlangeWidth / 2 + offsetBottom), (float)(webHeight / 2 - bottomFlangeThickness)));
            list.Add(new PointF((float)(-bottomFlangeWidth / 2 + offsetBottom), (float)(webHeight / 2)));
            list.Add(new PointF((float)(minFlange / 2), (float)(webHeight / 2)));
            list.Add(new PointF((float)(minFlange / 2), (float)(-webHeight / 2)));
            list.Add(new PointF((float)(-topFlangeWidth / 2 + offsetTop), (float)(-webHeight / 2)));
            return list;
        }

        /// <summary>
        /// Reads four values from slot 40 plus DimOffset. Width fills two slots and flange
        /// thickness two more through the paired setters. The value at offset 42 goes to the base
        /// Thickness property and not into a slot set here.
        /// </summary>
        protected override void ParseDimensions(double[] vpval)
        {
            FemDimensions = new double[6];
            Width = vpval[40 + DimOffset];
            Height = vpval[41 + DimOffset];
            Thickness = vpval[42 + DimOffset];
            BottomFlangeThickness = vpval[43 + DimOffset];
        }

        protected override void InitDimensionsNames()
        {
            // Names follow slot order: height, the two flange widths, one flange thickness, web
            // thickness, the other flange thickness.
            DimensionsNames = new[] { "h", "wt", "wb", "tf2", "tw", "tf1" };
        }

        public FemShapeNastranChan(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        /// <summary>
        /// Height fills slot 0, width fills slots 1 and 2, thicknessFlange fills slots 3 and 5, and
        /// thicknessWeb fills slot 4.
        /// </summary>
        public FemShapeNastranChan(double height, double width, double thicknessWeb, double thicknessFlange) : base("")
        {
            FemDimensions = new double[6];
            Width = width;
            Height = height;
            BottomFlangeThickness = thicknessFlange;
            WebThickness = thicknessWeb;
        }

        /// <summary>
        /// The parameters' Thickness is stored as web thickness and ThicknessBottom as the shared
        /// flange thickness.
        /// </summary>
        public FemShapeNastranChan(ShapeParametersNastranChan parameters) : base("")
        {
            FemDimensions = new double[6];
            Width = parameters.Width;
            Height = parameters.Height;
            BottomFlangeThickness = parameters.ThicknessBottom;
            WebThickness = parameters.Thickness;
        }

        /// <summary>
        /// Returns three open segments along their midlines: bottom flange, web and top flange. The
        /// first coordinate spans Width, with the web line half the base Thickness in from the
        /// negative edge. Each flange line starts at the full positive width edge. All points share
        /// the same neutral-axis shift.
        /// </summary>
        public override List<PointPair> GetPointPairs()
        {
            var yNeutralOffset = Width / 2 + NeutralAxisOffsetZ - CalculateCentroidZ();
            var zNeutralOffset = Height / 2 + NeutralAxisOffsetY - CalculateCentroidY();

            var point1 = new Point3D(Width / 2 + yNeutralOffset, -Height / 2 + BottomFlangeThickness / 2 + zNeutralOffset, 0);
            var point2 = new Point3D(-Width / 2 + Thickness / 2 + yNeutralOffset, -Height / 2 + BottomFlangeThickness / 2 + zNeutralOffset, 0);
            var point3 = new Point3D(-Width / 2 + Thickness / 2 + yNeutralOffset, Height / 2 - BottomFlangeThickness / 2 + zNeutralOffset, 0);
            var point4 = new Point3D(Width / 2 + yNeutralOffset, Height / 2 - BottomFlangeThickness / 2 + zNeutralOffset, 0);
            var pairs = new List<PointPair>
            {
                new PointPair(point1, point2),
                new PointPair(point2, point3),
                new PointPair(point3, point4),
            };
            return pairs;
        }

        public override List<double> GetThicknessesForEachPart()
        {
            // One thickness per segment, in the same order as GetPointPairs.
            return new List<double>{BottomFlangeThickness, WebThickness, TopFlangeThickness};
        }


        public double[] GetDimensions()
        {
            return new[] { Dim1, Dim2, Dim3, Dim4, Dim5, Dim6 };
        }

        /// <summary>
        /// Bounding rectangle minus the open notch, whose height loses both flanges and whose depth
        /// loses the base Thickness; width 60, height 100, flanges 8 and Thickness 5 give 6000 - 84
        /// * 55 = 1380.
        /// </summary>
        public double GetArea()
        {
            return Height * Width - (Height - 2 * BottomFlangeThickness) * (Width - Thickness);
        }
    }
    /// <summary>
    /// Carrier for the parameter constructor: Thickness becomes the web thickness and
    /// ThicknessBottom the shared flange thickness.
    /// </summary>
    public struct ShapeParametersNastranChan
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public double ThicknessBottom { get; set; }
        public double Thickness { get; set; }
    }
}
