/*
 * Shows a value list table in an editable grid inside a modal OK/Cancel dialog. New rows are
 * numbered on from the current highest number. The OK button commits the cell being edited, and
 * Data commits the table's row changes before handing the table back.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace LayoutPropertyControl
{
    /// <summary>
    /// Edits the value list of a simple combo: one row per value with its number, value and, when
    /// keys are used, its key. The table passed in is edited; Data gives it back after OK. A new row
    /// gets the next free number.
    /// </summary>
    public class ValuesEditorForm : Form
    {
        private readonly DataTable data;
        private readonly int idCol;
        private readonly DataGridView grid;

        public ValuesEditorForm(DataTable data, int idCol, int valCol, int keyCol, bool useKeys)
        {
            this.data = data;
            this.idCol = idCol;
            Text = LocAttr.GetString(LocAttr.LayoutNames.ltEditorValues_d);
            Width = 400;
            Height = 350;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;

            // New rows take their number from the id column's auto-increment, seeded one past the
            // highest number: ids 1, 2 and 5 give a seed of 6.
            data.Columns[idCol].AutoIncrement = true;
            data.Columns[idCol].AutoIncrementSeed = NextId();
            grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.DataSource = data;
            // The grid's columns exist only after binding, so their headers are set here, by the
            // same indexes the table's columns use.
            grid.DataBindingComplete += delegate
            {
                grid.Columns[idCol].HeaderText = "№";
                grid.Columns[idCol].ReadOnly = true;
                grid.Columns[valCol].HeaderText = LocAttr.GetString(LocAttr.LayoutNames.ltEditorValues);
                grid.Columns[valCol].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                grid.Columns[keyCol].HeaderText = LocAttr.GetString(LocAttr.LayoutNames.ltEditorTableKeyColumn);
                grid.Columns[keyCol].Visible = useKeys;
            };

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            // Laid out right to left, Cancel, which is added first, sits at the right edge and OK
            // sits to its left.
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 34;
            Button cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "ОК", DialogResult = DialogResult.OK };
            // Commits the cell being edited, so a value still being typed when OK is pressed
            // reaches the table.
            ok.Click += delegate { grid.EndEdit(); };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.Add(grid);
            Controls.Add(buttons);
        }

        private int NextId()
        {
            // Deleted rows and empty ids are skipped, so an empty table gives 1.
            int max = 0;
            foreach (DataRow dr in data.Rows)
                if (dr.RowState != DataRowState.Deleted && dr[idCol] != DBNull.Value)
                    max = Math.Max(max, Convert.ToInt32(dr[idCol]));
            return max + 1;
        }

        /// <summary>The edited values.</summary>
        public DataTable Data
        {
            get
            {
                // Commits pending changes: rows marked deleted leave the table and the other rows
                // become Unchanged.
                data.AcceptChanges();
                return data;
            }
        }
    }
}
