/*
 * Lists the ways a weld finder condition can pick welds, welded or non-welded parts,
 * intersections, tips or exceptions, each with display text in its Description attribute. No value
 * is set explicitly, so they run from 0 in declaration order, AllWeldsExceptionsAndFreeEdges = 0
 * to AngleBetweenParts = 9.
 */
using System.ComponentModel;

namespace ModelInterface.Selection
{
    /// <summary>
    /// Defines type of condition weld finder.
    /// </summary>
    public enum ConditionWeldFinderType
    {
        [Description("All welds + Welds exceptions + Plate free edges")]
        AllWeldsExceptionsAndFreeEdges,

        [Description("All welds")]
        AllWelds,

        [Description("All welded parts")]
        AllWeldedParts,

        [Description("All non-welded parts")]
        AllNonWeldedParts,

        [Description("All welds intersections")]
        AllWeldsIntersection,

        [Description("All welds without intersections")]
        AllWeldsWithoutIntersection,

        [Description("All weld tips")]
        AllWeldsTips,

        [Description("All welds exceptions")]
        AllWeldsExceptions,

        /// <summary>
        /// WeldPartsCount is 8; inserting a member above it shifts its integer value and that of
        /// every later member.
        /// </summary>
        [Description("Weld parts count")]
        WeldPartsCount,

        [Description("Angle between weld parts")]
        AngleBetweenParts,
    }
}
