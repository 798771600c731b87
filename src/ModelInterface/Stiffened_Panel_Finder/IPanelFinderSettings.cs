/*
 * Holds the options a stiffened panel finder reads: selection rules and whether to use them,
 * angle, percentage and count limits, skip and split switches, a coordinate tolerance and extra
 * border settings. Clone returns another settings object of the same interface.
 */
using ModelInterface.Selection;

namespace ModelInterface.Stiffened_Panel_Finder
{
    public interface IPanelFinderSettings
    {
        bool UseSelection { get; set; }
        bool UsePredefinedGirdersSelection { get; set; }
        bool UsePredefinedStiffenersSelection { get; set; }
        ISelectionRule Selection { get; set; }

        ISelectionRule PredefinedGirders { get; set; }
        ISelectionRule PredefinedStiffeners { get; set; }

        /// <summary>
        /// The angle limits are int, so only whole-number angles can be set.
        /// </summary>
        int MaximumPlateEdgeCurvationAngle { get; set; }

        int MaximumAngleBetweenInclinedSections { get; set; }


        int MaximumAngleBetweenFlatSections { get; set; }

        bool SkipNotFourCornered { get; set; }

        bool IsIdVisible { get; set; }

        bool SkipTriangles { get; set; }
        bool SkipCurvedStiffeners { get; set; }

        /// <summary>
        /// CoordinateTolerance is the only double setting; every other limit here is an int.
        /// </summary>
        double CoordinateTolerance { get; set; }

        bool SplitPlateIfDifferentThickness { get; set; }
        bool SplitPlateIfDifferentPropertyIds { get; set; }

        int MinimumSectionElementsCount { get; set; }

        /// <summary>
        /// The percentage limits are int as well, so a value such as 12.5 cannot be held.
        /// </summary>
        int MaximumPanelLengthPercentageForDummyStiffener { get; set; }
        int MaximumStiffenerStraightnessAngle { get; set; }

        int MaximumPanelLengthPercentageForDummyPanel { get; set; }
        bool UsePanelDummyRecognition { get; set; }

        bool IsCrshMethod { get; set; }

        /// <summary>
        /// Settings for extending panel borders by added stiffeners or girders
        /// </summary>
        PanelFinderExtraBorders ExtraBorders { get; set; }

        IPanelFinderSettings Clone();
    }
}
