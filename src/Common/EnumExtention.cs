/*
 * Reads an enum value's Description attribute and falls back to the member name.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace Common
{
    public static class EnumExtention
    {
        public static string GetDescription(this Enum enumObj)
        {
            var fieldInfo = enumObj.GetType().GetField(enumObj.ToString());

            // Values with no single matching field end here, such as undefined numbers or flag
            // combinations whose ToString is "A, B".
            if (fieldInfo == null)
                return "Not Found";

            object[] attribArray = fieldInfo.GetCustomAttributes(false);

            var attributes = attribArray.OfType<DescriptionAttribute>().FirstOrDefault();

            string description = attributes?.Description;

            return description ?? enumObj.ToString();
        }
    }
}
