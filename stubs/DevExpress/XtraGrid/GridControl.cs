// Stand-in for DevExpress.XtraGrid.GridControl (with GridLevelNode and ColumnSortMode): a Windows Forms
// DataGridView that shows the rows of its DataSource in the columns of its MainView (a GridView):
// pictures for RepositoryItemPictureEdit columns, a drop-down list for RepositoryItemLookUpEdit
// columns (its EditValueChanging may cancel a choice), text otherwise. Whole rows are selected; row
// handles are row indexes. The open editor is closed when rows of the data source are added, deleted or
// moved. Mouse, key, selection, row height, header drawing and context menu events go to the view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public enum ColumnSortMode { Default, Value, DisplayText, Custom }

    public class GridLevelNode
    {
        public string RelationName { get; set; }
        public List<GridLevelNode> Nodes { get; } = new List<GridLevelNode>();
    }

    public partial class GridControl : DataGridView
    {
        public const int InvalidRowHandle = int.MinValue;
        BaseView mainView;
        ComboBox editCombo;
        CurrencyManager dataManager;
        bool rowsChanging;

        public GridControl()
        {
            AutoGenerateColumns = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            RowHeadersVisible = false;
            BackgroundColor = SystemColors.Window;
            EditMode = DataGridViewEditMode.EditOnEnter;
        }

        public GridLevelNode LevelTree { get; } = new GridLevelNode();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public BaseView FocusedView => mainView;

        public BaseView MainView
        {
            get { return mainView; }
            set { mainView = value; if (value != null) value.GridControl = this; BuildColumns(); }
        }

        GridView View => mainView as GridView;

        /// <summary>Raised for each key before the grid handles it; Handled stops it.</summary>
        public event KeyEventHandler ProcessGridKey;

        /// <summary>Makes the DataGridView columns from the view's visible columns.</summary>
        internal void BuildColumns()
        {
            var view = View;
            if (view == null)
                return;
            Columns.Clear();
            MultiSelect = view.OptionsSelection.MultiSelect;
            ColumnHeadersVisible = view.OptionsView.ShowColumnHeaders;
            foreach (var col in view.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex)) {
                DataGridViewColumn dc;
                if (col.ColumnEdit is RepositoryItemPictureEdit)
                    dc = new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Normal, DefaultCellStyle = { NullValue = null } };
                else if (col.ColumnEdit is RepositoryItemLookUpEdit)
                    dc = new DataGridViewComboBoxColumn { DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing };
                else
                    dc = new DataGridViewTextBoxColumn();
                dc.DataPropertyName = col.FieldName;
                dc.HeaderText = col.Caption ?? col.FieldName;
                dc.Name = col.Name;
                dc.Tag = col;
                dc.SortMode = DataGridViewColumnSortMode.NotSortable;
                dc.Width = col.Width;
                if (col.MinWidth > 0)
                    dc.MinimumWidth = col.MinWidth;
                dc.Resizable = col.OptionsColumn.AllowSize && !col.OptionsColumn.FixedWidth ? DataGridViewTriState.True : DataGridViewTriState.False;
                col.GridColumnView = dc;
                col.Apply();
                Columns.Add(dc);
            }
            if (Columns.Count > 0)
                Columns[Columns.Count - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        /// <summary>With RowAutoHeight each row is as high as its pictures, as the view's CalcRowHeight allows.</summary>
        internal void UpdateRowHeights()
        {
            var view = View;
            if (view == null || !view.OptionsView.RowAutoHeight)
                return;
            for (int r = 0; r < Rows.Count; r++) {
                int h = RowTemplate.Height;
                foreach (DataGridViewCell cell in Rows[r].Cells)
                    if (cell.Value is Image img)
                        h = Math.Max(h, img.Height + 4);
                h = view.RaiseCalcRowHeight(r, h);
                if (Rows[r].Height != h)
                    Rows[r].Height = h;
            }
        }

        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            WatchDataManager();
            UpdateRowHeights();
        }

        /// <summary>Follows the rows of the bound list: its manager tells of them before the grid moves its own rows.</summary>
        void WatchDataManager()
        {
            var manager = DataSource == null || BindingContext == null ? null : BindingContext[DataSource, DataMember] as CurrencyManager;
            if (manager == dataManager)
                return;
            if (dataManager != null)
                dataManager.ItemChanged -= DataManager_ItemChanged;
            dataManager = manager;
            if (manager != null)
                manager.ItemChanged += DataManager_ItemChanged;
        }

        void DataManager_ItemChanged(object sender, ItemChangedEventArgs e)
        {
            // Index -1: rows were added, deleted or moved (not one row's values changed).
            if (e.Index != -1 || !IsCurrentCellInEditMode)
                return;
            CancelEdit();
            // The grid moves its current cell while it follows the change: the editor stays closed until the next click.
            rowsChanging = true;
            BeginInvoke((Action)(() => rowsChanging = false));
        }

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            e.Cancel = rowsChanging;
            base.OnCellBeginEdit(e);
        }

        protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
        {
            base.OnRowsAdded(e);
            UpdateRowHeights();
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            View?.RaiseSelectionChanged();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            ProcessGridKey?.Invoke(this, e);
            if (!e.Handled)
                base.OnKeyDown(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            View?.RaiseMouseDown(e);
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            View?.RaiseMouseMove(e);
            base.OnMouseMove(e);
            ToolTipController.DefaultController.Check(this, e.Location);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right && View != null)
                View.RaisePopupMenuShowing(new PopupMenuShowingEventArgs(View.CalcHitInfo(e.Location), e.Location));
        }

        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
        {
            // A value that the lookup list does not hold is shown empty.
            e.ThrowException = false;
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            var view = View;
            if (e.RowIndex == -1 && e.ColumnIndex >= 0 && view != null) {
                var col = (GridColumn)Columns[e.ColumnIndex].Tag;
                var sort = view.SortInfo.FirstOrDefault(s => s.Column == col);
                var info = new HeaderObjectInfoArgs { Bounds = e.CellBounds };
                if (sort != null)
                    info.InnerElements.Add(new DrawElementInfo(new SortedShapeObjectInfoArgs()));
                view.RaiseCustomDrawColumnHeader(new ColumnHeaderCustomDrawEventArgs(col, info, e.Graphics));
                var glyph = sort != null && info.InnerElements.Any(i => i.ElementInfo is SortedShapeObjectInfoArgs)
                    ? (sort.SortOrder == Data.ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.Ascending)
                    : SortOrder.None;
                if (Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection != glyph)
                    Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = glyph;
            }
            else if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && PaintCell(e))
                return;
            base.OnCellPainting(e);
        }

        /// <summary>A lookup cell shows the display text of its value's item, a picture cell nothing for no picture.</summary>
        bool PaintCell(DataGridViewCellPaintingEventArgs e)
        {
            var edit = ((GridColumn)Columns[e.ColumnIndex].Tag).ColumnEdit;
            string text = null;
            if (edit is RepositoryItemLookUpEdit lookUp && lookUp.DataSource is IEnumerable)
                text = LookUpText(lookUp, e.Value);
            else if (!(edit is RepositoryItemPictureEdit && e.Value == null))
                return false;
            bool selected = Rows[e.RowIndex].Selected;
            using (var back = new SolidBrush(selected ? SystemColors.Highlight : e.CellStyle.BackColor))
                e.Graphics.FillRectangle(back, e.CellBounds);
            e.Paint(e.CellBounds, DataGridViewPaintParts.Border);
            if (!string.IsNullOrEmpty(text))
                TextRenderer.DrawText(e.Graphics, text, e.CellStyle.Font, e.CellBounds,
                    selected ? SystemColors.HighlightText : e.CellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            e.Handled = true;
            return true;
        }

        /// <summary>The display text of the lookup's item whose value is the given one, empty without such an item.</summary>
        internal static string LookUpText(RepositoryItemLookUpEdit lookUp, object value)
        {
            var item = ((IEnumerable)lookUp.DataSource).Cast<object>().FirstOrDefault(i => Equals(TypeDescriptor.GetProperties(i)[lookUp.ValueMember]?.GetValue(i), value));
            return Convert.ToString(item == null ? null : TypeDescriptor.GetProperties(item)[lookUp.DisplayMember]?.GetValue(item));
        }

        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            base.OnEditingControlShowing(e);
            if (editCombo != null)
                editCombo.SelectionChangeCommitted -= EditCombo_SelectionChangeCommitted;
            editCombo = e.Control as ComboBox;
            var cell = CurrentCell;
            if (editCombo != null && cell != null && ((GridColumn)Columns[cell.ColumnIndex].Tag).ColumnEdit is RepositoryItemLookUpEdit lookUp
                && lookUp.DataSource is IEnumerable items) {
                // The drop-down lists the lookup's items and starts at the cell's value.
                editCombo.DataSource = null;
                editCombo.DisplayMember = lookUp.DisplayMember;
                editCombo.ValueMember = lookUp.ValueMember;
                editCombo.DataSource = items as IList ?? items.Cast<object>().ToList(); // a binding source keeps its rows' properties
                if (cell.Value != null)
                    editCombo.SelectedValue = cell.Value;
                editCombo.SelectionChangeCommitted += EditCombo_SelectionChangeCommitted;
            }
        }

        void EditCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var cell = CurrentCell;
            if (cell == null || !(((GridColumn)Columns[cell.ColumnIndex].Tag).ColumnEdit is RepositoryItemLookUpEdit lookUp))
                return;
            var args = new ChangingEventArgs(cell.Value, editCombo.SelectedValue);
            lookUp.RaiseEditValueChanging(args);
            if (args.Cancel) {
                CancelEdit();
                return;
            }
            lookUp.RaiseEditValueChanged();
        }
    }
}
