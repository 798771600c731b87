using System.ComponentModel;

namespace ModelInterface
{
	/// <summary>
	/// Values are not one-to-one: Y and Z are both 3 and Xy and Yz are both 4, so they compare
	/// equal and ToString returns only one of each pair. Numbers also differ from StressDirection
	/// by one.
	/// </summary>
	public enum StressDirectionForFiltering
	{		
		[Description("None")]
		None =0,
		[Description("All")]
		All=1,
		[Description("X")]
		X=2,
		[Description("Y")]
		Y=3,
		[Description("Z")]
		Z=3,
		[Description("XY")]
		Xy=4,
		[Description("YZ")]
		Yz=4,
		[Description("ZX")]
		Zx=5,
		[Description("Equivalent")]
		Equivalent=6,
		[Description("Overall")]
		EquivalentWeld=7
	}
}
