namespace ModelInterface
{
    /// <summary>
    /// Identifies the data conversion from per triangle to per node.
    /// </summary>
    public enum EDataConversion : byte
    {
        /// <summary>
        /// How per-triangle values become one value per node.
        /// </summary>
        Average,
        Max,
        Min
    }
}
