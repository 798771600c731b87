/*
 * Describes an open hat section from nine sizes stored in FemDimensions: two bottom flanges, two
 * webs and a top plate, each with its own thickness. Section data comes from five rectangles.
 * CalculateCentroidY and CalculateCentroidZ take area-weighted means of them. GetPointPairs builds
 * the five-segment midline around that centroid, in the same part order as
 * GetThicknessesForEachPart. GetDescriptionPicture draws the GetShapePoints outline with nine
 * dimension annotations through PolygonDrawer. Values come in through ShapeParametersHatAnsys and
 * are stored without checks.
 */
using System;
using Common;
using DALTEDOR.ApplicationLevel;
using Entity.Properties;
using ModelInterface;
using ModelInterface.Shape;

namespace Entity.Shapes
{
    /// <summary>
    /// Сечение по Ansys.
    /// </summary>
    public class FemShapeAnsysHat : FemShape, IShapeThickness
    {
        /// <inheritdoc />
        public override System.Drawing.Bitmap GetPicture => Resources.StandardHat;

        /// <inheritdoc />
        public override DaltedorShapeType DaltedorSectionType => DaltedorShapeType.Hat;

        /// <inheritdoc />
        public override SectionStiffenedType StiffenedType => SectionStiffenedType.Unstiffened;

        /// <inheritdoc />
        public override double Height
        {
            get => FemDimensions[0];
            protected set => FemDimensions[0] = value;
        }

        /// <inheritdoc />
        public override double Width => WidthBottomLeft + WidthBottomRight + WidthTop - ThicknessLeft - ThicknessRight;

        /// <summary>
        /// WidthTop spans the top plate across both webs' outer faces, and each bottom width
        /// includes its own web. The Width sum above therefore subtracts each web thickness once:
        /// 0.05 + 0.05 + 0.1 - 0.005 - 0.005 = 0.19.
        /// </summary>
        public double WidthTop
        {
            get => FemDimensions[1];
            set => FemDimensions[1] = value;
        }

        public double WidthBottomLeft
        {
            get => FemDimensions[2];
            set => FemDimensions[2] = value;
        }

        public double WidthBottomRight
        {
            get => FemDimensions[3];
            set => FemDimensions[3] = value;
        }

        public double Thickness { get; private set; }

        /// <summary>
        /// The thickness setters are private; within this class, only the parameter constructor
        /// assigns them.
        /// </summary>
        public double ThicknessBottomLeft
        {
            get => FemDimensions[4];
            private set => FemDimensions[4] = value;
        }

        public double ThicknessBottomRight
        {
            get => FemDimensions[5];
            private set => FemDimensions[5] = value;
        }

        public double ThicknessLeft
        {
            get => FemDimensions[6];
            private set => FemDimensions[6] = value;
        }

        public double ThicknessRight
        {
            get => FemDimensions[7];
            private set => FemDimensions[7] = value;
        }

        public double ThicknessTop
        {
            get => FemDimensions[8];
            private set => FemDimensions[8] = value;
        }

        /// <inheritdoc />
        public override ShapeType Type => ShapeType.AnsysHatSection;

