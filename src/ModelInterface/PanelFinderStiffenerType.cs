/*
 * Separates a continuous stiffener (0) from a sniped one (1).
 */
using System.ComponentModel;

namespace ModelInterface
{
	public enum PanelFinderStiffenerType
	{
		[Description("Continuous")]
		Continuous=0,
		[Description("Sniped")]
		Sniped=1
	}
}
