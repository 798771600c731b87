/*
 * Chooses joint plot label content. ColorsOnly displays as "None", and the last two values carry
 * no Description attribute.
 */
using System.ComponentModel;

namespace DALTEDOR.Model.Joints
{
    public enum JointPlotShowLabel
    {
        [Description("None")]
        ColorsOnly = 0,

        [Description("Entity Ids")]
        ColorsAndIds = 1,

        ColorsAndTypes = 2,

        ColorIdsAndTypes = 3
    }
}
