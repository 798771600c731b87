/*
 * Stands in for a section whose type was not matched. It has no dimensions, zero height, width and
 * thickness, and empty point-pair and thickness lists. Its centroid getters return a fixed
 * constant. To draw it, it tries to outline the base class's contour points scaled to their
 * bounding box. When there are no contour points, or drawing throws, it draws two lines of red
 * text instead.
 */
using Common;
using ModelInterface;
using ModelInterface.Shape;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Entity.Shapes
{
    public class FemShapeNotRecognized : FemShape
    {
        /// <summary>
        /// Both methods are empty, so no dimension values or names are set. FemDimensions is only
        /// given an empty array by the constructors.
        /// </summary>
        protected override void ParseDimensions(double[] vpval)
        {
        }

        protected override void InitDimensionsNames()
        {
        }

        public override double CalculateCentroidY()
        {
            // Returns a fixed constant for both axes instead of a computed centroid.
            return -12345678.0;
        }

        public override double CalculateCentroidZ()
        {
            return -12345678.0;
        }



        public override List<PointPair> GetPointPairs()
        {
            return new List<PointPair>();
        }

        public override List<double> GetThicknessesForEachPart()
        {
            return new List<double>();
        }

        public override double GetThickness()
        {
            return 0;
        }

        public override ShapeType Type => ShapeType.SectionUnknown;

        public override double Height => 0;

        public override double Width => 0;

        public override Bitmap GetDescriptionPicture(int width, int height, bool showAxis, bool showPoints, bool showPointNumbers, Font font)
        {
            // The outline is only attempted when the base class reports contour points. Otherwise
            // the text image is used.
            if (ContourPointCount > 0)
            {
                try
                {
                    double minY = 0;
                    double maxY = 0;
                    double minZ = 0;
                    double maxZ = 0;
                    // Seeds the bounding box from the first point. If the array is empty, it stays
                    // at zero and the loop does not run.
                    if (ContourPoints.Length != 0)
                    {
                        minY = ContourPoints[0].Y;
                        maxY = ContourPoints[0].Y;
                        minZ = ContourPoints[0].Z;
                        maxZ = ContourPoints[0].Z;
                    }

                    for (int j = 1; j < ContourPoints.Length; j++)
                    {
                        if (minY > ContourPoints[j].Y)
                            minY = ContourPoints[j].Y;
                        if (maxY < ContourPoints[j].Y)
                            maxY = ContourPoints[j].Y;
                        if (minZ > ContourPoints[j].Z)
                            minZ = ContourPoints[j].Z;
                        if (maxZ < ContourPoints[j].Z)
                            maxZ = ContourPoints[j].Z;
                    }

                    // The box size gives the drawing extent, and its centre is the offset used to
                    // shift the points. For example, Y from -2 to 6 gives w = 8 and offsetY = 2.
                    double w = maxY - minY;
                    double h = maxZ - minZ;
                    double offsetY = (maxY + minY) / 2;
                    double offsetZ = (maxZ + minZ) / 2;
                    List<List<PointF>> shapes = GetAllShapePoints(ContourPoints, offsetY, offsetZ);

                    PolygonDrawer polygonDrawer = new PolygonDrawer();
                    return polygonDrawer.GetBitmapGeneral(width, height, w, h, shapes, Orientation, IsNastranSection);
                }
                catch (Exception)
                {
                    return GetNotRecognizedInfo(width, height, font);
                }
            }
            else
            {
                return GetNotRecognizedInfo(width, height, font);
            }
        }

        public FemShapeNotRecognized(double[] vpval, bool endA) : base(vpval, endA)
        {
            FemDimensions = new double[0];
        }

        /// <summary>
        /// Konstruktor do obsługi typów dopiero do implementowanych.
        /// </summary>
        public FemShapeNotRecognized() : base("")
        {
            FemDimensions = new double[0];
        }

        private static Bitmap GetNotRecognizedInfo(int width, int height, Font font)
        {
            // The first string is centred horizontally with its bottom on the vertical middle. The
            // second starts half its own height below the middle, leaving a gap between the two
            // lines.
            Bitmap bmp = new Bitmap(width, height);
            Graphics graph = Graphics.FromImage(bmp);

            SizeF sizeInfo = graph.MeasureString(global::SharedResources.Properties.Resources.Section_ShapeInfo, font);
            SizeF sizeNotFound = graph.MeasureString(global::SharedResources.Properties.Resources.Section_NotFound, font);

            graph.DrawString(global::SharedResources.Properties.Resources.Section_ShapeInfo, font, Brushes.Red, (float)(width / 2d - sizeInfo.Width / 2), (float)(height / 2d - sizeInfo.Height));
            graph.DrawString(global::SharedResources.Properties.Resources.Section_NotFound, font, Brushes.Red, (float)(width / 2d - sizeNotFound.Width / 2), (float)(height / 2d + sizeNotFound.Height / 2));

            return bmp;
        }
    }
}
