using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Collections.Events;
using DALTEDOR.Collections.Collections.Other_interfaces;

namespace DALTEDOR.Collections.Collections
{
    /// <summary>
    ///     The ID is a unique number representing an entity.
    ///     To find out position of a particular Entity use IndexOf method.
    ///     To find out Id of a particular Entity use 'Entity.Id' parameter.
    /// </summary>
    /// <typeparam name="T">The type of entities in the collection</typeparam>
    public class CollectionId<T> : ICollectionId<T>, ICollection<T>, IPrintInfo where T : IEntityId
    {
        /// <summary>
        /// Entities is kept in ascending Id order by Add and AddRange; it is the only record of
        /// position and of enumeration order.
        /// </summary>
        protected List<T> Entities = new List<T>();
        /// <summary>
        /// Lookup table indexed directly by Id, so its length is always greater than the largest
        /// stored Id, and slot 0 is never used because Ids start at 1.
        /// </summary>
        protected T[] EntitiesByIds;
        /// <summary>
        /// Highest Id the table was last sized for; UpdateMaximumId takes it from the last list
        /// entry, so it only matches the true maximum while the list is kept in Id order.
        /// </summary>
        protected int EntitiesMaximumId;
        private bool _disposedValue;

        public CollectionId()
        {
            // An empty table makes every Id count as beyond the table, so the first Add takes the
            // append branch and grows the array.
            EntitiesByIds = new T[0];
        }

        /// <summary>
        ///     Gets an entity at specified index
        /// </summary>
        /// <returns>An entity from the collection</returns>
        /// <param name="index">Index for entities list</param>
        public virtual T this[int index]
        {
            get
            {
                if (0 <= index && index < Entities.Count)
                {
                    return Entities[index];
                }

                throw new ArgumentOutOfRangeException("index", "Index is outside of the bounds");
            }
        }

        /// <summary>
        ///     This constructor sets only entities by setting a property
        /// </summary>
        /// <param name="entities"></param>
        public CollectionId(IList<T> entities)
        {
            EntitiesByIds = new T[0];
            // Entities go through AddRange, so duplicate Ids, null items and non-positive Ids
            // throw here just as they would on a later call.
            AddRange(entities);
        }

        /// <summary>
        ///     A protected method which validates the Id is greater than 0
        /// </summary>
        /// <param name="entity">The entity to be verified</param>
        /// <exception cref="ArgumentOutOfRangeException" />
        protected virtual void CheckId(T entity)
        {
            if (entity.Id <= 0) throw new ArgumentOutOfRangeException(nameof(entity), "entity Id must be greater than 0");
        }

        /// <summary>
        ///     A protected method which validates the Id is greater than 0
        /// </summary>
        /// <param name="entityId">The Id entity to be verified</param>
        protected virtual void CheckId(int entityId)
        {
            if (entityId <= 0) throw new ArgumentOutOfRangeException("entity", "entity Id must be greater than 0");
        }

        /// <summary>
        ///     This method adds new entity to the collection. This method checks if everything is in accordance to the rules
        ///     before adding entity
        /// </summary>
        /// <param name="entity">Newly added entity</param>
        public virtual void Add(T entity)
        {
            if (entity == null) throw new ArgumentNullException(nameof(entity));

            CheckId(entity);
            // An Id below the table length lies inside the known range and has to be inserted in
            // order; a larger Id becomes the new maximum and is appended at the end.
            if (IsInsertRequired(entity))
            {
                if (EntitiesByIds[entity.Id] != null)
                    throw new ArgumentException("entity already exist. Cannot be replaced in current context",
                                                nameof(entity));
                // The insert position is the first entry with a larger Id, so list order stays
                // ascending. For example, Ids 1, 3, 5 with a new Id 4 go in at index 2.
                InsertAtInternal(GetIndexToInsert(entity), entity);
            }
            else
            {
                // Resizing to Id + 1 keeps the lookup valid; for example, Id 7 needs slots 0 to 7,
                // so the length becomes 8.
                EntitiesMaximumId = entity.Id;
                Array.Resize(ref EntitiesByIds, EntitiesMaximumId + 1);
                AddEntity(entity);
                AddEventHandlers(entity);
            }
        }

