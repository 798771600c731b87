/*
 * Gathers what depends on the host application: its application type and CAE program, texts and
 * icons for groups, file extensions and dialog filters for model and project files, and access to
 * the FEM application object. InvokeUi holds a delegate that receives the work to run; it can be
 * replaced directly or through SetInvoker, which returns a bool. FemApp<T> requires T to be a
 * reference type that implements IFemApplication.
 */
namespace DALTEDOR.FEMInterface
{
    using System;
    using System.Drawing;

    using Common.Converter;

    using ModelInterface;

    public interface IContext
    {
        Action<Action> InvokeUi { get; set; }

        bool SetInvoker(Action<Action> invoker);

        AppName AppType { get; }

        CaeProgram CaeProgramType { get; }

        string GetGroupsTitle();

        string GetSingleGroupTitle();

        Image GetGroupsImage();

        Image GetImportGroupImage();

        Image GetExportGroupImage();

        Image GetExportSingleGroupImage();
        Image GetUpdateIcon();

        int ServicePid { get; set; }

        string ApplicationName { get; }
        string HighlightSelectedAutomaticallyText { get; }

        string[] ModelFileExtentions(bool withDot = true);

        string ProjectFileExtention { get; }

        string GetProjectFileName(string projectFileName, string modelFileName);

        string BeckupProjectFileExtention { get; }

        string GetProjectFileFilter();

        string GetModelFileFilter();

        string ResultNamePlural { get; }

        string ResultName { get; }

        string ModifiedModelItems { get; set; }

        string PreferedProjectDirectory { get; set; }

        string DaltedorServiceUriWithoutPid { get;  }

        T FemApp<T>() where T : class, IFemApplication;

        IFemApplication FemApplication();

        string GetApplicationPath();
    }
}
