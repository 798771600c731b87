/*
 * Numbers the ways to split section items: plate kinds 0 to 2 and stiffener kinds 3 and 4.
 */
namespace ModelInterface
{
	public enum SectionItemSplitType
	{
		PlateNodesOrdered = 0,
		PlateTwoNodes = 1,
		PlateElements = 2,
		StiffenerNodes = 3,
		StiffenerElements = 4
	}
}
