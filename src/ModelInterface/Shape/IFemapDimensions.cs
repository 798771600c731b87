namespace ModelInterface.Shape
{
    /// <summary>
    /// Defines properties for investigating.
    /// </summary>
    public interface IFemapDimensions
    {
        /// <summary>
        /// Raw dimension values of the section.
        /// </summary>
        double[] GetDimensions();
    }
}
