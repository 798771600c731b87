/*
 * Reports one removed entity by id and by the index it held before removal, since the entity
 * itself is already gone.
 */
namespace DALTEDOR.Collections.Collections.Events;
using System;
public class EntityDeletedEventArgs:EventArgs
{
    #region Constructors (1)

    public EntityDeletedEventArgs(int id, int index)
    {
        Id = id;
        Index = index;
    }

    #endregion Constructors 

    #region Properties (2)
    public int Index { get; }

    public int Id { get; }

    #endregion Properties 
}
