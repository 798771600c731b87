/*
 * Derives a section part's length, thickness and their ratio from a list of normals. Length is the
 * distance between the start points of the first and last normal. Thickness is the distance
 * between the midpoint of their starts and the midpoint of their ends. Normals needs at least one
 * entry, since First and Last throw on an empty list.
 */
using Common.Utils2D;
using System.Collections.Generic;
using System.Linq;

namespace Entity.Shapes
{
    public class SectionPartResult
    {
        public Line2D LineBase { get; }
        public Line2D LineProjected { get; }
        public List<Line2D> Normals { get; }
        public double Length => new Line2D(Normals.First().Start, Normals.Last().Start).Length;
        public double Thickness => GetThickness();
        /// <summary>
        /// This is double division, so a thickness of zero gives infinity or NaN rather than an
        /// exception.
        /// </summary>
        public double Ratio => Length / Thickness;

        /// <summary>
        /// Places text beyond the part by moving the midpoint of the two start points along the
        /// first normal's direction by the thickness.
        /// </summary>
        public System.Drawing.PointF GetPointForText()
        {
            var first = Normals.First();
            var last = Normals.Last();
            var top = new Line2D(first.Start, last.Start);
            var topPoint = top.MidPoint;
            var botPoint = new Line2D(first.End, last.End).MidPoint;
            var height = new Line2D(topPoint, botPoint).Length;
            var mid = new Line2D(first.Start, last.Start);
            var potTextWidths = mid.Length;
            var point = mid.MidPoint;
            point = Line2D.MovePointAlongVector(first.Direction, point, height);
            return point;
        }

        private double GetThickness()
        {
            var first = Normals.First();
            var last = Normals.Last();
            var top = new Line2D(first.Start, last.Start);
            var topPoint = top.MidPoint;
            var botPoint = new Line2D(first.End, last.End).MidPoint;
            var height = new Line2D(topPoint, botPoint).Length;
            return height;
        }


        public SectionPartResult(Line2D lineBase, Line2D lineProjected, List<Line2D> normals)
        {
            LineBase = lineBase;
            LineProjected = lineProjected;
            Normals = normals;
        }

        public void FixNormalsDirections()
        {
        }
    }
}
