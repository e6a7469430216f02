// Stand-in for DevExpress.XtraGrid.Columns.GridColumn (with OptionsColumn, GridColumnCollection and
// GridColumnSortInfo): a column of a GridView bound to a field of the rows; the GridControl shows it
// as a DataGridView column (picture, lookup or text by its ColumnEdit).
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraGrid.Columns
{
    public partial class OptionsColumn
    {
        internal GridColumn Column;
        bool allowEdit = true, readOnly;

        public bool AllowEdit { get { return allowEdit; } set { allowEdit = value; Column?.Apply(); } }
        public bool ReadOnly { get { return readOnly; } set { readOnly = value; Column?.Apply(); } }
        public bool AllowFocus { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; }
        public bool FixedWidth { get; set; }
    }

    public partial class GridColumn : Component
    {
        public GridColumn() { OptionsColumn.Column = this; }

        public string Caption { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public string FieldName { get; set; }
        /// <summary>
        /// The grid never reads MaxWidth when it builds its columns, so no width limit applies
        /// here, unlike DevExpress, where a non-zero MaxWidth caps how wide the column can be.
        /// </summary>
        public int MaxWidth { get; set; }
        public int MinWidth { get; set; }
        public string Name { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public ColumnSortMode SortMode { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; } = 75;

        /// <summary>The DataGridView column that shows this column.</summary>
        internal DataGridViewColumn GridColumnView { get; set; }

        internal void Apply()
        {
            if (GridColumnView != null)
                GridColumnView.ReadOnly = !OptionsColumn.AllowEdit || OptionsColumn.ReadOnly;
        }
    }

    public class GridColumnCollection : List<GridColumn>
    {
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }
}
