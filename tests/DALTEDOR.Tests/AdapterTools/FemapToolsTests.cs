using System;
using System.IO;
using DALTEDOR.FemapAPI;
using Xunit;

namespace DALTEDOR.Tests.AdapterTools
{
    public class FemapToolsTests
    {
        internal static FemapApplication OpenSample()
        {
            var folder = Path.GetDirectoryName(new Uri(typeof(FemapToolsTests).Assembly.CodeBase).LocalPath);
            var app = (FemapApplication)DALTEDOR.FEM.Context.Get().FemApplication();
            Assert.True(app.OpenFile(Path.Combine(folder, "Data", "Femap", "plate_and_beams.txt")));
            return app;
        }

        [Fact]
        public void MaterialMassIsDensityTimesVolumeOfItsElements()
        {
            var app = OpenSample();
            // Steel: 7.85e-9 t/mm3 over the 1000 x 1000 x 10 mm plate.
            Assert.Equal(0.0785, app.CalculateMass(1), 6);
            // Aluminium beams: 2.7e-9 t/mm3, area 100 mm2, 1000 mm long.
            Assert.Equal(2.7e-4, app.CalculateMass(2), 9);
        }

        [Fact]
        public void MassAndCogOfElements()
        {
            var app = OpenSample();
            // The two quads: 1000 x 500 x 10 mm of steel, centred at (500, 250, 0).
            var massCog = app.CalculateMassAndCog(new[] { 1, 2 });
            Assert.Equal(0.03925, massCog.TotalMass, 6);
            Assert.Equal(0.03925, massCog.StructMass, 6);
            Assert.Equal(500, massCog.Cog.X, 6);
            Assert.Equal(250, massCog.Cog.Y, 6);
        }
    }
}
