// Stands in for DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs: the value of an
// in-place editor being validated; a handler may refuse it (Valid = false).
using System;

namespace DevExpress.XtraEditors.Controls
{
    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; } = "Неверное значение";
    }
}
