/*
 * Bundles three lists of ILocation with IsMeshOk and IsSameElements flags;
 * IWeldPart.GetHotSpotReferencePoints returns this type.
 */
using ModelInterface.Node;
using System.Collections.Generic;

namespace ModelInterface.Weld_Finder
{
    public interface IHotSpotLocationsAndMeshCheck
    {
        List<Node.ILocation> Locations1 { get; }
        List<Node.ILocation> Locations2 { get; }
        List<Node.ILocation> Locations3 { get; }
        bool IsMeshOk { get; }
        bool IsSameElements { get; }
    }
}
