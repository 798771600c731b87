/*
 * Describes a material. It has named mechanical values, a generic property array with names,
 * groups and physical quantities alongside it, and typed get and set calls keyed by
 * MaterialPropertyType.
 */
using System;
using CommonInterfaces;
using DALTEDOR.Collections.Collections.Entity;
using ModelInterface.Entity_Comparer;

namespace ModelInterface.Material
{
    public interface IMaterial : IEntityIdTitle, IEntityComparer<IMaterial>, IGetElementsFromModel, IEditable, ICloneable
    {
        double MassDensity { get; set; }
        double YoungModulus { get; set; }
        double PoissonRatio { get; set; }
        double ShearModulus { get; set; }
        double Shear { get; set; }
        double YieldStress { get; set; }
        double TensileStrength { get; set; }
        bool IsEditable { get; set; }
        double[] Properties { get; }
        ResultGroup[] PropertyGroups { get; }
        string[] PropertyNames { get; }
        int Color { get; set; }
        PhysicalQuantity[] PropertyQuantities { get; }
        double AllowbaleStaticStress66Percents();
        double GetPropertyValueByType(MaterialPropertyType type);
        void SetPropertyValueByType(MaterialPropertyType type, double value);
        void UpdateFatigueProps(double yieldStress, double tensileStrength);
    }

    /// <summary>
    /// Several names share one value: Distance and Length are both 1, and Pressure and Stress are
    /// both 8. Such names compare equal, and turning the value into text yields only one of them.
    /// </summary>
    public enum PhysicalQuantity
    {
        Dimensionless = 0,
        Distance = 1,
        Length = 1,
        Mass = 2,
        Time = 3,
        Temperature = 4,
        Square = 5,
        Volume = 6,
        Force = 7,
        Weight = 7,
        Pressure = 8,
        Stress = 8,
        Energy = 9,
        Work = 9,
        Heat = 9,
        Velocity = 10,
        Acceleration = 11,
        Density = 12,
    }
}
