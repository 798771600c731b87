/*
 * Reads a small AISC shapes JSON file through the library reader and checks the results. It checks
 * that each section family maps to its shape type, that lengths and areas scale with a unit
 * factor, and that an unknown type throws. It also checks that an item and its matching property
 * row combine into one shape.
 */
using System;
using System.Linq;
using DALTEDOR.FEMInterface;
using ModelInterface.Shape;
using Xunit;

namespace DALTEDOR.Tests
{
    public class CrossSectionLibraryTests
    {
        private static readonly string Library =
            CallerModel.DataFile("Application", "aisc-shapes.json");

        [Fact]
        public void EachFamilyMapsToItsShape()
        {
            // ToDictionary throws on a repeated name, so this also shows that item names are
            // unique.
            var items = new AiscShapesDatabaseV14CrossSectionLibraryReader(Library).GetCrossSectionItemsFromLibrary()
                .ToDictionary(i => i.Name);

            var expected = new[]
            {
                ("W16X26", ShapeType.Ishape), ("S8X18.4", ShapeType.Ishape), ("M6X4.4", ShapeType.Ishape), ("HP10X42", ShapeType.Ishape),
                ("WT8X13", ShapeType.Tshape), ("ST4X9.2", ShapeType.Tshape), ("MT3X2.2", ShapeType.Tshape),
                ("L4X4X1/2", ShapeType.AngleSection), ("2L4X4X1/2", ShapeType.AngleSection),
                ("C10X20", ShapeType.ChannelSection), ("MC6X12", ShapeType.ChannelSection),
                ("Pipe4STD", ShapeType.CircularTubeSection), ("HSS6X4X1/4", ShapeType.RectangularTubeSection),
                ("HSS6.625X0.280", ShapeType.CircularTubeSection),
            };
            // Equal counts mean the file holds exactly these fourteen sections and nothing else.
            Assert.Equal(expected.Length, items.Count);
            foreach (var (label, shape) in expected)
                Assert.Equal(shape, items[label + "_db"].ShapeType);

            Assert.Equal(new[] { 15.7, 5.5, 5.5, 0.345, 0.25, 0.345 }, items["W16X26_db"].GetDimensions());
            Assert.Equal(new[] { 6, 4, 0.25 }, items["HSS6X4X1/4_db"].GetDimensions());
            // The tee's KD dimension is present and reads zero.
            Assert.Equal(0, items["ST4X9.2_db"].Dimensions.Single(d => d.InternalLabel == "KD").Value);
        }

        [Fact]
        public void LengthsScaleAndAnUnknownTypeIsRefused()
        {
            var reader = new AiscShapesDatabaseV14CrossSectionLibraryReader(Library);
            var w = reader.GetCrossSectionItemsFromLibrary(25.4).First();
            // The first item is W16X26, so D is 15.7 × 25.4 = 398.78. The area is scaled by the
            // square of the factor: 7.68 × 645.16.
            Assert.Equal(398.78, w.Dimensions.Single(d => d.InternalLabel == "D").Value, 6);
            Assert.Equal(7.68 * 25.4 * 25.4, reader.GetCrossSectionPropertiesFromLibrary(25.4).First().CrossSectionArea, 6);

            var unknown = new CrossSectionItem("X", "", "Zed", "");
            // The item is built without error; the exception comes only when ShapeType is read.
            Assert.Throws<NotSupportedException>(() => unknown.ShapeType);
        }

        [Fact]
        public void ShapeIsMadeFromAnItemAndItsProperties()
        {
            var reader = new AiscShapesDatabaseV14CrossSectionLibraryReader(Library);
            var items = reader.GetCrossSectionItemsFromLibrary();
            var properties = reader.GetCrossSectionPropertiesFromLibrary();

            foreach (var name in new[] { "W16X26_db", "HSS6X4X1/4_db" })
            {
                var item = items.Single(i => i.Name == name);
                var property = properties.Single(p => p.CrossSectionName == name);
                var shape = property.CreateShapeFromCrossSectionItem(item);

                Assert.Equal(item.ShapeType, shape.Type);
                Assert.Equal(item.GetDimensions(), shape.DimensionsArray);
                Assert.Equal(property.CrossSectionArea, shape.Area);
                // The library's Ixx becomes the shape's Iyy, so the axis names differ between the
                // two.
                Assert.Equal(property.CrossSectionIxx, shape.Iyy);
                Assert.Equal(name, shape.Name);
            }
            // A null item gives a null shape, not an exception.
            Assert.Null(properties[0].CreateShapeFromCrossSectionItem(null));
        }
    }
}