        /// <summary>
        ///     This method adds new entity to the collection.
        ///     This method checks if everything is in accordance to the rules before adding entity
        /// </summary>
        /// <param name="entity">Newly added entity</param>
        /// <param name="raiseSelectedEvent">Not used</param>
        public virtual void Add(T entity, bool raiseSelectedEvent)
        {
            Add(entity);
        }

        /// <summary>
        ///     Replaces entity in current List. Use in Design Programmer subprograms
        /// </summary>
        /// <param name="index">Index of entity in List</param>
        /// <param name="entity">New entity value</param>
        public virtual bool ReplaceAt(int index, T entity)
        {
            if (!(index >= 0 & index < Entities.Count)) return false;

            var existingEntityId = Entities[index].Id;
            if (existingEntityId != entity.Id)
            {
                throw new ArgumentException("Ids of input entity and entity in collection mismatch");
            }

            // The existing instance keeps its place and its EntityRemoved subscription and takes
            // the values through Edit, so neither the list nor the table changes.
            Entities[index].Edit(entity);

            return true;
        }

        /// <summary>
        ///     Replaces entity in current List. Use in Design Programmer subprograms
        /// </summary>
        /// <param name="index">Index of entity in List</param>
        /// <param name="entity">New entity value</param>
        public virtual bool ReplaceEntityAt(int index, T entity)
        {
            if (!(index >= 0 & index < Entities.Count)) return false;

            var existingEntityId = Entities[index].Id;
            if (existingEntityId != entity.Id)
            {
                throw new ArgumentException("Ids of input entity and entity in collection mismatch");
            }

            // Unlike ReplaceAt, this swaps the instance in both the list and the table. Handlers
            // move from the old instance to the new one.
            var oldEntity = Entities[index];
            RemoveEventHandlers(ref oldEntity);
            Entities[index] = entity;
            EntitiesByIds[existingEntityId] = entity;
            AddEventHandlers(entity);

            return true;
        }

        /// <summary>
        /// Linear scan that assumes Entities is sorted by Id; it returns Count when no entry has a
        /// larger Id.
        /// </summary>
        public int GetIndexToInsert(T entity)
        {
            for (var i = 0; i < Entities.Count; i++)
            {
                if (entity.Id < Entities[i].Id) return i;
            }

            return Entities.Count;
        }

        /// <summary>
        ///     Inserts new entity at a specified index. Any entities after index will be renumbered
        /// </summary>
        /// <param name="index">The index in the list</param>
        /// <param name="entity">The new entity</param>
        public virtual void InsertAt(int index, T entity)
        {
            InsertAtInternal(index, entity);
        }

        private void InsertAtInternal(int index, T entity)
        {
            // Only -1 is rejected; other negative indexes fall through to List.Insert, which
            // throws on them.
            if (index == -1) throw new IndexOutOfRangeException("index must be greater then zero");
            if (entity.Id > EntitiesByIds.Length) throw new IndexOutOfRangeException("index must be less then entities count");

            // An index at or past the end falls back to Add, which places the entity by its Id,
            // not at the requested index.
            if (index >= Entities.Count || entity.Id >= EntitiesByIds.Length)
            {
                Add(entity);
            }
            else
            {
                // The entity goes into the list before the duplicate check runs, so a duplicate Id
                // throws with the entity already inserted.
                Entities.Insert(index, entity);
                if (EntitiesByIds[entity.Id] == null)
                {
                    EntitiesByIds[entity.Id] = entity;
                }
                else
                {
                    throw new ArgumentException("entity already exist. Cannot be replaced in current context",
                                                nameof(entity));
                }

                AddEventHandlers(entity);
            }
        }

