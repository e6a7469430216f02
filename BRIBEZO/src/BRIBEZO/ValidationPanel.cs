/*
 * Shows validation results in a DevExpress grid bound to one DataTable that the constructor
 * builds. SetData refills that table from tuples, turning each severity into display text. The
 * grid columns find their data through FieldName, which must match the DataTable column names.
 * Renaming a column on one side only leaves its grid column empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml.Schema;

namespace BRIBEZO
{
    /// <summary>
    /// Панель "Проверка ФГИС ТП": список ошибок и предупреждений последнего экспорта в GML
    /// (таблица, уникальный идентификатор, сообщение, важность).
    /// </summary>
    public class ValidationPanel : DevExpress.XtraEditors.XtraUserControl
    {
        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DataTable dt;

        public ValidationPanel()
        {
            // These column names are the FieldName values the grid columns below bind to.
            dt = new DataTable("ERRORS");
            dt.Columns.Add("SEVERITY", typeof(string));
            dt.Columns.Add("TABLE", typeof(string));
            dt.Columns.Add("UUID", typeof(string));
            dt.Columns.Add("MESSAGE", typeof(string));

            gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            gridView.Columns.AddRange(new[] {
                new DevExpress.XtraGrid.Columns.GridColumn { Caption = "Важность", FieldName = "SEVERITY", Visible = true, VisibleIndex = 0, Width = 90 },
                new DevExpress.XtraGrid.Columns.GridColumn { Caption = "Таблица", FieldName = "TABLE", Visible = true, VisibleIndex = 1, Width = 120 },
                new DevExpress.XtraGrid.Columns.GridColumn { Caption = "Идентификатор", FieldName = "UUID", Visible = true, VisibleIndex = 2, Width = 150 },
                new DevExpress.XtraGrid.Columns.GridColumn { Caption = "Сообщение", FieldName = "MESSAGE", Visible = true, VisibleIndex = 3, Width = 400 } });
            grid = new DevExpress.XtraGrid.GridControl();
            grid.MainView = gridView;
            grid.Dock = DockStyle.Fill;
            grid.DataSource = dt;
            Controls.Add(grid);
        }

        /// <summary>Строки проверки; null очищает список.</summary>
        public void SetData(List<Tuple<string, string, string, XmlSeverityType>> data)
        {
            // The rows are cleared first, so each call replaces the list instead of adding to it;
            // null or an empty list leaves the grid empty.
            dt.Rows.Clear();
            // Tuple order: Item1 is the table, Item2 the identifier, Item3 the message and Item4
            // the severity. Any severity other than Error is shown as "Предупреждение". Values are
            // added in the table's column order: SEVERITY, TABLE, UUID, MESSAGE.
            if (data != null)
                foreach (var d in data)
                    dt.Rows.Add(d.Item4 == XmlSeverityType.Error ? "Ошибка" : "Предупреждение", d.Item1, d.Item2, d.Item3);
            grid.DataSource = dt;
        }
    }
}
