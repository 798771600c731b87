/*
 * Exposes the sections through a getter only, though the returned List itself stays changeable.
 */
using System.Collections.Generic;

namespace ModelInterface.Stiffened_Panel_Finder
{
    public interface ISectionList
    {
        List<IPanelFinderSection> Sections { get; }
    }
}
