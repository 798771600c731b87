/*
 * Enumerates the standard check tools, each tagged with a Description string; members take
 * implicit values 0 through 6 in declaration order, so reordering them changes those numbers.
 */
using System.ComponentModel;

namespace DALTEDOR.Checks.Enums
{
    public enum StandardToolType
    {
        [Description("Cm_Tool")]
        CmFactor,
        [Description("Weld_Summation")]
        WeldSummation,
        [Description("Effective_Width")]
        EffectiveWidth,
        [Description("Stress_Gradient")]
        StressGradient,
        [Description("Brace_Stress")]
        BraceStress,
        [Description("Brace_Classification")]
        BraceClassification,
        [Description("Rainflow_Counting")]
        RainflowCounting
    }
}
