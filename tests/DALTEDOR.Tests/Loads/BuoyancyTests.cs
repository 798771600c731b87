/*
 * Integration tests for buoyancy loads on the pontoon model. They check the water line found for
 * the box's own mass, the pressure on its bottom, and the message when a predefined mass exceeds
 * full submersion. They also check saving and reloading of source loads, and that a cloned load is
 * recomputed without touching the original. Each test opens the model afresh through CallerModel
 * and echoes the model messages to the test output.
 */
using System.IO;
using System.Linq;
using DALTEDOR.Model.Enums;
using DALTEDOR.Model.FemLoads;
using SharedResources.Properties;
using Xunit;
using Xunit.Abstractions;

namespace DALTEDOR.Tests.Loads
{
    /// <summary>The 471 kg box of pontoon.txt floats at 471 / 1025 m; gravity -9.81 along the vertical, as a buoyancy profile has it.</summary>
    public class BuoyancyTests
    {
        /// <summary>
        /// 471 / 1025 ≈ 0.4595 m, compared to 3 decimals below.
        /// </summary>
        private const double Draught = 471 / 1025.0;
        private readonly ITestOutputHelper _out;
        public BuoyancyTests(ITestOutputHelper output) { _out = output; }

        private bool Create(ComplexFemLoad load)
        {
            // Messages are echoed whether or not CreateLoad succeeds, so a failing assertion still
            // has them in the test output.
            var ok = load.CreateLoad();
            foreach (var m in CallerModel.Messages) _out.WriteLine(m);
            return ok;
        }

        [Fact]
        public void BoxFloatsAtItsDraught()
        {
            var tools = CallerModel.Open("Loads", "pontoon.txt", new SiProjectSettings());
            var model = tools.Fem;
            // Water density is 1025; gravity is set on the profile before CreateLoad runs.
            var load = new BuoyancyLoadNew(model, null, model.FemapLoads.FollowingId, "Buoyancy") { Density = 1025 };
            // Elements 1 to 24 make up the whole box.
            load.SetSelection(tools.Elements(Enumerable.Range(1, 24).ToArray()));
            load.Profile.Gravity = -9.81;
            Assert.True(Create(load));
            Assert.Equal(Draught, load.WaterLine, 3);
            // The bottom quads (17-20) carry the hydrostatic pressure of the draught.
            Assert.Equal(1025 * 9.81 * Draught, load.Pressures[17].Pressure, 0);
        }

        [Fact]
        public void MassBeyondTheHullRaisesTheLevel()
        {
            var tools = CallerModel.Open("Loads", "pontoon.txt", new SiProjectSettings());
            var model = tools.Fem;
            // 2000 kg is more than the 1025 kg the fully submerged box can carry: the search overshoots below the bottom.
            var load = new BuoyancyLoadNew(model, null, model.FemapLoads.FollowingId, "Buoyancy")
                { Density = 1025, WaterLineCalculationType = WaterLineCalculationType.UsePredefinedMass, PredefinedMass = 2000 };
            load.SetSelection(tools.Elements(Enumerable.Range(1, 24).ToArray()));
            load.Profile.Gravity = -9.81;
            Assert.True(Create(load));
            // The expected text is the resource format filled with "0.1", the level increase
            // reported for this overshoot.
            Assert.Contains(string.Format(Resources.TankLoad_LevelIncresed, "0.1"), CallerModel.Messages);
        }

        [Fact]
        public void SavedSourceLoadsLoadAsTheirOwnTypes()
        {
            var tools = CallerModel.Open("Loads", "pontoon.txt", new SiProjectSettings());
            var model = tools.Fem;
            var load = new BuoyancyLoadNew(model, null, 1, "Buoyancy");
            var cargo = new NodalForceLoad(model, null, 2, "Cargo");
            // Only the title and this -500 component are compared after reloading.
            cargo.Force[2] = -500;
            load.SourceFemLoads.Add(cargo);
            // Each source load has a matching flag in SourceFemLoadsGravityDep, added in the same
            // order.
            load.SourceFemLoadsGravityDep.Add(true);
            var stream = new MemoryStream();
            Assert.True(load.Save(new BinaryWriter(stream)));
            // Rewinds the stream before reading the same bytes back.
            stream.Position = 0;

            var loaded = new BuoyancyLoadNew(model, null, 1, "Buoyancy");
            Assert.True(loaded.LoadData(new BinaryReader(stream), model));
            // The reloaded source must be a NodalForceLoad, the type it was saved as.
            var source = Assert.IsType<NodalForceLoad>(Assert.Single(loaded.SourceFemLoads));
            Assert.Equal(("Cargo", -500.0), (source.Title, source.Force[2]));
        }

        // The first buoyancy load on the whole box, created.
        private BuoyancyLoad FloatedBox()
        {
            var tools = CallerModel.Open("Loads", "pontoon.txt", new SiProjectSettings());
            var model = tools.Fem;
            var load = new BuoyancyLoad(model, null, model.FemapLoads.FollowingId, "Buoyancy") { Density = 1025 };
            load.SetSelection(tools.Elements(Enumerable.Range(1, 24).ToArray()));
            load.Profile.Gravity = -9.81;
            Assert.True(Create(load));
            return load;
        }

        [Fact]
        public void FirstBuoyancyLoadFindsTheSameDraught()
        {
            var load = FloatedBox();
            Assert.Equal(Draught, load.WaterLine, 3);
        }

        [Fact]
        public void RecomputingACopyLeavesTheOriginalPressures()
        {
            var load = FloatedBox();
            // Doubling gravity on the copy must double its bottom pressure to 2·1025·9.81·draught,
            // while the original keeps the single value.
            var copy = (BuoyancyLoad)load.Clone();
            copy.Profile.Gravity = -2 * 9.81;
            Assert.True(Create(copy));
            Assert.Equal(2 * 1025 * 9.81 * Draught, copy.Pressures[17].Pressure, 0);
            Assert.Equal(1025 * 9.81 * Draught, load.Pressures[17].Pressure, 0);
        }
    }
}
