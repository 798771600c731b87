/*
 * Numbers plot limit modes 0 to 4: none, above the maximum, below the minimum, between, or
 * outside.
 */
using System.ComponentModel;

namespace ModelInterface
{
	public enum PlotLimit
	{
		[Description("None")]
		None = 0,
		[Description("Above Maximum")]
		AboveMax = 1,
		[Description("Below Minimum")]
		BelowMin = 2,
		[Description("Between")]
		Between = 3,
		[Description("Outside")]
		Outside = 4
	}
}
