/*
 * Chooses how wind load scales with the angle a: by cos(a), by cos^2(a), or unscaled as cos(0) =
 * 1.
 */
using System.ComponentModel;

namespace DALTEDOR.Model.FemLoads
{
    public enum WindLoadApplyApproach
    {
        [Description("Projected Area (cos(a))")]
        ProjectedArea,

        [Description("Velocity Component (cos^2(a))")]
        VelocityComponent,

        [Description("Normal To Face (cos(0))")]
        NormalToFace
    }
}
