using System.ComponentModel;

namespace ModelInterface.Coefficient
{
    /// <summary>
    /// Represents a how to get <see cref="ElementCoefficientType"/> value of <see cref="IMemberCoefficient"/>.
    /// </summary>
    public enum ElementCoefficientValueType
    {
        /// <summary>
        /// Tells where the coefficient value comes from.
        /// </summary>
        [Description("Value")]
        Value = 0,

        [Description("Default")]
        Default = 1,

        [Description("From Shape")]
        FromShape = 2,

        /// <summary>
        /// None is 3, not 0, so a default-valued field means Value.
        /// </summary>
        [Description("None")]
        None = 3,
    }
}
