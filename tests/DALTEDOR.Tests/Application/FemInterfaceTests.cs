/*
 * Checks application-level helpers: result category names, stopping the analysis, and the message
 * stamped on images at free licence levels.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Common;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.FEMInterface;
using Xunit;

namespace DALTEDOR.Tests
{
    public class FemInterfaceTests
    {
        [Fact]
        public void ResultCategoryNames()
        {
            Assert.Equal(SharedResources.Properties.Resources.ResultCategory_AppliedForces, ResultCategoryManager.GetName(CategoryResultType.Applied));
            Assert.False(string.IsNullOrEmpty(ResultCategoryManager.GetName(CategoryResultType.Applied)));
            Assert.Equal(SharedResources.Properties.Resources.Report_ExtremeOutputVector, ResultCategoryManager.GetName(CategoryResultType.OutputExtreme));
            Assert.Equal("Composite", ResultCategoryManager.GetName(CategoryResultType.Composite));
            // Categories without a name of their own give an empty string, not null.
            Assert.Equal("", ResultCategoryManager.GetName(CategoryResultType.None));
            Assert.Equal("", ResultCategoryManager.GetName(CategoryResultType.Temperature));
        }

        [Fact]
        public void StoppingTheAnalysisLeavesAProgramThatOnlyContainsItsName()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // A copy of /bin/sleep is started under the name dataanalysis, giving a process that
            // matches only by name; StopAnalysis must leave it running.
            File.Copy("/bin/sleep", Path.Combine(folder, "dataanalysis"));
            var program = Process.Start(Path.Combine(folder, "dataanalysis"), "30");
            // Waits up to 300 ms so the process is up before StopAnalysis runs; sleep 30 outlasts
            // the wait.
            program.WaitForExit(300);

            DALTEDOR.FEM.Context.Get().FemApplication().StopAnalysis();
            Assert.False(program.HasExited);
            program.Kill();
        }

        /// <summary>
        /// Counts pixels whose red channel is below 128. On an image from WhiteImage this is zero
        /// until something is drawn.
        /// </summary>
        private static int DarkPixels(Bitmap image)
        {
            int count = 0;
            for (int x = 0; x < image.Width; x++)
                for (int y = 0; y < image.Height; y++)
                    if (image.GetPixel(x, y).R < 128) count++;
            return count;
        }

        private static Bitmap WhiteImage()
        {
            var image = new Bitmap(800, 120);
            using (var g = Graphics.FromImage(image)) g.Clear(Color.White);
            return image;
        }

        [Fact]
        public void NonCommercialMessageMarksTheFreeLevels()
        {
            var session = ApplicationSession.GetInstance();
            Assert.Null(Utils.AddNonCommercialMessage(null));
            try
            {
                foreach (var free in new[] { LicenseType.Demo, LicenseType.Educational })
                {
                    session.LicenseType = free;
                    var image = WhiteImage();
                    // The message is drawn onto the passed image in place, and the same instance
                    // is returned.
                    Assert.Same(image, Utils.AddNonCommercialMessage(image));
                    Assert.True(DarkPixels(image) > 100);
                }
            }
            finally
            {
                // Puts the session back at Demo, the level CallerModel reports, so later tests are
                // not left at Educational.
                session.LicenseType = LicenseType.Demo;
            }
        }
    }
}
