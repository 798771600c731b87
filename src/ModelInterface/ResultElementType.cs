/*
 * Numbers result element kinds 0 to 4, from Beam through RodTube.
 */
namespace ModelInterface
{
	public enum ResultElementType
	{
		Beam = 0,
		Plate = 1,
		Solid = 2,
		Bar = 3,
		RodTube = 4
	}
}
