/*
 * Names the X, Y and Z axes plus a custom direction, each with display text.
 */
using System.ComponentModel;

namespace ModelInterface.Enums
{
    public enum VectorDirection
    {
        [Description("X")]
        X = 0,
        [Description("Y")]
        Y = 1,
        [Description("Z")]
        Z = 2,
        [Description("Custom")]
        Custom = 3,
    }
}
