/*
 * Checks how the Femap adapter reads and writes analysis results on a small frame model. It covers
 * the model's single output set, nodal and line-element vectors, vectors written into a new or
 * existing set, and which vector ids the nodal and elemental catalogues list. One test repeats the
 * reads through FemapResultProcessorV20, used through IFemapResultProcessor, to show it returns
 * the same values as the application's own calls.
 */
using System.Linq;
using Common;
using FemapAPI2020;
using Xunit;

namespace DALTEDOR.Tests.Adapter
{
    public class ResultTests
    {
        [Fact]
        public void ReadsOutputSetsAndVectors()
        {
            var app = CallerModel.OpenFile("Adapter", "frame.modfem");

            var set = Assert.Single(app.GetOutputSets());
            Assert.Equal("Case 1", set.Title);
            // The fixture holds only set 1, so id 2 must report absent.
            Assert.True(app.ContainsOutputSet(1));
            Assert.False(app.ContainsOutputSet(2));

            // Direction 1 of the displacements is T2 Translation, vector 3.
            Assert.True(app.GetNodalResultVector(1, CategoryResultType.Displacement, 1, out var values, out var ids));
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, ids);
            Assert.Equal(new[] { 0, 0.001, 0.002, 0.001, 0.003 }, values);

            int[] elements = null;
            double[] forces = null;
            string title = null;
            // Vector 3022 is read by id. The elements, values and title come back through the ref
            // arguments, which is why they start as null.
            Assert.True(app.GetOutputVector(1, 3022, ref elements, ref forces, ref title));
            Assert.Equal("Beam EndA Axial Force", title);
            Assert.Equal(new[] { 2 }, elements);
            Assert.Equal(new[] { 150.0 }, forces);
        }

        [Fact]
        public void TheNewerProcessorReadsTheSameVectors()
        {
            CallerModel.OpenFile("Adapter", "frame.modfem");
            IFemapResultProcessor processor = new FemapResultProcessorV20();

            Assert.True(processor.GetOutputSets(out var sets, out var titles));
            Assert.Equal(new[] { "Case 1" }, titles);
            Assert.True(processor.GetNodalResults(sets[0], CategoryResultType.Displacement, 1, out var values, out var ids));
            // The value is looked up by node id rather than by position, so the check holds in
            // whatever order the processor returns the nodes.
            Assert.Equal(0.003, values[ids.ToList().IndexOf(5)]);

            int[] elements = null;
            double[] forces = null;
            string title = null;
            Assert.True(processor.GetOutputVector(sets[0], 3022, ref elements, ref forces, ref title));
            Assert.Equal(new[] { 150.0 }, forces);
            Assert.Equal("Beam EndA Axial Force", processor.GetOutputVectorName(3022));
        }

        [Fact]
        public void WrittenVectorsReadBack()
        {
            var app = CallerModel.OpenFile("Adapter", "frame.modfem");

            var setId = 0;
            // The set id starts at 0, and the set written comes back through the ref argument as
            // 2, the id after the fixture's set 1.
            app.SetOutputVector(ref setId, "Checks", 9000001, "Utilisation", new[] { 1, 2 }, new[] { 0.5, 0.9 }, true);
            Assert.Equal(2, setId);
            int[] ids = null;
            double[] values = null;
            string title = null;
            Assert.True(app.GetOutputVector(setId, 9000001, ref ids, ref values, ref title));
            Assert.Equal("Utilisation", title);
            Assert.Equal(new[] { 0.5, 0.9 }, values);

            // A force vector also gets its three components, in the next three vector ids.
            app.SetNodalOutputVector(ref setId, "Checks", 9000010, "Reaction", new[] { 1 }, new[] { 5.0 }, DALTEDOR.FEMInterface.Enums.ForceDirection.Force, new[] { 3.0 }, new[] { 4.0 }, new[] { 0.0 });
            Assert.True(app.GetOutputVector(setId, 9000010, ref ids, ref values, ref title));
            Assert.Equal(new[] { 5.0 }, values);
            // The second component array, 4.0, reads back from 9000012, two ids above the base
            // vector 9000010.
            Assert.True(app.GetOutputVector(setId, 9000012, ref ids, ref values, ref title));
            Assert.Equal(new[] { 4.0 }, values);

            var missing = 7;
            // Set 7 does not exist, and writing into it must not create it.
            app.SetOutputVector(ref missing, "None", 9000002, "Unused", new[] { 1 }, new[] { 1.0 }, true);
            Assert.False(app.ContainsOutputSet(7));
        }

        [Fact]
        public void VectorCatalogueSplitsNodalFromElemental()
        {
            var app = CallerModel.OpenFile("Adapter", "frame.modfem");

            var nodal = app.GetNodalOutputVectors().Select(v => v.Key).ToList();
            var elemental = app.GetElementalOutputVectors().Select(v => v.Key).ToList();
            Assert.Contains(1, nodal);
            Assert.Contains(41, nodal);
            Assert.Contains(7020, elemental);
            Assert.DoesNotContain(7020, nodal);
            // Line element forces belong to neither list.
            Assert.DoesNotContain(3022, nodal.Concat(elemental));
            // The displacement group lists vector ids 1 to 8. Sorting first keeps the check
            // independent of the catalogue's order.
            Assert.Equal(Enumerable.Range(1, 8), app.GetVectorsByCategory(DALTEDOR.FEMInterface.Enums.OutputVectorGroup.Displacement).Select(v => v.Key).OrderBy(k => k));
        }
    }
}
