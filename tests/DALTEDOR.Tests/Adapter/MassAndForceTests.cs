/*
 * Checks the adapter's mass and load sums on frame.modfem, which holds one steel plate and one
 * beam. Each test opens its own copy of the model, and the expected values are worked by hand from
 * the geometry and loads given in the comments.
 */
using Xunit;

namespace DALTEDOR.Tests.Adapter
{
    public class MassAndForceTests
    {
        [Fact]
        public void MaterialMassAndMassWithCentreOfGravity()
        {
            var app = CallerModel.OpenFile("Adapter", "frame.modfem");

            // Plate 1 x 1 x 10 and beam of area 200 and length 1, both steel of density 7.85e-9.
            Assert.Equal(210 * 7.85e-9, app.CalculateMass(1), 15);
            // A material id the model lacks gives zero mass rather than an error.
            Assert.Equal(0, app.CalculateMass(99), 15);

            var plate = app.CalculateMassAndCog(new[] { 1 });
            Assert.Equal(10 * 7.85e-9, plate.TotalMass, 15);
            Assert.Equal(new[] { 0.5, 0.5, 0 }, plate.Cog.Xyz);
        }

        [Fact]
        public void SummedForcesAndMomentsOfALoadSet()
        {
            var app = CallerModel.OpenFile("Adapter", "frame.modfem");

            // Each component starts at 1, so the assert also shows that GetSumOfForces overwrites
            // the components: adding to them would give (1, 1, -1499).
            double fx = 1, fy = 1, fz = 1;
            app.GetSumOfForces(1, ref fx, ref fy, ref fz);
            Assert.Equal(new[] { 0, 0, -1500.0 }, new[] { fx, fy, fz });

            // -1000 at (1, 1, 0) and -500 at (0, 1, 0), over both elements, about the origin.
            var sums = app.GetSumOfForcesAndMoments(1, 0, new[] { 1, 2 }, new[] { 3, 4 });
            Assert.Equal(new[] { 0, 0, -1500.0 }, sums.Force.Xyz);
            // The moment is the sum of r × F. (1,1,0)×(0,0,-1000) gives (-1000, 1000, 0) and
            // (0,1,0)×(0,0,-500) gives (-500, 0, 0), which add to (-1500, 1000, 0).
            Assert.Equal(new[] { -1500, 1000, 0.0 }, sums.Moment.Xyz);

            // The beam alone carries no load.
            var beam = app.GetSumOfForcesAndMoments(1, 0, new[] { 2 }, new[] { 5 });
            Assert.Equal(new[] { 0, 0, 0.0 }, beam.Force.Xyz);
        }

        [Fact]
        public void WithoutAnElementListTheWholeModelIsSummed()
        {
            var app = CallerModel.OpenFile("Adapter", "frame.modfem");

            var sums = app.GetSumOfForcesAndMoments(1, 0, new int[0], new int[0]);
            Assert.Equal(new[] { 0, 0, -1500.0 }, sums.Force.Xyz);
            Assert.Equal(new[] { -1500, 1000, 0.0 }, sums.Moment.Xyz);
        }
    }
}
