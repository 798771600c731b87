/*
 * Every label is fixed English text held in a compile-time constant, with no lookup behind it, so
 * a caller gets the same string wherever it reads one.
 */
namespace Entity
{
    /// <summary>
    /// Labels of the material properties, in the order of EntityContant.MaterialPropertyNames.
    /// </summary>
    public static class TextConstants
    {
        /// <summary>
        /// Because these are const fields, the text is copied into every assembly that uses them
        /// when that assembly is compiled, so an edited label only shows there after that assembly
        /// is rebuilt too.
        /// </summary>
        public const string ElasticModulusX = "Elastic Modulus X";
        public const string ElasticModulusY = "Elastic Modulus Y";
        public const string ElasticModulusZ = "Elastic Modulus Z";
        public const string ShearModulusXy = "Shear Modulus XY";
        public const string ShearModulusXz = "Shear Modulus XZ";
        public const string ShearModulusYz = "Shear Modulus YZ";
        public const string PoissonRatioXy = "Poisson Ratio XY";
        public const string PoissonRatioXz = "Poisson Ratio XZ";
        public const string PoissonRatioYz = "Poisson Ratio YZ";
        public const string CoefficientOfThermalExpansionX = "Coefficient of Thermal Expansion X";
        public const string CoefficientOfThermalExpansionY = "Coefficient of Thermal Expansion Y";
        public const string CoefficientOfThermalExpansionZ = "Coefficient of Thermal Expansion Z";
        public const string ReferenceTemperature = "Reference Temperature";
        public const string DensityDim = "Density";
        /// <summary>
        /// This field's text is Damping, which its name does not suggest, so trace where this label
        /// is shown by its text rather than by the field name.
        /// </summary>
        public const string MinimumMmb = "Damping";
        public const string SpecificHeatCapacity = "Specific Heat Capacity";
        public const string ShearStrengthUltimate = "Ultimate Shear Strength";
        public const string ShearYieldAllowable = "Shear Yield Allowable";
        public const string UltimateTensileStress = "Ultimate Tensile Stress";
        public const string YieldTensileStress = "Yield Tensile Stress";
        public const string UltimateCompressiveStress = "Ultimate Compressive Stress";
        public const string YieldCompressiveStress = "Yield Compressive Stress";
        public const string CyclesToFailure = "Cycles to Failure";
        public const string TK1 = "TK1";
        public const string TK2 = "TK2";
        public const string TK3 = "TK3";
        public const string TK4 = "TK4";
        public const string ThermalConductivityDim = "Thermal Conductivity";
        /// <summary>
        /// Here too the text, Heat Generation Factor, does not follow the field name.
        /// </summary>
        public const string ThermalConductivityUtDim = "Heat Generation Factor";
        public const string ConvectionCoefficient = "Convection Coefficient";
        public const string MassAttenuationCoefficient = "Mass Attenuation Coefficient";
        public const string MaterialOrientationForElasticityMatrix = "Material Orientation for Elasticity Matrix";
        public const string AngleOfRotation = "Angle of Rotation";
    }
}
