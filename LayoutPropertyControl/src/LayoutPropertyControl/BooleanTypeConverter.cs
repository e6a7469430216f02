/*
 * Converts bools to and from localized resource text for property display: ConvertTo picks the
 * false or true text whatever destType is asked for, and ConvertFrom returns true only for an
 * exact match of the true text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using MiInfoEx.Properties;

namespace LayoutPropertyControl
{
    class BooleanTypeConverter : BooleanConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if ((bool)value == false)
                return Resources.ltBoolean_False;
            return Resources.ltBoolean_True;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return ((string)value == Resources.ltBoolean_True);
        }
    }
}
