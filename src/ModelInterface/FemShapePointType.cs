namespace ModelInterface
{
    /// <summary>
    /// Femap shape point
    /// </summary>
    public enum FemShapePointType
    {
        /// <summary>
        /// Shape off
        /// </summary>
        Off,

        /// <summary>
        /// Shape normal point
        /// </summary>
        Normal,

        /// <summary>
        /// Start of point loop
        /// </summary>
        StartOfLoop,

        /// <summary>
        /// End of point loop
        /// </summary>
        EndOfLoop,

        /// <summary>
        /// Stress recovery point
        /// </summary>
        StressRecovery,

        /// <summary>
        /// User point of interest
        /// </summary>
        UserPointOfInterest,

        /// <summary>
        /// Corner point of interest
        /// </summary>
        CornerPointOfInterest
    }
}
