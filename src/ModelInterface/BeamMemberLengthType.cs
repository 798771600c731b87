using System.ComponentModel;

namespace ModelInterface
{
    /// <summary>
    /// Enum of all possible types of Beam member lengths
    /// </summary>
    public enum BeamMemberLengthType
    {
        /// <summary>
        /// Beam member lengths along the Y axis of element's local coordinate system
        /// </summary>
        [Description("Length Y")]
        Y,

        /// <summary>
        /// Beam member lengths along the Z axis of element's local coordinate system
        /// </summary>
        [Description("Length Z")]
        Z,

        /// <summary>
        /// Beam member lengths specified in Custom file
        /// </summary>
        [Description("Custom")]
        Custom,

        /// <summary>
        /// Lentgh used for Torsional Buckling calculation
        /// </summary>
        [Description("Torsion (Lb)")]
        Torsional,
    }
}
