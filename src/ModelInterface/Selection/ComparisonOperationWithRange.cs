using System.ComponentModel;

namespace ModelInterface.Selection
{
    /// <summary>
    /// Item containing comparison operations.
    /// </summary>
    public enum ComparisonOperationWithRange
    {
        /// <summary>
        /// Same members and order as ComparisonOperation up to NotEqual, so their integer values
        /// match; Between and Outside are added after them.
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
        NotEqual,
        /// <summary>
        /// Between range.
        /// </summary>
        [Description("Between")]
        Between,
        /// <summary>
        /// Outside range.
        /// </summary>
        [Description("Outside")]
        Outside
    }
}
