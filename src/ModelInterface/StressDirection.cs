/*
 * Numbers stress components; First shares 0 with X and Last shares 7 with EquivalentWeld to mark
 * the range, so a name lookup on 0 or 7 may return either alias.
 */
using System.ComponentModel;

namespace ModelInterface
{
	public enum StressDirection
	{
		[Description("X")]
		First,
		[Description("X")]
		X=0,
		[Description("Y")]
		Y = 1,
		[Description("Z")]
		Z = 2,
		[Description("XY")]
		Xy = 3,
		[Description("YZ")]
		Yz = 4,
		[Description("ZX")]
		Zx = 5,
		[Description("Eqv")]
		Equivalent = 6,
		[Description("Overall")]
		EquivalentWeld = 7,
		[Description("Overall")]
		Last = 7
	}
}
