/*
 * Carries the twelve panel inputs by value to the FemShapeWithStiffeners constructor, which passes
 * each through its setters, so values that are not positive leave zero.
 */
using ModelInterface.Shape;

namespace Entity.Shapes
{
    public struct ShapeParametersWithStiffeners
    {
        public double H { get; set; }
        public double WTop { get; set; }
        public double WBottom { get; set; }
        public double C { get; set; }
        public double Tbottom { get; set; }
        public double Ttop { get; set; }
        public double Tleft { get; set; }
        public double Tright { get; set; }
        /// <summary>
        /// Counts are int here; the shape stores them as doubles.
        /// </summary>
        public int StiffenerLeftCount { get; set; }
        public int StiffenerRightCount { get; set; }
        public int StiffenerTopCount { get; set; }
        public int StiffenerBottomCount { get; set; }
    }
}
