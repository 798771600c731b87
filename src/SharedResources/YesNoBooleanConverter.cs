/*
 * Type converter that shows booleans as "Yes" or "No" and reads that text back. ConvertTo also
 * maps a bool array to a string array element by element and returns any other value unchanged.
 * destType and culture are not consulted.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace SharedResources
{
    public class YesNoBooleanConverter : BooleanConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (value is bool @bool)
            {
                return Convert.ToBoolean(value) ? "Yes" : "No";
            }

            if (!(value is Array))
                return value;

            // Any array that is not bool[] makes this cast throw InvalidCastException.
            bool[] boolValues = (bool[])value;
            // The result array has the same length as the input.
            string[] stringValues = new string[boolValues.Length];

            for (int index = 0; index <= boolValues.Length - 1; ++index)
            {
                stringValues[index] = Convert.ToString(boolValues[index] ? "Yes" : "No");
            }

            return (object)stringValues;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Only the exact text "Yes" gives true; "yes", "No", null and any other string give
            // false. A non-string value throws InvalidCastException on the cast.
            return (string)value == "Yes";
        }
    }
}
