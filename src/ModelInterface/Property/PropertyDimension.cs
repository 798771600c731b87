namespace ModelInterface.Property
{
    /// <summary>
    /// Defines common types for all model dimensions.
    /// </summary>
    public enum PropertyDimension
    {
        /// <summary>
        /// There is no dimension.
        /// </summary>
        None,
        /// <summary>
        /// 1-D Entity.
        /// </summary>
        OneD,
        /// <summary>
        /// 2-D entity.
        /// </summary>
        TwoD,
        /// <summary>
        /// 3-D entity.
        /// </summary>
        ThreeD
    }
}