        /// <summary>
        /// Annotations use the same centred frame as GetShapePoints: bottom flanges on y =
        /// +Height/2, the top plate's outer face on y = -Height/2, and the left flange on the +x
        /// side. Each DimensionsHolder pairs a value with a line style and two end points. Height
        /// is drawn at x = -0.8·Width, beside the right flange.
        /// </summary>
        public override System.Drawing.Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, System.Drawing.Font font)
        {
            var shapePoints = GetShapePoints();
            // A quarter of the height between the top plate and the thicker bottom flange;
            // doubling it places the ThicknessLeft mark mid-web. For example, (0.1 - 0.005 -
            // 0.005)/4 = 0.0225, so the mark sits 0.045 below the top plate's underside.
            var quarterInnerHeight = (float)((Height - ThicknessTop - Math.Max(ThicknessBottomLeft, ThicknessBottomRight)) / 4);
            var dimensionsList =
                new System.Collections.Generic.List<DimensionsHolder>
                {
                    new DimensionsHolder(WidthBottomLeft,
                        DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom,
                        new System.Drawing.PointF((float)(Width / 2), (float)(Height / 2)),
                        new System.Drawing.PointF((float)(Width / 2 - WidthBottomLeft), (float)(Height / 2))),
                    new DimensionsHolder(WidthBottomRight,
                        DimensionsDrawer.TypeOfLine.HorizontalValueAtBottom,
                        new System.Drawing.PointF((float)(-Width / 2 + WidthBottomRight), (float)(Height / 2)),
                        new System.Drawing.PointF((float)(-Width / 2), (float)(Height / 2))),
                    new DimensionsHolder(WidthTop,
                        DimensionsDrawer.TypeOfLine.HorizontalValueAtTop,
                        new System.Drawing.PointF(
                            (float)(Width / 2 - WidthBottomLeft + ThicknessLeft), (float)(-Height / 2)),
                        new System.Drawing.PointF(
                            (float)(-Width / 2 + WidthBottomRight - ThicknessRight), (float)(-Height / 2))),
                    new DimensionsHolder(Height,
                        DimensionsDrawer.TypeOfLine.VerticalArrow,
                        new System.Drawing.PointF((float)(-Width * 0.8), (float)(-Height / 2)),
                        new System.Drawing.PointF((float)(-Width * 0.8), (float)(Height / 2))),
                    new DimensionsHolder(ThicknessBottomLeft,
                        DimensionsDrawer.TypeOfLine.VerticalInsideArrowValueLeft,
                        new System.Drawing.PointF((float)(Width / 2), (float)(Height / 2 - ThicknessBottomLeft)),
                        new System.Drawing.PointF((float)(Width / 2), (float)(Height / 2))),
                    new DimensionsHolder(ThicknessBottomRight,
                        DimensionsDrawer.TypeOfLine.VerticalInside,
                        new System.Drawing.PointF((float)(-Width / 2), (float)(Height / 2 - ThicknessBottomRight)),
                        new System.Drawing.PointF((float)(-Width / 2), (float)(Height / 2))),
                    new DimensionsHolder(ThicknessTop,
                        DimensionsDrawer.TypeOfLine.VerticalInside,
                        new System.Drawing.PointF((float)(-Width / 2 + WidthBottomRight - ThicknessRight),  (float)(-Height / 2)),
                        new System.Drawing.PointF((float)(-Width / 2 + WidthBottomRight - ThicknessRight),  (float)(-Height / 2 + ThicknessTop))),
                    new DimensionsHolder(ThicknessLeft,
                        DimensionsDrawer.TypeOfLine.HorisontalInsideValueLeft,
                        new System.Drawing.PointF((float)(Width / 2 - WidthBottomLeft + ThicknessLeft),  (float)(-Height / 2 + ThicknessTop) + quarterInnerHeight * 2),
                        new System.Drawing.PointF((float)(Width / 2 - WidthBottomLeft),  (float)(-Height / 2 + ThicknessTop) + quarterInnerHeight * 2)),
                    new DimensionsHolder(ThicknessRight,
                        DimensionsDrawer.TypeOfLine.HorizontalInside,
                        new System.Drawing.PointF((float)(-Width / 2 + WidthBottomRight), 0),
                        new System.Drawing.PointF((float)(-Width / 2 + WidthBottomRight - ThicknessRight), 0))
                };

            PolygonDrawer polygonDrawer = new PolygonDrawer();
            return polygonDrawer.GetBitmap(width, height, Width, Height, Orientation, IsNastranSection, dimensionsList, font, new[] { shapePoints });
        }

