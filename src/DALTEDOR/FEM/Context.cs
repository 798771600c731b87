/*
 * Gives the program one shared IContext for Femap: Context.Get creates a ContextFemap on its first
 * call and returns that same object afterwards. ContextFemap supplies Femap-specific report
 * titles, images, file extensions, dialog filters and the service address. It also hands out a
 * connection to Femap through FemApplication. That connection is kept only after Connect succeeds,
 * so a failed attempt is retried on the next call.
 */
using System;
using System.IO;
using System.Linq;
using DALTEDOR.ApplicationLevel;
using Common.Converter;
using ModelInterface;
using DALTEDOR.FemapAPI;
using DALTEDOR.FEMInterface;
using SharedResources;

namespace DALTEDOR.FEM
{
    public static class Context
    {
        private static IContext _context;

        public static IContext Get()
        {
            // The null-coalescing assignment runs the constructor only while _context is null, so
            // later calls reuse the first instance.
            return _context ?? (_context = new ContextFemap());
        }
    }

    public class ContextFemap : IContext
    {
        /// <summary>
        /// Stays null until a Connect call succeeds; until then every FemApplication call builds a
        /// new FemapApplication.
        /// </summary>
        private FemapApplication _femApplication;

        public int ServicePid { get; set; } = -1;
        public Action<Action> InvokeUi { get; set; }
        public AppName AppType => AppName.Femap;
        public CaeProgram CaeProgramType => CaeProgram.Femap;
        public string GetGroupsTitle()
        {
            return SharedResources.Properties.Resources.Report_Groups;
        }

        public string GetSingleGroupTitle()
        {
            return SharedResources.Properties.Resources.Report_Group;
        }
        public System.Drawing.Image GetGroupsImage()
        {
            return SharedResources.Properties.Resources.FemapGroup;
        }
        public System.Drawing.Image GetImportGroupImage()
        {
            return SharedResources.Properties.Resources.ImportFromGroup;
        }
        public System.Drawing.Image GetExportGroupImage()
        {
            return SharedResources.Properties.Resources.FemapGroup;
        }
        public System.Drawing.Image GetExportSingleGroupImage()
        {
            return SharedResources.Properties.Resources.ExportSingleGroup;
        }
        public System.Drawing.Image GetUpdateIcon()
        {
            return SharedResources.Properties.Resources.update3;
        }
        public string ApplicationName => GetApplicationName();
        public string HighlightSelectedAutomaticallyText => " Highlight selected items automatically in " + GetApplicationName();
        private string GetApplicationName()
        {
            return "Femap";
        }
        public string[] ModelFileExtentions(bool withDot = true)
        {
            // With withDot true the result is ".modfem" and ".mod"; with false it is "modfem" and
            // "mod".
            var dt = withDot ? "." : "";
            return new[] { dt + "modfem", dt + "mod" };
        }
        public string ProjectFileExtention => "sdcv";

        public string GetProjectFileName(string projectFileName, string modelFileName)
        {            
            // A given project name keeps its directory and loses its extension, so "C:\p\a.sdcv"
            // gives "C:\p\a"; the model file name is used only when no project name is given.
            if(!string.IsNullOrEmpty(projectFileName)){
                return Path.GetDirectoryName(projectFileName) + "\\" + Path.GetFileNameWithoutExtension(projectFileName);
            }
            // Falls back to the model file's path without extension, so "D:\m\b.modfem" gives
            // "D:\m\b"; a null directory or name becomes empty.
            return Path.Combine(Path.GetDirectoryName(modelFileName) ?? "", Path.GetFileNameWithoutExtension(modelFileName) ?? "");
        }
        public string BeckupProjectFileExtention => "sdcb";
        public string GetProjectFileFilter()
        {
            // One filter entry accepts both the project extension and the backup extension.
            return "DALTEDOR Verifier Project (*." + ProjectFileExtention + ";*." + BeckupProjectFileExtention + ")|*." +
                   ProjectFileExtention + ";*." + BeckupProjectFileExtention;
        }

        public string GetModelFileFilter()
        {
            // Aggregate joins the dotted extensions after a leading "*", giving "*.modfem;*.mod",
            // which appears both as the label and as the pattern.
            var part = "*" + ModelFileExtentions().Aggregate((w, n) => w + ";*" + n);
            return "Model File (" + part + ")|" + part;
        }
        public string ResultNamePlural => "Output Sets";

        public string ResultName => "Output Set";

        public string ModifiedModelItems { get; set; }

        public string PreferedProjectDirectory { get; set; }

        public string DaltedorServiceUriWithoutPid => "net.pipe://localhost/DraviRen";

        public T FemApp<T>() where T : class, IFemApplication
        {
            // The as-cast gives null when the application object is not a T.
            var res = FemApplication() as T;
            return res;
        }
        public IFemApplication FemApplication()
        {
            // Created once, on the first call that connects; handlers are attached before Connect so that messages
            // or errors raised while connecting already reach the user.
            if (_femApplication == null)
            {
                var app = new FemapApplication();
                app.Message += OnMessageReceived;
                app.Error += OnErrorMessageReceived;
                // On failure the unconnected instance is returned but not stored, so its handlers
                // stay attached only to that discarded object.
                if (!app.Connect())
                    return app;
                _femApplication = app;
                Logger.Log("CAE: " + ApplicationName + " " + _femApplication.GetVersionString());
            }
            return _femApplication;
        }
        private void OnErrorMessageReceived(string text)
        {
            SharedResources.Message.Msg.Errors(text, false);
        }

        private void OnMessageReceived(string text)
        {
            SharedResources.Message.Msg.DefaultMessage(text, false);
        }

        /// <summary>
        /// The invoker argument is ignored, InvokeUi is left unchanged and the result is always
        /// true.
        /// </summary>
        public bool SetInvoker(Action<Action> invoker)
        {
            return true;
        }

        public string GetApplicationPath()
        {
            // Returns the base directory of the current application domain, not the directory of
            // the Femap installation.
            return AppDomain.CurrentDomain.BaseDirectory;
        }
    }
}
