using System;
using System.Drawing;

using Common;
using DALTEDOR.FEMInterface.Resources;

using DALTEDOR.ApplicationLevel;

namespace DALTEDOR.FEMInterface
{
	public static class Utils
	{
        /// <summary>
        /// Returns null for a null image. When UseWhiteSquare is set, it returns a cropped copy.
        /// For demo (free) and educational licences, it writes the notice onto the image it was
        /// given. Any other licence gets the image back unchanged.
        /// </summary>
        public static Bitmap? AddNonCommercialMessage(Bitmap? image, bool isGoverninpeakFinderPlot = false)
		{
            // The licence is read before the null check, so the session is queried even for a null
            // image.
            var licenseType = ApplicationSession.GetInstance().LicenseType;

            if (image == null)
				return null;

			try
			{
                // This branch returns before the licence test, so a cropped image never gets the
                // notice.
                if (ApplicationSession.GetInstance().UseWhiteSquare)
                {
                    // Removes the top 7% of rows. For example, a height of 1000 gives 70 rows cut
                    // and a result 930 pixels tall.
                    int yCutOffRate = (int)(image.Height * 0.07);

                    Rectangle cropRect = new(0, yCutOffRate, image.Width, image.Height - yCutOffRate);
                    Bitmap source = new(image);

                    return source.Clone(cropRect, source.PixelFormat);
                }

                if (licenseType != LicenseType.Demo &&
                    licenseType != LicenseType.Educational)
                    return image;
				
				var textFont = new Font("Verdana", 18, FontStyle.Bold, GraphicsUnit.Pixel);

				var textColor = Color.Black;
				// Roughly centred: a width of 800 puts the text at x = 300, y = 35.
				var textPosition = new Point((int)(image.Width / 2.0 - 100), 35);
				var textBrush = new SolidBrush(textColor);

				// Draws straight onto the caller's bitmap, so the input image itself is changed.
				var graphics = Graphics.FromImage(image);
				graphics.DrawString("Non commercial use only", textFont, textBrush, textPosition);
			}
			catch (Exception ex)
			{
				// Drawing errors are logged and swallowed, and the image is returned as it stands.
				Logger.Log(ex);
			}

			return image;
		}
	}
}
