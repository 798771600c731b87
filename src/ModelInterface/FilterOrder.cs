/*
 * Sort direction with display text; Descending is 0 and Ascending implicitly follows as 1.
 */
using System.ComponentModel;

namespace ModelInterface
{
    public enum FilterOrder
    {
        [Description("Descending")]
        Descending = 0,

        [Description("Ascending")]
        Ascending
    }
}
