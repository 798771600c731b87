using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Collections.Collections.Events;

namespace DALTEDOR.Collections.Collections
{
    /// <summary>
    /// <see langword="interface"/> for list of Identified and Titled entities with events
    /// </summary>
    /// <typeparam name="T">Type of the entity</typeparam>
    public interface ICollectionIdTitle<T> : ICollectionIdTitleNoEvents<T>, ICollectionEvents where T : IEntityIdTitle
    {
    }
}
