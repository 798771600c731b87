using System.Collections.Generic;

namespace ModelInterface
{
    /// <summary>
    /// Defines attributes of a tree node
    /// </summary>
    public interface IAnsysTreeNodeAttributes
    {
        /// <summary>
        /// Gets the attributes of the node
        /// </summary>
        /// <returns>Attribute names and values</returns>
        Dictionary<string, string> GetAttributes();
    }
}
