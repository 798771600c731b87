/*
 * Tests of CollectionId, which keeps entities ordered by id. The tests cover sorted insertion, the
 * lowest free id, rejection of a duplicate id, and removal with renumbering. They also cover moves
 * that swap ids with a neighbour and inserts that assign ids to keep the order.
 */
using System.Linq;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using Xunit;

namespace DALTEDOR.Tests
{
    public class CollectionIdTests
    {
        private static CollectionId<EntityId> Make(params int[] ids)
        {
            var c = new CollectionId<EntityId>();
            foreach (var id in ids) c.Add(new EntityId(id));
            return c;
        }

        [Fact]
        public void AddKeepsIdOrderAndFindsLowestFreeId()
        {
            // Ids added as 1, 5, 3 come back sorted, and 2 is the lowest gap.
            var c = Make(1, 5, 3);
            Assert.Equal(new[] { 1, 3, 5 }, c.GetIds());
            Assert.Equal(2, c.GetAvailableId());
            Assert.Equal(5, c.MaximumId);
            Assert.Equal(3, c.GetById(3).Id);
            // Adding an id that is already present throws instead of replacing the entity.
            Assert.Throws<System.ArgumentException>(() => c.Add(new EntityId(3)));
        }

        [Fact]
        public void RemoveAndRenumber()
        {
            var c = Make(2, 4, 6);
            Assert.True(c.Remove(4));
            Assert.Null(c.GetById(4));
            c.RenumberIds();
            // Renumbering closes the gaps: ids 2 and 6 become 1 and 2, so the old id 6 entity is
            // now id 2.
            Assert.Equal(new[] { 1, 2 }, c.GetIds());
            Assert.Equal(2, c.GetById(2).Id);
        }

        [Fact]
        public void MoveUpAndDownSwapIds()
        {
            var c = Make(1, 2, 3);
            var third = c.GetById(3);
            // Moving up swaps ids with the previous entity, so the entity at id 3 becomes id 2 at
            // index 1.
            c.MoveEntityUp(3);
            Assert.Equal(2, third.Id);
            Assert.Same(third, c[1]);
            Assert.Same(third, c.GetById(2));
            c.MoveEntityDown(2);
            Assert.Equal(3, third.Id);
            Assert.Same(third, c.Last);
        }

        [Fact]
        public void InsertRangeAddsInOrder()
        {
            var c = Make(1, 4);
            c.InsertAt(1, new EntityId(2));
            Assert.Equal(new[] { 1, 2, 4 }, c.Select(e => e.Id).ToArray());

            var first = c.GetById(1);
            var inserted = new EntityId(1);
            // The inserted entity's id 1 clashes. After the call the ids are 1, 2, 4, 5: the first
            // entity keeps 1 and the inserted one takes 2.
            c.InsertRange(1, new[] { inserted });
            Assert.Equal(new[] { 1, 2, 4, 5 }, c.GetIds());
            Assert.Same(first, c.GetById(1));
            Assert.Same(inserted, c.GetById(2));
        }
    }
}
