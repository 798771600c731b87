/*
 * Describes a list of selection rules: a null list gives the Empty resource and a single rule
 * gives its short title. Any other count, zero included for an empty list, gives the count
 * followed by the Report_Selections text.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Common;
using ModelInterface.Model;
using ModelInterface.Node;
using SharedResources.Properties;
using Control = System.Windows.Forms.Control;

namespace ModelInterface.Selection
{
    public static class SelectionRuleExtended
    {
        public static string GetDescription(this List<ISelectionRule> list)
        {
            if (list == null)
                return Resources.Empty;
            else if (list.Count == 1)
            {
                return list[0].GetShortTitle;
            }
            else
               return $"{list.Count} {(Resources.Report_Selections)}";
        }
    }
}
