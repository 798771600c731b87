/*
 * Groups weld finder options: a default title, two angle settings, two property-related flags, a
 * selection rule and a list of NotWeldedPropertyPairs as int key and value pairs. Clone returns a
 * copy typed as IWeldFinderSettings.
 */
using System.Collections.Generic;

namespace ModelInterface.Weld_Finder
{
    public interface IWeldFinderSettings
    {
        string WeldDefaultTitle { get; set; }
        /// <summary>
        /// AngleBetweenElementsInOneWeld is a float, while AngleBetweenElementsOfOnePropertyAsWeld
        /// is an int.
        /// </summary>
        float AngleBetweenElementsInOneWeld { get; set; }
        bool WeldIfDifferentProperties { get; set; }
        int AngleBetweenElementsOfOnePropertyAsWeld { get; set; }
        bool SetAllPartsWeldedIfDifferentPropertyIds { get; set; }
        ISelectionRule Selection { get; set; }
        List<KeyValuePair<int, int>> NotWeldedPropertyPairs { get; set; }

        IWeldFinderSettings Clone();
    }
}
