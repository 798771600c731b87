namespace ModelInterface.Surface
{
    /// <summary>
    /// Defines type of draw surface.
    /// </summary>
    public enum DrawSurfaceType
    {
        /// <summary>
        /// Draw surface defined by 3 corners.
        /// </summary>
        Corner3,
        /// <summary>
        /// Draw surface defined by 4 corners.
        /// </summary>
        Corner4,
    }
}
