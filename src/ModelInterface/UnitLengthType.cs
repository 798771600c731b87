/*
 * Numbers length units from Meter at 0 to Micrometer at 6, with None at -1.
 */
namespace ModelInterface
{
	public enum UnitLengthType
	{
    None =-1,
		Meter=0,
		Decimeter=1,
		Centimeter=2,
		Millimeter=3,
		Inch=4,
		Feet=5,
		Micrometer=6
	}
}
