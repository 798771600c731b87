using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Model.Joints;
using DALTEDOR.Model.Plotter;
using DALTEDOR.Model.Selection;
using DALTEDOR.Model.WeldFinder;
using ModelInterface;
using ModelInterface.Weld_Finder;
using Xunit;

namespace DALTEDOR.Tests.Welds
{
    public class PlotTests
    {
        [Fact]
        public void WeldPlotsLabelTheWeldsOverACriteriaView()
        {
            var tools = CallerModel.Open("Welds", "tee.txt");
            tools.FindWelds();
            var welds = tools.WeldFinder.Welds.ToList();

            // Both the instance PlotByType on the cast WeldFinder and the static
            // WeldFinderPlotter.PlotByType are covered here.
            Assert.True(((WeldFinder)tools.WeldFinder).PlotByType(tools.Model, welds, WeldFinderPlotType.ColorsAndLabelsOfIds, true, false).Result);
            // The single weld gives one id label, and the view switches to a criteria contour.
            Assert.Equal(new[] { "1" }, CallerModel.Texts());
            Assert.Equal(femap.zContourFormat.FCF_CRITERIA, CallerModel.ActiveView().Contour);

            Assert.True(WeldFinderPlotter.PlotByType(tools.Model, welds, WeldFinderPlotType.ColorsAndLabelsOfLengths, true, false).Result);
            // Length labels give one text for each of the three weld parts, each reading 300.
            Assert.Equal(new[] { "300", "300", "300" }, CallerModel.Texts());
        }

        [Fact]
        public void JointPlotShowsTypeLabelsOverAContour()
        {
            var tools = CallerModel.Open("Welds", "frame.txt");
            tools.JointFinder.FindAllJoints();
            var plotter = new JointPlotter(tools.Model, tools.JointFinder);
            var joints = tools.JointFinder.Joints.Values.ToList();

            Assert.True(plotter.Plot(joints, false, JointPlotShowLabel.ColorIdsAndTypes, JointPlotShowAxes.Both).Result);
            // Each of the five joints is labelled with its type and its node in brackets, drawn
            // over an ordinary contour.
            Assert.Equal(new[] { "3D [n2]", "2Dy [n4]", "1D [n6]", "F [n7]", "F [n8]" }, CallerModel.Texts());
            Assert.Equal(femap.zContourFormat.FCF_CONTOUR, CallerModel.ActiveView().Contour);

            Assert.True(plotter.PlotLabels(joints));
            // PlotLabels writes only the short type: the bracketed node is dropped and "2Dy"
            // becomes "2D".
            Assert.Equal(new[] { "3D", "2D", "1D", "F", "F" }, CallerModel.Texts());
        }

        [Fact]
        public void LabelPlottersPutTheirTexts()
        {
            var tools = CallerModel.Open("Welds", "tee.txt");
            tools.FindWelds();
            // One name gives one text, even though three values are passed.
            new SubMembersPlotter().Plot(new List<string> { "M1" }, new List<double> { 1, 2, 3 });
            Assert.Equal(new[] { "M1" }, CallerModel.Texts());

            // Every element's result list holds its own id, so each label shows an element id and
            // the last one reads 13.
            var results = tools.Model.Elements.GetIds().ToDictionary(id => id, id => new List<double> { id });
            Assert.True(RecognitionToolsLabelPlotter.PutLabelByRecognitionTools(tools, new PlotLabelsOptions { LabelType = PlotLabelType.Welds }, results));
            Assert.Equal("13", CallerModel.Texts().Last());

            // The single value 2.5 is plotted over one selection that contains all nodes.
            SelectionLabelPlotter.PlotResultsOverSelections(tools.Model, new List<string> { "2.5" }, new List<ISelectionRule> { SelectionRule.GetAllEntitiesSelection(tools.Model, tools, MeshType.Node) });
            Assert.Equal("2.5", CallerModel.Texts().Last());
        }
    }
}
