/*
 * Checks the finite element model on small fixtures: reading it from Femap, querying elements by
 * property, node or connectivity, and measuring node extents. A virtual model is built from an
 * element list file. Mapped snapshots are saved from a model, loaded back and compared to find
 * changes. One test runs recognition recovery on a found stiffened panel and checks that the
 * user's plate settings are kept.
 */
using System.Linq;
using DALTEDOR.Model;
using DALTEDOR.Model.PanelFindersNew;
using ModelInterface;
using ModelInterface.Elements;
using Xunit;

namespace DALTEDOR.Tests
{
    public class FemModelTests
    {
        [Fact]
        public void ReadAllFillsTheModelFromFemap()
        {
            // Loads the fixture into the Femap session; the FemModel made next reads everything
            // from there with ReadAll.
            CallerModel.OpenFile("Model", "box_and_plates.txt");
            var model = new FemModel("");
            Assert.True(model.ReadAll());
            Assert.Equal(21, model.Nodes.Count);
            Assert.Equal(13, model.Elements.Count);
            Assert.Equal(3, model.Properties.Count);
            Assert.Single(model.Materials);
            Assert.Single(model.FemapLoads);
            Assert.Single(model.Constraints);
            Assert.Equal(new[] { 11, 12, 13 }, model.GetElementsByProperty(2).OrderBy(x => x));
            // Only element 11 holds both nodes 12 and 13.
            Assert.Equal(new[] { 11 }, model.GetElementsContainingTwoNodes(12, 13));
            Assert.True(model.ContainsPlaneElements());
            Assert.False(model.ContainsOnlyLineElements());
        }

        [Fact]
        public void ConnectednessAndExtentsFollowTheNodes()
        {
            var model = CallerModel.Open("Model", "box_and_plates.txt").Fem;
            Assert.True(model.GetIsAllEntitiesConnected(new[] { 1, 2, 3, 4, 5, 6 }, MeshType.Element));
            // Elements 1-6 share nodes, while 1 and 11 do not touch, so the second pair is not
            // connected.
            Assert.False(model.GetIsAllEntitiesConnected(new[] { 1, 11 }, MeshType.Element));
            // The average over the nodes of elements 1-6 lies at 500 on each axis.
            Assert.Equal(new[] { 500.0, 500.0, 500.0 }, model.GetNodesAverageCoordinate(new[] { 1, 2, 3, 4, 5, 6 }, MeshType.Element));
            // The nodes of plates 11-13 span x 0-2000 and y 0-1000, all at z = 3000.
            model.GetSelectionMinMax(model.GetNodesByElements(new[] { 11, 12, 13 }), out var min, out var max);
            Assert.Equal(new[] { 0.0, 0.0, 3000.0 }, min);
            Assert.Equal(new[] { 2000.0, 1000.0, 3000.0 }, max);
        }

        [Fact]
        public void VirtualModelIsBuiltFromItsElementList()
        {
            var model = new ModelVirtual(CallerModel.DataFile("Model", "virtual_elements.txt"));
            Assert.Equal(3, model.Elements.Count);
            Assert.Equal(7, model.Nodes.Count);
            Assert.Equal(2, model.Properties.Count);
            Assert.Equal(2, model.Materials.Count);
            Assert.Equal(100, model.FemapLoads.Count);
            // ElementsInNode maps a node id to the elements that use it; node 3 is used by
            // elements 1 and 2.
            Assert.Equal(new[] { 1, 2 }, model.ElementsInNode[3].OrderBy(x => x));
            Assert.Equal(ElementTopology.QuadPlate, model.Elements.GetById(2).Topology);
        }

        [Fact]
        public void SnapshotFindsAnUnchangedModelAndAChangedOne()
        {
            var model = CallerModel.Open("Model", "box_and_plates.txt").Fem;
            // A snapshot is loaded with the project that holds it, written with the current update number.
            DALTEDOR.ApplicationLevel.ApplicationSession.GetInstance().UpdateNumber =
                DALTEDOR.ApplicationLevel.ApplicationSession.GetInstance().UpdateNumberWriteToFile;
            // SaveModelData gives the model as a string, and each snapshot loads it afresh.
            var data = new FemModelMapped().SaveModelData(model);
            var snapshot = new FemModelMapped();
            Assert.True(snapshot.LoadModelData(data));
            // Straight after loading, the snapshot matches the model, so no change is found.
            Assert.False(snapshot.IsModelChanged(model));

            // Removing element 13 makes the model differ from the saved data, and a fresh snapshot
            // of that data now reports the change.
            model.Elements.RemoveRange(new[] { 13 });
            var again = new FemModelMapped();
            again.LoadModelData(data);
            Assert.True(again.IsModelChanged(model));
            // An empty string loads nothing and returns false.
            Assert.False(new FemModelMapped().LoadModelData(""));
        }

        [Fact]
        public void RecoveryKeepsTheUsersPlateInItsSection()
        {
            var tools = CallerModel.Open("Selection", "stiffened_deck.txt");
            var deck = tools.Elements(1, 2, 3, 4, 5, 6, 7, 8, 11, 12, 13, 14);
            // With UseSelection on, only the deck elements are searched, and they hold exactly one
            // plate.
            var finder = new StiffenedPanelFinder(deck) { PanelFinderSettings = { UseSelection = true } };
            tools.StiffenedPanelFinder = finder;
            finder.FindAllSections(tools.Model, null, false);
            finder.AnalyzeAllSections(tools.Model, null);
            var plate = finder.GetAllPlates().Single();
            // These user settings on the plate are what recovery must keep.
            plate.IsUserDefined = true;
            plate.UserDefinedThickness = 15;

            var snapshot = new FemModelMapped();
            // This overload takes the model itself, and the change check then runs on the same
            // snapshot before recovery.
            snapshot.LoadModelData(tools.Model);
            snapshot.IsModelChanged(tools.Model);
            snapshot.RecognitionRecovery(tools);

            // The plate is fetched again so the checks see the finder's state after recovery.
            plate = finder.GetAllPlates().Single();
            Assert.Equal((true, 15f), (plate.IsUserDefined, plate.UserDefinedThickness));
            // The plate's owner is the single panel of the single section.
            Assert.Same(finder.GetAllSections().Single().Panels.Single(), plate.OwnerPanel);
        }
    }
}
