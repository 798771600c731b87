namespace DALTEDOR.FEMInterface.Enums
{
    /// <summary>
    /// Describes how text should be placed horizontally
    /// with respect to the text's central position.
    /// </summary>
    public enum HorizontalJustification
    {
        /// <summary>
        /// Center is zero, so a default or uninitialised value means centred text.
        /// </summary>
        Center,
        Left,
        Right
    }
}
