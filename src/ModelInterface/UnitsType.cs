/*
 * Numbers unit kinds with explicit values 0 to 24. No member has the value 16, so Frequency at 15
 * is followed by Acceleration at 17, and casting 16 yields an unnamed value.
 */
namespace ModelInterface
{
	public enum UnitsType
	{
		Dimensionless=0,
		Mass=1,
		Time=2,
		Temperature=3,
		Length=4,
		Length2=5,
		Length3=6,
		Length4=7,
		Length5=8,
		Length6=9,
		Force=10,
		Stress=11,
		Pressure=12,
		Energy=13,
		Work=14,
		Frequency=15,
		Acceleration=17,
		Density=18,
		MomentOfInertia=19,
		MomentOfInertiaMass=20,
		Velocity=21,
		NonstructuralMassArea=22,
		NonstructuralMassLength=23,
		Moment=24
	}
}
