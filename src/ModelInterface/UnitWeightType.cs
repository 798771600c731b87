/*
 * Numbers weight units from Kilogram at 0 to Decatonne at 5, with None at -1.
 */
namespace ModelInterface
{
	public enum UnitWeightType
	{
    None =-1,
		Kilogram=0,
		Ton=1,
		Gram=2,
		Slug=3,
		LbfS2In=4,
    Decatonne=5
	}
}
