using System;
using DALTEDOR.Collections.Collections.Entity;

namespace DALTEDOR.Collections.Collections.Events
{
    /// <summary>
    /// Delegate defines entity updated event
    /// </summary>
    /// <param name="sender">Object that sends the event</param>
    /// <param name="e">Entity update event arguments</param>
    public delegate void EntityUpdatedEventHandler(object sender, EntityUpdatedEventArgs e);
}
