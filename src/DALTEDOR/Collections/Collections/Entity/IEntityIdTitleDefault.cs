using System.ComponentModel;

namespace DALTEDOR.Collections.Collections.Entity
{
    /// <summary>
    /// Entity with ID, Title and Description where
    /// if title is not set then value from DefaultTitle is returned
    /// </summary>
    public interface IEntityIdTitleDefault : IEntityIdTitle
    {
        /// <summary>
        /// Title of the entity
        /// </summary>
        string UserTitle { get; set; }

        /// <summary>
        /// If no title set then default title is used
        /// </summary>
        string DefaultTitle { get; set; }

        /// <summary>
        /// Triggers when DefaultTitle value has changed
        /// </summary>
        event System.Action DefaultTitleChanged;

        /// <summary>
        /// Triggers when UserTitle value has changed
        /// </summary>
        event System.Action UserTitleChanged;
    }
}
