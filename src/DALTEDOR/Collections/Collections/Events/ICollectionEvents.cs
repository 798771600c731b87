using DALTEDOR.Collections.Collections.Entity;
using System.Collections.Specialized;

namespace DALTEDOR.Collections.Collections.Events
{
    /// <summary>
    /// Defines basic <see langword="interface"/> for list of entities with events
    /// </summary>
    public interface ICollectionEvents
    {
        /// <summary>
        /// Event to be raised when entities are renumbered
        /// </summary>
        event EntitiesRenumberedEventHandler EntitiesRenumbered;

        /// <summary>
        /// Event to be raised when entity is added
        /// </summary>
        event EntityAddedEventHandler EntityAdded;

        /// <summary>
        /// Event to be raised when entity is deleted
        /// </summary>
        event EntityDeletedEventHandler EntityDeleted;

        /// <summary>
        /// Event to be raised when entity is inserted
        /// </summary>
        event EntityInsertedEventHandler EntityInserted;

        /// <summary>
        /// Event to be raised when entity is updated
        /// </summary>
        event EntityUpdatedEventHandler EntityUpdated;

        /// <summary>
        /// Event to be raised when collection changed
        /// </summary>
        event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Event to be raised when range of entities is added
        /// </summary>
        event RangeAddedEventHandler RangeAdded;

        /// <summary>
        /// Event to be raised when range of entities is deleted
        /// </summary>
        event RangeDeletedEventHandler RangeDeleted;

        /// <summary>
        /// Event to be raised when collection is cleared
        /// </summary>
        event CollectionClearedEventHandler CollectionCleared;

        /// <summary>
        /// Event to be raised when title of entity is changed
        /// </summary>
        event TitleUpdatedEventHandler TitleChanged;

        /// <summary>
        /// Event to be raised when range of entities is inserted
        /// </summary>
        event RangeInsertedEventHandler RangeInserted;
    }
}
