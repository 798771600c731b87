namespace ModelInterface.Selection
{
    /// <summary>
    /// Defines operation for condition.
    /// </summary>
    public enum ConditionOperation
    {
        /// <summary>
        /// Adds condition.
        /// </summary>
        Add,

        /// <summary>
        /// Removes condition.
        /// </summary>
        Remove,

        /// <summary>
        /// Excludes condition.
        /// </summary>
        Exclude,
        /// <summary>
        /// Reselect condition.
        /// </summary>
        Reselect,
        /// <summary>
        /// Invertion
        /// </summary>
        Invertion
    }
}
