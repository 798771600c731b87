/*
 * Declares mapping a sequence of element ids to a sequence of entity ids.
 */
using System.Collections.Generic;

namespace ModelInterface
{
    public interface IEntitiesByElementId
    {
        IEnumerable<int> GetEntitiesByElementId(IEnumerable<int> elementIds);
    }
}
