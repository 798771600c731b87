/*
 * Numbers plot label kinds 0 to 7: None, four entity kinds (members, plates, welds, stiffeners)
 * and three extreme-value choices.
 */
using System.ComponentModel;

namespace ModelInterface
{
	public enum PlotLabelType
	{
		[Description("None")]
		None = 0,
		[Description("Members")]
		Members = 1,
		[Description("Plates")]
		Plates = 2,
		[Description("Welds")]
		Welds = 3,
		[Description("Min/Max")]
		MinMax = 4,
		[Description("Min")]
		Min = 5,
		[Description("Max")]
		Max = 6,
		[Description("Stiffeners")]
		Stiffeners = 7
	}

}