        private void RenumberRange(int startIndex, int count)
        {
            if (startIndex == -1)
                throw new ArgumentOutOfRangeException(nameof(startIndex), "value cannot be less than zero");

            if (startIndex >= Entities.Count) return;
            if (Entities.Count == 0)
                return;

            // Shifts the Ids from startIndex up to leave count + 1 free values above the old Id
            // there. For example, old Id 4 with count 2 renumbers that entry to 7, and the
            // following entries to 8, 9 and so on.
            var counter = Entities[startIndex].Id + count + 1;
            for (var i = startIndex; i < Entities.Count; i++)
            {
                Entities[i].Id = counter;
                counter++;
            }

            EntitiesMaximumId = Convert.ToInt32(Entities[Entities.Count - 1].Id);
            // The table is rebuilt from scratch because every shifted Id changed slot; a plain
            // resize would leave entries under their old Ids.
            EntitiesByIds = new T[EntitiesMaximumId + 1];
            for (var i = 0; i <= Entities.Count - 1; i++)
            {
                EntitiesByIds[Entities[i].Id] = Entities[i];
            }

            OnEntitiesRenumbered();
        }

        protected void OnEntitiesRenumbered()
        {
            EntitiesRenumbered?.Invoke();
        }

        /// <summary>
        ///     Renumbers entities starting with 1.
        ///     Note: Old IDs will be used for ordering
        /// </summary>
        private void RenumberIds(int startIndex)
        {
            if (startIndex == -1)
                throw new ArgumentOutOfRangeException(nameof(startIndex), "value cannot be less than zero");

            if (startIndex >= Entities.Count) return;
            if (Entities.Count == 0)
                return;

            // Entries are numbered consecutively in their current list order, from
            // NextIdToRenumber, which a subclass can override; with the default of 1, Ids 2, 5, 9
            // become 1, 2, 3.
            var counter = NextIdToRenumber();
            for (var i = startIndex; i < Entities.Count; i++)
            {
                Entities[i].Id = counter;
                counter++;
            }

            EntitiesMaximumId = Convert.ToInt32(Entities[Entities.Count - 1].Id);
            EntitiesByIds = new T[EntitiesMaximumId + 1];
            for (var i = 0; i <= Entities.Count - 1; i++)
            {
                EntitiesByIds[Entities[i].Id] = Entities[i];
            }

            EntitiesRenumbered?.Invoke();
        }

        /// <summary>
        ///     Inserts a range of entities at the specified index
        /// </summary>
        public virtual void InsertRange(int index, IEnumerable<T> entities)
        {
            if (index == -1) throw new IndexOutOfRangeException("index cannot be negative");

            if (index >= Entities.Count)
            {
                AddRange(entities.ToList());
            }
            else
            {
                var arrayFromEntities = entities as T[] ?? entities.ToArray();
                var nextInsertedId = Entities[index].Id;
                // Existing entries from index onward are renumbered first, so the table holds only
                // existing entries, sized to the new maximum.
                RenumberRange(index, arrayFromEntities.Length);
                Entities.InsertRange(index, arrayFromEntities);
                foreach (var item in arrayFromEntities)
                {
                    // The inserted items take consecutive Ids from the gap left by the renumber,
                    // starting at the old Id of the entry at index, and are written into the table.
                    item.Id = nextInsertedId++;
                    EntitiesByIds[item.Id] = item;
                    AddEventHandlers(item);
                }
            }
        }

        /// <summary>
        ///     The actual addition of new entity to a list
        /// </summary>
        /// <param name="entity"></param>
        protected void AddEntity(T entity)
        {
            Entities.Add(entity);
            EntitiesByIds[entity.Id] = entity;
        }

        /// <summary>
        ///     Clears collection and resets all private variables.
        /// </summary>
        public virtual void Clear()
        {
            // Handlers are detached before Dispose so that any removal notice raised while
            // disposing does not call back into this collection as it is being cleared.
            foreach (var entity in Entities)
            {
                var entityCopy = entity;
                RemoveEventHandlers(ref entityCopy);
                entity.Dispose();
            }

            Entities?.Clear();
            EntitiesByIds = new T[0];

            UpdateMaximumId();
        }

        /// <summary>
        ///     Clears collection but does not dispose entities and re-sets one service variable.
        /// </summary>
        public virtual void ClearEntities()
        {
            // Handlers stay attached here, so entities that raise EntityRemoved later still reach
            // this collection's handler; it returns early because their index is -1.
            Entities?.Clear();
            EntitiesByIds = new T[0];

            UpdateMaximumId();
        }

