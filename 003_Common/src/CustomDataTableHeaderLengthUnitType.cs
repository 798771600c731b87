namespace Common
{
    /// <summary>
    /// This says how a column's Width is to be read.
    /// </summary>
    public enum CustomDataTableHeaderLengthUnitType
    {
        Pixel,
        Star,
        Percent
    }
}
