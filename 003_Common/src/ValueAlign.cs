namespace Common
{
    /// <summary>
    /// Cells default to Right, and text cells to Left.
    /// </summary>
    public enum ValueAlign
    {
        Left,
        Center,
        Right
    }
}
