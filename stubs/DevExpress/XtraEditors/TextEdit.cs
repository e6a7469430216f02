// Stand-in for DevExpress.XtraEditors.TextEdit: a Windows Forms TextBox with the DevExpress
// Properties and the EditValueChanging (cancellable) / EditValueChanged events.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public partial class TextEdit : TextBox, BaseEdit
    {
        readonly RepositoryItemTextEdit properties;
        string value = "";
        bool reverting;

        public TextEdit()
        {
            properties = CreateProperties();
        }

        protected virtual RepositoryItemTextEdit CreateProperties() { return new RepositoryItemTextEdit(this); }

        public RepositoryItemTextEdit Properties { get { return properties; } }

        /// <summary>The value (any type); the text shows it through Properties.DisplayFormat. After the
        /// user edits the text, validation turns the text back into a value (ParseEditValue).</summary>
        public object EditValue
        {
            get { return IsModified ? ParseText() : editValue; }
            set { editValue = value; Text = FormatValue(value); IsModified = false; }
        }

        /// <summary>Whether the text changed since EditValue was last set.</summary>
        public bool IsModified { get; set; }

        public event ChangingEventHandler EditValueChanging;
        public event EventHandler EditValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            if (reverting)
                return;
            var args = new ChangingEventArgs(value, Text);
            EditValueChanging?.Invoke(this, args);
            if (args.Cancel) {
                reverting = true;
                Text = value;
                reverting = false;
                return;
            }
            value = Text;
            IsModified = true;
            base.OnTextChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (!properties.AllowFocused)
                Parent?.SelectNextControl(this, true, true, true, true);
        }
    }
}
