using SharedResources.Properties;

namespace DALTEDOR.Model
{
    /// <summary>
    /// Names of the result points that the direction tables give.
    /// </summary>
    public static class DirectionCalculator
    {
        /// <summary>
        /// The element's centre point.
        /// </summary>
        public static string CenterDescription => Resources.Center;
    }
}
