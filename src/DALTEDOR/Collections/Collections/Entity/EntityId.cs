/*
 * Base for numbered entities: holds an integer Id, copies it in Edit and Clone, and publishes
 * removed, updated and disposed events. Removal and disposal share one path: OnEntityRemoved
 * notifies EntityRemoved subscribers and then runs Dispose(true), which raises Disposed once,
 * resets Id to 0 and detaches EntityRemoved handlers. The print and attribute members give derived
 * types empty or Id-only defaults to override.
 */
using ModelInterface;
using DALTEDOR.Collections.Collections.Other_interfaces;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Enums;
using System;
using System.Collections.Generic;

namespace DALTEDOR.Collections.Collections.Entity
{
    /// <summary>
    /// Base class for an entity (like job, prop, material, etc)
    /// </summary>
    [Serializable]
    public class EntityId : IEntityId, IPrintInfo, IAnsysTreeNodeAttributes
    {
        private bool _disposedValue;

        /// <inheritdoc />
        public int Id { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public EntityId() { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Unique ID</param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public EntityId(int id)
        {
            // Zero is accepted; only negative ids are rejected, and the Id setter itself has no
            // such check.
            if (id < 0)
                throw new ArgumentOutOfRangeException(nameof(id), "ID can not be negative");

            Id = id;
        }

        /// <inheritdoc />
        public virtual EntityType EntityType => EntityType.None;

        /// <inheritdoc />
        public virtual string EntityTypeDescription => "";

        /// <inheritdoc />
        public virtual void Edit(IEntityId sourceEntity)
        {
            if (sourceEntity == null)
                throw new ArgumentNullException(nameof(sourceEntity), "source entity cannot be null");
            // Only the Id is copied here; derived overrides copy their own fields.
            Id = sourceEntity.Id;
        }


        #region Dispose
        /// <summary>
        /// Disposed event
        /// </summary>
        public event DisposedEventHandler Disposed;

        /// <inheritdoc />
        public event EntityRemovedEventHandler EntityRemoved;

        /// <inheritdoc />
        public void OnEntityRemoved()
        {
            // Handlers run before disposal, so they still see the entity's real Id.
            EntityRemoved?.Invoke(this);

            Dispose(true);
        }

        /// <inheritdoc />
        public event UpdateEventHandler EntityUpdated;

        /// <inheritdoc />
        public void OnEntityUpdated()
        {
            EntityUpdated?.Invoke(this);
        }

        /// <summary>
        /// Disposer
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Raised before Id is reset, so Disposed subscribers still read the original
                    // Id.
                    Disposed?.Invoke(this);

                    Id = 0;
                    // Only EntityRemoved handlers are dropped; Disposed and EntityUpdated
                    // subscribers stay attached.
                    EntityRemoved = null;
                }
            }

            // Set even when disposing is false, so a later Dispose(true) skips the cleanup above.
            _disposedValue = true;
        }

        /// <inheritdoc />
        public virtual void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(true);
        }
        #endregion


        /// <inheritdoc />
        public virtual IEntityId Clone()
        {
            // Goes through the checking constructor, so an Id made negative through the setter
            // throws ArgumentOutOfRangeException here.
            return new EntityId(Id);
        }

        /// <inheritdoc />
        public virtual string PrintFullInfo()
        {
            return "";
        }

        /// <inheritdoc />
        public virtual string PrintShortInfo()
        {
            return "";
        }

        /// <inheritdoc />
        public virtual Dictionary<string, string> GetAttributes()
        {
            // Example: Id 7 gives a single entry, "Id" mapped to "7".
            var attributes = new Dictionary<string, string>() {
                { "Id", Id.ToString() },
            };
            return attributes;
        }
    }
}
