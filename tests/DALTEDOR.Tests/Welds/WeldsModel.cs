using System.IO;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Model;
using DALTEDOR.Model.ConnectionFinders;
using DALTEDOR.Model.Joints;
using DALTEDOR.Model.Selection;
using ModelInterface;
using ModelInterface.Beam_Member_Finders;
using ModelInterface.Beam_Member_Finders_Obsolete;
using ModelInterface.BeamSectionsFinder;
using ModelInterface.ConnectionFinders;
using ModelInterface.Weld_Finder;

namespace DALTEDOR.Tests.Welds
{
    /// <summary>
    /// What the library's caller holds for a project: the model read from Data/Welds through the program's
    /// own way in, and the recognition finders on it.
    /// </summary>
    internal sealed class WeldsModel : IRecognitionTools
    {
        public FemModel Fem { get; }
        public IModel Model => Fem;
        public IJointFinder JointFinder { get; set; }
        public IWeldFinder WeldFinder { get; set; }
        public IConnectionFinder ConnectionFinder { get; set; }
        public IBeamMemberFinderMultiple BeamMemberFinder => null;
        public IStiffenedPanelFinder StiffenedPanelFinder => null;
        public IPanelFinderObsolete PanelFinderObsoleteObsolete => null;
        public ICollectionIdTitle<IBeamMemberFinderObsolete> ObsoleteBeamMemberFinders => null;
        public IBeamSectionsFinder BeamSectionsFinder => null;
        public void Update() { }

        public WeldsModel(string name)
        {
            var source = Path.Combine(Path.GetDirectoryName(new System.Uri(typeof(WeldsModel).Assembly.CodeBase).LocalPath), "Data", "Welds", name);
            var target = Path.Combine(Path.GetTempPath(), "welds-" + Path.GetRandomFileName() + ".txt");
            File.Copy(source, target);
            // The model is opened and read as FemModel.ReadData does once the host is connected.
            Xunit.Assert.True(DALTEDOR.FEM.Context.Get().FemApplication().OpenFile(target));
            Fem = new FemModel(target);
            Xunit.Assert.True(Fem.ReadAll());
            WeldFinder = new DALTEDOR.Model.WeldFinder.WeldFinder(1, "Welds", "", SelectionRule.GetAllEntitiesSelection(Fem, this, MeshType.Element));
            JointFinder = new JointFinder(Fem, this);
            ConnectionFinder = new ConnectionFinder(this);
        }

        public void FindWelds() =>
            WeldFinder.FindWeldsCallBack(Model, null, false, false, ModelInterface.Enums.RecogntionPreRemoveAction.RemoveAll);
    }
}
