// Stand-ins for the DevExpress.XtraEditors editors that MapMngr's dialogs use, each over the Windows Forms
// control of the same kind: CheckEdit (CheckBox), RadioGroup (radio buttons stacked in a panel, EditValue is
// the chosen item's value), ComboBoxEdit (ComboBox with Properties.Items), LookUpEdit (drop-down list over
// Properties.DataSource, EditValue is the chosen value), ListBoxControl (ListBox), MarqueeProgressBarControl
// (a marquee ProgressBar).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public partial class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties = new RepositoryItemCheckEdit(this); }

        public RepositoryItemCheckEdit Properties { get; }

        public object EditValue { get { return Checked; } set { Checked = Convert.ToBoolean(value); } }
    }

    public class RadioGroup : Panel
    {
        object value;

        public RadioGroup() { Properties = new RepositoryItemRadioGroup(this); Height = 48; }

        public RepositoryItemRadioGroup Properties { get; }

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return value; }
            set
            {
                this.value = value;
                foreach (Control c in Controls)
                    ((RadioButton)c).Checked = Equals(((RadioGroupItem)c.Tag).Value, value);
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal void Rebuild()
        {
            Controls.Clear();
            int y = 2;
            foreach (RadioGroupItem item in Properties.Items) {
                var rb = new RadioButton { Text = item.Description, Tag = item, Left = 4, Top = y, AutoSize = true, Enabled = !Properties.ReadOnly, Checked = Equals(item.Value, value) };
                rb.CheckedChanged += (s, e) => { if (rb.Checked && !Equals(value, item.Value)) EditValue = item.Value; };
                Controls.Add(rb);
                y += 22;
            }
        }
    }

    public partial class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit() { Properties = new RepositoryItemComboBox(this); }

        public RepositoryItemComboBox Properties { get; }
        public string ToolTip { get; set; }
    }

    public class LookUpEdit : ComboBox
    {
        public LookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Properties = new RepositoryItemLookUpEdit(this);
        }

        public RepositoryItemLookUpEdit Properties { get; }

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return SelectedItem; }
            set { SelectedItem = value; }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class ListBoxControl : ListBox, ISupportInitialize
    {
        public SortOrder SortOrder { get { return Sorted ? SortOrder.Ascending : SortOrder.None; } set { Sorted = value != SortOrder.None; } }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class MarqueeProgressBarControl : ProgressBar
    {
        public MarqueeProgressBarControl() { Style = ProgressBarStyle.Marquee; }

        public object EditValue { get; set; }
        public RepositoryItem Properties { get; } = new RepositoryItem();
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        public bool ReadOnly { get; set; }

        public virtual void BeginInit() { }
        public virtual void EndInit() { }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        readonly CheckBox owner;
        internal RepositoryItemCheckEdit(CheckBox owner) { this.owner = owner; }
        public string Caption { get { return owner.Text; } set { owner.Text = value; } }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        readonly RadioGroup owner;
        internal RepositoryItemRadioGroup(RadioGroup owner) { this.owner = owner; }
        public List<RadioGroupItem> Items { get; } = new List<RadioGroupItem>();
        public override void EndInit() { owner.Rebuild(); }
    }

    public partial class RepositoryItemComboBox : RepositoryItem
    {
        readonly ComboBox owner;
        internal RepositoryItemComboBox(ComboBox owner) { this.owner = owner; }
        public ComboBox.ObjectCollection Items { get { return owner.Items; } }
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public bool Sorted { get { return owner.Sorted; } set { owner.Sorted = value; } }
        public TextEditStyles TextEditStyle
        {
            get { return owner.DropDownStyle == ComboBoxStyle.DropDownList ? TextEditStyles.HideTextEditor : TextEditStyles.Standard; }
            set { owner.DropDownStyle = value == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
        }
    }

    public partial class RepositoryItemLookUpEdit : RepositoryItem
    {
        readonly ComboBox owner;
        internal RepositoryItemLookUpEdit(ComboBox owner) { this.owner = owner; }
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public string NullText { get; set; }
        public bool PopupSizeable { get; set; }

        public object DataSource
        {
            get { return owner.DataSource; }
            set
            {
                owner.Items.Clear();
                foreach (object o in (IEnumerable)value)
                    owner.Items.Add(o);
            }
        }
    }

    public class RepositoryItemImageComboBox : RepositoryItem
    {
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();
        public List<ImageComboBoxItem> Items { get; } = new List<ImageComboBoxItem>();
        public object SmallImages { get; set; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description) { Value = value; Description = description; }
        public object Value { get; }
        public string Description { get; }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value, int imageIndex) { Description = description; Value = value; ImageIndex = imageIndex; }
        public string Description { get; }
        public object Value { get; }
        public int ImageIndex { get; }
    }
}
