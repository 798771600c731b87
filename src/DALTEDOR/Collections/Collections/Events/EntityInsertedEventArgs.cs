/*
 * Reports one entity inserted at a given index, typed as IEntityId; Index is the position passed
 * to InsertAt.
 */
namespace DALTEDOR.Collections.Collections.Events;

using System;
using Entity;

public class EntityInsertedEventArgs : EventArgs
{
    #region Public Constructors (1)

    public EntityInsertedEventArgs(int index, IEntityId entity)
    {
        InsertedEntity = entity;
        Index = index;
    }

    #endregion Public Constructors

    #region Public Properties (2)

    public IEntityId InsertedEntity { get; }
    public int Index { get; }

    #endregion Public Properties
}
