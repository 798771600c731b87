/*
 * Lists table border options with display Description text; values are fixed explicitly at 0 to 3,
 * so reordering the members leaves their numbers unchanged.
 */
using System.ComponentModel;

namespace ModelInterface.TableFormatSettings
{
    public enum TableBorderStyle
    {
        [Description("Default Borders")]
        DefaultBorders = 0,
        [Description("Full Borders")]
        FullBorders = 1,
        [Description("Horizontal")]
        Horizontal = 2,
        [Description("Vertical")]
        Vertical = 3
    }
}
