/*
 * Carries an added entity and the RaiseSelectedEvent flag given to Add; the one-argument
 * constructor leaves that flag false, though CollectionIdTitle's OnEntityAdded defaults it to
 * true.
 */
namespace DALTEDOR.Collections.Collections.Events;

using System;
using Entity;

public class EntityAddedEventArgs : EventArgs
{
    #region Public Constructors (2)

    public EntityAddedEventArgs(IEntityId entity)
    {
        AddedEntity = entity;
    }

    public EntityAddedEventArgs(IEntityId entity, bool raiseSelectedEvent):this(entity)
    {
        RaiseSelectedEvent = raiseSelectedEvent;
    }
    #endregion Public Constructors

    #region Public Properties (2)

    public IEntityId AddedEntity { get; }

    public bool RaiseSelectedEvent { get; }

    #endregion Public Properties
}
