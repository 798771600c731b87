/*
 * Shows enum values as their description text and turns such text back into values; only
 * conversions to and from strings are offered.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Common;

namespace DALTEDOR.Report.Editors
{
    public class EnumTypeConverter: EnumConverter
    {
        protected Type _enumType;
        public EnumTypeConverter(Type type) : base(type)
        {
            _enumType = type;
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return (destType == typeof(string));
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // A non-enum value, or a member for which GetDescription returns null, falls back to
            // ToString.
            string strValue = (value as Enum)?.GetDescription();
            if (strValue == null)
            {
                strValue = value.ToString();
            }
            return strValue;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            return (srcType == typeof(string));
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The first member whose description matches wins; otherwise Enum.Parse reads the text
            // as a member name or number and throws ArgumentException when it matches neither.
            foreach (var item in _enumType.GetEnumValues().OfType<Enum>())
            {
                if (item.GetDescription() == value.ToString()) return item;
            }
            return Enum.Parse(_enumType, value.ToString());
        }
    }
}
