/*
 * Describes a box section as line segments in the XY plane, centred on the origin. The segments
 * cover the top and bottom edges and two inner vertical lines at plus and minus InnerWidth/2. The
 * parts between those lines are cut into equal pieces, and at each cut a stub one unit long points
 * into the box. GetPointPairs emits the segments in a fixed order, and GetThicknessesForEachPart
 * gives a single thickness.
 */
using System.Collections.Generic;

namespace Entity.Shapes
{
    public class SectionBoxWithStiffeners : ISectionCut
    {
        public double Height { get; set; }
        public double Width { get; set; }
        public double InnerWidth { get; set; }
        public double NVertical { get; set; }
        public double NHorizontal { get; set; }

        public SectionBoxWithStiffeners(double shapeHeight, double shapeWidth, double shapeInnerWidth, double nVertical, double nHorizontal)
        {
            this.Height = shapeHeight;
            this.Width = shapeWidth;
            this.InnerWidth = shapeInnerWidth;
            this.NVertical = nVertical;
            this.NHorizontal = nHorizontal;
        }

        /// <summary>
        /// Segment order: the top right outer part, then the NHorizontal top pieces from right to
        /// left, then the top left outer part. Next come the NVertical left pieces from bottom to
        /// top and the same for the right line. Last come the bottom right outer part, the bottom
        /// pieces from right to left, and the bottom left outer part. The outer vertical edges are
        /// not emitted.
        /// </summary>
        public List<PointPair> GetPointPairs()
        {
            var point10 = new Point3D(-Width / 2, Height / 2, 0);
            var point20 = new Point3D(-Width / 2, -Height / 2, 0);
            var point30 = new Point3D(Width / 2, Height / 2, 0);
            var point40 = new Point3D(Width / 2, -Height / 2, 0);

            var point1 = new Point3D(InnerWidth / 2, Height / 2, 0);
            var point2 = new Point3D(-InnerWidth / 2, Height / 2, 0);
            var point3 = new Point3D(InnerWidth / 2, -Height / 2, 0);
            var point4 = new Point3D(-InnerWidth / 2, -Height / 2, 0);


            var pointPairs = new List<PointPair> { new PointPair(point30, point1) };

            // Example with InnerWidth 100 and NHorizontal 2: the pieces run from x 50 to 0 and
            // from 0 to -50. One stub sits at x 0, from y Height/2 to Height/2 - 1. The check on i
            // skips a stub after the last piece, which ends on the inner line.
            for (var i = 0; i < NHorizontal; i++)
            {
                pointPairs.Add(
                    new PointPair(new Point3D(InnerWidth / 2 - (i * InnerWidth / NHorizontal), Height / 2, 0), new Point3D(InnerWidth / 2 - ((InnerWidth / NHorizontal) + (i * InnerWidth / NHorizontal)), Height / 2, 0)));
                if (i != NHorizontal - 1)
                {
                    pointPairs.Add(
                        new PointPair(new Point3D(InnerWidth / 2 - (InnerWidth / NHorizontal + (i * InnerWidth / NHorizontal)), Height / 2, 0), new Point3D(InnerWidth / 2 - (InnerWidth / NHorizontal + (i * InnerWidth / NHorizontal)), Height / 2 - 1, 0)));
                }
            }

            pointPairs.Add(new PointPair(point2, point10));
            // Each left piece spans Height/NVertical. With Height 200 and NVertical 4, the cuts
            // fall at y -50, 0 and 50, each with a stub reaching to x -InnerWidth/2 + 1.
            for (var j = 0; j < NVertical; j++)
            {
                pointPairs.Add(
                    new PointPair(new Point3D(-InnerWidth / 2, -Height / 2 + (j * Height / NVertical), 0), new Point3D(-InnerWidth / 2, -Height / 2 + ((Height / NVertical) + (j * Height / NVertical)), 0)));
                if (j != NVertical - 1)
                {
                    pointPairs.Add(
                        new PointPair(new Point3D(-InnerWidth / 2, -Height / 2 + (Height / NVertical + (j * Height / NVertical)), 0), new Point3D(-InnerWidth / 2 + 1, -Height / 2 + (Height / NVertical + (j * Height / NVertical)), 0)));
                }
            }

            // The right line mirrors the left one, and its stubs point toward smaller x.
            for (var k = 0; k < NVertical; k++)
            {
                pointPairs.Add(
                    new PointPair(new Point3D(InnerWidth / 2, -Height / 2 + (k * Height / NVertical), 0), new Point3D(InnerWidth / 2, -Height / 2 + ((Height / NVertical) + (k * Height / NVertical)), 0)));
                if (k != NVertical - 1)
                {
                    pointPairs.Add(
                        new PointPair(new Point3D(InnerWidth / 2, -Height / 2 + (Height / NVertical + (k * Height / NVertical)), 0), new Point3D(InnerWidth / 2 - 1, -Height / 2 + (Height / NVertical + (k * Height / NVertical)), 0)));
                }
            }

            pointPairs.Add(new PointPair(point40, point3));
            // The bottom edge repeats the top loop at y -Height/2, with its stubs pointing up.
            for (var ii = 0; ii < NHorizontal; ii++)
            {
                pointPairs.Add(
                    new PointPair(new Point3D(InnerWidth / 2 - (ii * InnerWidth / NHorizontal), -Height / 2, 0), new Point3D(InnerWidth / 2 - ((InnerWidth / NHorizontal) + (ii * InnerWidth / NHorizontal)), -Height / 2, 0)));
                if (ii != NHorizontal - 1)
                {
                    pointPairs.Add(
                        new PointPair(new Point3D(InnerWidth / 2 - (InnerWidth / NHorizontal + (ii * InnerWidth / NHorizontal)), -Height / 2, 0), new Point3D(InnerWidth / 2 - (InnerWidth / NHorizontal + (ii * InnerWidth / NHorizontal)), -Height / 2 + 1, 0)));
                }
            }

            pointPairs.Add(new PointPair(point4, point20));

            return pointPairs;
        }

        /// <summary>
        /// Returns one value for the whole section: the wall width outside the inner lines. Width
        /// 120 and InnerWidth 100 give 10.
        /// </summary>
        public List<double> GetThicknessesForEachPart()
        {
            return new List<double>() { (Width - InnerWidth) / 2 };
        }
    }
}
