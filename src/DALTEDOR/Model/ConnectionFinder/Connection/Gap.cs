namespace DALTEDOR.Model.ConnectionFinder.Connection
{
    /// <summary>
    /// Describes discrepancy between two successive meshes parts
    /// </summary>
    public struct Gap
    {
        /// <summary>
        /// Absolute value of discrepancy
        /// </summary>
        public double GapValue;

        /// <summary>
        /// Percentage of discrepancy from square of element with minimum size
        /// </summary>
        public double GapPercentage;

        /// <summary>
        /// Creates new instance of <see cref="Gap"/> class
        /// with specified absolute value <paramref name="gap"/>
        /// and relative value <paramref name="percentage"/>
        /// </summary>
        /// <param name="gap">Absolute value of discrepancy</param>
        /// <param name="percentage">Percentage of discrepancy from square of element with minimum size</param>
        public Gap(double gap, double percentage)
        {
            // Both values are stored exactly as given; the percentage is not derived from the
            // absolute value here, so callers must keep the two consistent.
            GapValue = gap;
            GapPercentage = percentage;
        }
    }
}
