/*
 * Checks hot-spot handling on the welded tee model, reloaded through CallerModel and run through
 * FindWelds in each test. It covers where the flange and web weld parts place their reference
 * points, which weld nodes the regular and tip location finders report, and the text of the
 * nearby-nodes form built from both finders.
 */
using System.Linq;
using DALTEDOR.Model.Tools;
using DALTEDOR.Model.WeldFinder;
using Xunit;

namespace DALTEDOR.Tests.Welds
{
    public class HotSpotTests
    {
        [Fact]
        public void ReferencePointsLieHalfAndOneAndAHalfThicknessFromTheToe()
        {
            var tools = CallerModel.Open("Welds", "tee.txt");
            tools.FindWelds();
            var parts = tools.WeldFinder.Welds.First().WeldParts;
            // Until HotSpotParameters is set on a part, it returns no reference points.
            Assert.Null(parts[0].GetHotSpotReferencePoints(tools.Model));

            // Only parts 0 and 2 get parameters; they are the flange and the web parts checked
            // below.
            parts[0].HotSpotParameters = new HotSpotParameters();
            parts[2].HotSpotParameters = new HotSpotParameters();
            var flange = parts[0].GetHotSpotReferencePoints(tools.Model, true);
            var web = parts[2].GetHotSpotReferencePoints(tools.Model, true);

            // Flange (20 mm) beside the 10 mm web: toe at y = -5 on its top face z = 10.
            Assert.All(flange.Locations1, l => Assert.Equal(new[] { -15.0, 10.0 }, new[] { l.Xyz[1], l.Xyz[2] }));
            // With the toe at y = -5 and a 20 mm flange, the points lie 0.5·20 = 10 and 1.5·20 =
            // 30 from the toe, which gives y = -15 and y = -35.
            Assert.All(flange.Locations2, l => Assert.Equal(new[] { -35.0, 10.0 }, new[] { l.Xyz[1], l.Xyz[2] }));
            // Web (10 mm) on the flange: toe at z = 10, on both its faces.
            Assert.All(web.Locations1, l => Assert.Equal(15.0, l.Xyz[2]));
            // With the toe at z = 10 and a 10 mm web, the offsets are 5 and 15, which gives z = 15
            // and z = 25.
            Assert.All(web.Locations2, l => Assert.Equal(25.0, l.Xyz[2]));
            // The 10 mm web centred on y = 0 puts its two faces at y = -5 and y = 5.
            Assert.Equal(new[] { -5.0, 5.0 }, web.Locations1.Select(l => l.Xyz[1]).Distinct().OrderBy(y => y));
            Assert.Null(web.Locations3);
            // The web gives only two rows of points, and both rows report the same elements.
            Assert.True(web.IsSameElements);
        }

        [Fact]
        public void RegularLocationsCoverEveryWeldNodeAndPartAndTipLocationsTheTip()
        {
            var tools = CallerModel.Open("Welds", "tee.txt");
            tools.FindWelds();

            var regular = new RegularHotSpotLocationFinder(tools.Model, tools.WeldFinder);
            regular.FindAllHotSpotLocationsOnModel();
            var tip = new TipHotSpotLocationFinder(tools.Model, tools.WeldFinder);
            tip.FindAllHotSpotLocationsOnModel();

            // There are 12 entries: each weld node from 1 to 4 appears three times, once for each
            // of the three weld parts.
            Assert.Equal(new[] { 1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 4 }, regular.AllHotSpotLocationsOnModel.Select(h => h.WeldNodeId).OrderBy(n => n));
            // The tip finder reports exactly one location, at weld node 4.
            Assert.Equal(4, Assert.Single(tip.AllHotSpotLocationsOnModel).WeldNodeId);
        }

        [Fact]
        public void NearbyNodesFormListsTheCandidatePairs()
        {
            var tools = CallerModel.Open("Welds", "tee.txt");
            tools.FindWelds();

            using (var form = new NearbyNodesFinderForm(new RegularHotSpotLocationFinder(tools.Model, tools.WeldFinder), new TipHotSpotLocationFinder(tools.Model, tools.WeldFinder)))
            {
                // Showing the form fills its single RichTextBox, so Single() fails if the form
                // ever holds a second one.
                form.Show();
                var text = form.Controls.OfType<System.Windows.Forms.RichTextBox>().Single().Text;
                Assert.StartsWith("Weld Id: 1", text);
                // Node 4 is listed with a bracketed set of nearby candidates.
                Assert.Contains("4 -> [", text);
            }
        }
    }
}
