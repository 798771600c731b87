/*
 * Runs a wave load on a model of beams. The Wave helper sets the wave, water and seabed, a
 * direction along X and a selection of elements 21-25. The tests calculate and create the load and
 * check which elements carry it. They also write and read its settings as XML, and write and read
 * it in binary under the session's write-time update number.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DALTEDOR.Model.FemLoads;
using Xunit;

namespace DALTEDOR.Tests.Loads
{
    public class WaveLoadTests
    {
        private static WaveLoad Wave(CallerModel tools)
        {
            var model = tools.Fem;
            var wave = new WaveLoad(model, null, model.FemapLoads.FollowingId, "Wave X")
            {
                WaveHeight = 0.5, Period = 4, WaterDepth = 3, InterfaceDepth = 1, SurfaceVelocity = 0.001, InterfaceVelocity = 0.001,
                BottomVelocity = 0.001, TheoryOrder = 5, NoOfIterations = 30, VerticalAxis = 2, SeabedPoint = new Entity.Shapes.Point3D(5, 0, -3)
            };
            wave.Direction.SetXyz(new[] { 1.0, 0, 0 });
            // Element 25 is selected as well; the load test shows it gets no load.
            wave.SetSelection(tools.Elements(21, 22, 23, 24, 25));
            return wave;
        }

        [Fact]
        public void WaveLoadsTheSubmergedBeams()
        {
            var tools = CallerModel.Open("Loads", "leg.txt", new SiProjectSettings());
            var model = tools.Fem;
            var wave = Wave(tools);
            // Calculate runs with the project's unit system before the Morison table and the load
            // are built, in that order.
            Assert.True(wave.Calculate(model.ProjectSettings.UnitSystem));
            Assert.True(wave.IsCalculated());
            var morison = wave.CalculateMorisonTable();
            Assert.NotEmpty(morison);
            // At least one Morison row must carry drag above zero.
            Assert.Contains(morison, m => m.TotalDrag > 0);
            Assert.True(wave.CreateLoad());
            var nodes = new List<int>();
            var elements = new List<int>();
            // Reads back the nodes and elements the created load sits on, through the Femap
            // application of the current context.
            DALTEDOR.FEM.Context.Get().FemApp<DALTEDOR.FemapAPI.FemapApplication>().GetFemLoadEntities(wave, ref nodes, ref elements);
            // Elements may repeat in the list, so they are made distinct and sorted. Only 21-24
            // carry load, not the selected element 25.
            Assert.Equal(new[] { 21, 22, 23, 24 }, elements.Distinct().OrderBy(x => x));
        }

        [Fact]
        public void WaveSettingsSurviveXml()
        {
            var tools = CallerModel.Open("Loads", "leg.txt", new SiProjectSettings());
            var model = tools.Fem;
            var file = Path.Combine(Path.GetTempPath(), "wave-" + Path.GetRandomFileName() + ".xml");
            // A random name in the temp folder keeps runs from sharing one file.
            Assert.True(Wave(tools).SaveXml(file));
            var read = new WaveLoad(model, null, 9, "Read");
            Assert.True(read.LoadXml(file));
            Assert.Equal(0.5, read.WaveHeight);
            Assert.Equal(3, read.WaterDepth);
            Assert.Equal(-3, read.SeabedPoint.Z);
            Assert.Equal(1, read.Direction.X);
            // A path that does not exist makes LoadXml return false rather than throw.
            Assert.False(read.LoadXml(file + ".missing"));
        }

        [Fact]
        public void NumberOfDivisionsSurvivesSaveAndLoad()
        {
            var tools = CallerModel.Open("Loads", "leg.txt", new SiProjectSettings());
            var wave = Wave(tools);
            wave.NoOfDivisions = 40;
            var stream = new MemoryStream();
            Assert.True(wave.Save(new BinaryWriter(stream)));
            stream.Position = 0;
            var session = DALTEDOR.ApplicationLevel.ApplicationSession.GetInstance();
            var update = session.UpdateNumberInFile;
            // Same update-number swap as in the mass force test, put back in finally.
            session.UpdateNumber = session.UpdateNumberWriteToFile;
            var read = new WaveLoad(tools.Fem, null, 9, "Read");
            try
            {
                Assert.True(read.LoadData(new BinaryReader(stream), tools.Fem));
            }
            finally
            {
                session.UpdateNumber = update;
            }
            Assert.Equal(40, read.NoOfDivisions);
            // Position equal to Length shows that LoadData read exactly the bytes Save wrote.
            Assert.Equal(stream.Length, stream.Position);
        }
    }
}
