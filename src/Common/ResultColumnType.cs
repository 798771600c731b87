namespace Common
{
    /// <summary>
    /// Kind of value held in a result cell. Cell types use these values. -1 is also used for cells
    /// with no matching type.
    /// </summary>
    public enum ResultColumnType
    {
        RealNumber = 0,
        IntegerNumber = 1,
        /// <summary>
        /// Non-numeric content.
        /// </summary>
        Text = 2,
    }
}
