/*
 * Lets the user pick, for each database table, a map manager group and a layer title, and writes
 * the chosen pairs to a SQLite file. On load, it reads the groups over the current connection with
 * SQL chosen by provider type and binds them as the choices of the group combo column. It then
 * fills a grid-bound table with one row per listed database table, with no group and the table
 * name as title. Save is enabled once a file path is entered; it commits the pending cell edit,
 * rewrites the file's GROUPS table and closes the dialog with OK.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace BRIBEZO.GenerateMaps
{
    /// <summary>
    /// Выбор групп слоёв для создания карт: каждой таблице Терпланирования сопоставляется группа
    /// менеджера карт (XWOR, ISGROUP); соответствие сохраняется в файл групп
    /// (таблица GROUPS: ID_GROUP, TABLENAM, TITLE), который читает FrmGenerateMaps.
    /// </summary>
    public class FrmSelectGroups : XtraForm
    {
        private ButtonEdit txt_group;
        private SaveFileDialog sfd_file;
        private DataGridView grid;
        private SimpleButton btn_Apply;
        /// <summary>
        /// Grid data source; ID_GROUP stays DBNull until a group is chosen, and only rows with a
        /// group are saved.
        /// </summary>
        private DataTable dtGroups = new DataTable("GROUPS");

        public FrmSelectGroups()
        {
            InitializeComponent();
            dtGroups.Columns.Add("TABLENAM", typeof(string));
            // Same type as the ID_ITEM values the combo column is bound to, so a stored value
            // finds its group name in the list.
            dtGroups.Columns.Add("ID_GROUP", typeof(long));
            dtGroups.Columns.Add("TITLE", typeof(string));
            // The save dialog is set not to prompt on overwrite, so an existing file can be picked
            // and its GROUPS table replaced.
            txt_group.ButtonClick += (s, e) => { if (sfd_file.ShowDialog(this) == DialogResult.OK) txt_group.EditValue = sfd_file.FileName; };
            txt_group.TextChanged += (s, e) => btn_Apply.Enabled = !string.IsNullOrWhiteSpace(txt_group.Text);
            // Mono не переводит имя группы, выбранное в списке ячейки, в её ID_ITEM: значение берётся из списка,
            // и правка ячейки завершается (иначе каждая попытка уйти из ячейки снова приводит сюда).
            grid.DataError += (s, e) => { var cb = grid.EditingControl as ComboBox; if (cb != null) { grid[e.ColumnIndex, e.RowIndex].Value = cb.SelectedValue; grid.CancelEdit(); } };
            btn_Apply.Click += (s, e) =>
            {
                try
                {
                    // Pushes a combo choice still open in a cell into dtGroups before Save reads
                    // it.
                    grid.EndEdit();
                    Save(txt_group.Text);
                    // Closes the modal dialog with OK; on an error it is not set, and the form
                    // stays open.
                    DialogResult = DialogResult.OK;
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                LoadData();
            }
            catch (Exception ex)
            {
                // Load errors are shown with their full stack trace, and the grid stays empty.
                XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Таблицы базы (без служебных) и группы менеджера карт.</summary>
        internal void LoadData()
        {
            var cn = RalveVio.MiHost.DBConnection;
            if (cn == null || cn.State != ConnectionState.Open)
                throw new Exception("Требуется подключение");
            DataTable xwor = new DataTable();
            string sql;
            // Only the SQL differs by provider: ODBC and Oracle read MAPMNGR.XWOR, others read the
            // MAPMNGR_XWOR table; ODBC tests ISGROUP as a boolean, the others compare it to 1, and
            // each returns ID_ITEM and NAME sorted by name.
            switch (cn.ProviderType)
            {
                case RalveVio.DBConnectionNet.DBProviderType.Odbc:
                    // ID_GROUP, как и ID_ITEM в SQLite, целое Int64.
                    sql = "SELECT CAST(\"ID_ITEM\" AS bigint) \"ID_ITEM\", \"NAME\" FROM \"MAPMNGR\".\"XWOR\" WHERE \"ISGROUP\" ORDER BY \"NAME\"";
                    break;
                case RalveVio.DBConnectionNet.DBProviderType.Oracle:
                    sql = "SELECT ID_ITEM, NAME FROM MAPMNGR.XWOR WHERE ISGROUP=1 ORDER BY NAME";
                    break;
                default:
                    sql = "SELECT ID_ITEM, NAME FROM \"MAPMNGR_XWOR\" WHERE ISGROUP=1 ORDER BY NAME";
                    break;
            }
            using (DbCommand cmd = cn.CreateCommand(sql))
            using (DbDataReader rd = cmd.ExecuteReader())
                xwor.Load(rd);
            var col = (DataGridViewComboBoxColumn)grid.Columns["ID_GROUP"];
            col.DataSource = xwor;
            col.ValueMember = "ID_ITEM";
            col.DisplayMember = "NAME";
            dtGroups.Rows.Clear();
            // Skips names whose fourth character is an underscore, MAPMNGR_ tables, names with a
            // dot and the listed metadata tables: ROADS is kept, STL_ROADS and MAPMNGR_XWOR are
            // dropped, and a three-letter name passes the length check.
            foreach (string t in cn.GetSchema("Tables").AsEnumerable().Select(dr => dr["TABLE_NAME"].ToString())
                .Where(s => !(s.Length >= 4 && s.Substring(3, 1) == "_") && !s.StartsWith("MAPMNGR_") && !s.Contains(".") && s != "geometry_columns" && s != "spatial_ref_sys" && s != "MAPINFO_MAPCATALOG" && s != "fdo_columns" && s != "sqlite_sequence")
                .OrderBy(s => s))
                dtGroups.Rows.Add(t, DBNull.Value, t);
            // Bound after filling; with AutoGenerateColumns off, only the three declared columns
            // show, matched by DataPropertyName.
            grid.DataSource = dtGroups;
        }

        /// <summary>Пишет выбранные соответствия (строки с группой) в файл групп.</summary>
        internal void Save(string file)
        {
            // Opening creates the file when it does not exist yet.
            using (SQLiteConnection cn = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = file }.ConnectionString))
            {
                cn.Open();
                using (SQLiteTransaction tr = cn.BeginTransaction())
                {
                    // TABLENAM is the primary key, matching the one row per table in dtGroups.
                    new SQLiteCommand("CREATE TABLE IF NOT EXISTS GROUPS (ID_GROUP INTEGER, TABLENAM TEXT PRIMARY KEY, TITLE TEXT)", cn, tr).ExecuteNonQuery();
                    // The old mapping is wiped in the same transaction, so after Commit the file
                    // holds exactly the rows chosen now, and a failure before Commit leaves the
                    // old contents.
                    new SQLiteCommand("DELETE FROM GROUPS", cn, tr).ExecuteNonQuery();
                    foreach (DataRow r in dtGroups.Rows.Cast<DataRow>().Where(r => r["ID_GROUP"] != DBNull.Value))
                    {
                        var cmd = new SQLiteCommand("INSERT INTO GROUPS (ID_GROUP, TABLENAM, TITLE) VALUES (@id, @t, @title)", cn, tr);
                        cmd.Parameters.AddWithValue("@id", r["ID_GROUP"]);
                        cmd.Parameters.AddWithValue("@t", r["TABLENAM"]);
                        cmd.Parameters.AddWithValue("@title", r["TITLE"]);
                        cmd.ExecuteNonQuery();
                    }
                    tr.Commit();
                }
            }
        }

        private void InitializeComponent()
        {
            txt_group = new ButtonEdit();
            sfd_file = new SaveFileDialog();
            grid = new DataGridView();
            btn_Apply = new SimpleButton();
            sfd_file.Filter = "SQLite (*.sqlite)|*.sqlite";
            sfd_file.OverwritePrompt = false;
            txt_group.Dock = DockStyle.Top;
            grid.Dock = DockStyle.Fill;
            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = false;
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "TABLENAM", DataPropertyName = "TABLENAM", HeaderText = "Таблица", ReadOnly = true, Width = 150 });
            grid.Columns.Add(new DataGridViewComboBoxColumn { Name = "ID_GROUP", DataPropertyName = "ID_GROUP", HeaderText = "Группа", Width = 200 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "TITLE", DataPropertyName = "TITLE", HeaderText = "Название слоя", Width = 150 });
            btn_Apply.Text = "Сохранить";
            btn_Apply.Enabled = false;
            btn_Apply.Dock = DockStyle.Bottom;
            Controls.Add(grid);
            Controls.Add(txt_group);
            Controls.Add(btn_Apply);
            ClientSize = new System.Drawing.Size(520, 400);
            StartPosition = FormStartPosition.CenterParent;
            Text = "Группы слоёв Терпланирования";
        }
    }
}
