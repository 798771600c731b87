/*
 * Offers only Second at 0, besides None at -1.
 */
namespace ModelInterface
{
	public enum TimeUnit
	{
		None=-1,
		Second=0
	}
}
