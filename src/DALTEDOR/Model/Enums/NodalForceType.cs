using System.ComponentModel;

namespace DALTEDOR.Model.Enums
{
    /// <summary>
    /// Byte-backed with values from 1, so a zero value matches no member.
    /// </summary>
    public enum NodalForceType : byte
    {
        /// <summary>
        /// Concentrated Force
        /// </summary>
        [Description("Force")]
        Force = 1,

        /// <summary>
        /// Concentrated Moment
        /// </summary>
        [Description("Moment")]
        Moment = 2,

        /// <summary>
        /// Concentrated Displacement (Enforced Displacement)
        /// </summary>
        [Description("Displacement")]
        Displacement = 3,

        /// <summary>
        /// Enforced Rotation
        /// </summary>
        [Description("Enforced Rotation")]
        Rotation = 4,
    }
}
