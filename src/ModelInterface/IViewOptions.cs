/*
 * Declares the contract for view options: drawing flags, color and label arrays, font, legend,
 * deformation and vector settings. Legend values come in two forms. The Local properties hold one
 * set, and the methods that take a ResultGroup return values for that group. Several settings are
 * exposed both as an enum and as an int id. SetOptions and Import each write the raw arrays in a
 * single call.
 */
using DALTEDOR.Collections.Collections.Entity;
using Common.Enums;

namespace ModelInterface
{
	public interface IViewOptions : IEntityIdTitle,ISave,ISaveBase
	{
		bool ShadeBack { get; set; }
		int ShadeHorizontal { get; set; }
		bool EraseBack { get; set; }

		EWindowShadeBackOpt ShadeBackOpt { get; set; }

		ViewSettingsType ViewSettingsType { get; set; }

		// the current view settings

		int[] ContourColors { get; set; }
		bool ReversedLegend { get; set; }

		int[] EntitiesColors { get; set; }

		int[] EntitiesColorModes { get; set; }

		int[] EntitiesLabels { get; set; }

		int[] DrawEntities { get; set; }

		bool ImportedFromFemap { get; set; }
		/// <summary>
		/// Options is a jagged array, so each inner array can have its own length; like the style
		/// arrays below, it has no setter here.
		/// </summary>
		int[][] Options { get; }
		int[] LimitStyle { get; }
		int[] LegendStyle { get; }
		int[] DeformedStyle { get; }

		int[] ViewStyles { get; }
		int[] ViewEntities { get; }

		FontName Font { get; set; }
		FemFontSize FontSize { get; set; }

		bool ShowPoint { get; set; }
		bool ShowCurve { get; set; }
		bool ShowSurface { get; set; }
		bool ShowText { get; set; }

		bool ShowCSys { get; set; }

		bool ShowNode{ get; set; }
		bool ShowElement{ get; set; }
		bool ShowConstraint{ get; set; }
		bool ShowLoad{ get; set; }

		PlotCriteriaStyle Plotstyle { get; set; }

		/// <summary>
		/// DrawLegend has no setter here, unlike the other legend properties.
		/// </summary>
		bool DrawLegend { get; }
		ScreenLocation LegendLocation { get; set; }
		int LocalNumberOfLevels { get; set; }
		LegendModeNew LocalLegendMode { get; set; }
		double LocalMinimum { get; set; }
		double LocalMaximum { get; set; }
		NumberFormatType LocalLegendNumberFormat { get; set; }
		int Digits { get; set; }
		bool UseColoredNumbersInLegend { get; set; }

    bool DrawPostTitle { get; set; }
		ScreenLocation Location { get; set;}


		bool FilledEdges { get; set; }
		bool Shading { get; set;}
		bool ShowThickness { get; set;}
		bool ShrinkElements { get; set;}
		ElementColorMode ElementColor { get; set;}
		int Transparency { get; set;}


		bool ShowDeformation { get; set; }
		bool ShowUndeformedModel { get; set; }
		double DeformationPercent { get; set;}
		double Actual { get; set;}
		bool IsActualDeformation{ get; set; }

		Axis DefaultDirection { get; set;}

		bool ShowOffset { get; set;}
 
		ViewVectorLengthType VectorLength { get; set; }
		double LoadLen { get; set; }
		double MinScale { get; set; }

		double[] MinMaxLevelValues { get; set; }
		int[] MinMaxLevels { get; set; }

		/// <summary>
		/// Each of these methods takes the group whose legend values are wanted, whereas the Local
		/// properties above apply without a group.
		/// </summary>
		int GetNumberOfLevels(ResultGroup group);
		/// <summary>
		/// Returns an int, while LocalLegendNumberFormat is typed as NumberFormatType.
		/// </summary>
		int GetLegendNumberFormat(ResultGroup category);
		int GetLocalLegendModeId();
		void SetLegendMode(LegendModeNew mode);
		int GetLegendModeId(ResultGroup category);
		/// <summary>
		/// Gives the enum form of the value that GetLegendModeId returns as an int.
		/// </summary>
		LegendModeNew LegendMode(ResultGroup category);
		double GetMinimum(ResultGroup group);
		double GetMaximum(ResultGroup group);
		/// <summary>
		/// The names of the four arrays line up with DrawEntities, EntitiesColors,
		/// EntitiesColorModes and EntitiesLabels.
		/// </summary>
		void SetOptions(int[] draw, int[] color, int[] colorMode, int[] label);
		/// <summary>
		/// Takes those four arrays plus transparency, plot type, level data, scale, digits,
		/// deformed format and contour colors, and reports the outcome as a bool.
		/// </summary>
		bool Import(int[] draw, int[] color, int[] colorMode, int[] label, int transparency, PlotType plotType, int[] minmaxLevels, double[] minmaxlevelValues, int deformedRelScale, int digits, EDeformedFormat deformedFormat, int[] contourColor);
		/// <summary>
		/// Returns the minimum, maximum, level count and number format for one group through out
		/// parameters in a single call.
		/// </summary>
		void GetMinMaxAndLegendLevels(ResultGroup resultGroup, out double min, out double max, out int levels, out int legendNumberFormat);
		double[] GetMinMaxLevelValues(ResultGroup group);
		int[] GetMinMaxLevels(ResultGroup group);
		int[] GetContourColors();
	}
}
