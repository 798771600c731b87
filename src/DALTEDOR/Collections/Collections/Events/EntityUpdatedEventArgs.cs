/*
 * Reports a replaced or moved entity and its index; MoveEntityUp and MoveEntityDown raise one per
 * swapped entity.
 */
namespace DALTEDOR.Collections.Collections.Events;

using System;
using Entity;

public class EntityUpdatedEventArgs : EventArgs
{
    #region Constructors (1)

    public EntityUpdatedEventArgs(int index, IEntityIdTitle updatedEntity)
    {
        this.Index = index;
        UpdatedEntity = updatedEntity;
    }

    #endregion Constructors 

    #region Properties (2)

    public IEntityIdTitle UpdatedEntity { get; }

    public int Index { get; }

    #endregion Properties 
}
