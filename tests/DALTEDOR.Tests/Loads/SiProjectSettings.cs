/*
 * Serves as both ISettings and IUnitConverterSystem, and points both its working and display
 * systems at itself, so display conversion returns values unchanged. Unit conversions read static
 * tables that give each unit's size in its SI base unit: the To variants divide by that size, the
 * From variants return it. The type is fixed to MeterKgSec, and setting or copying any other type
 * throws. Unit labels are looked up by UnitsType, and a ResultGroup is first mapped onto a
 * UnitsType.
 */
using System;
using System.Collections.Generic;
using ModelInterface;
using ModelInterface.Unit_System;

namespace DALTEDOR.Tests.Loads
{
    /// <summary>
    /// The caller's project settings (the program that holds a project hands them to the library):
    /// working and display system both SI (m, kg, s, N, Pa), gravity 9.81 m/s2, sea water 1025 kg/m3.
    /// </summary>
    internal sealed class SiProjectSettings : ISettings, IUnitConverterSystem
    {
        // Size of each unit in the SI base unit.
        static readonly Dictionary<UnitLengthType, double> Lengths = new Dictionary<UnitLengthType, double>
        { [UnitLengthType.Meter] = 1, [UnitLengthType.Decimeter] = 0.1, [UnitLengthType.Centimeter] = 0.01, [UnitLengthType.Millimeter] = 0.001,
          [UnitLengthType.Inch] = 0.0254, [UnitLengthType.Feet] = 0.3048, [UnitLengthType.Micrometer] = 1e-6 };
        /// <summary>
        /// Masses in kilograms. For example, GetWeightInUnits(2500, Ton) = 2500 * (1 / 1000) = 2.5.
        /// </summary>
        static readonly Dictionary<UnitWeightType, double> Weights = new Dictionary<UnitWeightType, double>
        { [UnitWeightType.Kilogram] = 1, [UnitWeightType.Ton] = 1000, [UnitWeightType.Gram] = 0.001, [UnitWeightType.Slug] = 14.5939029,
          [UnitWeightType.LbfS2In] = 175.126835, [UnitWeightType.Decatonne] = 10000 };
        /// <summary>
        /// Forces in newtons; Kilonewton 1000 turns 4500 N into 4.5 kN.
        /// </summary>
        static readonly Dictionary<UnitForceType, double> Forces = new Dictionary<UnitForceType, double>
        { [UnitForceType.Newton] = 1, [UnitForceType.Kilonewton] = 1000, [UnitForceType.Millinewton] = 0.001, [UnitForceType.Lbf] = 4.44822162 };
        /// <summary>
        /// Stresses in pascals; 2.5e8 Pa in Mpa is 2.5e8 / 1e6 = 250.
        /// </summary>
        static readonly Dictionary<UnitStressType, double> Stresses = new Dictionary<UnitStressType, double>
        { [UnitStressType.Pa] = 1, [UnitStressType.KPa] = 1e3, [UnitStressType.Mpa] = 1e6, [UnitStressType.Gpa] = 1e9, [UnitStressType.Psi] = 6894.75729,
          [UnitStressType.Psf] = 47.8802589, [UnitStressType.Ksi] = 6894757.29, [UnitStressType.Ksf] = 47880.2589 };
        /// <summary>
        /// Only two time units are listed, so any other UnitTimeType makes the dictionary indexer
        /// throw KeyNotFoundException.
        /// </summary>
        static readonly Dictionary<UnitTimeType, double> Times = new Dictionary<UnitTimeType, double>
        { [UnitTimeType.Second] = 1, [UnitTimeType.Millisecond] = 0.001 };
        /// <summary>
        /// Dimensionless maps to an empty label, which GetUnitsDescription returns without a comma
        /// even when one is asked for.
        /// </summary>
        static readonly Dictionary<UnitsType, string> Labels = new Dictionary<UnitsType, string>
        { [UnitsType.Dimensionless] = "", [UnitsType.Mass] = "kg", [UnitsType.Time] = "s", [UnitsType.Temperature] = "C", [UnitsType.Length] = "m",
          [UnitsType.Length2] = "m^2", [UnitsType.Length3] = "m^3", [UnitsType.Length4] = "m^4", [UnitsType.Length5] = "m^5", [UnitsType.Length6] = "m^6",
          [UnitsType.Force] = "N", [UnitsType.Stress] = "Pa", [UnitsType.Pressure] = "Pa", [UnitsType.Energy] = "J", [UnitsType.Work] = "J",
          [UnitsType.Frequency] = "Hz", [UnitsType.Acceleration] = "m/s^2", [UnitsType.Density] = "kg/m^3", [UnitsType.MomentOfInertia] = "m^4",
          [UnitsType.MomentOfInertiaMass] = "kg*m^2", [UnitsType.Velocity] = "m/s", [UnitsType.NonstructuralMassArea] = "kg/m^2",
          [UnitsType.NonstructuralMassLength] = "kg/m", [UnitsType.Moment] = "N*m" };
        /// <summary>
        /// A ResultGroup not listed here gets "" from GetUnitsDescription rather than an exception.
        /// </summary>
        static readonly Dictionary<ResultGroup, UnitsType> Groups = new Dictionary<ResultGroup, UnitsType>
        { [ResultGroup.Forces] = UnitsType.Force, [ResultGroup.Displacements] = UnitsType.Length, [ResultGroup.Stress] = UnitsType.Stress,
          [ResultGroup.Dimensions] = UnitsType.Length, [ResultGroup.Length] = UnitsType.Length, [ResultGroup.Mass] = UnitsType.Mass,
          [ResultGroup.Area] = UnitsType.Length2, [ResultGroup.MomentOfInertia] = UnitsType.Length4, [ResultGroup.Dimensions3] = UnitsType.Length3,
          [ResultGroup.Dimensions6] = UnitsType.Length6, [ResultGroup.Moments] = UnitsType.Moment, [ResultGroup.Deflection] = UnitsType.Length,
          [ResultGroup.Coordinate] = UnitsType.Length, [ResultGroup.Position] = UnitsType.Length };

