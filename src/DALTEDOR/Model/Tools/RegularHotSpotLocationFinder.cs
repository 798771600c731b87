/*
 * Handles every weld by pairing the weld nodes of each weld element and searching for candidates
 * from both ends of each pair with RegularCandidatePairsFinder. Before allocating through
 * RegularHotSpotAllocatorForward, it clears each weld part's HotSpotNodesData.
 */
using System.Collections.Generic;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;
using ModelInterface.HotSpotLocationFinder;
using ModelInterface.Node;
using ModelInterface.Weld_Finder;

namespace DALTEDOR.Model.Tools
{
    public class RegularHotSpotLocationFinder : HotSpotLocationFinderBase
    {
        public RegularHotSpotLocationFinder(IModel model, IWeldFinder weldFinder) : base(model, weldFinder)
        {
        }

        protected override void ClearOldAllocatedData()
        {
            foreach (IWeld weld in WeldFinder.Welds)
            {
                foreach (IWeldPart weldPart in weld.WeldParts)
                {
                    // HotSpotNodesData must be non-null on every weld part, because it is cleared
                    // here without a check.
                    weldPart.HotSpotNodesData.Clear();
                }
            }
        }

        protected override IHotSpotAllocator GetHotSpotAllocator()
        {
            return new RegularHotSpotAllocatorForward(this);
        }

        protected override NodePairsListForWeld FindNodePairs(IWeld weld)
        {
            List<int> elementsIds = weld.ElementsIds;
            List<int> nodeIdsOnWeld = weld.NodeIDs;
            NodePairsListForWeld weldNodePairs = new NodePairsListForWeld() {Weld = weld};
            
            // elemId is a position in ElementsIds, not an element id; the actual id is read
            // through the index.
            for (int elemId = 0; elemId < elementsIds.Count; elemId++)
            {
                //a weld 2d element such as Rbetween triangle (2 corners + 2 intermediate)
                //a weld 3d element such as CBAR

                int[] cornerNodelem = Model.Elements.GetById(elementsIds[elemId]).NodesIDs;
                // Keeps the first two nodes of the element that lie on the weld, in the element's
                // node order, and ignores any others. For example, nodes [10,11,12,13] with 11 and
                // 13 on the weld give the pair [11,13].
                int[] tmpWeldNodePair = new int[2];
                int tmpCount = 0;
                for (int i = 0; i < cornerNodelem.Length; i++)
                {
                    if (nodeIdsOnWeld.Contains(cornerNodelem[i]))
                    {
                        if (tmpCount < 2)
                        {
                            tmpWeldNodePair[tmpCount] = cornerNodelem[i];
                            tmpCount++;
                        }
                    }
                }

                // A pair already stored in either order is not added again, and an element with
                // exactly one node on the weld adds no pair.
                if (!IsNodePairSimilar(weldNodePairs, tmpWeldNodePair))
                {
                    if (tmpCount != 1)
                    {
                        weldNodePairs.Add(tmpWeldNodePair);
                    }
                }
            }

            return weldNodePairs;
        }
        protected override List<IHotSpotLocation> FindNearbyNodesForOneWeld(NodePairsListForWeld weldNodePairs)
        {
            List<IHotSpotLocation> nearbyWeldNodeNodesList = new List<IHotSpotLocation>();

            for (int i = 0; i < weldNodePairs.Count; i++)
            {
                INode firstNodeOfPair = Model.Nodes.GetById(weldNodePairs[i][0]);
                INode secondNodeOfPair = Model.Nodes.GetById(weldNodePairs[i][1]);
                
                // Each pair is searched from both ends: first with the vector from the first node
                // to the second around the second node, then reversed around the first node.
                CheckEveryWeldNodePairForNearbyNodes(secondNodeOfPair, firstNodeOfPair, weldNodePairs.Weld, nearbyWeldNodeNodesList);
                CheckEveryWeldNodePairForNearbyNodes(firstNodeOfPair, secondNodeOfPair, weldNodePairs.Weld, nearbyWeldNodeNodesList);
            }

            return nearbyWeldNodeNodesList;
        }
        protected override CandidatePairsFinderBase GetCandidatePairsFinder(double[] weldVectors)
        {
            return new RegularCandidatePairsFinder(Model, weldVectors);
        }

        protected override bool ShouldWeldBeHandled(IWeld weld)
        {
            // Every weld is handled.
            return true;
        }
    }
}
