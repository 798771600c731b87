/*
 * Numbers stiffener and girder plot modes 0 to 9. They cover colors only, colors with id, length
 * or width labels, length and width values without labels, and Lg and Lt values. The last two
 * color by sniped or continuous and by stiffener or girder.
 */
using System.ComponentModel;

namespace ModelInterface
{
	public enum StiffenerGirderPlotType
	{
		[Description("Colors only")]
		Colors = 0,
		[Description("Colors + Labels of Ids")]
		ColorsAndIds = 1,
		[Description("Colors + Labels of Lengths")]
		ColorsAndLength = 2,
		[Description("Colors + Labels of Widths")]
		ColorsAndWidth = 3,
		[Description("Length Values (no Labels)")]
		LengthValues = 4,
		[Description("Width Values (no Labels)")]
		WidthValues = 5,
		[Description("Max Girder Length (Lg)")]
		LgValues = 6,
		[Description("Torsional Length (Lt)")]
		LtValues = 7,
		[Description("Snipped or Continuous")]
		SnipedOrContinuous = 8,
    [Description("Stiffener or Girder")]
    StiffenerOrGirder = 9
  }
}
