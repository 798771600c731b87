/*
 * Checks the id-and-title collections: ordering by id, the events raised on changes, renumbering,
 * the sorted-list and zero-id variants, the active-entity variant and the fixed-capacity
 * collection. Entities come from E, whose title defaults to E plus the id, so the expected titles
 * show which entity sits where.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Collections.Collections.Entity;
using Xunit;

namespace DALTEDOR.Tests
{
    public class CollectionIdTitleTests
    {
        private static EntityIdTitle E(int id, string title = null) => new EntityIdTitle(id, title ?? "E" + id);

        private static T Fill<T>(T c, params int[] ids) where T : ICollectionIdTitle<EntityIdTitle>
        {
            foreach (var id in ids) c.Add(E(id));
            return c;
        }

        [Fact]
        public void AddRemoveAndTitleChangeRaiseEvents()
        {
            var c = new CollectionIdTitle<EntityIdTitle>();
            var log = new List<string>();
            c.EntityAdded += (s, e) => log.Add("added");
            c.CollectionChanged += (s, e) => log.Add(e.Action.ToString());
            c.TitleChanged += e => log.Add("title " + e.Title);
            Fill(c, 1, 3, 2);
            Assert.Equal(new[] { "E1", "E2", "E3" }, c.GetTitles());
            // Titles follow id order, not the order of adding. GetIdTitles formats each entry as
            // the id, two dots, then the title.
            Assert.Equal("2..E2", c.GetIdTitles()[1]);
            log.Clear();

            c.GetById(3).Title = "Deck";
            c.Remove(2);
            Assert.Equal(new[] { 1, 3 }, c.GetIds());
            // Renaming an entity inside the collection raises TitleChanged; Remove is logged as a
            // CollectionChanged with action Remove.
            Assert.Equal(new[] { "title Deck", "Remove" }, log);
        }

        [Fact]
        public void ReplaceEntityAtMovesTitleEventsToNewEntity()
        {
            var c = Fill(new CollectionIdTitle<EntityIdTitle>(), 1, 2);
            var old = c[1];
            var titles = new List<string>();
            c.TitleChanged += e => titles.Add(e.Title);
            var updated = 0;
            c.EntityUpdated += (s, e) => updated++;

            var replacement = E(2, "New");
            Assert.True(c.ReplaceEntityAt(1, replacement));
            old.Title = "Old";
            replacement.Title = "Renamed";
            Assert.Same(replacement, c.GetById(2));
            // After the swap the old entity is unhooked, so its rename is not logged, while the
            // replacement's rename is.
            Assert.Equal(new[] { "Renamed" }, titles);
            Assert.Equal(1, updated);
            // Slot 0 holds id 1, so a replacement with id 5 is refused.
            Assert.Throws<ArgumentException>(() => c.ReplaceEntityAt(0, E(5)));
        }

        [Fact]
        public void ChangeOrderKeepsIdsAndRenumbers()
        {
            var c = Fill(new CollectionIdTitle<EntityIdTitle>(), 1, 2, 3);
            var renumbered = 0;
            c.EntitiesRenumbered += () => renumbered++;
            c.ChangeOrder(new List<int> { 3, 1, 2 });
            Assert.Equal(new[] { "E3", "E1", "E2" }, c.GetTitles());
            Assert.Equal(new[] { 1, 2, 3 }, c.GetIds());
            // ChangeOrder puts the entities in the given order and then numbers them 1, 2, 3 by
            // position, so E3 now has id 1.
            Assert.Equal("E3", c.GetById(1).Title);
            Assert.Equal(1, renumbered);

            c.MoveEntityDown(1);
            Assert.Equal(new[] { "E1", "E3", "E2" }, c.GetTitles());
            // MoveEntityDown(1) moves E3, which has id 1, one place down, and renumbering then
            // gives it id 2.
            Assert.Equal("E3", c.GetById(2).Title);
        }

        [Fact]
        public void AddRangeAndClearRaiseRangeEvents()
        {
            var c = Fill(new CollectionIdTitle<EntityIdTitle>(), 1);
            var log = new List<string>();
            c.RangeAdded += (s, e) => log.Add("range");
            c.CollectionCleared += () => log.Add("cleared");
            // An empty range raises no RangeAdded, so the log holds a single range entry, from the
            // second call.
            c.AddRange(new List<EntityIdTitle>());
            c.AddRange(new List<EntityIdTitle> { E(2), E(3) });
            Assert.Equal(3, c.Count);
            // FollowingId is one past the highest id: 3 + 1.
            Assert.Equal(4, c.FollowingId);
            c.Clear();
            Assert.Empty(c);
            Assert.Equal(new[] { "range", "cleared" }, log);
        }

        [Fact]
        public void ListVariantSortsAndRemovesThroughEntity()
        {
            var c = Fill(new CollectionIdTitleList<EntityIdTitle>(), 2, 7, 4);
            Assert.Equal(new[] { 2, 4, 7 }, c.GetIds());
            // The next id is one past the highest, 8, not a gap such as 1 or 3.
            Assert.Equal(8, c.GetAvailableId());
            var deleted = new List<int>();
            c.EntityDeleted += (s, e) => deleted.Add(e.Id);

            Assert.True(c.Remove(7));
            Assert.False(c.Remove(9));
            Assert.Equal(new[] { 2, 4 }, c.GetIds());
            // MaximumId drops to the largest remaining id once 7 is removed. Removing the absent 9
            // returns false and raises no EntityDeleted.
            Assert.Equal(4, c.MaximumId);
            Assert.Equal(new[] { 7 }, deleted);
            Assert.Throws<ArgumentException>(() => c.ReplaceEntityAt(0, E(3)));
        }

        [Fact]
        public void ZeroIdVariantStartsAtZeroAndRejectsDuplicates()
        {
            var c = Fill(new CollectionIdTitleListWithZeroId<EntityIdTitle>(), 0, 5);
            Assert.Equal(new[] { 0, 5 }, c.GetIds());
            Assert.Equal("E0", c.GetById(0).Title);
            Assert.Throws<ArgumentException>(() => c.Add(E(5)));
            // Duplicates within one range are refused too, not only clashes with ids already held.
            Assert.Throws<ArgumentException>(() => c.AddRange(new List<EntityIdTitle> { E(8), E(8) }));
            c.RenumberIds();
            // RenumberIds makes the ids consecutive from 0, so 5 becomes 1.
            Assert.Equal(new[] { 0, 1 }, c.GetIds());
        }

        [Fact]
        public void ActiveItemStaysValid()
        {
            var c = new CollectionIdTitleWithActive<EntityIdTitle>();
            var changes = new List<int?>();
            c.ActiveEntityChanged += (s, e) => changes.Add(e.NewEntity?.Id);
            Fill(c, 1, 2, 3);
            // The first entity added becomes active, and the log shows no change event for it. An
            // entity not in the collection cannot be made active.
            Assert.Equal(1, c.Active.Id);

            Assert.True(c.SetActive(3));
            Assert.False(c.SetActive(E(9)));
            c.Remove(3);
            // Removing the active entity makes 1, the first remaining entity, active.
            Assert.Equal(1, c.Active.Id);
            c.Clear();
            Assert.Null(c.Active);
            Assert.Equal(new int?[] { 3, 1, null }, changes);
        }

        [Fact]
        public void CloneDirectTypeCopiesDefaultTitleEntity()
        {
            var e = new EntityIdTitleDefault(4) { UserTitle = "Deck", DefaultTitle = "Plate", Description = "d" };
            var copy = e.CloneDirectType();
            Assert.NotSame(e, copy);
            Assert.Equal(new object[] { 4, "Deck", "Plate", "d" }, new object[] { copy.Id, copy.UserTitle, copy.DefaultTitle, copy.Description });
        }

        [Fact]
        public void FixedCollectionTakesIdsUpToItsMaximum()
        {
            var c = new FixedCollectionId<EntityId>(3);
            c.Add(new EntityId(3));
            c.Add(new EntityId(1));
            Assert.Equal(1, c.GetById(1).Id);
            // GetAvailableId gives the lowest free id: 2, between the held 1 and 3.
            Assert.Equal(2, c.GetAvailableId());
            // Ids run from 1 up to the capacity given to the constructor, so 4 is past 3; a
            // capacity of 0 is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => c.Add(new EntityId(4)));
            Assert.Throws<ArgumentOutOfRangeException>(() => new FixedCollectionId<EntityId>(0));
        }
    }
}
