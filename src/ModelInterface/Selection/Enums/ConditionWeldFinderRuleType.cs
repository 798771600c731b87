/*
 * Lists the rule types for a weld finder, each with display text in its Description attribute. Its
 * integers do not match ConditionWeldFinderType: AllWelds is 2 here but 1 there, because
 * WeldEndsIntersectionsAndTips sits at 1.
 */
using System.ComponentModel;

namespace ModelInterface.Selection.Enums
{
    /// <summary>
    /// Defines type of condition weld finder rule.
    /// </summary>
    public enum ConditionWeldFinderRuleType
    {
        [Description("All Welds + Weld Exceptions + Plate Free Edges")]
        AllWeldsExceptionsAndFreeEdges,

        [Description("Weld Ends + Intersections + Tips")]
        WeldEndsIntersectionsAndTips,

        [Description("All Welds")]
        AllWelds,

        [Description("All Welded Parts")]
        AllWeldedParts,

        [Description("All Non-Welded Parts")]
        AllNonWeldedParts,

        [Description("All Weld Intersections")]
        AllWeldsIntersection,

        [Description("All Weld Tips")]
        AllWeldsTips,

        [Description("All Weld Exceptions")]
        AllWeldsExceptions,
        [Description("Weld Ends")]
        WeldEnds,

        /// <summary>
        /// Custom is the last member, so its integer value is 9.
        /// </summary>
        [Description("Custom")]
        Custom,
    }
}
