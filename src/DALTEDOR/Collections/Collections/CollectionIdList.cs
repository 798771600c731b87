/*
 * Gives the Id-indexed collection another name, adding only a parameterless constructor.
 */
using DALTEDOR.Collections.Collections.Entity;

namespace DALTEDOR.Collections.Collections
{
    public class CollectionIdList<T> : CollectionId<T> where T : IEntityId
    {
        /// <summary>
        /// The base constructor starts the Id table empty; entities come through Add or AddRange.
        /// </summary>
        public CollectionIdList() { }
    }
}
