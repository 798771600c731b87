using ModelInterface;
using DALTEDOR.Collections.Collections.Entity;

namespace DALTEDOR.Model.PanelFinders
{
    public partial class PanelFinderObsolete : EntityIdTitle, IPanelFinderObsolete
    {
    }
}
