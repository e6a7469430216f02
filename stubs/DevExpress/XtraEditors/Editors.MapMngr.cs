// Stand-ins for the DevExpress.XtraEditors editors that MapMngr's dialogs use, each over the Windows Forms
// control of the same kind: RadioGroup (radio buttons stacked in a panel, EditValue is
// the chosen item's value), ListBoxControl (ListBox; a bound list is shown sorted by sorting it); ComboBoxEdit.ToolTip; CheckEdit's Properties initialised
// by the designer. LookUpEdit is in LookUpEdit.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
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

    public partial class ComboBoxEdit
    {
        readonly ToolTip tip = new ToolTip();

        public string ToolTip { get { return tip.GetToolTip(combo); } set { tip.SetToolTip(combo, value); } }
    }

    public partial class RepositoryItemCheckEdit : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class ListBoxControl : ListBox, ISupportInitialize
    {
        SortOrder sortOrder;

        public SortOrder SortOrder { get { return sortOrder; } set { sortOrder = value; Sorted = value != SortOrder.None && DataSource == null; } }

        // Mono's ListBox sorts the shown names of a bound list but SelectedValue follows the list's own order: the
        // bound list is given sorted by its shown text instead, so each name keeps its own value.
        public new object DataSource
        {
            get { return base.DataSource; }
            set
            {
                var items = value as IList;
                if (items != null && sortOrder != SortOrder.None)
                {
                    Sorted = false;
                    var sorted = items.Cast<object>().OrderBy(GetItemText, StringComparer.CurrentCulture).ToList();
                    if (sortOrder == SortOrder.Descending)
                        sorted.Reverse();
                    value = sorted;
                }
                base.DataSource = value;
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemLookUpEdit
    {
        public bool PopupSizeable { get; set; } = true;
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        readonly RadioGroup owner;
        internal RepositoryItemRadioGroup(RadioGroup owner) { this.owner = owner; }
        public List<RadioGroupItem> Items { get; } = new List<RadioGroupItem>();
        public override void EndInit() { owner.Rebuild(); }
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

}
