using DALTEDOR.Collections.Collections.Entity;
using System;

namespace DALTEDOR.Collections.Collections.Events
{
    /// <summary>
    /// Delegate defines entity added event
    /// </summary>
    /// <param name="sender">Object that sends the event</param>
    /// <param name="e">Entity addition event arguments</param>
    public delegate void EntityAddedEventHandler(object sender, EntityAddedEventArgs e);
}
