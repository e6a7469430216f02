// Stand-in for DevExpress.XtraEditors.ComboBoxEdit, RepositoryItemComboBox and ComboBoxItemCollection
// (the members MiInfoEx uses; the list keeps what the other callers use: Insert, RemoveAt, AddRange): the editor's value as a BaseEdit (IsModified is set by the user's choice,
// not by the code's), SelectedIndexChanged and KeyDown from the list, a read-only editor that keeps its
// value, and a list that, when Sorted, keeps its items in their own order (IComparable).
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public partial class ComboBoxEdit : BaseEdit
    {
        bool byCode, hooked;
        object lastValue;
        EventHandler selectedIndexChanged;

        public bool IsModified { get; set; }
        public object OldEditValue { get; private set; }

        public event EventHandler SelectedIndexChanged
        {
            add { Hook(); selectedIndexChanged += value; }
            remove { selectedIndexChanged -= value; }
        }

        void InCode(Action action)
        {
            bool was = byCode;
            byCode = true;
            try { action(); IsModified = false; }
            finally { byCode = was; }
        }

        void Hook()
        {
            if (hooked)
                return;
            hooked = true;
            combo.KeyDown += (s, e) => OnKeyDown(e);
            combo.SelectedIndexChanged += (s, e) =>
            {
                if (!byCode && Properties.ReadOnly) {
                    InCode(() => combo.SelectedItem = lastValue);
                    return;
                }
                OldEditValue = lastValue;
                lastValue = combo.SelectedItem;
                if (!byCode)
                    IsModified = true;
                selectedIndexChanged?.Invoke(this, e);
            };
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemComboBox
    {
        readonly ComboBox owner;

        /// <summary>Items kept in their own order (IComparable).</summary>
        public bool Sorted { get; set; }
        public ShowDropDown ShowDropDown { get; set; }
        public DefaultBoolean AllowNullInput { get; set; }

        public void BeginUpdate() { owner.BeginUpdate(); }
        public void EndUpdate() { owner.EndUpdate(); }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public class ComboBoxItemCollection : IEnumerable
    {
        readonly ComboBox owner;
        readonly Repository.RepositoryItemComboBox properties;

        internal ComboBoxItemCollection(ComboBox owner, Repository.RepositoryItemComboBox properties)
        {
            this.owner = owner;
            this.properties = properties;
        }

        public int Count { get { return owner.Items.Count; } }
        public object this[int index] { get { return owner.Items[index]; } }

        /// <summary>Adds the item; in a sorted list at its place.</summary>
        public int Add(object item)
        {
            int index = owner.Items.Count;
            if (properties.Sorted)
                while (index > 0 && Comparer.Default.Compare(owner.Items[index - 1], item) > 0)
                    index--;
            owner.Items.Insert(index, item);
            return index;
        }

        public void AddRange(ICollection items)
        {
            foreach (var item in items)
                Add(item);
        }

        public void Insert(int index, object item) { owner.Items.Insert(index, item); }
        public void RemoveAt(int index) { owner.Items.RemoveAt(index); }
        public void Clear() { owner.Items.Clear(); }
        public int IndexOf(object item) { return owner.Items.IndexOf(item); }
        public void BeginUpdate() { owner.BeginUpdate(); }
        public void EndUpdate() { owner.EndUpdate(); }
        public IEnumerator GetEnumerator() { return owner.Items.GetEnumerator(); }
    }
}
