/*
 * Describes hot-spot locations around welds. Each location ties a weld node id to adjacent nodes
 * measured by angle and distance, and an element-node variant records two element/node id pairs.
 * The finder works on a model and a weld finder and keeps candidate locations grouped under an
 * integer key. It can find locations across the whole model, on welds, or for a single weld node.
 */
using System.Collections.Generic;
using ModelInterface.Weld_Finder;

namespace ModelInterface.HotSpotLocationFinder
{
    public interface IAdjacentNode
    {
        int Id { get; set; }
        double Angle { get; set; }
        double Distance { get; set; }
    }

    public interface IElementNodeHotSpotLocation
    {
        int WeldNodeId { get; }
        IElementNodeIdsPair FirstElementNodePair { get; }
        IElementNodeIdsPair SecondElementNodePair { get; }
    }

    public interface IElementNodeIdsPair
    {
        int ElementId { get; }
        int NodeId { get; }
    }

    public interface IHotSpotAllocator
    {
        void LocateHotSpotLocations();
    }

    public interface IHotSpotLocation
    {
        int WeldNodeId { get; set; }
        List<IAdjacentNode> AdjacentNodes { get; set; }
    }

    public interface IHotSpotLocationFinder
    {
        List<IHotSpotLocation> AllHotSpotLocationsOnModel { get; }
        IModel Model { get; }
        IWeldFinder WeldFinder { get; }
        Dictionary<int, List<IHotSpotLocation>> CandidateHsls { get; }
        void FindAllHotSpotLocationsOnModel();
        void LocateHotSpotLocationsOnWelds();
        List<IAdjacentNode> GetAllHotSpotNodesIdsForWeldNode(int weldNodeId);
    }
}
