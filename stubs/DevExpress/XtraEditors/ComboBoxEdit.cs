// Stand-in for DevExpress.XtraEditors.ComboBoxEdit and RepositoryItemComboBox/ComboBoxItemCollection:
// a Windows Forms ComboBox whose list is Properties.Items (sorted by the items' own comparison when
// Sorted is set). With TextEditStyle DisableTextEditor the text cannot be typed, only picked; text
// set in code may be a value outside the list. ReadOnly keeps the value from being changed.
using System;
using System.Collections;
using System.Collections.Generic;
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

        /// <summary>The list shown after Properties.Items changed.</summary>
        internal void Reload(IEnumerable<object> items)
        {
            object value = SelectedIndex >= 0 ? SelectedItem : null;
            InCode(() => {
                Items.Clear();
                foreach (var item in items)
                    Items.Add(item);
                if (value != null)
                    SelectedIndex = Items.IndexOf(value);
            });
        }
    }

    public class RepositoryItemComboBox
    {
        readonly ComboBoxEdit owner;
        bool readOnly;
        int updateCount;

        public RepositoryItemComboBox(ComboBoxEdit owner)
        {
            this.owner = owner;
            Items = new ComboBoxItemCollection(this);
        }

        public ComboBoxItemCollection Items { get; }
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

        public void BeginUpdate() { updateCount++; }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0)
                Changed();
        }

        internal void Changed()
        {
            if (updateCount > 0 || Items.Updating)
                return;
            var list = new List<object>(Items.List);
            if (Sorted)
                list.Sort(Comparer.Default.Compare);
            owner.Reload(list);
        }
    }

    public class ComboBoxItemCollection
    {
        readonly RepositoryItemComboBox properties;
        int updateCount;
        internal readonly List<object> List = new List<object>();

        internal ComboBoxItemCollection(RepositoryItemComboBox properties)
        {
            this.properties = properties;
        }

        internal bool Updating { get { return updateCount > 0; } }
        public int Count { get { return List.Count; } }
        public object this[int index] { get { return List[index]; } }

        public int Add(object item)
        {
            List.Add(item);
            properties.Changed();
            return List.Count - 1;
        }

        public void Clear()
        {
            List.Clear();
            properties.Changed();
        }

        /// <summary>Where the item stands in the list as shown (sorted when Sorted is set).</summary>
        public int IndexOf(object item)
        {
            var list = new List<object>(List);
            if (properties.Sorted)
                list.Sort(Comparer.Default.Compare);
            return list.IndexOf(item);
        }

        public void BeginUpdate() { updateCount++; }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0)
                properties.Changed();
        }
    }
}
