// The library's example: opens one model file, runs the recognition finders on it the way a calling
// program does, and prints what each found and the mass of each material.
// Run: MONO_IOMAP=all mono examples/ModelTools/bin/Debug/net48/ModelTools.exe MODEL
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using DALTEDOR.Collections.Collections;
using DALTEDOR.Model;
using DALTEDOR.Model.BeamMember;
using DALTEDOR.Model.ConnectionFinders;
using DALTEDOR.Model.Joints;
using DALTEDOR.Model.PanelFindersNew;
using DALTEDOR.Model.Selection;
using ModelInterface;
using ModelInterface.Beam_Member_Finders;
using ModelInterface.Beam_Member_Finders_Obsolete;
using ModelInterface.BeamSectionsFinder;
using ModelInterface.ConnectionFinders;
using ModelInterface.Enums;
using ModelInterface.Weld_Finder;
using SharedResources.Message;

namespace ModelTools
{
    /// <summary>
    /// Main takes exactly one model path, prepares the library, then opens and reads the model. It
    /// builds each finder on a shared RecognitionTools and runs them in turn, printing one summary
    /// line per finder, then the free-edge groups and the mass of each material. It returns 2 for a
    /// wrong argument count, 1 when the file cannot be opened or read, and 0 otherwise.
    /// RecognitionTools is the hub the finders are built against: it holds the model and the
    /// finders that Main assigns to it, and its Update walks all five in a fixed order.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: ModelTools.exe MODEL");
                return 2;
            }

            // The calling program fills the number formats that titles and reports use, and has
            // no UI thread: work the library hands to the UI runs at once.
            Entity.Settings.CategorySettings.FillDefaultSettings(Entity.Settings.AppName.Steel);
            DALTEDOR.FEM.Context.Get().InvokeUi = action => action();
            // The library reports its errors (a demo-licence limit among them) as red messages.
            MessageProcessor.Instance.Message += (sender, text, color, style, box) => { if (color == MessageColor.Red) Console.Error.WriteLine(text); };
            var app = DALTEDOR.FEM.Context.Get().FemApplication();
            // The full path is used for opening, for the FemModel and in messages, so a relative
            // argument resolves against the current directory.
            var modelFile = Path.GetFullPath(args[0]);
            // The file is opened in the application first and then read into a separate FemModel;
            // a failure at either step exits with 1.
            if (!app.OpenFile(modelFile))
            {
                Console.Error.WriteLine("Cannot open " + modelFile);
                return 1;
            }
            var model = new FemModel(modelFile);
            if (!model.ReadAll())
            {
                Console.Error.WriteLine("Cannot read " + modelFile);
                return 1;
            }
            Console.WriteLine($"{Path.GetFileName(modelFile)}: {model.Nodes.Count} nodes, {model.Elements.Count} elements");

            // Tools is created first so that each finder can be handed it. The finders are then
            // set on it, so tools and finders refer to each other.
            var tools = new RecognitionTools(model);
            tools.JointFinder = new JointFinder(model, tools);
            tools.BeamMemberFinder = new BeamMemberFinderMultiple(model, tools);
            tools.WeldFinder = new DALTEDOR.Model.WeldFinder.WeldFinder(1, "Welds", "", SelectionRule.GetAllEntitiesSelection(model, tools, MeshType.Element));
            tools.StiffenedPanelFinder = new StiffenedPanelFinder(SelectionRule.GetAllEntitiesSelection(model, tools, MeshType.Element));
            // The connection finder gets only tools, through which the finders set above are
            // reachable; it is assigned and run last.
            tools.ConnectionFinder = new ConnectionFinder(tools);

            // Each Find call runs before the line that prints that finder's collection, so the
            // printed counts come from this run.
            tools.JointFinder.FindAllJoints();
            Console.WriteLine($"Joints: {tools.JointFinder.Joints.Count} ({string.Join(", ", tools.JointFinder.Joints.Values.Select(j => $"node {j.NodeId} {(j.IsSingleType() ? j.GetSingleTypeDescription() : "mixed")}"))})");

            tools.BeamMemberFinder.FindBeamMembers();
            Console.WriteLine($"Beam members: {tools.BeamMemberFinder.BeamMembers.Count} ({string.Join(", ", tools.BeamMemberFinder.BeamMembers.Select(m => m.Title))})");

            tools.WeldFinder.FindWeldsCallBack(model, null, false, false, RecogntionPreRemoveAction.RemoveAll);
            Console.WriteLine($"Welds: {tools.WeldFinder.Welds.Count} ({string.Join(", ", tools.WeldFinder.Welds.Select(w => w.Title))})");

            // The panel finder works in two steps, section search and then custom-section
            // analysis, before its counts are read.
            tools.StiffenedPanelFinder.FindAllSections(model, null, true);
            tools.StiffenedPanelFinder.AnalyzeCustomSections(model, null);
            var panels = tools.StiffenedPanelFinder;
            Console.WriteLine($"Stiffened panels: {panels.AllSectionsCount} sections, {panels.GetAllPanels().Count} panels, {panels.GetAllPlates().Count} plates, {panels.GetAllStiffeners().Count} stiffeners");

            tools.ConnectionFinder.FindConnections();
            Console.WriteLine($"Connections: {tools.ConnectionFinder.Connections.Count} ({string.Join(", ", tools.ConnectionFinder.Connections.Select(c => $"{c.Title} at nodes {string.Join(",", c.JointNodes)}"))})");

            var freeEdges = new FreeEdgeFinder(model).FindNonconforming(SelectionRule.GetAllEntitiesSelection(model, tools, MeshType.Element), null);
            Console.WriteLine($"Nonconforming free edges: {freeEdges.Count} groups ({string.Join(", ", freeEdges.Select(g => $"elements {string.Join(",", g.Ids)}"))})");

            foreach (var material in model.Materials)
                Console.WriteLine($"Material {material.Id} {material.Title}: mass {app.CalculateMass(material.Id).ToString("G6", CultureInfo.InvariantCulture)}");
            return 0;
        }
    }

    /// <summary>
    /// The calling program's part: holds the finders built on one model and hands them to each other.
    /// </summary>
    internal class RecognitionTools : IRecognitionTools
    {
        /// <summary>
        /// Only the model is set here; the finder properties stay null until the caller assigns
        /// them.
        /// </summary>
        public RecognitionTools(IModel model)
        {
            Model = model;
        }

        public IModel Model { get; }
        public IJointFinder JointFinder { get; set; }
        public IBeamMemberFinderMultiple BeamMemberFinder { get; set; }
        public IWeldFinder WeldFinder { get; set; }
        public IStiffenedPanelFinder StiffenedPanelFinder { get; set; }
        public IConnectionFinder ConnectionFinder { get; set; }
        // The example builds none of the older finders nor the beam-section finder.
        public IPanelFinderObsolete PanelFinderObsoleteObsolete => null;
        public ICollectionIdTitle<IBeamMemberFinderObsolete> ObsoleteBeamMemberFinders => null;
        public IBeamSectionsFinder BeamSectionsFinder => null;

        /// <summary>
        /// Requires all five finders to be assigned, as Main does. One message string is passed by
        /// reference through each call, in the order joints, beam members, welds, panels,
        /// connections.
        /// </summary>
        public void Update()
        {
            var msg = "";
            JointFinder.Update(ref msg);
            BeamMemberFinder.UpdateElementsIds(Model, ref msg);
            WeldFinder.UpdateElementsIds(Model, ref msg);
            StiffenedPanelFinder.UpdateElementsIds(Model, ref msg);
            ConnectionFinder.UpdateElements(Model, ref msg);
        }
    }
}
