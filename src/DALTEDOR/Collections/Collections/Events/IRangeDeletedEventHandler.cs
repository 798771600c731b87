using DALTEDOR.Collections.Collections.Entity;
using System;

namespace DALTEDOR.Collections.Collections.Events
{
    /// <summary>
    /// Delegate defines range deleted event
    /// </summary>
    /// <param name="sender">Object that sends the event</param>
    /// <param name="e">Event arguments</param>
    public delegate void RangeDeletedEventHandler(object sender, EntitiesRangeDeletedEventArgs e);
}
