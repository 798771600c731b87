using System;

namespace DALTEDOR.Collections.Collections.Entity
{
    /// <summary>
    /// Delegate defines update event
    /// </summary>
    /// <param name="sender">The entity that sends the event</param>
    public delegate void UpdateEventHandler(IEntityId sender);
}
