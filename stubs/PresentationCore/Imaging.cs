// Stand-in for WPF's PresentationCore under Mono (which has none): the image types that the
// library's signatures name (ImageSource, BitmapSource, BitmapSizeOptions) and the one call it
// makes, Imaging.CreateBitmapSourceFromHIcon, which copies the icon's pixels into a BitmapSource.
using System;
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapSizeOptions
    {
        public static BitmapSizeOptions FromEmptyOptions() => new BitmapSizeOptions();
    }

    /// <summary>Pixels as 32-bit BGRA, row by row.</summary>
    public class BitmapSource : ImageSource
    {
        public int PixelWidth { get; }
        public int PixelHeight { get; }
        internal int[] Pixels { get; }

        internal BitmapSource(int width, int height, int[] pixels)
        {
            PixelWidth = width;
            PixelHeight = height;
            Pixels = pixels;
        }
    }
}

namespace System.Windows.Interop
{
    public static class Imaging
    {
        public static Media.Imaging.BitmapSource CreateBitmapSourceFromHIcon(IntPtr icon, Int32Rect sourceRect, Media.Imaging.BitmapSizeOptions sizeOptions)
        {
            using (var bitmap = System.Drawing.Icon.FromHandle(icon).ToBitmap())
            {
                var pixels = new int[sourceRect.Width * sourceRect.Height];
                for (int y = 0; y < sourceRect.Height; y++)
                    for (int x = 0; x < sourceRect.Width; x++)
                        pixels[y * sourceRect.Width + x] = bitmap.GetPixel(sourceRect.X + x, sourceRect.Y + y).ToArgb();
                return new Media.Imaging.BitmapSource(sourceRect.Width, sourceRect.Height, pixels);
            }
        }
    }
}
