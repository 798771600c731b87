using DALTEDOR.Collections.Collections.Entity;

namespace DALTEDOR.Collections.Collections.Events
{
    /// <summary>
    /// Delegate defines entity inserted event
    /// </summary>
    /// <param name="sender">Object that sends the event</param>
    /// <param name="e">Event arguments</param>
    public delegate void EntityInsertedEventHandler(object sender, EntityInsertedEventArgs e);
}
