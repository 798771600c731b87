/*
 * Creates wind and snow loads on box_and_plates.txt and checks which elements they reach. Wind
 * pressure is read from a profile interpolated along the vertical axis, or from velocities. Loaded
 * elements are read back from Femap through LoadedElements, and the number of load sets is counted
 * before and after CreateLoad.
 */
using System.Linq;
using Common;
using DALTEDOR.Model.FemLoads;
using Xunit;

namespace DALTEDOR.Tests
{
    public class WindSnowTests
    {
        /// <summary>
        /// Asks the Femap application for the nodes and elements carrying the load, then returns
        /// the element ids without duplicates, in sorted order.
        /// </summary>
        private static int[] LoadedElements(ModelInterface.Fem_Load.IFemLoad load)
        {
            var nodes = new System.Collections.Generic.List<int>();
            var elements = new System.Collections.Generic.List<int>();
            DALTEDOR.FEM.Context.Get().FemApp<DALTEDOR.FemapAPI.FemapApplication>().GetFemLoadEntities(load, ref nodes, ref elements);
            return elements.Distinct().OrderBy(x => x).ToArray();
        }

        /// <summary>
        /// Counts the Femap load sets; each created load should add one.
        /// </summary>
        private static int LoadSets()
        {
            new femap.modelClass().feLoadSet.GetTitleList(0, 0, out var count, out _, out _);
            return count;
        }

        /// <summary>
        /// A profile from 1e-3 at height 0 to 3e-3 at height 2000, blowing along +X over the box
        /// elements 1 to 6.
        /// </summary>
        private static WindLoad Wind(CallerModel tools)
        {
            var model = tools.Fem;
            var wind = new WindLoad(model, null, model.FemapLoads.FollowingId, "Wind X") { VerticalAxis = 2 };
            wind.Coordinates.AddRange(new[] { 0.0, 2000.0 });
            wind.Pressures.AddRange(new[] { 1e-3, 3e-3 });
            wind.Edit(tools.Elements(1, 2, 3, 4, 5, 6), new Vector(1, 0, 0));
            return wind;
        }

        [Fact]
        public void WindPressureFollowsTheAltitudeProfile()
        {
            var tools = CallerModel.Open("Model", "box_and_plates.txt");
            var model = tools.Fem;
            var wind = Wind(tools);
            // 1.5e-3 = 1e-3 + (3e-3 − 1e-3)·h/2000 gives h = 500, the height at which element 4 is
            // placed.
            Assert.Equal(1.5e-3, wind.GetLinearPressure(model.Elements.GetById(4)), 9);
            // Element 11 is not in the wind selection, so it gets no pressure.
            Assert.Equal(0, wind.GetLinearPressure(model.Elements.GetById(11)));
            wind.IsInputWindVelocity = true;
            wind.Pressures.Clear();
            wind.Pressures.AddRange(new[] { 20.0, 20.0 });
            // With velocity input and 20 at both ends, the value does not depend on height and
            // comes out at 250.
            Assert.Equal(250, wind.GetLinearPressure(model.Elements.GetById(4)), 9);
        }

        [Fact]
        public void EditTakesTheOtherProfile()
        {
            var tools = CallerModel.Open("Model", "box_and_plates.txt");
            var model = tools.Fem;
            var wind = Wind(tools);
            // Uses the same id as wind, so it can stand in as its edited form.
            var other = new WindLoad(model, null, wind.Id, "Wind X") { VerticalAxis = 2 };
            other.Coordinates.AddRange(new[] { 0.0, 2000.0 });
            other.Pressures.AddRange(new[] { 2e-3, 2e-3 });
            other.Edit(tools.Elements(1, 2, 3, 4, 5, 6), new Vector(1, 0, 0));
            // Edit from another load takes over its coordinates and pressures.
            wind.Edit(other);
            Assert.Equal(new[] { 0.0, 2000.0 }, wind.Coordinates);
            // The other profile is 2e-3 at both ends, so element 4 now gets exactly 2e-3.
            Assert.Equal(2e-3, wind.GetLinearPressure(model.Elements.GetById(4)), 9);
        }

        [Fact]
        public void WindLoadsTheWindwardFaceOnly()
        {
            var tools = CallerModel.Open("Model", "box_and_plates.txt");
            var model = tools.Fem;
            var wind = Wind(tools);
            var sets = LoadSets();
            Assert.True(wind.CreateLoad());
            Assert.Equal(sets + 1, LoadSets());
            // Only the face that meets the +X wind is loaded; sides 1 and 3 are left out.
            var loaded = LoadedElements(wind);
            Assert.Contains(6, loaded);
            Assert.DoesNotContain(3, loaded);
            Assert.DoesNotContain(1, loaded);
        }

        [Fact]
        public void SnowPressesOnTheFacesItFalls()
        {
            var tools = CallerModel.Open("Model", "box_and_plates.txt");
            var model = tools.Fem;
            // Snow falls along -Z at 2e-3 on both the box and the plates.
            var snow = new SnowLoad(model, "Snow", tools.Elements(1, 2, 3, 4, 5, 6, 11, 12, 13), new Vector(0, 0, -1), 2e-3);
            var sets = LoadSets();
            Assert.True(snow.CreateLoad());
            Assert.Equal(sets + 1, LoadSets());
            // The faces facing up, 2 and 12, are loaded; the faces 3 and 6 are not.
            var loaded = LoadedElements(snow);
            Assert.Contains(2, loaded);
            Assert.Contains(12, loaded);
            Assert.DoesNotContain(3, loaded);
            Assert.DoesNotContain(6, loaded);
        }
    }
}
