using System;
using DALTEDOR.Collections.Collections.Entity;

namespace DALTEDOR.Collections.Collections.Events
{
    /// <summary>
    /// Delegate defines entity deleted event
    /// </summary>
    /// <param name="sender">Object that sends the event</param>
    /// <param name="e">Entity deleted event</param>
    public delegate void EntityDeletedEventHandler(object sender, EntityDeletedEventArgs e);
}
