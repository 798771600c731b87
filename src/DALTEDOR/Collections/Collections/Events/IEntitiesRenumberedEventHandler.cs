using System;

namespace DALTEDOR.Collections.Collections.Events
{
    /// <summary>
    /// Delegate defines entities renumbered event
    /// </summary>
    public delegate void EntitiesRenumberedEventHandler();
}
