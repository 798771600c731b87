using System.IO;
using DALTEDOR.FemapAPI;

namespace DALTEDOR.Tests.Adapter
{
    /// <summary>Opens a copy of a model from Data/Adapter in the shared Femap session, through the program's own way in.</summary>
    internal static class AdapterModel
    {
        public static string Copy(string name)
        {
            var source = Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(AdapterModel).Assembly.CodeBase).LocalPath), "Data", "Adapter", name);
            var target = Path.Combine(Path.GetTempPath(), "adapter-" + Path.GetRandomFileName() + Path.GetExtension(name));
            File.Copy(source, target);
            return target;
        }

        public static FemapApplication Open(string name = "frame.modfem")
        {
            var app = (FemapApplication)DALTEDOR.FEM.Context.Get().FemApplication();
            Xunit.Assert.True(app.OpenFile(Copy(name)));
            return app;
        }
    }
}
