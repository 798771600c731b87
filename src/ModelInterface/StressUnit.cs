/*
 * Numbers stress units from Pascal at 0, with None at -1.
 */
namespace ModelInterface
{
	public enum StressUnit
	{
		None=-1,
		Pascal=0,
		Mpa=1,
		Psi=2,
		Psf=3
	}
}
