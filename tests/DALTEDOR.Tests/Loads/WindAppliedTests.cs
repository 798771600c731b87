/*
 * Builds a wind load over elements 1 to 24 of the pontoon model, creates it, and checks that the
 * elements it loaded are recorded as applied. Re-editing the load onto a smaller selection must
 * then report that the recorded elements are no longer all selected.
 */
using System.Linq;
using Common;
using DALTEDOR.Model.FemLoads;
using Xunit;

namespace DALTEDOR.Tests.Loads
{
    public class WindAppliedTests
    {
        [Fact]
        public void WindOnPlatesRecordsTheElementsItLoaded()
        {
            var tools = CallerModel.Open("Loads", "pontoon.txt", new SiProjectSettings());
            var model = tools.Fem;
            var wind = new WindLoad(model, null, model.FemapLoads.FollowingId, "Wind X") { VerticalAxis = 2 };
            // The profile rises from 100 at coordinate 0 to 300 at coordinate 2, measured along
            // the axis set by VerticalAxis.
            wind.Coordinates.AddRange(new[] { 0.0, 2.0 });
            wind.Pressures.AddRange(new[] { 100.0, 300.0 });
            // Edit sets the selection and the wind direction, here +X.
            wind.Edit(tools.Elements(Enumerable.Range(1, 24).ToArray()), new Vector(1, 0, 0));
            Assert.True(wind.CreateLoad());
            // The windward face x = 0 (elements 1-4) is loaded, so it is recorded as applied.
            Assert.Subset(wind.AppliedElementIds, new System.Collections.Generic.HashSet<int>(Enumerable.Range(1, 4)));
            Assert.True(wind.IsAllAppliedIdsContainsInSelection());
            // The new selection, 5 to 24, leaves out elements 1 to 4, which were recorded as
            // applied, so the containment check must turn false.
            wind.Edit(tools.Elements(Enumerable.Range(5, 20).ToArray()), new Vector(1, 0, 0));
            Assert.False(wind.IsAllAppliedIdsContainsInSelection());
        }
    }
}
