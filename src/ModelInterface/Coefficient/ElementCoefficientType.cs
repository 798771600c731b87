/*
 * Enumerates single-direction force coefficients, with separate Y and Z members for wind drag,
 * wave drag, inertia and shape size, plus six drag entries chosen by range.
 */
using System.ComponentModel;

namespace ModelInterface.Coefficient
{
    /// <summary>
    /// Represents a local force coefficient of <see cref="IMemberCoefficient"/>;
    /// </summary>
    public enum ElementCoefficientType
    {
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

        /// <summary>
        /// The drag entries come in Y/Z pairs for three ranges: D.Vs below 6, ratio at most 5, and
        /// ratio above 5.
        /// </summary>
        [Description("Drag Y, D.Vs < 6")]
        YVDsLowerThan6 = 10,

        [Description("Drag Z, D.Vs < 6")]
        ZVDsLowerThan6 = 11,

        [Description("Drag Y, ratio <= 5")]
        YRatioEqOrLessThan5 = 12,

        [Description("Drag Z, ratio <= 5")]
        ZRatioEqOrLessThan5 = 13,

        /// <summary>
        /// The two ratio ranges meet at 5 with no gap: a ratio of exactly 5 falls in the &lt;= 5
        /// pair, not this one.
        /// </summary>
        [Description("Drag Y, ratio > 5")]
        YRatioBiggerThan5 = 14,

        [Description("Drag Z, ratio > 5")]
        ZRatioBiggerThan5 = 15,
    }
}
