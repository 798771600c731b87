/*
 * Holds the options for one panel-finder run: selection rules, skip and split switches, angle and
 * percentage limits, a coordinate tolerance and extra borders. The constructor copies the given
 * selection and creates empty predefined girder and stiffener rules on the same model. Clone gives
 * a separate copy that can be changed without affecting the original.
 */
using ModelInterface;
using ModelInterface.Stiffened_Panel_Finder;
using DALTEDOR.Model.Selection;

namespace DALTEDOR.Model.PanelFindersNew
{
    public class PanelFinderSettings : IPanelFinderSettings
    {
        public bool UseSelection { get; set; }

        public bool UsePredefinedGirdersSelection { get; set; }

        public bool UsePredefinedStiffenersSelection { get; set; }

        public ISelectionRule Selection { get; set; }

        public ISelectionRule PredefinedGirders { get; set; }

        public ISelectionRule PredefinedStiffeners { get; set; }

        public bool SkipNotFourCornered { get; set; }

        public bool SkipTriangles { get; set; }

        public bool IsCrshMethod { get; set; }

        /// <summary>
        /// Several numeric limits have non-zero defaults, so a new instance is usable without
        /// setting every value.
        /// </summary>
        public int MaximumPlateEdgeCurvationAngle { get; set; } = 3;

        public int MaximumAngleBetweenInclinedSections { get; set; } = 15;

        public int MaximumAngleBetweenFlatSections { get; set; } = 1;

        public bool IsIdVisible { get; set; } = true;

        public bool SkipCurvedStiffeners { get; set; } = true;

        public double CoordinateTolerance { get; set; } = 0.01;

        public bool SplitPlateIfDifferentThickness { get; set; }

        public bool SplitPlateIfDifferentPropertyIds { get; set; }

        public int MinimumSectionElementsCount { get; set; } = 10;

        public int MaximumPanelLengthPercentageForDummyStiffener { get; set; } = 80;

        public int MaximumStiffenerStraightnessAngle { get; set; } = 3;

        public int MaximumPanelLengthPercentageForDummyPanel { get; set; } = 80;

        public bool UsePanelDummyRecognition { get; set; } = true;

        public PanelFinderExtraBorders ExtraBorders { get; set; } = new PanelFinderExtraBorders();

        public PanelFinderSettings(ISelectionRule selection)
        {
            // A clone is stored, so later changes to the caller's rule do not reach these
            // settings.
            Selection = selection.Clone();
            // Both predefined rules start empty on the same model and recognition tools as
            // Selection and work on elements.
            PredefinedGirders = new SelectionRule(Selection.Model, Selection.RecognitionTools, MeshType.Element);
            PredefinedStiffeners = new SelectionRule(Selection.Model, Selection.RecognitionTools, MeshType.Element);
        }

        public IPanelFinderSettings Clone()
        {
            // The constructor already clones Selection and creates new predefined rules. The
            // initializer then replaces those new rules with clones of this instance's rules, so
            // the copy owns none of the source's rule objects.
            var output = new PanelFinderSettings(Selection)
            {
                PredefinedGirders = PredefinedGirders.Clone(),
                PredefinedStiffeners = PredefinedStiffeners.Clone(),
                MaximumPlateEdgeCurvationAngle = MaximumPlateEdgeCurvationAngle,
                SkipNotFourCornered = SkipNotFourCornered,
                IsIdVisible = IsIdVisible,
                SkipTriangles = SkipTriangles,
                SkipCurvedStiffeners = SkipCurvedStiffeners,
                CoordinateTolerance = CoordinateTolerance,
                UseSelection = UseSelection,
                UsePredefinedGirdersSelection = UsePredefinedGirdersSelection,
                UsePredefinedStiffenersSelection = UsePredefinedStiffenersSelection,
                ExtraBorders = ExtraBorders.Clone(),
                MinimumSectionElementsCount = MinimumSectionElementsCount,
                MaximumPanelLengthPercentageForDummyStiffener = MaximumPanelLengthPercentageForDummyStiffener,
                MaximumAngleBetweenInclinedSections = MaximumAngleBetweenInclinedSections,
                IsCrshMethod = IsCrshMethod,
                MaximumAngleBetweenFlatSections = MaximumAngleBetweenFlatSections,
                SplitPlateIfDifferentPropertyIds = SplitPlateIfDifferentPropertyIds,
                MaximumStiffenerStraightnessAngle = MaximumStiffenerStraightnessAngle,
                SplitPlateIfDifferentThickness = SplitPlateIfDifferentThickness,
                MaximumPanelLengthPercentageForDummyPanel = MaximumPanelLengthPercentageForDummyPanel,
                UsePanelDummyRecognition = UsePanelDummyRecognition,
            };

            return output;
        }
    }
}
