/*
 * Writes materials, properties, groups, constraints, loads and load combinations into model
 * fixtures through the Femap adapter. Each item is then read back to check that its values
 * survived. Property reads take a freshly read material collection so that newly written materials
 * resolve.
 */
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.FEMInterface.Enums;
using ModelInterface;
using ModelInterface.Constraint;
using Xunit;

namespace DALTEDOR.Tests.Adapter
{
    public class WriteModelTests
    {
        [Fact]
        public void WrittenMaterialsAndPropertiesReadBack()
        {
            var app = CallerModel.OpenFile("Adapter", "frame.modfem");

            // Values go in the order E, G, nu, shear, density.
            Assert.True(app.PutMaterial(new Entity.Material(2, "Aluminium", new[] { 70000, 26000, 0.33, 0, 2.7e-9 })));
            var materials = app.GetMaterials();
            var aluminium = materials.GetById(2);
            Assert.Equal("Aluminium", aluminium.Title);
            Assert.Equal(new[] { 70000, 26000, 0.33, 2.7e-9 }, new[] { aluminium.YoungModulus, aluminium.ShearModulus, aluminium.PoissonRatio, aluminium.MassDensity });

            var plate = app.GetProperties(materials).GetById(1);
            plate.Title = "Aluminium plate";
            plate.Material = aluminium;
            Assert.True(app.PutProperty(plate));
            // The materials are read again so that the property resolves against a collection that
            // now holds aluminium, id 2.
            var read = app.GetProperty(1, app.GetMaterials());
            Assert.Equal("Aluminium plate", read.Title);
            Assert.Equal(2, read.Material.Id);

            // The new property's id is returned, and its last argument, 4, reads back as T1 once
            // cast to IPlateProperty.
            var id = app.CreatePlateProperty("Plate 4", 1, 4);
            Assert.Equal(4, ((ModelInterface.Property.IPlateProperty)app.GetProperty(id, app.GetMaterials())).T1);
        }

        [Fact]
        public void PropertyWithoutIdIsNotWritten()
        {
            var app = CallerModel.OpenFile("Adapter", "frame.modfem");
            var plate = app.GetProperties(app.GetMaterials()).GetById(1);
            // With an id of 0 the property names no entry, so PutProperty must report failure.
            plate.Id = 0;
            Assert.False(app.PutProperty(plate));
        }

        [Fact]
        public void WrittenGroupsConstraintsAndLoadsReadBack()
        {
            var app = CallerModel.OpenFile("Adapter", "frame.modfem");

            var groupId = app.PutGroup("Beam end", MeshType.Node, new[] { 2, 5 });
            var group = app.GetGroups().GetById(groupId);
            Assert.Equal("Beam end", group.Title);
            Assert.Equal(new[] { 2, 5 }, app.GetEntitiesFromGroup(group, MeshType.Node).OrderBy(i => i));

            // The supports are replaced: the old set goes, the new one is written.
            Assert.True(app.DeleteConstraint(app.GetConstraints().GetById(1)));
            var constraint = new Entity.Constraint.Constraint(2, "Pinned", new List<ConstraintDefinition>
            {
                new ConstraintDefinition(1, "Pins", ConstrainedEntityType.Node, new[] { 4, 5 }, new DegreeOfFreedom { Tx = true, Ty = true, Tz = true })
            });
            Assert.True(app.PutConstraint(constraint));
            // Single proves that the deleted set 1 is gone and that only the new constraint, id 2,
            // is left.
            var written = Assert.Single(app.GetConstraints());
            Assert.Equal("Pinned", written.Title);
            var dofs = app.GetConstraintNodesAndDofs(written);
            Assert.Equal(new[] { 4, 5 }, dofs.Keys.OrderBy(i => i));
            // Only Tx, Ty and Tz were set on the definition, so Tz reads true and rotations such
            // as Rx stay false.
            Assert.True(dofs[5].Tz);
            Assert.False(dofs[5].Rx);

            // The force 10, 0, 0 goes on nodes 2 and 3, and the returned id locates the new load
            // set.
            var loadId = app.PutNodalLoadSet(-1, "Wind", new[] { 2, 3 }, new[] { 10.0, 0, 0 }, ForceType.Force);
            var load = app.GetLoads().GetById(loadId);
            Assert.Equal("Wind", load.Title);
            List<int> nodes = new List<int>(), elements = new List<int>();
            // A nodal load fills only the node list; the element list stays empty.
            app.GetFemLoadEntities(load, ref nodes, ref elements);
            Assert.Equal(new[] { 2, 3 }, nodes.OrderBy(i => i));
            Assert.Empty(elements);
        }

        [Fact]
        public void CombinationCarriesOnlyTheSummedBodyAcceleration()
        {
            var app = CallerModel.OpenFile("AdapterTools", "element_results.txt");

            // Gravity up and down cancel out, so the combination has no body acceleration.
            var cancelled = 0;
            // The same set is listed twice with factors 1 and -1, so the summed acceleration is
            // zero.
            Assert.True(app.PutLoadSetCombination("Cancelled", new[] { 1, 1 }, new[] { 1.0, -1.0 }, ref cancelled));
            var body = app.GetFemLoadBodyDefinition(cancelled);
            Assert.Equal("Cancelled", body.Title);
            Assert.False(body.AccelerationOn);

            var doubled = 0;
            Assert.True(app.PutLoadSetCombination("Doubled", new[] { 1 }, new[] { 2.0 }, ref doubled));
            // Factor 2.0 on set 1 gives -19620 in Z, which means set 1 itself carries -9810.
            Assert.Equal(new[] { 0, 0, -19620.0 }, app.GetFemLoadBodyDefinition(doubled).AccelerationValue);
        }
    }
}
