/*
 * Groups five settable dimensions, a height, two widths and two thicknesses, into one value type
 * for passing shape parameters.
 */
using Entity.Properties;
using ModelInterface.Shape;
using ModelInterface;

namespace Entity.Shapes
{
    public struct ShapeParametersNastranHat1
    {
        public double Height { get; set; }
        public double WidthTop { get; set; }
        public double Width { get; set; }
        public double ThicknessBottom { get; set; }
        public double Thickness { get; set; }
    }
}
