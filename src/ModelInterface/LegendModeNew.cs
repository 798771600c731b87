/*
 * Lists legend modes, each with a Description. Their values are implicit, 0 to 6 in declaration
 * order, so reordering the members changes their numbers.
 */
using System.ComponentModel;

namespace ModelInterface
{
	public enum LegendModeNew
	{
		[Description("Automatic")]
		Automatic,
		[Description("Min Max")]
		MinMax,
		[Description("User Defined")]
		UserDefined,
		[Description("Max Threshold")]
		MaxThreshold,
		[Description("Max/Min Threshold")]
		MaxMinThreshold,
		[Description("Min Threshold")]
		MinThreshold,
		[Description("Visible Min/Max")]
		VisibleMinMax
	}
}
