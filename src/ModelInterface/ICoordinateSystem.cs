/*
 * Declares a coordinate system with settable angles about X, Y and Z but a read-only origin. Each
 * is also exposed as an array, and the system can return its axis vectors.
 */
using DALTEDOR.Collections.Collections.Entity;

namespace ModelInterface
{
    public interface ICoordinateSystem : IEntityIdTitle
    {
        string Type { get; set; }
        double AngleX { get; set; }
        double AngleY { get; set; }
        double AngleZ { get; set; }
        double[] Angles { get; }
        double OriginX { get; }
        double OriginY { get; }
        double OriginZ { get; }
        double[] Origin { get; }
        Common.Vector[] GetCoordinateSystemVectors();
    }
}
