/*
 * Frame, Longitudinal and Deck carry the Descriptions X, Y and Z; each value is one below the
 * BeamSectionType member with the same Description.
 */
using System.ComponentModel;

namespace ModelInterface
{
	public enum SectionType
	{
    [Description("None")]
    None = -1,
    [Description("X")]
		Frame = 0,
		[Description("Y")]
		Longitudinal = 1,
		[Description("Z")]
		Deck = 2,
		[Description("Custom")]
		Custom = 3
	}
}
