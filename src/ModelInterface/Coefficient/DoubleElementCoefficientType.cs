/*
 * Enumerates coefficient kinds, most of which hold a Y/Z pair, each with display text from
 * DescriptionAttribute.
 */
using System.ComponentModel;

namespace ModelInterface.Coefficient
{
    /// <summary>
    /// Represents a local force coefficient value of <see cref="IBeamMemberCoefficient"/>;
    /// </summary>
    public enum DoubleElementCoefficientType
    {
        /// <summary>
        /// Values are explicit from 0 to 5, so reordering members does not change their numbers.
        /// </summary>
        [Description("Wind drag CwY/CwZ")]
        CwYCwZWind = 0,

        [Description("Wave drag CdY/CdZ")]
        CdYCdZWave = 1,

        [Description("Wave inertia CmY/CmZ")]
        CmYCmZWave = 2,

        [Description("Wave shape size DhY/DhZ")]
        DhYDhZWave = 3,

        [Description("Wave shape area")]
        AreaWave = 4,

        [Description("Wave shape marine growth thickness")]
        MarineGrowthThickness = 5,
    }
}
