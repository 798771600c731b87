/*
 * Reads element results from element_results.txt through the adapter's result processors and
 * checks how values are laid out and filtered. In places two processors are compared: the one
 * reached through FemapApplication or built as FemapResultProcessorV20, and the internal
 * FemapResultProcessor created by reflection.
 */
using System;
using Common;
using DALTEDOR.FemapAPI;
using FemapAPI2020;
using Jobs.Enums;
using ModelInterface;
using Xunit;

namespace DALTEDOR.Tests.AdapterTools
{
    public class ResultProcessorTests
    {
        private static FemapApplication OpenResults() => CallerModel.OpenFile("AdapterTools", "element_results.txt");

        // The processor the adapter builds for Femap before 2020 (the stand-in is 2021, which gets the V20 one).
        private static IFemapResultProcessor OlderProcessor() =>
            (IFemapResultProcessor)Activator.CreateInstance(typeof(FemapApplication).Assembly.GetType("DALTEDOR.FemapAPI.FemapResultProcessor"), true);

        [Fact]
        public void BeamForcesComeByEndAndComponent()
        {
            var app = OpenResults();
            int[] ids = null;
            double[,][] values = null;

            Assert.True(app.GetBeamElemForces(1, ref ids, ref values));
            // values is indexed [end, component], and each cell holds one value per id in the
            // order of ids: element 7 first, then 8.
            Assert.Equal(new[] { 7, 8 }, ids);
            Assert.Equal(new[] { 1.0, 2.0 }, values[0, 0]);
            Assert.Equal(new[] { 3.0, 4.0 }, values[0, 1]);
            Assert.Equal(new[] { 50.0, 60.0 }, values[1, 4]);
            // A component the set has no values for stays null rather than being filled with
            // zeros.
            Assert.Null(values[1, 0]);
        }

        [Fact]
        public void AnsysBeamMomentsAreReadInTheNastranOrder()
        {
            var app = OpenResults();
            int[] ids = null;
            double[,][] values = null;

            Assert.True(app.GetBeamElemForces(2, ref ids, ref values));
            Assert.Equal(new[] { 3.0, 4.0 }, values[0, 0]);
            // Set 2's two moments come back in the opposite slots to set 1's, so the reader has
            // reordered them.
            Assert.Equal(new[] { 1.0, 2.0 }, values[0, 1]);
        }

        [Fact]
        public void TriaCornerStressLeavesOutTheFourthCorner()
        {
            var app = OpenResults();
            int[] ids = null;
            double[,][] values = null;
            var trias = new[] { (int)femap.zTopologyType.FTO_TRIA3 };

            Assert.True(app.GetPlateStress(CategoryResultType.Stress, 1, ref ids, ref values, trias, StressReadingMethod.CornerResults));
            Assert.Equal(new[] { 1, 2 }, ids);
            Assert.Equal(new[] { 11.0, 12.0 }, values[0, 0]);
            Assert.Equal(new[] { -21.0, -22.0 }, values[4, 1]);
            // Slot 3 is the fourth corner, which a TRIA3 lacks, so it stays null; the QUAD4 read
            // below fills it.
            Assert.Null(values[3, 0]);

            var quads = new[] { (int)femap.zTopologyType.FTO_QUAD4 };
            Assert.True(app.GetPlateStress(CategoryResultType.Stress, 1, ref ids, ref values, quads, StressReadingMethod.CornerResults));
            Assert.Equal(new[] { 41.0, 42.0 }, values[3, 0]);
        }

        [Fact]
        public void OutsideLimitsKeepValuesBeyondEitherLimit()
        {
            var app = OpenResults();
            var beams = new[] { 7, 8 };

            // Beam EndB axial forces are 50 and 60.
            Assert.False(app.IsEmptyPlot(1, 3023, beams, new LimitFilter(PlotLimit.Outside, 55, 58, false)));
            // Outside keeps values below the lower limit or above the upper one. With 55 to 58,
            // both 50 and 60 are kept; with 40 to 70, neither is, so the plot is empty.
            Assert.True(app.IsEmptyPlot(1, 3023, beams, new LimitFilter(PlotLimit.Outside, 40, 70, false)));
            Assert.False(app.IsEmptyPlot(1, 3023, beams, new LimitFilter(PlotLimit.Outside, 55, 58, true)));
        }

        [Fact]
        public void RodForcesFailWhenTheAxialForceIsMissing()
        {
            var app = OpenResults();
            int[] ids = null;
            double[][] values = null;

            // The model has no rod force vectors at all.
            Assert.False(app.GetRodElemForces(1, ref ids, ref values));
            Assert.Null(values);
        }

        [Fact]
        public void GridPointForcesFailWhenTheFirstVectorIsEmpty()
        {
            var app = OpenResults();
            var setId = 1;
            int[] ids = null;
            double[][,] values = null;
            // Writes an empty grid point force vector into set 1; after that, both the adapter and
            // the V20 processor must report failure.
            app.SetOutputVector(ref setId, "Nastran", 85000, "Grid Point Force", new int[0], new double[0], true);

            Assert.False(app.GetGridPointForces(1, ref ids, ref values));
            Assert.False(new FemapAPI2020.FemapResultProcessorV20().GetGridPointForces(1, ref ids, ref values));
        }

        [Fact]
        public void TotalConstraintGridPointForceIsAReaction()
        {
            var app = OpenResults();

            Assert.Equal(CategoryResultType.ReactionGPForce, app.GetAllOutputVectors()[181].Category);
            // Both processors map entry 181 of their vector tables to the same category.
            Assert.Equal(CategoryResultType.ReactionGPForce, OlderProcessor().AllOutputVectors[181].Category);
        }

        [Fact]
        public void OutputSetVectorsLeaveOutTheIdsOfAnotherSet()
        {
            OpenResults();
            femap.model femap = new femap.modelClass();
            // A set of the session that holds an id, and an output set with the same id.
            var other = femap.feSet;
            other.Add(777);
            var outputSet = femap.feOutputSet;
            outputSet.title = "Checks";
            // The output set is stored under the session set's id, so a reader taking ids from the
            // wrong kind of set would pick up 777.
            outputSet.Put(other.ID);

            Assert.DoesNotContain(777, OlderProcessor().GetOutputSetInfo(other.ID).OutputVectorIds);
            // Keeps the session set from being collected before the check above has run.
            GC.KeepAlive(other);
        }
    }
}
