using System;
using System.IO;
using System.Linq;
using Xunit;

namespace DALTEDOR.Tests.Femap
{
    public class FemapStandInTests
    {
        [Fact]
        public void ConnectsAndReadsBackTheModelFile()
        {
            var folder = Path.GetDirectoryName(new Uri(typeof(FemapStandInTests).Assembly.CodeBase).LocalPath);
            var app = DALTEDOR.FEM.Context.Get().FemApplication();
            Assert.True(app.OpenFile(Path.Combine(folder, "Data", "Femap", "plate_and_beams.txt")));

            Assert.Equal(Enumerable.Range(1, 9), app.GetNodes().Select(n => n.Id).OrderBy(i => i));
            var materials = app.GetMaterials();
            Assert.Equal(new[] { "Steel S355", "Aluminium" }, materials.Select(m => m.Title));
            Assert.Equal(new[] { "Plate 10 mm", "Beam A100" }, app.GetProperties(materials).Select(p => p.Title));
            Assert.Equal(new[] { "Deck", "Stiffener" }, app.GetGroups().Select(g => g.Title));
        }
    }
}
