/*
 * A section entity that also belongs to a panel, with a settable owner panel and a short owner
 * description.
 */
using DALTEDOR.Collections.Collections.Entity;

namespace ModelInterface.Stiffened_Panel_Finder
{
    public interface IPanelFinderPanelEntity :IPanelFinderSectionEntity
    {
        IPanelFinderPanel OwnerPanel { get; set; }

        string GetOwnerShortDescription();
    }
}
