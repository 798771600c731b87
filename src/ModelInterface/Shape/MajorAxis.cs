namespace ModelInterface.Shape
{
    /// <summary>
    /// Item describes name of major axes.
    /// </summary>
    public enum MajorAxis
    {
        /// <summary>
        /// Beam axis (major axis) parallel to y - axis.
        /// </summary>
        AxisY = 50,
        /// <summary>
        /// Beam axis (major axis) parallel to z - axis.
        /// </summary>
        AxisZ = 51,
    }
}
