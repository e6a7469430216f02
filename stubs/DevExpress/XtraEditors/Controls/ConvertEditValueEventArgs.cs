// Stand-in for DevExpress.XtraEditors.Controls.ConvertEditValueEventArgs/Handler: the editor's text
// (Value) that a handler may replace with a typed value; Handled marks it converted.
using System;

namespace DevExpress.XtraEditors.Controls
{
    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);
    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);

    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
        public bool Handled { get; set; }
    }

    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionMode ExceptionMode { get; set; }
    }

    public enum ShowDropDown { SingleClick, DoubleClick, Never }
}
