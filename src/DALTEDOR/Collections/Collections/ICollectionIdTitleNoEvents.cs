using DALTEDOR.Collections.Collections.Entity;
using System;

namespace DALTEDOR.Collections.Collections
{
    /// <summary>
    /// <see langword="interface"/> for list of Identified and Titled entities without events
    /// </summary>
    /// <typeparam name="T">Type of the entity</typeparam>
    public interface ICollectionIdTitleNoEvents<T> : ICollectionId<T> where T : IEntityIdTitle
    {
        /// <summary>
        /// Get id and titles from all items
        /// </summary>
        /// <returns>Array of id and titles of all items</returns>
        string[] GetIdTitles();

        /// <summary>
        /// Get titles from all items
        /// </summary>
        /// <returns>Array of titles of all items</returns>
        string[] GetTitles();
    }
}
