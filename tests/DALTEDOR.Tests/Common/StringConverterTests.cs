/*
 * Checks that the StringConverter.Convert overloads and their matching parse methods round-trip
 * integer lists, double lists, string arrays and lists of integer arrays. It also checks that null
 * and empty inputs both give an empty string, and that a Bitmap survives conversion to text and
 * back with its size and pixel colour intact.
 */
using System.Collections.Generic;
using System.Drawing;
using Common;
using Xunit;

namespace DALTEDOR.Tests
{
    public class StringConverterTests
    {
        [Fact]
        public void ListsAndArraysRoundTrip()
        {
            var ints = new List<int> { 3, -7, 42 };
            var doubles = new List<double> { 1.5, -0.25 };
            // The empty entry and the entry with a space check that blanks and spaces survive the
            // separator handling.
            var texts = new[] { "a", "", "node 7" };
            Assert.Equal(ints, StringConverter.ConvertStringToIntegerList(StringConverter.Convert(ints)));
            Assert.Equal(doubles, StringConverter.ConvertStringToDoubleList(StringConverter.Convert(doubles)));
            Assert.Equal(texts, StringConverter.ConvertStringToStringArray(StringConverter.Convert(texts)));
            var arrays = StringConverter.ConvertStringToListOfIntegerArrays(
                StringConverter.Convert(new List<int[]> { new[] { 1, 2 }, new[] { 3 } }));
            // The inner arrays keep their own lengths, 2 and 1, so the boundaries between arrays
            // must survive as well.
            Assert.Equal(new[] { 1, 2 }, arrays[0]);
            Assert.Equal(new[] { 3 }, arrays[1]);
        }

        [Fact]
        public void NullAndEmptyBothGiveEmptyText()
        {
            Assert.Equal("", StringConverter.Convert((List<int>)null));
            Assert.Equal("", StringConverter.Convert(new List<int>()));
            Assert.Equal("", StringConverter.ConvertToString((Bitmap)null));
        }

        [Fact]
        public void BitmapRoundTripsThroughBase64()
        {
            using (var image = new Bitmap(3, 2))
            {
                image.SetPixel(2, 1, Color.FromArgb(255, 10, 20, 30));
                var text = StringConverter.ConvertToString(image);
                var back = StringConverter.GetPictureFromString(text);
                Assert.Equal(new Size(3, 2), back.Size);
                // Colours are compared with ToArgb, because Color equality also compares names and
                // would fail for equal channels.
                Assert.Equal(Color.FromArgb(255, 10, 20, 30).ToArgb(), back.GetPixel(2, 1).ToArgb());
            }
            // An empty string is expected to give a 1x1 picture, not null.
            Assert.Equal(new Size(1, 1), StringConverter.GetPictureFromString("").Size);
        }
    }
}
