namespace ModelInterface
{
    /// <summary>
    /// IDimensions interface.
    /// </summary>
    public interface IDimensions
    {
        /// <summary>
        /// Gets the dim1.
        /// </summary>
        /// <value>
        /// The dim1.
        /// </value>
        double Dim1 { get; }

        /// <summary>
        /// Gets the dim2.
        /// </summary>
        /// <value>
        /// The dim2.
        /// </value>
        double Dim2 { get; } 
        
        /// <summary>
        /// Gets the dim3.
        /// </summary>
        /// <value>
        /// The dim3.
        /// </value>
        double Dim3 { get; }

        /// <summary>
        /// Gets the dim4.
        /// </summary>
        /// <value>
        /// The dim4.
        /// </value>
        double Dim4 { get; } 

        /// <summary>
        /// Gets the dim5.
        /// </summary>
        /// <value>
        /// The dim5.
        /// </value>
        double Dim5 { get; }

        /// <summary>
        /// Gets the dim6.
        /// </summary>
        /// <value>
        /// The dim6.
        /// </value>
        double Dim6 { get; }
    }
}
