using ModelInterface;
using ModelInterface.Material;
using ModelInterface.Model;
using ModelInterface.Performance;
using SharedResources;

namespace Entity
{
    /// <summary>
    /// Index-aligned tables for material properties: entry i of each table describes the property
    /// named at MaterialPropertyNames[i].
    /// </summary>
    public static class EntityContant
    {
        /// <summary>
        /// 33 names; their order fixes the index used by the unit tables below.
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
        /// Every listed entry is Material.
        /// </summary>
        public static readonly ResultGroup[] MaterialPropertyGroups =
        {
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
            ResultGroup.Material,
        };

        /// <summary>
        /// Same order as MaterialPropertyNames: 6 moduli as Stress, 3 Poisson ratios as Ratio, 3
        /// expansion coefficients as AlfaT, and so on to Angle last.
        /// </summary>
        public static readonly PhysicalQuantity[] MaterialPropertyUnitTypes =
        {
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Ratio,
            PhysicalQuantity.Ratio,
            PhysicalQuantity.Ratio,
            PhysicalQuantity.AlfaT,
            PhysicalQuantity.AlfaT,
            PhysicalQuantity.AlfaT,
            PhysicalQuantity.Temperature,
            PhysicalQuantity.Density,
            PhysicalQuantity.Mmb,
            PhysicalQuantity.SpecificHeatCapacity,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Stress,
            PhysicalQuantity.Other,
            PhysicalQuantity.Stress0,
            PhysicalQuantity.Stress0,
            PhysicalQuantity.Stress0,
            PhysicalQuantity.Stress0,
            PhysicalQuantity.UtCoeff,
            PhysicalQuantity.TempCoeff,
            PhysicalQuantity.Density2,
            PhysicalQuantity.Attenuation,
            PhysicalQuantity.Null,
            PhysicalQuantity.Angle,
        };

        /// <summary>
        /// Parallel to MaterialPropertyUnitTypes; the Poisson ratios map to Other here instead of
        /// Ratio.
        /// </summary>
        public static readonly UnitsType[] MaterialPropertyUnitsTypes =
        {
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Other,
            UnitsType.Other,
            UnitsType.Other,
            UnitsType.AlfaT,
            UnitsType.AlfaT,
            UnitsType.AlfaT,
            UnitsType.Temperature,
            UnitsType.Density,
            UnitsType.Mmb,
            UnitsType.SpecificHeatCapacity,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Stress,
            UnitsType.Other,
            UnitsType.Stress0,
            UnitsType.Stress0,
            UnitsType.Stress0,
            UnitsType.Stress0,
            UnitsType.UtCoeff,
            UnitsType.TempCoeff,
            UnitsType.Density2,
            UnitsType.Attenuation,
            UnitsType.Null,
            UnitsType.Angle,
        };
    }
}
