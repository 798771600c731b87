namespace Common
{
    /// <summary>
    /// Which side of a table cell gets a border. SetBorder uses this to decide which sides get
    /// width 8.
    /// </summary>
    public enum CustomTableBorderType
    {
        None = 0,
        Left = 1,
        Top = 2,
        Right = 3,
        Bottom = 4,
        /// <summary>
        /// All four sides.
        /// </summary>
        Full = 5,
    }
}
