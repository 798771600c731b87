/*
 * Numbers what a panel finder plot shows, from Panels at 0 to Stiffeners at 3.
 */
namespace ModelInterface
{
	public enum PanelFinderPlotType
	{
		Panels = 0,
		Plates = 1,
		Girders = 2,
		Stiffeners = 3
	}
}
