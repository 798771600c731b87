/*
 * Numbers force units from Newton at 0 to Custom at 4, with None at -1.
 */
namespace ModelInterface
{
	public enum UnitForceType
	{
    None =-1,
		Newton=0,
		Kilonewton = 1,
		Millinewton = 2,
		Lbf=3,
		Custom=4
	}
}
