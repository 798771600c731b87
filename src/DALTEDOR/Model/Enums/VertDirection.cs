/*
 * Names the vertical axis as X, Y, Z or Custom. Values start at 1 in a byte, so the default value
 * 0 matches no member.
 */
using System.ComponentModel;

namespace DALTEDOR.Model.Enums
{
    public enum VertDirection : byte
    {
        [Description("X")]
        X = 1,

        [Description("Y")]
        Y = 2,

        [Description("Z")]
        Z = 3,

        [Description("Custom")]
        Custom = 4
    }
}
