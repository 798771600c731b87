/*
 * Numbers beam section directions X, Y, Z and Custom from 1, so no member has the value 0.
 */
using System.ComponentModel;

namespace ModelInterface.BeamSectionsFinder
{
	public enum BeamSectionType
	{
		[Description("X")]
		X=1,
		[Description("Y")]
		Y=2,
		[Description("Z")]
		Z=3,
		[Description("Custom")]
		Custom=4
	}
}
