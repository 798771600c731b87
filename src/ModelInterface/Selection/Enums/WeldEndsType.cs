/*
 * Chooses all weld ends or free ends only; All is 0.
 */
using System.ComponentModel;

namespace ModelInterface.Selection.Enums
{
    public enum WeldEndsType
    {
        [Description("All")]
        All,

        [Description("Free Ends Only")]
        FreeEnds,
        
    }
}
