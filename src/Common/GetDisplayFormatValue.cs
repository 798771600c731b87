/*
 * Pairs two optional delegates for a real-number cell: one converts a value to display units, and
 * the other turns the converted value into text.
 */
using System;

namespace Common
{
    public class GetDisplayFormatValue
    {
        public Func<double, double> GetValueInDisplayUnits { get; set; }

        public Func<double, string> GetValueString { get; set; }

        public GetDisplayFormatValue(Func<double, string> getValueString, Func<double, double> getValueInDisplayUnits)
        {
            this.GetValueInDisplayUnits = getValueInDisplayUnits;
            this.GetValueString = getValueString;
        }
    }
}
