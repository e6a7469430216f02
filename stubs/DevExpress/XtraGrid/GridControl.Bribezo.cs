// Stand-ins for the DevExpress.XtraGrid members that BRIBEZO's dialogs use: the grid's key hook (ProcessGridKey,
// raised before the grid handles a key) and FocusedView, the view's data rows (GetDataRow, GetFocusedDataRow),
// row selection (MultiSelect, GetSelectedRows, SelectedRowsCount, ClearSelection, SelectionChanged,
// DeleteSelectedRows), MoveFirst and RefreshData. The grid has no new-item row and no in-place editors, so
// InitNewRow and CustomRowCellEdit are never raised; the column and view options that set them are kept.
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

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
