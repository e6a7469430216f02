// Stand-in for DevExpress.XtraGrid.Views.Grid.GridView (with its option groups and event args): the
// columns and row operations of a GridControl (rows by handle = row index, selection, focus, hit
// tests) and the events the control raises for it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    public partial class GridOptionsCustomization
    {
        /// <summary>
        /// These options are only stored and nothing shown reads them, while in DevExpress they let
        /// the user move, filter, group, hide and sort columns.
        /// </summary>
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    public partial class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
    }

    public partial class GridOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    public partial class GridOptionsView
    {
        internal GridView View;
        bool rowAutoHeight;

        /// <summary>Rows as high as their pictures; setting it true measures the rows again.</summary>
        public bool RowAutoHeight { get { return rowAutoHeight; } set { rowAutoHeight = value; if (value) View?.GridControl?.UpdateRowHeights(); } }
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowColumnHeaders { get; set; } = true;
    }

    public class RowHeightEventArgs : EventArgs
    {
        public RowHeightEventArgs(int rowHandle, int rowHeight) { RowHandle = rowHandle; RowHeight = rowHeight; }
        public int RowHandle { get; }
        public int RowHeight { get; set; }
    }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridHitInfo hitInfo, Point point) { HitInfo = hitInfo; Point = point; }
        public GridHitInfo HitInfo { get; }
        /// <summary>The point in the grid's client coordinates.</summary>
        public Point Point { get; }
    }

    public class ColumnHeaderCustomDrawEventArgs : EventArgs
    {
        public ColumnHeaderCustomDrawEventArgs(GridColumn column, HeaderObjectInfoArgs info, Graphics graphics)
        {
            Column = column; Info = info; Graphics = graphics;
        }
        public GridColumn Column { get; }
        public HeaderObjectInfoArgs Info { get; }
        public Graphics Graphics { get; }
        public ObjectPainter Painter { get; } = new ObjectPainter();
    }

    public partial class GridView : BaseView
    {
        public GridView() { OptionsView.View = this; }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public List<GridColumnSortInfo> SortInfo { get; } = new List<GridColumnSortInfo>();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public DrawFocusRectStyle FocusRectStyle { get; set; }

        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseMove;
        public event EventHandler SelectionChanged;
        public event EventHandler<RowHeightEventArgs> CalcRowHeight;
        public event EventHandler<PopupMenuShowingEventArgs> PopupMenuShowing;
        public event EventHandler<ColumnHeaderCustomDrawEventArgs> CustomDrawColumnHeader;

        public override void EndInit()
        {
            GridControl?.BuildColumns();
        }

        public int RowCount => GridControl?.Rows.Count ?? 0;
        public int SelectedRowsCount => GridControl?.SelectedRows.Count ?? 0;

        public object GetRow(int rowHandle)
        {
            var grid = GridControl;
            if (grid == null || rowHandle < 0 || rowHandle >= grid.Rows.Count)
                return null;
            return grid.Rows[rowHandle].DataBoundItem;
        }

        public DataRow GetDataRow(int rowHandle)
        {
            return (GetRow(rowHandle) as DataRowView)?.Row;
        }

        /// <summary>Handles of the selected rows, ascending.</summary>
        public int[] GetSelectedRows()
        {
            if (GridControl == null)
                return new int[0];
            return GridControl.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();
        }

        public void SelectRow(int rowHandle)
        {
            if (GridControl != null && rowHandle >= 0 && rowHandle < GridControl.Rows.Count)
                GridControl.Rows[rowHandle].Selected = true;
        }

        public void ClearSelection()
        {
            GridControl?.ClearSelection();
        }

        public int FocusedRowHandle
        {
            get { return GridControl?.CurrentCell?.RowIndex ?? GridControl.InvalidRowHandle; }
            set
            {
                var grid = GridControl;
                if (grid == null || value < 0 || value >= grid.Rows.Count)
                    return;
                var cell = grid.Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                if (cell != null && grid.CurrentCell != cell) {
                    var selected = GetSelectedRows();
                    grid.CurrentCell = cell;
                    // Moving the focus keeps the selection that was made.
                    foreach (var r in selected)
                        SelectRow(r);
                }
            }
        }

        /// <summary>The first row shown at the top of the grid.</summary>
        public int TopRowIndex
        {
            get { return GridControl == null ? 0 : Math.Max(0, GridControl.FirstDisplayedScrollingRowIndex); }
            set
            {
                if (GridControl != null && GridControl.Rows.Count > 0)
                    GridControl.FirstDisplayedScrollingRowIndex = Math.Max(0, Math.Min(GridControl.Rows.Count - 1, value));
            }
        }

        public GridHitInfo CalcHitInfo(Point pt)
        {
            var info = new GridHitInfo { HitPoint = pt };
            if (GridControl == null)
                return info;
            var hit = GridControl.HitTest(pt.X, pt.Y);
            // Only row and row-header hits are filled in, so a point over a column header or empty
            // space gives an info with none of them set, while DevExpress also reports headers,
            // columns and other areas.
            if (hit.RowIndex >= 0 && (hit.Type == DataGridViewHitTestType.Cell || hit.Type == DataGridViewHitTestType.RowHeader)) {
                info.InRow = true;
                info.InRowCell = hit.Type == DataGridViewHitTestType.Cell;
                info.RowHandle = hit.RowIndex;
            }
            return info;
        }

        /// <summary>Passes the editor's value to the row.</summary>
        public void PostEditor()
        {
            GridControl?.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        public void UpdateCurrentRow()
        {
            GridControl?.EndEdit();
        }

        internal void RaiseMouseDown(MouseEventArgs e) { MouseDown?.Invoke(this, e); }
        internal void RaiseMouseMove(MouseEventArgs e) { MouseMove?.Invoke(this, e); }
        internal void RaiseSelectionChanged() { SelectionChanged?.Invoke(this, EventArgs.Empty); }
        internal void RaisePopupMenuShowing(PopupMenuShowingEventArgs e) { PopupMenuShowing?.Invoke(this, e); }
        internal void RaiseCustomDrawColumnHeader(ColumnHeaderCustomDrawEventArgs e) { CustomDrawColumnHeader?.Invoke(this, e); }

        /// <summary>
        /// This is called only while RowAutoHeight is on, from the grid's row measuring, while
        /// DevExpress raises CalcRowHeight whether or not RowAutoHeight is set. A handler that
        /// leaves RowHeight alone keeps the measured height.
        /// </summary>
        internal int RaiseCalcRowHeight(int rowHandle, int height)
        {
            var e = new RowHeightEventArgs(rowHandle, height);
            CalcRowHeight?.Invoke(this, e);
            return e.RowHeight;
        }
    }
}
