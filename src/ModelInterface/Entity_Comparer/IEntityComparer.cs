namespace ModelInterface.Entity_Comparer
{
    /// <summary>
    /// Entity that can compare its content (not its identity) with another entity.
    /// </summary>
    /// <typeparam name="T">Type of the compared entity</typeparam>
    public interface IEntityComparer<T>
    {
        /// <summary>
        /// Checks whether the other entity holds the same content as this one.
        /// </summary>
        /// <param name="other">The entity to compare with.</param>
        /// <returns>True when the content is equal.</returns>
        bool IsContentEqual(T other);
    }
}
