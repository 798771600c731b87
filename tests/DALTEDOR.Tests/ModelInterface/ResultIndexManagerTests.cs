/*
 * Checks ResultIndexManager, which maps element or node ids to result positions. It covers a dense
 * id range and a sparse one up to a given maximum id, selection matching, cloning and clearing,
 * and the memory estimate.
 */
using ModelInterface;
using Xunit;

namespace DALTEDOR.Tests
{
    public class ResultIndexManagerTests
    {
        [Fact]
        public void DenseIdsMapToTheirPositions()
        {
            // Each id's index is its position in the array, not its value.
            var m = new ResultIndexManager(new[] { 3, 1, 2 }, 3);
            Assert.Equal(0, m.GetIndexById(3));
            Assert.Equal(1, m.GetIndexById(1));
            // Ids that are not listed, whether below or above the listed range, give -1.
            Assert.Equal(-1, m.GetIndexById(0));
            Assert.Equal(-1, m.GetIndexById(9));
            Assert.Equal(3, m.ResultsCount);
            // A selection matches when it holds the same ids in any order; a partial selection
            // does not.
            Assert.True(m.IsMatchSelection(new[] { 1, 2, 3 }));
            Assert.False(m.IsMatchSelection(new[] { 1, 2 }));
        }

        [Fact]
        public void SparseIdsUseALookupAndCloneIsIndependent()
        {
            // The ids are few and spread out up to 2000, the case that the test name calls a
            // lookup.
            var m = new ResultIndexManager(new[] { 10, 2000, 30 }, 2000);
            Assert.Equal(1, m.GetIndexById(2000));
            Assert.Equal(-1, m.GetIndexById(20));
            Assert.Equal(2000, m.GetMaximumId());
            Assert.True(m.IsAllIdsIncluded(new[] { 10, 30 }));
            Assert.False(m.IsAllIdsIncluded(new[] { 10, 20 }));
            // An id beyond the maximum is reported as not included instead of failing.
            Assert.False(m.IsAllIdsIncluded(new[] { 2001 }));

            var copy = m.Clone();
            m.Clear();
            Assert.True(m.IsEmpty);
            // Clearing the original leaves the clone's mapping unchanged.
            Assert.Equal(2, copy.GetIndexById(30));
        }

        [Fact]
        public void EmptyManagerMatchesOnlyEmptySelection()
        {
            var m = new ResultIndexManager(new int[0], 100);
            Assert.True(m.IsEmpty);
            // An empty manager matches only an empty selection.
            Assert.True(m.IsMatchSelection(new int[0]));
            Assert.False(m.IsMatchSelection(new[] { 1 }));
            // For ids {1, 100} with a maximum of 100, the estimate is expected to be 40.
            Assert.Equal(40, ResultIndexManager.NecessaryMemory(new[] { 1, 100 }, 100));
        }
    }
}
