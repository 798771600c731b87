/*
 * Numbers time units, Second at 0 and Millisecond at 1.
 */
namespace ModelInterface
{
	public enum UnitTimeType
	{
		Second=0,
		Millisecond=1
	}
}
