namespace ModelInterface
{
    /// <summary>
    /// Units available for hydro loads.
    /// </summary>
    public enum EHydroLoadUnit
    {
        /// <summary>
        /// Kg and meter.
        /// </summary>
        KgM,

        /// <summary>
        /// Kg and millimeter.
        /// </summary>
        KgMm,

        /// <summary>
        /// Ton and millimeter.
        /// </summary>
        TonnaMm
    }
}
