/*
 * Numbers joint kinds from None at 0 through Free at 6.
 */
namespace ModelInterface
{
	public enum JointType
	{
		None=0,
		Joint1D=1,
		Joint2D=2,
		Joint3D=3,
		PlateJoint=4,
		UserDefined=5,
		Free=6
	}
}
