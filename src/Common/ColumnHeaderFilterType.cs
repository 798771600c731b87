namespace Common
{
    /// <summary>
    /// Kind of filter offered in a column header. None turns filtering off, through FilterEnabled.
    /// </summary>
    public enum ColumnHeaderFilterType
    {
        None = 0,
        Text = 1,
        Numeric = 2,
        Enum = 3,
        /// <summary>
        /// Numeric filter that does not accept negative values.
        /// </summary>
        UnsignedNumeric = 4,
        InputField,
        Show
    }
}
