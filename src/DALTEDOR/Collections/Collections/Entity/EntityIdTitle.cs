using Common;
using DALTEDOR.Collections.Collections.Other_interfaces;
using System;

namespace DALTEDOR.Collections.Collections.Entity
{
    /// <inheritdoc cref="IEntityIdTitle" />
    /// <inheritdoc cref="EntityId" />
    [Serializable]
    public class EntityIdTitle : EntityId, IEntityIdTitle
    {
        /// <summary>
        /// Indicates if object has been disposed
        /// </summary>
        protected bool _disposedValue;

        /// <inheritdoc />
        public string Description { get; set; } = "";

        /// <summary>
        /// Stored trimmed and never null, since the setter maps null and empty input to "".
        /// </summary>
        private string _title = "";

        /// <summary>
        /// Constructor
        /// </summary>
        protected EntityIdTitle() : base() { }

        /// <summary>
        /// Constructor
        /// </summary>
        protected EntityIdTitle(int id) : base(id) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Entity ID</param>
        /// <param name="title">Entity's title</param>
        /// <param name="description">Entity's description</param>
        public EntityIdTitle(int id, string title, string description = "") : base(id)
        {
            // Null is rejected here even though the Title setter itself accepts null.
            if (title == null)
                throw new ArgumentNullException("title", "title cannot be null");
            if (description == null)
                throw new ArgumentNullException("description", "description cannot be null");
            this.Title = title;
            this.Description = description;
        }
        
        /// <summary>
        /// Copy from external entity
        /// </summary>
        /// <param name="newEntity">External entity</param>
        public override void Edit(IEntityId newEntity)
        {
            base.Edit(newEntity);
            // A source that is not an EntityIdTitle copies only the id; title and description stay
            // unchanged.
            var entity = newEntity as EntityIdTitle;
            if (entity == null) 
                return;

            Title = entity.Title;
            Description = entity.Description;
        }

        /// <inheritdoc />
        public override IEntityId Clone()
        {
            return new EntityIdTitle(Id, Title, Description);
        }

        /// <summary>
        /// If title is "", contains only white spaces or is "Untitled" then set it to "{DefaultTitle} {id}"
        /// </summary>
        public void UpdateTitleIfEmpty()
        {
            // The Title getter returns "Untitled" for blank storage, so the last check covers that
            // case. Example: Id 7 with DefaultTitle "Job" gives "Job 7"; with the base
            // DefaultTitle "" it gives " 7".
            if (string.IsNullOrEmpty(Title) || string.IsNullOrWhiteSpace(Title) ||
                string.Equals(Title, "Untitled", StringComparison.InvariantCultureIgnoreCase))
            {
                Title = $"{DefaultTitle} {Id}";
            }
        }

        /// <inheritdoc />
        public string IdTitle => Id + ".." + Title;

        /// <inheritdoc />
        public virtual string Title
        {
            // Blank stored text reads back as "Untitled", so callers never get an empty or null
            // title here.
            get =>
                string.IsNullOrEmpty(_title) || string.IsNullOrWhiteSpace(_title)
                    ? "Untitled"
                    : _title;
            set
            {
                // "  Beam A " is stored as "Beam A"; null and "" both become "".
                _title = value?.Length > 0 ? value.Trim() : "";

                // Skipped after disposal, so a title set on a disposed entity raises no event.
                if (!_disposedValue)
                    OnTitleChanged();
            }
        }

        /// <inheritdoc />
        public string EntityTypeIdTitle => EntityTypeDescription + " '" + IdTitle + "'";

        /// <inheritdoc />
        public virtual string DefaultTitle => "";

        /// <inheritdoc />
        public void OnTitleChanged()
        {
            TitleChanged?.Invoke(this);
        }

        /// <summary>
        /// Triggers when title is changed
        /// </summary>
        public event TitleUpdatedEventHandler TitleChanged;

        /// <inheritdoc />
        public IdTitleStruct GetIdTitle()
        {
            return new IdTitleStruct(Id, Title);
        }

        /// <summary>
        /// Disposer
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Subscribers are dropped first, so clearing Title on the next line notifies
                    // nobody.
                    TitleChanged = null;
                    Title = null;
                    Description = null;

                    _disposedValue = true;
                }
            }

            // Always called, so the base part runs its cleanup under its own flag even when this
            // level is already disposed.
            base.Dispose(disposing);
        }
    }
}
