/*
 * Converts System.Drawing.Size values through a SizeConverter for all conversions, and replaces
 * the sub-properties a property grid expands beneath a size. GetProperties copies the Width and
 * Height descriptors of the value, adds localized display names and a default value of zero, and
 * returns them with Width first. GetPropertiesSupported returns true so they appear in the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using DevExpress.XtraLayout;

namespace LayoutPropertyControl
{
    public class SizeRuTypeConverter : TypeConverter
    {
        /// <summary>
        /// Holds the converter that every conversion override forwards to with its arguments
        /// unchanged.
        /// </summary>
        SizeConverter sc = new SizeConverter();

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return sc.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
          object value, Type destinationType)
        {
            return sc.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sc.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return sc.ConvertFrom(context, culture, value);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
          object value, Attribute[] attributes)
        {
            // Reads the value's own descriptors, skipping any custom type descriptor, so Width and
            // Height are found by their property names.
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, true);
            List<PropertyDescriptor> pcl = new List<PropertyDescriptor>();
            pcl.Add(TypeDescriptor.CreateProperty(typeof(Size), pdc["Width"],
              new DisplayNameLocalizedAttribute(LocAttr.LayoutNames.ltSize_Width), 
              new DefaultValueAttribute(0)));
            pcl.Add(TypeDescriptor.CreateProperty(typeof(Size), pdc["Height"],
              new DisplayNameLocalizedAttribute(LocAttr.LayoutNames.ltSize_Height),
              new DefaultValueAttribute(0)));
            PropertyDescriptorCollection coll = new PropertyDescriptorCollection(pcl.ToArray(), true);
            // Sorting by the name list gives Width then Height rather than alphabetical order.
            return coll.Sort(new string[] { "Width", "Height" });
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
