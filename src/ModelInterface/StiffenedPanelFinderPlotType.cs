/*
 * Numbers what a stiffened panel finder plot shows, from sections at 0 through stiffeners and
 * girders at 3.
 */
using System.ComponentModel;

namespace ModelInterface
{
  public enum StiffenedPanelFinderPlotType
	{
		[Description("Plot Sections")]
		Sections=0,
		[Description("Plot Panels")]
		Panels=1,
		[Description("Plot Plates")]
		Plates=2,
		[Description("Plot Stiffeners/Girders")]
		StiffenersGirders=3
  }
}
