/*
 * Describes a unit system through its length, weight, time, force and stress units, their long and
 * short display strings, and conversions between units. Each of the five quantities has three
 * conversion methods: one converts a value into a target unit, one gives a coefficient toward a
 * target unit, and one gives a coefficient from a source unit. Type and SetType select the system,
 * and Copy takes another IUnitConverterSystem. OnUnitSystemModified is exposed for listeners, and
 * IsEqual compares against another system.
 */
using ModelInterface;
using System;

namespace ModelInterface.Unit_System
{
    public interface IUnitConverterSystem
    {
        string LengthUnitDescription { get; }
        string LengthUnitDescriptionShort { get; }
        string WeightUnitDescription { get; }
        string WeightUnitDescriptionShort { get; }
        string TimeUnitDescription { get; }
        string TimeUnitDescriptionShort { get; }
        string ForceUnitDescription { get; }
        string StressUnitDescription { get; }
        ICustomUnitConverter Custom { get; }
        /// <summary>
        /// Type can be set directly or through SetType, and both take a UnitConverterType;
        /// AnsysUnitSystem is settable separately.
        /// </summary>
        UnitConverterType Type { get; set; }
        UnitLengthType LengthUnit { get; }
        UnitWeightType WeightUnit { get; }
        UnitTimeType TimeUnit { get; }
        UnitForceType ForceUnit { get; }
        UnitStressType StressUnit { get; }
        AnsysMechUnitSystemEnum AnsysUnitSystem { get; set; }
        string TypeDescription { get; }
        string Description { get; set; }
        event EventHandler OnUnitSystemModified;
        string StatusBarDescription { get; }
        string WeightDescription { get; }
        string LengthDescription { get; }
        string AreaDescription { get; }
        string AreaDensityDescription { get; }

        void Copy(IUnitConverterSystem unitSystem);
        void SetType(UnitConverterType type);

        /// <summary>
        /// Of the three members per quantity, only GetXInUnits takes the value itself; the two
        /// coefficient methods take just a unit, named unitTo for one and fromUnit for the other.
        /// </summary>
        double GetLengthInUnits(double value, UnitLengthType unitTo);
        double GetLengthConvertionCoefficient(UnitLengthType unitTo);
        double GetLengthConvertionCoefficientFrom(UnitLengthType fromUnit);

        double GetForceInUnits(double value, UnitForceType unitTo);
        double GetForceConvertionCoefficient(UnitForceType unitTo);
        double GetForceConvertionCoefficientFrom(UnitForceType fromUnit);

        double GetStressInUnits(double value, UnitStressType unitTo);
        double GetStressConvertionCoefficient(UnitStressType unitTo);
        double GetStressConvertionCoefficientFrom(UnitStressType fromUnit);

        double GetWeightInUnits(double value, UnitWeightType unitTo);
        double GetWeightConvertionCoefficient(UnitWeightType unitTo);
        double GetWeightConvertionCoefficientFrom(UnitWeightType fromUnit);

        double GetTimeConvertionCoefficient(UnitTimeType unitTo);
        double GetTimeConvertionCoefficientFrom(UnitTimeType fromUnit);
        double GetTimeInUnits(double value, UnitTimeType unitTo);

        /// <summary>
        /// Two overloads return unit text, one for a ResultGroup and one for a UnitsType; addComma
        /// defaults to false in both.
        /// </summary>
        string GetUnitsDescription(ResultGroup rg, bool addComma = false);
        string GetUnitsDescription(UnitsType unit, bool addComma = false);
        bool IsEqual(IUnitConverterSystem source);
    }
}
