/*
 * Gives CollectionId the same id-title and title helpers as CollectionIdTitle but declares no
 * change events; both helpers skip null entries and the default constructor starts with an empty
 * id lookup array.
 */
namespace DALTEDOR.Collections.Collections;

using System.Collections.Generic;
using System.Linq;
using Entity;

public class CollectionIdTitleNoEvents<T>:CollectionId<T>,ICollectionIdTitleNoEvents<T> where T:IEntityIdTitle
{
    #region Public Instance Methods

    public CollectionIdTitleNoEvents() : base()
    {
        EntitiesByIds = new T[0];
    }

    public CollectionIdTitleNoEvents(IList<T> entities) : base(entities)
    {
    }

    public string[] GetIdTitles() => Entities.Where(entity => entity != null).Select(entity => entity.IdTitle).ToArray();

    public string[] GetTitles() => Entities.Where(entity => entity != null).Select(entity => entity.Title).ToArray();

    #endregion Public Instance Methods
}
