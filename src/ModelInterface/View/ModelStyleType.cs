/*
 * Values are explicit and skip 1 and 2, so casting either of those numbers yields no named member.
 */
using System.ComponentModel;

namespace ModelInterface.View
{
    public enum ModelStyleType
    {
        [Description("Draw Model")]
        DrawModel = 0,
        [Description("Hidden Line")]
        HiddenLine = 3,
        [Description("Free Edges")]
        FreeEdges = 4
    }
}
