using System;
using System.Collections.Generic;
using System.IO;
using DALTEDOR.Collections.Collections;
using DALTEDOR.FemapAPI;
using DALTEDOR.Model;
using DALTEDOR.Model.BeamMember;
using DALTEDOR.Model.ConnectionFinders;
using DALTEDOR.Model.Joints;
using DALTEDOR.Model.Selection;
using ModelInterface;
using ModelInterface.Beam_Member_Finders;
using ModelInterface.Beam_Member_Finders_Obsolete;
using ModelInterface.BeamSectionsFinder;
using ModelInterface.ConnectionFinders;
using ModelInterface.Model;
using ModelInterface.Selection;
using ModelInterface.Weld_Finder;
using SharedResources.Message;
using Xunit;

namespace DALTEDOR.Tests
{
    /// <summary>
    /// The part the library's caller plays: opens a copy of a model from Data/&lt;area&gt; in the shared Femap session
    /// through the program's own way in, reads it into a FemModel and holds the library's finders for it.
    /// </summary>
    internal sealed class CallerModel : IRecognitionTools, IStructuralModel
    {
        /// <summary>The messages the library has shown since the last model was read.</summary>
        public static readonly List<string> Messages = new List<string>();

        static CallerModel()
        {
            // The program fills the display number formats at start (node titles use them) and hands the
            // library its way onto the UI thread.
            Entity.Settings.CategorySettings.FillDefaultSettings(Entity.Settings.AppName.Steel);
            DALTEDOR.FEM.Context.Get().InvokeUi = action => action();
            MessageProcessor.Instance.Message += (sender, text, color, style, box) => Messages.Add(text);
        }

        public static string DataFile(string area, string name) =>
            Path.Combine(Path.GetDirectoryName(new Uri(typeof(CallerModel).Assembly.CodeBase).LocalPath), "Data", area, name);

        private static string Copy(string area, string name)
        {
            var copy = Path.Combine(Path.GetTempPath(), area.ToLowerInvariant() + "-" + Path.GetRandomFileName() + Path.GetExtension(name));
            File.Copy(DataFile(area, name), copy);
            return copy;
        }

        /// <summary>Opens a copy of the model file in Femap, as the adapter's callers do.</summary>
        public static FemapApplication OpenFile(string area, string name)
        {
            var app = (FemapApplication)DALTEDOR.FEM.Context.Get().FemApplication();
            Assert.True(app.OpenFile(Copy(area, name)));
            // The program drops what it has cached of the results whenever the model changes.
            app.ResetResultInfoBuffer();
            return app;
        }

        /// <summary>Reads a copy of the model file as the program does; project settings, where given, serve the model and the display.</summary>
        public static CallerModel Open(string area, string name, ISettings settings = null)
        {
            if (settings != null)
                Entity.Settings.CategorySettings.ProjectSettings = settings;
            var model = new FemModel(Copy(area, name)) { ProjectSettings = settings };
            model.ReadData();
            Messages.Clear();
            return new CallerModel(model);
        }

        private CallerModel(FemModel model)
        {
            Fem = model;
            Model = model;
            JointFinder = new JointFinder(model, this);
            BeamMemberFinder = new BeamMemberFinderMultiple(model, this);
            WeldFinder = new DALTEDOR.Model.WeldFinder.WeldFinder(1, "Welds", "", SelectionRule.GetAllEntitiesSelection(model, this, MeshType.Element));
            ConnectionFinder = new ConnectionFinder(this);
            BeamSectionsFinder = new DALTEDOR.Model.GradeBeamFinder.BeamSectionsFinder(1, "Grade beams", "", SelectionRule.GetAllEntitiesSelection(model, this, MeshType.Element));
        }

        public FemModel Fem { get; }
        public IModel Model { get; set; }
        public IRecognitionTools RecognitionTools => this;
        public IJointFinder JointFinder { get; }
        public IBeamMemberFinderMultiple BeamMemberFinder { get; }
        public IWeldFinder WeldFinder { get; }
        public IStiffenedPanelFinder StiffenedPanelFinder { get; set; }
        public IPanelFinderObsolete PanelFinderObsoleteObsolete { get; set; }
        public ICollectionIdTitle<IBeamMemberFinderObsolete> ObsoleteBeamMemberFinders { get; } = new CollectionIdTitle<IBeamMemberFinderObsolete>();
        public IBeamSectionsFinder BeamSectionsFinder { get; }
        public IConnectionFinder ConnectionFinder { get; }

        public void Update() { }

        /// <summary>The demo level: no module is licensed here.</summary>
        public bool IsModuleLicensed(Common.Converter.LicenseModuleType module) => false;

        public void FindWelds() =>
            WeldFinder.FindWeldsCallBack(Model, null, false, false, ModelInterface.Enums.RecogntionPreRemoveAction.RemoveAll);

        /// <summary>The texts Femap shows, as the library's plots put them.</summary>
        public static string[] Texts()
        {
            femap.model femap = new femap.modelClass();
            femap.feText.GetTitleList(0, 0, out int count, out object ids, out object texts);
            return count == 0 ? new string[0] : (string[])texts;
        }

        /// <summary>The view Femap shows, as the library's plots leave it.</summary>
        public static femap.View ActiveView()
        {
            femap.model femap = new femap.modelClass();
            femap.feAppGetActiveView(out int viewId);
            var view = femap.feView;
            view.Get(viewId);
            return view;
        }

        /// <summary>A rule on the model's elements, holding the given ones.</summary>
        public SelectionRule Elements(params int[] ids)
        {
            var rule = new SelectionRule(Model, this, MeshType.Element);
            if (ids.Length > 0)
                rule.AddCondition(new ConditionObject(Model, ConditionOperation.Add, ids, ConditionObjectType.Elements));
            return rule;
        }
    }
}
