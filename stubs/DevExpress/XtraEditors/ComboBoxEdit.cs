// Stand-in for DevExpress.XtraEditors.ComboBoxEdit and RepositoryItemComboBox/ComboBoxItemCollection:
// a Windows Forms ComboBox whose list is Properties.Items (in the items' own order, IComparable, when
// Sorted is set). With TextEditStyle DisableTextEditor the text cannot be typed, only picked; text set in
// code may be a value outside the list. ReadOnly keeps the value from being changed.
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : ComboBox, BaseEdit
    {
        bool byCode;

        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox(this);
            DropDownStyle = ComboBoxStyle.DropDown;
        }

        public RepositoryItemComboBox Properties { get; }
        public bool IsModified { get; set; }
        public object OldEditValue { get; private set; }

        public object EditValue
        {
            get { return SelectedIndex >= 0 ? SelectedItem : (Text == "" ? null : Text); }
            set
            {
                int index = value == null ? -1 : Items.IndexOf(value);
                InCode(() => { SelectedIndex = index; if (index < 0) Text = Convert.ToString(value); });
            }
        }

        public new int SelectedIndex
        {
            get { return base.SelectedIndex; }
            set { InCode(() => base.SelectedIndex = value); }
        }

        public new string Text
        {
            get { return base.Text; }
            set { InCode(() => base.Text = value); }
        }

        void InCode(Action action)
        {
            bool was = byCode;
            byCode = true;
            try { action(); IsModified = false; }
            finally { byCode = was; }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (!byCode)
                IsModified = true;
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnDropDown(EventArgs e)
        {
            OldEditValue = EditValue;
            base.OnDropDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (Properties.ReadOnly || Properties.TextEditStyle != TextEditStyles.Standard)
                e.Handled = true;
            base.OnKeyPress(e);
        }

        internal ObjectCollection List { get { return base.Items; } }
    }

    public class RepositoryItemComboBox
    {
        readonly ComboBoxEdit owner;
        bool readOnly;

        public RepositoryItemComboBox(ComboBoxEdit owner)
        {
            this.owner = owner;
            Items = new ComboBoxItemCollection(owner, this);
        }

        public ComboBoxItemCollection Items { get; }
        /// <summary>Items are kept in the order of their own comparison (IComparable).</summary>
        public bool Sorted { get; set; }
        public TextEditStyles TextEditStyle { get; set; }
        public ShowDropDown ShowDropDown { get; set; }
        public DefaultBoolean AllowNullInput { get; set; }

        /// <summary>A read-only combo box keeps its value: its list does not open.</summary>
        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; owner.Enabled = !value; }
        }

        public void BeginUpdate() { owner.BeginUpdate(); }
        public void EndUpdate() { owner.EndUpdate(); }
    }

    /// <summary>The list of a ComboBoxEdit; a sorted list puts each added item in its place.</summary>
    public class ComboBoxItemCollection
    {
        readonly ComboBoxEdit owner;
        readonly RepositoryItemComboBox properties;

        internal ComboBoxItemCollection(ComboBoxEdit owner, RepositoryItemComboBox properties)
        {
            this.owner = owner;
            this.properties = properties;
        }

        public int Count { get { return owner.List.Count; } }
        public object this[int index] { get { return owner.List[index]; } }

        public int Add(object item)
        {
            int index = owner.List.Count;
            if (properties.Sorted)
                while (index > 0 && Comparer.Default.Compare(owner.List[index - 1], item) > 0)
                    index--;
            owner.List.Insert(index, item);
            return index;
        }

        public void Clear() { owner.List.Clear(); }
        public int IndexOf(object item) { return owner.List.IndexOf(item); }
        public void BeginUpdate() { owner.BeginUpdate(); }
        public void EndUpdate() { owner.EndUpdate(); }
    }
}
