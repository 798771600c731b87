/*
 * Finds candidate hot spot locations around welds through a fixed pipeline in which subclasses
 * decide which welds to handle, turn each weld into node pairs and turn those pairs into candidate
 * locations. The base keys the candidates by weld id in CandidateHsls, then flattens them with
 * duplicates removed into AllHotSpotLocationsOnModel. LocateHotSpotLocationsOnWelds is a separate
 * step that clears old allocations and hands the work to an allocator the subclass supplies.
 * GetAllHotSpotNodesIdsForWeldNode runs the search on first use if it has not run yet.
 */
using System;
using System.Collections.Generic;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;
using ModelInterface.HotSpotLocationFinder;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;
using System.Linq;
using HslKey = System.Tuple<int, string>;

namespace DALTEDOR.Model.Tools
{
    public abstract class HotSpotLocationFinderBase : IHotSpotLocationFinder
    {
        #region abstract methods/ Concrete implementations are in child classes

        /// <summary>
        /// Clears the HotSpot Locations on welds
        /// </summary>
        protected abstract void ClearOldAllocatedData();

        /// <summary>
        /// gets the relevant strategy object that will choose the correct HotSpot Location from Candidates HSL pair
        /// </summary>
        /// <returns></returns>
        protected abstract IHotSpotAllocator GetHotSpotAllocator();

        /// <summary>
        /// Called for each direction of each node pair with the vector between its two nodes; the
        /// returned finder does the geometric search for candidates.
        /// </summary>
        protected abstract CandidatePairsFinderBase GetCandidatePairsFinder(double[] weldVector);

        /// <summary>
        /// The returned list must have Weld set, because FindAllNearbyWeldNodeNodes keys its
        /// results by Weld.Id.
        /// </summary>
        protected abstract NodePairsListForWeld FindNodePairs(IWeld weld);

        /// <summary>
        /// A weld that returns false is skipped entirely and gets no entry in CandidateHsls.
        /// </summary>
        protected abstract bool ShouldWeldBeHandled(IWeld weld);

        protected abstract List<IHotSpotLocation> FindNearbyNodesForOneWeld(NodePairsListForWeld weldNodePairs);

        #endregion

        public IModel Model { get; private set; }

        /// <summary>
        /// WeldFinder>Welds>WeldPart
        /// HotSpotLocations are located on WeldParts
        /// </summary>
        public IWeldFinder WeldFinder { get; private set; }

        /// <summary>
        /// Stays null until FindAllHotSpotLocationsOnModel runs; GetAllHotSpotNodesIdsForWeldNode
        /// uses that null to start the search.
        /// </summary>
        public List<IHotSpotLocation> AllHotSpotLocationsOnModel { get; private set; }

        //for each weld, we hold the candidate hot spot locations
        public Dictionary<int, List<IHotSpotLocation>> CandidateHsls { get; private set; }
        

        /// <summary>
        /// Only stores references, so CandidateHsls and AllHotSpotLocationsOnModel remain null
        /// until FindAllHotSpotLocationsOnModel is called.
        /// </summary>
        protected HotSpotLocationFinderBase(IModel model, IWeldFinder weldFinder)
        {
            Model = model;
            WeldFinder = weldFinder;
        }

        /// <summary>
        /// Each call rebuilds both collections from scratch and replaces any earlier results; the
        /// steps must run in this order because each one consumes the previous one's output.
        /// </summary>
        public void FindAllHotSpotLocationsOnModel()
        {
            List<NodePairsListForWeld> allNodePairsForEachWeld = FindAllNodePairsForEachWeld();
            CandidateHsls = FindAllNearbyWeldNodeNodes(allNodePairsForEachWeld);
            AllHotSpotLocationsOnModel = GetAllNearbyWeldNodeNodesList(CandidateHsls);
        }

        public List<IAdjacentNode> GetAllHotSpotNodesIdsForWeldNode(int weldNodeId)
        {
            // Lazy start: the first query runs the whole search, and later queries reuse the
            // stored list.
            if (AllHotSpotLocationsOnModel == null) FindAllHotSpotLocationsOnModel();

            // The weld node itself always comes first, so the result is never empty even when no
            // location matches. For example, node 12 with locations whose adjacent nodes are {5,6}
            // and {7} yields 12, 5, 6, 7, and repeats across locations are not removed.
            List<IAdjacentNode> hotSpotNodesIds = new List<IAdjacentNode>() { new AdjacentNode(weldNodeId, 0, 0) };
            IEnumerable<IHotSpotLocation> foundHotSpotLocations = AllHotSpotLocationsOnModel.Where(t =>
                t.WeldNodeId == weldNodeId);

            foreach (IHotSpotLocation hotSpotLocation in foundHotSpotLocations)
            {
                hotSpotNodesIds.AddRange(hotSpotLocation.AdjacentNodes);
            }

            return hotSpotNodesIds;
        }

        /// <summary>
        /// Find regular HotSpot Locations
        /// </summary>
        public void LocateHotSpotLocationsOnWelds()
        {
            // Clearing first means the allocator starts from empty per-part data instead of adding
            // to the results of an earlier run.
            ClearOldAllocatedData();
            IHotSpotAllocator allocator = GetHotSpotAllocator();
            allocator.LocateHotSpotLocations();
        }

