// Stand-in for DevExpress.XtraEditors.ComboBoxEdit (with RepositoryItemComboBox): a drop-down list of
// Properties.Items with the editor's other buttons beside it (ButtonClick tells which one was pressed).
// EditValueChanging may cancel a choice (the old item stays selected) or give another value (shown as an item),
// EditValueChanged follows an accepted one (and TextChanged, when the text shown is another).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemComboBox : RepositoryItem
    {
        internal RepositoryItemComboBox(ComboBox owner) { this.owner = owner; Items = new ComboBoxItemCollection(owner, this); }

        public ComboBoxItemCollection Items { get; }
        public TextEditStyles TextEditStyle { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    public partial class ComboBoxEdit : UserControl
    {
        readonly ComboBox combo = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        object value;
        bool reverting;

        public ComboBoxEdit()
        {
            Properties = new Repository.RepositoryItemComboBox(combo);
            Controls.Add(combo);
            combo.SelectedIndexChanged += Combo_SelectedIndexChanged;
            Height = combo.PreferredHeight;
        }

        public Repository.RepositoryItemComboBox Properties { get; }

        public event ChangingEventHandler EditValueChanging;
        public event EventHandler EditValueChanged;
        public event ButtonPressedEventHandler ButtonClick;

        public int SelectedIndex { get { return combo.SelectedIndex; } set { InCode(() => combo.SelectedIndex = value); } }
        public object SelectedItem { get { return combo.SelectedItem; } set { InCode(() => combo.SelectedItem = value); } }
        public object EditValue { get { return value; } set { InCode(() => combo.SelectedItem = value); } }

        /// <summary>The selected item's text; setting null or empty clears the choice.</summary>
        public override string Text
        {
            get { return value?.ToString() ?? ""; }
            set
            {
                if (string.IsNullOrEmpty(value))
                    InCode(() => combo.SelectedIndex = -1);
                else
                    InCode(() => combo.SelectedItem = value);
            }
        }

        void Combo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reverting)
                return;
            string text = Text;
            var args = new ChangingEventArgs(value, combo.SelectedItem);
            EditValueChanging?.Invoke(this, args);
            if (args.Cancel) {
                reverting = true;
                combo.SelectedIndex = value == null ? -1 : combo.Items.IndexOf(value);
                reverting = false;
                return;
            }
            value = args.NewValue;
            if (value != combo.SelectedItem) {
                // The handler gave another value: it is shown as an item of the list.
                reverting = true;
                if (!combo.Items.Contains(value))
                    combo.Items.Add(value);
                combo.SelectedItem = value;
                reverting = false;
            }
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            if (Text != text)
                OnTextChanged(EventArgs.Empty);
        }

        /// <summary>Adds a button for each editor button other than the drop-down.</summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            foreach (var eb in Properties.Buttons) {
                if (eb.Kind == ButtonPredefines.Combo || eb.Kind == ButtonPredefines.DropDown)
                    continue;
                var b = new Button { Dock = DockStyle.Right, Width = Height, Visible = eb.Visible, Text = eb.Kind == ButtonPredefines.Close ? "×" : eb.Caption };
                var button = eb;
                b.Click += (s, e) => ButtonClick?.Invoke(this, new ButtonPressedEventArgs(button));
                eb.Changed += (s, e) => b.Visible = button.Visible;
                Controls.Add(b);
            }
        }
    }
}
