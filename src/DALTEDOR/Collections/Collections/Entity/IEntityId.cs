using DALTEDOR.Collections.Enums;
using System;

namespace DALTEDOR.Collections.Collections.Entity
{
    /// <summary>
    /// Delegate method that defines disposed event
    /// </summary>
    /// <param name="sender">The entity that sends the event</param>
    public delegate void DisposedEventHandler(IEntityId sender);


    /// <summary>
    /// Delegate method that defines entity removed event
    /// </summary>
    /// <param name="entity">The entity that was removed</param>
    public delegate void EntityRemovedEventHandler(IEntityId entity);

    /// <summary>
    /// Defines the entity id
    /// </summary>
    public interface IEntityId : IDisposable
    {
        /// <summary>
        /// Unique ID
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Type of the entity
        /// </summary>
        EntityType EntityType { get; }

        /// <summary>
        /// Description of the type of entity
        /// </summary>
        string EntityTypeDescription { get; }

        /// <summary>
        /// Copy from external (new) entity
        /// </summary>
        /// <param name="newEntity">External entity</param>
        void Edit(IEntityId newEntity);

        /// <summary>
        /// Clone entity
        /// </summary>
        /// <returns>New cloned entity</returns>
        IEntityId Clone();


        #region Events

        /// <summary>
        /// Overridden by derived class to trigger the event when entity is removed
        /// </summary>
        void OnEntityRemoved();

        /// <summary>
        /// Event that triggers when this entity is disposed
        /// </summary>
        event DisposedEventHandler Disposed;

        /// <summary>
        /// Event that triggers when this entity is removed
        /// </summary>
        event EntityRemovedEventHandler EntityRemoved;

        /// <summary>
        /// Event that triggers when this entity is updated
        /// </summary>
        event UpdateEventHandler EntityUpdated;

        /// <summary>
        /// Trigger the entity updated event
        /// </summary>
        void OnEntityUpdated();

        #endregion
    }
}
