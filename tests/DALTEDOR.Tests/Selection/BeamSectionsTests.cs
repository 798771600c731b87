using System.Linq;
using DALTEDOR.Model.GradeBeamFinder;
using ModelInterface.BeamSectionsFinder;
using Xunit;

namespace DALTEDOR.Tests.Selection
{
    public class BeamSectionsTests
    {
        [Fact]
        public void GroupsLineElementsIntoPlaneSections()
        {
            var tools = CallerModel.Open("Selection", "deck_wall_tubes.txt");
            var all = tools.Elements();
            all.AddAll();
            var finder = new BeamSectionsFinder(1, "Grade beams", "", all) { GradeBeamXDefaultTitle = "Grade beam X" };

            finder.FindAllBeamSections();

            // Each section holds the connected line elements lying in one plane normal to its
            // axis: the column and the cross tube stand in the planes x = 0 and x = 500.
            var sections = finder.BeamSections.Select(s => (s.Type, s.Coordinate, string.Join(",", s.ElementIds.OrderBy(id => id)))).ToArray();
            Assert.Equal(new[]
            {
                (BeamSectionType.X, 0d, "9"),
                (BeamSectionType.X, 500d, "10"),
                (BeamSectionType.Y, 0d, "7,8,9"),
                (BeamSectionType.Z, 0d, "7,8,10")
            }, sections);
            Assert.StartsWith("Grade beam X (", finder.BeamSections.First().Title);

            // A second run adds nothing for elements already in a section.
            finder.FindAllBeamSections();
            Assert.Equal(4, finder.BeamSections.Count);
        }
    }
}
