using System;

namespace ModelInterface.Selection
{
    /// <summary>
    /// Defines property family types.
    /// </summary>
    [Flags]
    public enum PropertyFamilyType
    {
        /// <summary>
        /// Point family type.
        /// </summary>
        Family0D = 0b1,

        /// <summary>
        /// 1-D family type (e.g. beams).
        /// </summary>
        Family1D = 0b10,

        /// <summary>
        /// 2-D family type (e.g. thin plates).
        /// </summary>
        Family2D = 0b100,

        /// <summary>
        /// 3-D family type (e.g. volume plates).
        /// </summary>
        Family3D = 0b1000,

        /// <summary>
        /// A single property family type.
        /// </summary>
        BarBeam = 0b10000,

        /// <summary>
        /// All flags of property types.
        /// </summary>
        All = 0b11111111
    }
}
