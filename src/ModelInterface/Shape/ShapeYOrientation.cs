namespace ModelInterface.Shape
{
    /// <summary>
    /// Item describes the y-axis orientation in LeftRightUp.
    /// </summary>
    public enum ShapeYOrientation
    {
        /// <summary>
        /// Y-axis right to left.
        /// </summary>
        ShapeYOrientationLeft = 44,
        /// <summary>
        /// Y-axis left to right.
        /// </summary>
        ShapeYOrientationRight = 45,
        /// <summary>
        /// Y-axis upward.
        /// </summary>
        ShapeYOrientationUp = 46,
        /// <summary>
        /// Y-axis downward.
        /// </summary>
        ShapeYOrientationDown = 47
    }
}
