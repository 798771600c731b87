namespace ModelInterface.Constraint
{
    /// <summary>
    /// Represents g3 API `iftConstrainedEntityType` enumeration.
    /// </summary>
    public enum ConstrainedEntityType
    {
        /// <summary>
        /// Order must match the API enum so values map by number.
        /// </summary>
        Point,
        Curve,
        Surface,
        Node,
    }
}
