/*
 * Defines four parallel lookup tables for material properties: display names, result groups,
 * physical quantities and unit types. Each table has 33 entries, and the same index describes the
 * same property in all four. Code that looks a property up by position relies on every array
 * keeping the same order and length. An entry added, removed or moved in one array must be matched
 * in the other three, or later indices will pair names with the wrong quantity or unit.
 */
using ModelInterface;
using ModelInterface.Material;
using ModelInterface.Model;
using SharedResources;

namespace Entity
{
    public static class EntityContant
    {
        /// <summary>
        /// Index order here is the key into the three arrays below. For example, index 12 is
        /// ReferenceTemperature and index 13 is DensityDim.
        /// </summary>
        public static readonly string[] MaterialPropertyNames = {
            TextConstants.ElasticModulusX,
            TextConstants.ElasticModulusY,
            TextConstants.ElasticModulusZ,
            TextConstants.ShearModulusXy,
            TextConstants.ShearModulusXz,
            TextConstants.ShearModulusYz,
            TextConstants.PoissonRatioXy,
            TextConstants.PoissonRatioXz,
            TextConstants.PoissonRatioYz,
            TextConstants.CoefficientOfThermalExpansionX,
            TextConstants.CoefficientOfThermalExpansionY,
            TextConstants.CoefficientOfThermalExpansionZ,
            TextConstants.ReferenceTemperature,
            TextConstants.DensityDim,
            TextConstants.MinimumMmb,
            TextConstants.SpecificHeatCapacity,
            TextConstants.ShearStrengthUltimate,
            TextConstants.ShearYieldAllowable,
            TextConstants.UltimateTensileStress,
            TextConstants.YieldTensileStress,
            TextConstants.UltimateCompressiveStress,
            TextConstants.YieldCompressiveStress,
            TextConstants.CyclesToFailure,
            TextConstants.TK1,
            TextConstants.TK2,
            TextConstants.TK3,
            TextConstants.TK4,
            TextConstants.ThermalConductivityDim,
            TextConstants.ThermalConductivityUtDim,
            TextConstants.ConvectionCoefficient,
            TextConstants.MassAttenuationCoefficient,
            TextConstants.MaterialOrientationForElasticityMatrix,
            TextConstants.AngleOfRotation,
        };

        /// <summary>
        /// Every listed entry is Scientific.
        /// </summary>
        public static readonly ResultGroup[] MaterialPropertyGroups =
        {
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
            ResultGroup.Scientific,
        };

        /// <summary>
        /// Physical quantity for each name index: indices 0 to 5 (the elastic and shear moduli) are
        /// Stress, 6 to 11 are Dimensionless, 12 is Temperature and 13 is Density.
        /// </summary>
        public static readonly PhysicalQuantity[] MaterialPropertyUnitTypes =
        {
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Dimensionless,
            PhysicalQuantity.Dimensionless,
            PhysicalQuantity.Dimensionless,
            PhysicalQuantity.Dimensionless,
            PhysicalQuantity.Dimensionless,
            PhysicalQuantity.Dimensionless,
            PhysicalQuantity.Temperature,
            PhysicalQuantity.Density,
            PhysicalQuantity.Dimensionless,
            PhysicalQuantity.Dimensionless,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Dimensionless,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Dimensionless,
            PhysicalQuantity.Dimensionless,
            PhysicalQuantity.Density,
            PhysicalQuantity.Dimensionless,
            PhysicalQuantity.Dimensionless,
            PhysicalQuantity.Dimensionless,
        };

        /// <summary>
        /// Repeats the PhysicalQuantity table entry for entry, using the UnitsType enum. The two
        /// tables must be changed together.
        /// </summary>
        public static readonly UnitsType[] MaterialPropertyUnitsTypes =
        {
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Dimensionless,
            UnitsType.Dimensionless,
            UnitsType.Dimensionless,
            UnitsType.Dimensionless,
            UnitsType.Dimensionless,
            UnitsType.Dimensionless,
            UnitsType.Temperature,
            UnitsType.Density,
            UnitsType.Dimensionless,
            UnitsType.Dimensionless,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Dimensionless,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Dimensionless,
            UnitsType.Dimensionless,
            UnitsType.Density,
            UnitsType.Dimensionless,
            UnitsType.Dimensionless,
            UnitsType.Dimensionless,
        };
    }
}
