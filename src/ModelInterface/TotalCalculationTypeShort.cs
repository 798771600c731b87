/*
 * Has the same members and values as TotalCalculationType, None at -1 to Average at 3, without the
 * midplane members.
 */
using System.ComponentModel;

namespace ModelInterface
{
	public enum TotalCalculationTypeShort
	{
		[Description("None")]
		None = -1,
		[Description("Min")]
		Min,
		[Description("Max")]
		Max,
		[Description("AbsMax")]
		AbsMax,
		[Description("Average")]
		Average
	}
}
