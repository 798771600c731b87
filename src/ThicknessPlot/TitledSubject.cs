/*
 * Adds a title and a free-text description to a Subject. Setting Title raises TitleChanged, and
 * the Disposed event fires once on the first disposal with disposing true. The title getter falls
 * back to "Untitled" when the stored title is empty. IdTitle and TypeIdTitle build display strings
 * from the ID, the title and TypeDescription, which derived classes can override.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace ThicknessPlot
{
    public class TitledSubject : Subject, ITitledSubject
    {
        #region Subscribers List

        private UpdateEventHandler _titleUpdateEvent;
        private DisposedEventHandler _disposedEvent;

        private string _title = "";
        private string _description = "";
        #endregion

        //Default constructor.
        public TitledSubject(int id) : base(id) { }

        /// <summary>
        /// Copies through the property setters, so TitleChanged is raised, although nothing can be
        /// subscribed yet during construction.
        /// </summary>
        public TitledSubject(ITitledSubject source) : base(source.ID)

        {
            Title = source.Title;
            Description = source.Description;
        }

        /// <summary>
        /// Initialize name and description in creation time.
        /// </summary>
        /// <param name="id">
        /// ID of the subject
        /// </param>
        /// <param name="title">
        /// The name of subject
        /// </param>
        /// <param name="description">
        /// Specifies the description of subject
        /// </param>

        public TitledSubject(int id, string title, string description = "") : base(id)
        {
            // Only this constructor trims the title. It writes the fields directly, so no
            // TitleChanged is raised, and a null title throws here.
            _title = title.Trim();
            _description = description;
        }

        public virtual string DefaultTitle => "";

        public string Title
        {
            // A null or empty stored title reads as "Untitled".
            get { return string.IsNullOrEmpty(_title) ? "Untitled" : _title; }
            set
            {
                // Empty is stored as "Untitled", while null is stored as it is; both read back as
                // "Untitled". The change event fires even when the value is unchanged.
                _title = value != "" ? value : "Untitled";
                OnTitleChanged(this);
            }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// With ID 3 and title Pipe this gives "3..Pipe"; TypeIdTitle puts TypeDescription before
        /// it and wraps it in single quotes.
        /// </summary>
        public string IdTitle => ID + ".." + Title;

        public virtual string TypeDescription => "";

        public string TypeIdTitle => $"{TypeDescription} '{IdTitle}'";

        #region Events and Delegates

        public void OnTitleChanged(ITitledSubject sender)
        {
            _titleUpdateEvent?.Invoke(sender);
        }

        public delegate void DisposedEventHandler();

        public event UpdateEventHandler TitleChanged
        {
            add => _titleUpdateEvent += value;
            remove => _titleUpdateEvent -= value;
        }

        /// <summary>
        /// Subscribe to disposing operation of collection to resharing new information.
        /// </summary>
        public event DisposedEventHandler Disposed
        {
            add => _disposedEvent += value;
            remove => _disposedEvent -= value;
        }

        #endregion

        #region IDisposable Support

        private bool _disposedValue;

        /// <summary>
        /// Clears the texts and raises Disposed only once; the base Dispose is still called on
        /// every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _title = null;
                    _description = null;
                    _disposedEvent?.Invoke();
                    _disposedValue = true;
                }
            }

            // Call base class implementation.
            base.Dispose(disposing);
        }

        #endregion
    }
}
