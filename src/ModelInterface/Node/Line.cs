/*
 * Models a straight segment between two locations, with its length, a point-on-segment test and
 * copying. The endpoints are plain settable properties, so they must be set before Length or
 * IsPointOnLine is called.
 */
using System;

namespace ModelInterface.Node
{
    public class Line : ILine
    {
        public ILocation Start { get; set; }
        public ILocation End { get; set; }

        public Line()
        {
        }

        public Line(ILocation start, ILocation end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// Location keeps the given arrays as its coordinates, so the line shares them with the
        /// caller.
        /// </summary>
        public Line(double[] start, double[] end)
        {
            Start = new Location(start);
            End = new Location(end);
        }

        public double Length()
        {
            var dx = End.X - Start.X;
            var dy = End.Y - Start.Y;
            var dz = End.Z - Start.Z;

            var length = Math.Sqrt(dx * dx + dy * dy + dz * dz);

            return length;
        }

        public bool IsPointOnLine(double[] point)
        {
            return IsPointOnLine(new Location(point));
        }

        /// <summary>
        /// A point counts as on the segment when its distances to both ends add up to the segment
        /// length within an absolute 0.001. For (0,0,0) to (2,0,0), the point (1,0,0) gives 1 + 1 =
        /// 2 and passes, while (1,1,0) gives about 2.83 and fails.
        /// </summary>
        public bool IsPointOnLine(Location point)
        {
            var distanceToEnd = Math.Sqrt(
                Math.Pow(End.X - Start.X, 2) + 
                Math.Pow(End.Y - Start.Y, 2) + 
                Math.Pow(End.Z - Start.Z, 2)
            );

            var distanceToP1 = Math.Sqrt(
                Math.Pow(point.X - Start.X, 2) + 
                Math.Pow(point.Y - Start.Y, 2) + 
                Math.Pow(point.Z - Start.Z, 2)
            );

            var distanceBetweenPointAndOtherEnd = Math.Sqrt(
                Math.Pow(End.X - point.X, 2) + 
                Math.Pow(End.Y - point.Y, 2) + 
                Math.Pow(End.Z - point.Z, 2)
            );

            if (Math.Abs(distanceToEnd - (distanceToP1 + distanceBetweenPointAndOtherEnd)) < 0.001)
                return true;
            return false;
        }

        /// <summary>
        /// Copies each endpoint through its own Clone, so the copy does not share endpoint objects
        /// with this line.
        /// </summary>
        public Line Clone()
        {
            return new Line
            {
                Start = Start.Clone(),
                End = End.Clone()
            };
        }

        ILine ILine.Clone()
        {
            return Clone();
        }
    }
}
