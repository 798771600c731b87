/*
 * Holds material orientation settings with defaults: type None, Angle double.MaxValue,
 * CoordinateSystemId -1, and null axis vectors until assigned.
 */
using ModelInterface;

namespace Entity.Elements
{
    public class MaterialOrientationData
    {
        public MaterialOrientationType Type { get; set; } = MaterialOrientationType.None;

        public double Angle { get; set; } = double.MaxValue;

        public int CoordinateSystemId { get; set; } = -1;

        public double[] CoordinateSystemXVector { get; set; }

        public double[] CoordinateSystemYVector { get; set; }

        public double[] CoordinateSystemZVector { get; set; }
    }
}
