/*
 * Checks the coincident-element and zone lookups on the zones model, and that both refuse an empty
 * element list with ArgumentException.
 */
using System;
using System.Collections.Generic;
using DALTEDOR.Model.Tools;
using Xunit;

namespace DALTEDOR.Tests.Welds
{
    public class ToolsTests
    {
        [Fact]
        public void CoincidentElementsAndZonesAreFound()
        {
            var tools = CallerModel.Open("Welds", "zones.txt");
            var ids = new List<int> { 1, 2, 3, 11 };

            // Of elements 1, 2, 3 and 11, only 2 and 3 are reported as coincident; the SortedSet
            // makes the check independent of order.
            Assert.Equal(new[] { 2, 3 }, new SortedSet<int>(CoincidentElementTool.GetCoinsidentElements(ids, tools.Model)));
            var zones = ZonesRecognitionTool.GetZones(ids, tools.Model);
            // Elements 1, 2 and 3 form one zone and element 11 forms a zone of its own.
            Assert.Equal(new[] { "1,2,3", "11" }, zones.ConvertAll(z => string.Join(",", new SortedSet<int>(z))));
        }

        [Fact]
        public void AnEmptyElementListIsRefused()
        {
            var tools = CallerModel.Open("Welds", "zones.txt");
            Assert.Throws<ArgumentException>(() => CoincidentElementTool.GetCoinsidentElements(new List<int>(), tools.Model));
            Assert.Throws<ArgumentException>(() => ZonesRecognitionTool.GetZones(new List<int>(), tools.Model));
        }
    }
}
