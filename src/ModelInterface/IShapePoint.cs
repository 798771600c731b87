using Common;

namespace ModelInterface
{
    /// <summary>
    /// Geometry point needed for collecting cross sections
    /// </summary>
    public interface IShapePoint
    {
        /// <summary>
        /// Coordinates in the cross-section plane, so no X component is needed.
        /// </summary>
        double Y { get; set; }
        double Z { get; set; }
        FemShapePointType Type { get; set; }
    }
}
