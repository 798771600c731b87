namespace ModelInterface
{
    /// <summary>
    /// IDiameter interface.
    /// </summary>
    public interface IDiameter
    {
        /// <summary>
        /// Gets the diameter.
        /// </summary>
        ///  <value>
        /// The diameter.
        /// </value>
        double Diameter { get; }
    }
}
