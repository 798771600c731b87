namespace ModelInterface.Selection
{
    /// <summary>
    /// Defines main coordinate planes.
    /// </summary>
    public enum CoordinatePlane
    {
        /// <summary>
        /// XY plane.
        /// </summary>
        Xy,

        /// <summary>
        /// YZ plane.
        /// </summary>
        Yz,

        /// <summary>
        /// XZ plane.
        /// </summary>
        Xz
    }
}
