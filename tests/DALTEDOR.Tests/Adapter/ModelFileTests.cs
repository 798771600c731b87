/*
 * Checks that the Femap adapter follows the active model file. A freshly opened model reports an
 * existing path, a nonzero id and no unsaved change; Save writes the file again and SaveAs moves
 * the active path to the copy. Opening a file that does not exist must throw.
 */
using System.IO;
using Xunit;

namespace DALTEDOR.Tests.Adapter
{
    public class ModelFileTests
    {
        [Fact]
        public void OpenSaveAndSaveAsFollowTheActiveModel()
        {
            var app = CallerModel.OpenFile("Adapter", "frame.modfem");
            var path = app.GetActiveModelPath();
            Assert.True(File.Exists(path));
            Assert.NotEqual(0, app.GetActivateModelId());
            Assert.False(app.IsActivateModelChanged());

            // Deleting the file first proves that Save writes it again rather than leaving the old
            // copy in place.
            File.Delete(path);
            Assert.True(app.Save());
            Assert.True(File.Exists(path));

            var copy = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".modfem");
            Assert.True(app.SaveAs(copy));
            Assert.Equal(copy, app.GetActiveModelPath());
            Assert.Contains("NODE 5 2 0 0", File.ReadAllText(copy));
        }

        [Fact]
        public void OpeningAMissingFileFails()
        {
            var app = (DALTEDOR.FemapAPI.FemapApplication)DALTEDOR.FEM.Context.Get().FemApplication();
            Assert.ThrowsAny<System.Exception>(() => app.OpenFile(Path.Combine(Path.GetTempPath(), "no-such-model.modfem")));
        }
    }
}