        /// <summary>
        /// iterrating all elems on the weld, get all the corner node ids 
        /// </summary>
        /// <returns></returns>
        private List<NodePairsListForWeld> FindAllNodePairsForEachWeld()
        {
            // Welds keep the order in which WeldFinder.Welds yields them, and only the welds that
            // ShouldWeldBeHandled accepts are included.
            List<NodePairsListForWeld> allNodePairsForEachWeld = new List<NodePairsListForWeld>();
            foreach (IWeld weld in WeldFinder.Welds)
            {
                if (ShouldWeldBeHandled(weld))
                {
                    NodePairsListForWeld weldNodePairs = FindNodePairs(weld);
                    allNodePairsForEachWeld.Add(weldNodePairs);
                }
            }
            
            return allNodePairsForEachWeld;
        }

        private Dictionary<int, List<IHotSpotLocation>> FindAllNearbyWeldNodeNodes(List<NodePairsListForWeld> allNodePairsForEachWeld)
        {
            Dictionary<int, List<IHotSpotLocation>> allNearbyWeldNodeNodes = new Dictionary<int, List<IHotSpotLocation>>();
            for (int iweld = 0; iweld < allNodePairsForEachWeld.Count; iweld++)
            {
                NodePairsListForWeld weldNodePairs = allNodePairsForEachWeld[iweld];
                List<IHotSpotLocation> nearbyWeldNodeNodesList = FindNearbyNodesForOneWeld(weldNodePairs);
                // Dictionary.Add throws ArgumentException if two pair lists carry the same weld
                // id, so each weld may appear at most once.
                allNearbyWeldNodeNodes.Add(weldNodePairs.Weld.Id, nearbyWeldNodeNodesList);
            }

            return allNearbyWeldNodeNodes;
        }

        /// <summary>
        /// Concatenates every weld's candidates in dictionary enumeration order, then drops entries
        /// with the same weld node and adjacent set, so a location found from two welds appears
        /// once.
        /// </summary>
        private List<IHotSpotLocation> GetAllNearbyWeldNodeNodesList(
            Dictionary<int, List<IHotSpotLocation>> allNearbyWeldNodeNodes)
        {
            List<IHotSpotLocation> allHotSpotLocations = new List<IHotSpotLocation>();
            foreach (var keyValuePair in allNearbyWeldNodeNodes)
            {
                for (int i = 0; i < keyValuePair.Value.Count; i++)
                {
                    allHotSpotLocations.Add(keyValuePair.Value[i]);
                }
            }

            return DeleteAllDuplicates(allHotSpotLocations);
        }

        /// <summary>
        /// Returns true if the pair is already present as is or reversed. For example, with [4,9]
        /// stored, both [4,9] and [9,4] give true and [4,5] gives false, while an empty list always
        /// gives false. Each array must hold at least two items, because indexes 0 and 1 are read.
        /// </summary>
        protected bool IsNodePairSimilar(List<int[]> weldNodePairs, int[] weldNodePair)
        {
            bool pairAlreadyExist = false;
            bool isReverse = false;
            for (int i = 0; i < weldNodePairs.Count; i++)
            {
                if (weldNodePairs[i].SequenceEqual(weldNodePair))
                    pairAlreadyExist = true;
                var x = weldNodePairs[i][0] == weldNodePair[1];
                var y = weldNodePairs[i][1] == weldNodePair[0];

                if (x && y)
                    isReverse = true;
            }

            return pairAlreadyExist || isReverse;
        }

        /// <summary>
        /// The vector points from the first node to the second, and the search runs around
        /// secondNodeOfPair, limited by the weld's node ids. For example, first (0,0,0) and second
        /// (1,2,0) give vector (1,2,0), and the results are appended to the caller's list.
        /// </summary>
        protected void CheckEveryWeldNodePairForNearbyNodes(INode secondNodeOfPair, INode firstNodeOfPair,
            IWeld targetWeld, List<IHotSpotLocation> nearbyWeldNodeNodesList)
        {
            double[] weldVector = new double[]
                {secondNodeOfPair.X - firstNodeOfPair.X, secondNodeOfPair.Y - firstNodeOfPair.Y, secondNodeOfPair.Z - firstNodeOfPair.Z};
            
            CandidatePairsFinderBase strategy = GetCandidatePairsFinder(weldVector);
            nearbyWeldNodeNodesList.AddRange(strategy.FindCandidateHotSpots(secondNodeOfPair.Id, targetWeld.NodeIDs));
        }

        /// <summary>
        /// deletes entry with same weldNodeId and with same adjacentNodes - regardless of the order
        /// </summary>
        /// <param name="nearbyWeldNodeNodesList"></param>
        private List<IHotSpotLocation> DeleteAllDuplicates(List<IHotSpotLocation> nearbyWeldNodeNodesList)
        {
            // The key is the weld node id plus the sorted adjacent ids, so order does
            // not matter. Example: adjacent {3,7} and {7,3} both give "3,7". Different sets, such
            // as {2,8}, stay separate entries; within a group the first one wins.
            var distinctHsls = nearbyWeldNodeNodesList
                .GroupBy(x => new HslKey(x.WeldNodeId, string.Join(",", x.AdjacentNodes.Select(t => t.Id).OrderBy(t => t))))
                .Select(y => y.First());

            // GroupBy yields groups in the order their first member appears, so the survivors keep
            // their original relative order.
            return distinctHsls.ToList();
        }
    }

}
