namespace ModelInterface.Property
{
    /// <summary>
    /// Provides method to get thickness.
    /// </summary>
    public interface IThickness
    {
        /// <summary>
        /// Thickness value of the property; the name alone does not say which thickness this is.
        /// </summary>
        double T1 { get; }
    }
}
