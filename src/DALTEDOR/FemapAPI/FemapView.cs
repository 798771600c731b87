/*
 * Holds a saved Femap view as plain data: title, screenshot, camera, per-option arrays, and
 * contour and legend settings. New views start with every option array filled with -1. The copy
 * constructor clones every array, so a copy can be edited without touching its source, though the
 * Screenshot bitmap is shared rather than copied. ReadOptions and GetAdditionalOptions hand the
 * stored settings to FemapViewManager when it applies the view.
 */
using System.Drawing;
using System.Linq;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface;
using ModelInterface.View;

namespace DALTEDOR.FemapAPI
{
    /// <summary>
    /// A Femap view kept by the program: camera, the per option draw, color, color mode and label
    /// arrays (one entry per Femap view option, -1 meaning "leave the option as it is") and the
    /// contour display settings applied by FemapViewManager.Apply.
    /// </summary>
    public class FemapView : EntityIdTitle, IFemapView
    {
        /// <summary>
        /// The length of each option array. Entry i stands for the Femap view option whose value is
        /// i.
        /// </summary>
        public const int OptionsCount = 125;

        public FemapView(int id) : base(id)
        {
            Draw = Unset();
            Colors = Unset();
            ColorModes = Unset();
            Labels = Unset();
        }

        public FemapView(FemapView view, int id) : this(id)
        {
            // A null source leaves a view with only the id and all options unset.
            if (view == null)
                return;
            Title = view.Title;
            Description = view.Description;
            Screenshot = view.Screenshot;
            Draw = (int[])view.Draw.Clone();
            Colors = (int[])view.Colors.Clone();
            ColorModes = (int[])view.ColorModes.Clone();
            Labels = (int[])view.Labels.Clone();
            // The null-conditional clone keeps a null palette null, so the copy also leaves
            // Femap's palette alone.
            ContourColors = (int[])view.ContourColors?.Clone();
            Center = (double[])view.Center.Clone();
            Rotation = (double[])view.Rotation.Clone();
            Magnification = view.Magnification;
            AutoScaleToSelection = view.AutoScaleToSelection;
            FitToSelection = view.FitToSelection;
            ShowDeformation = view.ShowDeformation;
            FilledEdges = view.FilledEdges;
            ShowThickness = view.ShowThickness;
            ElementColor = view.ElementColor;
            GlobalLocalType = view.GlobalLocalType;
            LocalNumberOfLevels = view.LocalNumberOfLevels;
            LocalLegendMode = view.LocalLegendMode;
            LocalMinimum = view.LocalMinimum;
            LocalMaximum = view.LocalMaximum;
            Plotstyle = view.Plotstyle;
        }

        public Bitmap Screenshot { get; set; }
        public bool ShowDeformation { get; set; }
        public bool AutoScaleToSelection { get; set; }
        public bool FitToSelection { get; set; }
        public double Magnification { get; set; } = 1;
        public double[] Center { get; set; } = new double[3];
        public double[] Rotation { get; set; } = new double[3];

        /// <summary>
        /// These write straight into the Center array, so they act on whichever array Center holds
        /// at the time.
        /// </summary>
        public double CenterX { get => Center[0]; set => Center[0] = value; }
        public double CenterY { get => Center[1]; set => Center[1] = value; }
        public double CenterZ { get => Center[2]; set => Center[2] = value; }

        public int[] Draw { get; set; }
        public int[] Colors { get; set; }
        public int[] ColorModes { get; set; }
        public int[] Labels { get; set; }
        /// <summary>
        /// Contour palette; null keeps the palette of the Femap view.
        /// </summary>
        public int[] ContourColors { get; set; }

        public bool FilledEdges { get; set; }
        public bool ShowThickness { get; set; }
        public ElementColorMode ElementColor { get; set; }
        public ViewSettingsType GlobalLocalType { get; set; } = ViewSettingsType.Global;
        public int LocalNumberOfLevels { get; set; }
        public LegendModeNew LocalLegendMode { get; set; }
        public double LocalMinimum { get; set; }
        public double LocalMaximum { get; set; }
        public PlotCriteriaStyle Plotstyle { get; set; }

        public void ReadOptions(ResultGroup resultGroup, out int[] draw, out int[] color, out int[] colorMode, out int[] label, out int[] contourColor)
        {
            // Copies are returned, so changes made by the caller do not alter the stored arrays.
            draw = (int[])Draw.Clone();
            color = (int[])Colors.Clone();
            colorMode = (int[])ColorModes.Clone();
            label = (int[])Labels.Clone();
            contourColor = (int[])ContourColors?.Clone();
        }

        /// <summary>
        /// Local settings give the legend levels, mode and limits; global ones leave them to Femap
        /// (zero levels).
        /// </summary>
        public AdditionalViewOptions GetAdditionalOptions(ResultGroup resultGroup)
        {
            var options = new AdditionalViewOptions { LegendModeId = (int)LocalLegendMode };
            // For example, local settings with 10 levels from 0 to 100 give NumberOfLevels 10 and
            // limits {0, 100}; global settings set only the legend mode.
            if (GlobalLocalType != ViewSettingsType.Local)
                return options;

            options.NumberOfLevels = LocalNumberOfLevels;
            options.MinMaxLevelValues = new[] { LocalMinimum, LocalMaximum };
            return options;
        }

        /// <summary>
        /// 125 entries of -1, so no option is changed when the view is applied.
        /// </summary>
        private static int[] Unset() => Enumerable.Repeat(-1, OptionsCount).ToArray();
    }
}
