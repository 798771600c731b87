using System.Collections.Generic;
using System.IO;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Model;
using DALTEDOR.Model.BeamMember;
using DALTEDOR.Model.Joints;
using DALTEDOR.Model.Selection;
using ModelInterface;
using ModelInterface.Beam_Member_Finders;
using ModelInterface.Beam_Member_Finders_Obsolete;
using ModelInterface.BeamSectionsFinder;
using ModelInterface.ConnectionFinders;
using ModelInterface.Model;
using ModelInterface.Weld_Finder;
using ModelInterface.Selection;
using SharedResources.Message;
using Xunit;

namespace DALTEDOR.Tests.Loads
{
    /// <summary>Opens a copy of a model of tests/Data/Loads in the shared Femap session, as the caller that holds a project.</summary>
    internal static class LoadsModel
    {
        internal static readonly List<string> Messages = new List<string>();

        static LoadsModel()
        {
            Entity.Settings.CategorySettings.FillDefaultSettings(Entity.Settings.AppName.Steel);
            Entity.Settings.CategorySettings.ProjectSettings = new SiProjectSettings();
            DALTEDOR.FEM.Context.Get().InvokeUi = action => action();
            MessageProcessor.Instance.Message += (sender, text, color, style, box) => Messages.Add(text);
        }

        internal static FemModel Open(string name = "pontoon.txt")
        {
            var source = Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(LoadsModel).Assembly.CodeBase).LocalPath), "Data", "Loads", name);
            var copy = Path.Combine(Path.GetTempPath(), "loads-" + Path.GetRandomFileName() + ".txt");
            File.Copy(source, copy);
            var app = DALTEDOR.FEM.Context.Get().FemApplication();
            Assert.True(app.Connect());
            Assert.True(app.OpenFile(copy));
            var model = new FemModel(copy) { ProjectSettings = Entity.Settings.CategorySettings.ProjectSettings };
            Assert.True(model.ReadAll());
            Messages.Clear();
            return model;
        }

        internal static SelectionRule Elements(FemModel model, params int[] ids)
        {
            var rule = new SelectionRule(model, null, MeshType.Element);
            rule.AddCondition(new ConditionObject(model, ConditionOperation.Add, ids, ConditionObjectType.Elements));
            return rule;
        }
    }

    /// <summary>The caller's part that holds the finders of one model: joints and beam members only.</summary>
    internal sealed class LoadsTools : IRecognitionTools, IStructuralModel
    {
        public LoadsTools(IModel model)
        {
            Model = model;
            JointFinder = new JointFinder(model, this);
            BeamMemberFinder = new BeamMemberFinderMultiple(model, this);
            JointFinder.FindAllJoints();
            BeamMemberFinder.FindBeamMembers();
        }

        public IModel Model { get; set; }
        public IRecognitionTools RecognitionTools => this;
        /// <summary>The demo level: no module is licensed here.</summary>
        public bool IsModuleLicensed(Common.Converter.LicenseModuleType module) => false;
        public IJointFinder JointFinder { get; }
        public IBeamMemberFinderMultiple BeamMemberFinder { get; }
        public IWeldFinder WeldFinder => null;
        public IStiffenedPanelFinder StiffenedPanelFinder => null;
        public IPanelFinderObsolete PanelFinderObsoleteObsolete => null;
        public ICollectionIdTitle<IBeamMemberFinderObsolete> ObsoleteBeamMemberFinders => null;
        public IBeamSectionsFinder BeamSectionsFinder => null;
        public IConnectionFinder ConnectionFinder => null;
        public void Update() { }
    }
}
