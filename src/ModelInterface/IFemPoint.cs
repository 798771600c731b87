namespace ModelInterface
{
    /// <summary>
    /// IFemPoint interace
    /// </summary>
    public interface IFemPoint
    {
        /// <summary>
        /// Gets or sets the Y coordinate.
        /// </summary>
        /// <value>
        /// The Y coordinate.
        /// </value>
        double Y { get; set; }

        /// <summary>
        /// Gets or sets the Z coordinate.
        /// </summary>
        /// <value>
        /// The Z coordinate.
        /// </value>
        double Z { get; set; }
    }
}
