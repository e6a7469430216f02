/*
 * Shows enum values by their Description attribute text and reads that text back, so a property
 * grid can offer readable names. Only conversions to and from String are allowed. A member with no
 * Description uses its plain name both ways.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;

namespace LayoutPropertyControl
{
    class EnumTypeConverter : EnumConverter
    {
        private Type _enumType;

        public EnumTypeConverter(Type type)
            : base(type)
        {
            _enumType = type;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
        {
            return (destType == typeof(String));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // Looks up the field whose name matches the value, then reads its Description
            // attribute if it has one.
            FieldInfo fi = _enumType.GetField(Enum.GetName(_enumType, value));
            DescriptionAttribute dna = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));

            if (dna != null)
                return dna.Description;
            else
                return value.ToString();
        }

        // Overrides the CanConvertFrom method of TypeConverter.
        // The ITypeDescriptorContext interface provides the context for the
        // conversion. Typically, this interface is used at design time to 
        // provide information about the design-time container.
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
        {
            return (srcType == typeof(String));
        }

        // Overrides the ConvertFrom method of TypeConverter.
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Checks fields in declaration order and takes the first whose description matches the
            // text exactly.
            foreach (FieldInfo fi in _enumType.GetFields())
            {
                DescriptionAttribute dna = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));

                if ((dna != null) && ((string)value == dna.Description))
                    return Enum.Parse(_enumType, fi.Name);
            }
            // No description matched, so the text must be an exact member name; Enum.Parse throws
            // ArgumentException otherwise.
            return Enum.Parse(_enumType, (string)value);
        }
    }
}
