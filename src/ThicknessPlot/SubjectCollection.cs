/*
 * Keeps subjects of type T in two structures that the add, remove and replace methods update
 * together. The Subjects list holds display order, and indexes, enumeration and Count refer to it.
 * The SubjectIDs array stores each subject at the slot equal to its ID so lookup by ID is direct.
 * MaximumSubjectId tracks the highest ID; the array grows with Array.Resize when a larger ID
 * arrives, and RemoveEmptySubjects trims it after removals. Each change calls AddMessageHandlers
 * or RemoveMessageHandlers and then an OnSubject... hook, which is empty here so a derived class
 * can attach per-item events and raise notifications.
 */
using System;
using System.Linq;

namespace ThicknessPlot
{
    /// <summary>
    /// ID 0 is treated as empty: SubjectById never returns slot 0, and Remove(int) and RemoveRange
    /// purge subjects whose ID is 0.
    /// </summary>
    public class SubjectCollection<T> : TitledSubject, System.Collections.Generic.IEnumerable<T>,
        System.Collections.Specialized.INotifyCollectionChanged where T : ISubject
    {
        /// <summary>
        /// Lookup table indexed by subject ID, normally of length MaximumSubjectId + 1, with
        /// default(T) in slots that have no subject; for IDs 1, 2 and 5 the length is 6 and slots 3
        /// and 4 are empty.
        /// </summary>
        protected T[] SubjectIDs;

        /// <summary>
        /// Highest ID that currently has a slot; SubjectById treats any larger ID as absent. Clear
        /// and Dispose reset it to 0, and so does RemoveEmptySubjects when no slot is filled.
        /// </summary>
        protected int MaximumSubjectId;

        private bool _disposedValue;

        /// <summary>
        /// Used by the parameterless constructor. When CreateArrayId is false SubjectIDs stays
        /// null, and the first Array.Resize call creates it.
        /// </summary>
        private void InitializeEmptySubjects()

        {
            if (CreateArrayId)
            {
                SubjectIDs = new T[0];
            }
        }
        /// <summary>
        ///     Indicates if a subject should be created when call array Id.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if item created; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool CreateArrayId => true;

        public int MaximumId => MaximumSubjectId;

        //construction
        public SubjectCollection() : base(0) => InitializeEmptySubjects();


        /// <summary>
        /// Pre-sizes the lookup so IDs up to maxId fit without resizing; maxId 10 gives 11 slots.
        /// MaximumSubjectId stays 0, so SubjectById returns default for every ID until subjects are
        /// added or DefineMaxId is called.
        /// </summary>
        private void InitizlizeEmptySubjects(int maxId)
        {
            if (CreateArrayId)
            {
                SubjectIDs = new T[maxId + 1];
            }
        }

        public SubjectCollection(int maxId) : base(0) => InitizlizeEmptySubjects(maxId);

        /// <summary>
        /// Takes only what the TitledSubject base copies from source (ID, title and description);
        /// no subjects are copied, and SubjectIDs stays null until the first Array.Resize.
        /// </summary>
        public SubjectCollection(SubjectCollection<T> source) : base(source)
        {
        }
        //methods
        public virtual bool Remove(int id)
        {

            if (id > MaximumSubjectId) return false;
            var removedAny = false;
            int i = 0;
            var emptySubjects = new System.Collections.Generic.List<int>();
            // The loop stops at the first match, so i keeps that match's index for the
            // OnSubjectDeleted call below.
            for (i = 0; i  <= Subjects.Count - 1; i++)
            { T element = Subjects[i];
                if (element.ID == id) { T handlerSubject = Subjects[i]; RemoveMessageHandlers(ref handlerSubject); element.Dispose(); Subjects.RemoveAt(i); removedAny = true; break;}
                if (element.ID == 0) { emptySubjects.Add(i);}
            }
            // The scan already gives ascending indexes, all below the removed match. Walking them
            // backwards removes from the end first, so the stored indexes still left to process
            // keep pointing at the right items.
            emptySubjects.Sort();
            for(int a = emptySubjects.Count - 1; a>=0;a--)
            {
                T emptySubject = Subjects[emptySubjects[a]];
                RemoveMessageHandlers(ref emptySubject);
                int attMaxId = Subjects[emptySubjects[a]].ID; Subjects[emptySubjects[a]].Dispose();
                Subjects.RemoveAt(emptySubjects[a]);
                SubjectIDs[attMaxId] = default(T);
                OnSubjectDeleted(attMaxId, emptySubjects[a]);
            }
            if (!removedAny) return false;
            // Clears the slot, then trims trailing empty slots so the maximum drops when the
            // highest ID was removed. Removing 5 from IDs 1, 2 and 5 shrinks the array to length 3
            // and sets the maximum to 2.
            SubjectIDs[id] = default(T); RemoveEmptySubjects(); OnSubjectDeleted(id, i);
                return true;
        }

        /// <summary>
        /// Matches by the subject's ID, not by reference, so the first list entry carrying that ID
        /// is the one removed. Disposal is optional here, unlike Remove(int), and ID-0 entries are
        /// left alone.
        /// </summary>
        public virtual bool Remove(T subject, bool disposeSubject = false)
        {
            if (subject.ID > MaximumSubjectId) return false;
            var id = subject.ID;
            var removedAny = false;
            int indexes = 0, i=0;
            while (i < Subjects.Count)
            {
                if (Subjects[i].ID == id)
                {
                    T handlerSubject = Subjects[i];
                    RemoveMessageHandlers(ref handlerSubject);
                    if (disposeSubject) Subjects[i].Dispose();
                    Subjects.RemoveAt(i); indexes = i;
                    removedAny = true; break;
                }
                i++;
            }
            if (!removedAny) return false;
            SubjectIDs[id] = default(T); RemoveEmptySubjects(); OnSubjectDeleted(id, indexes);
                return true;
        }

        /// <summary>
        /// Removes by list position and uses the removed item's ID to clear its lookup slot before
        /// trimming. Only the upper bound is checked, so callers pass an index from 0 to Count - 1.
        /// </summary>
        public virtual bool RemoveAt(int index, bool disposeSubject = false)
        {
            if (index >= Subjects.Count) return false;
            int id = Subjects[index].ID;
            T handlerSubject = Subjects[index];
            RemoveMessageHandlers(ref handlerSubject);
            if (disposeSubject) Subjects[index].Dispose();
            Subjects[index]=default(T);
             Subjects.RemoveAt(index);
            SubjectIDs[id] = default(T); RemoveEmptySubjects(); OnSubjectDeleted(id, index);
                return true;
        }

        /// <summary>
        /// Runs the same scan as Remove(int) once for each requested ID, including the purge of
        /// ID-0 entries seen before each match. IDs above MaximumSubjectId are skipped. One
        /// OnRangeDeleted notification covers the whole batch, and the method returns true even
        /// when nothing matched.
        /// </summary>
        public virtual bool RemoveRange(System.Collections.Generic.List<int> ids)
        {
            var indexes = new System.Collections.Generic.List<int>();
            for (int c = 0; c < ids.Count; c++)
            { if (ids[c] > MaximumSubjectId) { continue; }
                var emptySubjects = new System.Collections.Generic.List<int>();
                int i = 0;
                for (i = 0; i < Subjects.Count; i++)
                {
                    T element = Subjects[i];
                    if (element.ID == ids[c])
                    {
                        T handlerSubject = Subjects[i];
                        RemoveMessageHandlers(ref handlerSubject); element.Dispose(); Subjects.RemoveAt(i);
                        indexes.Add(i);
                        break;
                    }
                    if (element.ID == 0) emptySubjects.Add(i);
                }
                emptySubjects.Sort();
                for (int a = emptySubjects.Count - 1; a >= 0; a--)
                {
                    T emptySubject = Subjects[emptySubjects[a]];
                    RemoveMessageHandlers(ref emptySubject);
                    int attMaxId = Subjects[emptySubjects[a]].ID; Subjects[emptySubjects[a]].Dispose();
                    Subjects.RemoveAt(emptySubjects[a]);
                    SubjectIDs[attMaxId] = default(T);
                    indexes.Add(emptySubjects[a]);
                }
                SubjectIDs[ids[c]] = default(T); RemoveEmptySubjects(); indexes.Add(c);
            }
            OnRangeDeleted(ids, indexes);
            return true;
        }        
        /// <summary>
        /// Same steps as RemoveAt except the default(T) write. It still calls RemoveEmptySubjects,
        /// which may shrink the lookup array.
        /// </summary>
        public virtual bool RemoveAtNotResize(int index, bool disposeSubject = false)
        {
            if (index >= Subjects.Count) return false;
            int id = Subjects[index].ID;
            T handlerSubject = Subjects[index];
            RemoveMessageHandlers(ref handlerSubject);
            if (disposeSubject) Subjects[index].Dispose();
            Subjects.RemoveAt(index);
            SubjectIDs[id] = default(T); RemoveEmptySubjects(); OnSubjectDeleted(id, index);
            return true;
        }

        /// <summary>
        /// Walks back from the last slot to the last filled one, cuts the array off there, and
        /// reads the new maximum from that subject's own ID. With no filled slot, i ends at -1, the
        /// array is resized to length 0 and the maximum becomes 0.
        /// </summary>
        protected virtual void RemoveEmptySubjects()

        {
            // Returns unchanged when the array was never created or Dispose set it to null.
            if (SubjectIDs == null) return;
            int i = SubjectIDs.Length - 1;
            while (i > -1 && SubjectIDs[i] == null) i--;
            if (i != SubjectIDs.Length - 1)
            {
                Array.Resize(ref SubjectIDs, i + 1);
            }
            MaximumSubjectId = i > -1 ? SubjectIDs[i].ID : 0;
        }

        /// <summary>
        /// Moves the subject one place earlier in list order only. IDs and SubjectIDs are untouched
        /// and no notification is raised. Nothing happens when the ID is not found (-1) or the
        /// subject is already first.
        /// </summary>
        public void MoveSubjectUp(int currentId)

        {
            if (ID> SubjectIDs.Length) return;
            int currentIndex = GetSubjectIndex(currentId);
            if (currentIndex <= 0) return;
            // The predecessor is taken out and reinserted at currentIndex, which is just after the
            // moved subject once the removal is done. For [A, B, C] with B at 1, A is removed and
            // inserted at 1, giving [B, A, C].
            T temp = Subjects[currentIndex - 1];
            Subjects.RemoveAt(currentIndex - 1);
            Subjects.Insert(currentIndex, temp);

        }

        /// <summary>
        /// Moves the subject one place later in list order. Nothing happens when the ID is missing
        /// or the subject is already last.
        /// </summary>
        public void MoveSubjectDown(int currentId)
        {
            if (ID> SubjectIDs.Length) return;
            int currentIndex = GetSubjectIndex(currentId);
            if (currentIndex == -1 || currentIndex == Subjects.Count - 1) return;
            // For [A, B, C] with B at 1, B is removed, giving [A, C], and is inserted at 2, giving
            // [A, C, B].
            T temp = Subjects[currentIndex];
            Subjects.RemoveAt(currentIndex);
            Subjects.Insert(currentIndex + 1, temp);
        }


        /// <summary>
        /// Puts a new subject at the same list position and disposes the old one. The old ID's slot
        /// is cleared, and the new subject is stored under its own ID, growing the array if that ID
        /// is above the maximum. RemoveEmptySubjects then trims any trailing gap the old ID left.
        /// OnSubjectUpdated reports the old ID.
        /// </summary>
        public virtual bool ReplaceAt(int index, T subject)

        {
            // A single | evaluates both bounds checks; the result is the same as with ||.
            if (index < 0 | index >= Subjects.Count) return false;
            int id = Subjects[index].ID;
            // Handlers are detached from the item in the old ID's slot. That is the same object as
            // Subjects[index] as long as the list and the array agree.
            RemoveMessageHandlers(ref SubjectIDs[id]);
            SubjectIDs[id]=default(T);
            Subjects[index].Dispose();
            Subjects[index] = subject;
            if (id != subject.ID)
            {
                if (subject.ID > MaximumSubjectId)
                {
                    MaximumSubjectId = subject.ID;
                    Array.Resize(ref SubjectIDs, MaximumSubjectId + 1);
                }
            }
            SubjectIDs[subject.ID] = subject;
            AddMessageHandlers(SubjectIDs[subject.ID]);
            RemoveEmptySubjects();
            OnSubjectUpdated(id, index); return true;
        }

        /// <summary>
        /// Keeps the existing object at index, copies the incoming subject's state into it with
        /// Copy, then disposes the incoming subject, so callers must not use subject afterwards.
        /// OnSubjectUpdated reports the ID the item had before the copy.
        /// </summary>
        public virtual bool ReplaceAtCopy(int index, T subject)
        {
            if (index < 0 | index >= Subjects.Count) return false;
            var id = Subjects[index].ID;
            RemoveMessageHandlers(ref SubjectIDs[id]);
            SubjectIDs[id] = default(T);
            Subjects[index].Copy(subject);
            if (id != subject.ID)
            {
                if (subject.ID > MaximumSubjectId)
                {
                    MaximumSubjectId = subject.ID;
                    System.Array.Resize(ref SubjectIDs, MaximumSubjectId + 1);
                }
            }
            // The item is stored under the slot for the ID it holds after the copy.
            SubjectIDs[Subjects[index].ID] = Subjects[index];
            AddMessageHandlers(SubjectIDs[Subjects[index].ID]);
            subject.Dispose();
            RemoveEmptySubjects();
            OnSubjectUpdated(id, index); 
            return true;
        }

        /// <summary>
        /// A null subject yields -1, the same as an ID that is not found.
        /// </summary>
        public int GetSubjectIndex(T subject) => subject != null ? GetSubjectIndex(subject.ID) : -1;

        /// <summary>
        /// Linear scan in list order that returns the first match, so when IDs are duplicated the
        /// later entries are never found.
        /// </summary>
        public virtual int GetSubjectIndex(int id)
        {
            for (int i = 0; i < Subjects.Count; i++)
            {
                if (Subjects[i].ID == id) return i;
            }
            return -1;
        }

        /// <summary>
        /// Reorders only the list, by ascending ID through SubjectComparator. SubjectIDs needs no
        /// change because its slots are keyed by ID.
        /// </summary>
        public void Sort() => Subjects.Sort(new SubjectComparator<T>());

        public bool Contains(T subject) => Contains(subject.ID);

        /// <summary>
        /// Scans the list instead of the lookup array, so it also finds IDs above MaximumSubjectId
        /// or IDs without a slot.
        /// </summary>
        public bool Contains(int id) => Subjects.Any(t => t.ID == id);

        /// <summary>
        /// Both branches detach handlers from every subject; disposeSubjects only decides whether
        /// they are also disposed. No OnSubjectDeleted or CollectionChanged notification is raised.
        /// Afterwards the lookup array is empty and the maximum is 0, even when CreateArrayId is
        /// false.
        /// </summary>
        public void Clear(bool disposeSubjects = true) 
        {
            if (disposeSubjects)
            {
                foreach (T item in Subjects)
                {
                    var itemCopy = item;
                    RemoveMessageHandlers(ref itemCopy);
                    item.Dispose();
                }
                Subjects.Clear();
            }
            else
            {
                foreach (T item in Subjects)
                {
                    var itemCopy = item;
                    RemoveMessageHandlers(ref itemCopy);
                }
                Subjects.Clear();
            }

            SubjectIDs = new T[0];
            MaximumSubjectId = 0;
        }

        /// <summary>
        /// Raised through OnCollectionChanged, which derived classes call with the notification to
        /// send.
        /// </summary>
        public event System.Collections.Specialized.NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// If an item with the same ID already exists, it is replaced in the list and in the lookup
        /// slot, the handlers move to the new one, and the old item is not disposed.
        /// </summary>
        public virtual T Add(T value)
        {
            // A linear ID lookup decides between replacing in place and appending.
            int index = GetSubjectIndex(value.ID);

            if (index > -1)
            {
                T replaced = Subjects[index];
                RemoveMessageHandlers(ref replaced);
                Subjects[index] = value;
                // No resize is needed here: an existing entry with this ID already has a slot, as
                // long as the list and the array agree.
                SubjectIDs[value.ID] = value;
                AddMessageHandlers(value);
                OnSubjectUpdated(Convert.ToInt32(value.ID), index);
                return value;
            }

            Subjects.Add(value);
            // The array only grows. Adding ID 7 when the maximum is 4 resizes it from 5 to 8 slots
            // and leaves slots 5 and 6 empty.
            if (value.ID > MaximumSubjectId)
            {
                MaximumSubjectId = Convert.ToInt32(value.ID);
                Array.Resize(ref SubjectIDs, MaximumSubjectId + 1);
            }

            SubjectIDs[value.ID] = value;
            AddMessageHandlers(value);
            OnSubjectAdded(value);
            return value;
        }

        /// <summary>
        /// Inserts before an existing position. An index equal to Count is rejected, so this cannot
        /// append. Unlike Add it does not look for an existing ID, so with a duplicate the new
        /// subject takes the slot while the old one stays in the list.
        /// </summary>
        public virtual bool InsertAt(int index, T value)
        {
            if (index >= Subjects.Count)
            {
                return false;
            }
            Subjects.Insert(index, value);
            if (value.ID > MaximumSubjectId)
            {
                MaximumSubjectId = Convert.ToInt32(value.ID);
                Array.Resize(ref SubjectIDs, MaximumSubjectId + 1);
            }

            SubjectIDs[value.ID] = value;
            AddMessageHandlers(value);
            OnSubjectAdded(value);
            return true;
        }

        /// <summary>
        /// Raises the maximum ahead of adding subjects and grows the array when CreateArrayId is
        /// true. A value at or below the current maximum is ignored, so the array never shrinks
        /// here.
        /// </summary>
        public void DefineMaxId(int maxId)
        {
            if (maxId > MaximumSubjectId)
            {
                MaximumSubjectId = maxId;
                if (CreateArrayId) Array.Resize(ref SubjectIDs, maxId + 1);
            }
        }

        /// <summary>
        /// Appends without Add's check for an existing ID, so a duplicate ID gets a second list
        /// entry and the slot points to the newer one. It still grows the array when the ID exceeds
        /// the maximum.
        /// </summary>
        public virtual void AddAndNotResize(T value)

        {
            Subjects.Add(value);
            if (value.ID > MaximumSubjectId)
            {
                MaximumSubjectId = Convert.ToInt32(value.ID);
                Array.Resize(ref SubjectIDs, MaximumSubjectId + 1);
            }

            SubjectIDs[value.ID] = value;
            AddMessageHandlers(value);
            OnSubjectAdded(value);
        }

        public virtual void AddCollectionAndNotResize(System.Collections.Generic.List<T> values)
        {
            // The forwarding handler is detached while adding a batch, so per-item notifications
            // are not forwarded. It is attached again after the loop only if it was attached before.
            var forwardingAttached = CollectionChanged != null && CollectionChanged.GetInvocationList().Contains(new System.Collections.Specialized.NotifyCollectionChangedEventHandler(OnCollectionChanged));
            CollectionChanged -= OnCollectionChanged;
            foreach (T value in values)
            {
                Subjects.Add(value);
                if (value.ID > MaximumSubjectId)
                {
                    MaximumSubjectId = value.ID;
                    Array.Resize(ref SubjectIDs, MaximumSubjectId + 1);
                }

                SubjectIDs[value.ID] = value;
                AddMessageHandlers(value);
                // This per-item hook sends no CollectionChanged notification, which leaves one
                // notification for the whole batch to an override.
                OnSubjectAddedNoCollectionChanged(value);
            }
            if (forwardingAttached) CollectionChanged += OnCollectionChanged;

        }

        /// <summary>
        /// Rebuilds the maximum from the list and then trims the array. RemoveEmptySubjects finally
        /// sets the maximum from the last filled slot, so the scan here decides the result only
        /// when that call returns early because SubjectIDs is null.
        /// </summary>
        public void RecalculateMaxId()
        {
            MaximumSubjectId = 0;
            // Where reads MaximumSubjectId each time it tests an item, so the loop keeps a running
            // maximum: IDs 3, 1, 6 set it to 3 and then to 6.
            foreach (var subject in Subjects.Where(subject => subject.ID > MaximumSubjectId))
            {
                MaximumSubjectId = subject.ID;
            }

            RemoveEmptySubjects();
        }

        /// <summary>
        /// Maps each ID to its list position in an array sized from MaximumSubjectId. IDs with no
        /// subject map to 0, the same value as position 0. For the list [ID 2, ID 1] the result is
        /// [0, 1, 0].
        /// </summary>
        public int[] GetIndexArray()
        {
            var indexes = new int[MaximumSubjectId + 1];
            for (int c = 0; c < Subjects.Count; c++)
            { indexes[Subjects[c].ID] = c; }
            return indexes;
        }

        public int[] GetIDs() => Subjects.Select(t => t.ID).ToArray();

        public delegate void NumbersChangedEventHandler();

        private NumbersChangedEventHandler _numbersChangedEvent;

        /// <summary>
        /// Holds the subjects in order; indexes in RemoveAt, ReplaceAt, the indexer and the
        /// enumerator refer to positions in this list.
        /// </summary>
        protected System.Collections.Generic.List<T> Subjects = new System.Collections.Generic.List<T>();

        
        public event NumbersChangedEventHandler NumbersChanged
        {
            add => _numbersChangedEvent += value;
            remove => _numbersChangedEvent -= value;
        }

        /// <summary>
        /// Resolves each ID through SubjectById, once in the filter and once in the projection,
        /// keeping the request order. ID 0, IDs above the maximum and empty slots are dropped.
        /// </summary>
        public System.Collections.Generic.List<T> GetEntitiesByIDs(System.Collections.Generic.IList<int> ids)
        {
            var subjects = new System.Collections.Generic.List<T>(ids.Count);
            subjects.AddRange(ids.Where(t => SubjectById(t) != null).Select(t => SubjectById(t)));
            return subjects;
        }

        public System.Collections.Generic.List<int> GetIdList() => Subjects.Select(t => t.ID).ToList();

        public virtual T GetById(int id)
        {
            return SubjectById(id);
        }

        public virtual T SubjectById(int id)
        {
            // Slot 0 is never returned. Negative IDs and IDs above the maximum give default(T)
            // instead of indexing outside the array.
            return id > 0 && id <= MaximumSubjectId ? SubjectIDs[id] : default(T);
        }

        /// <summary>
        /// Returns the next ID after the highest: a maximum of 4 gives 5, and an empty collection
        /// (maximum 0) gives 1, as does the -1 branch.
        /// </summary>
        public int GetFollowingId()
        {
            return MaximumSubjectId == -1 ? MaximumSubjectId + 2 : MaximumSubjectId + 1;
        }

        /// <summary>
        /// The last entry in list order, which is not necessarily the highest ID; default(T) when
        /// the list is empty.
        /// </summary>
        public T Last => Subjects.Count > 0 ? Subjects[Subjects.Count - 1] : default(T);

        /// <summary>
        /// The enumerator walks list positions through the indexer and reads Count on each step.
        /// </summary>
        public System.Collections.Generic.IEnumerator<T> GetEnumerator()
        {
            return GetEnumerator2();
        }

        public System.Collections.Generic.IEnumerator<T> GetEnumerator2()
        {
            return new SubjectCollectionEnumerator<T>(this);
        }

        System.Collections.IEnumerator
            System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator1();
        }

