/*
 * Id collection whose lookup array is sized for a known maximum id, with Add refusing ids past the
 * array's end. AddRange replaces the whole content, resizing the array to the largest input id,
 * and RemoveRange disposes entities and clears their slots without shrinking the array.
 */
namespace DALTEDOR.Collections.Collections;

using System;
using System.Collections.Generic;
using System.Linq;
using Entity;

[Serializable]
public class FixedCollectionId<T> : CollectionId<T> where T:IEntityId
{
    #region Constructors (2)

    public FixedCollectionId() : base()
    {
    }

    /// <summary>
    /// Sizes the lookup array as maximum+1, so ids 1 to maximumId can be added.
    /// </summary>
    public FixedCollectionId(int maximumId) 
    {
        if (maximumId <= 0)
            throw new ArgumentOutOfRangeException("maximumId", "Maximum Id must be greater than zero");
        this.EntitiesMaximumId = maximumId;
        // Example: maximumId 5 gives length 6, so Add accepts ids up to 5 and throws from 6.
        EntitiesByIds = new T[maximumId + 1];
    }
    public FixedCollectionId(IList<T> entities) : base(entities)
    {
        // Maximum id is the largest input id, or 0 for an empty list.
        this.EntitiesMaximumId = entities.Count > 0 ? entities.Select(entity => entity.Id).Max() : 0;
    }

    #endregion Constructors

    #region Methods

    public override void Add(T entity)
    {
        if(entity == null)
            throw new ArgumentNullException("entity");
        this.CheckId(entity);
        if (entity.Id >= EntitiesByIds.Length)
            throw new ArgumentOutOfRangeException("entity", "entity Id can not be greater than defined maximum id");
        this.AddEntity(entity);
    }

    public override void AddRange(IList<T> entities)
    {
        this.Clear();
        // Existing entities are cleared and disposed first; an empty input then makes Max throw
        // InvalidOperationException, and a largest id of 0 or less throws
        // ArgumentOutOfRangeException.
        var maximumId = entities.Select(entity => entity.Id).Max();
        if (maximumId <= 0)
            throw new ArgumentOutOfRangeException("entities", "Input maximum id must be greater than zero");

        this.EntitiesMaximumId = maximumId;
        EntitiesByIds = new T[EntitiesMaximumId+1];
        foreach (var entity in entities)
        {
            this.AddEntity(entity);
        }
        
    }

    public override void RemoveRange(IList<int> entityIds)
    {
        foreach (var entityId in entityIds)
        {
            this.CheckId(entityId);
            var index = this.IndexOf(entityId);
            // A missing id throws after earlier ids were already disposed and removed; the maximum
            // id and array size stay unchanged.
            if (index == -1 || entityId >= EntitiesByIds.Length)
                throw new ArgumentOutOfRangeException("entityId", "entity does not exist in the list");
            var entity= this.Entities[index];
            entity.Dispose();
            this.Entities.RemoveAt(index);
            this.EntitiesByIds[entityId] = default(T);
        }
    }

    public override void Clear()
    {
        // Clear disposes every entity before dropping it, while ClearEntities only drops the
        // references; both shrink the lookup array to empty.
        foreach (var entity in Entities)
        {
            entity.Dispose();
        }
        Entities.Clear();
        EntitiesByIds = new T[0];
        EntitiesMaximumId = 0;
    }

    public override void ClearEntities()
    {
        Entities.Clear();
        EntitiesByIds = new T[0];
        EntitiesMaximumId = 0;
    }
    #endregion Methods
    
}
