/*
 * Fills weld parts' HotSpotNodesData from the full list of hot spot locations on the model,
 * computing that list first when it is missing. For each weld node, every location on that node is
 * matched to the parts it belongs to. A location whose first adjacent node is a weld tip goes to
 * the weld's tip list instead. When a part already holds data for the node, the two locations are
 * compared and the loser is kept in UnhandledHsls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelInterface.Elements;
using ModelInterface.HotSpotLocationFinder;
using ModelInterface.Weld_Finder;

namespace DALTEDOR.Model.Tools
{
    [Obsolete]
    class RegularHotSpotAllocatorReverse : RegularHotSpotAllocatorBase
    {
        /// <summary>
        /// Collects locations rejected for tips or by the comparison.
        /// </summary>
        private List<IHotSpotLocation> UnhandledHsls { get; set; }

        public RegularHotSpotAllocatorReverse(IHotSpotLocationFinder hotSpotLocationFinder) : base(hotSpotLocationFinder)
        {
            UnhandledHsls = new List<IHotSpotLocation>();
        }

        public override void LocateHotSpotLocations()
        {
            if (AllHotSpotLocationsOnModel == null)
                HotSpotLocationFinder.FindAllHotSpotLocationsOnModel();

            foreach (var weld in WeldFinder.Welds)
            {
                if (weld.IsWeldProblematic(Model))
                    continue;

                foreach (var weldNodeId in weld.NodeIDs)
                {
                    HandleWeldNodeInWeld(weldNodeId, weld);
                }
            }
        }

        private void HandleWeldNodeInWeld(int weldNodeId, IWeld weld)
        {
            // Matches by weld node id only, across all locations on the model.
            var hslsRelatedToWeldNode = AllHotSpotLocationsOnModel.Where(hsl => hsl.WeldNodeId == weldNodeId).ToList();
            foreach (var hsl in hslsRelatedToWeldNode)
            {
                var firstAdjNode = hsl.AdjacentNodes[0];
                var secondAdjNode = (hsl.AdjacentNodes.Count >= 2) ? hsl.AdjacentNodes[1] : new AdjacentNode(0, 0, 0);

                // Parts are chosen per location, so one location can be written into several
                // parts.
                var soughtAfterWeldParts = GetSoughtAfterWeldParts(weld, firstAdjNode, secondAdjNode);

                foreach (var soughtAfterWeldPart in soughtAfterWeldParts)
                {
                    // The dictionary is created lazily so the Add below has somewhere to go.
                    if(soughtAfterWeldPart.HotSpotNodesData==null)
                        soughtAfterWeldPart.HotSpotNodesData=new Dictionary<int, IAdjacentNode[]>();

                    // The tip test is made inside the part loop, after the first part's dictionary
                    // may have been created. The break ensures a tip location is handed over once
                    // and is never stored in part data.
                    if (weld.WeldTipsNodes.Contains(hsl.AdjacentNodes[0].Id))
                    {
                        HandleTipHotSpotLocation(weld, hsl);
                        break;
                    }

                    if (soughtAfterWeldPart.HotSpotNodesData.TryGetValue(hsl.WeldNodeId, out var existingValues))
                    {
                        HandleCaseHslAlreadyExists(hsl, existingValues, soughtAfterWeldPart);
                    }
                    else
                    {
                        // First location for this node in this part is stored directly.
                        soughtAfterWeldPart.HotSpotNodesData.Add(hsl.WeldNodeId, ConvertToArray2(hsl.AdjacentNodes));
                    }
                }
            }
        }

        /// <summary>
        /// Same membership test as the forward allocator, except the weld node itself is not
        /// required to be in the element.
        /// </summary>
        private List<IWeldPart> GetSoughtAfterWeldParts(IWeld weld, IAdjacentNode firstAdjNode, IAdjacentNode secondAdjNode)
        {
            var soughtAfterWeldPart = weld.WeldParts.Where(wp => wp.ElementIds.Any(elemId =>
            {
                var element = Model.Elements.GetById(elemId);
                if (!weld.NodeIDs.Contains(firstAdjNode.Id) && !weld.NodeIDs.Contains(secondAdjNode.Id) && element.NodesIDs.Contains(firstAdjNode.Id))
                    return true;
                 
                return false;
            })).ToList();
            return soughtAfterWeldPart;
        }

        private void HandleTipHotSpotLocation(IWeld weld, IHotSpotLocation hsl)
        {
            // The location joins the weld's tip list only if no weld contains both its weld node
            // and its first adjacent node.
            if (!WeldFinder.Welds.Any(w => w.NodeIDs.Contains(hsl.WeldNodeId) && w.NodeIDs.Contains(hsl.AdjacentNodes[0].Id)))
            {
                weld.TipHotSpotLocations.Add(hsl);
            }
            else
            {
                UnhandledHsls.Add(hsl);
            }
        }

        private void HandleCaseHslAlreadyExists(IHotSpotLocation hsl, IAdjacentNode[] existingValues, IWeldPart soughtAfterWeldPart)
        {
            // When the stored entry has the same first adjacent node and its second slot has Id 0,
            // the new location replaces it without comparison.
            if (existingValues[0].Id == hsl.AdjacentNodes[0].Id && existingValues[1].Id == 0)
            {
                // Remove precedes Add because Dictionary.Add throws on an existing key.
                soughtAfterWeldPart.HotSpotNodesData.Remove(hsl.WeldNodeId);
                soughtAfterWeldPart.HotSpotNodesData.Add(hsl.WeldNodeId, ConvertToArray2(hsl.AdjacentNodes));
                return;
            }

            if (IsNewHslBetterThanExisting(hsl.AdjacentNodes, existingValues))
            {
                soughtAfterWeldPart.HotSpotNodesData.Remove(hsl.WeldNodeId);
                soughtAfterWeldPart.HotSpotNodesData.Add(hsl.WeldNodeId, ConvertToArray2(hsl.AdjacentNodes));
            }
            else
            {
                UnhandledHsls.Add(hsl);
            }
        }

        /// <summary>
        /// The new location wins if its first angle is nearer 90, as with existing 60 against new
        /// 80 (30 against 10). It also wins if both have two nodes, the first angles match within
        /// 1e-10, and the new second angle is nearer 90 than the existing first angle.
        /// </summary>
        private bool IsNewHslBetterThanExisting(List<IAdjacentNode> newValues, IAdjacentNode[] existingValues)
        {
            return Math.Abs(existingValues[0].Angle - 90) > Math.Abs(newValues[0].Angle - 90) || 
                       (existingValues.Length == 2 && newValues.Count == 2 && existingValues[0].Angle.IsEqual(newValues[0].Angle, 1e-10) 
                                                   && Math.Abs(existingValues[0].Angle - 90) > Math.Abs(newValues[1].Angle - 90));
        }
    }
}
