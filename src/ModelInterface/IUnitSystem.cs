/*
 * Declares a unit system with a type and its description, the active unit and a description for
 * each quantity, and settable custom units for length, weight, time, force and pressure. Copy
 * takes over another system's settings, and SetType changes the type.
 */
namespace ModelInterface
{
    public interface IUnitSystem
    {
        LengthUnit CustomLength { get; set; }
        WeightUnit CustomWeight { get; set; }
        TimeUnit CustomTime { get; set; }
        ForceUnit CustomForce { get; set; }
        /// <summary>
        /// Custom pressure is typed as a stress unit, the same enum that StressUnit uses.
        /// </summary>
        StressUnit CustomPressure { get; set; }

        string LengthUnitDescription { get; }
        LengthUnit LengthUnit { get; }

        string WidthUnitDescription { get; }
        WeightUnit WeightUnit { get; }

        string TimeUnitDescription { get; }
        TimeUnit TimeUnit { get; }

        string ForceUnitDescription { get; }
        ForceUnit ForceUnit { get; }

        string StressUnitDescription { get; }
        StressUnit StressUnit { get; }

        UnitSystemType Type { get; }
        string TypeDescription { get; }
        void Copy(IUnitSystem unitSystem);
        void SetType(UnitSystemType type);
    }
}
