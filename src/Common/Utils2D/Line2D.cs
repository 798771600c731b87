using System;
using System.Collections.Generic;
using System.Drawing;

namespace Common.Utils2D
{
    /// <summary>
    /// A segment in the section plane from Start to End. Lines compare by reference. Normals are
    /// turned a quarter to the right of the direction of travel, which points into the material of
    /// a clockwise contour.
    /// </summary>
    public class Line2D
    {
        public PointF Start { get; private set; }

        public PointF End { get; private set; }

        public Line2D(PointF start, PointF end)
        {
            Start = start;
            End = end;
        }

        public double Length => Math.Sqrt(Dx * Dx + Dy * Dy);

        public PointF MidPoint => new PointF((Start.X + End.X) / 2, (Start.Y + End.Y) / 2);

        /// <summary>
        /// Unit vector from Start to End; a zero-length line gives (0, 0).
        /// </summary>
        public double[] Direction
        {
            get
            {
                var length = Length;
                return length.IsZero() ? new[] { 0d, 0d } : new[] { Dx / length, Dy / length };
            }
        }

        public double[] ReversedDirection
        {
            get
            {
                var direction = Direction;
                return new[] { -direction[0], -direction[1] };
            }
        }

        private double Dx => (double)End.X - Start.X;

        private double Dy => (double)End.Y - Start.Y;

        public void ReverseEnds()
        {
            var start = Start;
            Start = End;
            End = start;
        }

        /// <summary>
        /// Unit-length line from Start, turned a quarter to the right of the direction.
        /// </summary>
        public Line2D GetNormal()
        {
            var direction = Direction;
            return new Line2D(Start, MovePointAlongVector(new[] { direction[1], -direction[0] }, Start, 1));
        }

        /// <summary>
        /// Two normals of the given length, from Start and from End, pointing into the material:
        /// to the right of the direction on a clockwise contour, to the left otherwise.
        /// </summary>
        public IEnumerable<Line2D> GetNormals(double length, bool isClockwise)
        {
            var direction = Direction;
            var normal = isClockwise ? new[] { direction[1], -direction[0] } : new[] { -direction[1], direction[0] };
            return new[]
            {
                new Line2D(Start, MovePointAlongVector(normal, Start, length)),
                new Line2D(End, MovePointAlongVector(normal, End, length))
            };
        }

        /// <summary>
        /// Foot of the perpendicular from point on the infinite line through Start and End.
        /// </summary>
        public PointF GetProjectedPointOnLine(PointF point)
        {
            var direction = Direction;
            var t = ((double)point.X - Start.X) * direction[0] + ((double)point.Y - Start.Y) * direction[1];
            return MovePointAlongVector(direction, Start, t);
        }

        /// <summary>
        /// The point (taken to lie on the line) is between Start and End, with tolerance to spare.
        /// </summary>
        public static bool IsInsideLine(Line2D line, double x, double y, double tolerance)
        {
            var direction = line.Direction;
            var t = (x - line.Start.X) * direction[0] + (y - line.Start.Y) * direction[1];
            return t >= -tolerance && t <= line.Length + tolerance;
        }

        /// <summary>
        /// Crossing point of the two lines, or PointF.Empty when they are parallel. With
        /// segmentsOnly the point must also lie within both segments (with tolerance).
        /// </summary>
        public static PointF FindIntersection(Line2D line1, Line2D line2, bool segmentsOnly, double tolerance)
        {
            var denominator = line1.Dx * line2.Dy - line1.Dy * line2.Dx;
            if (denominator.IsZero())
                return PointF.Empty;

            var t = (((double)line2.Start.X - line1.Start.X) * line2.Dy - ((double)line2.Start.Y - line1.Start.Y) * line2.Dx) / denominator;
            var point = new PointF((float)(line1.Start.X + t * line1.Dx), (float)(line1.Start.Y + t * line1.Dy));
            if (segmentsOnly && !(IsInsideLine(line1, point.X, point.Y, tolerance) && IsInsideLine(line2, point.X, point.Y, tolerance)))
                return PointF.Empty;
            return point;
        }

        public bool IsSameDirection(Line2D line)
        {
            var direction = Direction;
            var other = line.Direction;
            return direction[0] * other[0] + direction[1] * other[1] > 0;
        }

        public bool IsParallel(Line2D line)
        {
            var direction = Direction;
            var other = line.Direction;
            return Vector.IsCollinear(new[] { direction[0], direction[1], 0 }, new[] { other[0], other[1], 0 });
        }

        /// <summary>
        /// Both lines join the same two points, in either order.
        /// </summary>
        public bool IsLinesCoincident(Line2D line)
        {
            return Start.IsCoordinatesEqual(line.Start) && End.IsCoordinatesEqual(line.End)
                   || Start.IsCoordinatesEqual(line.End) && End.IsCoordinatesEqual(line.Start);
        }

        /// <summary>
        /// Moves point by distance along direction, which is normalised first; a zero direction
        /// leaves the point where it is.
        /// </summary>
        public static PointF MovePointAlongVector(double[] direction, PointF point, double distance)
        {
            var length = Math.Sqrt(direction[0] * direction[0] + direction[1] * direction[1]);
            if (length.IsZero())
                return point;
            return new PointF((float)(point.X + direction[0] / length * distance), (float)(point.Y + direction[1] / length * distance));
        }
    }
}
