/*
 * Numbers plate plot modes 0 to 5. The first four color the plates and add at most one kind of
 * label. The last two show length or width values without labels.
 */
using System.ComponentModel;

namespace ModelInterface
{
	public enum PlatePlotType
	{
		[Description("Colors only")]
		Colors = 0,
		[Description("Colors + Labels of ids")]
		ColorsAndIds = 1,
		[Description("Colors + Labels of corners count")]
		ColorsAndCorners = 2,
		[Description("Colors + Labels of dimensions")]
		ColorsAndDimensions = 3,
		[Description("Length values (no labels)")]
		LengthValues = 4,
		[Description("Width values (no labels)")]
		WidthValues = 5
	}
}
