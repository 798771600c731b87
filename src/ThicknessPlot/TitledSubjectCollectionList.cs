/*
 * Keeps titled subjects in an ordered list that the base collection exposes as Subjects, and
 * tracks MaximumSubjectId as the largest ID present. Every path that puts a subject into the list
 * attaches SubjectTitleChanged to its TitleChanged event, and every path that takes one out
 * detaches it first. This lets title edits on contained subjects surface through the collection's
 * OnTitleChanged. Adds, replacements and removals end by raising OnSubjectAdded, OnSubjectUpdated
 * or OnSubjectDeleted, after the list and the maximum ID have been updated. Subjects are matched
 * by ID, not by reference, and the class never assigns IDs itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ThicknessPlot
{
    /// <summary>
    /// Represents List of titled items. The list doesn't manage Ids.
    /// On clearing the list ids will be gone. We don't use ids in that kind of list.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class TitledSubjectCollectionList<T> : TitledSubjectCollection<T> where T : ITitledSubject
    {
        /// <summary>
        /// Obtains subject by Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public override T SubjectById(int id)
        {
            // Linear scan that returns the first subject with a matching ID. When none matches it
            // returns default(T), which is null for reference types.
            foreach (var subject in Subjects.Where(subject => subject.ID == id))
            {
                return subject;
            }

            return default(T);
        }

        /// <summary>
        /// Does collection use autonumbering or not?
        /// </summary>
        public override bool CreateArrayId { get { return false; } }

        /// <summary>
        /// Default constructor
        /// </summary>
        public TitledSubjectCollectionList() { }

        /// <summary>
        /// Constructor with the initial maximum id
        /// </summary>
        /// <param name="maxId"></param>
        public TitledSubjectCollectionList(int maxId) : base(maxId) { }

        /// <summary>
        /// Adds new item to collection.
        /// </summary>
        /// <param name="value">value to add</param>
        /// <returns>subject added</returns>
        public override T Add(T value)
        {
            // search if subject already exists
            var subjectIndex = GetSubjectIndex(value.ID);

            // A subject with the same ID already exists, so it is replaced in place rather than
            // duplicated. MaximumSubjectId needs no change because the ID is already in the list.
            // The replaced subject is not disposed here.
            if (subjectIndex > -1)
            {
                // update subject
                var obj = Subjects[subjectIndex];
                RemoveMessageHandlers(ref obj);
                Subjects[subjectIndex] = value;
                // The update path detaches the title handler from the replaced subject and
                // attaches it to the new value.
                AddMessageHandlers(value);
                OnSubjectUpdated(Convert.ToInt32(value.ID), subjectIndex);
                return value;
            }
            
            // New IDs only ever raise the maximum: with a maximum of 5, adding ID 8 makes it 8,
            // while adding ID 3 leaves it at 5.
            Subjects.Add(value);
            if (value.ID > MaximumSubjectId)
            {
                MaximumSubjectId = Convert.ToInt32(value.ID);
            }

            AddMessageHandlers(value);

            OnSubjectAdded(value);
     
            return value;
        }

        public override bool InsertAt(int index, T value)
        {
            // An index equal to Count is rejected, so appending to the end must go through Add or
            // AddAndNotResize. Unlike Add, this path does not check for an existing subject with
            // the same ID.
            if (index >= Subjects.Count) return false;

            Subjects.Insert(index,value);
            if (value.ID > MaximumSubjectId)
            {
                MaximumSubjectId = value.ID;
            }

            AddMessageHandlers(value);

            OnSubjectAdded(value);
            return true;
        }

        /// <summary>
        /// Follows the same steps as the append branch of Add, but skips the duplicate-ID lookup,
        /// so the same ID can end up in the list twice.
        /// </summary>
        public override void AddAndNotResize(T value)
        {
          
            Subjects.Add(value);
            if (value.ID > MaximumSubjectId)
            {
                MaximumSubjectId = value.ID;
            }

            AddMessageHandlers(value);

            OnSubjectAdded(value);
        }

        public static explicit operator List<T>(TitledSubjectCollectionList<T> variable)
        {
            // ToList builds a new List<T>, so later changes to the returned list do not affect
            // this collection.
            return variable.ToList();
        }

        /// <summary>
        /// The cast to ITitledSubject cannot fail because T is constrained to ITitledSubject. The
        /// ref parameter is not reassigned.
        /// </summary>
        protected override void RemoveMessageHandlers(ref T obj)
        {
            var titledSubject = (ITitledSubject)obj;
            titledSubject.TitleChanged -= SubjectTitleChanged;
        }

        /// <summary>
        /// This relay is one instance method, so the delegate created for -= equals the one created
        /// for += (same target and method), and unsubscribing works.
        /// </summary>
        private void SubjectTitleChanged(ITitledSubject sender)
        {
            OnTitleChanged(sender);
        }

        protected override void AddMessageHandlers(T value)
        {
            var titledSubject = (ITitledSubject)value;
            titledSubject.TitleChanged += SubjectTitleChanged;
        }

        /// <summary>
        /// Removes the subject from the collection.
        /// </summary>
        /// <param name="id">Id of the subject to delete.</param>
        public override bool Remove(int id)
        {
            // MaximumSubjectId is the largest ID in the list, so a larger id cannot be present and
            // the scan is skipped.
            if (id > MaximumSubjectId) return false;

            var subjectDeleted = false;
            var i = 0;
            // Only the first match is removed. Its handler is detached before Dispose so the
            // subject cannot raise TitleChanged into the collection while it is being torn down.
            // The break keeps i at the removed position.
            for (i = 0; i <= Subjects.Count - 1; i++)
            {
                if (Subjects[i].ID != id) continue;

                var obj = Subjects[i];
                RemoveMessageHandlers(ref obj);
                
                Subjects[i].Dispose();
                Subjects.RemoveAt(i);
                subjectDeleted = true;
                break;
            }

            // When nothing matched, i equals Count and the method returns before any notification
            // is raised.
            if (!subjectDeleted) return false;

            // Example: IDs [2, 7, 4] and Remove(7) removes index 1, recomputes the maximum as 4,
            // and raises OnSubjectDeleted(7, 1).
            RemoveEmptySubjects();
            OnSubjectDeleted(id, i);
            return true;
        }

        public override bool Remove(T subject, bool disposeSubject = false)
        {
            // The list entry is found by the subject's ID, so the removed and optionally disposed
            // item may be a different instance from the argument.
            if (subject.ID > MaximumSubjectId)
                return false;

            var id = subject.ID;
          
            var subjectDeleted = false;
            var i = 0;
            for (i = 0; i <= Subjects.Count - 1; i++)
            {
                if (Subjects[i].ID != id) continue;

                var obj = Subjects[i];
                RemoveMessageHandlers(ref obj);
                
                if (disposeSubject)
                {
                    Subjects[i].Dispose();
                }
                Subjects.RemoveAt(i);
                subjectDeleted = true;
                break;
            }

            if (!subjectDeleted) return false;

            RemoveEmptySubjects();
            OnSubjectDeleted(id, i);
            return true;

        }

        protected override void RemoveEmptySubjects()
        {
            // Recomputes the maximum from scratch, so it can go down after a removal. An empty
            // list resets it to 0.
            MaximumSubjectId = Subjects.Count > 0 ? Convert.ToInt32(Subjects.Max(subject => subject.ID)) : 0;
        }

        public  override bool RemoveAt(int index, bool disposeSubject = false)
        {
            // Range-checked, so an out-of-range index returns false rather than throwing. The ID
            // is read before removal so the deletion notification can report it.
            if (index < 0 || index >= Subjects.Count) return false;

            var id = Subjects[index].ID;

            var obj = Subjects[index];
            RemoveMessageHandlers(ref obj);

            if (disposeSubject)
            {
                Subjects[index].Dispose();
            }
            Subjects.RemoveAt(index);
            RemoveEmptySubjects();

            OnSubjectDeleted(id, index);
            return true;
        }

        /// <summary>
        /// Performs exactly the same steps as RemoveAt.
        /// </summary>
        public override bool RemoveAtNotResize(int index, bool disposeSubject = false)
        {
            if (index < 0 || index >= Subjects.Count) return false;

            var id = Subjects[index].ID;

            var obj = Subjects[index];
            RemoveMessageHandlers(ref obj);

            if (disposeSubject)
            {
                Subjects[index].Dispose();
            }
            Subjects.RemoveAt(index);
            RemoveEmptySubjects();

            OnSubjectDeleted(id, index);
            return true;
        }

        public override bool ReplaceAt(int index, T subject)
        {
            if (index < 0 || index >= Subjects.Count) return false;
            
            var id = Subjects[index].ID;

            var obj = Subjects[index];
            RemoveMessageHandlers(ref obj);

            // The old subject is detached but not disposed.
            Subjects[index] = subject;

            if (id != subject.ID)
            {
                if (subject.ID > MaximumSubjectId)
                {
                    MaximumSubjectId = subject.ID;
                }
            }
            AddMessageHandlers(Subjects[index]);
            // The recompute overrides the raise just above and can also lower the maximum.
            // Example: IDs [3, 9] and ReplaceAt(1, subject with ID 5) gives a maximum of 5 and
            // raises OnSubjectUpdated(9, 1) with the old ID.
            RemoveEmptySubjects();
            OnSubjectUpdated(id, index);
            return true;
        }
    }
}
