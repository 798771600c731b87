using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Collections.Events;

namespace DALTEDOR.Collections.Collections
{
    /// <summary>
    /// <see langword="interface"/> for list of Titled entities with one of them active
    /// </summary>
    /// <typeparam name="T">Type of the entity</typeparam>
    public interface ICollectionIdTitleWithActive<T> : ICollectionIdTitle<T> where T : IEntityIdTitle
    {
        /// <summary>
        /// Returns the currently active entity in the collection
        /// </summary>
        T Active { get; }

        /// <summary>
        /// Sets the active entity
        /// </summary>
        /// <param name="item">The item to be active</param>
        /// <returns>true - if item was successfully set active, 
        /// false - in other cases</returns>
        bool SetActive(T item);

        /// <summary>
        /// Sets the active entity by the entity id
        /// </summary>
        /// <param name="itemId">id of the entity to set active</param>
        /// <returns>true - if item was successfully set active, 
        /// false - in other cases</returns>
        bool SetActive(int itemId);

        /// <summary>
        /// Triggers when active entity is changed
        /// </summary>
        event EntityActivatedEventHandler<T> ActiveEntityChanged;
    }
}
