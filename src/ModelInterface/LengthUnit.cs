/*
 * Numbers length units from Meter at 0, with None at -1.
 */
namespace ModelInterface
{
	public enum LengthUnit
	{
		None=-1,
		Meter=0,
		Millimeter=1,
		Inch=2,
		Feet=3
	}
}