        /// <summary>
        /// Returns the twelve vertices of one closed outline. It starts at the left flange tip and
        /// goes along the bottom line, up the left web's inner face, under the top plate, down the
        /// right web and out to the right flange tip. It then returns over the flange tops, the
        /// webs' outer faces and the top of the top plate to the left flange's upper tip.
        /// </summary>
        private System.Collections.Generic.List<System.Drawing.PointF> GetShapePoints()
        {
            var points =
                new System.Collections.Generic.List<System.Drawing.PointF>
                {
                    new System.Drawing.PointF((float)(Width / 2), (float)(Height / 2)),
                    new System.Drawing.PointF((float)(Width / 2 - WidthBottomLeft), (float)(Height / 2)),
                    new System.Drawing.PointF((float)(Width / 2 - WidthBottomLeft), (float)(-Height / 2 + ThicknessTop)),
                    new System.Drawing.PointF((float)(-Width / 2 + WidthBottomRight), (float)(-Height / 2 + ThicknessTop)),
                    new System.Drawing.PointF((float)(-Width / 2 + WidthBottomRight), (float)(Height / 2)),
                    new System.Drawing.PointF((float)(-Width / 2), (float)(Height / 2)),
                    new System.Drawing.PointF((float)(-Width / 2), (float)(Height / 2 - ThicknessBottomRight)),
                    new System.Drawing.PointF((float)(-Width / 2 + WidthBottomRight - ThicknessRight),  (float)(Height / 2 - ThicknessBottomRight)),
                    new System.Drawing.PointF((float)(-Width / 2 + WidthBottomRight - ThicknessRight),  (float)(-Height / 2)),
                    new System.Drawing.PointF((float)(Width / 2 - WidthBottomLeft + ThicknessLeft), (float)(-Height / 2)),
                    new System.Drawing.PointF((float)(Width / 2 - WidthBottomLeft + ThicknessLeft), (float)(Height / 2 - ThicknessBottomLeft)),
                    new System.Drawing.PointF((float)(Width / 2),   (float)(Height / 2 - ThicknessBottomLeft))

                };
            return points;
        }

        /// <summary>
        /// Nine short labels, one for each FemDimensions slot that the parameter constructor
        /// allocates.
        /// </summary>
        protected override void InitDimensionsNames()
        {
            DimensionsNames = new[]
            {
                "w1",
                "w2",
                "w3",
                "w4",
                "t1",
                "t2",
                "t3",
                "t4",
                "t5"
            };
        }

        /// <summary>
        /// Area-weighted mean x of five non-overlapping rectangles, measured from the left flange
        /// tip. Flanges take their full width, webs only the height between flange and top plate,
        /// and the top plate includes the web corners. Example (height 0.1, all thicknesses 0.005,
        /// flanges 0.05, top 0.1): areas are 0.00025, 0.00025, 0.00045, 0.00045 and 0.0005,
        /// totalling 0.0019, which gives 0.095 = Width/2. If every area is zero, 0/0 yields NaN.
        /// </summary>
        public override double CalculateCentroidY()
        {
            var bottomLeftArea = WidthBottomLeft * ThicknessBottomLeft;
            var bottomRightArea = WidthBottomRight * ThicknessBottomRight;
            var leftArea = (Height - ThicknessTop - ThicknessBottomLeft) * ThicknessLeft;
            var rightArea = (Height - ThicknessTop - ThicknessBottomRight) * ThicknessRight;
            var topArea = WidthTop * ThicknessTop;

            // Part centres: the left web is at WidthBottomLeft - ThicknessLeft/2 and the right web
            // at Width - WidthBottomRight + ThicknessRight/2. The top plate is centred between the
            // webs' outer faces.
            var sum = bottomLeftArea * (WidthBottomLeft / 2) + bottomRightArea * (Width - WidthBottomRight / 2) +
                      leftArea * (WidthBottomLeft - ThicknessLeft / 2) +
                      rightArea * (Width - WidthBottomRight + ThicknessRight / 2) +
                      topArea * (Width - WidthBottomRight + ThicknessRight - WidthTop / 2);
            var sumArea = bottomLeftArea + bottomRightArea + leftArea + rightArea + topArea;
            var value = sum / sumArea;

            return value;
        }

