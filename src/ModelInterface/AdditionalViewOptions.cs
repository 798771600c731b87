/*
 * Holds the display settings for a result view, with no behaviour of its own. These cover level
 * ranges and count, load-vector length and direction, legend format and digits, deformation scale
 * and format, shading, background values and how elements without results are shown.
 */
using Common;
using CommonInterfaces;
using ModelInterface.View;

namespace ModelInterface
{
    public class AdditionalViewOptions
    {
        public double[] MinMaxLevelValues { get; set; }
        public int[] MinMaxLevels { get; set; }
        public double LoadLen { get; set; }
        public double MinScale { get; set; }
        public bool ReverseLoadVectors { get; set; }
        public int NumberOfLevels { get; set; }
        public int LegendNumberFormat { get; set; }
        public EDeformedFormat DeformedFormat { get; set; }
        public int LegendDigits { get; set; }
        public double ActualDeformation { get; set; }
        public double DeformationPercent { get; set; }
        public bool ColoredNumbers { get; set; }
        public int LegendModeId { get; set; }
        public ModelStyleType Mode { get; set; }
        public EWindowShadeBackOpt ShadeBackOpt { get; set; }
        public int ShadeHorizontal { get; set; }
        public bool ShadeBack { get; set; }
        public bool ShowLoadValue { get; set; }
        /// <summary>
        /// The three background values start at 124, 80 and 124. Every other property keeps its
        /// type's default until set: null for the arrays, zero, false, or the zero-valued enum
        /// member.
        /// </summary>
        public int Background1 { get; set; } = 124;
        public int Background2 { get; set; } = 80;
        public int Background3 { get; set; } = 124;
        public ElementsWithNoResultsMode ElementsWithNoResultsMode { get; set; }
    }
}
