/*
 * Numbers load kinds implicitly from 0; None comes last at 4, and FatigueGroup carries the same
 * Description as LoadGroup.
 */
using System.ComponentModel;

namespace ModelInterface
{
	public enum LoadType
	{
		[Description("Individual Load")] IndividualLoad,
		[Description("Load Set")] LoadSet,
		[Description("Load Group")] LoadGroup,
		[Description("Load Group")] FatigueGroup,
		[Description("None")] None
	}
}
