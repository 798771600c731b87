/*
 * Three options for elements that have no results, each with display text given by a Description
 * attribute.
 */
using System.ComponentModel;

namespace ModelInterface
{
    public enum ElementsWithNoResultsMode
    {
        [Description("Show")]
        Show = 0,

        [Description("Hide")]
        Hide = 1,

        [Description("Contour with zero")]
        ContourWithZero = 2,
    }
}
