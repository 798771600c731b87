/*
 * Numbers unit systems 0 to 4, with Custom last at 4.
 */
namespace ModelInterface
{
	public enum UnitSystemType
	{
		Mks=0,
		Mmts=1,
		Ips=2,
		Fps=3,
		Custom=4
	}
}
