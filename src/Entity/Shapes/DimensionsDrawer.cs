using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace Entity.Shapes
{
    public class DimensionsDrawer
    {
        public enum TypeOfLine
        {
            None,
            HorizontalLine,
            HorizontalValueAtTop,
            HorizontalValueAtBottom,
            HorizontalInside,
            HorizontalInsideWithLines,
            VerticalArrow,
            VerticalInside,
            VerticalInsideWithouLines,
            VerticalInsideArrowValueLeft,
            HorisontalInsideValueLeft
        }

        /// <summary>
        /// These pens, brushes, formats and the font are static, so every call shares one instance
        /// of each.
        /// </summary>
        protected static Pen ArrowColor = new Pen(Color.Blue);
        protected static Brush TriangleBrush = new SolidBrush(Color.Blue);
        protected static StringFormat VerticalFormat = new StringFormat(StringFormatFlags.DirectionVertical)
                                                       {
                                                           Alignment = StringAlignment.Center,
                                                           LineAlignment = StringAlignment.Center
                                                       };
        protected static Font DimsFont = new Font("Arial", 10, FontStyle.Bold, GraphicsUnit.Point);
        protected static StringFormat CenterFormat = new StringFormat
                                                     {
                                                         Alignment = StringAlignment.Center,
                                                         LineAlignment = StringAlignment.Center
                                                     };
        /// <summary>
        /// TextHeight is the height of the label box for horizontal dimensions.
        /// </summary>
        private const int TextHeight = 30;
        /// <summary>
        /// TextVerticalShift is the horizontal offset of vertical labels to the left of (or right
        /// of) the measured points.
        /// </summary>
        private const int TextVerticalShift = 22;
        private const int TextVerticalHeight = 12;
        /// <summary>
        /// MinTextWidth is the minimum label extent in pixels along the dimension, used for both
        /// horizontal and vertical labels.
        /// </summary>
        private static int MinTextWidth = 70;

        /// <summary>
        /// "G5" keeps five significant digits, so 123.456789 becomes "123.46". CurrentCulture
        /// decides the decimal separator.
        /// </summary>
        private const string NumberFormat = "G5";

        /// <summary>
        /// Holders are drawn in list order, so later dimensions paint over earlier ones where they
        /// overlap.
        /// </summary>
        public static void DrawDimensionsOfTheShape(Bitmap bmp, List<DimensionsHolder> dimensionsHolder, Font font)
        {
            foreach (DimensionsHolder dimensionHolder in dimensionsHolder)
                DrawDimensions(bmp, dimensionHolder, font);
        }

        /// <summary>
        /// The font parameter is not used by any branch; labels always use DimsFont.
        /// </summary>
        public static void DrawDimensions(Bitmap bmp, DimensionsHolder dimensionHolder, Font font)
        {
            // None, and any value not listed here, draws nothing.
            switch (dimensionHolder.TypeOfLine)
            {
                case TypeOfLine.VerticalArrow:
                    DrawVerticalArrow(bmp, dimensionHolder.DimensionValue, dimensionHolder.LineBegin, dimensionHolder.LineEnd);
                    break;
                case TypeOfLine.VerticalInside:
                    DrawVerticalInsideArrow(bmp, dimensionHolder.DimensionValue, dimensionHolder.LineBegin, dimensionHolder.LineEnd);
                    break;
                case TypeOfLine.VerticalInsideWithouLines:
                    DrawVerticalInsideWithoutLinesArrow(bmp, dimensionHolder.DimensionValue, dimensionHolder.LineBegin, dimensionHolder.LineEnd);
                    break;
                case TypeOfLine.HorizontalInside:
                    DrawHorizontalInsideArrow(bmp, dimensionHolder.DimensionValue, dimensionHolder.LineBegin, dimensionHolder.LineEnd);
                    break;
                case TypeOfLine.HorizontalLine:
                    DrawHorizontalLine(bmp, dimensionHolder.DimensionValue, dimensionHolder.LineBegin, dimensionHolder.LineEnd);
                    break;
                case TypeOfLine.HorizontalValueAtBottom:
                    DrawHorizontalValueAtBoottomArrow(bmp, dimensionHolder.DimensionValue, dimensionHolder.LineBegin, dimensionHolder.LineEnd);
                    break;
                case TypeOfLine.HorizontalValueAtTop:
                    DrawHorizontalValueAtTopArrow(bmp, dimensionHolder.DimensionValue, dimensionHolder.LineBegin, dimensionHolder.LineEnd);
                    break;
                case TypeOfLine.HorizontalInsideWithLines:
                    DrawHorizontalInsideArrowWithLines(bmp, dimensionHolder.DimensionValue, dimensionHolder.LineBegin, dimensionHolder.LineEnd);
                    break;
                case TypeOfLine.VerticalInsideArrowValueLeft:
                    DrawVerticalInsideArrowTextLeft(bmp, dimensionHolder.DimensionValue, dimensionHolder.LineBegin, dimensionHolder.LineEnd);
                    break;
                case TypeOfLine.HorisontalInsideValueLeft:
                    DrawHorizontalInsideArrowTextLeft(bmp, dimensionHolder.DimensionValue, dimensionHolder.LineBegin, dimensionHolder.LineEnd);
                    break;

            }
        }

        public static void DrawVerticalArrow(Bitmap bmp, double value, PointF lineBegin, PointF lineEnd)
        {
            Graphics g = Graphics.FromImage(bmp);
            // The line is offset 7 px left of the given points. Both arrowheads have their tips on
            // the endpoints, so begin is expected to be the upper point (smaller Y, since image Y
            // grows downward).
            g.DrawLine(ArrowColor, lineBegin.X - 7, lineBegin.Y, lineEnd.X - 7, lineEnd.Y);

            // The begin arrowhead has its base 7 px below the tip and is 8 px wide, so it points
            // up at lineBegin.
            Point[] polygon1 = new[] { new Point((int)(lineBegin.X - 7 + 4), (int)lineBegin.Y + 7), 
                                       new Point((int)(lineBegin.X - 7 - 4), (int)lineBegin.Y + 7),
                                       new Point((int)(lineBegin.X - 7), (int)(lineBegin.Y))};

            g.FillPolygon(TriangleBrush, polygon1);

            // The end arrowhead has its base 7 px above the tip, so it points down at lineEnd.
            Point[] polygon2 = new[] { new Point((int)(lineEnd.X - 7 + 4), (int)lineEnd.Y - 7), 
                                       new Point((int)(lineEnd.X - 7 - 4), (int)lineEnd.Y - 7),
                                       new Point((int)(lineEnd.X - 7), (int)(lineEnd.Y))};

            g.FillPolygon(TriangleBrush, polygon2);

            Bitmap bmpText = DrawRotatedText(bmp, value, lineBegin, lineEnd);
            // When the span is shorter than MinTextWidth the label strip is still 70 px tall, so
            // it is lifted by half the shortfall to stay centred. For example, begin 100 and end
            // 140 give a span of 40 and a shortfall of 30, so the strip starts at 85, ends at 155
            // and is centred on 120.
            float yPos = lineEnd.Y - lineBegin.Y >= MinTextWidth ? lineBegin.Y : lineBegin.Y - (MinTextWidth - (lineEnd.Y - lineBegin.Y)) / 2f; 
            // The strip spans from, so it sits just left of the arrow line at X-7
            // without covering it.
            g.DrawImage(bmpText, new Point((int)(lineBegin.X - TextVerticalShift), (int)yPos));
        }

        private static Bitmap DrawRotatedText(Bitmap bmp, double value, PointF lineBegin, PointF lineEnd)
        {
            // The strip is never shorter than MinTextWidth, so short dimensions still get room for
            // a readable label; a negative span also falls back to 70.
            int height = Math.Max((int)(lineEnd.Y - lineBegin.Y), MinTextWidth);
            // TextVerticalHeight is the strip's width, because the text runs vertically inside it.
            Bitmap bmpTmp = new Bitmap(TextVerticalHeight, height);
            // Matching the target's DPI makes the point-sized DimsFont render at the same pixel
            // size as text drawn directly on bmp.
            bmpTmp.SetResolution(bmp.HorizontalResolution, bmp.VerticalResolution);

            Graphics g = Graphics.FromImage(bmpTmp);
            g.FillRectangle(Brushes.White, 0, 0, bmpTmp.Width, bmpTmp.Height);//не закраш, и ес вод вправо тогна лин поверх текста наклалась

            Rectangle rect = new Rectangle(0, 0, TextVerticalHeight, height);

            // The translate, rotate and translate-back sequence turns the coordinate system 180°
            // about the strip's centre; it affects only what is drawn after it.
            g.TranslateTransform((float)bmpTmp.Width / 2, (float)bmpTmp.Height / 2);

            g.RotateTransform(180f);

            g.TranslateTransform(-(float)bmpTmp.Width / 2, -(float)bmpTmp.Height / 2);

            g.DrawString(value.ToString(NumberFormat, CultureInfo.CurrentCulture), DimsFont, Brushes.Blue, rect, VerticalFormat);
            return bmpTmp;
        }

        /// <summary>
        /// The label is drawn 40 px left of lineBegin. The arrowheads sit 4 to 12 px left of the
        /// points, with their tips at X-8.
        /// </summary>
        public static void DrawVerticalInsideArrowTextLeft(Bitmap bmp, double value, PointF lineBegin, PointF lineEnd)
        {
            Graphics g = Graphics.FromImage(bmp);
            g.DrawString(value.ToString(NumberFormat, CultureInfo.CurrentCulture), DimsFont, TriangleBrush, lineBegin.X - 40, lineBegin.Y);

            // The short 10 px ticks extend outward beyond each endpoint, above begin and below
            // end.
            g.DrawLine(ArrowColor, lineBegin.X, lineBegin.Y - 10, lineBegin.X, lineBegin.Y);
            g.DrawLine(ArrowColor, lineEnd.X, lineEnd.Y + 10, lineEnd.X, lineEnd.Y);

            g.DrawLine(ArrowColor, lineBegin.X + 4, lineBegin.Y, lineBegin.X + 12, lineBegin.Y);
            g.DrawLine(ArrowColor, lineEnd.X + 4, lineEnd.Y, lineEnd.X + 12, lineEnd.Y);

            PointF[] aa = new[] { new PointF(lineBegin.X - 4, lineBegin.Y - 7), 
                                       new PointF(lineBegin.X - 12, lineBegin.Y - 7),
                                       new PointF(lineBegin.X - 8, lineBegin.Y)};

            g.FillPolygon(TriangleBrush, aa);

            PointF[] bb = new[] { new PointF(lineEnd.X - 4, lineEnd.Y + 7), 
                                       new PointF(lineEnd.X - 12, lineEnd.Y + 7),
                                       new PointF(lineEnd.X - 8, lineEnd.Y)};

            g.FillPolygon(TriangleBrush, bb);
        }

        /// <summary>
        /// The label starts 15 px right of begin (22 - 7). Ticks, caps and arrowheads are centred
        /// on X+8.
        /// </summary>
        public static void DrawVerticalInsideArrow(Bitmap bmp, double value, PointF lineBegin, PointF lineEnd)
        {
            Graphics g = Graphics.FromImage(bmp);
            g.DrawString(value.ToString(NumberFormat, CultureInfo.CurrentCulture), DimsFont, TriangleBrush, lineBegin.X + TextVerticalShift - 7, lineBegin.Y);

            g.DrawLine(ArrowColor, lineBegin.X + 8, lineBegin.Y - 10, lineBegin.X + 8, lineBegin.Y);
            g.DrawLine(ArrowColor, lineEnd.X + 8, lineEnd.Y + 10, lineEnd.X + 8, lineEnd.Y);

            g.DrawLine(ArrowColor, lineBegin.X + 4, lineBegin.Y, lineBegin.X + 12, lineBegin.Y);
            g.DrawLine(ArrowColor, lineEnd.X + 4, lineEnd.Y, lineEnd.X + 12, lineEnd.Y);

            // The begin arrowhead has its base 7 px above the tip, so it points down onto
            // lineBegin from outside. This is the reverse of DrawVerticalArrow.
            PointF[] aa = new[] { new PointF(lineBegin.X + 12, lineBegin.Y - 7), 
                                       new PointF(lineBegin.X + 4, lineBegin.Y - 7),
                                       new PointF(lineBegin.X + 8, lineBegin.Y)};

            g.FillPolygon(TriangleBrush, aa);

            PointF[] bb = new[] { new PointF(lineEnd.X + 12, lineEnd.Y + 7), 
                                       new PointF(lineEnd.X + 4, lineEnd.Y + 7),
                                       new PointF(lineEnd.X + 8, lineEnd.Y)};

            g.FillPolygon(TriangleBrush, bb);
        }

        /// <summary>
        /// The label sits 7 px right of begin and 20 px above it, outside the measured span.
        /// </summary>
        public static void DrawVerticalInsideWithoutLinesArrow(Bitmap bmp, double value, PointF lineBegin, PointF lineEnd)
        {
            Graphics g = Graphics.FromImage(bmp);
            g.DrawString(value.ToString(NumberFormat, CultureInfo.CurrentCulture), DimsFont, TriangleBrush, lineBegin.X + 7, lineBegin.Y - 20);

            g.DrawLine(ArrowColor, lineBegin.X, lineBegin.Y - 10, lineBegin.X, lineBegin.Y);
            g.DrawLine(ArrowColor, lineEnd.X, lineEnd.Y + 10, lineEnd.X, lineEnd.Y);

            PointF[] aa = new[] { new PointF(lineBegin.X + 4, lineBegin.Y - 7), 
                                  new PointF(lineBegin.X - 4, lineBegin.Y - 7),
                                  new PointF(lineBegin.X, lineBegin.Y)};

            g.FillPolygon(TriangleBrush, aa);

            PointF[] bb = new[] { new PointF(lineEnd.X + 4, lineEnd.Y + 7), 
                                  new PointF(lineEnd.X - 4, lineEnd.Y + 7),
                                  new PointF(lineEnd.X, lineEnd.Y)};

            g.FillPolygon(TriangleBrush, bb);
        }

        /// <summary>
        /// The arrow line is shifted 7 px up from the given points; each arrowhead is 7 px long and
        /// 8 px high, pointing outward to the ends.
        /// </summary>
        private static void DrawHorizontalValueAtTopArrow(Bitmap bmp, double value, PointF lineBegin, PointF lineEnd)
        {
            Graphics g = Graphics.FromImage(bmp);
            int verticalShift = 7;

            g.DrawLine(ArrowColor, lineBegin.X, lineBegin.Y - verticalShift, lineEnd.X, lineEnd.Y - verticalShift);

            Point[] polygon1 = new[] { new Point((int)(lineBegin.X + 7), (int)lineBegin.Y - verticalShift - 4), 
                                       new Point((int)(lineBegin.X + 7), (int)lineBegin.Y - verticalShift + 4),
                                       new Point((int)(lineBegin.X), (int)(lineBegin.Y -verticalShift))};

            g.FillPolygon(TriangleBrush, polygon1);

            Point[] polygon2 = new[] { new Point((int)(lineEnd.X - 7), (int)lineEnd.Y - verticalShift - 4), 
                                       new Point((int)(lineEnd.X - 7), (int)lineEnd.Y - verticalShift + 4),
                                       new Point((int)(lineEnd.X), (int)(lineEnd.Y  - verticalShift))};

            g.FillPolygon(TriangleBrush, polygon2);

            // The span is truncated to whole pixels before the comparison with MinTextWidth.
            int realTextWidth = (int)(lineEnd.X - lineBegin.X);
            int textWidth = Math.Max(realTextWidth, MinTextWidth);
            // This is the same centring as for vertical labels but uses integer division, so an
            // odd shortfall loses half a pixel. For example, a span of 40 gives (70-40)/2 = 15 and
            // xPos = begin.X - 15.
            float xPos = realTextWidth >= MinTextWidth ? lineBegin.X : lineBegin.X - (MinTextWidth - realTextWidth) / 2;
            // The 30 px box ends at begin.Y, so the text sits above the arrow line drawn 7 px
            // higher.
            Rectangle rect = new Rectangle((int)xPos, (int)(lineBegin.Y - TextHeight), textWidth, TextHeight);
            g.DrawString(value.ToString(NumberFormat, CultureInfo.CurrentCulture), DimsFont, Brushes.Blue, rect, CenterFormat);
        }

        private static void DrawHorizontalValueAtBoottomArrow(Bitmap bmp, double value, PointF lineBegin, PointF lineEnd)
        {
            Graphics g = Graphics.FromImage(bmp);
            int verticalShift = 7;

            g.DrawLine(ArrowColor, lineBegin.X, lineBegin.Y + verticalShift, lineEnd.X, lineEnd.Y + verticalShift);

            Point[] polygon1 = new[] { new Point((int)(lineBegin.X + 7), (int)lineBegin.Y + verticalShift - 4), 
                                       new Point((int)(lineBegin.X + 7), (int)lineBegin.Y + verticalShift + 4),
                                       new Point((int)(lineBegin.X), (int)(lineBegin.Y +verticalShift))};

            g.FillPolygon(TriangleBrush, polygon1);

            Point[] polygon2 = new[] { new Point((int)(lineEnd.X - 7), (int)lineEnd.Y + verticalShift - 4), 
                                       new Point((int)(lineEnd.X - 7), (int)lineEnd.Y + verticalShift + 4),
                                       new Point((int)(lineEnd.X), (int)(lineEnd.Y  + verticalShift))};

            g.FillPolygon(TriangleBrush, polygon2);

            // Unlike the top variant there is no minimum width, so a short span gives a narrow
            // box. It starts at begin.Y, which is below the line at +7.
            Rectangle rect = new Rectangle((int)lineBegin.X, (int)(lineBegin.Y), (int)(lineEnd.X - lineBegin.X), TextHeight);
            g.DrawString(value.ToString(NumberFormat, CultureInfo.CurrentCulture), DimsFont, Brushes.Blue, rect, CenterFormat);
        }

        /// <summary>
        /// Everything sits 35 px below the points. The arrowheads sit outside the extent and point
        /// inward, and the label goes 5 px right of lineEnd and 40 px down.
        /// </summary>
        public static void DrawHorizontalInsideArrow(Bitmap bmp, double value, PointF lineBegin, PointF lineEnd)
        {
            Graphics g = Graphics.FromImage(bmp);
            g.DrawString(value.ToString(NumberFormat, CultureInfo.CurrentCulture), DimsFont, TriangleBrush, lineEnd.X + 5, lineBegin.Y + 40);

            g.DrawLine(ArrowColor, lineBegin.X - 10, lineBegin.Y + 35, lineBegin.X, lineEnd.Y + 35);

            Point[] polygon1 = new[] { new Point((int)(lineBegin.X - 7), (int)lineBegin.Y + 35 - 4), 
                                       new Point((int)(lineBegin.X - 7), (int)lineBegin.Y + 35 + 4),
                                       new Point((int)(lineBegin.X), (int)(lineBegin.Y + 35))};

            g.FillPolygon(TriangleBrush, polygon1);

            g.DrawLine(ArrowColor, lineEnd.X + 10, lineBegin.Y + 35, lineEnd.X, lineEnd.Y + 35);

            Point[] polygon2 = new[] { new Point((int)(lineEnd.X + 7), (int)lineEnd.Y + 35 - 4), 
                                       new Point((int)(lineEnd.X + 7), (int)lineEnd.Y + 35 + 4),
                                       new Point((int)(lineEnd.X), (int)(lineEnd.Y + 35))};

            g.FillPolygon(TriangleBrush, polygon2);
        }

        /// <summary>
        /// This is identical to DrawHorizontalInsideArrow except that the label is placed 45 px
        /// left of lineBegin.
        /// </summary>
        public static void DrawHorizontalInsideArrowTextLeft(Bitmap bmp, double value, PointF lineBegin, PointF lineEnd)
        {
            Graphics g = Graphics.FromImage(bmp);
            g.DrawString(value.ToString(NumberFormat, CultureInfo.CurrentCulture), DimsFont,
                         TriangleBrush, lineBegin.X - 45, lineBegin.Y + 35);

            g.DrawLine(ArrowColor, lineBegin.X - 10, lineBegin.Y + 35, lineBegin.X, lineEnd.Y + 35);

            Point[] polygon1 = new[] { new Point((int)(lineBegin.X - 7), (int)lineBegin.Y + 35 - 4), 
                                       new Point((int)(lineBegin.X - 7), (int)lineBegin.Y + 35 + 4),
                                       new Point((int)(lineBegin.X), (int)(lineBegin.Y + 35))};

            g.FillPolygon(TriangleBrush, polygon1);

            g.DrawLine(ArrowColor, lineEnd.X + 10, lineBegin.Y + 35, lineEnd.X, lineEnd.Y + 35);

            Point[] polygon2 = new[] { new Point((int)(lineEnd.X + 7), (int)lineEnd.Y + 35 - 4), 
                                       new Point((int)(lineEnd.X + 7), (int)lineEnd.Y + 35 + 4),
                                       new Point((int)(lineEnd.X), (int)(lineEnd.Y + 35))};

            g.FillPolygon(TriangleBrush, polygon2);
        }

        public static void DrawHorizontalInsideArrowWithLines(Bitmap bmp, double value, PointF lineBegin, PointF lineEnd)
        {
            Graphics g = Graphics.FromImage(bmp);
            // The label is placed 8 px right of lineEnd, roughly level with the arrow row.
            g.DrawString(value.ToString(NumberFormat, CultureInfo.CurrentCulture), DimsFont, TriangleBrush, lineEnd.X + 8, lineBegin.Y - 7);

            const int verticalArrowShift = 9;
            // Vertical extension lines start 4 px above the arrow row (9 + 4 = 13) and stop 5 px
            // above the points.
            const int verticalLineShift = verticalArrowShift + 4;

            g.DrawLine(ArrowColor, lineBegin.X - 10, lineBegin.Y - verticalArrowShift, lineBegin.X, lineEnd.Y - verticalArrowShift);

            g.DrawLine(ArrowColor, lineBegin.X, lineBegin.Y - verticalLineShift, lineBegin.X, lineEnd.Y - 5);

            // This arrowhead spans from Y-13 to Y-5 with its tip at Y-9, on the arrow line.
            Point[] polygon1 = new[] { new Point((int)(lineBegin.X - 7), (int)lineBegin.Y - verticalLineShift), 
                                       new Point((int)(lineBegin.X - 7), (int)lineBegin.Y - 5),
                                       new Point((int)(lineBegin.X), (int)(lineBegin.Y - verticalArrowShift))};

            g.FillPolygon(TriangleBrush, polygon1);

            g.DrawLine(ArrowColor, lineEnd.X + 10, lineBegin.Y - verticalArrowShift, lineEnd.X, lineEnd.Y - verticalArrowShift);

            g.DrawLine(ArrowColor, lineEnd.X, lineBegin.Y - verticalLineShift, lineEnd.X, lineEnd.Y - 5);

            Point[] polygon2 = new[] { new Point((int)(lineEnd.X + 7), (int)lineEnd.Y - verticalLineShift), 
                                       new Point((int)(lineEnd.X + 7), (int)lineEnd.Y - 5),
                                       new Point((int)(lineEnd.X), (int)(lineEnd.Y - verticalArrowShift))};

            g.FillPolygon(TriangleBrush, polygon2);
        }

        public static void DrawHorizontalLine(Bitmap bmp, double value, PointF lineBegin, PointF lineEnd)
        {
            Graphics g = Graphics.FromImage(bmp);
            // The label's top-left corner is 7 px right of and 15 px above the midpoint of the
            // line.
            int valueLeft = (int)((lineEnd.X + lineBegin.X) / 2 + 7);
            int valueBottom = (int)((lineEnd.Y + lineBegin.Y) / 2 - 15);
            g.DrawString(value.ToString(NumberFormat, CultureInfo.CurrentCulture), DimsFont, TriangleBrush, valueLeft, valueBottom);
            g.DrawLine(ArrowColor, lineBegin.X, lineBegin.Y, lineEnd.X, lineEnd.Y);
        }
    }
}
