/*
 * Chooses the vector length, uniform (0) or scaled by magnitude (1).
 */
namespace ModelInterface
{
	public enum ViewVectorLengthType
	{
		Uniform=0,
		ScaleByMagnitude=1
	}
}
