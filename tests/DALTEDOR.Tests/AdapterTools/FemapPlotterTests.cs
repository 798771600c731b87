/*
 * Drives the Femap adapter's plotting calls on model fixtures and inspects the active view and the
 * model afterwards. Criteria, contour and group plots must write their vector, select it for
 * contouring and show only the plotted elements. Previews, applied and imported views, exported
 * texts and pick dialogs are checked the same way. ContourVector and ShownElements read back the
 * view state that the tests compare.
 */
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.FEMInterface;
using ModelInterface;
using Xunit;

namespace DALTEDOR.Tests.AdapterTools
{
    public class FemapPlotterTests
    {
        // Femap 2020 and later hold the contour vector in the V2 field, which the V20 processor writes.
        private static int ContourVector(DALTEDOR.FemapAPI.FemapApplication app, femap.View view)
        {
            // Version 2020 itself already uses the V2 field.
            return app.GetVersion() >= 2020 ? view.ContourDataV2 : view.ContourData;
        }

        private static int[] ShownElements(DALTEDOR.FemapAPI.FemapApplication app, femap.View view)
        {
            // The view's group is read back as element ids, which shows what the plot left
            // visible.
            return app.GetEntitiesFromGroup(new EntityIdTitle(view.Group, "shown"), MeshType.Element);
        }

        [Fact]
        public void CriteriaPlotWritesTheVectorAndShowsOnlyThePlottedElements()
        {
            var app = CallerModel.OpenFile("Femap", "plate_and_beams.txt");
            // The values 0.5, 0.9 and 1.2 go to elements 1 to 3, and the same three ids are the
            // ones to show.
            var result = app.PlotElementCriteria("Checks", "Utilisation", new[] { 1, 2, 3 }, new[] { 0.5, 0.9, 1.2 }, new[] { 1, 2, 3 }, false);

            Assert.True(result.Result);
            var view = CallerModel.ActiveView();
            Assert.Equal(femap.zContourFormat.FCF_CRITERIA, view.Contour);
            // The vector is written as id 1 in the view's output set, the same id the reads below
            // use.
            Assert.Equal(1, ContourVector(app, view));
            int[] ids = null;
            double[] values = null;
            string title = null;
            Assert.True(app.GetOutputVector(view.OutputSet, 1, ref ids, ref values, ref title));
            Assert.Equal(new[] { 1, 2, 3 }, ids);
            Assert.Equal(new[] { 0.5, 0.9, 1.2 }, values);
            Assert.Equal(new[] { 1, 2, 3 }, ShownElements(app, view));
        }

        [Fact]
        public void CriteriaPlotsOfAModelWithoutResultsShareOneWorkingSet()
        {
            // Two plots of a model without results must reuse the output set that the first plot
            // created rather than add another.
            var app = CallerModel.OpenFile("Adapter", "two_supports.txt");
            Assert.True(app.PlotElementCriteria("Checks", "Utilisation", new[] { 1 }, new[] { 0.5 }, new[] { 1 }, false).Result);
            var first = CallerModel.ActiveView().OutputSet;
            Assert.True(app.PlotElementCriteria("Checks", "Utilisation", new[] { 1 }, new[] { 0.7 }, new[] { 1 }, false).Result);

            Assert.Equal(first, CallerModel.ActiveView().OutputSet);
            // The working set is hidden from the caller's list of results.
            Assert.Empty(app.GetOutputSets());
        }

        [Fact]
        public void BeamContourWritesBothEndsAndContoursEndA()
        {
            var app = CallerModel.OpenFile("Femap", "plate_and_beams.txt");
            // Vectors 9001 and 9002 hold beam end A and end B. The contour shows end A, while end
            // B is only written.
            var contour = new ContourPlotData(0, app.GetVersion()) { BeamEndA = 9001, BeamEndB = 9002 };
            var outputSetId = 0;

            // Each element gets one value per end, 10 and 20 for element 7. outputSetId comes back
            // through ref as the set the view shows.
            Assert.True(app.PlotElementalContour(ref outputSetId, contour, "Beams", "Axial", new[] { 7, 8 }, new[] { new[] { 10.0, 20.0 }, new[] { 11.0, 21.0 } }));
            var view = CallerModel.ActiveView();
            Assert.Equal(femap.zContourFormat.FCF_CONTOUR, view.Contour);
            Assert.Equal(outputSetId, view.OutputSet);
            Assert.Equal(9001, ContourVector(app, view));
            Assert.True(app.IsVectorExist(outputSetId, 9002));
            Assert.Equal(new[] { 7, 8 }, ShownElements(app, view));
        }

