/*
 * Tests of the Bitmap extension methods for cropping, resizing and drawing text.
 */
using System.Drawing;
using Common;
using Xunit;

namespace DALTEDOR.Tests
{
    public class BitmapConversionTests
    {
        [Fact]
        public void CropAndResize()
        {
            using (var image = new Bitmap(10, 10))
            {
                image.SetPixel(6, 7, Color.Red);
                // The arguments are the left and top offset, then the width and height. So pixel
                // (6, 7) lands at (1, 2) in the 4 × 4 crop.
                var cropped = image.Crop(5, 5, 4, 4);
                Assert.Equal(new Size(4, 4), cropped.Size);
                Assert.Equal(Color.Red.ToArgb(), cropped.GetPixel(1, 2).ToArgb());
                Assert.Equal(new Size(20, 5), image.Resize(20, 5).Size);
            }
        }

        [Fact]
        public void PutTextDrawsOnTheBitmap()
        {
            using (var image = new Bitmap(60, 30))
            {
                // Empty text returns false.
                Assert.False(image.PutText("", 0, 0));
                Assert.True(image.PutText("W", 2, 2, Brushes.Black, new Font(FontFamily.GenericSansSerif, 14)));
                bool drawn = false;
                // A new Bitmap starts fully transparent, so any pixel with nonzero alpha proves
                // the text was drawn.
                for (int x = 0; x < image.Width && !drawn; x++)
                    for (int y = 0; y < image.Height && !drawn; y++)
                        drawn = image.GetPixel(x, y).A > 0;
                Assert.True(drawn);
            }
        }
    }
}
