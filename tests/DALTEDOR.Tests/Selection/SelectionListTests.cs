/*
 * Checks how selection-list conditions split a model's elements into one rule per material or per
 * property, and that a list of conditions survives a round trip through a base64 string. Each test
 * opens the same model file through CallerModel, builds element selections on it and compares the
 * ids of every resulting rule. The Items helper sorts the ids within each rule, so only the order
 * of the rules themselves counts.
 */
using System.Collections.Generic;
using System.Linq;
using DALTEDOR.Model.SelectionListCondition;
using ModelInterface;
using ModelInterface.Material;
using ModelInterface.SelectionListCondition;
using Xunit;

namespace DALTEDOR.Tests.Selection
{
    public class SelectionListTests
    {
        /// <summary>
        /// Sorts each rule's ids ascending but keeps the rules in the order given, so material 1's
        /// rule must still come before material 2's.
        /// </summary>
        private static int[][] Items(IEnumerable<ISelectionRule> rules) =>
            rules.Select(rule => rule.Items().OrderBy(id => id).ToArray()).ToArray();

        [Fact]
        public void SplitsASelectionIntoOneRulePerMaterialAndProperty()
        {
            var tools = CallerModel.Open("Selection", "deck_wall_tubes.txt");
            var byMaterial = (SelectionListConditionAllMaterials)SelectionListCondition.CreateByType(tools, SelectionListConditionType.AllMaterials);
            // Only what the intersecting selection holds is split; a new condition holds nothing.
            Assert.Empty(byMaterial.GetSelections(MeshType.Element));
            byMaterial.IntersectingSelection.AddAll();
            // After AddAll, the ten elements fall into two rules: 1 to 6 under one material and 7
            // to 10 under the other.
            Assert.Equal(new[] { new[] { 1, 2, 3, 4, 5, 6 }, new[] { 7, 8, 9, 10 } }, Items(byMaterial.GetSelections(MeshType.Element)));

            var deck = tools.Elements();
            deck.AddElements(new[] { 1, 2, 5 });
            // The deck picks only elements 1, 2 and 5, yet each rule holds every element of a
            // property it touches: 1 to 4 for one property and 5 and 6 for the other.
            var byProperty = new SelectionListConditionAllProperties(tools, new List<ModelInterface.Property.IProperty>(), deck);
            Assert.Equal(new[] { new[] { 1, 2, 3, 4 }, new[] { 5, 6 } }, Items(byProperty.GetSelections(MeshType.Element)));
            // Asked for nodes, each property's rule gives the nodes of its elements.
            Assert.Equal(new[] { new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, new[] { 3, 6, 9, 10, 11, 12 } }, Items(byProperty.GetSelections(MeshType.Node)));

            // An excluded material gives no rule of its own.
            var all = tools.Elements();
            all.AddAll();
            // The exclusion list holds material 1, so only material 2's rule, elements 7 to 10, is
            // left.
            var withoutSteel = new SelectionListConditionAllMaterials(tools, new List<IMaterial> { tools.Model.Materials.GetById(1) }, all);
            Assert.Equal(new[] { new[] { 7, 8, 9, 10 } }, Items(withoutSteel.GetSelections(MeshType.Element)));
        }

        [Fact]
        public void SavesAndLoadsTheLists()
        {
            var tools = CallerModel.Open("Selection", "deck_wall_tubes.txt");
            var all = tools.Elements();
            all.AddAll();
            var rule = tools.Elements();
            rule.AddElements(new[] { 5, 6 });
            var lists = new List<ISelectionListCondition>
            {
                new SelectionListConditionAllMaterials(tools, new List<IMaterial> { tools.Model.Materials.GetById(2) }, all),
                new SelectionListConditionSelectionRule(tools, rule),
                SelectionListCondition.CreateByType(tools, SelectionListConditionType.ConnectionsOnSelection)
            };

            // ConvertFromBase64String gets the tools as well as the text, so the loaded conditions
            // belong to the same model.
            var text = SelectionListConditionHelper.ConvertToBase64String(lists);
            var loaded = SelectionListConditionHelper.ConvertFromBase64String(text, tools).ToList();

            Assert.Equal(lists.Select(l => l.Type), loaded.Select(l => l.Type));
            // Only the first two lists are compared by content. The list excluding material 2
            // gives 1 to 6, and the rule list gives its own 5 and 6; the connections list is
            // checked only by its type.
            Assert.Equal(new[] { new[] { 1, 2, 3, 4, 5, 6 }, new[] { 5, 6 } }, Items(loaded.Take(2).GetSelections(MeshType.Element)));
            // Text that is not a saved list loads as no list at all.
            Assert.Empty(SelectionListConditionHelper.ConvertFromBase64String("not a list", tools));
        }
    }
}
