/*
 * Converts DevExpress layout Padding values by forwarding every conversion to a PaddingConverter,
 * while replacing the expandable sub-properties a property grid shows. GetProperties takes the
 * value's own descriptors for All, Left, Right, Top and Bottom and rebuilds them with localized
 * display names and a default of zero, then puts them in a fixed order. GetPropertiesSupported
 * returns true, so the grid asks for these properties and shows the value as expandable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using System.Globalization;

namespace LayoutPropertyControl
{
    public class PaddingRuTypeConverter : TypeConverter
    {
        /// <summary>
        /// Single inner converter that every conversion override forwards to, so parsing and
        /// formatting behave exactly as it does.
        /// </summary>
        PaddingConverter pc = new PaddingConverter();

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return pc.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
          object value, Type destinationType)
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

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
          object value, Attribute[] attributes)
        {
            // Passing true skips any custom type descriptor, so the name lookups below find the
            // Padding type's own properties.
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, true);
            List<PropertyDescriptor> pcl = new List<PropertyDescriptor>();
            // CreateProperty copies the existing descriptor and adds the localized name and a
            // DefaultValue of 0. A zero side therefore counts as the default, and any other value
            // counts as changed.
            pcl.Add(TypeDescriptor.CreateProperty(typeof(Padding), pdc["All"],
              new DisplayNameLocalizedAttribute(LocAttr.LayoutNames.ltPadding_All),
              new DefaultValueAttribute(0)));
            pcl.Add(TypeDescriptor.CreateProperty(typeof(Padding), pdc["Left"],
              new DisplayNameLocalizedAttribute(LocAttr.LayoutNames.ltPadding_Left),
              new DefaultValueAttribute(0)));
            pcl.Add(TypeDescriptor.CreateProperty(typeof(Padding), pdc["Right"],
              new DisplayNameLocalizedAttribute(LocAttr.LayoutNames.ltPadding_Right),
              new DefaultValueAttribute(0)));
            pcl.Add(TypeDescriptor.CreateProperty(typeof(Padding), pdc["Top"],
              new DisplayNameLocalizedAttribute(LocAttr.LayoutNames.ltPadding_Top),
              new DefaultValueAttribute(0)));
            pcl.Add(TypeDescriptor.CreateProperty(typeof(Padding), pdc["Bottom"],
              new DisplayNameLocalizedAttribute(LocAttr.LayoutNames.ltPadding_Bottom),
              new DefaultValueAttribute(0)));
            PropertyDescriptorCollection coll = new PropertyDescriptorCollection(pcl.ToArray(), true);
            // Sorting by an explicit name list puts the properties in that order, All first,
            // instead of in alphabetical order.
            return coll.Sort(new string[] { "All", "Left", "Right", "Top", "Bottom" });
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
