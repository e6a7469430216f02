// Stand-ins for the DevExpress.XtraGrid members that BRIBEZO's dialogs use: the grid's key hook (ProcessGridKey,
// raised before the grid handles a key) and FocusedView, the view's data rows (GetDataRow, GetFocusedDataRow),
// row selection (MultiSelect, GetSelectedRows, SelectedRowsCount, ClearSelection, SelectionChanged,
// DeleteSelectedRows), MoveFirst and RefreshData, and a BindingSource source over a relation of another BindingSource
// (the grid sets back the relation that Mono drops). The grid has no new-item row and no in-place editors, so
// InitNewRow and CustomRowCellEdit are never raised; the column and view options that set them are kept.
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        BindingSource relationSource;
        string relationMember;

        /// <summary>Mono's BindingSource drops its DataMember (a relation) when it is given as DataSource another
        /// BindingSource that is still initializing, as in the designer's code; the grid over it sets the member back.</summary>
        void KeepRelationMember()
        {
            if (relationSource != null)
                relationSource.DataMemberChanged -= RelationSource_DataMemberChanged;
            relationSource = DataSource as BindingSource;
            if (relationSource == null)
                return;
            relationMember = relationSource.DataMember;
            relationSource.DataMemberChanged += RelationSource_DataMemberChanged;
        }

        void RelationSource_DataMemberChanged(object sender, EventArgs e)
        {
            var source = (BindingSource)sender;
            if (source.DataMember != "")
                relationMember = source.DataMember;
            else if (!string.IsNullOrEmpty(relationMember) && source.DataSource is ISupportInitializeNotification parent && !parent.IsInitialized)
                source.DataMember = relationMember;
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public partial class GridColumn
    {
        public Data.ColumnSortOrder SortOrder { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum NewItemRowPosition { None, Top, Bottom }
    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }

    public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);

    public class InitNewRowEventArgs : EventArgs
    {
        public InitNewRowEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
    }

    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem item) { RowHandle = rowHandle; Column = column; RepositoryItem = item; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public partial class GridOptionsView
    {
        public NewItemRowPosition NewItemRowPosition { get; set; }
        public bool ShowDetailButtons { get; set; } = true;
    }

    public partial class GridOptionsSelection
    {
        public GridMultiSelectMode MultiSelectMode { get; set; }
    }

    public partial class GridView
    {
        public event InitNewRowEventHandler InitNewRow;
        public event CustomRowCellEditEventHandler CustomRowCellEdit;

        public DataRow GetFocusedDataRow()
        {
            return GetDataRow(FocusedRowHandle);
        }

        public void DeleteSelectedRows()
        {
            foreach (DataRow r in GetSelectedRows().Select(GetDataRow).Where(r => r != null).ToList())
                r.Delete();
        }

        public void MoveFirst()
        {
            FocusedRowHandle = 0;
        }

        public void RefreshData()
        {
            GridControl?.Refresh();
        }
    }
}
