/*
 * Renders section shapes into white bitmaps. Each method creates a canvas, maps model points to
 * pixels through ConvertPoints, draws the polygons, and then overlays an orientation arrow.
 * GetBitmap and GetBitmapHole also map each DimensionsHolder's line ends with the same conversion
 * and pass them to DimensionsDrawer, writing the mapped values back into the holders. An exception
 * while drawing yields the bitmap from GetEmptyBitmap instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ModelInterface.Shape;

namespace Entity.Shapes
{    
    class PolygonDrawer : ShapeDrawer
    {
        public PolygonDrawer() : base() {}

        public PolygonDrawer(double shapePercentage) : base(shapePercentage) { }

        /// <summary>
        /// Each list in shapePoints is filled with FillColor and outlined with BorderColor in the
        /// given order, so a later polygon covers an earlier one where they overlap. The holders in
        /// dimensionsHolders are changed in place, so one list should not be passed to a second
        /// call, or its points would be mapped twice.
        /// </summary>
        public virtual Bitmap GetBitmap(int pictureWidth, int pictureHeight, double sectionWidth, double sectionHeight, OrientDirection orientation, bool isLeftHandedCoordinateSystem, List<DimensionsHolder> dimensionsHolders, Font font, params List<PointF>[] shapePoints)
        {
            try
            {
                var canvas = new Bitmap(pictureWidth, pictureHeight);
                var graph = Graphics.FromImage(canvas);
                graph.Clear(Color.White);
                foreach (List<PointF> points in shapePoints)
                {
                    var drawingPoints = ConvertPoints(points.ToArray(), pictureHeight, pictureWidth, sectionWidth, sectionHeight);
                    graph.FillPolygon(FillColor, drawingPoints);
                    graph.DrawPolygon(BorderColor, drawingPoints);
                }
                // The arrow is drawn after the polygons so it stays visible over them, and the
                // dimension lines come last, on top of both.
                DrawOrientationVerticalArrow(canvas, orientation, isLeftHandedCoordinateSystem);
                foreach (var dh in dimensionsHolders)
                {
                    // Dimension ends come in model coordinates and go through the same mapping as
                    // the outline, so the lines match the drawn edges.
                    var dimPoints = ConvertPoints(new PointF[] { dh.LineBegin, dh.LineEnd }, pictureHeight, pictureWidth, sectionWidth, sectionHeight);
                    dh.LineBegin = dimPoints[0];
                    dh.LineEnd = dimPoints[1];
                }
                DimensionsDrawer.DrawDimensionsOfTheShape(canvas, dimensionsHolders, font);
                return canvas;
            }
            catch (Exception)
            {
                // A failure anywhere above ends here, such as a size the Bitmap constructor
                // rejects.
                return GetEmptyBitmap(pictureWidth, pictureHeight);
            }
        }

        /// <summary>
        /// Draws one outer contour and one inner contour, otherwise following the same steps and
        /// in-place holder mapping as GetBitmap.
        /// </summary>
        public virtual Bitmap GetBitmapHole(int pictureWidth, int pictureHeight, double sectionWidth, double sectionHeight, List<PointF> shapePoints, List<PointF> innerPoints, OrientDirection orientation, bool isLeftHandedCoordinateSystem, List<DimensionsHolder> dimensionsHolders, Font font)
        {
            try
            {
                var canvas = new Bitmap(pictureWidth, pictureHeight);
                var graph = Graphics.FromImage(canvas);
                graph.Clear(Color.White);
                var drawingPoints = ConvertPoints(shapePoints.ToArray(), pictureHeight, pictureWidth, sectionWidth, sectionHeight);
                var drawingInnerPoints = ConvertPoints(innerPoints.ToArray(), pictureHeight, pictureWidth, sectionWidth, sectionHeight);
                graph.FillPolygon(FillColor, drawingPoints);
                graph.DrawPolygon(BorderColor, drawingPoints);
                // The inner polygon is filled with InnerColor after the outer one and paints over
                // it, so it reads as a hole; swapping these steps would hide the hole.
                graph.FillPolygon(InnerColor, drawingInnerPoints);
                graph.DrawPolygon(BorderColor, drawingInnerPoints);
                DrawOrientationVerticalArrow(canvas, orientation, isLeftHandedCoordinateSystem);
                foreach (var dh in dimensionsHolders)
                {
                    var dimPoints = ConvertPoints(new PointF[] { dh.LineBegin, dh.LineEnd }, pictureHeight, pictureWidth, sectionWidth, sectionHeight);
                    dh.LineBegin = dimPoints[0];
                    dh.LineEnd = dimPoints[1];
                }
                DimensionsDrawer.DrawDimensionsOfTheShape(canvas, dimensionsHolders, font);
                return canvas;
            }
            catch (Exception)
            {
                return GetEmptyBitmap(pictureWidth, pictureHeight);
            }
        }

        /// <summary>
        /// Draws outlines only, with no fill and no dimension lines, so contours can overlap or
        /// nest without hiding one another.
        /// </summary>
        public virtual Bitmap GetBitmapGeneral(int pictureWidth, int pictureHeight, double sectionWidth, double sectionHeight, List<List<PointF>> allContours, OrientDirection orientation, bool isLeftHandedCoordinateSystem)
        {
            try
            {
                var canvas = new Bitmap(pictureWidth, pictureHeight);
                var graph = Graphics.FromImage(canvas);
                graph.Clear(Color.White);
                foreach (var points in allContours)
                {
                    var drawingPoints = ConvertPoints(points.ToArray(), pictureHeight, pictureWidth, sectionWidth, sectionHeight);
                    graph.DrawPolygon(BorderColor, drawingPoints);
                }

                DrawOrientationVerticalArrow(canvas, orientation, isLeftHandedCoordinateSystem);

                return canvas;
            }
            catch (Exception)
            {

                return GetEmptyBitmap(pictureWidth, pictureHeight);
            }
        }




    }
}
