/*
 * Runs model tools against box_and_plates.txt opened in Femap. It checks connectivity grouping,
 * nonconforming-edge detection, writing a nodal force, and thickness plot labelling. Where a tool
 * writes to Femap, FemapCount counts the entities of that kind before and after the call.
 */
using System.Linq;
using DALTEDOR.Model;
using DALTEDOR.Model.Enums;
using DALTEDOR.Model.FemLoads;
using DALTEDOR.Model.Selection;
using ModelInterface;
using ModelInterface.Selection;
using Xunit;

namespace DALTEDOR.Tests
{
    public class ModelToolsTests
    {
        /// <summary>
        /// Reads only the count output of GetTitleList, which is the number of entities of that
        /// kind in the open model.
        /// </summary>
        private static int FemapCount(femap.FemapEntity entity)
        {
            entity.GetTitleList(0, 0, out var count, out _, out _);
            return count;
        }

        [Fact]
        public void ConnectivityGroupsSplitAtUnsharedNodes()
        {
            var tools = CallerModel.Open("Model", "box_and_plates.txt");
            var model = tools.Fem;
            // The box elements 1 to 6 and the plates 11 to 13 share no node, so connectivity
            // splits them into two groups.
            var groups = new ConnectivityTool(tools.Elements(1, 2, 3, 4, 5, 6, 11, 12, 13)).GetGroups;
            Assert.Equal(2, groups.Count);
            Assert.Contains(groups, g => g.OrderBy(x => x).SequenceEqual(new[] { 1, 2, 3, 4, 5, 6 }));
            Assert.Contains(groups, g => g.OrderBy(x => x).SequenceEqual(new[] { 11, 12, 13 }));
        }

        [Fact]
        public void NonconformingEdgeIsFoundOnlyWhereANodeHangs()
        {
            var tools = CallerModel.Open("Model", "box_and_plates.txt");
            var model = tools.Fem;
            var finder = new FreeEdgeFinder(model);
            // Only the plate group has a node hanging on an edge, so it yields one group and that
            // group holds element 11.
            var groups = finder.FindNonconforming(tools.Elements(11, 12, 13), null);
            Assert.Single(groups);
            Assert.Contains(11, groups[0].Ids);
            // The box mesh is conforming, so a fresh finder returns no groups.
            Assert.Empty(new FreeEdgeFinder(model).FindNonconforming(tools.Elements(1, 2, 3, 4, 5, 6), null));
        }

        [Fact]
        public void NodalForceIsWrittenToFemap()
        {
            var tools = CallerModel.Open("Model", "box_and_plates.txt");
            var model = tools.Fem;
            var nodes = new SelectionRule(model, null, MeshType.Node);
            nodes.AddCondition(new ConditionObject(model, ConditionOperation.Add, new[] { 14, 16 }, ConditionObjectType.Nodes));
            // A force of -500 along the third axis on nodes 14 and 16, taking the next free load
            // id.
            var load = new NodalForceLoad(model, model.FemapLoads.FollowingId, nodes, new[] { 0.0, 0.0, -500.0 }, NodalForceType.Force, "Crane");
            var before = FemapCount(new femap.modelClass().feLoadSet);
            Assert.True(load.CreateLoad());
            // In this model the next free id is 2.
            Assert.Equal(2, load.Id);
            // Creating the load adds exactly one Femap load set.
            Assert.Equal(before + 1, FemapCount(new femap.modelClass().feLoadSet));
        }

        [Fact]
        public void ThicknessPlotLabelsEachPropertyGroup()
        {
            var tools = CallerModel.Open("Model", "box_and_plates.txt");
            var model = tools.Fem;
            var plot = new DALTEDOR.Model.ThicknessPlot(1, "Thickness", model, null, 10);
            var err = "";
            // With no selection set yet, CalculateParameters fails and fills in the error text.
            Assert.False(plot.CalculateParameters(ref err));
            Assert.NotEmpty(err);

            plot.Selection = tools.Elements(1, 2, 3, 11, 12, 13);
            // Preview draws into a view, so a view is created first.
            plot.View = DALTEDOR.FEM.Context.Get().FemApplication().CreateEmptyView();
            var texts = FemapCount(new femap.modelClass().feText);
            Assert.True(plot.Preview(ref err, true, model));
            // The preview labels each property group with Femap text entities, so the text count
            // must grow.
            Assert.True(FemapCount(new femap.modelClass().feText) > texts);
        }
    }
}
