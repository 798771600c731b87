/*
 * Picks at most one hot spot location for each end of every non-problematic weld, from the
 * candidates stored for that weld. The choice is appended to the weld's TipHotSpotLocations. Welds
 * without candidates are skipped.
 */
using System;
using System.Linq;
using ModelInterface.HotSpotLocationFinder;
using ModelInterface.Weld_Finder;

namespace DALTEDOR.Model.Tools
{
    internal class TipHotSpotAllocator : HotSpotAllocatorBase
    {
        public TipHotSpotAllocator(IHotSpotLocationFinder hotSpotLocationFinder) : base(hotSpotLocationFinder)
        {
        }

        public override void LocateHotSpotLocations()
        {
            foreach (var weld in WeldFinder.Welds)
            {
                if (weld.IsWeldProblematic(Model))
                    continue;

                if (!HotSpotLocationFinder.CandidateHsls.TryGetValue(weld.Id, out var candidateHsls))
                    continue;

                // Tips are the first and last node ids. For a one-node weld both are the same
                // node.
                var weldTipNodes = new[]{weld.NodeIDs[0], 
                                         weld.NodeIDs[weld.NodeIDs.Count - 1]};

                foreach (var tipNodeId in weldTipNodes)
                {
                    // Prefers more adjacent nodes, then the smallest absolute first angle, then
                    // the smallest absolute second angle. Single-node candidates sort last on that
                    // final key.
                    var closestHslToTip = candidateHsls.Where(hsl => hsl.WeldNodeId == tipNodeId)
                        .OrderByDescending(hsl => hsl.AdjacentNodes.Count)
                        .ThenBy(hsl => DirectionMeasure(hsl.AdjacentNodes[0].Angle))
                        .ThenBy(hsl => hsl.AdjacentNodes.Count > 1 ? DirectionMeasure(hsl.AdjacentNodes[1].Angle) : double.MaxValue)
                        .FirstOrDefault();

                    if(closestHslToTip!=null && !IsHslInAnyOtherWeld(closestHslToTip))
                        weld.TipHotSpotLocations.Add(closestHslToTip);
                }
            }
        }

        /// <summary>
        /// True when some weld contains the first adjacent node and, if a second node with a
        /// non-zero Id exists, that node too.
        /// </summary>
        private bool IsHslInAnyOtherWeld(IHotSpotLocation hsl)
        {
            return WeldFinder.Welds.Any(w =>
                w.NodeIDs.Contains(hsl.AdjacentNodes[0].Id) &&
                (!(hsl.AdjacentNodes.Count >= 2 && hsl.AdjacentNodes[1].Id != 0) || w.NodeIDs.Contains(hsl.AdjacentNodes[1].Id)));
        }

        /// <summary>
        /// Unlike the regular allocator, this measures distance from zero: -20 and 20 both give 20.
        /// </summary>
        public static double DirectionMeasure(double angle)
        {
            return Math.Abs(angle);
        }
    }
}
