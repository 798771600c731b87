/*
 * Selects a beam member set: full members, or sub-member lengths for Y, Z or torsional. Each
 * carries a display Description and a fixed value from 0 to 3.
 */
using System.ComponentModel;

namespace DALTEDOR.Model.Enums
{
    public enum BeamMembersType
    {
        [Description("Beam Members")]
        BeamMembers = 0,

        [Description("Beam Members Y")]
        SubMembersLengthY = 1,

        [Description("Beam Members Z")]
        SubMembersLengthZ = 2,

        [Description("Beam Members Torsional")]
        SubMembersLengthTorsional = 3
    }
}
