/*
 * Puts a ballast load of 500 of sea-water mass at density 1025 on elements 1 to 6 of the tank.txt
 * model. It then checks the resulting water line and the pressure on the bottom. CallerModel's
 * messages go to the test output before the first assert, so they are visible when the fact fails.
 */
using System.Linq;
using DALTEDOR.Model.FemLoads;
using Xunit;
using Xunit.Abstractions;

namespace DALTEDOR.Tests.Loads
{
    public class TankBallastTests
    {
        private readonly ITestOutputHelper _out;
        public TankBallastTests(ITestOutputHelper output) { _out = output; }

        [Fact]
        public void BallastFillsTheTankToItsLevel()
        {
            var tools = CallerModel.Open("Loads", "tank.txt", new SiProjectSettings());
            var model = tools.Fem;
            var tank = new TankBallastLoad(model, null, model.FemapLoads.FollowingId, "Ballast") { Mass = 500, Density = 1025 };
            tank.Profile.Gravity = -9.81; // along the vertical, as a buoyancy profile has it
            // The profile's gravity and the selection must both be set before CreateLoad.
            tank.SetSelection(tools.Elements(Enumerable.Range(1, 6).ToArray()));
            var ok = tank.CreateLoad();
            foreach (var m in CallerModel.Messages) _out.WriteLine(m);
            Assert.True(ok);
            // 500 / 1025 ≈ 0.488, compared to three decimals.
            Assert.Equal(500 / 1025.0, tank.WaterLine, 3);
            // 500 * 9.81 = 4905, compared with no decimals.
            Assert.Equal(500 * 9.81, tank.Pressures[1].Pressure, 0); // the bottom carries the water's weight
        }
    }
}
