namespace ModelInterface
{
	/// <summary>
	/// Aliases mark ranges: First to FemLast (0 to 4) are FEM properties, DaltedorFirst to Last (5
	/// to 6) are the rest.
	/// </summary>
	public enum MaterialPropertyType
	{
		First=0,
		YoungModulus=0,
		ShearModulus=1,
		PoissonRatio=2,
		Shear=3,
		MassDensity=4,
		FemLast=4,
		DaltedorFirst=5,
		TensileStrength=5,
		YieldStress=6,
		Last=6
	}
}
