/*
 * Draws a circle or ellipse onto a new white bitmap of the requested pixel size and returns it.
 * Both overloads map section coordinates to pixels with the inherited ConvertPoints, fill the
 * ellipse and then outline it, and overlay the y/z axis indicator from ShapeDrawer. The second
 * overload also paints an inner ellipse in InnerColor to make a ring, and draws dimension lines.
 * Any exception in either overload returns the red-crossed error bitmap from GetEmptyBitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Entity.Shapes
{
    internal class CircleDrawer : ShapeDrawer
    {
        public CircleDrawer()
        {
        }

        public CircleDrawer(double shapePercentage) : base(shapePercentage)
        {
        }

        /// <summary>
        /// shapePoints[0] and shapePoints[1] are read as opposite corners of the ellipse's bounding
        /// rectangle, in section units.
        /// </summary>
        public Bitmap GetBitmap(int pictureWidth, int pictureHeight, double sectionWidth, double sectionHeight,
            List<PointF> shapePoints, ModelInterface.Shape.OrientDirection orientation, bool isLeftHandedCoordinateSystem)
        {
            try
            {
                var matrix = new Bitmap(pictureWidth, pictureHeight);

                var graph = Graphics.FromImage(matrix);
                graph.Clear(Color.White);

                // Height is passed in ConvertPoints' pictureWidth slot and width in its
                // pictureHeight slot, which is the order ConvertPoints needs to centre x on the
                // bitmap width.
                var points = this.ConvertPoints(shapePoints.ToArray(), pictureHeight, pictureWidth, sectionWidth,
                    sectionHeight);
                // With fewer than two points the white bitmap is returned with no ellipse and no
                // axis arrows.
                if (points.Length < 2)
                {
                    return matrix;
                }

                // The rectangle's size is the difference between the two converted points, so it
                // is positive only when the second point lies right of and below the first.
                // Because conversion mirrors X, shape points (1,-1) and (-1,1) with coef 10 and
                // centre (100,50) become (90,40) and (110,60), giving a 20x20 rectangle at 90,40.
                graph.FillEllipse(FillColor, points[0].X, points[0].Y, points[1].X - points[0].X,
                    points[1].Y - points[0].Y);
                // The outline is drawn after the fill so the fill does not cover it.
                graph.DrawEllipse(BorderColor, points[0].X, points[0].Y, points[1].X - points[0].X,
                    points[1].Y - points[0].Y);
                // The axis arrows are drawn last so they sit on top of the ellipse.
                DrawOrientationVerticalArrow(matrix, orientation, isLeftHandedCoordinateSystem);

                return matrix;
            }
            catch (Exception)
            {
                // This catches failures such as a non-positive picture size or a null list.
                return GetEmptyBitmap(pictureWidth, pictureHeight);
            }
        }

        public Bitmap GetBitmap(int pictureWidth, int pictureHeight, double sectionWidth, double sectionHeight,
            List<PointF> shapePoints, List<PointF> innerPoints, ModelInterface.Shape.OrientDirection orientation, bool isLeftHandedCoordinateSystem,
            List<DimensionsHolder> dimensionsHolders, Font font)
        {
            try
            {
                var matrix = new Bitmap(pictureWidth, pictureHeight);

                var graph = Graphics.FromImage(matrix);
                graph.Clear(Color.White);

                var points = this.ConvertPoints(shapePoints.ToArray(), pictureHeight, pictureWidth, sectionWidth,
                    sectionHeight);
                // Inner points use the same scale as the outer ones, so the hole stays in
                // proportion to the outer ellipse.
                var innerPointsConvert = this.ConvertPoints(innerPoints.ToArray(), pictureHeight, pictureWidth,
                    sectionWidth, sectionHeight);
                if (points.Length < 2)
                {
                    return matrix;
                }

                graph.FillEllipse(FillColor, points[0].X, points[0].Y, points[1].X - points[0].X,
                    points[1].Y - points[0].Y);
                graph.DrawEllipse(BorderColor, points[0].X, points[0].Y, points[1].X - points[0].X,
                    points[1].Y - points[0].Y);
                // The inner ellipse is painted over the outer fill. innerPointsConvert is indexed
                // without a count check, so fewer than two inner points end in the catch.
                graph.FillEllipse(InnerColor, innerPointsConvert[0].X, innerPointsConvert[0].Y,
                    innerPointsConvert[1].X - innerPointsConvert[0].X, innerPointsConvert[1].Y - innerPointsConvert[0].Y);
                graph.DrawEllipse(BorderColor, innerPointsConvert[0].X, innerPointsConvert[0].Y,
                    innerPointsConvert[1].X - innerPointsConvert[0].X, innerPointsConvert[1].Y - innerPointsConvert[0].Y);
                DrawOrientationVerticalArrow(matrix, orientation, isLeftHandedCoordinateSystem);
                // Each holder is overwritten in place with pixel coordinates. Passing the same
                // list again would convert points that are already in pixels.
                foreach (var dimension in dimensionsHolders)
                {
                    var temp = new PointF[2];
                    temp[0] = dimension.LineBegin;
                    temp[1] = dimension.LineEnd;
                    var tempConvert = ConvertPoints(temp, pictureHeight, pictureWidth, sectionWidth, sectionHeight);
                    dimension.LineBegin = tempConvert[0];
                    dimension.LineEnd = tempConvert[1];
                }
                // Dimensions are drawn after the axis arrows, so they appear on top.
                DimensionsDrawer.DrawDimensionsOfTheShape(matrix, dimensionsHolders, font);
                return matrix;
            }
            catch (Exception)
            {
                return GetEmptyBitmap(pictureWidth, pictureHeight);
            }
        }
    }
}
