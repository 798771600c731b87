/*
 * Marks parts as welded or non-welded; Welded is 0, the default.
 */
using System.ComponentModel;

namespace ModelInterface.Selection.Enums
{
    public enum WeldPartWeldedType
    {
        [Description("Welded")]
        Welded,

        [Description("Non-Welded")]
        NonWelded,
        
    }
}
