/*
 * Adds change notification to an id-keyed entity collection. Each add, insert, remove and clear
 * lets the CollectionId base or its own code make the change, then raises a specific event such as
 * EntityAdded or RangeDeleted, and then, except for replacements, the standard CollectionChanged.
 * Entities are held both in the ordered Entities list and in EntitiesByIds, an array indexed by
 * id. Each entity's TitleChanged is hooked when its handlers are added and forwarded as this
 * collection's TitleChanged. The move and reorder methods swap ids between entities so that ids
 * keep following list position.
 */
namespace DALTEDOR.Collections.Collections;

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Entity;
using Events;

[Serializable]
public class CollectionIdTitle<T> : CollectionId<T>, ICollectionIdTitle<T>
    where T : IEntityIdTitle
{
    #region Public Constructors

    /// <summary>
    /// Starts with an empty id lookup array rather than none.
    /// </summary>
    public CollectionIdTitle()
    {
        EntitiesByIds = new T[0];
    }

    public CollectionIdTitle(IList<T> entities) : base(entities)
    {
    }

    #endregion Public Constructors

    #region Public Instance Methods

    /// <summary>
    /// Null entries are skipped, so the result can be shorter than Entities.
    /// </summary>
    public string[] GetIdTitles() => Entities.Where(entity => entity != null).Select(entity => entity.IdTitle).ToArray();

    public string[] GetTitles()
        => Entities.Where(entity => entity != null).Select(entity => entity.Title).ToArray();

    public override void AddRange(IList<T> entities)
    {
        // An empty input returns before the base call, so no RangeAdded or CollectionChanged is
        // raised for nothing.
        if (entities.Count == 0)
            return;
        base.AddRange(entities);
        OnRangeAdded(entities.ToList());
        OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, entities));
    }

    public override void Add(T entity)
    {
        base.Add(entity);
        OnEntityAdded(entity);
        OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, entity));
    }

    /// <summary>
    /// Same as Add, but the flag is carried into EntityAddedEventArgs.RaiseSelectedEvent for
    /// listeners to read.
    /// </summary>
    public override void Add(T entity, bool raiseSelectedEvent)
    {
        base.Add(entity);
        OnEntityAdded(entity, raiseSelectedEvent);
        OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, entity));
    }

    public override void InsertRange(int index, IEnumerable<T> entities)
    {
        // A List<T> input is used as is; any other sequence is materialized once, so the base
        // insert and the RangeInserted event see the same items even if the sequence can only be
        // enumerated once.
        var newEntities = entities as List<T> ?? entities.ToList();
        base.InsertRange(index, newEntities);
        this.OnRangeInserted(index, newEntities);
        // Reset rather than Add is raised because the entities after index all shift position.
        this.OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public override void Clear()
    {
        base.Clear();
        OnCollectionCleared();
        OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public override void ClearEntities()
    {
        base.ClearEntities();
        OnCollectionCleared();
        OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public override void InsertAt(int index, T entity)
    {
        base.InsertAt(index, entity);
        OnEntityInserted(index, entity);
        OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    /// <summary>
    /// Runs when an entity reports its own removal; the base does the removal, then listeners get a
    /// Remove change carrying the sender.
    /// </summary>
    protected override void EntityRemoved(IEntityId sender)
    {
        base.EntityRemoved(sender);
        OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, sender));
    }

    public override bool RemoveCurrentEntity(int entityId)
    {
        CheckId(entityId);
        var index = this.IndexOf(entityId);
        // Returns false when the id is not in Entities or lies beyond the lookup array.
        if (index == -1 || entityId >= EntitiesByIds.Length)
            return false;

        Entities.RemoveAt(index);
        this.OnEntityDeleted(entityId, index);
        // The change event reads EntitiesByIds[entityId] before the slot is cleared below, so
        // listeners still receive the removed entity; detaching handlers, clearing the slot and
        // recomputing the maximum id follow.
        this.OnCollectionChanged(this,
            new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, this.EntitiesByIds[entityId]));

        this.RemoveEventHandlers(ref this.EntitiesByIds[entityId]);
        this.EntitiesByIds[entityId] = default(T);
        this.UpdateMaximumId();
        return true;
    }

    public override bool ReplaceAt(int index, T entity)
    {
        var result = base.ReplaceAt(index, entity);
        if (result)
        {
            // EntityUpdated carries the entity now stored at index, read back after the base
            // replacement.
            OnEntityUpdated(index, Entities[index]);
            return true;
        }

        return false;
    }

    public override void RemoveRange(IList<int> entityIds)
    {
        // Indexes and removed entities are captured before the base removal, because afterwards
        // the ids no longer resolve to positions or entities.
        var indexes = this.GetIndexesFromIds(entityIds.ToList());
        var removedEntities = this.Entities.Where(entity => entity != null && entityIds.Contains(entity.Id)).ToList();
        
        base.RemoveRange(entityIds);
        this.OnRangeDeleted(entityIds.ToList(), indexes);
        this.OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedEntities));
    }

    #endregion Public Instance Methods

    #region Events

    /// <summary>
    /// TitleChanged is raised only by forwarding from entities hooked in AddEventHandlers.
    /// </summary>
    public event EntityAddedEventHandler EntityAdded;
    public event EntityDeletedEventHandler EntityDeleted;
    public event EntityInsertedEventHandler EntityInserted;
    public event EntityUpdatedEventHandler EntityUpdated;
    public event NotifyCollectionChangedEventHandler CollectionChanged;
    public event RangeAddedEventHandler RangeAdded;
    public event RangeDeletedEventHandler RangeDeleted;
    public event CollectionClearedEventHandler CollectionCleared;
    public event RangeInsertedEventHandler RangeInserted;
    public event TitleUpdatedEventHandler TitleChanged;

    protected void OnEntityDeleted(int id, int index)
    {
        EntityDeleted?.Invoke(this, new EntityDeletedEventArgs(id, index));
    }

    protected void OnEntityUpdated(int index, T updatedEntity)
    {
        EntityUpdated?.Invoke(this, new EntityUpdatedEventArgs(index, updatedEntity));
    }

    protected void OnEntityAdded(T entity, bool raiseSelectedEvent = true)
    {
        EntityAdded?.Invoke(this, new EntityAddedEventArgs(entity, raiseSelectedEvent));
    }

    protected void OnEntityInserted(int index, T entity)
    {
        EntityInserted?.Invoke(this, new EntityInsertedEventArgs(index, entity));
    }

    protected void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        CollectionChanged?.Invoke(sender, e);
    }

    protected void OnRangeAdded(List<T> entities)
    {
        RangeAdded?.Invoke(this, new EntitiesRangeAddedEventArgs(entities.Cast<IEntityId>().ToList()));
    }

    private void OnRangeInserted(int index, List<T> entities)
    {
        this.RangeInserted?.Invoke(this, new EntitiesRangeInsertedEventArgs(index, entities.Cast<IEntityId>().ToList()));
    }
    protected void OnRangeDeleted(List<int> ids, List<int> indexes)
    {
        RangeDeleted?.Invoke(this, new EntitiesRangeDeletedEventArgs(ids, indexes));
    }

    protected void OnCollectionCleared()
    {
        CollectionCleared?.Invoke();
    }

    #endregion Events

    #region Methods

    /// <summary>
    /// Base handlers are attached first; a null entity then stops before TitleChanged is hooked, so
    /// a non-null entity passed here forwards its title changes to this collection's TitleChanged.
    /// </summary>
    protected override void AddEventHandlers(T entity)
    {
        base.AddEventHandlers(entity);
        if(entity == null)
            return;
        entity.TitleChanged += this.EntityTitleChanged;
    }

    private void EntityTitleChanged(IEntityIdTitle sender)
    {
        this.TitleChanged?.Invoke(sender);
    }

    public override bool ReplaceEntityAt(int index, T entity)
    {
        if (index < 0 || index >= this.Entities.Count)
            return false;

        // An out-of-range index has already returned false with no event. The old entity's title
        // handler is detached before the base replaces it, and EntityUpdated is raised with the
        // new entity whatever the base returns.
        var oldEntity = this.Entities[index];
        this.RemoveEventHandlers(ref oldEntity);

        var result = base.ReplaceEntityAt(index, entity);
        this.OnEntityUpdated(index, entity);

        return result;
    }
    /// <summary>
    /// Null returns before the base call, so neither base nor title handlers are touched.
    /// </summary>
    protected override void RemoveEventHandlers(ref T entity)
    {
        if(entity == null)
            return;
        base.RemoveEventHandlers(ref entity);
        entity.TitleChanged -= this.EntityTitleChanged;
    }

    public override void ClearEvents()
    {
        base.ClearEvents();
        RangeAdded = null;
        CollectionChanged = null;
        EntityInserted =null;
        RangeDeleted=null;
        EntityAdded =null;
        EntityDeleted =null;
        EntityUpdated = null;

    }

    /// <summary>
    /// Swaps the entity with its upper neighbour in Entities, then swaps their ids and rewrites
    /// both lookup slots. Example: ids 1,2,3 and MoveEntityUp(3) give index 2; that entity moves to
    /// index 1 and takes id 2, and the former id 2 entity takes id 3. An index of 0 or -1 returns
    /// without change.
    /// </summary>
    public override void MoveEntityUp(int currentId)
    {
        var currentIndex = this.IndexOf(currentId);
        if (currentIndex <= 0)
            return;

        var currentEntity = this.Entities[currentIndex];
        var upwardEntity = this.Entities[currentIndex - 1];
        this.Entities.RemoveAt(currentIndex);
        this.Entities.Insert(currentIndex - 1, currentEntity);
        // Ids are swapped after the move; the lookup slots below are rewritten so each id maps to
        // its new holder.
        currentEntity.Id = upwardEntity.Id;
        upwardEntity.Id = currentId;

        EntitiesByIds[currentEntity.Id] = currentEntity;
        this.EntitiesByIds[upwardEntity.Id] = upwardEntity;

        // Two EntityUpdated events report the new positions of both entities; no CollectionChanged
        // is raised.
        this.OnEntityUpdated(currentIndex - 1, currentEntity);
        this.OnEntityUpdated(currentIndex, upwardEntity);
    }

    /// <summary>
    /// Takes the existing ids in ascending order from the lookup array, moves each requested id to
    /// position i (unknown ids are skipped), then hands the old ids back out by position. Example:
    /// ids 1,2,3 and order 3,1,2 give Entities [e3,e1,e2], then e3 gets id 1, e1 id 2, e2 id 3.
    /// </summary>
    public override void ChangeOrder(List<int> newIdsOrder)
    {
        var oldIds = this.EntitiesByIds.Where(x => x != null).Select(x => x.Id).ToList();
        for (var i = 0; i < newIdsOrder.Count; i++)
        {
            var value = newIdsOrder[i];
            var oldIndex = this.IndexOf(value);

            if (oldIndex < 0)
                continue;
            var entity = this.Entities[oldIndex];
            this.Entities.RemoveAt(oldIndex);
            this.Entities.Insert(i, entity);
        }
        // Renumbering runs only after all moves, because the first loop locates entities by their
        // old ids.
        for (var index = 0; index < oldIds.Count; index++)
        {
            var entity = this.Entities[index];
            entity.Id = oldIds[index];
            this.EntitiesByIds[entity.Id] = entity;
        }

        this.OnEntitiesRenumbered();
    }
    /// <summary>
    /// Mirror of MoveEntityUp: returns when the id is unknown or already last, otherwise swaps with
    /// the next entity and their ids, e.g. ids 1,2,3 and MoveEntityDown(1) leave the first entity
    /// at index 1 with id 2.
    /// </summary>
    public override void MoveEntityDown(int currentId)
    {
        var currentIndex = this.IndexOf(currentId);
        if (currentIndex == -1 || currentIndex == this.Entities.Count - 1)
            return;


        var currentEntity = this.Entities[currentIndex];
        var downwardEntity = this.Entities[currentIndex + 1];
        this.Entities.RemoveAt(currentIndex);
        this.Entities.Insert(currentIndex + 1, currentEntity);

        currentEntity.Id = downwardEntity.Id;
        downwardEntity.Id = currentId;

        EntitiesByIds[currentEntity.Id] = currentEntity;
        EntitiesByIds[downwardEntity.Id] = downwardEntity;

        this.OnEntityUpdated(currentIndex + 1, currentEntity);
        this.OnEntityUpdated(currentIndex, downwardEntity);
    }

    #endregion Methods
}
