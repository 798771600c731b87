using System.ComponentModel;

namespace ModelInterface
{
	/// <summary>
	/// After None and All, each direction is numbered two above its StressDirection value.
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
		Z=4,
		[Description("XY")]
		Xy=5,
		[Description("YZ")]
		Yz=6,
		[Description("ZX")]
		Zx=7,
		[Description("Equivalent")]
		Equivalent=8,
		[Description("Overall")]
		EquivalentWeld=9
	}
}
