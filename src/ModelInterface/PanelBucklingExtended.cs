/*
 * Describes a panel list for display: a resource text for null, the single panel's IdTitle for one
 * item, otherwise a count, so an empty list gives 0.
 */
using System.Collections.Generic;
using SharedResources.Properties;

namespace ModelInterface
{
    public static class PanelBucklingExtended
    {
        public static string GetDescription(this List<IPanelBuckling> list)
        {
            if (list == null) return Resources.Empty;
            if (list.Count == 1)
            {
                return list[0].IdTitle;
            }
            return $"{list.Count} {Resources.Report_Panels}";
        }
    }
}
