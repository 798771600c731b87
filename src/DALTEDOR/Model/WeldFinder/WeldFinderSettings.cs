/*
 * Holds the options that control weld finding, plus a small value type that pairs an element id
 * with a point of interest. Settings start with fixed defaults. Construction and Clone copy the
 * selection rule and the list of property pairs, so two settings objects never share them.
 */
using System.Collections.Generic;
using ModelInterface;
using ModelInterface.Weld_Finder;
using SharedResources.Properties;

namespace DALTEDOR.Model.WeldFinder
{
    #region STRUCT HotSpotElementPointData

    /// <summary>
    /// As a struct it is copied on every assignment, so changing a copy's fields leaves the stored
    /// value untouched.
    /// </summary>
    public struct HotSpotElementPointData
    {
        public int ElementId { get; set; }
        public int PointOfInterest { get; set; }

        public HotSpotElementPointData(int elementId, int pointOfInterest)
        {
            this.ElementId = elementId;
            this.PointOfInterest = pointOfInterest;
        }
    }

    #endregion

    #region CLASS WeldFinderSettings

    public class WeldFinderSettings : IWeldFinderSettings
    {
        #region IWeldFinderSettings Members
        public ISelectionRule Selection { get; set; }

        public string WeldDefaultTitle { get; set; } = Resources.Weld;
        public float AngleBetweenElementsInOneWeld { get; set; } = 20;
        public bool WeldIfDifferentProperties { get; set; } = true;
        public bool SetAllPartsWeldedIfDifferentPropertyIds { get; set; } = true;
        public int AngleBetweenElementsOfOnePropertyAsWeld { get; set; } = 45;
        public List<KeyValuePair<int, int>> NotWeldedPropertyPairs { get; set; } = new List<KeyValuePair<int, int>>();

        #endregion

        #region CONSTRUCTOR

        public WeldFinderSettings(ISelectionRule selection)
        {
            // The rule is cloned so that later changes to the caller's rule do not reach these
            // settings. A null rule stays null.
            this.Selection = selection != null ? selection.Clone() : null;
        }

        #endregion

        #region Public methods

        public IWeldFinderSettings Clone()
        {
            // Selection goes through the constructor, which clones it again, so it is left out of
            // the initializer list.
            WeldFinderSettings clone = new WeldFinderSettings(Selection) {AngleBetweenElementsInOneWeld = this.AngleBetweenElementsInOneWeld, SetAllPartsWeldedIfDifferentPropertyIds = this.SetAllPartsWeldedIfDifferentPropertyIds, AngleBetweenElementsOfOnePropertyAsWeld = this.AngleBetweenElementsOfOnePropertyAsWeld, WeldDefaultTitle = this.WeldDefaultTitle, WeldIfDifferentProperties = this.WeldIfDifferentProperties,};

            // The pairs are added to the clone's own new list, so adding or removing pairs on
            // either object does not affect the other.
            foreach (var pair in this.NotWeldedPropertyPairs)
            {
                clone.NotWeldedPropertyPairs.Add(new KeyValuePair<int, int>(pair.Key, pair.Value));
            }

            return clone;
        }

        #endregion
    }

    #endregion
}
