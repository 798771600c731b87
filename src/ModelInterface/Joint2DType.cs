/*
 * Numbers 2D joint kinds by axis, with None at 0 and Undefined at 3.
 */
namespace ModelInterface
{
	public enum Joint2DType
	{
		None=0,
		Joint2Dy=1,
		Joint2Dz=2,
		Undefined=3
	}
}
