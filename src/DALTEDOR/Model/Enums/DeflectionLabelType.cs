/*
 * Chooses what deflection labels show: the ID, the allowable deflection, or whether elements share
 * the same orientation.
 */
using System.ComponentModel;

namespace DALTEDOR.Model.Enums
{
    public enum DeflectionLabelType
    {
        [Description("ID")]
        Id,

        [Description("Allowable Deflection")]
        AllowableDeflection,

        [Description("Same Orientation of Elements")]
        IsSameOrientationOfElements
    }
}
