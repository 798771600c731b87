namespace Common
{
    /// <summary>
    /// Ways to size a table column header. This says how a column's Width is to be read.
    /// </summary>
    public enum CustomDataTableHeaderLengthUnitType
    {
        Auto = 0,
        Pixel = 1,
        SizeToCells = 2,
        SizeToHeader = 3,
        /// <summary>
        /// Takes a proportional share of the remaining width.
        /// </summary>
        Star = 4,
        Percent
    }
}
