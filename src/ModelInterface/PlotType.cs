/*
 * Numbers plot kinds with explicit values 0 to 22, so declaration order does not set the numbers
 * and a new member needs a free value of 23 or above. Several checks come in both a criteria form
 * and a contour form, such as fatigue summation at 10 and 11, weld at 14 and 17, and rainflow
 * summation at 21 and 22.
 */
using System.ComponentModel;

namespace ModelInterface
{
	public enum PlotType
	{
		None = 0,
		[Description("Contour Plot")]
		Contour = 1,
		[Description("Criteria Plot")]
		Criteria = 2,
		/// <summary>
		/// Output vector plots also come in both forms, criteria here at 3 and contour at 12.
		/// </summary>
		[Description("Output Vector Criteria Plot")]
		OutputVector = 3,
		[Description("Custom Check Contour Plot")]
		ContourCheck = 4,
		[Description("Custom Check Criteria Plot")]
		CriteriaCheck = 5,
		[Description("Plate Buckling Check Criteria Plot")]
		PlateBucklingCriteria = 6,
		[Description("Histogram Plot")]
		Histogram = 7,
		[Description("Expand Graph")]
		ExpandGraph = 8,
		[Description("Joint Check Criteria Plot")]
		JointCheckCriteria = 9,
		[Description("Fatigue Summation Check Criteria Plot")]
		FatigueCriteria = 10,
		[Description("Fatigue Summation Check Contour Plot")]
		FatigueContour = 11,
		[Description("Output Vector Contour Plot")]
		OutputVectorContour = 12,
		[Description("Stiffener Check Contour Plot")]
		StiffenerCriteria = 13,
		[Description("Weld Check Criteria Plot")]
		WeldCriteria = 14,
		[Description("Deflection Check Criteria Plot")]
		DeflectionCriteria = 15,
		/// <summary>
		/// MemberDeflectionCheck and None are the only members without a Description.
		/// </summary>
		MemberDeflectionCheck = 16,
		[Description("Weld Check Contour Plot")]
		WeldContour = 17,
		[Description("Beam Member Diagram")]
		BeamMemberDiagram = 18,
		[Description("Check Beam Member Diagram")]
		CheckBeamMemberDiagram = 19,
		[Description("Connection Check Criteria Plot")]
		ConnectionCriteria = 20,
		[Description("Rainflow Summation Check Criteria Plot")]
		RainflowSummationCriteria = 21,
		[Description("Rainflow Summation Check Contour Plot")]
		RainflowSummationContour = 22
	}
}
