/*
 * Checks the older panel finder on a stiffened deck with a wall. It tests how a section's user
 * title falls back to the generated one and how sections and their plates are found. It also tests
 * which elements a deck section at coordinate 0 gathers, compared with the newer section class.
 */
using System.Linq;
using DALTEDOR.Model.PanelFinders;
using ModelInterface;
using Xunit;

namespace DALTEDOR.Tests.Selection
{
    public class PanelFinderObsoleteTests
    {
        [Fact]
        public void SettingTheGeneratedTitleAsUserTitleShowsTheGeneratedTitle()
        {
            var section = new PanelBuckling(1, "Frame 1", 0, null, false, SectionType.Frame) { UserTitle = "Custom" };
            // Setting the generated title as user title clears the user title to empty, and Title
            // then shows the generated text.
            section.UserTitle = "Frame 1";
            Assert.Equal("", section.UserTitle);
            Assert.Equal("Frame 1", section.Title);
        }

        [Fact]
        public void FindsSectionsAndTheirPlates()
        {
            var tools = CallerModel.Open("Selection", "stiffened_deck.txt");
            var all = tools.Elements();
            all.AddAll();
            // A minimum of one element lets sections with very few elements count.
            var finder = new PanelFinderObsolete(all) { MinimumSectionElementsCount = 1 };
            tools.PanelFinderObsoleteObsolete = finder;

            // One frame section at 2000 and one deck at 0 are found, in that order.
            finder.FindAllSections(tools.Model, null, null);
            Assert.Equal(new[] { (SectionType.Frame, 2000d), (SectionType.Deck, 0d) },
                finder.GetAllSections().Select(s => (s.Type, s.Coordinate)).ToArray());

            var message = "";
            // An empty message after FindPanels means no problem was reported.
            finder.FindPanels(tools.Model, null, ref message, false);
            Assert.Equal("", message);

            // The wall is one plate; the stiffener line y = 500 splits the deck into two.
            var wall = finder.GetSections(SectionType.Frame).Single();
            Assert.Equal(new[] { "9,10" }, wall.Plates.Select(p => string.Join(",", p.ElementIDs.OrderBy(id => id))).ToArray());
            var deck = finder.GetSections(SectionType.Deck).Single();
            Assert.Equal(new[] { "1,2,3,4", "5,6,7,8" }, deck.Plates.Select(p => string.Join(",", p.ElementIDs.OrderBy(id => id))).ToArray());
            // Every plate found has four corner nodes.
            Assert.All(finder.GetAllPlates(), p => Assert.Equal(4, p.CornerNodes.Count));
            Assert.Equal("Plate 1 (X = 1000; Y = 250)", deck.Plates.First().Title);
        }

        [Fact]
        public void DeckAtZeroKeepsOnlyThePlatesLyingInIt()
        {
            var tools = CallerModel.Open("Selection", "stiffened_deck.txt");
            var all = tools.Elements();
            all.AddAll();
            // The tolerance takes the wall (z 0 to 500) into the window; its normal leaves it out.
            tools.PanelFinderObsoleteObsolete = new PanelFinderObsolete(all) { CoordinateTolerance = 500 };
            var deck = new PanelBuckling(1, "Deck", 0, null, false, SectionType.Deck);
            // The candidate set holds elements 1-10 only, so beams 11-14 are not offered to this
            // section.
            var plates = new DALTEDOR.Entities.Items.EntitySet(Enumerable.Range(1, 10));
            // Deck plates 1-8 come back, and wall plates 9 and 10 do not.
            Assert.Equal(Enumerable.Range(1, 8), deck.GetSectionIDs(tools.Model, tools, plates).OrderBy(id => id));
            // The newer section keeps the deck's stiffener beams (11-14) too, as it tests no angle on line elements.
            var section = new DALTEDOR.Model.PanelFindersNew.PanelFinderSection(1, "Deck", 0, null, false, SectionType.Deck);
            Assert.Equal(Enumerable.Range(1, 8).Concat(Enumerable.Range(11, 4)), section.GetSectionElementIds(tools.Model, tools, 500, 1, new System.Collections.Generic.HashSet<int>()).OrderBy(id => id));
        }
    }
}
