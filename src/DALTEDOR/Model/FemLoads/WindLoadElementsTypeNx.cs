/*
 * Selects which elements take wind load: 1D elements, 2D or 3D elements, or all.
 */
using System.ComponentModel;

namespace DALTEDOR.Model.FemLoads
{
    public enum WindLoadElementsTypeNx
    {
        [Description("1D Elements")]
        Beam = 0,
        [Description("2D or 3D Elements")]
        PlateSolid = 1,
        /// <summary>
        /// All has no Description attribute, unlike the other two members.
        /// </summary>
        All = 2
    }
}
