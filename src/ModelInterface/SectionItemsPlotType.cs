/*
 * Numbers section item plot kinds 0 to 4, from Panels through Welds.
 */
namespace ModelInterface
{
	public enum SectionItemsPlotType
	{
		Panels=0,
		Plates=1,
		Girders=2,
		Stiffeners=3,
		Welds=4
	}
}
