/*
 * Assigns one hot spot location to each node of each weld part, taking the candidates the finder
 * stored for each weld. Welds marked problematic are skipped. For every part and weld node, the
 * candidates on that node that belong to the part are ranked, and the best one is written as a
 * two-slot adjacent-node array into the part's HotSpotNodesData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelInterface.HotSpotLocationFinder;
using ModelInterface.Weld_Finder;

namespace DALTEDOR.Model.Tools
{
    abstract class RegularHotSpotAllocatorBase : HotSpotAllocatorBase
    {
        protected RegularHotSpotAllocatorBase(IHotSpotLocationFinder hotSpotLocationFinder) : base(hotSpotLocationFinder)
        {
        }

        /// <summary>
        /// Expects at least one entry, since list[0] is read unconditionally. When the list has
        /// only one entry, slot 1 is filled with a node built from three zeros.
        /// </summary>
        protected IAdjacentNode[] ConvertToArray2(List<IAdjacentNode> list)
        {
            IAdjacentNode[] retArray = new IAdjacentNode[2];
            retArray[0] = list[0];
            retArray[1] = list.Count >= 2 ? list[1] : new AdjacentNode(0, 0, 0);
            return retArray;
        }
    }
    class RegularHotSpotAllocatorForward : RegularHotSpotAllocatorBase
    {
        public RegularHotSpotAllocatorForward(IHotSpotLocationFinder hotSpotLocationFinder) : base(hotSpotLocationFinder)
        {
        }
        public override void LocateHotSpotLocations()
        {
            foreach (var weld in WeldFinder.Welds)
            {
                if (weld.IsWeldProblematic(Model))
                    continue;

                foreach (var weldPart in weld.WeldParts)
                {
                    foreach (var weldNodeId in weld.NodeIDs)
                    {
                        // The lookup runs once per weld node. A weld with no entry in
                        // CandidateHsls aborts the whole allocation with an exception instead of
                        // being skipped.
                        if (!HotSpotLocationFinder.CandidateHsls.TryGetValue(weld.Id, out var candidateHsls))
                            throw new NotImplementedException($"Weld {weld.Id} has not been handled during candidates selection.");

                        // Ranking: candidates with more adjacent nodes come first. Next, the first
                        // angle closest to 90 wins. Last, the smallest gap between the first two
                        // angles wins, and single-node candidates get double.MaxValue so they lose
                        // that tie. Example: first angles 85 and 100 give measures 5 and 10, so 85
                        // is taken.
                        var closestHslToWeldNode =
                            candidateHsls.Where(hsl => hsl.WeldNodeId == weldNodeId && Contains(weldPart, hsl))
                                .OrderByDescending(hsl => hsl.AdjacentNodes.Count)
                                .ThenBy(hsl => DirectionMeasure(hsl.AdjacentNodes[0].Angle))
                                .ThenBy(hsl => hsl.AdjacentNodes.Count > 1 ? Math.Abs(hsl.AdjacentNodes[0].Angle - hsl.AdjacentNodes[1].Angle) : double.MaxValue)
                                .FirstOrDefault();

                        if (closestHslToWeldNode != null)
                        {
                            // The indexer overwrites any earlier entry for this node rather than
                            // throwing.
                            weldPart.HotSpotNodesData[weldNodeId] = ConvertToArray2(closestHslToWeldNode.AdjacentNodes);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A candidate belongs to the part when neither of its first two adjacent nodes lies on the
        /// parent weld, and some element of the part holds both its first adjacent node and its
        /// weld node.
        /// </summary>
        private bool Contains(IWeldPart weldPart, IHotSpotLocation hsl)
        {
            return weldPart.ElementIds.Any(elId =>
            {
                var element = Model.Elements.GetById(elId);
                var firstAdjNode = hsl.AdjacentNodes[0];
                var secondAdjNode = (hsl.AdjacentNodes.Count >= 2) ? hsl.AdjacentNodes[1] : new AdjacentNode(0, 0, 0);
                bool condition = !weldPart.ParentWeld.NodeIDs.Contains(firstAdjNode.Id)
                                 && !weldPart.ParentWeld.NodeIDs.Contains(secondAdjNode.Id)
                                 && element.NodesIDs.Contains(firstAdjNode.Id)
                                 && element.NodesIDs.Contains(hsl.WeldNodeId);
                return condition;
            });
        }


        /// <summary>
        /// Distance from a right angle: 75 and 105 both give 15.
        /// </summary>
        public static double DirectionMeasure(double angle)
        {
            return Math.Abs(angle - 90);
        }
    }
}
