// ReSharper disable InconsistentNaming
using System.ComponentModel;

namespace ModelInterface
{
    /// <summary>
    /// Predefined ANSYS mechanical unit systems
    /// </summary>
    public enum AnsysMechUnitSystemEnum
    {
        /// <summary>
        /// Empty
        /// </summary>
        [Description("Empty")]
        NotUsed = -1,
        /// <summary>
        /// Foot/Pound/Second
        /// </summary>
        [Description("Consistent Foot/Pound/Second")]
        ConsistentBft = 7,
        /// <summary>
        /// IPS (Inch/Pound/Second)
        /// </summary>
        [Description("Consistent IPS (Inch/Pound/Second)")]
        ConsistentBin = 8,
        /// <summary>
        /// Centimeter/Gram/Second
        /// </summary>
        [Description("Consistent Centimeter/Gram/Second")]
        ConsistentCgs = 5,
        /// <summary>
        /// MKS (Meter/Kg/Second)
        /// </summary>
        [Description("Consistent MKS (Meter/Kg/Second)")]
        ConsistentMks = 11,
        /// <summary>
        /// MmKS (Millimeter/Kg/Second)
        /// </summary>
        [Description("Consistent MmKS (Millimeter/Kg/Second)")]
        ConsistentNmm = 6,
        /// <summary>
        /// Micrometer/Kg/Second
        /// </summary>
        [Description("Consistent Micrometer/Kg/Second")]
        ConsistentUmks = 10,

        /// <summary>
        /// Foot/Pound/Second
        /// </summary>
        [Description("Foot/Pound/Second")]
        StandardBft = 3,
        /// <summary>
        /// IPS (Inch/Pound/Second)
        /// </summary>
        [Description("IPS (Inch/Pound/Second)")]
        StandardBin = 4,
        /// <summary>
        /// Centimeter/Gram/Second
        /// </summary>
        [Description("Centimeter/Gram/Second")]
        StandardCgs = 1,
        /// <summary>
        /// MKS (Meter/Kg/Second)
        /// </summary>
        [Description("MKS (Meter/Kg/Second)")]
        StandardMks = 0,
        /// <summary>
        /// MmKS (Millimeter/Kg/Second)
        /// </summary>
        [Description("MmKS (Millimeter/Kg/Second)")]
        StandardNmm = 2,
        /// <summary>
        /// Millimeter/Decatonne/Second
        /// </summary>
        [Description("Millimeter/Decatonne/Second")]
        StandardNmMdat = 14,
        /// <summary>
        /// MmTS (Millimeter/Tonne/Second)
        /// </summary>
        [Description("MmTS (Millimeter/Tonne/Second)")]
        StandardNmMton = 13,
        /// <summary>
        /// Micrometer/Kg/Second
        /// </summary>
        [Description("Micrometer/Kg/Second")]
        StandardUmks = 9,


        /// <summary>
        /// Empty
        /// </summary>
        [Description("Empty")]
        NoUnitSystem = 15,

        /// <summary>
        /// Custom
        /// </summary>
        [Description("Custom")]
        StandardCust = 12
    }
}
// ReSharper restore InconsistentNaming
