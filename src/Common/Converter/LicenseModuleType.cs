/*
 * Module kinds numbered 0 to 12, each with display text in a Description attribute. Last shares 12
 * with HotSpotAndRainflow, so Enum.GetValues lists 12 twice and ToString of 12 may return either
 * name. A module added after HotSpotAndRainflow needs Last moved for Last to stay the top value.
 */
using System;

namespace Common.Converter
{
    public enum LicenseModuleType
    {
        /// <summary>
        /// The order differs from the Module flags: WeldStrength is 0 here but Module.WeldStrength
        /// is 8, so 1 &lt;&lt; value does not give the matching flag.
        /// </summary>
        [System.ComponentModel.Description("Weld Strength")]
        WeldStrength = 0,

        [System.ComponentModel.Description("Fatigue")]
        Fatigue = 1,

        [System.ComponentModel.Description("Plate Buckling")]
        PlateBuckling = 2,

        [System.ComponentModel.Description("Beam Buckling")]
        BeamBuckling = 3,

        [System.ComponentModel.Description("Report")]
        Report = 4,

        [System.ComponentModel.Description("AISC Beam Buckling")]
        AiscBeam = 5,

        [System.ComponentModel.Description("Eurocode3 Beam Buckling")]
        Eurocode3Beam = 6,

        [System.ComponentModel.Description("Beam Buckling and Joint")]
        BeamAndJoint = 7,

        [System.ComponentModel.Description("Optimization")]
        Optimization = 8,

        [System.ComponentModel.Description("DALTEDOR API")]
        DaltedorApi = 9,

        [System.ComponentModel.Description("Bolt")]
        Bolt = 10,

        [System.ComponentModel.Description("FKM")]
        Fkm = 11,

        [System.ComponentModel.Description("Hotspot and Rainflow")]
        HotSpotAndRainflow = 12,

        [System.ComponentModel.Description("Hotspot and Rainflow")]
        Last = HotSpotAndRainflow,
    }
}