        /// <summary>
        ///     Checks if entity is present in collection
        /// </summary>
        /// <returns>true if entity is in the collection</returns>
        public bool Contains(T entity)
        {
            // Matches by Id only, so a different instance with the same Id counts as contained.
            return IndexOf(entity) >= 0;
        }

        public bool Contains(int entityId)
        {
            return IndexOf(entityId) >= 0;
        }

        /// <summary>
        ///     Copies entities to the array.
        /// </summary>
        /// <param name="array">Input array</param>
        /// <param name="arrayIndex">Input index</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            if (array == null) throw new ArgumentNullException(nameof(array));

            Entities.CopyTo(array, arrayIndex);
        }

        /// <summary>
        ///     Removes descendant by it id
        /// </summary>
        /// <param name="entityId">Id of entity to remove</param>
        /// <returns></returns>
        public virtual bool RemoveCurrentEntity(int entityId)
        {
            CheckId(entityId);

            var index = IndexOf(entityId);
            // The bound check keeps the table access below from going out of range for an Id that
            // is larger than the table.
            if (index == -1 || entityId >= EntitiesByIds.Length) return false;

            Entities.RemoveAt(index);
            // The handler is detached through the table slot by reference, before the slot is
            // cleared.
            RemoveEventHandlers(ref EntitiesByIds[entityId]);
            EntitiesByIds[entityId] = default(T);

            UpdateMaximumId();

            return true;
        }

        /// <summary>
        ///     Removes entities from the entities list. Then checks all ids are continuous and
        ///     re-sorts the arrays if necessary
        /// </summary>
        /// <param name="entity">The entity which is to be removed</param>
        public virtual bool Remove(T entity)
        {
            if (entity == null) throw new ArgumentNullException(nameof(entity), "entity cannot be null");

            CheckId(entity);

            var index = IndexOf(entity);
            if (index == -1 || entity.Id >= EntitiesByIds.Length)
                throw new ArgumentOutOfRangeException(nameof(entity), "entity does not exist in the list");

            // Removal is done by the entity's own OnEntityRemoved, which is expected to raise
            // EntityRemoved and so reach this collection's EntityRemoved handler; without that
            // subscription nothing is removed, yet true is still returned.
            GetById(entity.Id).OnEntityRemoved();

            return true;
        }

        /// <summary>
        ///     Removes an entity from the entities list
        /// </summary>
        /// <param name="id">The entity to be removed</param>
        public virtual bool Remove(int id)
        {
            CheckId(id);

            // A missing id gives null from GetById, and Remove then throws ArgumentNullException.
            Remove(GetById(id));
            return true;
        }

