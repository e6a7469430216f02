// Stand-in for DevExpress.XtraEditors.CheckEdit (with Repository.RepositoryItemCheckEdit): a Windows Forms
// CheckBox whose EditValue is its Checked state and whose Properties.Caption is its text.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties = new RepositoryItemCheckEdit(this);
        }

        public RepositoryItemCheckEdit Properties { get; }

        public object EditValue
        {
            get { return Checked; }
            set { Checked = Convert.ToBoolean(value); }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckEdit : ISupportInitialize
    {
        readonly CheckBox owner;

        internal RepositoryItemCheckEdit(CheckBox owner)
        {
            this.owner = owner;
        }

        public string Caption { get { return owner.Text; } set { owner.Text = value; } }

        public void BeginInit() { owner.SuspendLayout(); }
        public void EndInit() { owner.ResumeLayout(); }
    }
}
