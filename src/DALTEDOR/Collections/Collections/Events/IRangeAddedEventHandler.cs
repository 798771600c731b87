using DALTEDOR.Collections.Collections.Entity;
using System;

namespace DALTEDOR.Collections.Collections.Events
{
    /// <summary>
    /// Delegate defines range of entities added event
    /// </summary>
    /// <param name="sender">Object that sends the event</param>
    /// <param name="e">Entities addition event arguments</param>
    public delegate void RangeAddedEventHandler(object sender, EntitiesRangeAddedEventArgs e);
}
