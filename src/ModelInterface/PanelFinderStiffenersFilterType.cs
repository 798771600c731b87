/*
 * Filters stiffener display: show all (0), stiffeners only (1) or girders only (2).
 */
namespace ModelInterface
{
	public enum PanelFinderStiffenersFilterType
	{
		ShowAll = 0,
		StiffenersOnly = 1,
		GirdersOnly = 2
	}
}
