/*
 * Checks the mass and centre-of-gravity table on a small box model. Each added selection gets its
 * own row, and a last row combines them all. An optional limiting selection decides which elements
 * count. Selections are built by the Rule helper from element id ranges, and numeric cells are
 * read through Value. One more test weighs a component through its description table, and the last
 * writes a mass force to a stream and reads it back under the session's write-time update number.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using DALTEDOR.ApplicationLevel;
using DALTEDOR.Model;
using DALTEDOR.Model.FemLoads;
using DALTEDOR.Model.Selection;
using DALTEDOR.Model.SelectionListCondition;
using ModelInterface;
using ModelInterface.Selection;
using ModelInterface.SelectionListCondition;
using Xunit;

namespace DALTEDOR.Tests.Loads
{
    public class MassAndCogTests
    {
        // Box faces (see pontoon.txt): elements 17-20 the bottom (z = 0), 21-24 the top (z = 1); each quad 19.625 kg.
        private static ISelectionListCondition Rule(CallerModel tools, IEnumerable<int> ids)
        {
            // Builds an element rule that adds exactly the given ids and wraps it as the list
            // condition that the table's Selections list holds.
            var rule = new SelectionRule(tools, MeshType.Element);
            rule.AddCondition(new ConditionObject(tools.Model, ConditionOperation.Add, ids.ToArray(), ConditionObjectType.Elements));
            return new SelectionListConditionSelectionRule(tools, rule);
        }

        /// <summary>
        /// Casts the cell at the given row and column to a real-number cell, so reading a cell of
        /// another kind throws InvalidCastException instead of returning a value.
        /// </summary>
        private static double Value(CustomDataTable table, int row, int column) => ((RealNumberCustomDataCell)table.Rows[row][column]).Value;

        [Fact]
        public void TableGivesMassAndCogOfEachSelectionAndTheirUnion()
        {
            var tools = CallerModel.Open("Loads", "pontoon.txt", new SiProjectSettings());
            var model = tools.Fem;
            tools.JointFinder.FindAllJoints();
            tools.BeamMemberFinder.FindBeamMembers();
            var table = new MassAndCogTable(1, "Decks") { LimitingSelection = tools.Elements(Enumerable.Range(1, 24).ToArray()) };
            var err = "";
            // With no selections added, the table gives null and reports the reason through err.
            Assert.Null(table.GetTable(ref err));
            Assert.NotEmpty(err);
            table.Selections.Add(Rule(tools, Enumerable.Range(17, 4)));
            table.Selections.Add(Rule(tools, Enumerable.Range(21, 4)));
            var result = table.GetTable(ref err);
            // Two selections give three rows: one for each selection, then their union.
            Assert.Equal(3, result.Rows.Count);
            // Column 5 holds the mass: four bottom quads of 19.625 kg each give 78.5 kg. Column 4
            // holds the z of the centre, 0 for the bottom and 1 for the top.
            Assert.Equal(78.5, Value(result, 0, 5), 6);
            Assert.Equal(0, Value(result, 0, 4), 6);
            Assert.Equal(1, Value(result, 1, 4), 6);
            // Union: 78.5 + 78.5 = 157 kg, with z = (78.5 × 0 + 78.5 × 1) / 157 = 0.5.
            Assert.Equal(157, Value(result, 2, 5), 6);
            Assert.Equal(0.5, Value(result, 2, 4), 6);
        }

        [Fact]
        public void WithoutLimitEachRowWeighsItsWholeSelection()
        {
            var tools = CallerModel.Open("Loads", "pontoon.txt", new SiProjectSettings());
            // No LimitingSelection is set, so every selected element counts.
            var table = new MassAndCogTable(1, "Decks");
            table.Selections.Add(Rule(tools, Enumerable.Range(17, 4)));
            table.Selections.Add(Rule(tools, Enumerable.Range(21, 4)));
            var err = "";
            var result = table.GetTable(ref err);
            // Column 1 shows counted elements over selected elements, here all 4 of 4.
            Assert.Equal("4/4", ((ICustomDataCell)result.Rows[0][1]).ValueString);
            Assert.Equal(78.5, Value(result, 0, 5), 6);
            Assert.Equal(157, Value(result, 2, 5), 6);
            Assert.Equal(0.5, Value(result, 2, 4), 6);
        }

        [Fact]
        public void SelectionsOutsideTheLimitGiveZeroMassAtZeroCog()
        {
            var tools = CallerModel.Open("Loads", "pontoon.txt", new SiProjectSettings());
            // The limit covers elements 1-16 only, so neither selection of 17-24 has any element
            // inside it.
            var table = new MassAndCogTable(1, "Decks") { LimitingSelection = tools.Elements(Enumerable.Range(1, 16).ToArray()) };
            table.Selections.Add(Rule(tools, Enumerable.Range(17, 4)));
            table.Selections.Add(Rule(tools, Enumerable.Range(21, 4)));
            var err = "";
            var result = table.GetTable(ref err);
            Assert.Equal(3, result.Rows.Count);
            // The union row counts 0 of its 8 elements, and every numeric cell in columns 2-5 of
            // all three rows is zero.
            Assert.Equal("0/8", ((ICustomDataCell)result.Rows[2][1]).ValueString);
            for (var row = 0; row < 3; row++)
                for (var column = 2; column < 6; column++)
                    Assert.Equal(0, Value(result, row, column));
        }

        [Fact]
        public void ComponentTableCountsAndWeighsItsElements()
        {
            var tools = CallerModel.Open("Loads", "pontoon.txt", new SiProjectSettings());
            var model = tools.Fem;
            // A component over the four bottom quads; its table shows the element count in row 0
            // and the mass, 78.5 kg, in row 1.
            var component = DALTEDOR.Model.Entity.Component.Create(model, null, "Bottom", 1, MeshType.Element, Enumerable.Range(17, 4).ToArray());
            var table = component.GetDescriptionTable(true, ", kg", ", m");
            Assert.Equal("4", ((ICustomDataCell)table.Rows[0][1]).ValueString);
            Assert.Contains("78.5", ((ICustomDataCell)table.Rows[1][1]).ValueString);
            Assert.Equal(6, table.Rows.Count);
        }

        [Fact]
        public void MassForceKeepsItsGravityThroughSaveAndLoad()
        {
            var stream = new MemoryStream();
            Assert.True(new AnsysMassForce(1, "Mass", 2, 3.71).Save(new BinaryWriter(stream)));
            stream.Position = 0;
            var session = ApplicationSession.GetInstance();
            // LoadData reads by the session's update number, so it is set to the write-time number
            // to match what Save just wrote. The value taken from UpdateNumberInFile is put back
            // in finally so later tests see the session as before.
            var update = session.UpdateNumberInFile;
            session.UpdateNumber = session.UpdateNumberWriteToFile;
            // Built without the 3.71 given to the saved force, so that value can only arrive
            // through LoadData.
            var loaded = new AnsysMassForce(1, "Mass", 0);
            try
            {
                Assert.True(loaded.LoadData(new BinaryReader(stream), null));
            }
            finally
            {
                session.UpdateNumber = update;
            }
            Assert.Equal(3.71, loaded.Gravity);
        }
    }
}
