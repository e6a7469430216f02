/*
 * Shows any value as one fixed resource string when converted to text. Conversion from strings is
 * left to TypeConverter's default.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using MiInfoEx.Properties;

namespace LayoutPropertyControl
{
    class StringArrayTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return (destType == typeof(String));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            return Resources.ltStringArrayString;
        }
    }
}
