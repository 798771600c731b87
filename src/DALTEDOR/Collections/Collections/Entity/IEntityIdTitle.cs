using Common;

namespace DALTEDOR.Collections.Collections.Entity
{
    /// <summary>
    /// Delegate defines title changed event
    /// </summary>
    /// <param name="entity">The entity that has changed its title</param>
    public delegate void TitleUpdatedEventHandler(IEntityIdTitle entity);

    /// <summary>
    /// Interface with identifiable and titled entities
    /// </summary>
    public interface IEntityIdTitle : IEntityId, ITitle
    {
        /// <summary>
        /// Id and Title
        /// </summary>
        string IdTitle { get; }

        /// <summary>
        /// Description of the entity 
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Entity type together with the (Id.. title) in the format of ([Type] '[ID]..[Title]')
        /// </summary>
        string EntityTypeIdTitle { get; }

        /// <summary>
        /// If no title set then default title is used
        /// </summary>
        string DefaultTitle { get; }


        /// <summary>
        /// Overridden by derived class to trigger the event when title is changed
        /// </summary>
        void OnTitleChanged();

        /// <summary>
        /// Event that triggers when title changed
        /// </summary>
        event TitleUpdatedEventHandler TitleChanged;

        /// <summary>
        /// Get id and title of the entity
        /// </summary>
        /// <returns>Name of the entity</returns>
        IdTitleStruct GetIdTitle();
    }
}