        [Fact]
        public void GroupPlotShowsTheGroupedElements()
        {
            var app = CallerModel.OpenFile("Femap", "plate_and_beams.txt");
            // The plot contours vector 5. Elements 1 and 2 carry value 1, and elements 5 and 6
            // carry value 2.
            Assert.True(app.PlotElementGroups(5, "Groups", "Panel", new[] { 1, 2, 5, 6 }, new[] { 1.0, 1.0, 2.0, 2.0 }, false));
            var view = CallerModel.ActiveView();
            Assert.Equal(5, ContourVector(app, view));
            Assert.Equal(new[] { 1, 2, 5, 6 }, ShownElements(app, view));
        }

        [Fact]
        public void PreviewShowsTheEntitiesLabelledByTheirIds()
        {
            var app = CallerModel.OpenFile("Femap", "plate_and_beams.txt");
            // ShowEntityId should turn on element labels, which are checked below as label option
            // 1.
            Assert.True(app.PreviewEntities(MeshType.Element, new[] { 7, 8 }, new Entity.PreviewOptions { ShowEntityId = true, PopupFemApp = false }));
            var view = CallerModel.ActiveView();
            Assert.Equal(new[] { 7, 8 }, ShownElements(app, view));
            Assert.True(view.get_Draw(femap.zViewOptions.FVI_ELEMENT));
            Assert.Equal(1, view.get_Label(femap.zViewOptions.FVI_ELEMENT));
            // A preview draws no contour.
            Assert.Equal(femap.zContourFormat.FCF_NONE, view.Contour);
        }

        [Fact]
        public void AppliedViewSetsItsOptionsAndCameraAndKeepsTheUnsetOnes()
        {
            var app = CallerModel.OpenFile("Femap", "plate_and_beams.txt");
            var view = (DALTEDOR.FemapAPI.FemapView)app.CreateView(5);
            // Labels is indexed by Femap view option, so this turns node labels on.
            view.Labels[(int)femap.zViewOptions.FVI_NODE] = 1;
            view.Center = new[] { 100.0, 200.0, 0.0 };
            view.Magnification = 2.5;
            app.ApplyView(view, ResultGroup.None);

            var stored = CallerModel.ActiveView();
            Assert.Equal(1, stored.get_Label(femap.zViewOptions.FVI_NODE));
            // Index 1 is the Y coordinate of the centre, 200.
            Assert.Equal(200.0, stored.get_center(1));
            Assert.Equal(2.5, stored.Magnification);

            // A new view leaves every option at -1 (as it is): applying it keeps the label.
            app.ApplyView(app.CreateView(9), ResultGroup.None);
            Assert.Equal(1, CallerModel.ActiveView().get_Label(femap.zViewOptions.FVI_NODE));
        }

        [Fact]
        public void ImportedViewAppliesAgain()
        {
            var app = CallerModel.OpenFile("Femap", "plate_and_beams.txt");
            var view = (DALTEDOR.FemapAPI.FemapView)app.CreateView(5);
            view.Labels[(int)femap.zViewOptions.FVI_NODE] = 1;
            app.ApplyView(view, ResultGroup.None);
            // The copy is imported while node labels are 1, so applying it after they are set to 0
            // restores 1.
            var imported = app.ImportView();

            view.Labels[(int)femap.zViewOptions.FVI_NODE] = 0;
            app.ApplyView(view, ResultGroup.None);
            app.ApplyView(imported, ResultGroup.None);
            Assert.Equal(1, CallerModel.ActiveView().get_Label(femap.zViewOptions.FVI_NODE));
        }

        [Fact]
        public void ExportedTextsAreStoredAtTheirPositions()
        {
            var app = CallerModel.OpenFile("Femap", "plate_and_beams.txt");
            // Positions are flat x, y, z triples, one per text, so P2 sits at 750, 250, 0.
            app.Export("Labels", new[] { 1, 2 }, new List<string> { "P1", "P2" }, new List<double> { 250, 250, 0, 750, 250, 0 });

            femap.model femap = new femap.modelClass();
            // The title list returns a count, ids and strings, and the last two entries are the
            // texts just exported.
            femap.feText.GetTitleList(0, 0, out int count, out object ids, out object texts);
            Assert.Equal(new[] { "P1", "P2" }, ((string[])texts).Skip(count - 2));
            var text = femap.feText;
            text.Get(((int[])ids)[count - 1]);
            Assert.Equal(new[] { 750.0, 250.0, 0.0 }, (double[])text.vTextPosition);
        }

        [Fact]
        public void NodePickAnswersWithTheHandedIdsAndCancelsWithoutThem()
        {
            var app = CallerModel.OpenFile("Femap", "plate_and_beams.txt");
            // PickIds supplies the ids the node pick answers with. The second call returns empty,
            // so the handed ids serve a single pick.
            femap.FemapSession.PickIds = new[] { 3, 6 };
            Assert.Equal(new[] { 3, 6 }, app.SelectNodes("Pick nodes"));
            Assert.Empty(app.SelectNodes("Pick nodes"));
            // PickXyz plays the same role for a point pick.
            femap.FemapSession.PickXyz = new[] { 1.0, 2.0, 3.0 };
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, app.SelectCoordinates("Pick a point"));
        }
    }
}
