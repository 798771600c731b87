/*
 * Specializes SubjectCollection for titled subjects by turning its empty hooks into events.
 * AddMessageHandlers and RemoveMessageHandlers attach a handler to each subject's TitleChanged and
 * detach it again, and that handler re-raises the change as this collection's own TitleChanged
 * with the subject as sender. Additions, deletions, range deletions and updates raise
 * SubjectAdded, SubjectDeleted, RangeDeleted and SubjectUpdated. All of them except updates also
 * send a Reset CollectionChanged notification, and a batch add sends that Reset once after the
 * whole batch.
 */
using System.Linq;

namespace ThicknessPlot
{
    public class TitledSubjectCollection<T> : SubjectCollection<T>
        where T : ITitledSubject
    {
        /// <summary>
        /// The base constructor runs implicitly and, since CreateArrayId is true, starts SubjectIDs
        /// as an empty array.
        /// </summary>
        public TitledSubjectCollection()
        {
        }

        public TitledSubjectCollection(int maxId) : base(maxId)
        {
        }

        /// <summary>
        /// Always true, so both constructors create the lookup array.
        /// </summary>
        public override bool CreateArrayId => true;

        /// <summary>
        /// Returns IdTitle strings such as "3..Pipe", in list order.
        /// </summary>
        public string[] GetNumTitles() => Subjects.Select(t => t.IdTitle).ToArray();

        public string[] GetTitles() => Subjects.Select(t => t.Title).ToArray();

        public System.Collections.Generic.List<string> GetTitlesList() => Subjects.Select(t => t.Title).ToList();

        protected override void RemoveMessageHandlers(ref T obj)
        {
            // Unsubscribes the same method that AddMessageHandlers subscribed, which stops the
            // title relay for this subject.
            obj.TitleChanged -= SubjectTitleChanged;
        }

        private void SubjectTitleChanged(ITitledSubject sender)
        {
            // Re-raises the change with the original subject as sender, so subscribers can tell
            // which subject changed.
            OnTitleChanged(sender);
        }


        protected override void AddMessageHandlers(T value)
        {
            value.TitleChanged += SubjectTitleChanged;
        }

        public delegate void SubjectUpdatedEventHandler(object sender, SubjectUpdatedEventArgs e);

        public delegate void SubjectDeletedEventHandler(object sender, SubjectDeletedEventArgs e);

        public delegate void RangeDeletedEventHandler(object sender, RangeDeletedEventArgs e);

        public delegate void SubjectAddedEventHandler(object sender, SubjectAddedEventArgs e);

        private SubjectUpdatedEventHandler _subjectUpdatedEvent;

        private SubjectDeletedEventHandler _subjectDeletedEvent;

        private RangeDeletedEventHandler _rangeDeletedEvent;

        private SubjectAddedEventHandler _subjectAddedEvent;


        public event SubjectUpdatedEventHandler SubjectUpdated
        {
            add => _subjectUpdatedEvent += value;
            remove => _subjectUpdatedEvent -= value;
        }

        public event SubjectDeletedEventHandler SubjectDeleted
        {
            add => _subjectDeletedEvent += value;
            remove => _subjectDeletedEvent -= value;
        }

        public event RangeDeletedEventHandler RangeDeleted
        {
            add => _rangeDeletedEvent += value;
            remove => _rangeDeletedEvent -= value;
        }

        public event SubjectAddedEventHandler SubjectAdded
        {
            add => _subjectAddedEvent += value;
            remove => _subjectAddedEvent -= value;
        }

        public override void OnSubjectUpdated(int id, int index)
        {
            _subjectUpdatedEvent?.Invoke(this, new SubjectUpdatedEventArgs(id, index));
        }

        /// <summary>
        /// Sends Reset instead of an Add action, so listeners reread the whole collection.
        /// </summary>
        protected override void OnSubjectAdded(ISubject subject)
        {
            _subjectAddedEvent?.Invoke(this, new SubjectAddedEventArgs(subject));
            OnCollectionChanged(this,
                new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
                    System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }

        protected override void OnSubjectAddedNoCollectionChanged(ISubject subject)
        {
            _subjectAddedEvent?.Invoke(this, new SubjectAddedEventArgs(subject));
        }

        /// <summary>
        /// The base call adds the items without a per-item Reset; one Reset follows for the batch,
        /// and it is sent even for an empty list.
        /// </summary>
        public override void AddCollectionAndNotResize(System.Collections.Generic.List<T> values)
        {
            base.AddCollectionAndNotResize(values);
            OnCollectionChanged(this,
                new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
                    System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }

        protected override void OnSubjectDeleted(int id, int index)
        {
            _subjectDeletedEvent?.Invoke(this, new SubjectDeletedEventArgs(id, index));
            OnCollectionChanged(this,
                new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
                    System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }

        protected override void OnRangeDeleted(System.Collections.Generic.List<int> ids, System.Collections.Generic.List<int> indexes)
        {
            // Subscribers receive only the requested IDs; the collected indexes are not passed on.
            _rangeDeletedEvent?.Invoke(this, new RangeDeletedEventArgs(ids));
            OnCollectionChanged(this,
                new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
                    System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// This method is to remove the subjects in the collection.
        /// </summary>
        /// <param name="index">
        /// The index of where the subject is located in the collection.
        /// </param>
        /// <param name="disposeSubject">
        /// Not used; the removed subject is always disposed.
        /// </param>
        /// <returns>
        /// It returns true when the removing process is completed.
        /// </returns>
        public override bool RemoveAt(int index, bool disposeSubject = false)
        {
            return base.RemoveAt(index, true);
        }

        /// <summary>
        /// Declared for this static type so the conversion works on it directly; the result is the
        /// same ToList copy.
        /// </summary>
        public static explicit operator System.Collections.Generic.List<T>(TitledSubjectCollection<T> variable)
        {
            return variable.ToList();
        }
    }
}
