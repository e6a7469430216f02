// Stand-in for the DevExpress.XtraGrid members that MapMngr's table dialog uses: a DataTable source is shown
// through its DefaultView sorted by the view's SortInfo; ForceInitialize; the view's focused row change, focused
// value, display text of a cell (a lookup's item text), row handle of a data source row, best fit, and the designer's options (kept).
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        /// <summary>Builds the columns and binds the data source now.</summary>
        public void ForceInitialize()
        {
            if (Columns.Count == 0)
                BuildColumns();
            ApplySort();
        }

        protected override void OnDataSourceChanged(EventArgs e)
        {
            ApplySort();
            KeepRelationMember();
            base.OnDataSourceChanged(e);
        }

        void ApplySort()
        {
            // Sorting works by setting the source table's DefaultView.Sort, so other bindings to
            // that view see the same order, while DevExpress sorts inside the grid. A SortInfo of
            // Name ascending then Age descending gives "[Name], [Age] DESC", and an empty SortInfo
            // leaves the last sort in place.
            var table = DataSource as DataTable;
            var view = View;
            if (table != null && view != null && view.SortInfo.Count > 0)
                table.DefaultView.Sort = string.Join(", ", view.SortInfo.Select(s => "[" + s.Column.FieldName + "]" +
                    (s.SortOrder == Data.ColumnSortOrder.Descending ? " DESC" : "")));
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public partial class OptionsColumn
    {
        public bool ShowCaption { get; set; } = true;
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsBehavior { public bool Editable { get; set; } = true; }

    public class GridOptionsFilter
    {
        public bool AllowColumnMRUFilterList { get; set; } = true;
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
    }

    public class GridOptionsFind { public bool AllowFindPanel { get; set; } = true; }

    public partial class GridOptionsCustomization
    {
        public bool AllowColumnResizing { get; set; } = true;
    }

    public partial class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
    }

    public partial class GridOptionsMenu
    {
        public bool ShowAutoFilterRowItem { get; set; } = true;
    }

    public partial class GridOptionsView
    {
        public bool ShowAutoFilterRow { get; set; }
    }

    public partial class GridView
    {
        int focused = GridControl.InvalidRowHandle;
        GridControl watched;

        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        public Rectangle CustomizationFormBounds { get; set; }

        FocusedRowChangedEventHandler focusedRowChanged;

        /// <summary>The focused row moved to another row.</summary>
        public event FocusedRowChangedEventHandler FocusedRowChanged
        {
            add
            {
                focusedRowChanged += value;
                // The view only starts following the grid when a handler is added while
                // GridControl is set, so handlers added earlier hear nothing until then;
                // DevExpress raises the event however it was subscribed.
                if (GridControl != null && watched != GridControl) {
                    watched = GridControl;
                    watched.CurrentCellChanged += (s, e) => {
                        int now = FocusedRowHandle;
                        if (now == focused)
                            return;
                        int prev = focused;
                        focused = now;
                        focusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, now));
                    };
                }
            }
            remove { focusedRowChanged -= value; }
        }

        /// <summary>The value of the focused cell, null without a focused row.</summary>
        public object FocusedValue { get { return GridControl?.CurrentCell?.Value; } }

        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            var rv = GetRow(rowHandle) as DataRowView;
            if (rv != null && column.ColumnEdit is RepositoryItemLookUpEdit lookUp && lookUp.DataSource is System.Collections.IEnumerable)
                return GridControl.LookUpText(lookUp, rv[column.FieldName]);
            return rv == null ? "" : Convert.ToString(rv[column.FieldName]);
        }

        /// <summary>The row handle of the data source's row number dataSourceIndex (DataTable sources).</summary>
        public int GetRowHandle(int dataSourceIndex)
        {
            var table = GridControl?.DataSource as DataTable;
            if (table == null)
                return dataSourceIndex;
            DataRow row = table.Rows[dataSourceIndex];
            for (int i = 0; i < RowCount; i++)
                if (GetDataRow(i) == row)
                    return i;
            return GridControl.InvalidRowHandle;
        }

        public void BestFitColumns()
        {
            GridControl?.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }
    }
}
