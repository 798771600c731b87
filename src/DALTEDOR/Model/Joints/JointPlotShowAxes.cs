/*
 * Chooses which axes a joint plot shows. Both displays as "Y and Z" and OnlyRelevant as
 * "Relevant".
 */
using System.ComponentModel;

namespace DALTEDOR.Model.Joints
{
    public enum JointPlotShowAxes
    {
        [Description("None")]
        None = 0,

        [Description("Y and Z")]
        Both = 1,

        [Description("Relevant")]
        OnlyRelevant = 2,

        [Description("Only Y")]
        OnlyY = 3
    }
}
