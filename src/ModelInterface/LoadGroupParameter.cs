/*
 * Picks a load group value from Min at 0 to Delta at 3; None at -1 has no Description.
 */
using System.ComponentModel;

namespace ModelInterface
{
	public enum LoadGroupParameter
	{
		None=-1,
		[Description("Minimum")]
		Min = 0,
		[Description("Maximum")]
		Max = 1,
		[Description("Absolute")]
		Abs = 2,
		[Description("Max Delta")]
		Delta = 3
	}
}
