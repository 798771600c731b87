/*
 * Lists an enum type's members, or their descriptions, in Enum.GetValues order.
 */
using System;
using System.Linq;

namespace Common
{
    public static class EnumInfo
    {
        /// <summary>
        /// Extracts the Description properties from an Enum
        /// </summary>
        public static string[] GetDescriptions<TEnum>() where TEnum : struct
        {
            // The struct constraint still admits non-enum types, so this runtime check throws for
            // them.
            if (!typeof(TEnum).IsEnum)
                throw new InvalidOperationException("Non enum type in EnumInfo.GetDescritpions");

            var enumValues = (TEnum[])Enum.GetValues(typeof(TEnum));
            // Each value is boxed to Enum so GetDescription can be used on it; members without a
            // Description attribute give their names.
            return enumValues.Select(value => ((Enum)(object)value).GetDescription()).ToArray();
        }

        public static TEnum[] GetAllMembers<TEnum>() where TEnum : struct
        {
            if (!typeof(TEnum).IsEnum)
                throw new InvalidOperationException();

            var enumValues = (TEnum[])Enum.GetValues(typeof(TEnum));
            return enumValues;
        }
    }
}
