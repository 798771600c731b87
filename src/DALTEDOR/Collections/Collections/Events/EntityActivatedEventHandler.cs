using DALTEDOR.Collections.Collections.Entity;
using System;

namespace DALTEDOR.Collections.Collections.Events
{
    /// <summary>
    /// Delegate defines entity activated event
    /// </summary>
    /// <typeparam name="T">Type of entity that was activated</typeparam>
    /// <param name="sender">Object that sends the event</param>
    /// <param name="e">Entity activation event arguments</param>
    public delegate void EntityActivatedEventHandler<T>(object sender, EntityActivatedEventArgs<T> e);
}
