namespace Common
{
    /// <summary>
    /// Horizontal alignment of a cell value. Cells default to Right, and text cells to Left.
    /// </summary>
    public enum ValueAlign
    {
        /// <summary>
        /// Default value, 0.
        /// </summary>
        Left = 0,
        Center = 1,
        Right = 2,
    }
}
