/*
 * Tests the titled subject collection. It covers add, replace by id, remove, renumber and batch
 * add, and the event each one raises. It also covers enumeration while items are removed,
 * forwarding of title changes after a replacement, and the bounds of InsertAt. Materials builds a
 * collection of FemMaterial items titled "M" plus their id.
 */
using System.Collections.Generic;
using System.Linq;
using ThicknessPlot;
using Xunit;

namespace DALTEDOR.Tests.EntityTests
{
    public class SubjectCollectionTests
    {
        private static TitledSubjectCollection<FemMaterial> Materials(params int[] ids)
        {
            var collection = new TitledSubjectCollection<FemMaterial>();
            foreach (var id in ids) collection.Add(new FemMaterial(id, "M" + id, new double[] { 2.1e11, 0, 0.3 }));
            return collection;
        }

        [Fact]
        public void AddRemoveAndRenumber_KeepIdsAndRaiseEvents()
        {
            var collection = Materials(4, 9);
            var added = new List<int>();
            var deleted = new List<int>();
            var renumbered = 0;
            // The handlers are attached after the initial items, so only later changes are
            // recorded.
            collection.SubjectAdded += (s, e) => added.Add(e.Item.ID);
            collection.SubjectDeleted += (s, e) => deleted.Add(e.Id);
            collection.NumbersChanged += () => renumbered++;

            // Ids keep insertion order, not sorted order: 4, 9, 2. MaximumId is still the largest
            // id.
            collection.Add(new FemMaterial(2, "M2", new double[0]));
            Assert.Equal(new[] { 4, 9, 2 }, collection.GetIDs());
            Assert.Equal(9, collection.MaximumId);
            Assert.Equal("M9", collection.GetById(9).Title);

            Assert.True(collection.Remove(9));
            // A second removal of the same id returns false.
            Assert.False(collection.Remove(9));
            Assert.False(collection.Contains(9));

            // RenumberIDs assigns 1, 2, … in the current order, so M4 becomes 1 and M2 becomes 2,
            // and NumbersChanged fires once.
            collection.RenumberIDs();
            Assert.Equal(new[] { 1, 2 }, collection.GetIDs());
            Assert.Equal(new[] { "M4", "M2" }, collection.GetTitles());
            Assert.Equal(2, collection.MaximumId);

            // Each of Add, Remove and RenumberIDs raised only its own event, once.
            Assert.Equal(new[] { 2 }, added);
            Assert.Equal(new[] { 9 }, deleted);
            Assert.Equal(1, renumbered);
        }

        [Fact]
        public void AddWithExistingId_ReplacesAndRaisesUpdate()
        {
            var collection = Materials(3);
            var updated = new List<int>();
            collection.SubjectUpdated += (s, e) => updated.Add(e.Id);

            // The same id 3 replaces the item in place: the count stays at 1, both indexer and
            // GetById see the new item, and SubjectUpdated fires with id 3.
            collection.Add(new FemMaterial(3, "New", new double[0]));

            Assert.Equal(1, collection.Count);
            Assert.Equal("New", collection[0].Title);
            Assert.Equal("New", collection.GetById(3).Title);
            Assert.Equal(new[] { 3 }, updated);
        }

        [Fact]
        public void BatchAdd_RaisesOneResetAndLeavesLaterAddsWorking()
        {
            var collection = Materials(1);
            var changes = 0;
            collection.CollectionChanged += (s, e) => changes++;

            // The batch of two raises one CollectionChanged, and the single Add after it raises
            // another, for 2 in all.
            collection.AddCollectionAndNotResize(new List<FemMaterial> { new FemMaterial(2, "M2", new double[0]), new FemMaterial(3, "M3", new double[0]) });
            collection.Add(new FemMaterial(4, "M4", new double[0]));

            Assert.Equal(2, changes);
            Assert.Equal(new[] { 1, 2, 3, 4 }, collection.GetIDs());
        }

        [Fact]
        public void Enumeration_EndsWhenItemsAreRemovedOnTheWay()
        {
            var collection = Materials(1, 2, 3);
            var seen = new List<int>();
            // Removing 2 and 3 while on item 2 ends the loop without an exception, after 1 and 2
            // have been seen.
            foreach (var material in collection)
            {
                seen.Add(material.ID);
                if (material.ID == 2)
                {
                    collection.Remove(2);
                    collection.Remove(3);
                }
            }

            Assert.Equal(new[] { 1, 2 }, seen);
            Assert.Equal(new[] { 1 }, collection.GetIDs());
        }

        [Fact]
        public void AddWithExistingId_ForwardsTitleChangesOfTheNewSubjectOnly()
        {
            var list = new TitledSubjectCollectionList<FemMaterial>();
            list.Add(new FemMaterial(3, "M3", new double[0]));
            // Runs the same steps on the plain collection and on the list variant, each holding id
            // 3.
            foreach (var collection in new TitledSubjectCollection<FemMaterial>[] { Materials(3), list })
            {
                var old = collection[0];
                var replacement = new FemMaterial(3, "New", new double[0]);
                collection.Add(replacement);
                var renamed = new List<string>();
                // Subscribed after the replacement: renaming the replaced item must not reach this
                // handler, while renaming the replacement must.
                collection.TitleChanged += s => renamed.Add(s.Title);

                old.Title = "Old";
                replacement.Title = "Renamed";

                Assert.Equal(new[] { "Renamed" }, renamed);
            }
        }

        [Fact]
        public void InsertAtCount_IsRejected()
        {
            var collection = Materials(1);
            // An index equal to Count is refused, so InsertAt cannot append. Index 0 puts 5 ahead
            // of 1.
            Assert.False(collection.InsertAt(1, new FemMaterial(5, "M5", new double[0])));
            Assert.True(collection.InsertAt(0, new FemMaterial(5, "M5", new double[0])));
            Assert.Equal(new[] { 5, 1 }, collection.GetIDs());
        }
    }
}
