/*
 * Describes a section list for display: a resource text for null, the single section's IdTitle for
 * one item, otherwise a count, so an empty list gives 0.
 */
using System.Collections.Generic;
using SharedResources.Properties;

namespace ModelInterface
{
    public static class PanelFinderSectionExtended
    {
        public static string GetDescription(this List<IPanelFinderSection> list)
        {
            if (list == null) return Resources.Empty;
            if (list.Count == 1)
            {
                return list[0].IdTitle;
            }
            return $"{list.Count} {Resources.Report_Sections}";
        }
    }
}
