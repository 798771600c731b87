using System.ComponentModel;

namespace Jobs.Enums
{
    /// <summary>
    /// Stress results reading method
    /// </summary>
    public enum StressReadingMethod
    {
        /// <summary>
        /// Corner element results
        /// </summary>
        [Description("Corner Results")]
        CornerResults,

        /// <summary>
        /// Centroid element results
        /// </summary>
        [Description("Centroid Results")]
        CentoidResults
    }
}
