namespace ModelInterface
{
    /// <summary>
    /// Force units.
    /// </summary>
    public enum ForceUnit
    {
        /// <summary>
        /// None is -1, so Newton is 0 and Lbf is 1.
        /// </summary>
        None = -1,
        Newton,
        Lbf
    }
}
