/*
 * Lists paragraph justification choices with display text; values are explicit at 0 to 3, and 0 to
 * 2 match TextJustificationWord by both name and number.
 */
using System.ComponentModel;

namespace ModelInterface.TableFormatSettings
{
    public enum TextJustification
    {
        [Description("Left")]
        Left = 0,
        [Description("Right")]
        Right = 1,
        [Description("Center")]
        Center = 2,
        [Description("Distribute")]
        Distribute = 3
    }
}
