/*
 * Keeps entities in a plain list: GetById scans Entities rather than an id-indexed array, and
 * EntitiesMaximumId is recomputed from the last entity. Adding appends when the id exceeds the
 * current maximum and otherwise inserts where GetIndexToInsert places it, attaching entity
 * handlers and raising the CollectionIdTitle events, mostly with a Reset change. Remove only calls
 * the entity's OnEntityRemoved; EntityRemoved is where the list removal and its events happen.
 */
namespace DALTEDOR.Collections.Collections;

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Entity;

public class CollectionIdTitleList<T> : CollectionIdTitle<T> where T : IEntityIdTitle
{
    #region Public Instance Methods

    public override T GetById(int id)
    {
        // Linear scan of Entities; returns default when no entity has the id.
        return this.Entities.Where(entity => entity.Id == id).FirstOrDefault();
    }

    public CollectionIdTitleList() : base()
    {
    }

    public CollectionIdTitleList(IList<T> entities) : base(entities)
    {
    }

    public override void Add(T value)
    {
        // Example: maximum id 5; adding id 7 appends it and sets the maximum to 7, while adding id
        // 3 goes through InsertAt at GetIndexToInsert's position.
        if (ValueToBeAdded(value))
        {
            this.Entities.Add(value);
            // The maximum can be taken straight from the value because ValueToBeAdded only lets
            // ids above the current maximum reach this branch.
            EntitiesMaximumId = value.Id;
            this.AddEventHandlers(value);
            this.OnEntityAdded(value);
            this.OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        else
        {
            InsertAt(GetIndexToInsert(value), value);
        }

    }

    /// <summary>
    /// Only ids strictly above EntitiesMaximumId are appended; equal ids take the insert path.
    /// </summary>
    protected virtual bool ValueToBeAdded(T value) => value.Id > this.EntitiesMaximumId;

    public override void InsertAt(int index, T value)
    {
        // An index past the end is ignored silently.
        if (index > this.Entities.Count)
            return;
        this.Entities.Insert(index, value);
        // The maximum only grows here; inserting a smaller id leaves it as it was.
        if (value.Id > EntitiesMaximumId)
        {
            EntitiesMaximumId = value.Id;
        }
        AddEventHandlers(value);
        this.OnEntityInserted(index, value);
        this.OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public override void AddRange(IList<T> entities)
    {
        // Same append-or-insert rule as Add for each entity, but with one RangeAdded and one Reset
        // at the end instead of per-entity events, and no EntityInserted.
        foreach (var entity in entities)
        {
            
            if (ValueToBeAdded(entity))
            {
                this.Entities.Add(entity);
                EntitiesMaximumId = entity.Id;
            }
            else
            {
                var index = this.GetIndexToInsert(entity);
                this.Entities.Insert(index, entity);
                if (entity.Id > EntitiesMaximumId)
                {
                    EntitiesMaximumId = entity.Id;
                }
            }
            this.AddEventHandlers(entity);
        }

        this.OnRangeAdded(entities.ToList());
        this.OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
    public override void RemoveRange(IList<int> entityIds)
    {
        // Indexes are taken up front from the original positions. Each id must exist, otherwise
        // ArgumentOutOfRangeException is thrown after earlier ids were already removed and
        // disposed, and no RangeDeleted is raised.
        var indexes = GetIndexesFromIds(entityIds.ToList());
        foreach (var entityId in entityIds)
        {
            this.CheckId(entityId);
            var index = this.IndexOf(entityId);
            if (index == -1 || index >= this.Entities.Count)
                throw new ArgumentOutOfRangeException("entity", "entity does not exist in the list");
            var entity = this.Entities[index];
            RemoveEventHandlers(ref entity);
            this.Entities[index].Dispose();
            this.Entities.RemoveAt(index);
        }

        this.OnRangeDeleted(entityIds.ToList(), indexes);
        this.UpdateMaximumId();
        this.OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
    /// <summary>
    /// Relies on the last entity having the largest id; an empty list gives 0.
    /// </summary>
    protected override void UpdateMaximumId() => EntitiesMaximumId = Entities.Count > 0 ? Entities.Last().Id : 0;

    public override bool Remove(T entity)
    {
        return entity is null ? false : Remove(entity.Id);
    }

    /// <summary>
    /// Returns true once an entity with the id is found; it removes nothing itself but calls the
    /// entity's OnEntityRemoved.
    /// </summary>
    public override bool Remove(int id)
    {
        var entity = GetById(id);
        if (entity is not null)
        {
            entity.OnEntityRemoved();
            return true;
        }
        else
            return false;
    }

    public override bool ReplaceAt(int index, T entity)
    {
        var result = base.ReplaceAt(index, entity);
        if (result)
        {
            OnEntityUpdated(index, entity);
            return true;
        }
        else
            return false;
    }

    public override bool ReplaceEntityAt(int index, T entity)
    {
        if (index < 0 || index >= this.Entities.Count)
            return false;
        // The replacement must keep the same id, otherwise ArgumentException is thrown; an
        // out-of-range index has already returned false.
        var entityId = this.Entities[index].Id;
        if (entityId != entity.Id)
        {
            throw new ArgumentException("Ids of input entity and entity in collection mismatch");
        }
        var previous = this.Entities[index];
        this.RemoveEventHandlers(ref previous);
        this.Entities[index] = entity;
        this.AddEventHandlers(entity);

        this.OnEntityUpdated(index, entity);
        return true;
    }

    /// <summary>
    /// Example: MaximumId 7 gives 8.
    /// </summary>
    public override int GetAvailableId() => MaximumId + 1;

    /// <summary>
    /// Builds a new List&lt;T&gt; by enumerating the collection, so adding to one afterwards does
    /// not add to the other.
    /// </summary>
    public static explicit operator List<T>(CollectionIdTitleList<T> variable)
    {
        return variable.ToList();
    }

    public override void Clear()
    {
        // Unlike ClearEntities, detaches handlers from and disposes every entity before dropping
        // them; both reset the lookup array and the maximum id to 0.
        foreach (var entity in Entities)
        {
            // A copy is needed because a foreach iteration variable cannot be passed by ref.
            var e = entity;
            this.RemoveEventHandlers(ref e);
            entity.Dispose();
        }
        Entities?.Clear();
        EntitiesByIds = new T[0];
        EntitiesMaximumId = 0;
        OnCollectionCleared();
        OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
    public override void ClearEntities()
    {
        Entities?.Clear();
        EntitiesByIds = new T[0];
        EntitiesMaximumId = 0;
        OnCollectionCleared();
        OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
    protected override void EntityRemoved(IEntityId sender)
    {

        // The sender is cast to T; an entity not found in Entities is ignored quietly.
        if (sender == null)
            throw new ArgumentNullException("sender", "entity cannot be null");
        this.CheckId((T)(object)sender);
        var index = this.IndexOf((T)(object)sender);
        var id = sender.Id;
        
        if (index == -1 || index >= this.Entities.Count) return;
        
        this.Entities.RemoveAt(index);
        var entity = (T)(object)sender;
        this.RemoveEventHandlers(ref entity);
        this.UpdateMaximumId();
        // EntityDeleted reports the index the entity held before removal.
        this.OnEntityDeleted(id, index);
        this.OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public override bool RemoveCurrentEntity(int entityId)
    {
        this.CheckId(entityId);
        var index = this.IndexOf(entityId);
        if (index == -1 || index >= this.Entities.Count)
            return false;
        // Events are raised before the entity is detached and removed, so listeners still find it
        // in Entities.
        this.OnEntityDeleted(entityId, index);
        this.OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        var entity = this.Entities[index];
        this.RemoveEventHandlers(ref entity);
        this.Entities.RemoveAt(index);
        this.UpdateMaximumId();
        
        return true;
    }

    #endregion Public Instance Methods
}
