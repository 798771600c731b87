/*
 * Checks weld-seam finding on shell and solid tee models, along with the WeldFinder operations
 * that change the results afterwards. tools.FindWelds fills WeldFinder.Welds, which the tests read
 * for node ids, parts, lengths and tip elements; splitting by nodes or on small parts then changes
 * that list. The solid test calls SolidWeldFinder directly with the finder's settings and then
 * works out hot-spot reference points on the first seam's parts.
 */
using System.Collections.Generic;
using System.Linq;
using ModelInterface.Weld_Finder;
using Xunit;

namespace DALTEDOR.Tests.Welds
{
    public class ShellWeldTests
    {
        [Fact]
        public void TeeJointGivesOneSeamWithItsPartsAndTip()
        {
            var tools = CallerModel.Open("Welds", "tee.txt");
            tools.FindWelds();

            // Three parts meet on the seam along nodes 1 to 4: elements 1 to 3, 5 to 7 and 11 to
            // 13, each 300 long.
            var weld = Assert.Single(tools.WeldFinder.Welds);
            Assert.Equal(new[] { 1, 2, 3, 4 }, weld.NodeIDs.OrderBy(n => n));
            Assert.Equal(WeldTopologyType.Shell, weld.WeldTopologyType);
            Assert.Equal(new[] { "1,2,3", "5,6,7", "11,12,13" }, weld.WeldParts.Select(p => string.Join(",", p.ElementIds.OrderBy(e => e))));
            Assert.All(weld.WeldParts, p => Assert.Equal(300f, p.Length));
            // The web is welded onto the flange; the flange halves carry the weld.
            Assert.Equal(new[] { false, false, true }, weld.WeldParts.Select(p => p.IsWelded));
            // A freshly found part reads WeldType.None.
            Assert.Equal(WeldType.None, weld.WeldParts.First().WeldType);
            // The seam ends inside the flange at node 4: the flange quads beyond it are its tip.
            Assert.Equal(new[] { 4, 8 }, weld.WeldTipsElements.OrderBy(e => e));
        }

        [Fact]
        public void DisposeReleasesTheFoundWelds()
        {
            var tools = CallerModel.Open("Welds", "tee.txt");
            tools.FindWelds();
            var finder = (DALTEDOR.Model.WeldFinder.WeldFinder)tools.WeldFinder;

            // Dispose leaves Welds null rather than empty, so any use of the finder after disposal
            // must check for null.
            finder.Dispose();

            Assert.Null(finder.Welds);
        }

        [Fact]
        public void DemoLicenceStopsAfterSixSeams()
        {
            // The demo licence is asserted first, so a run under another licence fails here rather
            // than at the seam count.
            Assert.True(DALTEDOR.ApplicationLevel.ApplicationSession.GetInstance().IsDemoLicence);
            var tools = CallerModel.Open("Welds", "seven_tees.txt");

            tools.FindWelds();

            // The model holds seven tees, but under the demo licence only six seams are kept.
            Assert.Equal(6, tools.WeldFinder.Welds.Count);
        }

        [Fact]
        public void SplitByNodesCutsTheSeamAtTheNode()
        {
            var tools = CallerModel.Open("Welds", "tee.txt");
            tools.FindWelds();
            var finder = (DALTEDOR.Model.WeldFinder.WeldFinder)tools.WeldFinder;

            // Node 3 is the cut point and every model element is allowed. The seam along 1-2-3-4
            // becomes 1-2-3 and 3-4, with parts 200 and 100 long out of the 300.
            finder.SplitWeldsByNodes(tools.Model, finder.Welds.ToList(), new HashSet<int> { 3 }, new HashSet<int>(tools.Model.Elements.GetIds()));

            Assert.Equal(new[] { "1,2,3", "3,4" }, finder.Welds.Select(w => string.Join(",", w.NodeIDs.OrderBy(n => n))));
            Assert.Equal(new[] { 200f, 100f }, finder.Welds.Select(w => w.WeldParts.First().Length));
            // The two pieces are numbered 2 and 3, in node order.
            Assert.Equal(new[] { 2, 3 }, finder.Welds.Select(w => w.Id));
        }

        [Fact]
        public void SplitOnSmallPartsGivesOneWeldPerEdgeKeepingTheFullLength()
        {
            var tools = CallerModel.Open("Welds", "tee.txt");
            tools.FindWelds();
            var finder = (DALTEDOR.Model.WeldFinder.WeldFinder)tools.WeldFinder;

            // Each of the three edges becomes its own weld, yet every part keeps the full 300
            // length of the seam rather than its 100 share.
            finder.SplitWeldsOnSmallParts(tools.Model);

            Assert.Equal(new[] { "1,2", "2,3", "3,4" }, finder.Welds.Select(w => string.Join(",", w.NodeIDs.OrderBy(n => n))));
            Assert.All(finder.Welds.SelectMany(w => w.WeldParts), p => Assert.Equal(300f, p.Length));
        }

        [Fact]
        public void SolidTeeGivesTwoSeamsAlongTheWebSidesAndHotSpotsByPlateThickness()
        {
            var tools = CallerModel.Open("Welds", "solid_tee.txt");
            var settings = tools.WeldFinder.WeldFinderSettings;

            // Find takes the selection from the shared settings and null as its second argument.
            var welds = new DALTEDOR.Model.WeldFinder.SolidWeldFinder(tools.Model, settings).Find(settings.Selection, null);

            // There are two seams, one along each side of the web, on nodes 16 to 18 and 19 to 21,
            // and each touches four solid elements.
            Assert.Equal(new[] { "16,17,18", "19,20,21" }, welds.Select(w => string.Join(",", w.NodeIDs.OrderBy(n => n))));
            Assert.All(welds, w => Assert.Equal(WeldTopologyType.Solid, w.WeldTopologyType));
            Assert.Equal(new[] { "1,2,7,8", "5,6,7,8" }, welds.Select(w => string.Join(",", w.ElementsIds.OrderBy(e => e))));
            Assert.All(welds.SelectMany(w => w.WeldParts), p => Assert.Equal(200f, p.Length));
            // Hot spots lie 0.5t and 1.5t from the toe (y = -5, z = 20): up the 10 mm web, into the 20 mm slab.
            var hotSpots = welds[0].WeldParts.Select(p => { p.HotSpotParameters = new DALTEDOR.Model.WeldFinder.HotSpotParameters(); return p.GetHotSpotReferencePoints(tools.Model); }).ToList();
            // Going up the 10 mm web from the toe at z = 20, 0.5t and 1.5t give 20 + 5 = 25 and 20
            // + 15 = 35.
            Assert.Equal(new[] { 25.0, 35.0 }, new[] { hotSpots[0].Locations1, hotSpots[0].Locations2 }.Select(ls => ls.Select(l => l.Xyz[2]).Distinct().Single()));
            // Going into the 20 mm slab from the toe at y = -5, 0.5t and 1.5t give -5 - 10 = -15
            // and -5 - 30 = -35.
            Assert.Equal(new[] { -15.0, -35.0 }, new[] { hotSpots[1].Locations1, hotSpots[1].Locations2 }.Select(ls => ls.Select(l => l.Xyz[1]).Distinct().Single()));
        }
    }
}
