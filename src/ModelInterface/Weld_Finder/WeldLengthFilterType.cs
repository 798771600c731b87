/*
 * Lists comparison operators for weld length filtering, each shown through its Description symbol
 * or word, with implicit values 0 to 7.
 */
using System.ComponentModel;

namespace ModelInterface.Weld_Finder
{
    public enum WeldLengthFilterType
    {
        [Description("=")] Equal,
        [Description("<>")] NotEqual,
        [Description(">")] More,
        [Description("<")] Less,
        [Description(">=")] MoreEqual,
        [Description("<=")] LessEqual,
        [Description("between")] Between,
        [Description("outside")] Outside
    };
}
