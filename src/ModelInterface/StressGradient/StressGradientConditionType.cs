using System.ComponentModel;

namespace ModelInterface.StressGradient
{
    /// <summary>
    /// Defines types of stress gradient conditions.
    /// </summary>
    public enum StressGradientConditionType
    {
        /// <summary>
        /// Inward.
        /// </summary>
        [Description("Inward")]
        Inward,

        /// <summary>
        /// By element thickness.
        /// </summary>
        [Description("By Element Thickness")]
        ByElementThickness,

        /// <summary>
        /// By selected nodes.
        /// </summary>
        [Description("By Selected Node")]
        ByCustomNodes
    }
}
