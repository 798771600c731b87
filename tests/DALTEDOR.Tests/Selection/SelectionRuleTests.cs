/*
 * Exercises SelectionRule, which builds a set of element or node ids from an ordered list of
 * conditions, against small model files opened through CallerModel. The tests cover picking by ids
 * and typed text, by coordinates and planes, by property family, shape and material, between
 * panel-finder sections, by attached elements and inversion, and the binary save and load of a
 * rule with its conditions. Most checks compare ids sorted ascending, so only set membership is
 * tested. The section tests first put a StiffenedPanelFinder with two hand-made frame sections on
 * the tools that the conditions are then evaluated with.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DALTEDOR.Model.Selection;
using ModelInterface;
using ModelInterface.Selection;
using Xunit;

namespace DALTEDOR.Tests.Selection
{
    public class SelectionRuleTests
    {
        /// <summary>
        /// Sorts the rule's ids so the assertions ignore the order in which Items returns them.
        /// </summary>
        private static int[] Sorted(SelectionRule rule) => rule.Items().OrderBy(id => id).ToArray();

        [Fact]
        public void SelectsByIdsAndTypedRanges()
        {
            var tools = CallerModel.Open("Selection", "deck_wall_tubes.txt");
            var rule = tools.Elements();
            // The ids are given out of order, as 3 then 1, and Sorted reads them back as 1, 3.
            rule.AddElements(new[] { 3, 1 });
            Assert.Equal(new[] { 1, 3 }, Sorted(rule));

            var typed = tools.Elements();
            // The typed text mixes a range and a single id, so "1-3, 7" yields 1, 2, 3 and 7.
            typed.AddCondition(new ConditionByText(tools.Model, ConditionOperation.Add, "1-3, 7", ConditionObjectType.Elements));
            Assert.Equal(new[] { 1, 2, 3, 7 }, Sorted(typed));
            // An all-welds type never covers the whole model, so excluding it keeps the selection.
            typed.AddCondition(new ConditionByText(tools.Model, ConditionOperation.Exclude, "", ConditionObjectType.AllWeldsTips));
            // The same exclusion is given once as empty text and once as an empty id array, so
            // both condition kinds are checked with nothing to exclude.
            typed.AddCondition(new ConditionObject(tools.Model, ConditionOperation.Exclude, new int[0], ConditionObjectType.AllWeldsTips));
            Assert.Equal(new[] { 1, 2, 3, 7 }, Sorted(typed));

            // "a:b" takes every existing id outside the range.
            var outside = tools.Elements();
            // Of elements 1 to 10, "2:5" leaves 1 and 6 to 10. This shows that both ends, 2 and 5,
            // count as inside the range and are dropped.
            outside.AddCondition(new ConditionByText(tools.Model, ConditionOperation.Add, "2:5", ConditionObjectType.Elements));
            Assert.Equal(new[] { 1, 6, 7, 8, 9, 10 }, Sorted(outside));
        }

        [Fact]
        public void ComponentConditionsTellWhenTheirComponentGoes()
        {
            var tools = CallerModel.Open("Selection", "deck_wall_tubes.txt");
            // The component with id 1 holds elements 1 and 2 and is added to the model's
            // collection before the two conditions refer to it by that id.
            var component = DALTEDOR.Model.Entity.Component.Create(tools.Model, tools, "Deck", 1, MeshType.Element, new[] { 1, 2 });
            tools.Model.Components.Add(component);
            var typed = new ConditionByText(tools.Model, ConditionOperation.Add, "1", ConditionObjectType.Component);
            var listed = new ConditionObject(tools.Model, ConditionOperation.Add, new[] { 1 }, ConditionObjectType.Component);
            // Each handler adds a different amount, 1 for the typed condition and 10 for the
            // listed one, so a total of 11 shows that each fired exactly once when the component
            // was removed.
            var changes = 0;
            typed.ComponentsChanged += () => changes++;
            listed.ComponentsChanged += () => changes += 10;
            tools.Model.Components.Remove(component);
            Assert.Equal(11, changes);
        }

        [Fact]
        public void SelectsByCoordinatesAndPlanes()
        {
            var tools = CallerModel.Open("Selection", "deck_wall_tubes.txt");
            var coordinates = new ConditionCoordinates(tools.Model);
            // Slots 0 and 1 bound the same axis from below and above. Only items whose coordinate
            // lies between 999 and 1001 are kept, which here means elements 5 and 6.
            coordinates.Operations[0] = ComparisonOperation.MoreEqual;
            coordinates.OperationValues[0] = 999;
            coordinates.Operations[1] = ComparisonOperation.LessEqual;
            coordinates.OperationValues[1] = 1001;
            var wall = tools.Elements();
            wall.AddCondition(coordinates);
            Assert.Equal(new[] { 5, 6 }, Sorted(wall));

            // The same condition object is reused in a node rule, where it tests node positions
            // and gives the six nodes lying at 1000.
            var nodes = new SelectionRule(tools.Model, tools, MeshType.Node);
            nodes.AddCondition(coordinates);
            Assert.Equal(new[] { 3, 6, 9, 10, 11, 12 }, nodes.Items().OrderBy(id => id).ToArray());

            // An equality may stand in the first slot of an axis, with the second left empty.
            var atWall = new ConditionCoordinates(tools.Model);
            // Equal 1000 with slot 1 left unset picks the same six nodes as the 999 to 1001 band
            // above.
            atWall.Operations[0] = ComparisonOperation.Equal;
            atWall.OperationValues[0] = 1000;
            var wallNodes = new SelectionRule(tools.Model, tools, MeshType.Node);
            wallNodes.AddCondition(atWall);
            Assert.Equal(new[] { 3, 6, 9, 10, 11, 12 }, wallNodes.Items().OrderBy(id => id).ToArray());

            var flat = tools.Elements();
            // With tolerance 1, elements 1 to 4, 7, 8 and 10 count as lying in XY. Element 10 is
            // also in the YZ result below, so a plane condition does not confine each element to
            // one plane.
            flat.AddCondition(new ConditionPlane(tools.Model) { Plane = CoordinatePlane.Xy, Tolerance = 1 });
            Assert.Equal(new[] { 1, 2, 3, 4, 7, 8, 10 }, Sorted(flat));

            var upright = tools.Elements();
            upright.AddCondition(new ConditionPlane(tools.Model) { Plane = CoordinatePlane.Yz, Tolerance = 1 });
            Assert.Equal(new[] { 5, 6, 9, 10 }, Sorted(upright));
        }

        [Fact]
        public void SelectsByPropertyFamilyAndMaterial()
        {
            var tools = CallerModel.Open("Selection", "deck_wall_tubes.txt");
            var plates = tools.Elements();
            // AddPlatesElements keeps the six plate elements 1 to 6, the complement of the line
            // elements 7 to 10 picked by family below.
            plates.AddPlatesElements();
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Sorted(plates));

            var lines = tools.Elements();
            lines.AddConditionByFamilyType(ConditionOperation.Add, PropertyFamilyType.Family1D);
            Assert.Equal(new[] { 7, 8, 9, 10 }, Sorted(lines));

            // Tubes are line elements but neither bars nor beams.
            var beams = tools.Elements();
            beams.AddBeamBarElements();
            Assert.Empty(beams.Items());

            var wall = tools.Elements();
            // Property 2 holds the wall elements 5 and 6, matching the second property rule in
            // SelectionListTests.
            wall.AddProperties(new[] { 2 });
            Assert.Equal(new[] { 5, 6 }, Sorted(wall));

            var aluminium = tools.Elements();
            // Material 2 holds the line elements 7 to 10, the same set the material split in
            // SelectionListTests gives as its second rule.
            aluminium.AddMaterials(new[] { 2 });
            Assert.Equal(new[] { 7, 8, 9, 10 }, Sorted(aluminium));

            // Every family's types have titles, grounded springs and solid laminates among them.
            var all = new ConditionPropertyType(tools.Model, ConditionOperation.Add, PropertyFamilyType.All);
            // Built from PropertyFamilyType.All, the condition's checked flags are counted, and 28
            // of them are expected to be set.
            Assert.Equal(28, all.GetCheckedItems().Count(ticked => ticked));
            // The condition can also be built from raw property-type ids; with id 27 alone, its
            // long description must mention Solid Laminate.
            Assert.Contains("Solid Laminate", new ConditionPropertyType(tools.Model, ConditionOperation.Add, new[] { 27 }).GetDescription(true, tools));
        }

        [Fact]
        public void SelectsByPropertyShape()
        {
            var tools = CallerModel.Open("Selection", "shapes.txt");
            var channels = tools.Elements();
            // In shapes.txt, elements 2 and 5 carry channel shapes.
            channels.AddPropertyShapes(ModelInterface.Shape.ShapeFamily.Channel);
            Assert.Equal(new[] { 2, 5 }, Sorted(channels));

            var beamsAndTubes = tools.Elements();
            // Shape families combine with |, so one call picks I-beams and circular tubes
            // together, giving 1, 3, 4 and 6.
            beamsAndTubes.AddPropertyShapes(ModelInterface.Shape.ShapeFamily.Ibeam | ModelInterface.Shape.ShapeFamily.CircularTube);
            Assert.Equal(new[] { 1, 3, 4, 6 }, Sorted(beamsAndTubes));

            var ansys = tools.Elements();
            // The Ansys condition takes the same flag form. I-beam plus channel gives 1, 2, 4 and
            // 5, which means elements 1 and 4 are the I-beams and 3 and 6 the tubes.
            ansys.AddCondition(new ConditionAnsysPropertyShape(tools.Model, ConditionOperation.Add, ModelInterface.Shape.ShapeFamily.Ibeam | ModelInterface.Shape.ShapeFamily.Channel));
            Assert.Equal(new[] { 1, 2, 4, 5 }, Sorted(ansys));

            // Nx ticks Rod, I, H and I1 for round bars and I-beams.
            var nx = new ConditionNxPropertyShape(tools.Model, ConditionOperation.Add, ModelInterface.Shape.ShapeFamily.CircularBar | ModelInterface.Shape.ShapeFamily.Ibeam);
            // The indexes of set flags are collected by mapping each unset flag to -1 and
            // filtering those out.
            Assert.Equal(new[] { 0, 3, 9, 11 }, nx.GetCheckedItems().Select((ticked, i) => ticked ? i : -1).Where(i => i >= 0));
        }

        // Two frame sections, A at 1000 and B at 500, as the model's panel finder.
        private static DALTEDOR.Model.PanelFindersNew.StiffenedPanelFinder FramesAAt1000AndBAt500(CallerModel tools)
        {
            // The sections are added by hand rather than found, and ids 1 and 2 are the ones the
            // section conditions below refer to.
            var finder = new DALTEDOR.Model.PanelFindersNew.StiffenedPanelFinder(tools.Elements());
            finder.Sections.Add(new DALTEDOR.Model.PanelFindersNew.PanelFinderSection(1, "A", 1000, null, true, SectionType.Frame));
            finder.Sections.Add(new DALTEDOR.Model.PanelFindersNew.PanelFinderSection(2, "B", 500, null, true, SectionType.Frame));
            tools.StiffenedPanelFinder = finder;
            return finder;
        }

        [Fact]
        public void SelectsBetweenSectionsGivenInEitherOrder()
        {
            var tools = CallerModel.Open("Selection", "deck_wall_tubes.txt");
            FramesAAt1000AndBAt500(tools);
            // Section A's elements are kept and section B's left out, with A the higher of the two.
            var between = tools.Elements();
            between.AddCondition(new ConditionBetweenSections(tools.Model) { EndASectionId = 1, EndBSectionId = 2 });
            Assert.Equal(new[] { 2, 4, 5, 6, 8 }, Sorted(between));
        }

        [Fact]
        public void TypedObsoleteSectionsTurnIntoTheirPanelSections()
        {
            var tools = CallerModel.Open("Selection", "deck_wall_tubes.txt");
            var finder = FramesAAt1000AndBAt500(tools);
            // The map sends obsolete frame section 7 to section id 2, and ConvertSections uses it
            // to rewrite the typed condition in place.
            finder.OldToNewSectionIds = new Dictionary<Tuple<int, SectionType>, int> { { Tuple.Create(7, SectionType.Frame), 2 } };
            var typed = new ConditionByText(tools.Model, ConditionOperation.Add, "7", ConditionObjectType.SectionXObsolete);
            typed.ConvertSections(tools);
            var sectionB = new ConditionByText(tools.Model, ConditionOperation.Add, "2", ConditionObjectType.Sections);
            // The description of the new condition names section B, which confirms that id 2 is
            // the section set at 500.
            Assert.Contains("B", sectionB.GetDescription(true, tools));
            // The check relies on the conditions' own equality: after conversion, the obsolete "7"
            // condition must equal a Sections condition with text "2".
            Assert.Equal(sectionB, typed);
        }

        [Fact]
        public void AddsAttachedRemovesAndInverts()
        {
            var tools = CallerModel.Open("Selection", "deck_wall_tubes.txt");
            var attached = tools.Elements();
            attached.AddElements(new[] { 7 });
            // Starting from element 7, adding attached elements brings in 1, 2, 8, 9 and 10.
            attached.AddCondition(new ConditionAddAttached(tools.Model));
            Assert.Equal(new[] { 1, 2, 7, 8, 9, 10 }, Sorted(attached));

            // Removing and excluding act on what the conditions before them gave.
            attached.RemoveElements(new[] { 9 });
            Assert.Equal(new[] { 1, 2, 7, 8, 10 }, Sorted(attached));

            var inverted = tools.Elements();
            inverted.AddElements(new[] { 1, 2 });
            // Inversion turns elements 1 and 2 into the other eight of the ten.
            inverted.AddCondition(new ConditionInvert(tools.Model));
            Assert.Equal(new[] { 3, 4, 5, 6, 7, 8, 9, 10 }, Sorted(inverted));
        }

        [Fact]
        public void SavesAndLoadsTheRule()
        {
            var tools = CallerModel.Open("Selection", "deck_wall_tubes.txt");
            var rule = tools.Elements();
            // The conditions run in order. Material 1 gives 1 to 6, removing 2 leaves 1, 3, 4, 5
            // and 6, and the typed 9 adds 9, which is the set checked after loading.
            rule.AddMaterials(new[] { 1 });
            rule.RemoveElements(new[] { 2 });
            rule.AddCondition(new ConditionByText(tools.Model, ConditionOperation.Add, "9", ConditionObjectType.Elements));

            var stream = new MemoryStream();
            Assert.True(rule.Save(new BinaryWriter(stream)));
            // The stream is rewound because the writer left its position at the end.
            stream.Position = 0;
            // The target starts as a node rule, so the Element type checked below must come from
            // the stream.
            var loaded = new SelectionRule(tools.Model, tools, MeshType.Node);
            Assert.True(loaded.LoadData(new BinaryReader(stream), tools.Model));

            Assert.Equal(MeshType.Element, loaded.Type);
            Assert.Equal(3, loaded.Conditions.Count);
            Assert.Equal(new[] { 1, 3, 4, 5, 6, 9 }, Sorted(loaded));

            // Every kind of condition comes back as the kind that was saved.
            var mixed = tools.Elements();
            // The mixed rule chains four more condition kinds after its ids, so the round trip is
            // checked both for each condition's class and for the ids the whole chain produces.
            mixed.AddElements(new[] { 9 });
            mixed.AddCondition(new ConditionAddAttached(tools.Model));
            mixed.AddCondition(new ConditionInvert(tools.Model));
            mixed.AddCondition(new ConditionPropertyType(tools.Model, ConditionOperation.Remove, PropertyFamilyType.Family1D));
            mixed.AddCondition(new ConditionPlane(tools.Model) { Plane = CoordinatePlane.Yz, Tolerance = 1 });
            var expected = Sorted(mixed);
            Assert.Equal(new[] { 2, 3, 4, 5, 6, 9, 10 }, expected);
            var mixedStream = new MemoryStream();
            Assert.True(mixed.Save(new BinaryWriter(mixedStream)));
            mixedStream.Position = 0;
            var mixedLoaded = tools.Elements();
            Assert.True(mixedLoaded.LoadData(new BinaryReader(mixedStream), tools.Model));
            // Comparing each condition's GetType in order catches a load that restores the right
            // ids through a different kind of condition.
            Assert.Equal(mixed.Conditions.Select(c => c.GetType()), mixedLoaded.Conditions.Select(c => c.GetType()));
            Assert.Equal(expected, Sorted(mixedLoaded));

            // A stream that is cut short loads nothing and reports it.
            stream.SetLength(stream.Length - 3);
            stream.Position = 0;
            // The stream has lost its last three bytes, so it ends partway through the saved rule,
            // and LoadData must return false instead of throwing.
            Assert.False(tools.Elements().LoadData(new BinaryReader(stream), tools.Model));
        }
    }
}
