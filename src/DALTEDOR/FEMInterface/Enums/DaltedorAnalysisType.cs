namespace DALTEDOR.FEMInterface.Enums
{
    /// <summary>
    /// Exposes the type of analysis the Finite Element solver should perform.
    /// </summary>
    public enum DaltedorAnalysisType
    {
        /// <summary>
        /// A linear static analysis.
        /// </summary>
        Linear,

        /// <summary>
        /// A buckling analysis.
        /// </summary>
        Buckling,

        /// <summary>
        /// Legacy from FemAnalysisType for SIA processing of Marc Data
        /// </summary>
        Custom
    }
}
