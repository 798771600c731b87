/*
 * Lists what a FEM load can be applied to, from a single point up to the full model.
 */
using System.ComponentModel;

namespace ModelInterface.Constraint
{
    public enum FemLoadEntityType
    {
        /// <summary>
        /// None is 0, so a default-initialized value means no entity.
        /// </summary>
        [Description("None")]
        None = 0,
        [Description("Point")]
        Point,
        [Description("Curve")]
        Curve,
        [Description("Surface")]
        Surface,
        [Description("Node")]
        Node,
        [Description("Element")]
        Element,
        [Description("Full Model")]
        FullModel,
    }
}
