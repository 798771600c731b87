/*
 * Numbers eight screen positions: top row 0 to 2, middle sides 3 and 4, bottom row 5 to 7.
 */
namespace ModelInterface
{
	public enum ScreenLocation
	{
		TopLeft = 0,
		TopCenter = 1,
		TopRight = 2,
		CenterLeft = 3,
		CenterRight = 4,
		BottomLeft = 5,
		BottomCenter = 6,
		BottomRight = 7
	}
}
