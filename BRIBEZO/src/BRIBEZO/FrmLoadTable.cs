/*
 * Copies rows from an open MapInfo table into a database table through a dialog that is reused
 * rather than recreated. Each time the form is shown, it refills the source list with
 * non-temporary MapInfo tables and the destination list with tables of the current connection. The
 * Load button stays disabled until both boxes hold text. Load matches destination column names
 * against the source's columns, reads the source data while driving the progress bar, and inserts
 * the rows in one transaction; the click handler then shows the row count or the error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using RalveVio;

namespace BRIBEZO
{
    /// <summary>
    /// Загрузка таблицы MapInfo в базу Терпланирования: значения колонок открытой таблицы MapInfo
    /// добавляются строками в одноимённые колонки выбранной таблицы базы (одной транзакцией).
    /// </summary>
    public class FrmLoadTable : XtraForm
    {
        private ComboBoxEdit cmb_Src;
        private ComboBoxEdit cmb_Dst;
        private SimpleButton btn_Load;
        private SimpleButton btn_Close;
        /// <summary>
        /// Progress bar driven by Load's callbacks: its maximum is set once, and its value is
        /// updated as source rows are read.
        /// </summary>
        private ProgressBarControl pg;
        private LabelControl lbl_Src;
        private LabelControl lbl_Dst;

        public FrmLoadTable()
        {
            InitializeComponent();
            btn_Load.Click += (s, e) =>
            {
                try
                {
                    // Load throws on a missing connection, on tables with no shared columns, or on
                    // a failed insert; each such failure lands in the error box below instead of
                    // leaving the handler.
                    int n = Load(cmb_Src.Text, cmb_Dst.Text);
                    XtraMessageBox.Show(this, string.Format("Загружено строк: {0}", n), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
            btn_Close.Click += (s, e) => Hide();
            cmb_Src.TextChanged += (s, e) => DoEnabled();
            cmb_Dst.TextChanged += (s, e) => DoEnabled();
        }

        /// <summary>
        /// Runs on every text change of either box, so typing a name and picking one from the list
        /// both count; whitespace-only text keeps the button disabled.
        /// </summary>
        void DoEnabled()
        {
            btn_Load.Enabled = !string.IsNullOrWhiteSpace(cmb_Src.Text) && !string.IsNullOrWhiteSpace(cmb_Dst.Text);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Lists are rebuilt only when the form becomes visible, so tables opened or created
            // since the last showing appear.
            if (!Visible)
                return;
            try
            {
                // Открытые таблицы MapInfo (кроме временных) и таблицы базы
                cmb_Src.Properties.Items.Clear();
                // The second column of each returned row is taken as the table name.
                foreach (DataRow r in MiHost.MB.GetTables(new MbCommands.GetTablesParameters(
                    new MbCommands.GetTablesParameters.TableFilter(MbCommands.GetTablesParameters.TableCondition.TAB_INFO_TEMP(false)),
                    MbCommands.GetTablesParameters.TableInfoColumns.TAB_INFO_NAME)).Rows)
                    cmb_Src.Properties.Items.Add(r[1]);
                // The destination list is cleared before the connection check, so with no open
                // connection it stays empty while the source list is already filled.
                cmb_Dst.Properties.Items.Clear();
                DBConnectionNet cn = MiHost.DBConnection;
                if (cn == null || cn.State != ConnectionState.Open)
                    throw new Exception("Требуется подключение");
                foreach (DataRow r in cn.GetSchema("Tables").Rows)
                    cmb_Dst.Properties.Items.Add(r["TABLE_NAME"]);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Копирует строки таблицы MapInfo src в таблицу базы dst по колонкам с одинаковыми именами;
        /// возвращает число добавленных строк.
        /// </summary>
        internal int Load(string src, string dst)
        {
            DBConnectionNet cn = MiHost.DBConnection;
            if (cn == null || cn.State != ConnectionState.Open)
                throw new Exception("Требуется подключение");
            string[] dstCols;
            // A query that matches no rows still exposes the destination's column names through
            // the reader.
            using (DbCommand cmd = cn.CreateCommand("SELECT * FROM " + dst + " WHERE 0=1"))
            using (DbDataReader rd = cmd.ExecuteReader())
                dstCols = Enumerable.Range(0, rd.FieldCount).Select(i => rd.GetName(i)).ToArray();
            Dictionary<string, MbCommands.MiColumnInfo> srcCols = MiHost.MB.GetTableColumnsInfo(src);
            // Keeps destination order and only names the source also has: destination {ID, NAME,
            // AREA} and source {NAME, AREA, CODE} give cols = {NAME, AREA}.
            string[] cols = dstCols.Where(c => srcCols.ContainsKey(c)).ToArray();
            if (cols.Length == 0)
                throw new Exception(string.Format("У таблиц '{0}' и '{1}' нет общих колонок", src, dst));

            // Source columns are requested in the order of cols, so column i of dt feeds parameter
            // @p i below; the progress callback pumps the message loop so the bar repaints during
            // the read.
            DataTable dt = MiHost.MB.GetTableData(src, v => { pg.EditValue = v; Application.DoEvents(); return true; }, m => pg.Properties.Maximum = m,
                cols.Select(c => srcCols[c].ColumnName).ToArray());
            // If any insert throws, the transaction is disposed without Commit, and no row of this
            // load stays in the table.
            using (DbTransaction tr = cn.Provider.BeginTransaction())
            {
                using (DbCommand cmd = cn.Provider.CreateCommand())
                {
                    cmd.Transaction = tr;
                    // With cols {NAME, AREA} and dst T this builds INSERT INTO T (NAME, AREA)
                    // VALUES (@p0, @p1); the parameters are created once, and only their values
                    // change per row.
                    cmd.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", dst, string.Join(", ", cols),
                        string.Join(", ", cols.Select((c, i) => "@p" + i)));
                    for (int i = 0; i < cols.Length; i++)
                    {
                        DbParameter p = cmd.CreateParameter();
                        p.ParameterName = "@p" + i;
                        cmd.Parameters.Add(p);
                    }
                    foreach (DataRow r in dt.Rows)
                    {
                        for (int i = 0; i < cols.Length; i++)
                            cmd.Parameters[i].Value = r[i] == DBNull.Value || (string)r[i] == "" ? DBNull.Value : r[i];
                        cmd.ExecuteNonQuery();
                    }
                }
                tr.Commit();
            }
            // Each row of dt is inserted once, so this is the number of inserted rows.
            return dt.Rows.Count;
        }

        private void InitializeComponent()
        {
            lbl_Src = new LabelControl();
            lbl_Dst = new LabelControl();
            cmb_Src = new ComboBoxEdit();
            cmb_Dst = new ComboBoxEdit();
            btn_Load = new SimpleButton();
            btn_Close = new SimpleButton();
            pg = new ProgressBarControl();
            lbl_Src.Text = "Таблица MapInfo:";
            lbl_Src.Location = new System.Drawing.Point(12, 15);
            cmb_Src.Location = new System.Drawing.Point(130, 12);
            cmb_Src.Size = new System.Drawing.Size(250, 20);
            lbl_Dst.Text = "Таблица базы:";
            lbl_Dst.Location = new System.Drawing.Point(12, 41);
            cmb_Dst.Location = new System.Drawing.Point(130, 38);
            cmb_Dst.Size = new System.Drawing.Size(250, 20);
            pg.Location = new System.Drawing.Point(12, 68);
            pg.Size = new System.Drawing.Size(368, 18);
            btn_Load.Text = "Загрузить";
            btn_Load.Enabled = false;
            btn_Load.Location = new System.Drawing.Point(224, 96);
            btn_Load.Size = new System.Drawing.Size(75, 23);
            btn_Close.Text = "Закрыть";
            btn_Close.Location = new System.Drawing.Point(305, 96);
            btn_Close.Size = new System.Drawing.Size(75, 23);
            Controls.AddRange(new Control[] { lbl_Src, cmb_Src, lbl_Dst, cmb_Dst, pg, btn_Load, btn_Close });
            ClientSize = new System.Drawing.Size(392, 131);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Загрузить таблицу";
        }

        /// <summary>
        /// Other close reasons, such as application exit or Windows shutdown, let the form close
        /// for real.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Форма одна на сеанс: закрытие только прячет её
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
