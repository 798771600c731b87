using System.Collections.Generic;

namespace DALTEDOR.Collections.Collections.Entity
{
    /// <summary>
    /// Entity with ID, Title, description and list of entity's ids
    /// </summary>
    public interface IEntityIdTitleSelection : IEntityIdTitle
    {
        /// <summary>
        /// Ids of entities
        /// </summary>
        List<int> ElementsIds { get; set; }
    }
}
