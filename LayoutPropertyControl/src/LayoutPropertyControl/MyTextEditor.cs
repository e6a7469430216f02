/*
 * Wraps a DevExpress TextEdit so that text typed into it is turned into a typed value chosen by
 * FieldType. Conversion happens in the editor's ParseEditValue event, where date and time fields
 * parse against the current mask string. Mask and DisplayFormat wrappers share the editor's own
 * objects, so settings made through either side stay in step. Each public property pairs with a
 * ShouldSerializeX method, the System.ComponentModel convention that keeps default values out of
 * saved output.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
 
using DevExpress.XtraEditors;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using MiInfoEx.Properties;
using System.Globalization;


namespace LayoutPropertyControl
{
    public class MyTextEditor : IDisposable
    {
        /// <summary>
        /// Defaults used for the initial field values and as the baseline the ShouldSerialize
        /// methods compare against.
        /// </summary>
        protected const FieldType def_FieldType = FieldType.String;
        protected const bool def_ShowZero = false;
        protected const int def_MaxLength = 0;
        protected const bool def_SaveFormat = true;

        private FieldType fieldType = def_FieldType;
        private TextEdit editor;
        private MyMask mask;
        private MyFormatInfo displayFormat;
        private bool showZero = def_ShowZero;
        private bool saveFormat = def_SaveFormat;
        internal bool ManualSelected;

        public MyTextEditor()
        {
            editor = new DevExpress.XtraEditors.TextEdit();
            // A fresh GUID gives every instance a distinct control name until Name is set.
            editor.Name = Guid.NewGuid().ToString();
            editor.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            // All three handlers are attached once here and never detached; Dispose releases them
            // together with the editor.
            editor.ParseEditValue += new DevExpress.XtraEditors.Controls.ConvertEditValueEventHandler(editor_ParseEditValue);
            editor.KeyDown += new KeyEventHandler(editor_KeyDown);
            editor.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(editor_InvalidValue);
            // The wrappers hold the editor's own Mask and DisplayFormat objects, so edits made
            // through them reach the editor at once.
            mask = new MyMask(editor.Properties.Mask);
            displayFormat = new MyFormatInfo(editor.Properties.DisplayFormat);
        }

        /// <summary>
        /// The LayoutItemWrapper is kept only in the editor's Tag, for code that reads it back from
        /// the control.
        /// </summary>
        public MyTextEditor(LayoutItemWrapper liw)
            : this()
        {
            editor.Tag = liw;
        }

        /// <summary>
        /// After this call editor, mask and displayFormat are null, so no member that reaches them
        /// may be used again.
        /// </summary>
        public void Dispose()
        {
            editor.Dispose();
            mask = null;
            displayFormat = null;
            editor = null;
        }

        private void editor_ParseEditValue(object sender, DevExpress.XtraEditors.Controls.ConvertEditValueEventArgs e)
        {
            ParseEditValue(e);
        }

        /// <summary>
        /// Delete with the whole text selected and Ctrl not held clears the value to null rather
        /// than to an empty string, and marks the key handled so the editor does no deletion of its
        /// own. A partial selection, an empty box, a disabled or read-only editor or Ctrl+Delete
        /// falls through to normal handling.
        /// </summary>
        void editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (editor.Enabled && !editor.Properties.ReadOnly && e.KeyCode == Keys.Delete && !e.Control && editor.Text.Length > 0 && editor.SelectionLength == editor.Text.Length)
            {
                editor.EditValue = null;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Sets the exception mode to NoAction, so a value that fails validation is not met with
        /// the editor's usual exception handling.
        /// </summary>
        void editor_InvalidValue(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
            ((DevExpress.XtraEditors.Controls.ExceptionEventArgs)e).ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.NoAction;
        }

        /// <summary>
        /// Each case converts only when the value is not already of the target type and the parse
        /// succeeds. In both cases it replaces e.Value and sets Handled. A failed parse leaves the
        /// value unchanged and Handled false.
        /// </summary>
        private void ParseEditValue(DevExpress.XtraEditors.Controls.ConvertEditValueEventArgs e)
        {
            if (e.Value == null)
            {
                return; //при вводе первого пробела.
            }
            else
            {
                switch (fieldType)
                {
                    case FieldType.String:
                        if (!(e.Value is String))
                        {
                            e.Value = e.Value.ToString() as string;
                            e.Handled = true;

                        }
                        break;
                    case FieldType.Integer:
                        long ivalue;
                        // NumberStyles.Number under the current culture allows group separators
                        // and signs. For example, "1,234" becomes 1234 where the comma is the
                        // group separator.
                        if ((!(e.Value is long)) && Int64.TryParse(e.Value.ToString() as string, NumberStyles.Number, CultureInfo.CurrentCulture, out ivalue))
                        {
                            e.Value = ivalue;
                            e.Handled = true;
                        }
                        break;
                    case FieldType.Float:
                        double dvalue;
                        // Float and Decimal use the default overloads, which also apply the
                        // current culture.
                        if ((!(e.Value is double)) && double.TryParse(e.Value.ToString() as string, out dvalue))
                        {
                            e.Value = dvalue;
                            e.Handled = true;
                        }
                        break;
                    case FieldType.Decimal:
                        decimal decvalue;
                        if ((!(e.Value is decimal)) && decimal.TryParse(e.Value.ToString() as string, out decvalue))
                        {
                            e.Value = decvalue;
                            e.Handled = true;
                        }
                        break;
                    case FieldType.Date:
                        DateTime DTvalue;
                        // The text must match mask.Mask exactly, so a changed edit mask changes
                        // what parses. Dates parse with the MiInfoEx culture rather than
                        // CurrentCulture.
                        if ((!(e.Value is DateTime)) && DateTime.TryParseExact(e.Value.ToString() as string, this.mask.Mask, MiInfoEx.MiInfoEx.cul_cur, System.Globalization.DateTimeStyles.NoCurrentDateDefault, out DTvalue))
                        {
                            e.Value = DTvalue;
                            e.Handled = true;
                        }
                        break;
                    case FieldType.Time:
                        DateTime Tvalue;
                        // With NoCurrentDateDefault, a time-only mask such as "HH:mm" turns
                        // "14:30" into 14:30 on DateTime.MinValue's date rather than on today's
                        // date.
                        if ((!(e.Value is DateTime)) && DateTime.TryParseExact(e.Value.ToString() as string, this.mask.Mask, MiInfoEx.MiInfoEx.cul_cur, System.Globalization.DateTimeStyles.NoCurrentDateDefault, out Tvalue))
                        {
                            e.Value = Tvalue;
                            e.Handled = true;
                        }
                        break;
                    case FieldType.DateTime:
                        DateTime DTTvalue;
                        if ((!(e.Value is DateTime)) && DateTime.TryParseExact(e.Value.ToString() as string, this.mask.Mask, MiInfoEx.MiInfoEx.cul_cur, System.Globalization.DateTimeStyles.NoCurrentDateDefault, out DTTvalue))
                        {
                            e.Value = DTTvalue;
                            e.Handled = true;
                        }
                        break;
                    case FieldType.Logical:
                        bool bvalue;
                        // bool.TryParse accepts only "true" or "false", in any letter case; "1" or
                        // "yes" stays unconverted.
                        if ((!(e.Value is bool)) && bool.TryParse(e.Value.ToString() as string, out bvalue))
                        {
                            e.Value = bvalue;
                            e.Handled = true;
                        }
                        break;
                    // Any other FieldType passes the value through untouched.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Hidden from the property grid and from XmlSerializer, since the control itself is not a
        /// setting.
        /// </summary>
        [Browsable(false), System.Xml.Serialization.XmlIgnore]
        public TextEdit Editor
        {
            get { return editor; }
        }

        [Browsable(false)]
        public string Name
        {
            get
            {
                return editor.Name;
            }
            set
            {
                editor.Name = value;
            }
        }

        public FieldType FieldType
        {
            get { return fieldType; }
            set
            {
                fieldType = value;
                // ShowZero has meaning only for numeric types, so switching to any other type
                // clears it.
                if (fieldType != FieldType.Integer && fieldType != FieldType.Float && fieldType != FieldType.Decimal) showZero = false;
            }
        }
        public bool ShouldSerializeFieldType()
        {
            return fieldType != def_FieldType;
        }

        public bool ShowZero
        {
            get { return showZero; }
            set { showZero = value; }
        }
        /// <summary>
        /// Persisted only when ShowZero is true on an Integer, Float or Decimal field.
        /// </summary>
        public bool ShouldSerializeShowZero()
        {
            return ((fieldType == FieldType.Decimal || fieldType == FieldType.Integer || fieldType == FieldType.Float) && showZero == true);
        }

        /// <summary>
        /// There is no backing field; the value lives on the editor, so it is lost with the editor
        /// on Dispose.
        /// </summary>
        public int MaxLength
        {
            get
            {
                return editor.Properties.MaxLength;
            }
            set
            {
                editor.Properties.MaxLength = value;
            }
        }
        /// <summary>
        /// Persisted only for String fields with a limit other than 0.
        /// </summary>
        public bool ShouldSerializeMaxLength()
        {
            return (fieldType == FieldType.String && editor.Properties.MaxLength != def_MaxLength);
        }

        public MyMask Mask
        {
            get { return mask; }
            // Stores the given wrapper, then copies seven mask settings onto the editor's existing
            // mask instead of replacing it.
            set
            {
                mask = value;
                // Copies the settings onto the editor's existing mask instead of replacing it. The
                // editor keeps its own mask object, and value is then pointed at it, so later edits
                // through value reach the editor.
                editor.Properties.Mask.MaskType = value.Inner.MaskType;
                editor.Properties.Mask.EditMask = value.Inner.EditMask;
                editor.Properties.Mask.ShowPlaceHolders = value.Inner.ShowPlaceHolders;
                editor.Properties.Mask.PlaceHolder = value.Inner.PlaceHolder;
                editor.Properties.Mask.AutoComplete = value.Inner.AutoComplete;
                editor.Properties.Mask.SaveLiteral = value.Inner.SaveLiteral;
                editor.Properties.Mask.UseMaskAsDisplayFormat = value.Inner.UseMaskAsDisplayFormat;
                // From here value wraps the editor's mask, so the object it held before is no
                // longer referenced by value.
                value.Inner = editor.Properties.Mask;
            }
        }
        /// <summary>
        /// Relies on MyMask.ToString; a wrapper whose text is non-empty is persisted.
        /// </summary>
        public bool ShouldSerializeMask()
        {
            return (mask.ToString() != "");
        }


        public MyFormatInfo DisplayFormat
        {
            get { return displayFormat; }
            // Follows the same copy-then-rebind order as the Mask setter.
            set
            {
                displayFormat = value;
                // Only the type and format string are copied onto the editor's FormatInfo, which
                // value then wraps.
                editor.Properties.DisplayFormat.FormatType = value.Inner.FormatType;
                editor.Properties.DisplayFormat.FormatString = value.Inner.FormatString;
                value.Inner = editor.Properties.DisplayFormat;
            }
        }
        /// <summary>
        /// Persisted when the display format wrapper's text is non-empty.
        /// </summary>
        public bool ShouldSerializeDisplayFormat()
        {
            return (displayFormat.ToString() != "");
        }

        /// <summary>
        /// Stored only; nothing in this class reads it.
        /// </summary>
        public bool SaveFormat
        {
            get { return saveFormat; }
            set
            {
                saveFormat = value;
            }
        }
        /// <summary>
        /// Persisted only for String fields, and only when set to false, because true is the
        /// default.
        /// </summary>
        public bool ShouldSerializeSaveFormat()
        {
            return (fieldType == FieldType.String && saveFormat != def_SaveFormat);
        }

    }
}
