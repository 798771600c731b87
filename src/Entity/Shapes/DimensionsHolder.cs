/*
 * Holds one dimension annotation: the measured value, its line type, and the line's two end
 * points. CircleDrawer replaces those end points in place with pixel coordinates before drawing.
 */
using System.Drawing;

namespace Entity.Shapes
{
    public class DimensionsHolder
    {
        public double DimensionValue { get; set; }
        public DimensionsDrawer.TypeOfLine TypeOfLine { get; set; }
        public PointF LineBegin { get; set; }
        public PointF LineEnd { get; set; }

        public DimensionsHolder(double dimensionValue, DimensionsDrawer.TypeOfLine typeOfLine, PointF lineBegin, PointF lineEnd)
        {
            DimensionValue = dimensionValue;
            TypeOfLine = typeOfLine;
            LineBegin = lineBegin;
            LineEnd = lineEnd;
        }
    }
}
