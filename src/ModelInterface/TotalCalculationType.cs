/*
 * Lists total calculations: None at -1, then Min through AbsMaxMidPlane implicitly numbered 0 to
 * 5, each with a Description.
 */
using System.ComponentModel;

namespace ModelInterface
{
	public enum TotalCalculationType
	{
		[Description("None")]
		None=-1,
		[Description("Min")]
		Min,
		[Description("Max")]
		Max,
		[Description("AbsMax")]
		AbsMax,
		[Description("Average")]
		Average,
		[Description("Minimum MidPlane")]
		MinimumMidPlane,
		[Description("AbsMax MidPlane")]
		AbsMaxMidPlane
	}
}
