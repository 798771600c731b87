/*
 * Numbers stiffening kinds 1 to 3, with None at -1 and no member at 0.
 */
namespace ModelInterface
{
	public enum SectionStiffenedType
	{
    None=-1,
		Stiffened = 1,
		Unstiffened=2,
		Combined=3
	}
}
