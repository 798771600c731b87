/*
 * Standalone license tiers numbered 1 to 3, each with a display label; the default value 0 matches
 * no tier.
 */
using System;

namespace Common.Converter
{
    public enum StandaloneLicenseLevel
    {
        [System.ComponentModel.Description("Beams")]
        Beams = 1,

        [System.ComponentModel.Description("Beams and Plates")]
        BeamsAndPlates = 2,

        [System.ComponentModel.Description("Full")]
        Full = 3,
    }
}
