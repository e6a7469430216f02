// Stand-in for DevExpress.XtraEditors.GridLookUpEdit: a drop-down list of the rows of
// Properties.DataSource showing DisplayMember; EditValue is the chosen row's ValueMember and
// GetSelectedDataRow the chosen row. QueryPopUp is raised before the list drops down. (The grid with
// Properties.View's columns that DevExpress shows in the drop-down is not stood in: the list shows the
// display text only.)
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class GridLookUpEdit : ComboBox
    {
        public GridLookUpEdit()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public RepositoryItemGridLookUpEdit Properties { get; } = new RepositoryItemGridLookUpEdit();

        public event CancelEventHandler QueryPopUp;
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return SelectedIndex < 0 ? null : SelectedValue; }
            set { if (value == null) SelectedIndex = -1; else SelectedValue = value; }
        }

        public object GetSelectedDataRow() { return SelectedItem; }

        /// <summary>Binds the list once the properties are set.</summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (DataSource == null && Properties.DataSource != null) {
                DisplayMember = Properties.DisplayMember;
                ValueMember = Properties.ValueMember;
                DataSource = Properties.DataSource;
                SelectedIndex = -1;
            }
        }

        protected override void OnDropDown(EventArgs e)
        {
            QueryPopUp?.Invoke(this, new CancelEventArgs());
            base.OnDropDown(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
