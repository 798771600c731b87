/*
 * Base class for the shape drawers. It provides the shared pens and brushes, a mapping from
 * section coordinates to bitmap pixels, a red-crossed error bitmap, and helpers for double-headed
 * arrows, centred text and a y/z axis indicator. Each helper converts its points with
 * ConvertPoints, so everything drawn for one picture and section size uses the same scale. The
 * scale depends only on the picture size, the section size and the shape percentage fixed at
 * construction.
 */
using System;
using System.Drawing;

namespace Entity.Shapes
{
    internal class ShapeDrawer
    {
        /// <summary>
        /// These fields are static, so every drawer instance shares the same Pen and Brush objects.
        /// </summary>
        protected static Pen BorderColor = new Pen(Color.Black);
        protected static Brush FillColor = Brushes.LightGray;
        protected static Brush InnerColor = Brushes.White;
        protected static Brush TextBrush = Brushes.Black;
        protected static Pen ArrowColor = new Pen(Color.Black);

        /// <summary>
        /// This is the fraction of the picture the section may fill before the extra 1.3 divisor is
        /// applied. The default of 0.8 leaves about 61.5% of the picture for the section.
        /// </summary>
        private readonly double _shapePercentage;

        protected ShapeDrawer()
        {
            this._shapePercentage = 0.8;
        }

        protected ShapeDrawer(double shapePercentage)
        {
            this._shapePercentage = shapePercentage;
        }

        /// <summary>
        /// Every caller here passes the bitmap height as pictureWidth and the width as
        /// pictureHeight. Inside this method, pictureHeight is therefore the horizontal extent and
        /// pictureWidth the vertical one.
        /// </summary>
        protected PointF[] ConvertPoints(PointF[] points, int pictureWidth, double pictureHeight, double sectionWidth, double sectionHeight)
        {
            var convertedPoints = new PointF[points.Length];
            var isTrudArgh = sectionHeight > sectionWidth;
            double coef;
            // Either branch sets coef to the smaller of the height-fit and width-fit ratios, so
            // the section fits in both directions. For a 200-wide by 100-high bitmap and a 10x2
            // section: min(0.8*100/1.3/2, 0.8*200/1.3/10) = min(30.77, 12.31) = 12.31.
            if (isTrudArgh)
            {
                coef = Math.Min(_shapePercentage * pictureWidth / 1.3 / sectionHeight,
                    _shapePercentage * pictureHeight / 1.3 / sectionWidth);
            }
            else
            {
                coef = Math.Min(_shapePercentage * pictureWidth / 1.3 / sectionHeight,
                    _shapePercentage * pictureHeight / 1.3 / sectionWidth);
            }

            // X is mirrored about the horizontal centre and Y is offset from the vertical centre.
            // With coef 12.31 and that 200x100 bitmap, point (1,1) maps to X = round(100-12.31) =
            // 88 and Y = round(12.31+50) = 62.
            for (var i = 0; i < points.Length; i++)
            {
                convertedPoints[i].X = (int)Math.Round(pictureHeight / 2 - points[i].X * coef);
                // pictureWidth is an int, so pictureWidth / 2 is integer division. Both
                // coordinates are rounded and cast to int, so converted points fall on whole
                // pixels.
                convertedPoints[i].Y = (int)Math.Round(points[i].Y * coef + pictureWidth / 2);
            }

            return convertedPoints;
        }

        /// <summary>
        /// Returns a bitmap that marks a failed drawing. Callers return it from their catch blocks.
        /// </summary>
        protected Bitmap GetEmptyBitmap(int width, int height)
        {
            // The Bitmap constructor needs positive sizes, so a non-positive size falls back to a
            // 1x1 bitmap.
            if (width <= 0 | height <= 0)
            {
                return new Bitmap(1, 1);
            }
            else
            {
                var errorMatrix = new Bitmap(width, height);
                var graph = Graphics.FromImage(errorMatrix);
                graph.Clear(Color.White);
                var p = new Pen(Color.Red, 2);
                // A red frame and two diagonals cross out the whole picture.
                graph.DrawRectangle(p, 1, 1, width - 1, height - 1);
                graph.DrawLine(p, 1, 1, width - 1, height - 1);
                graph.DrawLine(p, 1, height - 1, width - 1, 1);
                return errorMatrix;
            }
        }

