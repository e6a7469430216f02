// Stand-in for DevExpress.XtraEditors.TextEdit (members used by MiInfoEx): typed edit values shown
// through the display format, the text parsed back on validation (ParseEditValue; unparsed text stays
// a string), OldEditValue.
using System;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors
{
    public partial class TextEdit
    {
        object editValue;

        public event ConvertEditValueEventHandler ParseEditValue;
        public event InvalidValueExceptionEventHandler InvalidValue;

        /// <summary>The value before the last edit that was validated.</summary>
        public object OldEditValue { get; private set; }

        object ParseText()
        {
            var e = new ConvertEditValueEventArgs(Text);
            ParseEditValue?.Invoke(this, e);
            return e.Value;
        }

        string FormatValue(object value)
        {
            var format = properties.DisplayFormat;
            // Only a numeric or date mask is a format string; a RegEx or simple one is a pattern of the input.
            var type = properties.Mask.MaskType;
            bool formatMask = type == MaskType.Numeric || type == MaskType.DateTime || type == MaskType.DateTimeAdvancingCaret;
            string mask = properties.Mask.UseMaskAsDisplayFormat && formatMask ? properties.Mask.EditMask : null;
            string f = format.FormatType != FormatType.None && !string.IsNullOrEmpty(format.FormatString) ? format.FormatString : mask;
            if (value is IFormattable && !string.IsNullOrEmpty(f))
                return ((IFormattable)value).ToString(f, null);
            return Convert.ToString(value);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            if (e.Cancel || !IsModified)
                return;
            OldEditValue = editValue;
            editValue = ParseText();
        }
    }
}
