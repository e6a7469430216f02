/*
 * Converts System.Drawing.Point values by forwarding every conversion to a PointConverter, and
 * exposes X and Y as expandable sub-properties in a property grid. GetProperties rebuilds the two
 * descriptors with fixed display names and a default of zero, and returns them in X, Y order.
 * GetPropertiesSupported returns true so the grid asks for them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace LayoutPropertyControl
{
    public class PointRuTypeConverter : TypeConverter
    {
        /// <summary>
        /// Inner converter that all four conversion overrides delegate to with their arguments
        /// unchanged.
        /// </summary>
        PointConverter pc = new PointConverter();
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return pc.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return pc.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return pc.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return pc.ConvertFrom(context, culture, value);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, true);
            List<PropertyDescriptor> pcl = new List<PropertyDescriptor>();
            // The display names here are plain literals rather than localized names, unlike those
            // of the padding and size converters.
            pcl.Add(TypeDescriptor.CreateProperty(typeof(Point), pdc["X"],
              new DisplayNameAttribute("X"),
              new DefaultValueAttribute(0)));
            pcl.Add(TypeDescriptor.CreateProperty(typeof(Point), pdc["Y"],
              new DisplayNameAttribute("Y"),
              new DefaultValueAttribute(0)));
            // The collection is built read-only, and Sort returns a new collection listing X
            // before Y.
            PropertyDescriptorCollection coll = new PropertyDescriptorCollection(pcl.ToArray(), true);
            return coll.Sort(new string[] { "X", "Y" });
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
