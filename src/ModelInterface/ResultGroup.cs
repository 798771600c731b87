/*
 * Numbers result groups; every member except None and Last has a Description. None is -1 and the
 * members after it count up implicitly, so General is 0 and each later member is one above the
 * previous one. Last is set explicitly to 18, the value Deflection already has. The members after
 * Last continue from there, Coordinate at 19 through StressWelds at 42.
 */
using System.ComponentModel;

namespace ModelInterface
{
	public enum ResultGroup
	{
		None=-1,
		[Description("General")] General,
		[Description("Forces")] Forces,
		[Description("Displacements")] Displacements,
		[Description("Stress")] Stress,
		[Description("Strain")] Strain,
		[Description("Utilization Factor")] UtilizationFactor,
		[Description("Buckling Factor")] BucklingFactor,
		[Description("Coefficient")] Coefficient,
    [Description("Dimensions")] Dimensions,
    [Description("Scientific")] Scientific,
    [Description("Length")] Length,    
    [Description("Mass")] Mass,    
    [Description("Area")] Area,    
    [Description("Moment of Inertia")] MomentOfInertia,    
    [Description("Dimensions 3")] Dimensions3,    
    [Description("Dimensions 6")] Dimensions6,    
    [Description("Number")] Number,
    [Description("Moments")] Moments,
    [Description("Deflection")] Deflection,
		/// <summary>
		/// If a member were added above Deflection, Deflection would move to 19 and share that
		/// value with Coordinate, and Last would then name a different member. Adding a member
		/// among the members after Last shifts only those that follow it.
		/// </summary>
		Last = 18,
		// Groups of the other hosts' results, after Last.
		[Description("Coordinate")] Coordinate,
		[Description("Position")] Position,
		[Description("Bar Torsion Thickness")] BarTorsionThickness,
		[Description("Plane Membrane Bending")] PlaneMembranBending,
		[Description("Plane Membrane Coupling")] PlaneMembranCoupling,
		[Description("Plane Shear")] PlaneShear,
		[Description("Plane Mass")] PlaneMass,
		[Description("Unknown")] Unknown,
		[Description("Linearized Stress")] StressLinearized,
		[Description("Failure Criteria")] FailureCriteria,
		[Description("Linearized Bending Stress")] StressLinBending,
		[Description("Linearized Membrane Stress")] StressLinMembrane,
		[Description("Linearized Membrane and Bending Stress")] StressLinMemAndBen,
		[Description("Membrane Stress")] StressMembrane,
		[Description("Bending Stress")] StressBending,
		[Description("Peak Stress +")] StressPeakPlus,
		[Description("Peak Stress -")] StressPeakMinus,
		[Description("Peak Stress +/-")] StressPeakPlusMinus,
		[Description("Radial In Transverse Shear Linear Stress")] StressRadialInTransShLin,
		[Description("Radial In Transverse Shear Nonlinear Stress")] StressRadialInTransShNL,
		[Description("Radial Out Transverse Shear Linear Stress")] StressRadialOutTransShLin,
		[Description("Radial Out Transverse Shear Nonlinear Stress")] StressRadialOutTransShNL,
		[Description("User Defined Stress")] StressUserDefined,
		[Description("Weld Stress")] StressWelds
	}
}
