/*
 * Classifies element topology; First and Last alias Line and Other to mark the ends of the range,
 * and None sits below it at -1.
 */
namespace ModelInterface
{
	public enum DaltedorElementTopology
	{
		None = -1,
		First = 0,
		Line = 0,
		Plane = 1,
		Volume = 2,
		Other = 3,
		Last = 3
	}
}
