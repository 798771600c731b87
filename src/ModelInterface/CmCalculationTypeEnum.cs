// ReSharper disable InconsistentNaming

namespace ModelInterface
{
    /// <summary>
    /// Predefined options for Cm calculation methods
    /// </summary>
    public enum CmCalculationTypeEnum
    {
        /// <summary>
        /// Method A for Cm calculation
        /// </summary>
        A,

        /// <summary>
        /// Method B for Cm calculation
        /// </summary>
        B,
    }
}
// ReSharper restore InconsistentNaming
