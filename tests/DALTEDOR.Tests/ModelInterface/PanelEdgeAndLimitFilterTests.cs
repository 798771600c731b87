/*
 * Checks panel edges, which join node chains, compare regardless of direction and save to a binary
 * stream. Also checks a node pair updated against a model. Limit filters are tested passing or
 * rejecting values by a limit type, two bounds and an absolute-value flag, and being cloned,
 * edited and compared.
 */
using System.Collections.Generic;
using System.IO;
using ModelInterface;
using ModelInterface.Node;
using ModelInterface.StressGradient;
using Xunit;

namespace DALTEDOR.Tests
{
    public class PanelEdgeAndLimitFilterTests
    {
        [Fact]
        public void EdgesJoinAtSharedCornerAndCompareReversed()
        {
            // The chains 3-2-1 and 5-4-3 share end node 3, so joining them gives 1 to 5, with 3
            // inside the chain rather than at an end.
            var joined = PanelEdge.ConnectEges(new PanelEdge(new List<int> { 3, 2, 1 }), new PanelEdge(new List<int> { 5, 4, 3 }));
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, joined.NodesIds);
            Assert.True(joined.AreNodesEnds(5, 1));
            // The edge 5-9 touches only at the end node 5.
            Assert.True(joined.IsEdgeConnectedByOneCorner(new PanelEdge(new List<int> { 5, 9 })));
            Assert.False(joined.IsEndNode(3));

            var reversed = new PanelEdge(new List<int> { 5, 4, 3, 2, 1 });
            // The same nodes in reverse count as equal and hash alike, while a different Length
            // breaks equality.
            Assert.Equal(joined, reversed);
            Assert.Equal(joined.GetHashCode(), reversed.GetHashCode());
            reversed.Length = 2;
            Assert.NotEqual(joined, reversed);
        }

        [Fact]
        public void EdgeSavesAndLoads()
        {
            var edge = new PanelEdge(new List<int> { 7, 8 }) { Length = 2.5f, StartLocation = new Location(1, 2, 3) };
            var stream = new MemoryStream();
            Assert.True(edge.Save(new BinaryWriter(stream)));
            stream.Position = 0;

            var loaded = new PanelEdge();
            Assert.True(loaded.LoadData(new BinaryReader(stream)));
            Assert.Equal(edge, loaded);
            Assert.Equal(new Location(1, 2, 3), loaded.StartLocation);
            // EndLocation was never set, so it loads as a default Location.
            Assert.Equal(new Location(), loaded.EndLocation);
        }

        [Fact]
        public void NodePairKeepsNodesOfTheModelOnUpdate()
        {
            // Node 5 of this model is no element id; 7 is no node of it.
            var pair = new ReferenceRelatedNodesPair(5, 7);
            // The pair keeps reference node 5 and resets related node 7 to 0.
            pair.Update(CallerModel.Open("Welds", "zones.txt").Model);
            Assert.Equal(5, pair.ReferenceNodeId);
            Assert.Equal(0, pair.RelatedNodeId);
        }

        [Fact]
        public void FilterPassesValuesByLimitType()
        {
            var between = new LimitFilter(PlotLimit.Between, 1, 5, false);
            // Between the bounds 1 and 5, the bound 5 itself passes.
            Assert.True(between.IsValuePassCondition(5));
            Assert.False(between.IsValuePassCondition(-3));
            // Values 2, 6, 1 and 0 pair with ids 10-40. Only 6 and 0 fall outside 1-5, so ids 20
            // and 40 are returned; 1 passes at the lower bound.
            Assert.Equal(new[] { 20, 40 }, between.GetIdsNotPassCondition(new[] { 2.0, 6, 1, 0 }, new[] { 10, 20, 30, 40 }));

            var outsideAbs = new LimitFilter(PlotLimit.Outside, 1, 5, true);
            // With the absolute flag, -7 counts as 7 and lies outside 1-5, while 5 sits on the
            // bound and does not pass Outside.
            Assert.True(outsideAbs.IsValuePassCondition(-7));
            Assert.False(outsideAbs.IsValuePassCondition(5));
            // AboveMax with the absolute flag passes -5, as its absolute value 5 reaches the
            // maximum 5.
            Assert.True(new LimitFilter(PlotLimit.AboveMax, 0, 5, true).IsValuePassCondition(-5));
            // 1.5 is not below the minimum 1.
            Assert.False(new LimitFilter(PlotLimit.BelowMin, 1, 0, false).IsValuePassCondition(1.5));
        }

        [Fact]
        public void StressDirectionsToFilterOnAreDistinct()
        {
            var directions = (StressDirectionForFiltering[])System.Enum.GetValues(typeof(StressDirectionForFiltering));
            // A set smaller than the array would show two names sharing one value.
            Assert.Equal(directions.Length, new HashSet<StressDirectionForFiltering>(directions).Count);
        }

        [Fact]
        public void FilterCopiesAndCompares()
        {
            var filter = new LimitFilter(PlotLimit.Between, 1, 5, true);
            var copy = filter.Clone();
            Assert.True(copy.IsEqual(filter));
            // This Edit overload takes the absolute flag before the bounds; clearing the flag
            // makes the copy differ.
            copy.Edit(PlotLimit.Between, false, 1, 5);
            Assert.False(copy.IsEqual(filter));
            // Editing from another filter copies its settings back.
            copy.Edit((CommonInterfaces.IEditable)filter);
            Assert.True(copy.IsEqual(filter));
            Assert.False(filter.IsEqual(null));
        }
    }
}