        /// <summary>
        ///     Gets a number of elements in the collection
        /// </summary>
        /// <returns>Number of elements</returns>
        public virtual int Count
        {
            get
            {
                if (Entities == null) return 0;
                return Entities.Count;
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether entities are read-only
        /// </summary>
        /// <returns>true if this member is implemented. Otherwise, false.</returns>
        public bool IsReadOnly { get; set; }

        /// <summary>
        ///     Gets an entity by its ID
        /// </summary>
        /// <param name="id">The ID</param>
        /// <returns>An entity</returns>
        public virtual T GetById(int id)
        {
            // Id 0, negative Ids and Ids beyond the table give default instead of throwing.
            if (id <= 0 || id >= EntitiesByIds.Length) return default(T);

            return EntitiesByIds[id];
        }

        /// <summary>
        ///     Searches for an available ID to be assigned for new entities if it is created
        /// </summary>
        /// <returns>An integer with an id applicable for new element.</returns>
        public virtual int GetAvailableId()
        {
            // Reuses the lowest free gap first; for example, with Ids 1, 2 and 4 it returns 3.
            // With no gap it returns one past the maximum.
            for (var i = 1; i < EntitiesByIds.Length; i++)
            {
                if (EntitiesByIds[i] == null) return i;
            }

            return MaximumId + 1;
        }

        /// <summary>
        ///     Gets the maximum ID number in the collection
        /// </summary>
        public int MaximumId => EntitiesMaximumId;

        public int FollowingId => MaximumId + 1;

        /// <summary>
        ///     To be overridden - if there is no operator
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        protected virtual bool IsInsertRequired(T entity)
        {
            // Ids that fit the current table are treated as inserts into the range already held.
            return entity.Id < EntitiesByIds.Length;
        }

        public virtual void AddRange(IList<T> entities)
        {
            if (entities == null) throw new ArgumentNullException(nameof(entities), "entities parameter is null");
            if (entities.Count == 0) return;

            var entityIds = entities.Select(entity => entity.Id).ToList();
            var nonDuplicate = entityIds.Distinct();
            // Duplicate Ids within the input are rejected before anything is added, so this check
            // leaves the collection unchanged.
            if (entityIds.Count != nonDuplicate.Count())
                throw new ArgumentException("Sequence contains entities with the same ids", nameof(entities));

            var min = entities.Select(entity => entity.Id).Min();
            var max = entities.Select(entity => entity.Id).Max();
            // Fast path when every new Id is above the current range. It resizes once and appends
            // the items sorted by Id.
            if (min >= EntitiesByIds.Length && max >= EntitiesByIds.Length)
            {
                entities = entities.OrderBy(entity => entity.Id).ToList();
                EntitiesMaximumId = max;
                Array.Resize(ref EntitiesByIds, EntitiesMaximumId + 1);
                for (var i = 0; i < entities.Count; i++)
                {
                    // Null and non-positive Ids are only found inside the loop, so items earlier
                    // in the list stay added when a later item throws.
                    if (entities[i] == null) throw new ArgumentNullException("entity");

                    CheckId(entities[i]);
                    Entities.Add(entities[i]);
                    EntitiesByIds[entities[i].Id] = entities[i];
                    AddEventHandlers(entities[i]);
                }

                return;
            }

            for (var i = 0; i < entities.Count; i++)
            {
                var entity = entities[i];
                if (entity == null) throw new ArgumentNullException("entity");
                CheckId(entity);

                if (IsInsertRequired(entity))
                {
                    if (EntitiesByIds[entity.Id] != null)
                        throw new ArgumentException("entity already exist. Cannot be replaced in current context",
                                                    nameof(entity));
                    InsertAt(GetIndexToInsert(entity), entity);
                }
                else
                {
                    EntitiesMaximumId = entity.Id;
                    Array.Resize(ref EntitiesByIds, EntitiesMaximumId + 1);
                    AddEntity(entity);
                    AddEventHandlers(entity);
                }
            }
        }

        /// <summary>
        ///     Remove a range of entities from a list
        /// </summary>
        /// <param name="entities">A set of entities to remove</param>
        public virtual void RemoveRange(IList<T> entities)
        {
            if (entities == null) return;
            if (entities.Count == 0) return;

            var entityIds = entities.Select(entity => entity.Id).ToArray();

            RemoveRange(entityIds);
        }

        protected virtual void UpdateMaximumId()
        {
            // Takes the maximum from the last list entry, which relies on the list being in
            // ascending Id order; the table is then resized, and shrinks after the top entries are
            // removed.
            var maximumId = Entities.Count > 0 ? Entities.Last().Id : 0;

            if (EntitiesMaximumId == maximumId) return;

            EntitiesMaximumId = maximumId;
            Array.Resize(ref EntitiesByIds, EntitiesMaximumId + 1);
        }

        protected List<int> GetIndexesFromIds(IEnumerable<int> ids)
        {
            // Holds -1 for every Id that is not present. An Id above EntitiesMaximumId throws
            // IndexOutOfRangeException.
            var indexArray = Enumerable.Repeat(-1, EntitiesMaximumId + 1).ToArray();
            for (var index = 0; index < Entities.Count; index++)
            {
                indexArray[Entities[index].Id] = index;
            }

            return ids.Select(id => indexArray[id]).ToList();
        }

        public virtual void RemoveRange(IList<int> entityIds)
        {
            if (entityIds == null) return;
            if (entityIds.Count == 0) return;
            if (entityIds.Count == 0) return;

            foreach (var entityId in entityIds)
            {
                CheckId(entityId);
                var index = IndexOf(entityId);
                // Each Id is checked as the loop reaches it, so when one is missing, the Ids
                // before it are already removed and disposed.
                if (index == -1 || entityId >= EntitiesByIds.Length)
                    throw new ArgumentOutOfRangeException("entity", "entity does not exist in the list");

                var entity = Entities[index];
                // The handler is detached first, so the Dispose below cannot trigger a second
                // removal through EntityRemoved.
                RemoveEventHandlers(ref entity);

                entity = Entities[index];
                entity.Dispose();

                Entities.RemoveAt(index);
                EntitiesByIds[entityId] = default(T);
            }

            UpdateMaximumId();
        }

        /// <summary>
        ///     Searches for any element whose baundaries match the ones passed in as a parameter.
        /// </summary>
        /// <param name="entity">An element to check</param>
        public int IndexOf(T entity)
        {
            if (entity == null) return -1;

            return Entities.FindIndex(ent => ent.Id == entity.Id);
        }

        public int IndexOf(int id)
        {
            return Entities.FindIndex(entity => entity.Id == id);
        }

        /// <summary>
        ///     Returns array of ids of entities
        /// </summary>
        public int[] GetIds()
        {
            if (Entities == null) return new int[0];

            return Entities.Select(entity => entity.Id).ToArray();
        }

        /// <summary>
        ///     Removes entity at index
        /// </summary>
        /// <param name="index">Index in Entities collection</param>
        public virtual bool RemoveAt(int index)
        {
            if (index >= Entities.Count)
                throw new IndexOutOfRangeException("entity is already removed");

            var entityId = Entities[index].Id;
            if (EntitiesByIds[entityId] == null)
                throw new ArgumentException("Element at specified index is alredy removed");
            // This goes through the entity's own removal notice, the same path as Remove(T).
            EntitiesByIds[entityId].OnEntityRemoved();

            UpdateMaximumId();

            return true;
        }

        /// <summary>
        ///     Returns enumerator of collection
        /// </summary>
        public virtual IEnumerator<T> GetEnumerator()
        {
            return Entities.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        ///     Gets entities by ids
        /// </summary>
        public List<T> GetEntities(IEnumerable<int> ids)
        {
            return ids.Select(GetById).Where(item => item != null).ToList();
        }

        /// <summary>
        ///     Gets entities by ids
        /// </summary>
        public IEnumerable<T> GetEntitiesEnumerable(IEnumerable<int> ids)
        {
            return ids.Select(GetById).Where(item => item != null);
        }

        /// <summary>
        ///     Returns ids that exist in collection from set of ids
        /// </summary>
        public List<int> GetCommonIds(IList<int> ids)
        {
            return ids.Where(id => GetById(id) != null).ToList();
        }

        /// <summary>
        ///     Returns last added entity, or null if there are no entities
        /// </summary>
        public T Last => Entities.Count > 0 ? Entities[Entities.Count - 1] : default(T);

        /// <summary>
        ///     Renumbers entities starting with 1.
        /// </summary>
        public void RenumberIds()
        {
            RenumberIds(0);
        }

        /// <summary>
        ///     Occurs after entities are renumbered
        /// </summary>
        public event EntitiesRenumberedEventHandler EntitiesRenumbered;


        /// <summary>
        ///     Moves an entity up in a collection
        /// </summary>
        /// <param name="currentId">Id of an entity to move</param>
        public virtual void MoveEntityUp(int currentId)
        {
            var entityIndexInList = IndexOf(currentId);
            // Index 0 (already first) and -1 (not found) both leave the collection unchanged.
            if (entityIndexInList <= 0) return;

            var currentEntity = Entities[entityIndexInList];
            var previousEntity = Entities[entityIndexInList - 1];

            //change order in the list
            Entities.RemoveAt(entityIndexInList);
            Entities.Insert(entityIndexInList - 1, currentEntity);

            //change order in entities' properties
            currentEntity.Id = previousEntity.Id;
            // The two entries swap Ids so the list stays in ascending Id order. The table slots
            // are updated to match.
            previousEntity.Id = currentId;
            EntitiesByIds[currentEntity.Id] = currentEntity;
            EntitiesByIds[previousEntity.Id] = previousEntity;
        }

        /// <summary>
        ///     Move an entity down in a collection
        /// </summary>
        /// <param name="currentId">Id of an entity to move</param>
        public virtual void MoveEntityDown(int currentId)
        {
            var entityIndexInList = IndexOf(currentId);
            if (entityIndexInList == -1 || entityIndexInList == Entities.Count - 1) return;

            var currentEntity = Entities[entityIndexInList];
            var nextEntity = Entities[entityIndexInList + 1];

            //change order in the list
            Entities.RemoveAt(entityIndexInList);
            Entities.Insert(entityIndexInList + 1, currentEntity);

            //change order in entities' properties
            currentEntity.Id = nextEntity.Id;
            // This is the mirror of MoveEntityUp: the two entries swap Ids, and the table slots
            // are updated to match.
            nextEntity.Id = currentId;
            EntitiesByIds[currentEntity.Id] = currentEntity;
            EntitiesByIds[nextEntity.Id] = nextEntity;
        }

        /// <summary>
        ///     Changes the order of entities in a collection. indexes in collection are not being changed,
        ///     but entities are organized in this collection according to a new indexes.
        /// </summary>
        /// <param name="newIdsOrder">A new order of entities in collection</param>
        public virtual void ChangeOrder(List<int> newIdsOrder)
        {
            // Takes the current Ids in ascending order from the table. After the list is
            // reordered, these Ids are given back by position, so the set of Ids stays the same
            // while their owners change.
            var idsOrder = EntitiesByIds.Where(x => x != null).Select(x => x.Id).ToList();

            for (var i = 0; i < newIdsOrder.Count; i++)
            {
                var entityId = newIdsOrder[i];

                // check if entity still exists
                var oldIndex = IndexOf(entityId);
                if (oldIndex < 0)
                    continue;

                var entity = Entities[oldIndex];
                Entities.RemoveAt(oldIndex);
                // Each listed Id is pulled to position i in turn, and Ids not found are skipped,
                // so entries not listed end up after the listed ones.
                Entities.Insert(i, entity);
            }

            // New ids
            for (var i = 0; i < idsOrder.Count; i++)
            {
                var entity = Entities[i];
                entity.Id = idsOrder[i];
                EntitiesByIds[entity.Id] = entity;
            }
        }

        /// <summary>
        ///     Deep clones the collection
        /// </summary>
        /// <returns>An exact copy of this collection</returns>
        public List<T> Clone()
        {
            // Each copy comes from the entity's own Clone; the result is a plain List, not a
            // CollectionId, and has no handlers attached.
            return Entities.Select(entity => (T) entity.Clone()).ToList();
        }

        #region IDisposable Support

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Clear detaches the handlers and disposes the entities; after that the fields
                    // are set to null, and most members then fail with NullReferenceException.
                    Clear();

                    Entities = null;
                    EntitiesByIds = null;
                }
            }

            _disposedValue = true;
        }


