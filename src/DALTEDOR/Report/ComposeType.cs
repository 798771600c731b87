/*
 * Lists the report composition kinds, each with a display Description attribute.
 */
using System.ComponentModel;

namespace DALTEDOR.Report
{
    public enum ComposeType
    {
        [Description("Loads")]
        Loads,
        [Description("Selections")]
        Selection,
        [Description("Custom")]
        Custom
    }
}
