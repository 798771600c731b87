/*
 * Tests for FEM properties. It covers the factory that builds a property from its type, the text
 * of single field values, the result group and unit of the nonstructural mass per area, and how a
 * bar's entity type follows its shape.
 */
using DALTEDOR.Collections.Enums;
using Entity.Props;
using Entity.Settings;
using Entity.Shapes;
using ModelInterface;
using ModelInterface.Property;
using ModelInterface.Shape;
using Xunit;
using AppName = Entity.Settings.AppName;

namespace DALTEDOR.Tests.EntityTests
{
    public class PropertyTests
    {
        [Fact]
        public void Create_ByType_GivesThatPropertyWithItsFields()
        {
            // Field values are formatted through the static category settings, so the Steel
            // defaults are loaded first.
            CategorySettings.FillDefaultSettings(AppName.Steel);
            var plate = Assert.IsType<FemPlate>(FemProperty.Create(7, FemPropertyType.Plate));
            Assert.Equal(7, plate.Id);
            // A plate has nine fields; an index beyond them, such as 20 below, gives an empty
            // string.
            Assert.Equal(9, plate.FieldCount);
            Assert.Equal(FemPropertyType.Plate, plate.Type);
            Assert.IsType<FemBar>(FemProperty.Create(1, FemPropertyType.Bar));
            Assert.IsType<FemShear>(FemProperty.Create(1, FemPropertyType.ShearPanel));
            Assert.IsType<FemSlideLine>(FemProperty.Create(1, FemPropertyType.SlideLine));
            // A type the factory does not list falls back to the plain property.
            Assert.Equal(typeof(FemProperty), FemProperty.Create(1, FemPropertyType.SolidLaminate).GetType());

            var withThickness = new FemPlate(2, "P", new FemPlateParameters { T1 = 0.0126, NonStructuralMass = 0, TopFiber = 0.0126 });
            // Field 0 uses the Dimensions format, so 0.0126 becomes "0.013".
            Assert.Equal("0.013", withThickness.GetFieldValue(0));
            // A fibre distance is a length, as in FemBending, not a thickness dimension.
            Assert.Equal("0.01", withThickness.GetFieldValue(5));
            // A zero field prints as a plain "0".
            Assert.Equal("0", withThickness.GetFieldValue(4));
            Assert.Equal("", withThickness.GetFieldValue(20));
        }

        [Fact]
        public void NonstructuralMassPerArea_IsReportedAsMassPerArea()
        {
            foreach (var prop in new FemProperty[] { new FemMembrane(1, "M", default), new FemLaminate(2, "L", default), new FemBending(3, "B", default) })
            {
                // For membrane, laminate and bending properties, field 1 is a nonstructural mass
                // per area.
                Assert.Equal(ResultGroup.Mass, prop.GetFieldResultGroup(1));
                Assert.Equal(UnitsType.NonstructuralMassArea, prop.GetFieldUnitType(1));
            }
        }

        [Fact]
        public void BarEntityType_FollowsItsShape()
        {
            var tube = FemShape.CreateWithoutProperties(ShapeType.CircularTubeSection, new double[] { 50, 5 });
            var bar = new FemBar(1, "B", new FemBeamBaseParameters { ShapeA = tube });
            // Setting ShapeA again changes EntityType, so EntityType comes from the current shape
            // and is not fixed at construction.
            Assert.Equal(EntityType.CircularTube, bar.EntityType);
            bar.ShapeA = FemShape.CreateWithoutProperties(ShapeType.NastranChan2Section, new double[4]);
            Assert.Equal(EntityType.Chan2, bar.EntityType);
        }
    }
}