        public virtual void Dispose()
        {
            Dispose(true);
        }

        #endregion

        public virtual void ClearEvents()
        {
            EntitiesRenumbered = null;
        }

        protected virtual void AddEventHandlers(T value)
        {
            value.EntityRemoved += EntityRemoved;
        }

        protected virtual void EntityRemoved(IEntityId sender)
        {
            if (sender == null) throw new ArgumentNullException(nameof(sender), "entity cannot be null");

            CheckId((T) sender);

            var index = IndexOf((T) sender);
            // Notices from entities that are not in the list, for example after ClearEntities, are
            // ignored.
            if (index == -1 || sender.Id >= EntitiesByIds.Length) return;

            Entities.RemoveAt(index);
            EntitiesByIds[sender.Id] = default(T);
            var entity = (T) sender;
            // The handler is detached after the entity is removed, so a repeated notice from the
            // same entity is not handled again.
            RemoveEventHandlers(ref entity);


            UpdateMaximumId();
        }

        protected virtual void RemoveEventHandlers(ref T obj)
        {
            obj.EntityRemoved -= EntityRemoved;
        }

        public virtual string PrintFullInfo()
        {
            return "";
        }

        public virtual string PrintShortInfo()
        {
            return "";
        }

        protected virtual int NextIdToRenumber()
        {
            return 1;
        }
    }
}