        /// <summary>
        /// Draws onto the given bitmap a line with an arrowhead at each end pointing outward. The
        /// bitmap reference is never reassigned. Returns false if anything throws and true
        /// otherwise.
        /// </summary>
        public bool DrawArrowLineLong(ref Bitmap bmp, double sectionWidth, double sectionHeight, PointF point1,
            PointF point2)
        {
            try
            {
                var pictureWidth = bmp.Width;
                var pictureHeight = bmp.Height;
                var graph = Graphics.FromImage(bmp);
                var temp = ConvertPoints(new[] { point1, point2 }, pictureHeight, pictureWidth, sectionWidth,
                    sectionHeight);
                var firstPoint = temp[0];
                var secondPoint = temp[1];
                graph.DrawLine(ArrowColor, firstPoint, secondPoint);
                // v is the line direction and n is the unit normal to it, both in section units,
                // before conversion.
                var v = new PointF(point2.X - point1.X, point2.Y - point1.Y);
                var v_len = (float)Math.Sqrt(v.X * v.X + v.Y * v.Y);
                var n = new PointF(v.Y / v_len, -v.X / v_len);
                // k scales v so the arrowhead base sits 0.15*sectionWidth in from each end, and
                // dist gives a half-width of 0.05*sectionWidth. With sectionWidth 10 and points
                // (0,0) and (4,0): k = 0.375, p1 = (1.5,-0.5), p2 = (1.5,0.5), p3 = (2.5,-0.5) and
                // p4 = (2.5,0.5).
                var k = (float)(1.0f * 0.15 * sectionWidth / v_len);
                var dist = (float)(0.15 * sectionWidth / 3.0);
                var p1 = new PointF(point1.X + k * v.X + dist * n.X, point1.Y + k * v.Y + dist * n.Y);
                var p2 = new PointF(point1.X + k * v.X - dist * n.X, point1.Y + k * v.Y - dist * n.Y);
                var p3 = new PointF(point2.X - k * v.X + dist * n.X, point2.Y - k * v.Y + dist * n.Y);
                var p4 = new PointF(point2.X - k * v.X - dist * n.X, point2.Y - k * v.Y - dist * n.Y);
                var temp1 = ConvertPoints(new[] { p1, p2, p3, p4 }, pictureHeight, pictureWidth, sectionWidth,
                    sectionHeight);
                // Each head is two lines from an end point back to the offset points, which gives
                // a head that opens inward.
                graph.DrawLine(ArrowColor, firstPoint, temp1[0]);
                graph.DrawLine(ArrowColor, firstPoint, temp1[1]);
                graph.DrawLine(ArrowColor, secondPoint, temp1[2]);
                graph.DrawLine(ArrowColor, secondPoint, temp1[3]);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes text centred on the converted centerPoint in an 8-point serif font. Returns false
        /// if anything throws and true otherwise.
        /// </summary>
        public bool DrawString(ref Bitmap bmp, string text, double sectionWidth, double sectionHeight, PointF centerPoint,
            bool vertical = false)
        {
            try
            {
                var pictureWidth = bmp.Width;
                var pictureHeight = bmp.Height;
                var graph = Graphics.FromImage(bmp);
                var temp = ConvertPoints(new[] {centerPoint}, pictureHeight, pictureWidth, sectionWidth, sectionHeight);
                var point = temp[0];
                var drawFormat = new StringFormat
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Center
                };
                // The vertical flag switches the text to a vertical direction around the same
                // centre.
                if (vertical) drawFormat.FormatFlags = StringFormatFlags.DirectionVertical;
                graph.DrawString(text, new Font(FontFamily.GenericSerif, 8), TextBrush, point, drawFormat);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Draws a 25-pixel axis line from the centre: up when negativeAxis is 1 and down when it
        /// is -1. A 6-pixel-wide arrowhead spans from 20 to 25 pixels out, and the label sits 13
        /// pixels left of the tip.
        /// </summary>
        private static void DrawOrientationVerticalArrow(Graphics graph, int centerX, int centerY, string axis, int negativeAxis)
        {
            graph.DrawLine(ArrowColor, centerX, centerY, centerX, centerY - negativeAxis * 25);
            graph.DrawString(axis, new Font("Arial", 7), new SolidBrush(Color.Black), centerX - 13, centerY - (negativeAxis * 25));
            var arrowPoint = new Point[]
            {
                new Point(centerX - 3, centerY - (negativeAxis * 20)),
                new Point(centerX, centerY - (negativeAxis * 25)),
                new Point(centerX + 3, centerY - (negativeAxis * 20)),
            };
            graph.FillPolygon(new SolidBrush(Color.Black), arrowPoint);

        }

        /// <summary>
        /// Draws a 30-pixel axis line from the centre: right when negativeAxis is 1 and left when
        /// it is -1. The arrowhead spans from 25 to 30 pixels out, and the label sits 12 pixels
        /// above.
        /// </summary>
        private static void DrawOrientationHorizontalArrow(Graphics graph, int centerX, int centerY, string axis, int negativeAxis)
        {
            graph.DrawLine(ArrowColor, centerX, centerY, centerX + (negativeAxis * 30), centerY);
            graph.DrawString(axis, new Font("Arial", 7), new SolidBrush(Color.Black), centerX + (negativeAxis * 25), centerY - 12);
            var arrowPoint = new Point[]
            {
                new Point(centerX + (negativeAxis * 25), centerY - 3),
                new Point(centerX + (negativeAxis * 30), centerY),
                new Point(centerX + (negativeAxis * 25), centerY + 3),
            };
            graph.FillPolygon(new SolidBrush(Color.Black), arrowPoint);
        }

        /// <summary>
        /// Despite the name, this draws both the y and z axes at the bitmap centre.
        /// </summary>
        public void DrawOrientationVerticalArrow(Bitmap bmp, ModelInterface.Shape.OrientDirection orientation, bool isLeftHandedCoordinateSystem)
        {
            var graphics = Graphics.FromImage(bmp);
            var centerX = bmp.Width / 2;
            var centerY = bmp.Height / 2;
            // Orientation sets where y points: Left gives right, Up gives up, Right gives left,
            // and Down gives down. In each case the left-handed flag reverses only the z arrow.
            switch (orientation)
            {
                case ModelInterface.Shape.OrientDirection.Left:
                    if (isLeftHandedCoordinateSystem)
                    {
                        DrawOrientationHorizontalArrow(graphics, centerX, centerY, "y", 1);
                        DrawOrientationVerticalArrow(graphics, centerX, centerY, "z", -1);
                    }
                    else
                    {
                        DrawOrientationHorizontalArrow(graphics, centerX, centerY, "y", 1);
                        DrawOrientationVerticalArrow(graphics, centerX, centerY, "z", 1);
                    }

                    break;
                case ModelInterface.Shape.OrientDirection.Up:
                    if (isLeftHandedCoordinateSystem)
                    {
                        DrawOrientationVerticalArrow(graphics, centerX, centerY, "y", 1);
                        DrawOrientationHorizontalArrow(graphics, centerX, centerY, "z", 1);
                    }
                    else
                    {
                        DrawOrientationVerticalArrow(graphics, centerX, centerY, "y", 1);
                        DrawOrientationHorizontalArrow(graphics, centerX, centerY, "z", -1);
                    }

                    break;
                case ModelInterface.Shape.OrientDirection.Right:
                    if (isLeftHandedCoordinateSystem)
                    {
                        DrawOrientationHorizontalArrow(graphics, centerX, centerY, "y", -1);
                        DrawOrientationVerticalArrow(graphics, centerX, centerY, "z", 1);
                    }
                    else
                    {
                        DrawOrientationHorizontalArrow(graphics, centerX, centerY, "y", -1);
                        DrawOrientationVerticalArrow(graphics, centerX, centerY, "z", -1);
                    }

                    break;
                case ModelInterface.Shape.OrientDirection.Down:
                    if (isLeftHandedCoordinateSystem)
                    {
                        DrawOrientationVerticalArrow(graphics, centerX, centerY, "y", -1);
                        DrawOrientationHorizontalArrow(graphics, centerX, centerY, "z", -1);
                    }
                    else
                    {
                        DrawOrientationVerticalArrow(graphics, centerX, centerY, "y", -1);
                        DrawOrientationHorizontalArrow(graphics, centerX, centerY, "z", 1);
                    }
                    // An orientation value not listed in the switch draws no axes.
                    break;
            }
        }
    }
}