        public System.Collections.IEnumerator GetEnumerator1()
        {
            return GetEnumerator2();
        }

        /// <summary>
        /// Out-of-range indexes, including negative ones, return default(T) instead of throwing.
        /// </summary>
        public virtual T this[int index]
        {
            get
            {
                if ((0 <= index) && (index < Subjects.Count))
                {
                    return Subjects[index];
                }

                return default(T);
            }
        }

        public virtual int Count => Subjects.Count;

        /// <summary>
        /// Builds a new list with LINQ ToList over this collection's enumerator, in current list
        /// order.
        /// </summary>
        public static explicit operator System.Collections.Generic.List<T>(SubjectCollection<T> variable)
        {
            return variable.ToList();
        }
        
        /// <summary>
        /// Notification hooks, empty here; derived classes override them to raise events.
        /// </summary>
        protected virtual void OnSubjectDeleted(int id, int index)
        {
        }

        protected virtual void OnRangeDeleted(System.Collections.Generic.List<int> ids,
            System.Collections.Generic.List<int> indexes)
        {
        }

        public virtual void OnSubjectUpdated(int id, int index)
        {
        }

        protected virtual void OnSubjectAdded(ISubject subject)
        {
        }

        protected virtual void OnSubjectAddedNoCollectionChanged(ISubject subject)
        {
        }

