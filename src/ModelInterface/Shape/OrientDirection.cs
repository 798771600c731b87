namespace ModelInterface.Shape
{
    /// <summary>
    /// Values 0 to 3 go around in the order right, up, left, down.
    /// </summary>
    public enum OrientDirection
    {
        /// <summary>
        /// Orientaion used in rectangle y axis (from left to right).
        /// </summary>
        Right = 0x00,

        /// <summary>
        /// Orientaion used in rectangle y axis (from down to up)
        /// </summary>
        Up = 0x01,

        /// <summary>
        /// Orientaion used in circle tube y axis (from right to left).
        /// </summary>
        Left = 0x02,

        /// <summary>
        /// Orientaion used in circle tube y axis (from up to down).
        /// </summary>
        Down = 0x03,
    }
}