        public IUnitConverterSystem UnitSystem { get; set; }
        public IUnitConverterSystem DisplayUnitSystem { get; set; }
        public ICustomerInfo PreparedBy { get; set; }
        public ICustomerInfo Customer { get; set; }

        /// <summary>
        /// The object serves as its own working and display system, so callers that ask either
        /// property get this same SI instance.
        /// </summary>
        public SiProjectSettings() { UnitSystem = this; DisplayUnitSystem = this; }

        /// <summary>
        /// Both overloads return the value unchanged, because the display system is the same SI
        /// system.
        /// </summary>
        public double GetValueInDisplayUnits(double value, ResultGroup category) => value;
        public double GetValueInDisplayUnits(double value, UnitsType unitType) => value;
        /// <summary>
        /// The flag is ignored, because working and display units are both SI.
        /// </summary>
        public double GetGravity(bool inDisplaySystem = false) => 9.81;
        public double GetDensity(bool inDisplaySystem = false) => 1025;

        public string LengthUnitDescription => "Meter";
        public string LengthUnitDescriptionShort => "m";
        public string WeightUnitDescription => "Kilogram";
        public string WeightUnitDescriptionShort => "kg";
        public string TimeUnitDescription => "Second";
        public string TimeUnitDescriptionShort => "s";
        public string ForceUnitDescription => "N";
        public string StressUnitDescription => "Pa";
        public ICustomUnitConverter Custom => null;
        /// <summary>
        /// The getter always reports MeterKgSec. The setter only validates through SetType and
        /// stores nothing.
        /// </summary>
        public UnitConverterType Type { get => UnitConverterType.MeterKgSec; set => SetType(value); }
        public UnitLengthType LengthUnit => UnitLengthType.Meter;
        public UnitWeightType WeightUnit => UnitWeightType.Kilogram;
        public UnitTimeType TimeUnit => UnitTimeType.Second;
        public UnitForceType ForceUnit => UnitForceType.Newton;
        public UnitStressType StressUnit => UnitStressType.Pa;
        /// <summary>
        /// This property is stored on its own and is not tied to Type.
        /// </summary>
        public AnsysMechUnitSystemEnum AnsysUnitSystem { get; set; }
        public string TypeDescription => "m, kg, s";
        public string Description { get; set; } = "SI";
        /// <summary>
        /// The accessors are empty: subscribers are dropped and the event is never raised, since
        /// the units cannot change.
        /// </summary>
        public event EventHandler OnUnitSystemModified { add { } remove { } }
        public string StatusBarDescription => "Units: m, kg, s, N, Pa";
        public string WeightDescription => ", kg";
        public string LengthDescription => ", m";
        public string AreaDescription => ", m^2";
        public string AreaDensityDescription => ", kg/m^2";

