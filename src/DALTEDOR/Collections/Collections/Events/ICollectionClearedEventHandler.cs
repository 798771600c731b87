using System;

namespace DALTEDOR.Collections.Collections.Events
{
    /// <summary>
    /// Delegate defines collection cleared event
    /// </summary>
    public delegate void CollectionClearedEventHandler();
}
