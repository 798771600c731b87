/*
 * Numbers stress units from Pa at 0 to Custom at 8, with None at -1.
 */
namespace ModelInterface
{
	public enum UnitStressType
	{
    None =-1,
		Pa=0,
		KPa=1,
		Mpa=2,
		Gpa=3,
		Psi=4,
		Psf=5,
		Ksi=6,
		Ksf=7,
		Custom=8
	}
}
