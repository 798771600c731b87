namespace ModelInterface
{
    /// <summary>
    /// Element color mode.
    /// </summary>
    public enum ElementColorMode : byte
    {
        /// <summary>
        /// By element.
        /// </summary>
        Element,

        /// <summary>
        /// By properties.
        /// </summary>
        Properties,

        /// <summary>
        /// By material.
        /// </summary>
        Material,

        /// <summary>
        /// By view color.
        /// </summary>
        ViewColor,
    }
}
