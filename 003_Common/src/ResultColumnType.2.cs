namespace Common
{
    /// <summary>
    /// Kind of value held in a result cell.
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
