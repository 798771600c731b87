using Common;

namespace DALTEDOR.FEMInterface.Enums
{
	/// <summary>
	/// Mass summary and centre of gravity, in the shape of the solver listing shown below.
	/// </summary>
	public struct MassCog
    {
		// TOTAL MASS:         3.5689E+02 (0.0% OF MODEL MASS)
		// STRUCTURE MASS:     3.6698E+01 (0.0% OF STRUCT. MASS)
		// NON-STRUCTURE MASS: 3.2019E+02 (0.0% NON-STRUCT. MASS)
		// SPECIAL ELEMENT MASS AREA DENSITY: 290.00000
		// COG:
		//     (* 3.5689E+01,  1.7683E+03,  7.3333E+00 *)

		public double TotalMass { get; private set; }
		/// <summary>
		/// Every setter is private, so the values are fixed once the struct is constructed.
		/// default(MassCog) leaves every mass at zero and Cog at its default.
		/// </summary>
		public double StructMass { get; private set; }
		public double NonstructMass { get; private set; }
		public double Area { get; private set; }
		public Vector Cog { get; private set; }

		public MassCog(double totalMass, double structMass, double nonstructMass, double area, Vector cog)
		{
			TotalMass = totalMass;
			StructMass = structMass;
			NonstructMass = nonstructMass;
			Area = area;

			Cog = cog;
		}
		/// <summary>
		/// Wraps the array in a Vector with the flag set to false, then calls the main constructor.
		/// </summary>
		public MassCog(double totalMass, double structMass, double nonstructMass, double area, double[] cog)
			: this(totalMass, structMass, nonstructMass, area, new Vector(cog, false))
		{
		}
	}
}
