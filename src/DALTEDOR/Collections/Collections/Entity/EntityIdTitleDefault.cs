/*
 * Gives a titled entity two title sources, a user title and a default title, with Title returning
 * the user title when it is non-empty and otherwise the default. Writes to Title go to UserTitle.
 * Both setters raise PropertyChanged under their own name and then TitleChanged. Edit and Clone
 * copy the two titles separately, so copies keep the same fallback.
 */
using Common;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DALTEDOR.Collections.Collections.Entity
{
    /// <inheritdoc cref="IEntityIdTitleDefault" />
    /// <inheritdoc cref="EntityIdTitle" />
    public class EntityIdTitleDefault : EntityIdTitle, IEntityIdTitleDefault, INotifyPropertyChanged
    {
        private string _defaultTitle;

        /// <inheritdoc />
        public string UserTitle
        {
            get => _userTitle;
            set
            {
                _userTitle = value;
                OnPropertyChanged();
                OnTitleChanged();
            }
        }

        /// <inheritdoc />
        public bool IsUserTitleSet => UserTitle != "";

        /// <inheritdoc />
        public override string Title
        {
            // Only "" counts as unset: a null UserTitle, as left by the base Dispose, makes Title
            // return null.
            get => IsUserTitleSet ? UserTitle : DefaultTitle;
            set => UserTitle = value;
        }

        /// <inheritdoc />
        public virtual string DefaultTitle
        {
            // Declared virtual, not override, so it hides EntityIdTitle.DefaultTitle; code reading
            // it through the base type, such as UpdateTitleIfEmpty, gets the base value.
            get => _defaultTitle ?? (_defaultTitle = "");

            set
            {
                _defaultTitle = value;
                // Order is DefaultTitleChanged, PropertyChanged, then TitleChanged, raised even
                // when a user title hides the new default.
                OnDefaultTitleChanged();
                OnPropertyChanged();
                OnTitleChanged();
            }
        }

        /// <inheritdoc />
        public event Action DefaultTitleChanged;

        /// <inheritdoc />
        public event Action UserTitleChanged;

        #region Public Members

        private string _userTitle = "";

        #endregion

        #region Construction

        /// <inheritdoc />
        public EntityIdTitleDefault()
        {
        }
        
        /// <inheritdoc />
        public EntityIdTitleDefault(int id) : base(id)
        {
            Id = id;
        }

        /// <inheritdoc />
        public EntityIdTitleDefault(int id, string title, string description = "") : base(id, title, description)
        {
            Id = id;
            // The base constructor already routed title through the overriding Title setter; these
            // assignments repeat it and raise the change events again.
            Title = title;
            Description = description;
        }

        #endregion

        #region Events

        /// <inheritdoc />
        public override void Edit(IEntityId newEntity)
        {
            // A source of any other type, or null, is ignored without error, and base.Edit is not
            // called.
            var entity = newEntity as EntityIdTitleDefault;
            if (entity == null)
                return;

            Id = entity.Id;
            UserTitle = entity.UserTitle;
            DefaultTitle = entity.DefaultTitle;
            Description = entity.Description;
        }

        /// <inheritdoc />
        public override IEntityId Clone()
        {
            // Copies both titles, not the resolved Title, so the clone keeps its own fallback; a
            // negative Id throws in the constructor.
            return new EntityIdTitleDefault(Id) { UserTitle = UserTitle, DefaultTitle = DefaultTitle, Description = Description };
        }

        /// <inheritdoc />
        public virtual void OnDefaultTitleChanged()
        {
            DefaultTitleChanged?.Invoke();
        }

        /// <inheritdoc />
        public virtual void OnUserTitleChanged()
        {
            UserTitleChanged?.Invoke();
        }

        #endregion

        #region INotifyPropertyChanged Implementation

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc />
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
