using Common;
using DALTEDOR.FemapAPI;
using Jobs.Enums;
using Xunit;

namespace DALTEDOR.Tests.AdapterTools
{
    public class ResultProcessorTests
    {
        private static FemapApplication OpenResults() => CallerModel.OpenFile("AdapterTools", "element_results.txt");

        [Fact]
        public void BeamForcesComeByEndAndComponent()
        {
            var app = OpenResults();
            int[] ids = null;
            double[,][] values = null;

            Assert.True(app.GetBeamElemForces(1, ref ids, ref values));
            Assert.Equal(new[] { 7, 8 }, ids);
            Assert.Equal(new[] { 1.0, 2.0 }, values[0, 0]);
            Assert.Equal(new[] { 3.0, 4.0 }, values[0, 1]);
            Assert.Equal(new[] { 50.0, 60.0 }, values[1, 4]);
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
            Assert.Null(values[3, 0]);

            var quads = new[] { (int)femap.zTopologyType.FTO_QUAD4 };
            Assert.True(app.GetPlateStress(CategoryResultType.Stress, 1, ref ids, ref values, quads, StressReadingMethod.CornerResults));
            Assert.Equal(new[] { 41.0, 42.0 }, values[3, 0]);
        }
    }
}
