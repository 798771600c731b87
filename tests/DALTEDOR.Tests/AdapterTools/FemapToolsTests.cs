using Common;
using DALTEDOR.FemapAPI;
using Xunit;

namespace DALTEDOR.Tests.AdapterTools
{
    public class FemapToolsTests
    {
        private static FemapApplication OpenSample() => CallerModel.OpenFile("Femap", "plate_and_beams.txt");

        [Fact]
        public void BeamAxesFollowTheOrientationVector()
        {
            var app = OpenSample();
            double[] y = null, z = null;

            // Beam 7 runs along X with orientation vector Z: its Y axis is Z and its Z axis is -Y.
            Assert.True(app.CalculateElemYzAxis(7, ref y, ref z));
            Assert.Equal(new[] { 0.0, 0.0, 1.0 }, y);
            Assert.Equal(new[] { 0.0, -1.0, 0.0 }, z);
            // An element the model lacks gives no axes.
            Assert.False(app.CalculateElemYzAxis(99, ref y, ref z));
        }

        [Fact]
        public void OutputVectorsAreLookedUpPerOutputSet()
        {
            var app = OpenSample();
            app.ResetResultInfoBuffer();
            Assert.True(app.IsVectorExist(1, 1));
            Assert.False(app.IsVectorExist(1, 2));
            Assert.False(app.IsVectorExist(99, 1));
            // An NX Nastran set is checked against the per element type stress vectors, none here.
            Assert.False(app.OutputsHasResults(1, CategoryResultType.Stress, false));
        }

        [Fact]
        public void SingleGroupCarriesItsEntitiesAndAMissingOneIsNull()
        {
            var app = OpenSample();
            var group = app.GetSingleGroup(2);

            Assert.Equal("Stiffener", group.Title);
            Assert.Equal(new[] { 1, 2, 3 }, group.Nodes);
            Assert.Equal(new[] { 7, 8 }, group.Elements);
            Assert.Null(app.GetSingleGroup(99));
        }

        [Fact]
        public void BodyLoadSplitsAccelerationFromRotation()
        {
            var app = CallerModel.OpenFile("AdapterTools", "element_results.txt");
            var body = app.GetFemLoadBodyDefinition(1);

            Assert.True(body.AccelerationOn);
            Assert.False(body.VelocityOn);
            Assert.Equal(new[] { 0, 0, -9810.0 }, body.AccelerationValue);
            Assert.Equal(new[] { 0, 0, 0.5 }, body.RotationValue);
            Assert.Equal(20, body.TempValue);
            Assert.Null(app.GetFemLoadBodyDefinition(5));
        }
    }
}
