namespace ModelInterface
{
    /// <summary>
    /// Direction of global coordinate system axis
    /// </summary>
    public enum Axis
    {
        /// <summary>
        /// X axis
        /// </summary>
        X,
        /// <summary>
        /// Y axis
        /// </summary>
        Y,
        /// <summary>
        /// Z axis
        /// </summary>
        Z
    }
}
