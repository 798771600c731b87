/*
 * Carries the start index and entities of one RangeInserted event; unlike the other event
 * arguments it does not derive from EventArgs.
 */
namespace DALTEDOR.Collections.Collections.Events;

using System.Collections.Generic;
using Entity;

public class EntitiesRangeInsertedEventArgs
{
    public int Index;
    public List<IEntityId> InsertedEntities { get; }

    public EntitiesRangeInsertedEventArgs(int index, List<IEntityId> entities)
    {
        this.InsertedEntities = entities;
        this.Index = index;
    }
}
