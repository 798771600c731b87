namespace ModelInterface
{
    /// <summary>
    /// View mode options
    /// </summary>
    public enum EViewMode
    {
        /// <summary>
        /// Numbering starts at 6.
        /// </summary>
        XYvsID = 6,
        XYvsSet = 7,
        XYvsSetValue = 8,
        XYvsPisotion = 9
    }
}
