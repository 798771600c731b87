using System.ComponentModel;

namespace ModelInterface
{
	/// <summary>
	/// None is -1, and the described members count from 0 (General) to Deflection (18), so Last =
	/// 18 aliases Deflection. Adding a member means updating Last.
	/// </summary>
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
		Last = 18
	}
}
