/*
 * Carries the ids removed by one RangeDeleted event together with their indexes, which the raising
 * collections compute before removing anything.
 */
namespace DALTEDOR.Collections.Collections.Events;
using System;
using System.Collections.Generic;
public class EntitiesRangeDeletedEventArgs:EventArgs
{
    #region Constructors (1)

    public EntitiesRangeDeletedEventArgs(List<int> ids, List<int> indexes)
    {
        Ids= ids;
        Indexes = indexes;
    }

    #endregion Constructors 

    #region Properties (2)
    public List<int> Indexes { get; }

    public List<int> Ids { get; }

    #endregion Properties 
}