        /// <summary>
        /// Copies nothing. It only checks the source's type, so a non-SI source throws.
        /// </summary>
        public void Copy(IUnitConverterSystem unitSystem) => SetType(unitSystem.Type);
        public void SetType(UnitConverterType type)
        {
            if (type != UnitConverterType.MeterKgSec) throw new NotSupportedException("The test project works in SI units only.");
        }
        /// <summary>
        /// Two systems compare equal by Type alone.
        /// </summary>
        public bool IsEqual(IUnitConverterSystem source) => source.Type == Type;

        /// <summary>
        /// For example, GetLengthInUnits(2.5, Millimeter) = 2.5 * (1 / 0.001) = 2500.
        /// </summary>
        public double GetLengthInUnits(double value, UnitLengthType unitTo) => value * GetLengthConvertionCoefficient(unitTo);
        public double GetLengthConvertionCoefficient(UnitLengthType unitTo) => 1 / Lengths[unitTo];
        /// <summary>
        /// The From coefficient is the unit's size, so 300 mm * 0.001 = 0.3 m. A unit missing from
        /// the table throws KeyNotFoundException.
        /// </summary>
        public double GetLengthConvertionCoefficientFrom(UnitLengthType fromUnit) => Lengths[fromUnit];
        public double GetForceInUnits(double value, UnitForceType unitTo) => value * GetForceConvertionCoefficient(unitTo);
        public double GetForceConvertionCoefficient(UnitForceType unitTo) => 1 / Forces[unitTo];
        public double GetForceConvertionCoefficientFrom(UnitForceType fromUnit) => Forces[fromUnit];
        public double GetStressInUnits(double value, UnitStressType unitTo) => value * GetStressConvertionCoefficient(unitTo);
        public double GetStressConvertionCoefficient(UnitStressType unitTo) => 1 / Stresses[unitTo];
        public double GetStressConvertionCoefficientFrom(UnitStressType fromUnit) => Stresses[fromUnit];
        public double GetWeightInUnits(double value, UnitWeightType unitTo) => value * GetWeightConvertionCoefficient(unitTo);
        public double GetWeightConvertionCoefficient(UnitWeightType unitTo) => 1 / Weights[unitTo];
        public double GetWeightConvertionCoefficientFrom(UnitWeightType fromUnit) => Weights[fromUnit];
        public double GetTimeConvertionCoefficient(UnitTimeType unitTo) => 1 / Times[unitTo];
        public double GetTimeConvertionCoefficientFrom(UnitTimeType fromUnit) => Times[fromUnit];
        /// <summary>
        /// Uses the same divide-by-size rule: 2 s in Millisecond = 2 * (1 / 0.001) = 2000.
        /// </summary>
        public double GetTimeInUnits(double value, UnitTimeType unitTo) => value * GetTimeConvertionCoefficient(unitTo);

        /// <summary>
        /// A ResultGroup missing from Groups gives "" instead of throwing.
        /// </summary>
        public string GetUnitsDescription(ResultGroup rg, bool addComma = false) =>
            Groups.TryGetValue(rg, out var unit) ? GetUnitsDescription(unit, addComma) : "";
        /// <summary>
        /// For example, (Force, true) gives ", N", (Force, false) gives "N", and (Dimensionless,
        /// true) gives "".
        /// </summary>
        public string GetUnitsDescription(UnitsType unit, bool addComma = false) =>
            Labels[unit].Length == 0 || !addComma ? Labels[unit] : ", " + Labels[unit];
    }
}
