/*
 * An entity owned by a section, with a user title and a user-defined flag. It refreshes its
 * elements from a model under panel finder settings, and its result comes back through the
 * isChanged ref flag.
 */
using  DALTEDOR.Collections.Collections.Entity;

namespace ModelInterface.Stiffened_Panel_Finder
{
    public interface IPanelFinderSectionEntity :IEntityIdTitleSelection
    {
        IPanelFinderSection OwnerSection { get; }
        string UserTitle { get; set; }
        bool IsUserDefined { get; set; }

        void UpdateElements(IModel model, ref bool isChanged, IPanelFinderSettings settings);
    }
}
