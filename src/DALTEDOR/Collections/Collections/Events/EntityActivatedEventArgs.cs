/*
 * Pairs the newly active entity with the previous one; either can be default.
 */
namespace DALTEDOR.Collections.Collections.Events;
using System;
public class EntityActivatedEventArgs<T>:EventArgs
{
    public T NewEntity{get;}
    public T OldEntity{get;}

    public EntityActivatedEventArgs(T newItem,T oldItem)
    {
        this.NewEntity = newItem;
        this.OldEntity = oldItem;
    }
}
