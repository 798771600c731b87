/*
 * Font size choices whose members take implicit values 0 to 6 in list order. The value is an
 * index, not the point size: Pt12 is 2.
 */
using System.ComponentModel;

namespace Common.Enums
{
    public enum FemFontSize
    {
        [Description("8 pt")]
        Pt8,
        [Description("10 pt")]
        Pt10,
        [Description("12 pt")]
        Pt12,
        [Description("14 pt")]
        Pt14,
        [Description("18 pt")]
        Pt18,
        [Description("24 pt")]
        Pt24,
        [Description("32 pt")]
        Pt32,
    }
}
