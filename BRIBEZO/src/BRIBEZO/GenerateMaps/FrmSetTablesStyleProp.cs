/*
 * Lets the user link each database table to an "STL_" dictionary table and pair their columns; the
 * links are stored in the UST_TABLES and UST_FIELDS tables on the server. When the form is shown,
 * a background task reads the server schema (LoadDB) and the saved links (LoadDS) into a new
 * DS_Styles, and the UI thread then binds it to the grids. The upper grid edits table links, and
 * the lower grid edits the column pairs of the focused link, with each lookup list filtered to
 * that row's table and dictionary. The Auto button rebuilds all links from matching column names,
 * and Apply writes pending changes back through the adapters LoadDS created. The adapters, table
 * names and bLoadError are set by LoadDS and read by btn_Apply_Click, so Apply depends on a load
 * having run first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using System.Data.SQLite;
using RalveVio;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using System.Text.RegularExpressions;
using System.Data.Odbc;
using static RalveVio.DBConnectionNet;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;
using System.Dynamic;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;

namespace BRIBEZO.GenerateMaps {
    public partial class FrmSetTablesStyleProp : DevExpress.XtraEditors.XtraForm {
        /// <summary>
        /// Only wires event handlers here; the grids have no data until OnShown swaps in the loaded
        /// dataset.
        /// </summary>
        public FrmSetTablesStyleProp() {
            InitializeComponent();

            // Rows that already exist (handle >= 0) show TABLENAM in a read-only editor, so a
            // table can be chosen only in the new-item row and an existing link's key cannot be
            // edited in the grid.
            gridView.CustomRowCellEdit += (object s, CustomRowCellEditEventArgs e) => {
                try {
                    if(e.RowHandle >= 0 && e.Column.FieldName == "TABLENAM") {
                        e.RepositoryItem = txt_tables_ro;
                    }
                } catch(Exception ex) {
                    XtraMessageBox.Show(this, ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
            // The column-pair grid starts unbound; InitNewRow and FocusedRowChanged attach or
            // detach it as focus moves in the upper grid.
            gridCol.DataSource = null;
            this.btn_Apply.Click += btn_Apply_Click;
            // Delete removes the selected rows of whichever view has focus; setting Handled stops
            // the grid from also applying its own Delete key handling.
            gridCol.ProcessGridKey += (s, e) => {
                try {
                    DevExpress.XtraGrid.GridControl gridControl = s as DevExpress.XtraGrid.GridControl;
                    DevExpress.XtraGrid.Views.Grid.GridView gridView = gridControl.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;
                    if(e.KeyData == Keys.Delete) {
                        gridView.DeleteSelectedRows();
                        e.Handled = true;
                    }
                } catch(Exception ex) {
                    XtraMessageBox.Show(this, ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
            grid.ProcessGridKey += (s, e) => {
                try {
                    DevExpress.XtraGrid.GridControl gridControl = s as DevExpress.XtraGrid.GridControl;
                    DevExpress.XtraGrid.Views.Grid.GridView gridView = gridControl.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;
                    if(e.KeyData == Keys.Delete) {
                        gridView.DeleteSelectedRows();
                        e.Handled = true;
                    }
                } catch(Exception ex) {
                    XtraMessageBox.Show(this, ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
            // Focus on the new-item row has a negative handle, which detaches the lower grid, so
            // starting a new row attaches it again to let pairs be entered for the new link.
            gridView.InitNewRow += (object s, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e) => {
                try {
                    gridCol.DataSource = this.fKUSTFIELDSTABLESBindingSource;
                    gridCol.Enabled = true;
                } catch(Exception ex) {
                    XtraMessageBox.Show(this, ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
            // The lower grid is detached and disabled for negative handles, and is attached again
            // only when it was disabled, so it is not rebound on every move between ordinary rows.
            gridView.FocusedRowChanged += (object s, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e) => {
                try {
                    if(e.FocusedRowHandle < 0) {
                        gridCol.DataSource = null;
                        gridCol.Enabled = false;
                    } else if(!gridCol.Enabled) {
                        gridCol.DataSource = this.fKUSTFIELDSTABLESBindingSource;
                        gridCol.Enabled = true;
                    }
                    // Limits both lookup lists to the focused link, e.g. TABLENAM "ROADS" gives
                    // the filter "TABLENAM = 'ROADS'"; with no row or a blank name, the expression
                    // "0>1" is never true and leaves the list empty.
                    DataRow dataRow = gridView.GetDataRow(e.FocusedRowHandle);
                    if(dataRow == null || string.IsNullOrWhiteSpace(dataRow["TABLENAM"] as string)) {
                        this.dSTCOLSBindingSource.Filter = "0>1";
                    } else
                        this.dSTCOLSBindingSource.Filter = string.Format("TABLENAM = '{0}'", dataRow["TABLENAM"]);
                    if(dataRow == null || string.IsNullOrWhiteSpace(dataRow["STLTABLENAM"] as string)) {
                        this.sRCCOLSBindingSource.Filter = "0>1";
                    } else
                        this.sRCCOLSBindingSource.Filter = string.Format("STLTABLENAM = '{0}'", dataRow["STLTABLENAM"]);
                    // Refreshes the lower grid so its lookup cells are displayed again against the
                    // newly filtered lists.
                    gridViewCol.RefreshData();
                } catch(Exception ex) {
                    XtraMessageBox.Show(this, ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };

            // Picking the marker item opens a prompt for an expression instead of storing the
            // marker. A valid expression replaces the new value in its normalised form and is
            // added to DSTCOLS for the focused table if missing, so the lookup can display it. A
            // cancelled dialog, blank text or a failed check cancels the edit and keeps the old
            // value.
            this.ri_DstCol.EditValueChanging += (object s, DevExpress.XtraEditors.Controls.ChangingEventArgs e) => {
                try {
                    if(e.NewValue as string == strExpression) {
                        FrmPrompt fr = new FrmPrompt();
                        if(fr.ShowDialog(this) == DialogResult.OK && !string.IsNullOrWhiteSpace(fr.txt_Text.Text)) {
                            string expr = TestExpression(fr.txt_Text.Text);
                            if(string.IsNullOrWhiteSpace(expr)) {
                                XtraMessageBox.Show(this, "Ошибка в выражении", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            } else {
                                e.NewValue = expr;
                                if(this.dS_Styles.DSTCOLS.FindByTABLENAMDSTCOL(gridView.GetFocusedDataRow()["TABLENAM"] as string, expr) == null) {
                                    this.dS_Styles.DSTCOLS.Rows.Add(new object[] {
                                        gridView.GetFocusedDataRow()["TABLENAM"] as string, expr});
                                }
                                e.Cancel = false;
                                return;
                            }
                        }
                        e.Cancel = true;
                    }
                } catch(Exception ex) {
                    XtraMessageBox.Show(this, ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };

            this.cmb_tables.EditValueChanged += (s, e) => {
            };
            this.cmb_stl_tables.EditValueChanged += (s, e) => {
            };
            this.btn_Auto.Click += btn_Auto_Click;
        }

        /// <summary>
        /// Strips leading and trailing whitespace from each part of an expression.
        /// </summary>
        private static readonly Regex rx_trim = new Regex(@"^\s+|\s+$", RegexOptions.Compiled

            );

        /// <summary>
        /// Accepts one identifier made only of word characters, dots and double quotes, so names
        /// may be schema-qualified or quoted but may not contain spaces or operators.
        /// </summary>
        private static readonly Regex rx_ident = new Regex(@"^[\w.""]+$", RegexOptions.Compiled);

        /// <summary>
        /// The marker is compared by exact string. LoadDB appends it as the last DSTCOLS entry of
        /// every table, and the zero-width space in front keeps it from being equal to the text
        /// that would come from typing only the visible word.
        /// </summary>
        private readonly string strExpression = '\u200B' + "выражение...";

        /// <summary>
        /// Expects "fld|src_tab|src_fld" or "fld|src_tab|dst_fld|src_fld"; with three parts dst_fld
        /// equals fld. For example " reg_status | dic_reg_status | reg_type " trims to fld =
        /// dst_fld = reg_status, src_tab = dic_reg_status, src_fld = reg_type, and returns
        /// "REG_STATUS|DIC_REG_STATUS|REG_TYPE". Any failed check returns null.
        /// </summary>
        private string TestExpression(string expr) {
            string[] args = expr.Split('|').Select(s => rx_trim.Replace(s, "")).ToArray();
            if(args.Length != 3 && args.Length != 4) return null;
            string fld = args[0], src_tab = args[1], dst_fld = (args.Length == 4 ? args[2] : fld), src_fld = args[args.Length - 1];
            if(string.IsNullOrWhiteSpace(fld) || string.IsNullOrWhiteSpace(src_tab) || string.IsNullOrWhiteSpace(dst_fld) || string.IsNullOrWhiteSpace(src_fld)) return null;
            if(!rx_ident.IsMatch(src_tab) || !rx_ident.IsMatch(dst_fld) || !rx_ident.IsMatch(src_fld)) return null;
            // fld is not matched against rx_ident; instead it must equal a column of the focused
            // table, ignoring case. The binding source is already filtered to that table, and
            // index 1 of a DSTCOLS row is the column name.
            if(!this.dSTCOLSBindingSource.Cast<DataRowView>().Any(r => StringComparer.OrdinalIgnoreCase.Compare(r[1] as string, fld) == 0))
                return null;
            // A schema-only query checks that the source table and both columns exist on the
            // server without reading rows; any exception from it makes the expression invalid.
            using(var cmd = MiHost.DBConnection.Provider.CreateCommand()) {
                cmd.CommandText = string.Format("Select {0}, {1} from {2}", dst_fld, src_fld, src_tab);
                try {
                    using(var rdr = cmd.ExecuteReader(CommandBehavior.SchemaOnly)) {
                    }
                } catch {
                    return null;
                }
            }
            // The parts are joined again without their surrounding whitespace and upper-cased, so
            // the same expression typed in different cases gives the same DSTCOLS key.
            return string.Join("|", args).ToUpper();
        }

        /// <summary>
        /// After confirmation, every existing link is marked deleted: fields first, then tables,
        /// each looping backwards because deleting a row that was only added removes it from the
        /// collection and would shift later indices.
        /// </summary>
        void btn_Auto_Click(object sender, EventArgs e) {
            try {
                if(XtraMessageBox.Show("Заполнить таблицу автоматически?\nВсе данные будут обновлены.",
                        this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

                for(int i = dS_Styles.UST_FIELDS.Count - 1; i > -1; i--)
                    dS_Styles.UST_FIELDS[i].Delete();
                for(int i = dS_Styles.UST_TABLES.Count - 1; i > -1; i--)
                    dS_Styles.UST_TABLES[i].Delete();
                // A table is linked only when exactly one dictionary named "STL_" plus its name
                // exists, e.g. ROADS needs STL_ROADS.
                foreach(var tab in dS_Styles.TABLES) {
                    var dic = dS_Styles.DICS.Select(string.Format("TABLENAM = '{0}'", "STL_" + tab.TABLENAM));
                    if(dic.Length != 1) continue;

                    var src_cols = dS_Styles.SRCCOLS.Select(string.Format("STLTABLENAM = '{0}'", "STL_" + tab.TABLENAM))
                        .Select(dr => dr["SRCCOL"] as string);
                    var dst_cols = dS_Styles.DSTCOLS.Select(string.Format("TABLENAM = '{0}'", tab.TABLENAM))
                        .Select(dr => dr["DSTCOL"] as string);
                    // Column names present in both the dictionary and the table, compared without
                    // case; only key lookups on the dictionary are used, and its values are
                    // ignored.
                    var dct = src_cols.Join(dst_cols, s => s, d => d, (s, d) => s, StringComparer.InvariantCultureIgnoreCase)
                        .ToDictionary(s => s, s => 0, StringComparer.InvariantCultureIgnoreCase);
                    // With at least one shared column, the table gets a link using style field
                    // "MI_STYLE" plus one-to-one pairs for whichever of CLASSID, STATUS and
                    // REG_STATUS are shared. LoadDataRow with false leaves the rows pending for
                    // Apply, and the null ID is left for the server to supply.
                    if(dct.Count > 0) {
                        dS_Styles.UST_TABLES.LoadDataRow(new object[] {
                    tab.TABLENAM, "STL_" + tab.TABLENAM, "MI_STYLE"}, false);
                        if(dct.ContainsKey("CLASSID")) dS_Styles.UST_FIELDS.LoadDataRow(new object[] {
                            null, tab.TABLENAM, "CLASSID", "CLASSID"}, false);
                        if(dct.ContainsKey("STATUS")) dS_Styles.UST_FIELDS.LoadDataRow(new object[] {
                            null, tab.TABLENAM, "STATUS", "STATUS"}, false);
                        if(dct.ContainsKey("REG_STATUS")) dS_Styles.UST_FIELDS.LoadDataRow(new object[] {
                            null, tab.TABLENAM, "REG_STATUS", "REG_STATUS"}, false);
                    }
                    // A REG_TYPE dictionary column and a REG_STATUS table column give an
                    // expression pair through DIC_REG_STATUS. The table link is added here only
                    // when the branch above did not add it, and the expression is registered in
                    // DSTCOLS so the lookup can show it.
                    if(src_cols.Contains("REG_TYPE", StringComparer.InvariantCultureIgnoreCase) &&
                        dst_cols.Contains("REG_STATUS", StringComparer.InvariantCultureIgnoreCase)) {
                        if(dct.Count == 0) dS_Styles.UST_TABLES.LoadDataRow(new object[] {
                            tab.TABLENAM, "STL_" + tab.TABLENAM, "MI_STYLE"}, false);
                        if(dS_Styles.DSTCOLS.FindByTABLENAMDSTCOL(tab.TABLENAM, "REG_STATUS|DIC_REG_STATUS|REG_TYPE") == null) {
                            dS_Styles.DSTCOLS.Rows.Add(new object[] {
                                tab.TABLENAM, "REG_STATUS|DIC_REG_STATUS|REG_TYPE"
                            });
                        }
                        dS_Styles.UST_FIELDS.LoadDataRow(new object[] {
                            null, tab.TABLENAM, "REG_STATUS|DIC_REG_STATUS|REG_TYPE", "REG_TYPE"}, false);
                    }
                }
            } catch(Exception ex) {
                XtraMessageBox.Show(this, ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Controls stay disabled and the progress bar shows while the task fills a separate
        /// dataset off the UI thread. The continuation runs on the UI context captured here, swaps
        /// in the dataset and rebinds the five top-level binding sources; the pair grid's source
        /// follows through dSStylesBindingSource. An exception from LoadDB arrives as tp.Exception,
        /// and then only the progress bar is hidden, so editing stays disabled.
        /// </summary>
        protected override void OnShown(EventArgs e) {
            base.OnShown(e);

            EnableControls(false);
            try {
                DS_Styles ds = new DS_Styles();
                Task tsk = new Task(() => {
                    this.LoadDB(ds);
                    this.LoadDS(ds);
                });
                tsk.ContinueWith((tp) => {
                    try {
                        if(tp.Exception == null) {
                            dS_Styles = ds;
                            dSStylesBindingSource.DataSource = dS_Styles;
                            tABLESBindingSource.DataSource = dS_Styles;
                            dICSBindingSource.DataSource = dS_Styles;
                            dSTCOLSBindingSource.DataSource = dS_Styles;
                            sRCCOLSBindingSource.DataSource = dS_Styles;

                            EnableControls(true);
                            // Sorting and moving to the first row focuses a real row, which runs
                            // FocusedRowChanged and sets the lookup filters for it.
                            if(gridView.RowCount > 0) {
                                this.colTABLENAM.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                                this.gridView.MoveFirst();
                            }
                        } else {
                            this.progress.Visible = false;
                            XtraMessageBox.Show(this, tp.Exception.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    } catch(Exception ex) {
                        this.progress.Visible = false;
                        XtraMessageBox.Show(this, ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
                tsk.Start();
            } catch(Exception ex) {
                this.progress.Visible = false;
                XtraMessageBox.Show(this, ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The progress bar is visible exactly while the editing area and buttons are disabled.
        /// </summary>
        private void EnableControls(bool bEnabled) {
            this.splitter.Enabled = bEnabled;
            this.panel1.Enabled = bEnabled;
            this.progress.Visible = !bEnabled;
        }

        /// <summary>
        /// Also decides how Apply saves: when set, the server tables are emptied and every kept row
        /// is inserted again.
        /// </summary>
        private bool bLoadError; // ошибка происходит из-за рассинхронизации таблиц с UST_TABLES и UST_FIELDS
        /// <summary>
        /// Provider-specific, possibly quoted, names of the two server tables, set by LoadDS and
        /// used in Apply's DELETE statements.
        /// </summary>
        string tNameTables, tNameFields;
        /// <summary>
        /// Created in LoadDS with generated update, insert and delete commands, and reused by every
        /// Apply.
        /// </summary>
        DbDataAdapter da_tables, da_fields;

        /// <summary>
        /// Runs on the worker thread, so messages go through Invoke. ODBC gets double-quoted names
        /// and builders that quote identifiers with double quotes; an unknown provider throws.
        /// </summary>
        private void LoadDS(DS_Styles ds) {
            try {
                DbCommandBuilder tab_builder = null, col_builder = null;
                switch(MiHost.DBConnection.ProviderType) {
                    case DBProviderType.SQLite:
                        tNameTables = "MAPMNGR_UST_TABLES";
                        da_tables = new SQLiteDataAdapter(string.Format("SELECT TABLENAM, STLTABLENAM, STLFIELD FROM {0}", tNameTables),
                            MiHost.DBConnection.Provider as SQLiteConnection);
                        tab_builder = new SQLiteCommandBuilder(da_tables as SQLiteDataAdapter);
                        tNameFields = "MAPMNGR_UST_FIELDS";
                        da_fields = new SQLiteDataAdapter(string.Format("SELECT ID, TABLENAM, DSTCOL, SRCCOL FROM {0}", tNameFields),
                            MiHost.DBConnection.Provider as SQLiteConnection);
                        col_builder = new SQLiteCommandBuilder(da_fields as SQLiteDataAdapter);
                        break;
                    case DBProviderType.Odbc:
                        tNameTables = "\"MAPMNGR\".\"UST_TABLES\"";
                        da_tables = new OdbcDataAdapter(string.Format("SELECT \"TABLENAM\", \"STLTABLENAM\", \"STLFIELD\" FROM {0}", tNameTables),
                            MiHost.DBConnection.Provider as OdbcConnection);
                        tab_builder = new OdbcCommandBuilder(da_tables as OdbcDataAdapter);
                        (tab_builder as OdbcCommandBuilder).QuotePrefix = (tab_builder as OdbcCommandBuilder).QuoteSuffix = "\"";
                        tNameFields = "\"MAPMNGR\".\"UST_FIELDS\"";
                        da_fields = new OdbcDataAdapter(string.Format("SELECT \"ID\", \"TABLENAM\", \"DSTCOL\", \"SRCCOL\" FROM {0}", tNameFields),
                            MiHost.DBConnection.Provider as OdbcConnection);
                        col_builder = new OdbcCommandBuilder(da_fields as OdbcDataAdapter);
                        (col_builder as OdbcCommandBuilder).QuotePrefix = (col_builder as OdbcCommandBuilder).QuoteSuffix = "\"";
                        break;
                    case DBProviderType.Oracle:
                        tNameTables = "MAPMNGR.UST_TABLES";
                        da_tables = new OracleDataAdapter(string.Format("SELECT TABLENAM, STLTABLENAM, STLFIELD FROM {0}", tNameTables),
                            MiHost.DBConnection.Provider as OracleConnection);
                        tab_builder = new OracleCommandBuilder(da_tables as OracleDataAdapter);
                        tNameFields = "MAPMNGR.UST_FIELDS";
                        da_fields = new OracleDataAdapter(string.Format("SELECT ID, TABLENAM, DSTCOL, SRCCOL FROM {0}", tNameFields),
                            MiHost.DBConnection.Provider as OracleConnection);
                        col_builder = new OracleCommandBuilder(da_fields as OracleDataAdapter);
                        break;
                    default:
                        throw new Exception("Требуется подключение");
                }
                // Each command is generated from its adapter's SELECT so that Apply only has to
                // call Update.
                da_tables.UpdateCommand = tab_builder.GetUpdateCommand();
                da_tables.InsertCommand = tab_builder.GetInsertCommand();
                da_tables.DeleteCommand = tab_builder.GetDeleteCommand();
                da_fields.UpdateCommand = col_builder.GetUpdateCommand();
                da_fields.InsertCommand = col_builder.GetInsertCommand();
                da_fields.DeleteCommand = col_builder.GetDeleteCommand();
                // Constraints are off while filling so both tables load whatever their contents.
                // Turning them on then checks the rows, and a DataException means some rows break
                // the dataset's rules.
                ds.EnforceConstraints = false;
                da_tables.Fill(ds.UST_TABLES);
                da_fields.Fill(ds.UST_FIELDS);
                try {
                    ds.EnforceConstraints = true;
                } catch(DataException) {
                    // Rows with errors are dropped; the rest are accepted and then marked Added,
                    // so the next Apply, after emptying the server tables, inserts exactly the
                    // rows kept here.
                    bLoadError = true;
                    foreach(DataRow dr in ds.UST_TABLES.GetErrors())
                        ds.UST_TABLES.Rows.Remove(dr);
                    foreach(DataRow dr in ds.UST_FIELDS.GetErrors())
                        ds.UST_FIELDS.Rows.Remove(dr);
                    ds.EnforceConstraints = true;

                    ds.AcceptChanges();
                    // подготовка к обновлению
                    foreach(DS_Styles.UST_FIELDSRow row in ds.UST_FIELDS) row.SetAdded();
                    foreach(DS_Styles.UST_TABLESRow row in ds.UST_TABLES) row.SetAdded();
                    Action act = () => {
                        XtraMessageBox.Show(this, "Ошибка в актуальности таблиц/колонок\nТребуется произвести настройку", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    };
                    this.Invoke(act);
                }
                // Saved expression pairs, recognised by a '|' in DSTCOL, are added upper-cased to
                // the table's DSTCOLS unless present, so the lookup editor can display them.
                foreach(var row in ds.UST_FIELDS.Select("DSTCOL LIKE '%|%'")) {
                    if(ds.DSTCOLS.FindByTABLENAMDSTCOL(row[1] as string, (row[2] as string).ToUpper()) == null) {
                        ds.DSTCOLS.Rows.Add(new object[] { row[1] as string, (row[2] as string).ToUpper() });
                    }
                }
            } catch(Exception ex) {
                // Any other failure leaves both link tables empty with nothing pending, so Apply
                // has nothing to send.
                bLoadError = false;
                ds.UST_FIELDS.Clear();
                ds.UST_TABLES.Clear();
                ds.EnforceConstraints = true;
                ds.AcceptChanges();
                this.Invoke(new Action(() => {
                    XtraMessageBox.Show(this, "Ошибка при получении сведений о таблицах:" + Environment.NewLine + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }));                
            }
            // Loaded rows become unchanged unless the recovery path marked them Added for
            // reinsertion.
            if(!bLoadError)
                ds.AcceptChanges();
        }

        /// <summary>
        /// Throws unless the shared connection is open; the task continuation reports that
        /// exception.
        /// </summary>
        private void LoadDB(DS_Styles ds) {
            if(MiHost.DBConnection == null || MiHost.DBConnection.State != System.Data.ConnectionState.Open)
                throw new Exception("Требуется подключение");

            DataTable dataTable = MiHost.DBConnection.GetSchema("Tables");
            // Tables whose fourth character is '_' are left out, which also leaves out every
            // "STL_" dictionary (e.g. STL_ROADS is skipped, ROADS is kept), as are names
            // containing a dot and the listed spatial and system tables.
            foreach(string tableName in dataTable.AsEnumerable().Select(dr => dr["TABLE_NAME"].ToString())
                .Where(s => !((s.Length >= 4 && StringComparer.InvariantCultureIgnoreCase.Equals(s.Substring(3, 1), "_")) ||
                    (s.Contains(".")) || s == "geometry_columns" || s == "spatial_ref_sys" || s == "MAPINFO_MAPCATALOG" || s == "sqlite_sequence"))) {
                ds.TABLES.AddTABLESRow(tableName);
            }

            // Dictionaries are names longer than four characters starting with "stl_", ignoring
            // case.
            foreach(string tableName in dataTable.AsEnumerable().Select(dr => dr["TABLE_NAME"].ToString())
                .Where(s => s.Length > 4 && StringComparer.InvariantCultureIgnoreCase.Equals(s.Substring(0, 4), "stl_"))) {
                ds.DICS.AddDICSRow(tableName);
            }

            // Column names grouped by table name. Each table's column list ends with the marker
            // item, even when the schema reported no columns for it; dictionaries get only their
            // real columns.
            var cols = MiHost.DBConnection.GetSchema("Columns").AsEnumerable();
            var col_grp = cols.GroupBy(dr => dr["TABLE_NAME"].ToString()).ToDictionary(g => g.Key, g => g.Select(dr => dr["COLUMN_NAME"].ToString()).ToArray());
            foreach(DS_Styles.TABLESRow tbl in ds.TABLES) {
                if(col_grp.ContainsKey(tbl.TABLENAM)) {
                    foreach(var column in col_grp[tbl.TABLENAM])
                        ds.DSTCOLS.AddDSTCOLSRow(tbl, column);
                }
                ds.DSTCOLS.AddDSTCOLSRow(tbl, this.strExpression);
            }

            foreach(DS_Styles.DICSRow tbl in ds.DICS) {
                if(col_grp.ContainsKey(tbl.TABLENAM)) {
                    foreach(var column in col_grp[tbl.TABLENAM])
                        ds.SRCCOLS.AddSRCCOLSRow(tbl, column);
                }
            }
        }

        /// <summary>
        /// Saving order: deletions go first, fields before tables, then table inserts and updates
        /// before field inserts. In recovery mode plain DELETE statements empty both server tables
        /// instead, and since every row is Added they are all inserted again.
        /// </summary>
        void btn_Apply_Click(object sender, EventArgs e) {
            try {
                DataTable changes;
                if(bLoadError) {
                    MiHost.DBConnection.CreateCommand("DELETE FROM " + tNameFields).ExecuteNonQuery();
                    MiHost.DBConnection.CreateCommand("DELETE FROM " + tNameTables).ExecuteNonQuery();
                    bLoadError = false;
                } else {
                    changes = dS_Styles.UST_FIELDS.GetChanges(DataRowState.Deleted);
                    if(changes != null)
                        da_fields.Update(changes);
                    changes = dS_Styles.UST_TABLES.GetChanges(DataRowState.Deleted);
                    if(changes != null)
                        da_tables.Update(changes);
                }
                // Update works on the copy GetChanges returns, so the dataset's own rows stay
                // pending. The table rows are accepted right after their save, and everything else
                // by the final AcceptChanges.
                changes = dS_Styles.UST_TABLES.GetChanges(DataRowState.Added | DataRowState.Modified);
                if(changes != null)
                    da_tables.Update(changes);
                foreach(DataRow dr in dS_Styles.UST_TABLES.Select("", "", DataViewRowState.Added | DataViewRowState.ModifiedCurrent))
                    dr.AcceptChanges();
                changes = dS_Styles.UST_FIELDS.GetChanges(DataRowState.Added | DataRowState.Modified);
                if(changes != null)
                    da_fields.Update(changes);
                dS_Styles.AcceptChanges();
            } catch(Exception ex) {
                XtraMessageBox.Show(this, ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
