/*
 * Reads a laminate property's layup from a model fixture and checks each ply's thickness, angle,
 * material and global-ply link. Materials are read first because the global-ply, property and
 * layup readers all take them, and the layup reader also takes the global plies.
 */
using System.Linq;
using Xunit;

namespace DALTEDOR.Tests.Adapter
{
    public class LayupTests
    {
        [Fact]
        public void ReadsTheLayupOfALaminateProperty()
        {
            var app = CallerModel.OpenFile("Adapter", "layup.txt");

            var materials = app.GetMaterials();
            var globalPlies = app.GetGlobalPlies(materials);
            var laminate = Assert.IsType<Entity.Props.FemLaminate>(app.GetProperties(materials).GetById(1));
            var layup = app.GetLayups(materials, globalPlies).GetById((int)laminate.LayupId);

            Assert.Equal("Skin", layup.Title);
            Assert.Equal(new[] { 0.25, 0.5 }, layup.Plies.Select(p => p.Thickness));
            Assert.Equal(new[] { 45.0, -45 }, layup.Plies.Select(p => p.Angle));
            Assert.Equal(new[] { "Carbon", "Glass" }, layup.Plies.Select(p => p.Material.Title));
            // Same, not Equal: the first ply must hold the very instance from the global-ply
            // collection passed in, while the second ply has none.
            Assert.Same(globalPlies.GetById(1), layup.Plies[0].GlobalPly);
            Assert.Null(layup.Plies[1].GlobalPly);
        }
    }
}