        /// <summary>
        /// Uses the same five areas, weighted by their heights above the flange bottoms; each web
        /// is centred between its flange top and the top plate's underside. For the example
        /// section: (2·0.00025·0.0025 + 2·0.00045·0.05 + 0.0005·0.0975) / 0.0019 = 0.05.
        /// </summary>
        public override double CalculateCentroidZ()
        {
            var bottomLeftArea = WidthBottomLeft * ThicknessBottomLeft;
            var bottomRightArea = WidthBottomRight * ThicknessBottomRight;
            var leftArea = (Height - ThicknessTop - ThicknessBottomLeft) * ThicknessLeft;
            var rightArea = (Height - ThicknessTop - ThicknessBottomRight) * ThicknessRight;
            var topArea = WidthTop * ThicknessTop;

            var sum = bottomLeftArea * (ThicknessBottomLeft / 2) + bottomRightArea * (ThicknessBottomRight / 2) +
                      leftArea * ((Height - ThicknessTop - ThicknessBottomLeft) / 2 + ThicknessBottomLeft) +
                      rightArea * ((Height - ThicknessTop - ThicknessBottomRight) / 2 + ThicknessBottomRight) +
                      topArea * (Height - ThicknessTop / 2);
            var sumArea = bottomLeftArea + bottomRightArea + leftArea + rightArea + topArea;
            var value = sum / sumArea;

            return value;
        }

        /// <summary>
        /// ParseDimensions below has an empty body, so this class adds no reading of vpval.
        /// </summary>
        public FemShapeAnsysHat(double[] vpval, bool endA) : base(vpval, endA)
        {
        }

        /// <summary>
        /// The nine slots are allocated before the setters run, because each setter indexes
        /// FemDimensions. Values are copied as given, with no range checks.
        /// </summary>
        public FemShapeAnsysHat(ShapeParametersHatAnsys parameters) : base("")
        {
            FemDimensions = new double[9];
            Height = parameters.Height;
            WidthTop = parameters.WidthTop;
            WidthBottomRight = parameters.WidthBottomRight;
            WidthBottomLeft = parameters.WidthBottomLeft;
            ThicknessBottomLeft = parameters.ThicknessBottomLeft;
            ThicknessBottomRight = parameters.ThicknessBottomRight;
            ThicknessLeft = parameters.ThicknessLeft;
            ThicknessRight = parameters.ThicknessRight;
            ThicknessTop = parameters.ThicknessTop;
        }

        /// <summary>
        /// Builds a polyline through the middle of each plate's thickness, shifted so the centroid
        /// sits at the origin and then moved by the neutral axis offsets. The centroid is
        /// recomputed for every point. The five pairs run flange, web, top, web, flange, matching
        /// the order of GetThicknessesForEachPart. For the example section, p1 is (-0.095, -0.0475)
        /// before offsets.
        /// </summary>
        public override System.Collections.Generic.List<PointPair> GetPointPairs()
        {
            var nY = NeutralAxisOffsetY;
            var nZ = NeutralAxisOffsetZ;
            var p1 = new Point3D(-CalculateCentroidY() + nY,
                -CalculateCentroidZ() + ThicknessBottomLeft / 2 + nZ, 0);
            var p2 = new Point3D(-CalculateCentroidY() + WidthBottomLeft - ThicknessLeft / 2 + nY, 
                -CalculateCentroidZ() + ThicknessBottomLeft / 2 + nZ, 0);
            var p3 = new Point3D(-CalculateCentroidY() + WidthBottomLeft - ThicknessLeft / 2 + nY, 
                -CalculateCentroidZ() + Height - ThicknessTop / 2 + nZ, 0);
            var p4 = new Point3D(-CalculateCentroidY() + (Width - WidthBottomRight) + ThicknessRight / 2 + nY, 
                -CalculateCentroidZ() + Height - ThicknessTop / 2 + nZ, 0);
            var p5 = new Point3D(-CalculateCentroidY() + (Width - WidthBottomRight) + ThicknessRight / 2 + nY, 
                -CalculateCentroidZ() + ThicknessBottomRight / 2 + nZ, 0);
            var p6 = new Point3D(-CalculateCentroidY() + Width + nY, 
                -CalculateCentroidZ() + ThicknessBottomRight / 2 + nZ, 0);

            var result = new System.Collections.Generic.List<PointPair>()
                { new PointPair(p1, p2), new PointPair(p2, p3), new PointPair(p3, p4), new PointPair(p4, p5), new PointPair(p5, p6) };
            return result;

        }

        public override System.Collections.Generic.List<double> GetThicknessesForEachPart()
        {
            return new System.Collections.Generic.List<double>
                { ThicknessBottomLeft, ThicknessLeft, ThicknessTop, ThicknessRight, ThicknessBottomRight};
        }

        protected override void ParseDimensions(double[] vpval)
        {
        }
    }
}
