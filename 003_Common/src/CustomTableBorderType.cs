namespace Common
{
    /// <summary>
    /// SetBorder uses this to decide which sides get width 8.
    /// </summary>
    public enum CustomTableBorderType
    {
        Top,
        Bottom,
        Full,
        Left,
        Right
    }
}
