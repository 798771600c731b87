/*
 * Drives StiffenedPanelFinder over a small stiffened deck. AnalyzedDeck selects the deck's plates
 * and beams, runs FindAllSections and then AnalyzeAllSections, and the tests inspect the one
 * resulting section, panel, plate and stiffener. Further tests split a stiffener or a plate by
 * picked elements and plot a section's items through the FEMAP application, reading back the
 * active view's group. The last test runs a whole AssemblyDaltedor analysis on another model with
 * a progress callback that does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Collections.Collections.Entity;
using DALTEDOR.Model.Entity;
using DALTEDOR.Model.PanelFindersNew;
using ModelInterface;
using Xunit;

namespace DALTEDOR.Tests.Selection
{
    public class StiffenedPanelFinderTests
    {
        [Fact]
        public void FindsTheDeckSectionItsPanelPlateAndStiffener()
        {
            var tools = CallerModel.Open("Selection", "stiffened_deck.txt");
            var finder = AnalyzedDeck(tools);

            // The panel keeps all twelve ids of the deck selection, plates 1 to 8 and beams 11 to
            // 14, while elements 9 and 10 were never selected.
            var section = Assert.Single(finder.GetAllSections());
            Assert.Equal((SectionType.Deck, 0d), (section.Type, section.Coordinate));
            var panel = Assert.Single(section.Panels);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 11, 12, 13, 14 }, panel.ElementsIds.OrderBy(id => id));
            var plate = Assert.Single(finder.GetAllPlates());
            // The title is compared as a literal string, so any change to its numbering or
            // coordinate format breaks this check.
            Assert.Equal("Plate 1.1.1 (X = 1000; Y= 500)", plate.Title);
            Assert.Equal(Enumerable.Range(1, 8), plate.ElementsIds.OrderBy(id => id));
            // The beams along y = 500 make one stiffener of the panel.
            var stiffener = Assert.Single(finder.GetAllStiffeners());
            Assert.Equal(new[] { 11, 12, 13, 14 }, stiffener.ElementsIds.OrderBy(id => id));
            Assert.Same(panel, stiffener.OwnerPanel);
            // The tuple compares both counts at once: the single stiffener counts as ordinary and
            // none as a girder.
            Assert.Equal((1, 0), (panel.GetStiffenersCount(), panel.GetGirdersCount()));

            // Queries by element find the owners.
            Assert.Same(section, finder.GetSectionsByElementsIdsAnyInSection(new[] { 3 }).Single());
            Assert.Same(plate, finder.GetPlatesByElementsIdsAnyInPlate(new[] { 7 }).Single());
            Assert.Same(stiffener, finder.GetStiffenersByElementsIdsAnyInPlate(new[] { 12 }).Single());
            // Element 9 lies outside the deck selection, so no plate owns it and the query gives
            // an empty result.
            Assert.Empty(finder.GetPlatesByElementsIdsAnyInPlate(new[] { 9 }));
        }

        // The deck's plates and beams, searched and analysed as the user's selection.
        private static StiffenedPanelFinder AnalyzedDeck(CallerModel tools)
        {
            var deck = tools.Elements();
            deck.AddElements(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 11, 12, 13, 14 });
            var finder = new StiffenedPanelFinder(deck);
            finder.PanelFinderSettings.UseSelection = true;
            tools.StiffenedPanelFinder = finder;
            // The search result is asserted, so a failed search stops the test here rather than in
            // the later queries on plates and stiffeners.
            Assert.True(finder.FindAllSections(tools.Model, null, false));
            finder.AnalyzeAllSections(tools.Model, null);
            return finder;
        }

        [Fact]
        public void SplittingAStiffenerUsesOnlyThePickedElementsOfIt()
        {
            var tools = CallerModel.Open("Selection", "stiffened_deck.txt");
            var finder = AnalyzedDeck(tools);

            // The plates 1 and 2 join the picked beams 11 and 13 but are no part of the stiffener.
            Assert.True(finder.SplitStiffenerByElements(tools.Model, finder.GetAllStiffeners().Single(), new List<int> { 11, 1, 2, 13 }));
            // Each stiffener becomes a comma-joined id string, and the strings are sorted. The
            // four single-beam results show that picking 11 and 13 cut the original stiffener into
            // four.
            Assert.Equal(new[] { "11", "12", "13", "14" }, finder.GetAllStiffeners().Select(s => string.Join(",", s.ElementsIds.OrderBy(id => id))).OrderBy(ids => ids));
        }

        [Fact]
        public void SplittingAPlateUsesOnlyThePickedElementsOfIt()
        {
            var tools = CallerModel.Open("Selection", "stiffened_deck.txt");
            var finder = AnalyzedDeck(tools);

            // The wall element 9 is no part of the deck plate.
            femap.FemapSession.PickIds = new[] { 1, 9 };
            // The split reads its picked ids from the FEMAP session set just above. Of 1 and 9,
            // only element 1 belongs to the plate, so it is cut off as a plate of its own, leaving
            // 2 to 8.
            finder.SplitSelectedPlatesByElements(tools.Model, finder.GetAllPlates());
            Assert.Equal(new[] { "1", "2,3,4,5,6,7,8" }, finder.GetAllPlates().Select(p => string.Join(",", p.ElementsIds.OrderBy(id => id))).OrderBy(ids => ids));
        }

        [Fact]
        public void SectionGirderPlotShowsOnlyTheGirders()
        {
            var tools = CallerModel.Open("Selection", "stiffened_deck.txt");
            var finder = AnalyzedDeck(tools);
            var section = Assert.Single(finder.GetAllSections());
            var app = (DALTEDOR.FemapAPI.FemapApplication)DALTEDOR.FEM.Context.Get().FemApplication();
            // Reads back the element ids held in the active view's group after each plot.
            Func<int[]> shown = () => app.GetEntitiesFromGroup(new EntityIdTitle(CallerModel.ActiveView().Group, "shown"), MeshType.Element);

            // Plotting plates first puts elements 1 to 8 in the group, which the girder plot must
            // leave alone while no girder exists.
            section.PlotByType(SectionItemsPlotType.Plates, tools.Model);
            // The only stiffener is an ordinary one, so the girder plot leaves the plates shown.
            section.PlotByType(SectionItemsPlotType.Girders, tools.Model);
            Assert.Equal(Enumerable.Range(1, 8), shown());
            // Marking the stiffener as a girder changes the next girder plot to show its beams 11
            // to 14 instead of the plates.
            Assert.Single(finder.GetAllStiffeners()).StiffenerOrGirderRecognized = PanelFinderStiffenerOrGirder.Girder;
            section.PlotByType(SectionItemsPlotType.Girders, tools.Model);
            Assert.Equal(new[] { 11, 12, 13, 14 }, shown());
        }
    
        [Fact]
        public void AssemblySearchesSectionsWithItsAngleTolerance()
        {
            var tools = CallerModel.Open("Femap", "plate_and_beams.txt");
            var all = tools.Elements();
            all.AddAll();
            // At 90 degrees the square plate's corners count as straight, so its outline keeps fewer than four edges.
            var assembly = new AssemblyDaltedor(1, "Deck", "", tools.Model, tools) { Selection = all, SectionsAngleTolerance = 90 };
            assembly.AnalyzeAssembly(new Progress());

            // The nested Single calls assert one section with one panel before the edge count is
            // read.
            var panel = Assert.Single(Assert.Single(assembly.Sections).Panels);
            Assert.Equal(2, panel.Edges.Count);
        }

        /// <summary>
        /// Progress callback that never reports an abort and runs each action passed to RunInvoke
        /// at once on the calling thread.
        /// </summary>
        private sealed class Progress : IProgressPercentCallback
        {
            public bool IsAborting => false;
            public void Begin() { }
            public void Begin(string taskName = "") { }
            public void End() { }
            public void SetTaskName(string taskName) { }
            public void Run() { }
            public void RunInvoke(Action action) => action();
            public void StepTo(int val) { }
            public void SetEstimate(TimeSpan val) { }
            public void SetGeneralNumberOfTask(int number) { }
            public void SetEntityCountSuffix(string entityCountSuffix) { }
            public void SetSubTaskName(string taskName) { }
            public void ResetCurrentTaskNumber() { }
            public void Reset() { }
        }
    }
}
