/*
 * Carries the entities of one RangeAdded event as IEntityId, in the order they were passed to
 * AddRange.
 */
namespace DALTEDOR.Collections.Collections.Events;

using System;
using System.Collections.Generic;
using Entity;

public class EntitiesRangeAddedEventArgs : EventArgs
{
    #region Public Constructors (1)

    public EntitiesRangeAddedEventArgs(List<IEntityId> entities)
    {
        AddedEntities = entities;
    }

    #endregion Public Constructors

    #region Public Properties (1)

    public List<IEntityId> AddedEntities { get; }

    #endregion Public Properties
}
