/*
 * A dialog that lists the open map tables and rewrites the style of every object in the checked
 * tables from a style lookup table in the database. On load it reads the settings tables
 * UST_TABLES and UST_FIELDS through a provider-specific adapter and fills the grid with one row
 * per map found among the non-temporary tables. On OK, for each checked row it loads the style
 * lookup table named in the settings and pulls RowID plus the mapped key columns from the map
 * table through TableGetter, which can recode values via other lookup tables. It then matches
 * every object row to a style row with a DataTable filter and writes a cloned, geometry-stripped
 * style back through SetStyle. The loadData and cancelLoadData flags are shared by the Cancel
 * button, OnClosing and the progress callbacks, so the user can stop a run between rows.
 */
namespace BRIBEZO.GenerateMaps
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DBConnectionNet = RalveVio.DBConnectionNet;
    using DbDataAdapter = System.Data.Common.DbDataAdapter;
    using DBProviderType = RalveVio.DBConnectionNet.DBProviderType;
    using DevExpress.Data;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DaldaTix.MifStyle;
    using MapMngr;
    using PointF = DaldaTix.Data.KPointXY;
    using System.Data.Odbc;
    using System.Data.SQLite;
    using Oracle.ManagedDataAccess.Client;
    using System.Text.RegularExpressions;

    public class FrmSetTablesStyle : DevExpress.XtraEditors.XtraForm

    {
        /// <summary>
        /// Adapters for the settings tables, created anew by each LoadData call for the current
        /// connection's provider.
        /// </summary>
        DbDataAdapter da_tables;
        DbDataAdapter da_fields;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.PanelControl pnl_Buttons;
        private DevExpress.XtraEditors.SimpleButton btn_Cancel;
        private DevExpress.XtraEditors.SimpleButton btn_OK;
        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DS_Table dS_Table;
        private DevExpress.XtraGrid.Columns.GridColumn colID;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colTitle;
        private DevExpress.XtraEditors.SimpleButton btn_Prop;
        private DevExpress.XtraEditors.ProgressBarControl pg;

        /// <summary>
        /// Parsed styles keyed by their raw database string, so an identical string is parsed only
        /// once; the cache is never cleared, so it lives as long as the form.
        /// </summary>
        private Dictionary<string, MiObjStyleBase> cache = new Dictionary<string, MiObjStyleBase>();
        /// <summary>
        /// Fallback style applied to objects whose key values match no row in the style lookup
        /// table.
        /// </summary>
        private MiObjStyleBase style_def = MiObjStyleBase.Parse(MiObjStyleBase.StyleTypes.Collection, "Brush(51,16711935) Pen(1,2,16711935) BorderPen(1,2,16711935) Symbol (50,16711935,18)");

        public FrmSetTablesStyle()
        {
            InitializeComponent();
            // The settings dialog can change UST_TABLES and UST_FIELDS, so both are reloaded after
            // it closes.
            btn_Prop.Click += (s, e) => 
            {
                var frm = new FrmSetTablesStyleProp();
                frm.ShowDialog(this);
                LoadData();
            };
            
            // OK stays disabled until at least one row is checked, because the OK handler works
            // only on selected rows.
            gridView.SelectionChanged += (s, e) => {
                btn_OK.Enabled = this.gridView.SelectedRowsCount > 0;
            };

            // The bar shows the stage text in pgText, such as loading or updating a named table,
            // instead of a number.
            pg.CustomDisplayText += (s, e) => 
            {
                e.DisplayText = this.pgText;
            };
            // While a run is active, Cancel only raises the flag, which the OK loop and the
            // progress callback check; the button's DialogResult still asks the form to close, and
            // OnClosing refuses that while loadData is set.
            btn_Cancel.Click += (s, e) => 
            {
                if (loadData)
                    cancelLoadData = true;
            };
        }
        string pgText;
        /// <summary>
        /// True only while btn_OK_Click is processing tables; the finally block resets it.
        /// </summary>
        bool loadData = false;
        /// <summary>
        /// Set by Cancel or a close attempt during a run, and reset before each table is loaded.
        /// </summary>
        bool cancelLoadData = false;

        /// <summary>
        /// A close request during a run becomes a cancellation request, so the form stays open
        /// until the loop sees the flag and clears loadData.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (loadData)
            {
                cancelLoadData = true;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Loads RowID plus a list of key columns from a map table and replaces coded values with
        /// text from lookup tables; each column spec is a pipe-separated string whose parts are
        /// trimmed.
        /// </summary>
        class TableGetter
        {
            /// <summary>
            /// Lookup dictionaries shared by all instances, keyed case-insensitively by
            /// "table|keyCol|valCol", so one lookup table is queried once per OK run; btn_OK_Click
            /// empties it at the start of each run.
            /// </summary>
            static Dictionary<string, Dictionary<string, string>> DICS;

            string[] cols;
            DataTable dt;
            /// <summary>
            /// Strips leading and trailing whitespace from each part of a column spec.
            /// </summary>
            static readonly Regex rx_trim = new Regex(@"^\s+|\s+$", RegexOptions.Compiled);
            public static DataTable GetDataTable(string tName, Func<int, bool> progress, Action<int> progressMax, params string[] cols)
            {
                return new TableGetter(tName, progress, progressMax, cols).dt;
            }

            /// <summary>
            /// Dropping the reference and forcing a collection frees the large lookup dictionaries
            /// between runs.
            /// </summary>
            public static void EmptyDics()
            {
                if (DICS != null)
                {
                    DICS.Clear();
                    DICS = null;
                    GC.Collect();
                }
            }

            /// <summary>
            /// A spec with one part names a plain column. With three parts, "A|T|V" reads column A
            /// and maps it through "SELECT A, V FROM T". With four parts, "A|T|K|V" reads column A
            /// and maps it through "SELECT K, V FROM T". Specs with any other number of parts are
            /// left unchanged.
            /// </summary>
            TableGetter(string tName, Func<int, bool> progress, Action<int> progressMax, params string[] cols)
            {
                this.cols = cols;
                
                if (cols.Length <= 0)
                {
                    throw new Exception($"Не указаны колонки справочника для '{tName}'" );
                }
                // Only the first part of each spec is requested, so for specs "KOD|SPR|ID|NAME"
                // and "COLOR" the columns are RowID, KOD, COLOR.
                string[] columns = new string[] { "RowID" }.Concat(cols.Select((s, i) => getCollKey(i))).ToArray();

                dt = RalveVio.MiHost.MB.GetTableData(tName, progress, progressMax, columns);
                

                // With no rows there is nothing to recode, so no lookup table is queried.
                if (dt.Rows.Count == 0)
                    return;

                // конвертирование значений справочных полей с перекодированием
                for (int dt_coll = 1; dt_coll < dt.Columns.Count; dt_coll++)
                {
                    // Result column dt_coll maps to spec dt_coll - 1 because column 0 is RowID;
                    // this relies on the result keeping the requested column order.
                    if (exprParameter[dt_coll - 1].Length == 3 || exprParameter[dt_coll - 1].Length == 4)
                    {
                        string talbeName = exprParameter[dt_coll - 1][1];
                        string keyCol, valCol;
                        if (exprParameter[dt_coll - 1].Length == 3)
                        {
                            keyCol = exprParameter[dt_coll - 1][0];
                            valCol = exprParameter[dt_coll - 1][2];
                        }
                        else
                        {
                            keyCol = exprParameter[dt_coll - 1][2];
                            valCol = exprParameter[dt_coll - 1][3];
                        }
                        string dicKey = String.Format("{0}|{1}|{2}", talbeName, keyCol, valCol);
                        Dictionary<string, string> kv;
                        if (DICS != null && DICS.ContainsKey(dicKey))
                        {
                            kv = DICS[dicKey];
                        }
                        else
                        {
                            #region поиск значения в таблице-справочнике
                            DataTable dt_dic;
                            var dbConnection = RalveVio.MiHost.DBConnection;
                            string sqlStr = $"SELECT {keyCol}, {valCol} FROM {talbeName}";
                            using (var cmd = dbConnection.CreateCommand(sqlStr))
                            using (var dr = cmd.ExecuteReader())
                            {
                                dt_dic = new DataTable();
                                dt_dic.Load(dr);
                            }

                            // Keys are compared as strings; when one key appears in several rows,
                            // only the first row's value is kept.
                            kv = dt_dic.Rows
                                .Cast<DataRow>()
                                .GroupBy(dr => dr[0].ToString())
                                .ToDictionary(g => g.Key, g => g.First()[1].ToString());
                            

                            if (DICS == null)
                                DICS = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
                            DICS.Add(dicKey, kv);
                            #endregion
                        }
                        #region перекодирование
                        // A cell that is not a string, or whose key is absent from the lookup,
                        // becomes an empty string.
                        foreach (DataRow dr in dt.Rows)
                        {
                            string id = dr[dt_coll] as string;
                            if (id != null && kv.ContainsKey(id))
                            {
                                dr[dt_coll] = kv[id];
                            }
                            else
                            {
                                dr[dt_coll] = "";
                            }
                        }
                        #endregion
                    }
                }
            }
            string getCollKey(int i)
            {
                return exprParameter[i][0];
            }
            string[][] _exprParameter;

            /// <summary>
            /// Built lazily on first use from cols; a blank spec becomes a single empty part, which
            /// is then requested as a column named "".
            /// </summary>
            string[][] exprParameter
            {
                get
                {
                    if (_exprParameter == null)
                    {
                        _exprParameter = new string[cols.Length][];
                        for (int i = 0; i < cols.Length; i++)
                        {
                            if (string.IsNullOrWhiteSpace(cols[i]))
                            {
                                _exprParameter[i] = new string[] {""};
                            }
                            else
                            {
                                _exprParameter[i] = cols[i].Split('|').Select(s => rx_trim.Replace(s, "")).ToArray();
                            }
                        }
                    }
                    return _exprParameter;
                }
            }

        }



        /// <summary>
        /// Errors are shown in a message box and not rethrown, so callers carry on with whatever
        /// the data set already holds.
        /// </summary>
        void LoadData()
        {
            try
            {
                if (RalveVio.MiHost.DBConnection == null || RalveVio.MiHost.DBConnection.State != ConnectionState.Open)
                    throw new Exception("Требуется подключение");
                DataTable schema = RalveVio.MiHost.DBConnection.GetSchema("Tables");
                // Each provider sees the settings tables under its own naming: quoted schema names
                // for ODBC, a MAPMNGR_ prefix for SQLite and the MAPMNGR schema for Oracle; any
                // other provider is rejected.
                switch (RalveVio.MiHost.DBConnection.ProviderType)
                {
                    case DBProviderType.Odbc:
                        da_tables = new OdbcDataAdapter(@"SELECT ""TABLENAM"", ""STLTABLENAM"", ""STLFIELD"" FROM ""MAPMNGR"".""UST_TABLES""", RalveVio.MiHost.DBConnection.Provider as OdbcConnection);
                        da_fields = new OdbcDataAdapter(@"SELECT ""ID"", ""TABLENAM"", ""DSTCOL"", ""SRCCOL"" FROM ""MAPMNGR"".""UST_FIELDS""", RalveVio.MiHost.DBConnection.Provider as OdbcConnection);
                        break;
                    case DBProviderType.SQLite:
                        da_tables = new SQLiteDataAdapter(@"SELECT TABLENAM, STLTABLENAM, STLFIELD FROM MAPMNGR_UST_TABLES", RalveVio.MiHost.DBConnection.Provider as SQLiteConnection);
                        da_fields = new SQLiteDataAdapter(@"SELECT ID, TABLENAM, DSTCOL, SRCCOL FROM MAPMNGR_UST_FIELDS", RalveVio.MiHost.DBConnection.Provider as SQLiteConnection);
                        break;
                    case DBProviderType.Oracle:

                        da_tables = new OracleDataAdapter(@"SELECT TABLENAM, STLTABLENAM, STLFIELD FROM MAPMNGR.UST_TABLES", RalveVio.MiHost.DBConnection.Provider as OracleConnection);
                        da_fields = new OracleDataAdapter(@"SELECT ID, TABLENAM, DSTCOL, SRCCOL FROM MAPMNGR.UST_FIELDS", RalveVio.MiHost.DBConnection.Provider as OracleConnection);
                        break;
                    default:
                        throw new Exception("Требуется подключение");
                }
                da_tables.Fill(dS_Table.UST_TABLES);
                da_fields.Fill(dS_Table.UST_FIELDS);

            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
       

        /// <summary>
        /// If no map handle can be obtained the dialog is cancelled; otherwise each map id gets one
        /// grid row.
        /// </summary>
        private void frm_SelectTables_Load(object sender, EventArgs e)
        {
            try
            {
                this.LoadData();
                MiTab tab = GetMiTab();
                if (tab == null)
                {
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
                var tables = RalveVio.MiHost.MB.GetTables(new RalveVio.MbCommands.GetTablesParameters(
                    new RalveVio.MbCommands.GetTablesParameters.TableFilter(RalveVio.MbCommands.GetTablesParameters.TableCondition.TAB_INFO_TEMP(false)),
                    new RalveVio.MbCommands.GetTablesParameters.TableInfoColumns[] { 
                                RalveVio.MbCommands.GetTablesParameters.TableInfoColumns.TAB_INFO_NAME, 
                                RalveVio.MbCommands.GetTablesParameters.TableInfoColumns.TAB_FILE }));
                Dictionary<int, string> dicMaps = new Dictionary<int, string>();
                foreach (DataRow table in tables.Rows)
                {
                    // Only tables whose column 2 resolves to a positive map id are kept, and for a
                    // map shared by several tables the first table's column 1 value wins.
                    int mapId = tab.GetMapId((string)table[2], MiTab.OpenTabType.ForEdit);
                    if (mapId > 0)
                    {
                        if (!dicMaps.ContainsKey(mapId))
                            dicMaps.Add(mapId, (string)table[1]);
                    }
                }
                foreach (var kv in dicMaps)
                {
                    string filename, layerPath, tempWorspace;
                    bool tableInfoTemp;
                    tab.GetMapInfo(kv.Key, out filename, out layerPath, out tempWorspace, out tableInfoTemp);

                    // Passing true to LoadDataRow accepts the row at once, so the grid rows are
                    // not seen as pending changes.
                    dS_Table.TABLES.LoadDataRow(new object[] { kv.Key, tempWorspace, kv.Value }, true);
                }

            }
            catch (RalveVio.MBException ex)
            {
                XtraMessageBox.Show(this, "Ошибка при получении сведений о таблицах:" + Environment.NewLine + ex.Message, "Сохранение метаданных", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, "Ошибка при получении сведений о таблицах:" + Environment.NewLine + ex.Message, "Сохранение метаданных", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Passed to TableGetter as its progress-maximum callback.
        /// </summary>
        private void SetProgressMax(int max)
        {
            this.pg.Properties.Maximum = max;
        }

        /// <summary>
        /// Passed to TableGetter as its progress callback; returning false tells the loader that
        /// the user asked to cancel.
        /// </summary>
        private bool SetProgressVal(int val)
        {
            this.pg.EditValue = val;
            return !cancelLoadData;
        }

        /// <summary>
        /// The controls are locked and loadData is set for the whole run; the finally block
        /// restores them on success, cancellation or error. Any exception stops processing of the
        /// remaining selected tables.
        /// </summary>
        private void btn_OK_Click(object sender, EventArgs e)
        {
            btn_Prop.Enabled = false;
            btn_OK.Enabled = false;
            grid.Enabled = false;
            pg.Visible = true;
            loadData = true;
            try
            {
                TableGetter.EmptyDics();

                foreach (int rowIndex in this.gridView.GetSelectedRows())
                {
                    var row = this.gridView.GetDataRow(rowIndex) as DS_Table.TABLESRow;

                    // The grid row must resolve to exactly one settings row, otherwise the table
                    // cannot be styled.
                    var dr_tables = dS_Table.UST_TABLES.Select(string.Format("TABLENAM = '{0}'", row.UST_TABLESRow.TABLENAM));
                    if (dr_tables.Length != 1)
                        throw new Exception(string.Format("Невозможно определить таблицу-справочник для '{0}'", row.Name));

                    var dr_table = dr_tables[0] as DS_Table.UST_TABLESRow;
                    // SRCCOL names the key columns in the style lookup table and DSTCOL the
                    // matching column specs in the map table; both come from the same UST_FIELDS
                    // rows, so their orders line up.
                    var stlKfeats = dr_table.GetUST_FIELDSRows().Select(dr => dr.SRCCOL).ToArray();
                    var tbl_kfeats = LoadDicTable(dr_table.STLTABLENAM, stlKfeats, dr_table.STLFIELD);
                    string[] dstKfeats = dr_table.GetUST_FIELDSRows().Select(dr => dr.DSTCOL).ToArray();
                    this.pgText = "Загрузка '" + row.Title + "'";
                    this.cancelLoadData = false;
                    var tbl_spr = TableGetter.GetDataTable(row.Title, SetProgressVal, SetProgressMax, dstKfeats);
                    
                    // When the loader was cancelled, loadData is cleared before return so
                    // OnClosing lets the Cancel result close the form.
                    if (cancelLoadData)
                    {
                        loadData = false;
                        this.DialogResult = DialogResult.Cancel;
                        return;
                    }
                    this.pgText = "Обновление '" + row.Title + "'";

                    int i = 0;
                    // The captured i increases as string.Join enumerates, so for SRCCOL values A
                    // and B the template reads "Convert(A, 'System.String') = '{0}' AND Convert(B,
                    // 'System.String') = '{1}'"; the doubled braces survive this first format as
                    // the placeholders.
                    string filter = string.Join(" AND ", stlKfeats.Select(s => string.Format(@"Convert({0}, 'System.String') = '{{{1}}}'", s, i++)));

                    // i is reused as the row counter for the progress bar.
                    i = 0;

                    this.pg.Properties.Maximum = tbl_spr.Rows.Count;
                    foreach (DataRow dr in tbl_spr.AsEnumerable())
                    {
                        this.pg.EditValue = i++;
                        if (cancelLoadData)
                        {
                            loadData = false;
                            this.DialogResult = DialogResult.Cancel;
                            return;
                        }

                        #region Выборка стилей
                        // The values after RowID fill the placeholders with single quotes doubled;
                        // a row [17, "x", "y's"] gives "... = 'x' AND ... = 'y''s'".
                        var r_style = tbl_kfeats.Select(string.Format(filter, dr.ItemArray.Cast<object>().Skip(1).Select(v => (object)Convert.ToString(v).Replace("'", "''")).ToArray()));
                        if (r_style.Length == 1)
                        {
                            // The style string is the last column, because LoadDicTable appends
                            // the style column after the key columns.
                            var style_str = r_style[0][tbl_kfeats.Columns.Count - 1] as string;
                            MiObjStyleBase style = null;
                            // A null style string leaves style null, which makes SetStyle skip the
                            // object.
                            if (style_str != null && !cache.TryGetValue(style_str, out style))
                            {
                                style = MiObjStyleBase.ParseDbString(style_str);
                                cache.Add(style_str, style);
                            }
                            // Column 0 of the object table is RowID, the object addressed by
                            // SetObjStyle.
                            SetStyle(row.Title, style, Convert.ToInt32(dr[0]));
                        }
                        else if (r_style.Length == 0)
                        {
                            SetStyle(row.Title, style_def, Convert.ToInt32(dr[0]));
                        }
                        else
                        {
                            // Several matches mean the object's keys do not identify a single
                            // style row.
                            throw new Exception("Ошибка при назначении стиля");
                        }
                        #endregion
                    }
                    this.gridView.ClearSelection();
                    // The dialog result is set here, but the form closes only after the handler
                    // returns.
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                btn_Prop.Enabled = true;
                btn_OK.Enabled = true;
                grid.Enabled = true;
                pg.Visible = false;
                loadData = false;
            }
        }
        /// <summary>
        /// Builds "SELECT key1, key2, ..., style FROM name" and rejects the table when a key
        /// combination repeats; for rows (1,a), (1,a), (2,b) the distinct count is 2 against 3
        /// rows, so it throws.
        /// </summary>
        DataTable LoadDicTable(string name, string[] cols, string colStyle)
        {
            var dbConnection = RalveVio.MiHost.DBConnection;
            string sqlStr = "";
            foreach (var col in cols)
            {
                sqlStr = sqlStr + (sqlStr.Length > 0 ? ", " : "") + col;
            }
            sqlStr = sqlStr + ", " + colStyle;
            sqlStr = "SELECT " + sqlStr + " FROM " + name;
            using (var cmd = dbConnection.CreateCommand(sqlStr))
            {
                var dt = new DataTable();
                using (var dr = cmd.ExecuteReader())
                    dt.Load(dr);
                if (dt.Rows.Count != dt.DefaultView.ToTable(true, cols).Rows.Count)
                    throw new Exception(string.Format("Значения в справочнике '{0}' не уникальны", name));
                return dt;
            }
        }
        /// <summary>
        /// Removes object-specific placement data from a style so that it can be applied to any
        /// object: the label point and angle for text, the center for regions and smoothing for
        /// polylines. A collection is cleared only through its region part.
        /// </summary>
        void ClearStyleForGeometry(MiObjStyleBase style)
        {
            switch (style.StyleType)
            {
                case MiObjStyleBase.StyleTypes.Collection:
                    var sc = style as MiObjStyleCollection;
                    if (sc.StyleRegion != null)
                        ClearStyleForGeometry(sc.StyleRegion);
                    break;
                case MiObjStyleBase.StyleTypes.Text:
                    var st = style as MiObjStyleText;
                    if (st.LabelLine != null)
                        st.LabelLine.LabelPoint = null;
                    st.Angle = null;
                    break;
                case MiObjStyleBase.StyleTypes.Region:
                    var sr = style as MiObjStyleRegion;
                    sr.Center = null;
                    break;
                case MiObjStyleBase.StyleTypes.Pline:
                    var sl = style as MiObjStylePline;
                    sl.Smooth = null;
                    break;
            }
        }

        /// <summary>
        /// Styles of the four cleared types are cloned first, because the same instance comes from
        /// cache or style_def and is applied to many objects.
        /// </summary>
        internal void SetStyle(string tableName, MiObjStyleBase style, int rowID)
        {
            if (style == null)
                return;

            try
            {
                MiObjStyleBase s;
                switch (style.StyleType)
                {
                    case MiObjStyleBase.StyleTypes.Pline:
                    case MiObjStyleBase.StyleTypes.Region:
                    case MiObjStyleBase.StyleTypes.Text:
                    case MiObjStyleBase.StyleTypes.Collection:
                        s = (MiObjStyleBase) style.Clone();
                        ClearStyleForGeometry(s);
                        break;
                    default:
                        s = style;
                        break;

                }

                RalveVio.MiHost.MB.SetObjStyle(tableName, rowID, s);
            }
            catch (RalveVio.MBException)
            {
                throw;
            }
        }

        /// <summary>
        /// True only when the database connection exists and is open.
        /// </summary>
        bool Connected
        {
            get
            {
                if((RalveVio.MiHost.DBConnection == null) || (RalveVio.MiHost.DBConnection.State != ConnectionState.Open))
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Returns null when the database is not open or no host connection number is available;
        /// the load handler treats null as a reason to cancel the dialog.
        /// </summary>
        MiTab GetMiTab()
        {
            if(!Connected) 
                return null;
            int connection = RalveVio.MiHost.MiConnection;
            if(connection < 0) 
                return null;
            return new MiTab(RalveVio.MiHost.MainHandle, connection);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is bound to the TABLES member of dS_Table with checkbox multi-select. Cancel is
        /// the form's CancelButton and carries DialogResult.Cancel, and the progress bar stays
        /// hidden until a run starts.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnl_Buttons = new DevExpress.XtraEditors.PanelControl();
            this.btn_Prop = new DevExpress.XtraEditors.SimpleButton();
            this.btn_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.btn_OK = new DevExpress.XtraEditors.SimpleButton();
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.dS_Table = new DS_Table();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTitle = new DevExpress.XtraGrid.Columns.GridColumn();
            this.pg = new DevExpress.XtraEditors.ProgressBarControl();
            ((System.ComponentModel.ISupportInitialize)(this.pnl_Buttons)).BeginInit();
            this.pnl_Buttons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dS_Table)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pg.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pnl_Buttons
            // 
            this.pnl_Buttons.Controls.Add(this.btn_Prop);
            this.pnl_Buttons.Controls.Add(this.btn_Cancel);
            this.pnl_Buttons.Controls.Add(this.btn_OK);
            this.pnl_Buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnl_Buttons.Location = new System.Drawing.Point(0, 355);
            this.pnl_Buttons.Name = "pnl_Buttons";
            this.pnl_Buttons.Size = new System.Drawing.Size(529, 31);
            this.pnl_Buttons.TabIndex = 1;
            // 
            // btn_Prop
            // 
            this.btn_Prop.Location = new System.Drawing.Point(13, 5);
            this.btn_Prop.Name = "btn_Prop";
            this.btn_Prop.Size = new System.Drawing.Size(75, 23);
            this.btn_Prop.TabIndex = 0;
            this.btn_Prop.Text = "Настройка";
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(449, 5);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 2;
            this.btn_Cancel.Text = "Отмена";
            // 
            // btn_OK
            // 
            this.btn_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_OK.Enabled = false;
            this.btn_OK.Location = new System.Drawing.Point(368, 5);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 23);
            this.btn_OK.TabIndex = 1;
            this.btn_OK.Text = "OK";
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // grid
            // 
            this.grid.DataMember = "TABLES";
            this.grid.DataSource = this.dS_Table;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(529, 337);
            this.grid.TabIndex = 0;
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // dS_Table
            // 
            this.dS_Table.DataSetName = "DS_Table";
            this.dS_Table.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colID,
            this.colName,
            this.colTitle});
            this.gridView.GridControl = this.grid;
            this.gridView.Name = "gridView";
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsSelection.MultiSelect = true;
            this.gridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            // 
            // colID
            // 
            this.colID.Caption = "№";
            this.colID.FieldName = "ID";
            this.colID.MaxWidth = 40;
            this.colID.MinWidth = 40;
            this.colID.Name = "colID";
            this.colID.Width = 40;
            // 
            // colName
            // 
            this.colName.Caption = "Таблица";
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 1;
            this.colName.Width = 240;
            // 
            // colTitle
            // 
            this.colTitle.Caption = "Имя в MapInfo";
            this.colTitle.FieldName = "Title";
            this.colTitle.Name = "colTitle";
            this.colTitle.Visible = true;
            this.colTitle.VisibleIndex = 2;
            this.colTitle.Width = 245;
            // 
            // pg
            // 
            this.pg.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pg.Location = new System.Drawing.Point(0, 337);
            this.pg.Name = "pg";
            this.pg.Properties.PercentView = false;
            this.pg.Properties.ShowTitle = true;
            this.pg.Size = new System.Drawing.Size(529, 18);
            this.pg.TabIndex = 2;
            this.pg.Visible = false;
            // 
            // FrmSetTablesStyle
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(529, 386);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.pg);
            this.Controls.Add(this.pnl_Buttons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FrmSetTablesStyle";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Обновление стилей по справочникам";
            this.Load += new System.EventHandler(this.frm_SelectTables_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pnl_Buttons)).EndInit();
            this.pnl_Buttons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dS_Table)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pg.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
