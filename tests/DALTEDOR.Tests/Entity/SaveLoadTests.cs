/*
 * Round-trips shapes and bars through in-memory binary streams. A shape written by WriteShape must
 * read back equal and consume exactly the bytes written. A FemBar saved with a mapped shape must
 * restore that mapping, and the original dimensions, into a freshly built bar that already has its
 * own ShapeA. xUnit creates a new instance for each fact, so the constructor sets the shared
 * session's FileVersion before every fact.
 */
using System.IO;
using DALTEDOR.ApplicationLevel;
using Entity.Props;
using Entity.Shapes;
using ModelInterface;
using ModelInterface.Shape;
using Xunit;

namespace DALTEDOR.Tests.EntityTests
{
    public class SaveLoadTests
    {
        public SaveLoadTests() => ((ISharedData)ApplicationSession.GetInstance()).FileVersion = 5.1;

        [Fact]
        public void WriteShapeThenReadShape_GivesAnEqualShape()
        {
            // Only three of the 80 values are set and the rest stay 0. The read shape is expected
            // to report the first one, 1492, as its Area.
            var pVal = new double[80];
            pVal[0] = 1492;
            pVal[40] = 50;
            pVal[45] = 5;
            var shape = FemShape.Create("Tube", pVal, new[] { 0, 6 }, null, true);
            var stream = new MemoryStream();
            new BinaryWriter(stream).WriteShape(shape);
            // Rewind so that the reader starts at the first byte written.
            stream.Position = 0;

            var read = new BinaryReader(stream).ReadShape();

            Assert.Equal(shape, read);
            Assert.Equal("Tube", read.Name);
            Assert.Equal(1492, read.Area);
            // The reader ends exactly at the stream's end, so ReadShape consumes what WriteShape
            // wrote and no more.
            Assert.Equal(stream.Length, stream.Position);
        }

        [Fact]
        public void BarSaveThenLoadData_RestoresTheMappedShape()
        {
            var original = FemShape.CreateWithoutProperties(ShapeType.CircularTubeSection, new double[] { 50, 5 });
            var mapped = FemShape.CreateWithoutProperties(ShapeType.AngleSection, new double[] { 100, 80, 10, 8 });
            mapped.Name = "L100";
            var bar = new FemBar(1, "B", new FemBeamBaseParameters { ShapeA = original }) { ShapeAMapped = mapped };
            var stream = new MemoryStream();
            Assert.True(bar.Save(new BinaryWriter(stream)));
            stream.Position = 0;

            // The new bar gets the same original shape through its parameters, and LoadData only
            // has to restore the mapped shape and its name.
            var loaded = new FemBar(1, "B", new FemBeamBaseParameters { ShapeA = original });
            Assert.True(loaded.LoadData(new BinaryReader(stream)));

            Assert.Equal(mapped, loaded.ShapeAMapped);
            Assert.Equal("L100", loaded.ShapeAMapped.Name);
        }

        [Fact]
        public void BarSaveThenLoadData_KeepsTheOriginalShapeBesideTheMappedOne()
        {
            var original = FemShape.CreateWithoutProperties(ShapeType.DaltedorBoxWithStiffeners, new double[] { 400, 200, 200, 10, 12, 12 });
            var mapped = FemShape.CreateWithoutProperties(ShapeType.AngleSection, new double[] { 100, 80, 10, 8 });
            mapped.Name = "L100";
            var bar = new FemBar(1, "B", new FemBeamBaseParameters { ShapeA = original }) { ShapeAMapped = mapped };
            var stream = new MemoryStream();
            Assert.True(bar.Save(new BinaryWriter(stream)));
            stream.Position = 0;

            // This bar starts with a box whose six dimensions are all 0. After loading,
            // ShapeAOriginal must carry the saved 400, 200, 200, 10, 12, 12, so the stream holds
            // the original's dimensions too.
            var loaded = new FemBar(1, "B", new FemBeamBaseParameters { ShapeA = FemShape.CreateWithoutProperties(ShapeType.DaltedorBoxWithStiffeners, new double[6]) });
            Assert.True(loaded.LoadData(new BinaryReader(stream)));

            Assert.Equal(mapped, loaded.ShapeAMapped);
            Assert.Equal(original.DimensionsArray, loaded.ShapeAOriginal.DimensionsArray);
        }
    }
}
