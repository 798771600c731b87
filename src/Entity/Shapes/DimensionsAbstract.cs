/*
 * Base type pairing a shape's raw dimension values with their display names.
 */
namespace Entity.Shapes
{
    public abstract class DimensionsAbstract
    {
        public double[] Dimensions;

        public abstract string[] DimensionsNames { get; protected set; }
    }
}
