/*
 * Plain holder for a trapezoidal bar's height and its two parallel widths.
 */
namespace Entity.Shapes
{
    public struct ShapeParametersTrapezoidalBar
    {
        public double Height { get; set; }
        public double WidthTop { get; set; }
        public double WidthBottom { get; set; }
    }
}
