/*
 * Wraps a DevExpress FormatInfo for a property grid with a local format-type enum and a format
 * string. Setting the type copies a matching DevExpress type into the wrapped object, and the
 * format string reads and writes it directly. ToString yields text only when a type is set, which
 * the text editor uses to decide whether to save the format.
 */
using System;

using System.ComponentModel;
using DevExpress.Utils;
using MiInfoEx.Properties;

namespace LayoutPropertyControl
{
    [TypeConverter(typeof(PropertySorter))]
    public class MyFormatInfo : FilterablePropertyBase
    {
        private FormatInfo val;
        /// <summary>
        /// Kept apart from val.FormatType, and the getter returns this field. So wrapping an
        /// existing FormatInfo starts it at the enum's default value, whatever the inner type is.
        /// </summary>
        private FormatType_loc formatType;

        public MyFormatInfo()
        {
            val = new FormatInfo();
        }

        public MyFormatInfo(FormatInfo fi)
        {
            val = fi;
        }

        [Browsable(false), System.Xml.Serialization.XmlIgnore]
        public FormatInfo Inner
        {
            get { return val; }
            set { val = value; }
        }

        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorFormatType), PropertyOrder(1)]
        public FormatType_loc FormatType
        {
            get { return formatType; }
            set
            {
                formatType = value;
                // Only None, Numeric and Date are mapped; any other value changes the local field
                // but leaves val.FormatType as it was.
                switch (formatType)
                {
                    case FormatType_loc.None:
                        val.FormatType = DevExpress.Utils.FormatType.None;
                        break;
                    case FormatType_loc.Numeric:
                        val.FormatType = DevExpress.Utils.FormatType.Numeric;
                        break;
                    case FormatType_loc.Date:
                        val.FormatType = DevExpress.Utils.FormatType.DateTime;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Decides from the wrapped object's type, not from the local formatType field.
        /// </summary>
        public bool ShouldSerializeFormatType()
        {
            return val.FormatType != DevExpress.Utils.FormatType.None;
        }

        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorFormat), DynamicPropertyFilter("FormatType", "Numeric,Date"), PropertyOrder(2)]
        public string FormatString
        {
            get { return val.FormatString; }
            set { val.FormatString = value; }
        }
        public bool ShouldSerializeFormatString()
        {
            return val.FormatString != "";
        }

        /// <summary>
        /// Non-empty summary text only when a type is chosen; empty text means nothing is saved.
        /// </summary>
        public override string ToString()
        {
            if (FormatType != FormatType_loc.None)
                return Resources.ltEditorFormatString;
            else return "";
        }
    }
}
