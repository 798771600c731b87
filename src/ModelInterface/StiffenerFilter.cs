/*
 * Numbers stiffener filters 0 to 11, each with a Description. After None come property checks
 * (undefined dimensions, differing orientation, curved, sniped or continuous only) and measured
 * values (length, width, girder and torsional length, related plate count). The last is a
 * perpendicularity check against the related plates.
 */
using System.ComponentModel;

namespace ModelInterface
{
	public enum StiffenerFilter
	{
		[Description("None")]
		None = 0,
		[Description("Undefined Dimensions")]
		UndefinedDimensions = 1,
		[Description("Different Direction/Orientation")]
		DifferentOrientation = 2,
		[Description("Curved Only")]
		CurvedOnly = 3,
		[Description("Sniped Only")]
		SnipedOnly = 4,
		[Description("Continuous Only")]
		ContinuousOnly = 5,
		[Description("Length")]
		Length = 6,
		[Description("Width")]
		Width = 7,
		[Description("Max Girder Length (Lg)")]
		GirderLength = 8,
		[Description("Torsional Length (Lt)")]
		TorsionalLength = 9,
		[Description("Related Plates Count")]
		RelatedPlatesCount = 10,
		[Description("Not Perpendicular to Related Plates")]
		NotPerpendicularToRelatedPlates = 11
	}
}
