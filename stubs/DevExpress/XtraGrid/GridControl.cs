// Stand-in for DevExpress.XtraGrid.GridControl with its GridView, GridColumn and sort info: a Windows Forms
// DataGridView that shows the visible columns of its main view (by VisibleIndex, bound by FieldName) over the
// DataSource, a DataTable shown through its DefaultView sorted by the view's SortInfo. Row handles are row
// positions in the grid; no grouping, filter row or in-place editors.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.XtraGrid
{
    public partial class GridControl : DataGridView, ISupportInitialize
    {
        BaseView mainView;
        object dataSource;

        public GridControl()
        {
            AutoGenerateColumns = false;
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            MultiSelect = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            BackgroundColor = SystemColors.Window;
        }

        public BaseView MainView
        {
            get { return mainView; }
            set { mainView = value; if (value != null) value.GridControl = this; }
        }

        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();

        public new object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; ForceInitialize(); }
        }

        public void BeginInit() { }
        public void EndInit() { ForceInitialize(); }

        /// <summary>Builds the columns of the main view and binds the data source.</summary>
        public void ForceInitialize()
        {
            var view = mainView as GridView;
            if (view == null)
                return;
            if (Columns.Count == 0)
                foreach (GridColumn c in view.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
                    Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = c.FieldName, HeaderText = c.OptionsColumn.ShowCaption ? c.Caption : "", Width = c.Width, Name = c.FieldName });
            var table = dataSource as DataTable;
            if (table != null)
                table.DefaultView.Sort = string.Join(", ", view.SortInfo.Select(s => "[" + s.Column.FieldName + "]" + (s.SortOrder == Data.ColumnSortOrder.Descending ? " DESC" : "")));
            object source = table != null ? table.DefaultView : dataSource;
            if (base.DataSource != source)
                base.DataSource = source;
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool FixedWidth { get; set; }
        public bool ShowCaption { get; set; } = true;
    }

    public partial class GridColumn
    {
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public string Name { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; } = 75;
        public int MaxWidth { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, Data.ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public Data.ColumnSortOrder SortOrder { get; }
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

    public class BaseView : Component, ISupportInitialize
    {
        GridControl grid;

        public GridControl GridControl
        {
            get { return grid; }
            set { if (grid != value) { grid = value; OnGridChanged(); } }
        }

        public string Name { get; set; }

        protected virtual void OnGridChanged() { }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    public class GridOptionsBehavior { public bool Editable { get; set; } = true; }
    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; }
        public bool AllowColumnResizing { get; set; }
        public bool AllowFilter { get; set; }
        public bool AllowGroup { get; set; }
        public bool AllowQuickHideColumns { get; set; }
    }
    public class GridOptionsFilter
    {
        public bool AllowColumnMRUFilterList { get; set; }
        public bool AllowFilterEditor { get; set; }
        public bool AllowMRUFilterList { get; set; }
    }
    public class GridOptionsFind { public bool AllowFindPanel { get; set; } }
    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; }
        public bool ShowAutoFilterRowItem { get; set; }
    }
    public partial class GridOptionsView
    {
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool ShowIndicator { get; set; }
    }

    /// <summary>Whether the focused row is highlighted (the grid shows the highlight only while both are on).</summary>
    public partial class GridOptionsSelection
    {
        readonly GridView view;
        bool focusedRow = true;
        internal GridOptionsSelection(GridView view) { this.view = view; }
        public bool EnableAppearanceFocusedCell { get; set; }
        public bool EnableAppearanceFocusedRow { get { return focusedRow; } set { focusedRow = value; view.UpdateHighlight(); } }
        public bool EnableAppearanceHideSelection { get; set; }
    }

    public partial class GridView : BaseView
    {
        DrawFocusRectStyle focusRectStyle = DrawFocusRectStyle.RowFocus;

        public GridView() { OptionsSelection = new GridOptionsSelection(this); }

        public List<GridColumn> Columns { get; } = new List<GridColumn>();
        public List<GridColumnSortInfo> SortInfo { get; } = new List<GridColumnSortInfo>();
        public Rectangle CustomizationFormBounds { get; set; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsSelection OptionsSelection { get; }
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public event FocusedRowChangedEventHandler FocusedRowChanged;

        public DrawFocusRectStyle FocusRectStyle
        {
            get { return focusRectStyle; }
            set { focusRectStyle = value; UpdateHighlight(); }
        }

        protected override void OnGridChanged()
        {
            int prev = -1;
            GridControl.SelectionChanged += (s, e) => {
                int cur = FocusedRowHandle;
                if (cur == prev)
                    return;
                int p = prev;
                prev = cur;
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(p, cur));
            };
        }

        internal void UpdateHighlight()
        {
            if (GridControl == null)
                return;
            bool on = focusRectStyle != DrawFocusRectStyle.None && OptionsSelection.EnableAppearanceFocusedRow;
            GridControl.DefaultCellStyle.SelectionBackColor = on ? SystemColors.Highlight : SystemColors.Window;
            GridControl.DefaultCellStyle.SelectionForeColor = on ? SystemColors.HighlightText : SystemColors.WindowText;
        }

        public int RowCount { get { return GridControl?.Rows.Count ?? 0; } }

        public int FocusedRowHandle
        {
            get { return GridControl?.CurrentRow?.Index ?? -1; }
            set
            {
                if (GridControl != null && value >= 0 && value < GridControl.Rows.Count && GridControl.Columns.Count > 0)
                    GridControl.CurrentCell = GridControl.Rows[value].Cells[0];
            }
        }

        /// <summary>The value of the focused cell, null without a focused row.</summary>
        public object FocusedValue { get { return GridControl?.CurrentCell?.Value; } }

        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < RowCount ? GridControl.Rows[rowHandle].DataBoundItem : null;
        }

        /// <summary>The row handle of the data source's row number dataSourceIndex (DataTable sources).</summary>
        public int GetRowHandle(int dataSourceIndex)
        {
            var table = GridControl?.DataSource as DataTable;
            if (table == null)
                return dataSourceIndex;
            DataRow row = table.Rows[dataSourceIndex];
            for (int i = 0; i < RowCount; i++)
                if ((GetRow(i) as DataRowView)?.Row == row)
                    return i;
            return -1;
        }

        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            var rv = GetRow(rowHandle) as DataRowView;
            return rv == null ? "" : Convert.ToString(rv[column.FieldName]);
        }

        public void BestFitColumns()
        {
            GridControl?.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }
    }
}
