namespace Common
{
    /// <summary>
    /// Cell types use these values. -1 is also used for cells with no matching type.
    /// </summary>
    public enum ResultColumnType
    {
        IntegerNumber,
        RealNumber,
        Text
    }
}
