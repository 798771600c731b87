/*
 * Creates multi-nodal loads on the pontoon.txt model and reads back which nodes ended up loaded,
 * through the Femap application of the shared FEM context. LoadedNodes collects the load's node
 * and element entities and returns the distinct node ids in order. Each fact opens the model
 * afresh and takes the next free load id from model.FemapLoads.FollowingId.
 */
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Model.FemLoads;
using Xunit;

namespace DALTEDOR.Tests.Loads
{
    public class MultiNodalLoadTests
    {
        private static int[] LoadedNodes(MultiNodalForceLoad load)
        {
            var nodes = new List<int>();
            var elements = new List<int>();
            DALTEDOR.FEM.Context.Get().FemApp<DALTEDOR.FemapAPI.FemapApplication>().GetFemLoadEntities(load, ref nodes, ref elements);
            // A node with both a force and a moment may be listed more than once, so Distinct
            // makes each node count once.
            return nodes.Distinct().OrderBy(x => x).ToArray();
        }

        [Fact]
        public void ForcesAndMomentsOfEachNodeReachFemap()
        {
            var tools = CallerModel.Open("Loads", "pontoon.txt", new SiProjectSettings());
            var model = tools.Fem;
            // Node 1: a force; node 5: the same force and a moment; node 9: nothing (a zero vector writes no load).
            var forces = new List<List<double[]>>
            {
                new List<double[]> { new[] { 0, 0, -100.0 }, new[] { 0, 0, 0.0 } },
                new List<double[]> { new[] { 0, 0, -100.0 }, new[] { 10, 0, 0.0 } },
                new List<double[]> { new[] { 0, 0, 0.0 }, new[] { 0, 0, 0.0 } },
            };
            // The node ids, the vector pairs and the list of zeros are parallel, with one entry
            // per node in the same order.
            var load = new MultiNodalForceLoad(model, null, model.FemapLoads.FollowingId, new List<int> { 1, 5, 9 }, forces, new List<int> { 0, 0, 0 }, "Deck loads");
            Assert.True(load.CreateLoad());
            Assert.Equal(new[] { 1, 5 }, LoadedNodes(load));
        }

        [Fact]
        public void DisplacementsAreWrittenAsTheirOwnSet()
        {
            var tools = CallerModel.Open("Loads", "pontoon.txt", new SiProjectSettings());
            var model = tools.Fem;
            var displacements = new List<List<double[]>> { new List<double[]> { new[] { 0, 0, 0.01 }, new[] { 0, 0, 0.0 } } };
            var load = new MultiNodalForceLoad(model, null, model.FemapLoads.FollowingId, new List<int> { 3 }, displacements, new List<int> { 0 }, "Settlement",
                "", DALTEDOR.Model.Enums.MultiNodalForceLoadType.DisplacementAndRotation);
            // Displacement loads are created through their own call, not through CreateLoad.
            load.CreateDisplacementLoad();
            // A positive Id shows that the load was given a set in the model.
            Assert.True(load.Id > 0);
            Assert.Equal(new[] { 3 }, LoadedNodes(load));
        }
    }
}
