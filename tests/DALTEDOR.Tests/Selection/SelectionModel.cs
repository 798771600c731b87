using System;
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

namespace DALTEDOR.Tests.Selection
{
    /// <summary>
    /// The part the library's caller plays: opens a model from Data/Selection through the program's
    /// own way in, reads it into a FemModel and holds the library's finders for it.
    /// </summary>
    internal sealed class SelectionModel : IRecognitionTools, IStructuralModel
    {
        public static string DataFile(string name) =>
            Path.Combine(Path.GetDirectoryName(new Uri(typeof(SelectionModel).Assembly.CodeBase).LocalPath), "Data", "Selection", name);

        public static SelectionModel Open(string name = "deck_wall_tubes.txt")
        {
            var copy = Path.Combine(Path.GetTempPath(), "selection-" + Path.GetRandomFileName() + ".txt");
            File.Copy(DataFile(name), copy);
            // The program fills the display number formats at start; node titles use them.
            Entity.Settings.CategorySettings.FillDefaultSettings(Entity.Settings.AppName.Steel);
            var model = new FemModel(copy);
            model.ReadData();
            return new SelectionModel(model);
        }

        private SelectionModel(IModel model)
        {
            Model = model;
            JointFinder = new JointFinder(model, this);
            BeamMemberFinder = new BeamMemberFinderMultiple(model, this);
        }

        public IModel Model { get; set; }
        public IRecognitionTools RecognitionTools => this;
        public IJointFinder JointFinder { get; }
        public IBeamMemberFinderMultiple BeamMemberFinder { get; }
        public IWeldFinder WeldFinder { get; set; }
        public IStiffenedPanelFinder StiffenedPanelFinder { get; set; }
        public IPanelFinderObsolete PanelFinderObsoleteObsolete { get; set; }
        public ICollectionIdTitle<IBeamMemberFinderObsolete> ObsoleteBeamMemberFinders { get; } = new CollectionIdTitle<IBeamMemberFinderObsolete>();
        public IBeamSectionsFinder BeamSectionsFinder { get; set; }
        public IConnectionFinder ConnectionFinder { get; set; }

        public void Update() { }

        /// <summary>The demo level: no module is licensed here.</summary>
        public bool IsModuleLicensed(Common.Converter.LicenseModuleType module) => false;

        public SelectionRule Elements() => new SelectionRule(Model, this, MeshType.Element);
    }
}
