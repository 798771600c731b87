/*
 * Chooses what a member label shows, each option with a display Description. EffectiveFactor
 * displays as "Length Factor" and IdFull as "Full Members IDs".
 */
using System.ComponentModel;

namespace DALTEDOR.Model.Enums
{
    public enum MemberLabelType
    {
        [Description("ID")]
        Id,

        [Description("Length")]
        Length,

        [Description("Length Factor")]
        EffectiveFactor,

        [Description("Cm Type")]
        CmType,

        [Description("Colors Only")]
        ColorsOnly,

        [Description("Length Criteria")]
        LengthCriteria,

        [Description("Full Members IDs")]
        IdFull
    }
}
