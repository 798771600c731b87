/*
 * Converts images between WPF BitmapSource and GDI+ Bitmap, maps WPF colors to GDI+ colors, and
 * crops, resizes or draws text on GDI+ bitmaps. The WPF-to-GDI+ direction goes either through an
 * in-memory BMP encoding or by copying raw BGRA pixels. The GDI+-to-WPF direction goes through an
 * in-memory PNG and returns a frozen image. The three PutText overloads all end in the collection
 * overload, which draws straight onto the given bitmap, so the caller's own object changes.
 */
using SharedResources;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Common
{
    public static class BitmapConversion
    {
        /// <summary>
        /// One string to draw: its top-left position, font and brush. The defaults are the shared
        /// default font, empty text and a black brush.
        /// </summary>
        public class BitmapText
        {
            public float X { get; set; }
            public float Y { get; set; }
            public Font Font { get; set; } = DaltedorFonts.Default;
            public string Text { get; set; } = "";
            public System.Drawing.Brush Color { get; set; } = System.Drawing.Brushes.Black;
        }
        public static Bitmap ToWinFormsBitmap(this BitmapSource bitmapsource)
        {
            // A null source yields null rather than an exception.
            if (bitmapsource is null) return null;

            using (MemoryStream outStream = new MemoryStream())
            {
                BitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapsource));
                enc.Save(outStream);

                // A GDI+ Bitmap built from a stream needs that stream for its whole lifetime. A
                // copy is returned, and the stream-backed bitmap is disposed together with the
                // stream.
                using (Bitmap bitmap = new Bitmap(outStream))
                {
                    return new Bitmap(bitmap);
                }
            }
        }
        public static Bitmap BitmapFromSource(this BitmapSource bitmapsource)
        {
            FormatConvertedBitmap convertedBitmap = new FormatConvertedBitmap();
            convertedBitmap.BeginInit();
            convertedBitmap.Source = bitmapsource;
            // Bgra32 has the same byte order as Format32bppArgb, which lets the pixels be copied
            // with no per-pixel conversion.
            convertedBitmap.DestinationFormat = PixelFormats.Bgra32;
            convertedBitmap.EndInit();

            Bitmap bitmap = new Bitmap(
                convertedBitmap.PixelWidth,
                convertedBitmap.PixelHeight,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            BitmapData data = bitmap.LockBits(
                new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size),
                ImageLockMode.WriteOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            // Int32Rect.Empty copies the whole image. The buffer size is the locked height times
            // the stride, e.g. 100 rows with a stride of 400 give 40000 bytes.
            convertedBitmap.CopyPixels(
                Int32Rect.Empty,
                data.Scan0,
                data.Height * data.Stride,
                data.Stride);

            bitmap.UnlockBits(data);

            return bitmap;
        }
        public static System.Drawing.Color ToWinFormColor(this System.Windows.Media.Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
        public static System.Drawing.Color ToWinFormColor(this System.Windows.Media.SolidColorBrush brush)
        {
            // A null brush maps to Color.Empty instead of throwing.
            if (brush is null)
            {
                return System.Drawing.Color.Empty;
            }
            return brush.Color.ToWinFormColor();
        }
        public static BitmapSource GetBitmapSource(this Bitmap br)
        {
            try
            {
                var source = br.ToWpfBitmap();
                source.Freeze();
                return source;
            }
            catch (Exception)
            {
                // Any failure, including a null bitmap that makes the conversion throw, falls back
                // to the IconNone resource. This second conversion is not guarded, so a failure
                // here propagates to the caller.
                br = SharedResources.Properties.Resources.IconNone;
                return br.ToWpfBitmap();
            }
        }
        public static BitmapImage ToWpfBitmap(this Bitmap bitmap)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                // Save leaves the stream at its end; rewinding lets BitmapImage read the PNG from
                // the start.
                stream.Position = 0;
                BitmapImage result = new BitmapImage();
                result.BeginInit();
                // According to MSDN, "The default OnDemand cache option retains access to the stream until the image is needed."
                // Force the bitmap to load right now so we can dispose the stream.
                result.CacheOption = BitmapCacheOption.OnLoad;
                result.StreamSource = stream;
                result.EndInit();
                // Freezing makes the image read-only and usable from other threads.
                result.Freeze();
                return result;
            }
        }
        public static Bitmap Crop(this Bitmap bitmap, int x, int y, int width, int height)
        {
            // The rectangle names the source region. For example, Crop(10, 20, 50, 40) copies
            // source pixels x 10–59 and y 20–59 into a new 50×40 image.
            System.Drawing.Rectangle destRect = new System.Drawing.Rectangle(x, y, width, height);
            Bitmap croppedImage = new Bitmap(destRect.Width, destRect.Height);

            using (Graphics g = Graphics.FromImage(croppedImage))
            {
                g.DrawImage(bitmap,
                    new System.Drawing.Rectangle(0, 0, croppedImage.Width, croppedImage.Height),
                    destRect,
                    System.Drawing.GraphicsUnit.Pixel);
            }
            return croppedImage;
        }
        public static Bitmap Resize(this Bitmap bitmap, int width, int height)
        {
            Bitmap resizedImage = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(resizedImage))
            {
                // Stretches the image to exactly width by height, without keeping the aspect
                // ratio.
                g.DrawImage(bitmap, 0, 0, width, height);
            }
            return resizedImage;
        }
        public static bool PutText(this Bitmap bitmap, BitmapText text)
        {
            return bitmap.PutText(new BitmapText[] { text });
        }
        public static bool PutText(this Bitmap bitmap, string text, float x, float y, System.Drawing.Brush color = null, Font font = null)
        {
            // Null or empty text returns false and draws nothing. A null brush falls back to black
            // and a null font to the default font.
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            color = color ?? System.Drawing.Brushes.Black;
            font = font ?? DaltedorFonts.Default;

            return bitmap.PutText(new BitmapText()
            {
                Color = color,
                X = x,
                Y = y,
                Font = font,
                Text = text
            });
        }
        public static bool PutText(this Bitmap bitmap, IEnumerable<BitmapText> texts)
        {
            try
            {
                // A null collection returns false; otherwise texts are drawn in enumeration order.
                if (texts is null)
                {
                    return false;
                }
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    foreach (var text in texts)
                    {
                        g.DrawString(text.Text,
                            text.Font,
                            text.Color,
                            text.X,
                            text.Y);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
