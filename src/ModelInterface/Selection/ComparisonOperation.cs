using System.ComponentModel;

namespace ModelInterface.Selection
{
    /// <summary>
    /// Item containing comparison operations.
    /// </summary>
    public enum ComparisonOperation
    {
        /// <summary>
        /// Placeholder for no comparison; the Description text of each member is the symbol shown
        /// to the user.
        /// </summary>
        [Description("None")]
        None,
        /// <summary>
        /// Less than.
        /// </summary>
        [Description("<")]
        Less,
        /// <summary>
        /// Greater than.
        /// </summary>
        [Description(">")]
        More,
        /// <summary>
        /// Equal to or less than.
        /// </summary>
        [Description("<=")]
        LessEqual,
        /// <summary>
        /// Equal to or greater than.
        /// </summary>
        [Description(">=")]
        MoreEqual,
        /// <summary>
        /// Equality.
        /// </summary>
        [Description("=")]
        Equal,
        /// <summary>
        /// Not equal.
        /// </summary>
        [Description("<>")]
        NotEqual
    }
}
