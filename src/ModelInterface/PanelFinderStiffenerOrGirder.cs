/*
 * Separates a girder (0) from a stiffener (1), each with a Description.
 */
using System.ComponentModel;

namespace ModelInterface
{
  public enum PanelFinderStiffenerOrGirder
	{
		[Description("Girder")]
		Girder=0,
		[Description("Stiffener")]
		Stiffener=1
  }
}
