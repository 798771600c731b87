/*
 * Tests for finite elements and materials. Plate, rod and brick elements are built from
 * hand-placed nodes, then their centre, area, length, normal, point containment and axes are
 * compared with values worked out by hand. Material checks cover the allowable static stress rule
 * and the group and quantity metadata of every material property.
 */
using System.Linq;
using Entity;
using Entity.Elements;
using Entity.Props;
using ModelInterface;
using ModelInterface.Node;
using Xunit;

namespace DALTEDOR.Tests.EntityTests
{
    public class ElementAndMaterialTests
    {
        /// <summary>
        /// Builds a node whose last constructor argument is id - 1, so node 1 gets 0, node 2 gets
        /// 1, and so on.
        /// </summary>
        private static INode N(int id, double x, double y, double z) => new Node(id, x, y, z, id - 1);

        [Fact]
        public void QuadPlate_CentreAreaAndNormal()
        {
            // A 2 x 1 rectangle in the XY plane, with its corners listed in order around the edge.
            var plate = new FemFaceElementFemap(1, 0, ElementTopology.QuadPlate, new FemPlate(1, "P", new FemPlateParameters { T1 = 0.01 }),
                new[] { N(1, 0, 0, 0), N(2, 2, 0, 0), N(3, 2, 1, 0), N(4, 0, 1, 0) });

            // For this rectangle both the corner mean and the area centroid are ((0+2+2+0)/4,
            // (0+0+1+1)/4, 0) = (1, 0.5, 0).
            Assert.Equal(new[] { 1.0, 0.5, 0.0 }, plate.GetCenterArray);
            Assert.Equal(2, plate.CalculateArea(), 9);
            // A face element reports zero length.
            Assert.Equal(0, plate.Length);
            var normal = plate.GetNormal();
            Assert.Equal(0, normal[0], 9);
            Assert.Equal(0, normal[1], 9);
            // Only the magnitude of Z is checked, so the normal may point either way along Z.
            Assert.Equal(1, System.Math.Abs(normal[2]), 9);
        }

        [Fact]
        public void TriPlate_AreaFromThreeCorners()
        {
            // A right triangle with legs 3 and 4 has area 3·4/2 = 6. The plate keeps default
            // parameters, which the area does not need.
            var tria = new FemFaceElementFemap(2, 0, ElementTopology.TriPlate, new FemPlate(1, "P", default),
                new[] { N(1, 0, 0, 0), N(2, 3, 0, 0), N(3, 3, 4, 0) });
            Assert.Equal(6, tria.CalculateArea(), 9);
        }

        [Fact]
        public void RodLine_LengthAndCrossSection()
        {
            // Node 2 at (3, 4, 0) makes the length 5. The area comes from the rod property, not
            // from the geometry.
            var rod = new FemLineElement(3, 0, ElementTopology.Beam, new FemRod(1, "R", new FemRodParameters { Area = 0.002 }),
                new[] { N(1, 0, 0, 0), N(2, 3, 4, 0) });
            Assert.Equal(5, rod.Length, 9);
            Assert.Equal(0.002, rod.CalculateArea(), 12);
        }

        [Fact]
        public void Brick_PointInside()
        {
            // A unit cube: bottom nodes 1-4 lie at z = 0 and top nodes 5-8 at z = 1. The two
            // outside points lie past x = 1 and below z = 0.
            var brick = new FemFaceElementFemap(4, 0, ElementTopology.Brick, new FemSolid(1, "S"),
                new[] { N(1, 0, 0, 0), N(2, 1, 0, 0), N(3, 1, 1, 0), N(4, 0, 1, 0), N(5, 0, 0, 1), N(6, 1, 0, 1), N(7, 1, 1, 1), N(8, 0, 1, 1) });
            Assert.True(brick.IsPointInsideElement(new[] { 0.5, 0.5, 0.5 }));
            Assert.False(brick.IsPointInsideElement(new[] { 1.5, 0.5, 0.5 }));
            Assert.False(brick.IsPointInsideElement(new[] { 0.5, 0.5, -0.1 }));
        }

        [Fact]
        public void TriPlate6_HasOneNormal()
        {
            // Corners first, then the midside nodes of edges 0-1, 1-2 and 2-0.
            var tria6 = new FemFaceElementFemap(7, 0, ElementTopology.TriPlate6, new FemPlate(1, "P", default),
                new[] { N(1, 0, 0, 0), N(2, 2, 0, 0), N(3, 0, 2, 0), N(4, 1, 0, 0), N(5, 1, 1, 0), N(6, 0, 1, 0) });
            // Assert.Single requires the six-node triangle, midside nodes included, to yield
            // exactly one normal.
            var normal = Assert.Single(tria6.GetNormalCombinations());
            Assert.Equal(1, System.Math.Abs(normal[2]), 9);
        }

        [Fact]
        public void Brick_AxesRunBetweenOppositeFaces()
        {
            // A 2 x 1 x 0.5 box aligned with the global axes, so each axis between opposite faces
            // must lie along a global axis.
            var brick = new FemFaceElementFemap(6, 0, ElementTopology.Brick, new FemSolid(1, "S"),
                new[] { N(1, 0, 0, 0), N(2, 2, 0, 0), N(3, 2, 1, 0), N(4, 0, 1, 0), N(5, 0, 0, 0.5), N(6, 2, 0, 0.5), N(7, 2, 1, 0.5), N(8, 0, 1, 0.5) });
            var axes = brick.CoordinateSystem;
            // Components are rounded to 9 places before the exact sequence comparison, so
            // floating-point noise does not fail it.
            Assert.Equal(new[] { 1.0, 0, 0, 0, 1, 0, 0, 0, 1 },
                axes.X.Xyz.Concat(axes.Y.Xyz).Concat(axes.Z.Xyz).Select(c => System.Math.Round(c, 9)));
        }

        [Fact]
        public void Material_AllowableStress_IsTheLowerOfYieldAndTwoThirdsTensile()
        {
            // With a yield of 355e6, two thirds of 490e6 (about 326.7e6) is lower and is the
            // result. Once the yield drops to 235e6, the yield is the result.
            var material = new Material(1, "S355", new double[7]) { YieldStress = 355e6, TensileStrength = 490e6 };
            Assert.Equal(490e6 * 2 / 3, material.AllowbaleStaticStress66Percents(), 3);
            material.YieldStress = 235e6;
            Assert.Equal(235e6, material.AllowbaleStaticStress66Percents());
        }

        [Fact]
        public void Material_EveryPropertyNameHasAGroupAndAQuantity()
        {
            var material = new Material(1, "S355", new double[7]);
            // The loop runs over PropertyNames, so PropertyGroups and PropertyQuantities need at
            // least as many entries. Every group must be Scientific and every quantity a defined
            // enum value.
            for (var i = 0; i < material.PropertyNames.Length; i++)
            {
                Assert.Equal(ResultGroup.Scientific, material.PropertyGroups[i]);
                Assert.True(System.Enum.IsDefined(typeof(ModelInterface.Material.PhysicalQuantity), material.PropertyQuantities[i]));
            }
        }
    }
}