        /// <summary>
        /// Assigns IDs 1 to Count in current list order, then rebuilds the lookup from scratch.
        /// Three subjects with IDs 4, 9 and 2 become 1, 2 and 3, and the array gets length 4. Only
        /// NumbersChanged is raised afterwards; no per-item events.
        /// </summary>
        public void RenumberIDs()

        {
            if (Subjects.Count == 0) return;
            for (int i = 0; i < Subjects.Count; i++)
            {
                Subjects[i].ID = i + 1;
            }
            // After renumbering, the last item holds the highest ID, which equals Count.
            MaximumSubjectId = Convert.ToInt32(Subjects[Subjects.Count - 1].ID);
            SubjectIDs = new T[MaximumSubjectId + 1];
            for (int i = 0; i <= Subjects.Count - 1; i++)
            {
                SubjectIDs[Subjects[i].ID] = Subjects[i];
            }

            if (_numbersChangedEvent != null) _numbersChangedEvent();
        }

        /// <summary>
        /// Relays a notification to this collection's CollectionChanged subscribers and keeps the
        /// sender it was given.
        /// </summary>
        public void OnCollectionChanged(object sender,  System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null) CollectionChanged(sender, e);
        }

        /// <summary>
        /// On the first call with disposing true, detaches and disposes each subject, then clears
        /// the list, sets the maximum to 0 and sets SubjectIDs to null. The base disposal is called
        /// on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    foreach (T subject in Subjects)
                    {
                        var thisTemp = subject;
                        RemoveMessageHandlers(ref thisTemp);
                        subject.Dispose();
                    }

                    MaximumSubjectId = 0;
                    Subjects.Clear();
                    SubjectIDs = null;
                }
            }

            _disposedValue = true;

            // Call base class implementation.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Empty here; derived classes attach and detach their per-subject handlers. The subject is
        /// taken by ref, so callers pass a local copy or, in ReplaceAt, the array slot itself.
        /// </summary>
        protected virtual void AddMessageHandlers(T value)
        {
        }

        protected virtual void RemoveMessageHandlers(ref T obj)
        {
        }
    }
}
