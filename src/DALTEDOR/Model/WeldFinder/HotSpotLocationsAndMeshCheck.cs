/*
 * Plain settable container for three location lists and the IsMeshOk and IsSameElements flags,
 * with no logic of its own; callers fill and read every member.
 */
using ModelInterface.Node;
using ModelInterface.Weld_Finder;
using System.Collections.Generic;

namespace DALTEDOR.Model.WeldFinder
{
    public class HotSpotLocationsAndMeshCheck : IHotSpotLocationsAndMeshCheck
    {
        public List<ILocation> Locations1 { get; set; }
        public List<ILocation> Locations2 { get; set; }
        public List<ILocation> Locations3 { get; set; }
        public bool IsMeshOk { get; set; }

        public bool IsSameElements { get; set; }
    }
}
