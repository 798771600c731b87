/*
 * Names the panel finder method, flat sections at 0 or curved sections at 1.
 */
namespace ModelInterface
{
	public enum PanelFinderMethodType
	{
		FlatSections,
		CurvedSections
	}
}
