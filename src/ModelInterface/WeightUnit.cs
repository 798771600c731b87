/*
 * Numbers weight units Kilogram 0, Pound 1 and Ton 2, with None at -1.
 */
namespace ModelInterface
{
	public enum WeightUnit
	{
		None=-1,
		Kilogram=0,
		Pound=1,
		Ton=2
	}
}
