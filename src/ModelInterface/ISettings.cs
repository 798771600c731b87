/*
 * Holds the working and display unit systems together with the preparer and customer details. It
 * converts values into display units either by result group or by unit type.
 */
using ModelInterface.Unit_System;

namespace ModelInterface
{
    public interface ISettings
    {
        IUnitConverterSystem UnitSystem { get; set; }
        IUnitConverterSystem DisplayUnitSystem { get; set; }
        ICustomerInfo PreparedBy { get; set; }
        ICustomerInfo Customer { get; set; }

        double GetValueInDisplayUnits(double value, ResultGroup category);
        double GetValueInDisplayUnits(double value, UnitsType unitType);
        /// <summary>
        /// Gravity and density take a flag that defaults to false, so a plain call does not ask for
        /// the display system.
        /// </summary>
        double GetGravity(bool inDisplaySystem = false);
        double GetDensity(bool inDisplaySystem = false);
    }
}
