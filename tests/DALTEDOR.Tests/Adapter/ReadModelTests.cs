/*
 * Reads frame.modfem and two smaller models through the adapter and checks that each kind of
 * entity comes back with its values and links. Properties are read against the material
 * collection, and elements against the property and node collections. So materials must come
 * first, then properties, nodes and elements, and Assert.Same checks that the links point at those
 * very instances. Coordinate systems, groups, constraints, loads, connection regions and titles
 * are each checked through their own getters.
 */
using System.Linq;
using ModelInterface;
using ModelInterface.Property;
using Entity.Shapes;
using Xunit;

namespace DALTEDOR.Tests.Adapter
{
    public class ReadModelTests
    {
        /// <summary>
        /// GetFemLoadDefinitions takes a zero-id collection, so the adapter's coordinate systems,
        /// id 0 included, are copied into one.
        /// </summary>
        private static DALTEDOR.Collections.Collections.CollectionIdTitleListWithZeroId<ICoordinateSystem> CoordinateSystems(DALTEDOR.FemapAPI.FemapApplication app)
        {
            var csys = new DALTEDOR.Collections.Collections.CollectionIdTitleListWithZeroId<ICoordinateSystem>();
            csys.AddRange(app.GetCoordinateSystems());
            return csys;
        }

        [Fact]
        public void ReadsMaterialsPropertiesNodesAndElements()
        {
            var app = CallerModel.OpenFile("Adapter", "frame.modfem");

            var materials = app.GetMaterials();
            var steel = materials.GetById(1);
            Assert.Equal("Steel", steel.Title);
            Assert.Equal(210000, steel.YoungModulus);
            Assert.Equal(0.3, steel.PoissonRatio);

            var properties = app.GetProperties(materials);
            var plate = Assert.IsAssignableFrom<IPlateProperty>(properties.GetById(1));
            Assert.Equal(10, plate.T1);
            Assert.Same(steel, plate.Material);
            var beam = Assert.IsAssignableFrom<IShapedProperty>(properties.GetById(2));
            var shape = Assert.IsAssignableFrom<IShapeRectangularBar>(beam.ShapeA);
            Assert.Equal(20, shape.H);
            Assert.Equal(10, shape.B);

            var nodes = app.GetNodes();
            Assert.Equal(5, nodes.Count);
            // Nodes 1 to 4 belong to the plate element; node 5 lies off it at x = 2.
            Assert.Equal(new[] { 2.0, 0, 0 }, nodes.GetById(5).Xyz);

            var elements = app.GetElements(properties, nodes);
            Assert.Equal(2, elements.Count);
            // Element nodes are compared in connectivity order, without sorting.
            Assert.Equal(new[] { 1, 2, 3, 4 }, elements.GetById(1).Nodes.Select(n => n.Id));
            Assert.Same(beam, elements.GetById(2).Property);
        }

        [Fact]
        public void ReadsCoordinateSystemsAndGroups()
        {
            var app = CallerModel.OpenFile("Adapter", "frame.modfem");

            var csys = app.GetCoordinateSystems();
            Assert.Equal(new[] { 0, 1, 2, 10 }, csys.Select(c => c.Id));
            Assert.Equal("Turned", app.GetCoordinateSystem(10).Title);
            // An id with no coordinate system gives null rather than throwing.
            Assert.Null(app.GetCoordinateSystem(11));

            var group = Assert.Single(app.GetGroups());
            Assert.Equal("Deck", group.Title);
            // The group's node ids are sorted first because the getter's order is not relied on.
            // The element list has one entry, so it needs no sorting.
            Assert.Equal(new[] { 1, 2, 3, 4 }, app.GetEntitiesFromGroup(group, MeshType.Node).OrderBy(i => i));
            Assert.Equal(new[] { 1 }, app.GetEntitiesFromGroup(group, MeshType.Element));
        }

        [Fact]
        public void ReadsConstraintsAndLoads()
        {
            var app = CallerModel.OpenFile("Adapter", "frame.modfem");

            var constraint = Assert.Single(app.GetConstraints());
            Assert.Equal("Supports", constraint.Title);
            Assert.Equal(new[] { 1 }, app.GetConstraintNodes(constraint));
            Assert.Equal("Fixed", Assert.Single(app.GetConstraintDefitions(constraint)).Title);

            var load = Assert.Single(app.GetLoads());
            Assert.Equal("Service", load.Title);
            // The definition carries its loads' coordinate system; its loads are not listed again.
            var definitions = app.GetFemLoadDefinitions(load, CoordinateSystems(app));
            Assert.Equal(new[] { "Tip force" }, definitions.Select(d => d.Title));
            Assert.Equal(ModelInterface.Constraint.FemLoadType.Force, definitions[0].FemLoadType);
            Assert.Equal("Nodes: 3, 4", definitions[0].AppliedOn);
            Assert.Equal(0, definitions[0].Csys.Id);
        }

        [Fact]
        public void EachConstraintSetListsOnlyItsOwnNodes()
        {
            // two_supports.txt has two constraint sets with disjoint nodes, so nodes mixed across
            // sets would break one of these asserts.
            var app = CallerModel.OpenFile("Adapter", "two_supports.txt");

            var constraints = app.GetConstraints();
            Assert.Equal(new[] { 1 }, app.GetConstraintNodes(constraints.GetById(1)));
            Assert.Equal(new[] { 2, 3 }, app.GetConstraintNodes(constraints.GetById(2)));
        }

        [Fact]
        public void ConnectorsJoinTheConnectionRegionsTheModelReads()
        {
            // Open reads the whole file into a FemModel, as the program does, instead of calling
            // the adapter's getters.
            var model = CallerModel.Open("Adapter", "connections.txt").Fem;

            Assert.Equal(new[] { "Lower", "Upper" }, model.ConnectionRegions.Select(r => r.Title));
            Assert.Equal(new[] { 2 }, model.ConnectionRegions.GetById(2).ElementIds);
            var connector = Assert.Single(model.Connectors);
            // Same, not Equal: the connector must reference the region objects held in
            // ConnectionRegions, so a change to a region is seen through the connector.
            Assert.Same(model.ConnectionRegions.GetById(1), connector.MasterRegion);
            Assert.Same(model.ConnectionRegions.GetById(2), connector.SlaveRegion);
        }

        [Fact]
        public void TitlesAreReadAndRenamedByEntityKind()
        {
            var app = CallerModel.OpenFile("Adapter", "frame.modfem");

            Assert.Equal("Steel", app.GetEntityTitle(DALTEDOR.FEMInterface.TitledEntityType.Material, 1));
            Assert.Equal("Bar 10x20", app.GetEntityTitle(DALTEDOR.FEMInterface.TitledEntityType.Prop, 2));
            Assert.Equal("Case 1", app.GetEntityTitle(DALTEDOR.FEMInterface.TitledEntityType.OutputSet, 1));
            // A missing material gives an empty title, not null or an exception.
            Assert.Equal("", app.GetEntityTitle(DALTEDOR.FEMInterface.TitledEntityType.Material, 9));

            // PutConstraintTitle returns the title it stored. The next line reads it back through
            // the generic getter to show the write reached the model.
            Assert.Equal("Clamped", app.PutConstraintTitle(app.GetConstraints().GetById(1), "Clamped"));
            Assert.Equal("Clamped", app.GetEntityTitle(DALTEDOR.FEMInterface.TitledEntityType.ConstraintSet, 1));
        }
    }
}
