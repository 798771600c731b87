/*
 * Tracks one active entity on top of CollectionIdTitle and raises ActiveEntityChanged with the new
 * and previous entity when it changes here. A handler on its own CollectionChanged, attached in
 * both constructors, clears the active entity when the collection empties and moves it to the
 * first entity when it is null or no longer contained. SetActive accepts only entities that are
 * present.
 */
namespace DALTEDOR.Collections.Collections;

using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using Entity;
using Events;
public class CollectionIdTitleWithActive<T>:CollectionIdTitle<T>,ICollectionIdTitleWithActive<T> where T:IEntityIdTitle
{
    #region Fields (1)

    private T _activeItem;

    #endregion Fields

    #region Events (1)

    public event EntityActivatedEventHandler<T> ActiveEntityChanged;

    #endregion Events
    
    #region Public Constructors (2)

    public CollectionIdTitleWithActive() : base()
    {
        CollectionChanged+= this.CollectionIdTitleWithActive_CollectionChanged;
    }


    public CollectionIdTitleWithActive(IList<T>  entities):base(entities)
    {
        CollectionChanged += this.CollectionIdTitleWithActive_CollectionChanged;
    }

    #endregion Public Constructors

    #region Public Properties (1)

    public T Active => _activeItem;

    #endregion Public Properties

    #region Public Methods (2)

    /// <summary>
    /// Null or absent items return false and leave the active entity unchanged; setting the already
    /// active item still raises the event.
    /// </summary>
    public bool SetActive(T item)
    {
        if(item != null && this.Contains(item))
        {
            var oldEntity = _activeItem;
            _activeItem = item;
            OnActiveEntityChanged(_activeItem, oldEntity);
            return true;
        }

        return false;
    }

    public bool SetActive(int itemId)
    {
        // The id is resolved with GetById and the result is then handled like an item.
        var item = GetById(itemId);
        return SetActive(item);
    }

    #endregion Public Methods
    #region Methods

    protected void OnActiveEntityChanged(T newItem,T oldItem)
    {
        ActiveEntityChanged?.Invoke(this , new EntityActivatedEventArgs<T>(newItem, oldItem));
    }

    private void CollectionIdTitleWithActive_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if(this.Entities.Count == 0)
        {
            var oldItem = _activeItem;
            _activeItem = default(T);
            this.OnActiveEntityChanged(_activeItem, oldItem);
        }
        else if(_activeItem == null || this.Contains(_activeItem) == false)
        {
            var oldItem = _activeItem;
            _activeItem = this.Entities.FirstOrDefault();
            this.OnActiveEntityChanged(_activeItem, oldItem);
        }
    }

    /// <summary>
    /// The first entity is made active before the base add, so the CollectionChanged handler
    /// triggered by that add already finds an active entity present and does not replace it.
    /// </summary>
    public override void Add(T entity)
    {
        var first =  this.Count == 0;
        if(first)
        {
            _activeItem = entity;
        }
        base.Add(entity);
    }
    public override bool ReplaceAt(int index, T entity)
    {
        // Checked before the replacement, since afterwards the old entity is no longer at index;
        // when it was active, the new entity becomes active.
        var first = this.Entities.Count > index && _activeItem.Equals(this.Entities[index]);

        var result = base.ReplaceAt(index, entity);
        if (result && first)
        {
            var oldEntity = _activeItem;
            this._activeItem = entity;
            this.OnActiveEntityChanged(_activeItem, oldEntity);
        }

        return result;
    }

    public override void ClearEvents()
    {
        base.ClearEvents();
        this.ActiveEntityChanged = null;
    }
    #endregion Methods
}
