/*
 * Configures the shared hot spot location search for weld ends. Only open welds with at least two
 * nodes are handled. Each such weld gets two node pairs, one per tip, and nearby nodes are
 * searched for each pair with a TipCandidatePairsFinder. Earlier tip results are cleared from
 * every weld, and allocation is handed to a TipHotSpotAllocator built on this finder.
 */
using System.Collections.Generic;
using ModelInterface;
using ModelInterface.HotSpotLocationFinder;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;

namespace DALTEDOR.Model.Tools
{
    public class TipHotSpotLocationFinder : HotSpotLocationFinderBase
    {
        public TipHotSpotLocationFinder(IModel model, IWeldFinder weldFinder)
            : base(model, weldFinder)
        {
        }
        private bool IsWeldClosed(IWeld weld)
        {
            return weld.GetIsWeldCircular(Model);
        }

        protected override void ClearOldAllocatedData()
        {
            foreach (var weld in WeldFinder.Welds)
            {
                // Clears tip lists on all welds, including ones ShouldWeldBeHandled later rejects.
                weld.TipHotSpotLocations.Clear();
            }
        }

        protected override IHotSpotAllocator GetHotSpotAllocator()
        {
            return new TipHotSpotAllocator(this);
        }
        protected override NodePairsListForWeld FindNodePairs(IWeld weld)
        {
            var nodePairsForWeld = new NodePairsListForWeld { Weld = weld };
            // Each pair is stored inner node first, tip second. For nodes [5,6,7,8] the pairs are
            // [6,5] and [7,8]. For a two-node weld [5,6] they are [6,5] and [5,6].
            var firstWeldTipNodePair = new[] { weld.NodeIDs[1], weld.NodeIDs[0] };
            var secondWeldTipNodePair = new[] { weld.NodeIDs[weld.NodeIDs.Count - 2], weld.NodeIDs[weld.NodeIDs.Count - 1] };
            nodePairsForWeld.Add(firstWeldTipNodePair);
            nodePairsForWeld.Add(secondWeldTipNodePair);
           
            return nodePairsForWeld;
        }


        protected override List<IHotSpotLocation> FindNearbyNodesForOneWeld(NodePairsListForWeld weldNodePairs)
        {
            var candidateHsLs = new List<IHotSpotLocation>();
            for (int j = 0; j < weldNodePairs.Count; j++)
            {
                // Index 0 (inner) becomes n2 and index 1 (tip) becomes n1, so the check receives
                // the tip node first.
                INode n2 = Model.Nodes.GetById(weldNodePairs[j][0]);
                INode n1 = Model.Nodes.GetById(weldNodePairs[j][1]);
                CheckEveryWeldNodePairForNearbyNodes(n1, n2, weldNodePairs.Weld, candidateHsLs);
            }
            return candidateHsLs;
        }

        protected override CandidatePairsFinderBase GetCandidatePairsFinder(double[] weldVector)
        {
            return new TipCandidatePairsFinder(Model, weldVector);
        }


        protected override bool ShouldWeldBeHandled(IWeld weld)
        {
            // At least two nodes are required because FindNodePairs reads indices 1 and Count-2.
            return !IsWeldClosed(weld) && weld.NodeIDs != null && weld.NodeIDs.Count >= 2;            
        }
    }
}
