// Stand-in for DevExpress.XtraEditors.CheckEdit and RepositoryItemCheckEdit: a Windows Forms CheckBox
// whose EditValue is its check state; a click by the user marks it modified.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class CheckEdit : CheckBox, BaseEdit
    {
        bool byCode;

        public CheckEdit()
        {
            Properties = new RepositoryItemCheckEdit(this);
        }

        public RepositoryItemCheckEdit Properties { get; }
        public bool IsModified { get; set; }
        public object OldEditValue { get; private set; }

        public object EditValue
        {
            get { return Checked; }
            set
            {
                byCode = true;
                try { Checked = value != null && Convert.ToBoolean(value); IsModified = false; }
                finally { byCode = false; }
            }
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (!byCode) {
                OldEditValue = !Checked;
                IsModified = true;
            }
            base.OnCheckedChanged(e);
        }
    }

    public partial class RepositoryItemCheckEdit
    {
        readonly CheckBox owner;

        public RepositoryItemCheckEdit(CheckBox owner)
        {
            this.owner = owner;
        }

        public string Caption { get { return owner.Text; } set { owner.Text = value; } }
        /// <summary>A read-only check box does not change when clicked.</summary>
        public bool ReadOnly { get { return !owner.AutoCheck; } set { owner.AutoCheck = !value; } }
    }
}
