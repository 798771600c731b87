/*
 * Repeats Left, Right and Center from TextJustification with the same numbers but has no
 * Distribute, so casting 3 gives no named member.
 */
using System.ComponentModel;

namespace ModelInterface.TableFormatSettings
{
    public enum TextJustificationWord
    {
        [Description("Left")]
        Left = 0,
        [Description("Right")]
        Right = 1,
        [Description("Center")]
        Center = 2
    }
}
