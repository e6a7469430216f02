// Stands in for DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs and ExceptionMode: what
// follows a refused editor value (show the error, throw, keep the editor open, or drop the value).
using System;

namespace DevExpress.XtraEditors.Controls
{
    public enum ExceptionMode { DisplayError, ThrowException, NoAction, Ignore }

    public class InvalidValueExceptionEventArgs : ExceptionEventArgs
    {
        public InvalidValueExceptionEventArgs(string errorText, object value)
        {
            ErrorText = errorText;
            Value = value;
        }

        public string ErrorText { get; set; }
        public object Value { get; private set; }
        public string WindowCaption { get; set; } = "Ошибка";
    }
}
