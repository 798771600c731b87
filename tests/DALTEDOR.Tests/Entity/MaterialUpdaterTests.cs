/*
 * Drives MaterialUpdater against the model opened from two_materials.txt. ReadData must run first
 * to fill Materials and ExtraMass, and the mass sums are computed from those. UpdateMassAndDensity
 * writes back to the model, and a second, fresh updater reads the stored values again.
 */
using System.Linq;
using ThicknessPlot;
using Xunit;

namespace DALTEDOR.Tests.EntityTests
{
    public class MaterialUpdaterTests
    {
        [Fact]
        public void ReadData_GivesEachMaterialsMassAndTheMassElementsApart()
        {
            CallerModel.OpenFile("Entity", "two_materials.txt");
            var updater = new MaterialUpdater();

            Assert.True(updater.ReadData());

            Assert.Equal(new[] { "Steel", "Aluminium" }, updater.Materials.Select(m => m.Title));
            // Steel 7.85e-9 t/mm3 x 1000 x 1000 x 10 mm; aluminium 2.7e-9 x 100 mm2 x 1000 mm.
            Assert.Equal(0.0785, updater.Materials[0].Mass, 9);
            Assert.Equal(2.7e-4, updater.Materials[1].Mass, 12);
            // ExtraMass holds the mass that belongs to no material, and GetMassSum adds it to the
            // material masses.
            Assert.Equal(0.5, updater.ExtraMass, 9);
            Assert.Equal(0.0785 + 2.7e-4 + 0.5, updater.GetMassSum(), 9);
            // One new mass per material, where 0 keeps the current mass: 0.157 + 2.7e-4 (aluminium
            // unchanged) + 0.5 extra.
            Assert.Equal(0.157 + 2.7e-4 + 0.5, updater.GetNewMassSum(new[] { 0.157, 0 }), 9);
        }

        [Fact]
        public void UpdateMassAndDensity_WritesOnlyChangedMaterialsBackToTheModel()
        {
            CallerModel.OpenFile("Entity", "two_materials.txt");
            var updater = new MaterialUpdater();
            updater.ReadData();

            // Aluminium's new mass is 0, so its density 5e-9 is expected to be ignored; the reread
            // below still finds 2.7e-9.
            updater.UpdateMassAndDensity(new[] { 0.157, 0 }, new[] { 1.57e-8, 5e-9 });

            var reread = new MaterialUpdater();
            Assert.True(reread.ReadData());
            Assert.Equal(1.57e-8, reread.Materials[0].MassDensity, 15);
            Assert.Equal(0.157, reread.Materials[0].Mass, 9);
            // Young's modulus must survive the write untouched.
            Assert.Equal(210000, reread.Materials[0].Young);
            Assert.Equal(2.7e-9, reread.Materials[1].MassDensity, 15);
        }
    }
}
