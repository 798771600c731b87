/*
 * Lists weld kinds for IWeldPart.WeldType, each with display text; None comes first with value 0,
 * which is also the enum's default.
 */
using System.ComponentModel;

namespace ModelInterface.Weld_Finder
{
    public enum WeldType
    {
        [Description("None")]
        None,
        [Description("Double full penetration")]
        DoubleFullPenetration,
        [Description("Double partial penetration")]
        DoublePartialPenetration,
        [Description("Double fillet")]
        DoubleFillet,
        [Description("Single fillet")]
        SingleFillet
    }
}
