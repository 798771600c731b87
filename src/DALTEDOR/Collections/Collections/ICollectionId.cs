using DALTEDOR.Collections.Collections.Entity;
using System;
using System.Collections.Generic;

namespace DALTEDOR.Collections.Collections
{
    /// <summary>
    /// <see langword="interface"/> for list of identified entities
    /// </summary>
    /// <typeparam name="T">Type of the entity</typeparam>
    public interface ICollectionId<T> : ICollection<T> where T : IEntityId
    {
        /// <summary>
        /// Get entity by index
        /// </summary>
        /// <param name="index">Index of the entity</param>
        /// <returns>entity at found by index or null if not found</returns>
        T this[int index] { get; }

        /// <summary>
        /// Get entity by id
        /// </summary>
        /// <param name="id">The id of the entity to find</param>
        /// <returns>entity if found by id or null if not found</returns>
        T GetById(int id);

        /// <summary>
        /// Gets the first available id that could be assigned to the next item added to the collection
        /// </summary>
        /// <returns>Available id</returns>
        int GetAvailableId();

        /// <summary>
        /// Gets the last Id of the item in the collection
        /// </summary>
        /// <remarks>
        /// Returns 0 if there are no items
        /// </remarks>
        int MaximumId { get; }

        /// <summary>
        /// Gets the following Id of the item in the collection
        /// </summary>
        /// <remarks>
        /// Returns 0 if there are no items
        /// </remarks>
        int FollowingId { get; }

        /// <summary>
        /// Add range of entities
        /// </summary>
        /// <param name="entities">Entities to add</param>
        void AddRange(IList<T> entities);

        /// <summary>
        /// Remove range of entities
        /// </summary>
        /// <param name="entities">Entities to remove</param>
        void RemoveRange(IList<T> entities);

        /// <summary>
        /// Remove entities that were found by ids
        /// </summary>
        /// <param name="entityIds">Ids of entities to remove</param>
        void RemoveRange(IList<int> entityIds);

        /// <summary>
        /// Remove entity by id
        /// </summary>
        /// <param name="entityId">Id of entity to remove</param>
        /// <returns>true - if item was successfully removed,
        /// false - in other cases</returns>
        bool Remove(int entityId);

        /// <summary>
        /// Removes the current entity
        /// </summary>
        /// <param name="entityId">The id of the entity</param>
        /// <returns>true - if item was successfully removed,
        /// false - in other cases</returns>
        bool RemoveCurrentEntity(int entityId);

        /// <summary>
        /// Removes the specified entity from the collection
        /// </summary>
        /// <param name="entity">The item to remove from the collection</param>
        /// <returns>true - if item was successfully removed,
        /// false - in other cases</returns>
        bool Remove(T entity);

        /// <summary>
        /// Get index of the entity
        /// </summary>
        /// <param name="entity">Entity to find and return its index</param>
        /// <returns>index of entity's if found or -1 if not found</returns>
        int IndexOf(T entity);

        /// <summary>
        /// Get entity index by the id
        /// </summary>
        /// <param name="id">Id to find entity index</param>
        /// <returns>index of the entity by the id or -1 if not found</returns>
        int IndexOf(int id);

        /// <summary>
        /// Get index of the entity by id
        /// </summary>
        /// <param name="entity">Entity to find and return its index</param>
        /// <returns>index to insert or -1 if entity is not found in the collection</returns>
        int GetIndexToInsert(T entity);

        /// <summary>
        /// Get Id's from all items
        /// </summary>
        /// <returns>Array of id's of all items</returns>
        int[] GetIds();
		
		/// <summary>
		/// Removes the entity from the specified index
		/// </summary>
		/// <param name="index">Index of the entity to remove</param>
		/// <returns>true - if entity was removed, false - if not</returns>
		bool RemoveAt(int index);

        /// <summary>
        /// Dispose all entities
        /// </summary>
        void Dispose();

        /// <summary>
        /// Gets the entities based on the entities ids
        /// </summary>
        /// <param name="ids">Ids of the entities to get</param>
        /// <returns>List of the found entities based on ids</returns>
        List<T> GetEntities(IEnumerable<int> ids);

        /// <summary>
        /// Gets the entities based on the entities ids
        /// </summary>
        /// <param name="ids">Ids of the entities to get</param>
        /// <returns>List of the found entities based on ids</returns>
        IEnumerable<T> GetEntitiesEnumerable(IEnumerable<int> ids);

        /// <summary>
        /// Gets the common ids of the entities (based on the provided ids which may not exist)
        /// </summary>
        /// <param name="ids">Ids which will be filtered to only return common ids based on the list of entities</param>
        /// <returns>List of the ids which only exist within the list of the entities</returns>
        List<int> GetCommonIds(IList<int> ids);

        /// <summary>
        /// Clear all the existing entities
        /// </summary>
        void ClearEntities();

        /// <summary>
        /// Replaces entity at the specified index with specified entity
        /// </summary>
        /// <param name="index">Specified index</param>
        /// <param name="entity">The new entity to be replaced</param>
        /// <returns><see langword="True"/> if the entity was successfully
        /// replaced, <see langword="false"/> in other cases</returns>
        bool ReplaceAt(int index, T entity);

        /// <summary>
        /// Replaces entity at the specified index with specified entity
        /// </summary>
        /// <param name="index">Specified index</param>
        /// <param name="entity">The new entity to be replaced</param>
        /// <returns><see langword="True"/> if the entity was successfully
        /// replaced, <see langword="false"/> in other cases</returns>
        bool ReplaceEntityAt(int index, T entity);

        /// <summary>
        /// Renumbers the entities ids
        /// </summary>
        void RenumberIds();

        /// <summary>
        /// Get the last entity
        /// </summary>
        T Last { get; }

        /// <summary>
        /// Inserts entity at specified index
        /// </summary>
        /// <param name="index">Index to insert at</param>
        /// <param name="entity">The entity to insert</param>
        void InsertAt(int index, T entity);
		
		/// <summary>
		/// Inserts the list of entities at specified index
		/// </summary>
		/// <param name="index">Index to insert at</param>
		/// <param name="entity">The entities to insert</param>
		void InsertRange(int index, IEnumerable<T> entity);

        /// <summary>
        /// Moves this entity up by one place
        /// </summary>
        /// <param name="currentId">The id of the entity</param>
        void MoveEntityUp(int currentId);

        /// <summary>
        /// Moves this entity down by one place
        /// </summary>
        /// <param name="currentId">The id of the entity</param>
        void MoveEntityDown(int currentId);

        /// <summary>
        /// Change the order of all the items of the collection,
        /// The list of ids is assumed to be in the new order, which will cause all the items of the
        /// collection be reordered based on the list of ids
        /// </summary>
        /// <param name="newIdsOrder">An ordered list of the ids containing the new order</param>
        void ChangeOrder(List<int> newIdsOrder);

        /// <summary>
        /// Clone this collection
        /// </summary>
        /// <returns>New cloned collection</returns>
        List<T> Clone();

        /// <inheritdoc cref="ICollection{T}.Contains(T)"/>
        bool Contains(T entity);

        /// <summary>
        /// Look to see if an entity with same id already exists
        /// </summary>
        /// <param name="entityId">Entity id to verify</param>
        /// <returns></returns>
        bool Contains(int entityId);

        /// <summary>
        /// Adds an entity to the collection
        /// </summary>
        /// <param name="item">The item to add</param>
        /// <param name="raiseSelectedEvent">If true then raise the selected event after adding</param>
        void Add(T item, bool raiseSelectedEvent);
    }
}
