/*
 * Checks the static lookup tables in ModelConstants: direction names, units and result groups per
 * result category, point names by index and category, and result group labels. Some lookups throw
 * KeyNotFoundException for a category with no entry. Others return an empty string, an empty array
 * or zero. The tests record which behaviour each lookup has.
 */
using System.Linq;
using Common;
using DALTEDOR.Model;
using ModelInterface;
using Xunit;

namespace DALTEDOR.Tests
{
    public class ModelConstantsTests
    {
        [Fact]
        public void FemapTitledDirectionTablesStayAligned()
        {
            // The session's default is Femap titles, which only reactions and displacements have.
            Assert.True(DALTEDOR.ApplicationLevel.ApplicationSession.GetInstance().UseFemapTitles);
            // Nine reaction directions: six single components, then three combined ones.
            Assert.Equal(new[] { "UX", "UY", "UZ", "RX", "RY", "RZ", "UxUyUz", "RxRyRz", "UxUyUzRxRyRz" },
                ModelConstants.GetDirectionsNamesByCategory(CategoryResultType.Reactions));
            var units = ModelConstants.GetDirectionsUnitsByCategory(CategoryResultType.Displacement);
            Assert.Equal(9, units.Length);
            Assert.Equal(UnitsType.Length, units[0]);
            // Index 8 is the last combined direction, which falls in the Scientific group.
            Assert.Equal(ResultGroup.Scientific, ModelConstants.GetDirectionsResultGroupByCategory(CategoryResultType.Reactions)[8]);
            Assert.Equal(9, ModelConstants.GetDirectionsCountCategory(CategoryResultType.Displacement));
            // Stressnodal has no entry in the name table, so the lookup throws instead of
            // returning an empty array.
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => ModelConstants.GetDirectionsNamesByCategory(CategoryResultType.Stressnodal));
        }

        [Fact]
        public void HeatFlowHasNoDirectionsAndOnlyTheGeneralGroup()
        {
            // Heat flow does have an entry, but the entry is empty.
            Assert.Empty(ModelConstants.GetDirectionsNamesByCategory(CategoryResultType.ReactionforceHeatFlow));
            Assert.Empty(ModelConstants.GetDirectionsUnitsByCategory(CategoryResultType.ReactionforceHeatFlow));
            Assert.Equal(new[] { ResultGroup.General }, ModelConstants.GetResultGroupByCategory(CategoryResultType.ReactionforceHeatFlow));
            // Applied is missing from the group table, unlike heat flow, so this lookup throws.
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => ModelConstants.GetResultGroupByCategory(CategoryResultType.Applied));
        }

        [Fact]
        public void PointsAreNamedByIndexAndCategory()
        {
            // Indexes 0 to 10 have names; index 11 and negative indexes fall back to "None".
            Assert.Equal("1I/Top", ModelConstants.PointIndexToString(0));
            Assert.Equal("2J/Bottom", ModelConstants.PointIndexToString(5));
            Assert.Equal("End B/Bottom", ModelConstants.PointIndexToString(9));
            Assert.Equal("Total", ModelConstants.PointIndexToString(10));
            Assert.Equal("None", ModelConstants.PointIndexToString(11));
            Assert.Equal("None", ModelConstants.PointIndexToString(-1));

            // Eleven displacement points match the indexes 0 to 10 named above; Applied has no
            // points at all.
            Assert.Equal(11, ModelConstants.PointsCountByCategory(CategoryResultType.Displacement));
            Assert.Equal(1, ModelConstants.PointsCountByCategory(CategoryResultType.StressPlaneElementalNodal));
            Assert.Equal(0, ModelConstants.PointsCountByCategory(CategoryResultType.Applied));
            Assert.Equal("Center", ModelConstants.PointNameByCategory(CategoryResultType.StressPlaneElementalNodal, 0));
            Assert.Equal("End A", ModelConstants.PointNameByCategory(CategoryResultType.Traceforceplane, 0));
            // For a category without points, the name lookup returns an empty string rather than
            // throwing.
            Assert.Equal("", ModelConstants.PointNameByCategory(CategoryResultType.Applied, 0));
        }

        [Fact]
        public void ResultGroupsGetTheirLabels()
        {
            Assert.Equal("Stress", ModelConstants.ResultGroupName(ResultGroup.Stress));
            // The Position group is labelled "Coordinate", not by its own name.
            Assert.Equal("Coordinate", ModelConstants.ResultGroupName(ResultGroup.Position));
            Assert.Equal("Dimensions 3", ModelConstants.ResultGroupName(ResultGroup.Dimensions3));
            // A group with no label gives an empty string.
            Assert.Equal("", ModelConstants.ResultGroupName(ResultGroup.PlaneShear));
            Assert.Contains(ResultGroup.PlaneMass, ModelConstants.GetResultGroupByCategory(CategoryResultType.Mass));
        }
    }
}
