/*
 * Holds a length and thickness supplied by the caller, plus normals used only to place a label.
 * With the default constructor both values are zero, so Ratio is NaN, and Normals is empty, so
 * GetPointForText throws.
 */
using Common.Utils2D;
using System.Collections.Generic;
using System.Linq;

namespace Entity.Shapes
{
    public class ShapeLengthThicknessRatio
    {
        public double Length { get; set; } = 0;
        public double Thickness { get; set; } = 0;
        public double Ratio => Length / Thickness;
        public List<Line2D> Normals { get; } = new List<Line2D>();

       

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
            // The 1.2 factor sets the label a little farther past the part than the plain distance
            // between the midpoints.
            point = Line2D.MovePointAlongVector(first.Direction, point, height * 1.2);
            return point;
        }

        public ShapeLengthThicknessRatio()
        {

        }

        /// <summary>
        /// The given normals are added to this object's own list, so later changes to the caller's
        /// list do not reach it.
        /// </summary>
        public ShapeLengthThicknessRatio(double length, double thickness, List<Line2D> normals)
        {
            Length = length;
            Thickness = thickness;
            Normals.AddRange(normals);
        }
    }
}
