/*
 * Names the recognition tools, implicitly numbered 0 to 5 in declaration order.
 */
namespace ModelInterface
{
	public enum RecognitionToolType
	{
		JointFinder,
		BeamMemberFinder,
		WeldFinder,
		PanelFinder,
		BeamSectionsFinder,
		ConnectionFinder,
	}
}
