using System.ComponentModel;

namespace ModelInterface.Coefficient
{
    /// <summary>
    /// Represents a local force coefficient of <see cref="IMemberCoefficient"/>;
    /// </summary>
    public enum ElementCoefficientType
    {
        /// <summary>
        /// Explicit values keep Y and Z of a coefficient next to each other.
        /// </summary>
        [Description("Wind drag CwY")]
        CwYWind = 0,

        [Description("Wind drag CwZ")]
        CwZWind = 1,

        [Description("Wave drag CdY")]
        CdYWave = 2,

        [Description("Wave drag CdZ")]
        CdZWave = 3,

        [Description("Wave inertia CmY")]
        CmYWave = 4,

        [Description("Wave inertia CmZ")]
        CmZWave = 5,

        [Description("Wave shape size DhY")]
        DhYWave = 6,

        [Description("Wave shape size DhZ")]
        DhZWave = 7,

        [Description("Wave shape area")]
        AreaWave = 8,

        [Description("Wave shape marine growth thickness")]
        MarineGrowthThickness = 9,
    }
}
