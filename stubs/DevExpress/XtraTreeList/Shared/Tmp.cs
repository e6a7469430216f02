// TEMPORARY until branch devx lands: minimal editor types the tree needs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace DevExpress.XtraEditors
{
    public class TextEdit : TextBox
    {
        public object EditValue { get { return Text; } set { Text = Convert.ToString(value); IsModified = false; } }
        public bool IsModified { get; set; }
        protected override void OnTextChanged(EventArgs e) { IsModified = true; base.OnTextChanged(e); }
    }
    public static class XtraMessageBox
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(owner, text, caption, buttons, icon); }
    }
}
namespace DevExpress.XtraEditors.Controls
{
    public enum ExceptionMode { DisplayError, ThrowException, NoAction, Ignore }
    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Valid { get; set; } = true;
        public string ErrorText { get; set; } = "Invalid Value";
    }
    public class InvalidValueExceptionEventArgs : EventArgs
    {
        public InvalidValueExceptionEventArgs(string errorText, object value) { ErrorText = errorText; Value = value; }
        public string ErrorText { get; set; }
        public object Value { get; private set; }
        public string WindowCaption { get; set; } = "Error";
        public ExceptionMode ExceptionMode { get; set; }
    }
}
namespace DevExpress.Utils.Menu
{
    public class DXPopupMenu { public List<object> Items { get; } = new List<object>(); }
}
namespace DevExpress.Utils
{
    public class ImageCollection { public List<Image> Images { get; } = new List<Image>(); }
}
