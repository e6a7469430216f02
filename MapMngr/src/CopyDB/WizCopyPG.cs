/*
 * Runs a multi-page wizard that moves data from an SQLite file into a PostgreSQL database reached
 * over ODBC. Pressing Next on pages wiz1 to wiz4 saves the chosen file and connection, checks the
 * server for schemas, PostGIS, the MapInfo catalog table and two roles, and builds a summary of
 * the planned changes. Showing pages wiz2, wiz5, wiz6 and wiz7 starts the work: reading SQLite
 * metadata into per-table definitions, creating schemas, roles and tables, copying data on worker
 * threads, and validating the result. Later pages read fields that earlier pages set (fName,
 * connect, schemas, terplan, bd and the flags), so the pages must run in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Data.Odbc;

using DevExpress.XtraEditors;
using DevExpress.XtraWizard;

using static RalveVio.MiHost;
using RalveVio.Connection;
using System.Threading.Tasks;

namespace MapMngr.CopyDB
{
    public partial class WizCopyPG : XtraForm
    {
        /// <summary>
        /// Loaded from CopyPG.dll beside this assembly in OnShown. UploadTerplanAsync takes the
        /// CopyPG.CopyPG type from it. If loading fails the field stays null, and the welcome
        /// page's Next is disabled, so the copy step is never reached.
        /// </summary>
        Assembly copyPG;
        /// <summary>
        /// Имя читаемого файла.
        /// </summary>
        public string fName;

        // readigs from odbc
        private ODBCConnect connect;
        /// <summary>
        /// Names of the server's schemas, excluding pg_* and information_schema, filled by
        /// LoadWiz3Page. LoadWiz4Page and CreateDataBase test it with an exact, case-sensitive
        /// Contains to decide whether the chosen schema must be dropped before it is created.
        /// </summary>
        private string[] schemas; // installed schemas from pg
        /// <summary>
        /// True when SELECT PostGIS_Version() failed in CheckPostGIS. CreateDataBase then runs
        /// CREATE EXTENSION postgis in schema public before anything else.
        /// </summary>
        private bool installPostGis; // need install 
        /// <summary>
        /// When false, CreateDataBase creates the catalog table and its unique index. When true, it
        /// deletes the catalog rows whose ownername is the chosen schema instead.
        /// </summary>
        private bool micatalog_exists; // mapinfo.mapcatalog exists
        /// <summary>
        /// Both role flags are the negation of CheckRoleExists. When a flag is true, CreateDataBase
        /// issues CREATE ROLE before any GRANT that names the role. The grants themselves run in
        /// either case.
        /// </summary>
        private bool create_user_role; // TERPLAN_USER isn't exist
        private bool create_admin_role;// TERPLAN_ADMIN isn't exist
        // new settings
        private string terplan; // name of schema to create
         
        // readigs from sqlite file
        /// <summary>
        /// fdo_columns
        /// </summary>
        private Dictionary<string, Dictionary<string,Tuple<FdoDataTypes, int>>> fdo;
        /// <summary>
        /// pragma table_info(*)
        /// </summary>
        private Dictionary<string, Dictionary<string, Tuple<int, string, bool, bool>>> cls;
        /// <summary>
        /// gemetry_columns
        /// </summary>
        private Dictionary<string, Tuple<string, bool, int>> geo;
        /// <summary>
        /// mapinfo_mapcatalog
        /// </summary>
        private Dictionary<string, Tuple<string, string, string, int, string>> mi;
        /// <summary>
        /// Данные для создания таблиц
        /// </summary>
        public Dictionary<string, TableData> bd;
        
        /// <summary>
        /// Matches the first run of characters between single quotes, quotes included.
        /// UpdateSequence applies it to a column default, and the match is passed unchanged to
        /// setval as a text literal. It is compiled once because it is reused for every table.
        /// </summary>
        Regex rx = new Regex(@"'[^']+'", RegexOptions.Compiled);

        /// <summary>
        /// Помощник копирования базы Терпланирования из SQLite файла в PostgreSQL
        /// </summary>
        public WizCopyPG()
        {
            // The handlers below attach to controls that InitializeComponent creates, so this call
            // must come first.
            InitializeComponent();

            // NextClick checks and collects input before the wizard leaves a page.
            // SelectedPageChanged does the long work after a page is shown. Keeping them apart
            // lets a failed check cancel navigation, while each work page manages its own Back and
            // Next buttons.
            this.wiz.NextClick += wiz_NextClick;
            this.wiz.SelectedPageChanged += wiz_SelectedPageChanged;

            // Browse button of the source field. Choosing a file writes its path into the editor,
            // which raises EditValueChanged and re-checks the page.
            this.txt_src.ButtonClick += (s, e) =>
            {
                try
                {
                    // Cancelling the dialog leaves the current path unchanged. An exception from
                    // the dialog is shown but does not close the wizard.
                    if (this.ofd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        (s as ButtonEdit).Text = this.ofd.FileName;
                    }
                }
                catch (System.Exception ex)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(this, ex.ToString(), this.Text, 
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            };
            // Any change to the path, typed or picked, re-evaluates whether Next is allowed on the
            // connections page.
            this.txt_src.EditValueChanged += (s, e) => { this.UpdateWiz1(); };

            // The destination button opens the connection dialog through ODBCConnect. The editor
            // shows the connection string, and the ODBCConnect object is kept in Tag, where
            // LoadWiz2Page reads it.
            this.txt_dst.ButtonClick += (s, e) =>
            {
                try
                {
        			ODBCConnect conn = new ODBCConnect(this.Handle);
                    // A blank connection string, for example after the dialog is cancelled, stores
                    // nothing and leaves the previous choice in place.
                    if (!string.IsNullOrWhiteSpace(conn.ConnectionString))
        			{
                        // Only the PostgreSQL ODBC driver is accepted. Any other choice raises an
                        // error before the connection is stored. Its file name is compared without
                        // case: PSQLODBC35W.DLL on Windows, psqlodbcw.so on Linux.
                        if (!conn.DriverName.StartsWith("PSQLODBC", StringComparison.OrdinalIgnoreCase))
                            throw new Exception("Требуется подключение r PostgreSQL");
                        this.txt_dst.EditValue = conn.ConnectionString;
                        this.txt_dst.Tag = conn;
        			}
                }
                catch (System.Exception ex)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(this, ex.ToString(), this.Text, 
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                // Runs after success, cancel and error alike, so Next always matches the current
                // contents of both fields.
                this.UpdateWiz1();
            };
            // Both fields start empty, so this first check leaves Next disabled on the connections
            // page.
            this.UpdateWiz1();

            this.txt_terplan.EditValueChanged += (s, e) => { this.UpdateWiz3(); };
            // The designer gives txt_terplan a default name, so Next on the schema page starts
            // enabled.
            this.UpdateWiz3();
        }
        
        /// <summary>
        /// Starts a page's work just after the page is shown. Each work page first disables Back
        /// and Next, then re-enables Next only if its step succeeded. A failed step therefore keeps
        /// the user on the page with its log visible. The handler is async void so the copy and
        /// validation pages can await worker tasks without blocking the UI thread.
        /// </summary>
        async void wiz_SelectedPageChanged(object sender, WizardPageChangedEventArgs e)
        {
            if (e.Page == this.wiz2)
            {
                this.wiz2.AllowBack = false;
                this.wiz2.AllowNext = false;
                // LoadSqliteData blocks the UI thread while it reads. Log lines are still painted
                // through the DoEvents call in AddTextAndUpdate.
                if (this.LoadSqliteData())
                {
                    this.wiz2.AllowNext = true;
                    this.AddTextAndUpdate(this.txt_read_src, "");
                    this.AddTextAndUpdate(this.txt_read_src, "Для продолжения нажмите Далее.");
                }
                // The read page is the only work page that restores Back afterwards. After a
                // failed read the user can return and pick another file or connection.
                this.wiz2.AllowBack = true;
            }
            else if (e.Page == this.wiz5)
            {
                this.wiz5.AllowBack = false;
                this.wiz5.AllowNext = false;
                // ExecDB runs synchronously on the UI thread. The log keeps repainting only
                // through DoEvents in AddTextAndUpdate.
                if (this.ExecDB())
                {
                    // Back stays disabled from here on; only Next is re-enabled, and only on
                    // success.
                    this.wiz5.AllowNext = true;
                    this.AddTextAndUpdate(this.txt_exec, "");
                    this.AddTextAndUpdate(this.txt_exec, "Для продолжения нажмите Далее.");
                }
            }
            else if (e.Page == this.wiz6)
            {
                this.wiz6.AllowBack = false;
                this.wiz6.AllowNext = false;
                // The await hands control back to the message loop while UploadDB's worker tasks
                // run. The code after it resumes on the UI thread.
                bool ok = await this.UploadDB();
                if (ok)
                {
                    this.wiz6.AllowNext = true;
                    // The one-argument overload writes to txt_copy, the copy page's log.
                    this.AddTextAndUpdate("");
                    this.AddTextAndUpdate("Для продолжения нажмите Далее.");
                }
            }
            else if (e.Page == this.wiz7)
            {
                this.wiz7.AllowBack = false;
                this.wiz7.AllowNext = false;
                // Validation runs on a worker task. Next is re-enabled only when ValidateDB
                // returns true.
                bool ok = await this.ValidateDB();
                if (ok)
                {
                    this.wiz7.AllowNext = true;
                    this.AddTextAndUpdate(this.txt_Validate, "");
                    this.AddTextAndUpdate(this.txt_Validate, "Для продолжения нажмите Далее.");
                }
            }
        }

        /// <summary>
        /// Runs before the wizard leaves a page. Setting e.Handled cancels the move, so a page
        /// whose loader returns false stays on screen, with any error already shown in a message
        /// box. Pages without a branch here move on unconditionally.
        /// </summary>
        private void wiz_NextClick(object sender, WizardCommandButtonClickEventArgs e)
        {
            if (e.Page == this.wiz1)
            {
                if (!this.LoadWiz2Page())
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (e.Page == this.wiz2)
            {
                if (!this.LoadWiz3Page())
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (e.Page == this.wiz3)
            {
                if (!this.LoadWiz4Page())
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (e.Page == this.wiz4)
            {
                if (!this.LoadWiz5Page())
                {
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Loads the copy assembly once the form is visible, so an error can be shown over it.
        /// LoadFile loads exactly the given file. Its dependencies are found later through
        /// CurrentDomain_AssemblyResolve while the copy runs.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            try
            {
                // получить сборку с классом для копирования
                copyPG = Assembly.LoadFile(
                    System.IO.Path.Combine(AssemblyDirectory, @"CopyPG.dll")
                    );
            }
            catch (System.Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(this, ex.ToString(), this.Text, 
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                // Stops the wizard at the welcome page, because UploadTerplanAsync cannot work
                // without copyPG.
                this.wiz0.AllowNext = false;
            }            
        }
        /// <summary>
        /// Возвращает путь к папке, где размещена сборка
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                // Turns the assembly's CodeBase URI into a folder path. UriBuilder parses the
                // file: URI, UnescapeDataString turns escapes such as %20 back into spaces, and
                // GetDirectoryName drops the file name. The result locates CopyPG.dll, its
                // dependencies and the SQL script.
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }
        /// <summary>
        /// Appends one line to a log memo from any thread. On a worker thread the append is
        /// marshalled through Invoke, and the caller waits for it. On the UI thread it appends
        /// directly and then pumps pending messages, so the text repaints while a long synchronous
        /// step is still running.
        /// </summary>
        private void AddTextAndUpdate(MemoEdit me, string str)
        {
            if (me.InvokeRequired)
            {
                me.Invoke((Action)(() => { me.Text = me.Text + str + Environment.NewLine; }));
                return;
            }
            me.Text = me.Text + str + Environment.NewLine;
            // DoEvents also handles user input during the step. The work pages disable Back and
            // Next before they start.
            System.Windows.Forms.Application.DoEvents();
        }
        /// <summary>
        /// Добавление и обновление текста на странице копирования
        /// </summary>
        /// <param name="str"></param>
        public void AddTextAndUpdate(string str)
        {
            // Used by the copy-stage methods, which run on worker threads. All of them log to
            // txt_copy.
            AddTextAndUpdate(this.txt_copy, str);
        }
        private void UpdateWiz1()
        {
            // Next is allowed only when both the SQLite path and the connection string are
            // non-blank. Whether a connection object exists is checked later, in LoadWiz2Page.
            if (!string.IsNullOrWhiteSpace(this.txt_src.Text) && !string.IsNullOrWhiteSpace(this.txt_dst.Text))
                this.wiz1.AllowNext = true;
            else
                this.wiz1.AllowNext = false;
        }
        /// <summary>
        /// Saves the connections page into fields: fName gets the path and connect gets the
        /// ODBCConnect kept in txt_dst.Tag. Returns false, keeping the page, when either is
        /// missing.
        /// </summary>
        private bool LoadWiz2Page()
        {
            try
            {
                string name = this.txt_src.Text;
                if (string.IsNullOrWhiteSpace(name))
                    return false;
                // Tag holds an object only after the connection dialog succeeded, so a blank Tag
                // means no usable connection yet.
                ODBCConnect conn = this.txt_dst.Tag as ODBCConnect;
                if (conn == null)
                    return false;

                // Clears the read log so a repeated visit to the read page starts with an empty
                // log.
                this.txt_read_src.Text = "";

                this.fName = name;
                this.connect = conn;
                return true;
            }
            catch (System.Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(this, ex.ToString(), this.Text, 
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            return false;
        }
        /// <summary>
        /// Opens a short ODBC session to check the target server. It lists schemas, checks PostGIS,
        /// the MapInfo catalog table and the two roles, then sets the read-only radio groups, where
        /// EditValue true means "create new". Any failure shows the exception and keeps the user on
        /// the read page.
        /// </summary>
        private bool LoadWiz3Page()
        {
            try
            {
                this.schemas = null;

                using (var cn = new System.Data.Odbc.OdbcConnection(connect.ConnectionString))
                {
                    cn.Open();

                    // check schemas
                    var cmd = cn.CreateCommand();
                    cmd.CommandText = @"
                    select schema_name
                    from information_schema.schemata
                    where schema_name not like 'pg_%'
                    and schema_name <> 'information_schema'";
                    using (var rdr = cmd.ExecuteReader())
                    {
                        // DbDataReader enumerates itself as records, so this reads the first
                        // column of every row.
                        this.schemas = rdr.Cast<System.Data.IDataRecord>().Select(r => r.GetString(0)).ToArray<string>();
                    }

                    // CheckPostGIS catches its own errors, so a missing extension yields false
                    // here rather than an exception.
                    this.installPostGis = !this.CheckPostGIS(cn);
                    this.micatalog_exists = this.CheckTableExists(cn, "mapinfo", "mapinfo_mapcatalog");
                    this.create_user_role = !this.CheckRoleExists(cn, "TERPLAN_USER");
                    this.create_admin_role = !this.CheckRoleExists(cn, "TERPLAN_ADMIN");

                    cn.Close();
                }

                // Example: schemas {public, mapinfo} set gr_mapinfo to false (use existing) and
                // gr_mapmngr to true (create). The MAPMNGR check is exact and uppercase, matching
                // the quoted name used in CREATE SCHEMA.
                this.gr_mapinfo.EditValue = !this.schemas.Contains("mapinfo");
                this.gr_mapmngr.EditValue = !this.schemas.Contains("MAPMNGR");
                return true;
            }
            catch (System.Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(this, ex.ToString(), this.Text,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            return false;
        }
        private void UpdateWiz3()
        {
            // Next on the schema page needs a non-blank name. The name is normalised only when the
            // page is left, in LoadWiz4Page.
            if (!string.IsNullOrWhiteSpace(this.txt_terplan.Text))
                this.wiz3.AllowNext = true;
            else
                this.wiz3.AllowNext = false;
        }
        /// <summary>
        /// Builds the readable plan on the review page from the check flags and radio groups. It
        /// also fixes terplan, the schema name every later step uses. Because the label is
        /// reassigned after each section, text built before an exception stays visible.
        /// </summary>
        private bool LoadWiz4Page()
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.AppendLine("В СУБД PostgreSQL будут проведены следующие изменения:");
                this.lbl_create_schemas.Text = sb.ToString();
                if (this.installPostGis)
                    sb.AppendLine("Будет загружено расширение PostGIS.");
                else
                    sb.AppendLine("Расширение PostGIS уже установлено в базе данных.");
                this.lbl_create_schemas.Text = sb.ToString();
                if ((bool)this.gr_mapinfo.EditValue)
                    sb.AppendLine("Будет создана схема 'mapinfo'.");
                else
                    sb.AppendLine("Будет использована существующая схема 'mapinfo'.");
                this.lbl_create_schemas.Text = sb.ToString();
                if (!micatalog_exists)
                    sb.AppendLine("Будет создана таблица 'mapinfo.mapinfo_mapcatalog'.");
                else
                    sb.AppendLine("Будет использована существующая таблица 'mapinfo.mapinfo_mapcatalog'.");
                this.lbl_create_schemas.Text = sb.ToString();
                if ((bool)this.gr_mapmngr.EditValue)
                    sb.AppendLine("Будет создана схема 'MAPMNGR'.");
                else
                    sb.AppendLine("Будет удалена существующая и создана схема 'MAPMNGR'.");
                this.lbl_create_schemas.Text = sb.ToString();

                // Normalises the typed name: trims it, removes double and single quotes, and
                // lowercases it. Example: ' "Ter'Plan" ' becomes terplan. Later steps place this
                // value inside "..." identifiers and '...' literals, and compare it with schemas
                // by exact match.
                terplan = this.txt_terplan.Text.Trim().Replace("\"", "").Replace("'", "").ToLower();
                // An existing schema of that name is dropped with CASCADE in CreateDataBase, so
                // the plan announces a deletion in that case.
                if (this.schemas.Contains(terplan))
                    sb.AppendFormat("Будет удалена существующая и создана схема '{0}'.", terplan);
                else
                    sb.AppendFormat("Будет создана схема '{0}'.", terplan);
                sb.AppendLine();


                if (this.create_user_role)
                    sb.AppendLine("Будет создана роль 'TERPLAN_USER'.");
                else
                    sb.AppendLine("Будет использована существующая роль 'TERPLAN_USER'.");
                // These grant lines are listed whether or not the role is new, because
                // CreateDataBase runs the grants in both cases.
                sb.AppendLine("Роли 'TERPLAN_USER' будут даны права на чтение таблицы 'mapinfo.mapinfo_mapcatalog'.");
                sb.AppendFormat("Роли 'TERPLAN_USER' будут даны права на изменение таблиц в схеме '{0}'.", terplan);
                sb.AppendLine();
                sb.AppendLine("Роли 'TERPLAN_USER' будут даны права на чтение данных Терпланирования в схеме 'MAPMNGR'.");

                if (this.create_admin_role)
                    sb.AppendLine("Будет создана роль 'TERPLAN_ADMIN'.");
                else
                    sb.AppendLine("Будет использована существующая роль 'TERPLAN_ADMIN'.");
                sb.AppendLine("Роли 'TERPLAN_ADMIN' будут даны права на изменение таблицы 'mapinfo.mapinfo_mapcatalog'.");
                sb.AppendFormat("Роль 'TERPLAN_ADMIN' будет назначена владельцем схемы '{0}'.", terplan);
                sb.AppendLine();
                sb.AppendLine("Роли 'TERPLAN_ADMIN' будут даны права на изменение данных Терпланирования в схеме 'MAPMNGR'.");

                sb.AppendLine();

                // The final text includes role and grant lines that the intermediate assignments
                // above never showed.
                this.lbl_create_schemas.Text = sb.ToString();
                return true;
            }
            catch (System.Exception ex)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(this, ex.ToString(), this.Text,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            return false;
        }
        private bool LoadWiz5Page()
        {
            // Only clears the creation log. The work starts when the page is shown, in
            // wiz_SelectedPageChanged.
            this.txt_exec.Text = "";
            return true;
        }
        /// <summary>
        /// Загрузка таблиц и их данных из SQLite
        /// </summary>
        /// <returns></returns>
        private bool LoadSqliteData()
        {
            try
            {
                // Opens the file read-only with FailIfMissing set, so a wrong path raises an error
                // instead of creating an empty database. The four metadata readers fill fdo, cls,
                // geo and mi, and CreateBaseDefinition combines them, so it must run last.
                var css = new System.Data.SQLite.SQLiteConnectionStringBuilder();
                css.DataSource = this.fName;
                css.FailIfMissing = true;
                css.ReadOnly = true;
                using (var cn = new System.Data.SQLite.SQLiteConnection(css.ConnectionString))
                {
                    cn.Open();
                    
                    // получение данных БД MapInfo
                    // данные из fdo_columns
                    this.fdo = GetFdoColumns(cn);
                    // данные из колонок
                    this.cls = GetColumns(cn);
                    // данные из geometry_columns
                    this.geo = GetGeometryColumns(cn);
                    // данные из mapinfo_mapcatalog (slJoins)
                    this.mi = GetMapCatalog(cn);
                    // обработать данные о таблицах и колонках
                    this.bd = CreateBaseDefinition();
                }
            }
            catch (System.Exception ex)
            {
                // Errors are logged and shown, and false keeps Next disabled. Per-table problems
                // inside CreateBaseDefinition are only logged and never reach this catch.
                this.AddTextAndUpdate(this.txt_read_src, Environment.NewLine + "ОШИБКА:" + Environment.NewLine + ex.ToString());
                DevExpress.XtraEditors.XtraMessageBox.Show(this, ex.ToString(), this.Text,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Builds one TableData per SQLite table. Columns are walked in cid order and typed from
        /// fdo_columns when listed there; otherwise the declared SQLite type is compared exactly,
        /// and only INTEGER, REAL, TEXT and BLOB are accepted. Example: an unlisted VARCHAR(20) or
        /// lowercase integer fails its table. A failed table is logged and left out while the
        /// others continue, so the result may hold fewer tables than cls.
        /// </summary>
        private Dictionary<string, TableData> CreateBaseDefinition()
        {
            bool hasError = false;
            Dictionary<string, TableData> db = new Dictionary<string, TableData>();
            // Caches the coordinate system chosen for each srid. The projection dialog therefore
            // appears once per distinct srid across all tables, not once per table.
            Dictionary<int, string> prjs = new Dictionary<int, string>();

            foreach (var cl in this.cls)
            {
                string tName = cl.Key;

                string geomCol = null;
                // в mapinfo_mapcatalog есть таблица
                bool catalog = false;
                // в geometry_columns есть таблица
                bool geometry = false;
                string coordSys = null;
                string style1 = null;
                int useStyle = 0;
                string styleCol = null;
                OrderedDictionary<string, Tuple<TableData.MiDataType, string>> columns = new
                    OrderedDictionary<string, Tuple<TableData.MiDataType, string>>();
                string pk = null;

                try
                {
                    // для каждой колонки в таблице
                    foreach (var col in cl.Value.OrderBy<KeyValuePair<string, Tuple<int, string, bool, bool>>, int>(c => c.Value.Item1))
                    {
                        // получить имя
                        string colName = col.Key;

                        // поиск в fdo_columns
                        if (this.fdo.ContainsKey(tName) && this.fdo[tName].ContainsKey(colName))
                        {
                            // это наиболее правильный вариант
                            Tuple<FdoDataTypes, int> fdo_t = this.fdo[tName][colName];
                            // Maps the FDO type to a MapInfo kind and its type text. Int64,
                            // Decimal, Double and Single all become Float; Int16 and Byte become
                            // SmallInt. DateTime, BLOB, CLOB and any code outside the enum reach
                            // default and fail the table.
                            switch (fdo_t.Item1)
                            {
                                case FdoDataTypes.Boolean:
                                    columns.Add(colName, Tuple.Create<TableData.MiDataType, string>(
                                            TableData.MiDataType.Boolean, "Logical"));
                                    break;
                                case FdoDataTypes.Double:
                                case FdoDataTypes.Decimal:
                                case FdoDataTypes.Int64:
                                case FdoDataTypes.Single:
                                    columns.Add(colName, Tuple.Create<TableData.MiDataType, string>(
                                            TableData.MiDataType.Float, "Float"));
                                    break;
                                case FdoDataTypes.Int32:
                                    columns.Add(colName, Tuple.Create<TableData.MiDataType, string>(
                                            TableData.MiDataType.Integer, "Integer"));
                                    break;
                                case FdoDataTypes.Int16:
                                case FdoDataTypes.Byte:
                                    columns.Add(colName, Tuple.Create<TableData.MiDataType, string>(
                                            TableData.MiDataType.SmallInt, "SmallInt"));
                                    break;
                                case FdoDataTypes.String:
                                case FdoDataTypes.UniqueID:
                                    // A length from 1 to 254 is kept; any other length falls back
                                    // to 254. Example: 40 gives Char(40), while 0 or 1000 give
                                    // Char(254).
                                    if ((fdo_t.Item2 > 0) && (fdo_t.Item2 <= 254))
                                        columns.Add(colName, Tuple.Create<TableData.MiDataType, string>(
                                            TableData.MiDataType.String, string.Format("Char({0})", fdo_t.Item2)));
                                    else
                                        columns.Add(colName, Tuple.Create<TableData.MiDataType, string>(
                                            TableData.MiDataType.String, "Char(254)"));
                                    break;
                                default:
                                    throw new Exception(string.Format("Не правильный тип колонки {0}", colName));
                            }
                        }
                       // нет в fdo_columns
                        else if (string.Equals(col.Value.Item2, "INTEGER"))
                            columns.Add(colName, Tuple.Create<TableData.MiDataType, string>(
                                    TableData.MiDataType.Integer, "Integer"));
                        else if (string.Equals(col.Value.Item2, "REAL"))
                            columns.Add(colName, Tuple.Create<TableData.MiDataType, string>(
                                    TableData.MiDataType.Float, "Float"));
                        else if (string.Equals(col.Value.Item2, "TEXT"))
                            columns.Add(colName, Tuple.Create<TableData.MiDataType, string>(
                                    TableData.MiDataType.String, "Char(254)"));
                        // нет в fdo_columns
                        else if (string.Equals(col.Value.Item2, "BLOB"))
                        {
                            // обработка для mapinfo_mapcatalog
                            // данные из mapinfo_mapcatalog
                            if (this.mi.ContainsKey(tName) && this.mi[tName].Item1 == colName)
                            {
                                // A BLOB becomes geometry when it is the spatial column named in
                                // the catalog for this table, or when the table has a
                                // geometry_columns entry. A second geometry column found after one
                                // is recorded fails the table.
                                if (geomCol != null)
                                    throw new Exception(string.Format("Неправильный тип колонки {0}", colName));
                                // запомнить колонку для mapinfo_mapcatalog
                                geomCol = this.mi[tName].Item1;
                                // Strips a leading CoordSys keyword in any case, because
                                // CreateMapBasicTables adds its own "CoordSys" before this text.
                                // Example: "coordsys NonEarth Units m" becomes "NonEarth Units m".
                                coordSys = System.Text.RegularExpressions.Regex.Replace(
                                    this.mi[tName].Item2, @"^coordsys\s+", "", RegexOptions.IgnoreCase);
                                style1 = this.mi[tName].Item3;
                                // A non-zero rendition type later becomes UseStyleColumn = true in
                                // the TableData.
                                useStyle = this.mi[tName].Item4;
                                styleCol = this.mi[tName].Item5;
                                catalog = true;
                            }
                            // обработка для geometry_columns
                            // данные из geometry_columns
                            if (this.geo.ContainsKey(tName))
                            {
                                // The catalog takes priority. geometry_columns supplies the column
                                // and projection only when the catalog did not, but its FGF flag
                                // is taken in both cases.
                                if (!catalog)
                                {
                                    // запомнить колонку для geometry_columns
                                    if (geomCol != null)
                                        throw new Exception(string.Format("Неправильный тип колонки {0}", colName));
                                    geomCol = this.geo[tName].Item1;
                                    // запомнить систему координат
                                    if (!prjs.ContainsKey(this.geo[tName].Item3))    // srid
                                    {
                                        // Asks the user for a projection for tables known only by
                                        // srid. Cancelling, or returning a blank value, fails this
                                        // table but keeps the other tables.
                                        Frm_ChosePrj fprj = new Frm_ChosePrj(tName);
                                        string exePrj = null;
                                        if (fprj.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                                            exePrj = fprj.Prj;
                                        if (string.IsNullOrWhiteSpace(exePrj))
                                            throw new Exception("Не удалось определить систему координат");
                                        // Stored under the srid, so the next table with the same
                                        // srid reuses this choice without a dialog.
                                        prjs.Add(this.geo[tName].Item3, exePrj);
                                    }
                                    coordSys = prjs[this.geo[tName].Item3];
                                }
                                geometry = this.geo[tName].Item2;
                            }
                            if (geomCol == null)
                                throw new Exception(string.Format("Неправильный тип колонки {0}", colName));
                            // добавить колонку как геометрия
                            columns.Add(colName, Tuple.Create<TableData.MiDataType, string>(
                                    TableData.MiDataType.Geometry, null));
                        }
                        else
                            throw new Exception(string.Format("Неправильный тип колонки {0}", colName));


                        // проверка первичного ключа
                        if (col.Value.Item4)
                        {
                            if (columns[colName].Item1 == TableData.MiDataType.Integer ||
                                columns[colName].Item1 == TableData.MiDataType.SmallInt)
                            {
                                pk = colName;
                            }
                        }
                    }
                    // ключевое слово mi_prinx
                    if (pk == null)
                    {
                        // Fallback for tables without a usable declared key: an integer MI_PRINX
                        // column is used. Without either, the table fails with a "primary key not
                        // found" error.
                        if (columns.ContainsKey("MI_PRINX"))
                        {
                            if (columns["MI_PRINX"].Item1 == TableData.MiDataType.Integer ||
                                columns["MI_PRINX"].Item1 == TableData.MiDataType.SmallInt)
                            {
                                pk = "MI_PRINX";
                            }
                        }
                        if (pk == null)
                            throw new Exception("Не найден первичный ключ");
                    }

                    // The rendition type is reduced to a bool: 0 gives false, any other value
                    // gives true.
                    db.Add(tName, new TableData(pk, geomCol, geometry, catalog, coordSys, style1, useStyle == 0 ?
                        false : true, styleCol, columns));
                }
                catch (System.Exception ex)
                {
                    // The error is recorded and the loop continues, so one bad table does not stop
                    // the others. The success line below is then suppressed.
                    hasError = true;
                    this.AddTextAndUpdate(txt_read_src, 
                        string.Format("Не удалось загрузить '{0}': {1}", tName, ex.Message));
                }

            }

            if (!hasError)
                this.AddTextAndUpdate(txt_read_src, "Информация, требуемая для создания базы Терпланирования успешно загружена.");
            // The dictionary is returned even after errors. LoadSqliteData still reports success,
            // and only the log shows which tables are missing.
            return db;

        }
        private Dictionary<string, Dictionary<string, Tuple<FdoDataTypes, int>>> GetFdoColumns(System.Data.Common.DbConnection cn)
        {
            // Reads fdo_columns into table → column → (FDO type, length). The type code is cast
            // straight to FdoDataTypes, so unknown codes are kept here and fail later in the
            // switch.
            var cmd = cn.CreateCommand();
            cmd.CommandText = @"
                select
                f_table_name, f_column_name, fdo_data_type, fdo_data_length
                 from fdo_columns";
            Dictionary<string, Dictionary<string, Tuple<FdoDataTypes, int>>> fdo = new
                Dictionary<string, Dictionary<string, Tuple<FdoDataTypes, int>>>();
            foreach (var r in cmd.ExecuteReader().Cast<System.Data.IDataRecord>())
            {
                string tName = r.GetString(0);
                if (!fdo.ContainsKey(tName))
                    fdo.Add(tName, new Dictionary<string, Tuple<FdoDataTypes, int>>());
                string cName = r.GetString(1);
                // Only the first row for each table/column pair is kept; repeats are ignored.
                if (!fdo[tName].ContainsKey(cName))
                    fdo[tName].Add(cName, Tuple.Create<FdoDataTypes, int>((FdoDataTypes)(Convert.ToInt32(r[2])), Convert.ToInt32(r[3])));
            }
            return fdo;
        }
        private Dictionary<string, Dictionary<string, Tuple<int, string, bool, bool>>> GetColumns(System.Data.Common.DbConnection cn)
        {
            // получение списка таблиц
            var cmd = cn.CreateCommand();
            // Lists user tables only. Metadata tables, names containing a dot and MAPMNGR_ tables
            // are excluded; the MAPMNGR_ tables are copied separately by CopyMapMngrDBAsync.
            cmd.CommandText = @"
                select distinct name
                        from sqlite_master
                where type = 'table'
                and not name in ('spatial_ref_sys', 'geometry_columns', 'fdo_columns', 'sqlite_sequence', 'MAPINFO_MAPCATALOG') 
                and not instr(name, '.') > 0
                and not name like 'MAPMNGR_%'
                order by name";
            string[] names;
            using (var rdr = cmd.ExecuteReader())
            {
                names = rdr.OfType<System.Data.Common.DbDataRecord>().Select(r => r[0] as string).ToArray<string>();
            }

            {
                // Result shape: table → column name → (cid, declared type, not-null flag,
                // first-key-column flag).
                Dictionary<string, Dictionary<string, Tuple<int, string, bool, bool>>> cls = new
                    Dictionary<string, Dictionary<string, Tuple<int, string, bool, bool>>>();

                // для каждой таблицы получить данные из
                foreach (string name in names)
                {
                    if (!cls.ContainsKey(name))
                        cls.Add(name, new Dictionary<string, Tuple<int, string, bool, bool>>());
                    cmd = cn.CreateCommand();
                    cmd.CommandText = string.Format(@"pragma table_info(""{0}"")", QuoteIdent(name));
                    foreach (var col in cmd.ExecuteReader().Cast<System.Data.IDataRecord>())
                    {
                        cls[name].Add(col.GetString(1), Tuple.Create<int, string, bool, bool>
                            (
                                Convert.ToInt32(col[0]),
                                col.GetString(2),
                                Convert.ToInt32(col[3]) == 1,
                                Convert.ToInt32(col[5]) == 1
                            ));
                    }
                }
                return cls;
            }
        }
        private Dictionary<string, Tuple<string, bool, int>> GetGeometryColumns(System.Data.Common.DbConnection cn)
        {
            var cmd = cn.CreateCommand();
            // geometry_format and srid from this table decide whether the geometry is FGF and
            // which projection prompt applies.
            cmd.CommandText = "Select f_table_name, f_geometry_column, geometry_format, srid from geometry_columns";
            Dictionary<string, Tuple<string, bool, int>> geo = new
                Dictionary<string, Tuple<string, bool, int>>();

            foreach (var r in cmd.ExecuteReader().Cast<System.Data.IDataRecord>())
            {
                string name = r.GetString(0);
                // The first row per table wins. The flag is true only when geometry_format is
                // exactly FGF.
                if (!geo.ContainsKey(name))
                    geo.Add(name, Tuple.Create<string, bool, int>
                        (
                            r.GetString(1),
                            r.GetString(2) == "FGF",
                            Convert.ToInt32(r[3])
                        ));
            }
            return geo;
        }
        private Dictionary<string, Tuple<string, string, string, int, string>> GetMapCatalog(System.Data.Common.DbConnection cn)
        {
            var cmd = cn.CreateCommand();
            // The join with sqlite_master drops catalog entries for tables that are not in the
            // file.
            cmd.CommandText = @"
                Select TABLENAME, SPATIALCOLUMN, COORDINATESYSTEM, SYMBOL, RENDITIONTYPE, RENDITIONCOLUMN
                From MAPINFO_MAPCATALOG cat 
                     Join sqlite_master m on cat.tablename = m.name      
                WHERE
                     type = 'table'";
            Dictionary<string, Tuple<string, string, string, 
                int, string>> mi = new Dictionary<string, Tuple<string, string, string, int, string>>();
            foreach (var r in cmd.ExecuteReader().Cast<System.Data.IDataRecord>())
            {
                string name = r.GetString(0);
                // Tuple: spatial column, coordinate system, symbol (null if NULL), rendition type
                // (0 if NULL), rendition column (null if NULL). Only the first row per table name
                // is kept.
                if (!mi.ContainsKey(name))
                    mi.Add(name, Tuple.Create<string, string, string, int, string>
                            (
                                r.GetString(1),
                                r.GetString(2),
                                r.IsDBNull(3) ? null : r.GetString(3),
                                r.IsDBNull(4) ? 0 : Convert.ToInt32(r[4]),
                                r.IsDBNull(5) ? null : r.GetString(5)
                            ));
            }
            return mi;
        }
	        
        /// <summary>
        /// Создание БД для Терпланирования
        /// </summary>
        /// <returns></returns>
        bool ExecDB()
        {
            // Runs the three creation stages in order and stops at the first false. The MAPMNGR
            // script grants to the roles CreateDataBase makes, and the tables need the schema. No
            // transaction wraps the statements, so a failure part-way leaves the earlier changes
            // in the database.
            try
            {
                if (!this.CreateDataBase())
                    return false;
                if (!this.CreateMapMngrDB())
                    return false;
                if (!this.CreateTables())
                    return false;
            }
            catch (Exception ex)
            {
                this.AddTextAndUpdate(this.txt_exec, Environment.NewLine + "ОШИБКА:" + Environment.NewLine + ex.ToString());
                DevExpress.XtraEditors.XtraMessageBox.Show(this, ex.ToString(), this.Text,
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                // Hides the marquee on success, on a false result and on an exception alike.
                this.progressCreate.Visible = false;
            }
            return true;
        }
        /// <summary>
        /// Работа с СУБД (расширение PostGIS, схемы, таблицы, роли)
        /// </summary>
        /// <returns></returns>
        bool CreateDataBase()
        {
            // подключение к БД
            using (var cn = new System.Data.Odbc.OdbcConnection(connect.ConnectionString))
            {
                cn.Open();
                this.AddTextAndUpdate(this.txt_exec, "Производятся изменения в СУБД:");
                // если нет postgis, то загрузить
                if (this.installPostGis)
                {
                    var cmd = cn.CreateCommand();
                    // Any failure here, such as a server without the extension package, throws to
                    // ExecDB and stops all later steps.
                    cmd.CommandText = "CREATE EXTENSION postgis SCHEMA public";
                    cmd.ExecuteNonQuery();
                    this.AddTextAndUpdate(this.txt_exec, "Загружено расширение PostGIS.");
                }

                // если схемы (и таблицы) mapinfo нет, то создать их
                if ((bool)this.gr_mapinfo.EditValue)
                {
                    var cmd = cn.CreateCommand();
                    cmd.CommandText = @"CREATE SCHEMA ""mapinfo""";
                    cmd.ExecuteNonQuery();
                    this.AddTextAndUpdate(this.txt_exec, "Создана схема 'mapinfo'.");
                }
                if (!this.micatalog_exists)
                {
                    var cmd = cn.CreateCommand();
                    // Catalog columns and widths are fixed here. The unique index on (tablename,
                    // ownername) allows one entry per table per owner name.
                    cmd.CommandText = @"
                            CREATE TABLE mapinfo.mapinfo_mapcatalog
                            (
                                spatialtype double precision,
                                tablename character varying(32),
                                ownername character varying(32),
                                spatialcolumn character varying(32),
                                db_x_ll double precision,
                                db_y_ll double precision,
                                db_x_ur double precision,
                                db_y_ur double precision,
                                view_x_ll double precision,
                                view_y_ll double precision,
                                view_x_ur double precision,
                                view_y_ur double precision,
                                coordinatesystem character varying(254),
                                symbol character varying(254),
                                xcolumnname character varying(32),
                                ycolumnname character varying(32),
                                renditiontype integer,
                                renditioncolumn character varying(32),
                                renditiontable character varying(32),
                                number_rows integer)";
                    cmd.ExecuteNonQuery();
                    cmd = cn.CreateCommand();
                    cmd.CommandText = @"
                            CREATE UNIQUE INDEX mapcatalog_idx
                                ON mapinfo.mapinfo_mapcatalog
                                (tablename, ownername)";
                    cmd.ExecuteNonQuery();
                    this.AddTextAndUpdate(this.txt_exec, "Создана таблица 'mapinfo.mapinfo_mapcatalog'.");
                }

                // если выбрана чистка mapmngr, то удалить её
                if (!(bool)this.gr_mapmngr.EditValue)
                {
                    // CASCADE removes every object in MAPMNGR, so the CREATE SCHEMA below can run
                    // unconditionally.
                    var cmd = cn.CreateCommand();
                    cmd.CommandText = @"DROP SCHEMA ""MAPMNGR"" CASCADE";
                    cmd.ExecuteNonQuery();
                    this.AddTextAndUpdate(this.txt_exec, "Удалена схема 'MAPMNGR'.");
                }

                // созать mapmngr
                var cmdMq = cn.CreateCommand();
                // If MAPMNGR still exists, for example because it appeared after LoadWiz3Page's
                // check, this statement throws and creation stops.
                cmdMq.CommandText = @"CREATE SCHEMA ""MAPMNGR""";
                cmdMq.ExecuteNonQuery();
                this.AddTextAndUpdate(this.txt_exec, "Создана схема 'MAPMNGR'.");

                // если терпланирование есть, то чистим его
                if (this.schemas.Contains(terplan))
                {
                    // Decided from the schema list read in LoadWiz3Page. CASCADE removes the
                    // schema's tables and sequences so it can be created again below.
                    var cmd = cn.CreateCommand();
                    cmd.CommandText = string.Format(@"DROP SCHEMA ""{0}"" CASCADE", terplan);
                    cmd.ExecuteNonQuery();
                    this.AddTextAndUpdate(this.txt_exec, string.Format("Удалена схема '{0}'.", terplan));
                }

                // если mapinfo есть, то удаляем вхождение наших таблиц в mapinfo_mapcatalog
                if (this.micatalog_exists)
                {
                    var cmd = cn.CreateCommand();
                    // Rows are matched on ownername equal to terplan, bound through the positional
                    // ? parameter, so old registrations for this schema are removed before new
                    // ones are added.
                    cmd.CommandText = @"DELETE FROM mapinfo.mapinfo_mapcatalog WHERE ownername=?";
                    cmd.Parameters.Add("terplan", OdbcType.VarChar).Value = terplan;
                    cmd.ExecuteNonQuery();
                    this.AddTextAndUpdate(this.txt_exec, string.Format("Обновлена таблица 'mapinfo.mapinfo_mapcatalog' удалено вхождение таблиц из схемы '{0}'.", terplan));
                }

                // создаём схему для терпланирования
                {
                    var cmd = cn.CreateCommand();
                    // The schema is created by the connecting login, which is later replaced as
                    // owner by TERPLAN_ADMIN.
                    cmd.CommandText = string.Format(@"CREATE SCHEMA ""{0}""", terplan);
                    cmd.ExecuteNonQuery();
                    this.AddTextAndUpdate(this.txt_exec, string.Format("Создана схема '{0}'.", terplan));
                }

                // если роли для ЦММ пользователем нет, то создаём её с указанными правами
                if (this.create_user_role)
                {
                    var cmd = cn.CreateCommand();
                    // CREATE ROLE without LOGIN makes a role that cannot log in itself. The grants
                    // below apply whether the role was just made or already existed.
                    cmd.CommandText = @"CREATE ROLE ""TERPLAN_USER""";
                    cmd.ExecuteNonQuery();
                    this.AddTextAndUpdate(this.txt_exec, "Создана роль 'TERPLAN_USER'.");
                }
                // права роли для доступа к схеме mapinfo и таблице
                {
                    var cmd = cn.CreateCommand();
                    cmd.CommandText = @"GRANT USAGE ON SCHEMA mapinfo TO ""TERPLAN_USER""";
                    cmd.ExecuteNonQuery();
                    cmd = cn.CreateCommand();
                    // TERPLAN_USER may only read the catalog; TERPLAN_ADMIN gets write access
                    // below.
                    cmd.CommandText = @"GRANT SELECT ON TABLE mapinfo.mapinfo_mapcatalog TO ""TERPLAN_USER""";
                    cmd.ExecuteNonQuery();
                    this.AddTextAndUpdate(this.txt_exec, "Права на чтение 'mapinfo.mapinfo_mapcatalog' выданы 'TERPLAN_USER'.");
                }
                // права роли для доступа к схеме терпланирования
                {
                    var cmd = cn.CreateCommand();
                    // ALTER DEFAULT PRIVILEGES without FOR ROLE covers objects that the current
                    // login creates later in this schema, so it must run before the tables are
                    // created. TERPLAN_USER thereby gets DML on tables, all rights on sequences
                    // and EXECUTE on functions created by this wizard.
                    cmd.CommandText = string.Format(@"ALTER DEFAULT PRIVILEGES IN SCHEMA ""{0}"" GRANT INSERT, SELECT, UPDATE, DELETE ON TABLES TO ""TERPLAN_USER""", terplan);
                    cmd.ExecuteNonQuery();
                    cmd = cn.CreateCommand();
                    cmd.CommandText = string.Format(@"ALTER DEFAULT PRIVILEGES IN SCHEMA ""{0}"" GRANT ALL ON SEQUENCES TO ""TERPLAN_USER""", terplan);
                    cmd.ExecuteNonQuery();
                    cmd = cn.CreateCommand();
                    cmd.CommandText = string.Format(@"ALTER DEFAULT PRIVILEGES IN SCHEMA ""{0}"" GRANT EXECUTE ON FUNCTIONS TO ""TERPLAN_USER""", terplan);
                    cmd.ExecuteNonQuery();
                    cmd = cn.CreateCommand();
                    // USAGE on the schema is needed as well, because table privileges alone do not
                    // let a role reach objects inside a schema.
                    cmd.CommandText = string.Format(@"GRANT USAGE ON SCHEMA ""{0}"" TO ""TERPLAN_USER""", terplan);
                    cmd.ExecuteNonQuery();
                    this.AddTextAndUpdate(this.txt_exec, string.Format("Права на изменение в схеме '{0}' выданы 'TERPLAN_USER'.", terplan));

                }


                // если роли для ЦММ пользователем нет, то создаём её с указанными правами
                if (this.create_admin_role)
                {
                    var cmd = cn.CreateCommand();
                    cmd.CommandText = @"CREATE ROLE ""TERPLAN_ADMIN""";
                    cmd.ExecuteNonQuery();
                    this.AddTextAndUpdate(this.txt_exec, "Создана роль 'TERPLAN_ADMIN'.");
                }
                // права роли для доступа к схеме mapinfo и таблице
                {
                    var cmd = cn.CreateCommand();
                    cmd.CommandText = @"GRANT USAGE ON SCHEMA mapinfo TO ""TERPLAN_ADMIN""";
                    cmd.ExecuteNonQuery();
                    cmd = cn.CreateCommand();
                    // TERPLAN_ADMIN may change the catalog, unlike TERPLAN_USER, which only reads
                    // it.
                    cmd.CommandText = @"GRANT INSERT, SELECT, UPDATE, DELETE ON TABLE mapinfo.mapinfo_mapcatalog TO ""TERPLAN_ADMIN""";
                    cmd.ExecuteNonQuery();
                    this.AddTextAndUpdate(this.txt_exec, "Права на изменение 'mapinfo.mapinfo_mapcatalog' выданы 'TERPLAN_ADMIN'.");
                }
                // изменение владельца схемы
                {
                    var cmd = cn.CreateCommand();
                    // Only the schema changes owner here. The tables and sequences inside are
                    // handed over in ChangeOwner after the copy.
                    cmd.CommandText = string.Format(@"ALTER SCHEMA ""{0}"" OWNER TO ""TERPLAN_ADMIN""", terplan);
                    cmd.ExecuteNonQuery();
                    this.AddTextAndUpdate(this.txt_exec, string.Format("Владельцем схемы {0} назначен 'TERPLAN_ADMIN'.", terplan));
                }
                cn.Close();
            }
            return true;
        }
        /// <summary>
        /// Создание данных Меннеджера корт в СУБД
        /// </summary>
        /// <returns></returns>
        bool CreateMapMngrDB()
        {
            this.AddTextAndUpdate(this.txt_exec, "");
            this.AddTextAndUpdate(this.txt_exec, "Создание базы Менеджера карт:");


            string com;
            // The script is read from CopyDB/PostgreSqlBD.sql under AssemblyDirectory. A missing
            // file throws, and ExecDB reports it.
            using (var f_sql = System.IO.File.OpenText(Path.Combine(AssemblyDirectory, "CopyDB", "PostgreSqlBD.sql")))
            {
                com = f_sql.ReadToEnd();
            }

            // Splits the script at lines beginning with '/', dropping whitespace around each
            // separator. Example: "A;\n/\nB;\n/\n" yields "A;", "B;" and a trailing empty piece,
            // which the loop skips. This local rx hides the field of the same name.
            Regex rx = new Regex(@"\s*^/\s*", RegexOptions.Multiline);
            var par = rx.Split(com);

            using (var cn = new System.Data.Odbc.OdbcConnection(connect.ConnectionString))
            {
                cn.Open();

                foreach (var sql in par)
                {
                    if (sql != "")
                    {
                        var cmd = cn.CreateCommand();
                        cmd.CommandText = sql;
                        // Each piece runs as its own statement without a transaction. The first
                        // failing piece throws and the rest are not run.
                        cmd.ExecuteNonQuery();
                    }
                }
                this.AddTextAndUpdate(this.txt_exec, "Создана база данных Менеджера карт в схеме 'MAPMNGR'.");

                // создаем функцию GET_SCHEMA_NAME()
                {
                    var cmd = cn.CreateCommand();
                    // GET_SCHEMA_NAME returns the terplan name as a constant. The name reaches
                    // here without single quotes, stripped in LoadWiz4Page, so it sits inside the
                    // literal as normalised.
                    cmd.CommandText = string.Format(
                    @"
                        CREATE OR REPLACE FUNCTION ""MAPMNGR"".""GET_SCHEMA_NAME""() RETURNS text AS $$
                            SELECT TEXT '{0}' AS result;
                        $$ LANGUAGE SQL;", terplan);
                    cmd.ExecuteNonQuery();
                    cmd = cn.CreateCommand();
                    // Access is taken from PUBLIC and granted only to the two roles, so other
                    // logins cannot call the function.
                    cmd.CommandText = @"REVOKE ALL ON FUNCTION ""MAPMNGR"".""GET_SCHEMA_NAME""() FROM PUBLIC";
                    cmd.ExecuteNonQuery();
                    cmd = cn.CreateCommand();
                    cmd.CommandText = @"GRANT EXECUTE ON FUNCTION ""MAPMNGR"".""GET_SCHEMA_NAME""() TO GROUP ""TERPLAN_ADMIN""";
                    cmd.ExecuteNonQuery();
                    cmd = cn.CreateCommand();
                    cmd.CommandText = @"GRANT EXECUTE ON FUNCTION ""MAPMNGR"".""GET_SCHEMA_NAME""() TO GROUP ""TERPLAN_USER""";
                    cmd.ExecuteNonQuery();
                    this.AddTextAndUpdate(this.txt_exec, string.Format(
                        "Схемой Терпланирования назначена '{0}'", terplan));
                }
                cn.Close();
            }
            return true;
        }
        /// <summary>
        /// Создание в базе данных таблиц
        /// </summary>
        /// <returns></returns>
        bool CreateTables()
        {
            this.AddTextAndUpdate(this.txt_exec, "");
            this.AddTextAndUpdate(this.txt_exec, "Создание таблиц Терпланирования:");

            // получение sql команд для создания таблиц, так же для вставки в таблицу mapinfo_mapcatalog

            string log;
            Dictionary<string, string> tables, catalog;
            // Builds one command per table and one catalog registration per catalog table from bd.
            // A table whose command could not be built is missing from both dictionaries.
            CreateMapBasicTables(this.bd, out log, out tables, out catalog);

            // получение подключения MapInfo к ОДБЦ соединению

            string dsn, host, database, username, password;
            int port = -1;
            // DSN, host, database and user come from connect; port and password are parsed out of
            // the connection string.
            this.ParseConnect(out dsn, out host, out port, out database, out username, out password);

            int cnNo = -1;
            // всегда регистрируем
            {
                // cnNo is passed in as -1 along with the connection details. The returned number
                // fills the {0} slot of every command below, and a result of -1 ends the method
                // with an exception.
                cnNo = (int)MB.EvalCommandEx(-1, "sp_GetOdbcConnection", new Object[] {
                            this.connect.ConnectionString, dsn, host, database, username, cnNo });
            }
            if (cnNo == -1) throw new System.Exception("Не удалось получить подключение к СУБД MapInfo");

            bool hasError = false;
            
            // создание таблиц
            MB.EvalCommand("Set ProgressBars Off");
            // The paired "Set ProgressBars" commands sit before the try and in finally, so "On" is
            // sent again even if something outside the per-table catches throws.
            try
            {
                foreach (var cl in tables)
                {
                    try
                    {
                        // The stored command has {0} and {1} slots. {1} is a quoted name: for
                        // terplan "terplan" and key "Roads" it is """terplan"".""roads""", a
                        // quoted string that holds "terplan"."roads". A failing table is logged
                        // and the loop goes on.
                        MB.EvalCommand(string.Format(cl.Value, cnNo, string.Format(@"""""""{0}"""".""""{1}""""""", 
                            this.terplan, cl.Key.ToLower())));
                        System.Windows.Forms.Application.DoEvents();
                    }
                    catch (Exception ex)
                    {
                        this.AddTextAndUpdate(this.txt_exec, string.Format("Ошибка при создании таблицы '{1}':{0}{2}",
                            Environment.NewLine, cl.Key, ex.ToString()));
                        hasError = true;
                    }
                }
                foreach (var cl in catalog)
                {
                    try
                    {
                        // Catalog commands also have a {2} slot, which is filled with POSTGIS.
                        MB.EvalCommand(string.Format(cl.Value, cnNo, string.Format(@"""""""{0}"""".""""{1}""""""",
                            this.terplan, cl.Key.ToLower()), "POSTGIS"));
                        System.Windows.Forms.Application.DoEvents();
                    }
                    catch (Exception ex)
                    {
                        this.AddTextAndUpdate(this.txt_exec, string.Format("Ошибка при регистрации таблицы '{1}':{0}{2}",
                            Environment.NewLine, cl.Key, ex.ToString()));
                        hasError = true;
                    }
                }
            }
            finally
            {
                MB.EvalCommand("Set ProgressBars On");
            }

            // Any table or registration failure makes the result false, so the creation page keeps
            // Next disabled even though the other tables were created.
            return !hasError;
        }
        /// <summary>
        /// Создание команд MapBasic для создания таблиц
        /// </summary>
        /// <param name="bd">Данные о таблицах</param>
        /// <param name="log">Журнал создания таблиц</param>
        /// <param name="tables">Команды MapBasic для создания таблиц (без кодировок)</param>
        /// <param name="catalog">Команды MapBasic для записи в таблицу mapcatalog</param>
        void CreateMapBasicTables(Dictionary<string, TableData> bd, out string log,
            out Dictionary<string, string>tables, out  Dictionary<string, string> catalog)
        {
            Dictionary<string, string> t_dl = new Dictionary<string, string>();
            Dictionary<string, string> cat = new Dictionary<string, string>();

            StringBuilder sbLog = new StringBuilder();

            foreach (var t in bd)
            {
                try
                {
                    StringBuilder sb = new StringBuilder();
                    // Установка соединения (номер подключения, имя таблицы)
                    // Создание таблицы
                    // Имя таблицы
                    // Копирование колонок (>60)
                    foreach (var c in t.Value.Columns)
                    {
                        // The key, style and geometry columns are left out of the column list,
                        // because KeyColumn, StyleColumn and ObjectColumn name them separately
                        // below.
                        if (t.Value.PK == c.Key) continue;
                        if (!string.IsNullOrWhiteSpace(t.Value.StyleColumn) && t.Value.StyleColumn == c.Key) continue;
                        if (!string.IsNullOrWhiteSpace(t.Value.GeometryColumn) && t.Value.GeometryColumn == c.Key) continue;
                        if (sb.Length > 0)
                            sb.Append(", ");
                        // Column names are lowercased, and the type text comes from
                        // CreateBaseDefinition. Example list: name Char(40), area Float.
                        sb.AppendFormat("{0} {1}", c.Key.ToLower(), c.Value.Item2);
                    }
                    // The prefix is inserted after the loop so the comma logic sees only columns.
                    // {0} and {1} stay as placeholders for CreateTables. Example result: Server
                    // {0} Create Table {1} (name Char(40)) KeyColumn mi_prinx ObjectColumn obj.
                    sb.Insert(0, @"Server {0} Create Table {1} (");
                    sb.Append(")");
                    // Первичный ключ
                    sb.AppendFormat(" KeyColumn {0}", t.Value.PK.ToLower());
                    // Колонка геометрии
                    if (!string.IsNullOrWhiteSpace(t.Value.GeometryColumn))
                        sb.AppendFormat(@" ObjectColumn {0}", t.Value.GeometryColumn.ToLower());
                    // Колонка со стилем
                    if (!string.IsNullOrWhiteSpace(t.Value.StyleColumn))
                        sb.AppendFormat(@" StyleColumn {0}", t.Value.StyleColumn.ToLower());
                    // Система координат
                    if (!string.IsNullOrWhiteSpace(t.Value.GeometryColumn) && !string.IsNullOrWhiteSpace(t.Value.CoordSys))
                        sb.AppendFormat(@" CoordSys {0}", t.Value.CoordSys);
                    // добавление в список таблиц
                    t_dl.Add(t.Key, sb.ToString());

                    // добавление в mapinfo_mapcatalog
                    // Создание каталога
                    // Установка соединения (номер подключения, имя таблицы)
                    // Загрузка данных из таблицы в каталог
                    // Имя таблицы
                    // Колонка геометрии
                    // Проекция
                    if (t.Value.InMiCatalog)
                    {
                        // A registration is built only when InMiCatalog is set. The geometry
                        // column is lowercased and quoted, and {2} is left for the server type.
                        sb = new StringBuilder();
                        sb.Append(@"Server {0} Create Map For {1} Type {2}");
                        sb.AppendFormat(" \"{0}\" CoordSys {1}", t.Value.GeometryColumn.ToLower(), t.Value.CoordSys);
                        // Тип объекта
                        sb.AppendFormat(@" ObjectType ALL");
                        // Стиль объекта
                        if (!string.IsNullOrWhiteSpace(t.Value.Style))
                        {
                            // Parses the stored symbol text into point, line and region styles. A
                            // point style is appended without a keyword; line and region styles
                            // follow Linestyle and Regionstyle.
                            DaldaTix.MifStyle.MiObjStyleCollection str = DaldaTix.MifStyle.MiObjStyleBase.ParseDbString(
                                t.Value.Style);
                            if (str.StylePoint != null)
                                sb.AppendFormat(@" {0}", str.StylePoint.GetMifString());
                            if (str.StylePline != null)
                                sb.AppendFormat(@" Linestyle {0}", str.StylePline.GetMifString());
                            if (str.StyleRegion != null)
                                sb.AppendFormat(@" Regionstyle {0}", str.StyleRegion.GetMifString());
                        }
                        // Колонка со стилем
                        if (t.Value.UseStyleColumn)
                            sb.AppendFormat(@" Style Type 1 Column ""{0}""", t.Value.StyleColumn.ToLower());
                        // Загрузка данных из таблицы в каталог
                        cat.Add(t.Key, sb.ToString());
                    }
                }
                catch (Exception ex)
                {
                    // A table whose command fails is left out of both outputs, and its message is
                    // added to log on a line of its own.
                    if (sbLog.Length != 0)
                        sbLog.AppendLine();
                    sbLog.AppendFormat("Не удалось создать команду MapBasic для таблицы '{0}': {1}", t.Key, 
                        ex.Message);
                }
            }

            log = sbLog.ToString();
            // Outputs are assigned only at the end, so each caller receives the fully built
            // dictionaries.
            tables = t_dl;
            catalog = cat;
        }

        /// <summary>
        /// Runs five copy stages in turn on thread-pool tasks and stops at the first failure. The
        /// Terplan stage returns how many tables it could not load: a negative count means failure,
        /// and a positive count only triggers a warning once all stages finish. Sequences are reset
        /// after the data is in; rights and ownership are adjusted last.
        /// </summary>
        async Task<bool> UploadDB()
        {
            try
            {
                // копирование mapmngr
                bool ok = await Task.Factory.StartNew<bool>(new Func<bool>(this.CopyMapMngrDBAsync));
                if (!ok)
                    return false;
                // копирование данных терпланирования (и получение оишбок о том, что не загружено)
                int no = await Task.Factory.StartNew<int>(new Func<int>(this.UploadTerplanAsync));
                // A negative count means UploadTerplanAsync caught an exception and has already
                // logged it.
                if (no < 0)
                    return false;
                // обновление последовательностей
                ok = await Task.Factory.StartNew<bool>(new Func<bool>(this.UpdateSequencesAsync));
                if (!ok)
                    return false;

                // обновление прав на таблицы
                ok = await Task.Factory.StartNew<bool>(new Func<bool>(this.UpdateUserDicGrants));
                if (!ok)
                    return false;

                ok = await Task.Factory.StartNew<bool>(new Func<bool>(this.ChangeOwner));
                if (!ok)
                    return false;

                if (no > 0)
                {
                    // Example: no = 3 shows a warning that 3 tables were not loaded, yet the
                    // method still returns true and the page allows Next.
                    DevExpress.XtraEditors.XtraMessageBox.Show(this, string.Format("Внимание:{0}Загружены не все таблицы.{0}Не загружено {1} таблиц.", Environment.NewLine, no),
                        this.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                this.AddTextAndUpdate(Environment.NewLine + "ОШИБКА:" + Environment.NewLine + ex.ToString());
                DevExpress.XtraEditors.XtraMessageBox.Show(this, ex.ToString(), this.Text,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                // Hides the copy marquee on success, on failure and on an exception alike.
                this.progressCopy.Visible = false;
            }
            return true;
        }

        /// <summary>
        /// Copies the MAPMNGR_ tables from the SQLite file into the matching MAPMNGR tables over
        /// one ODBC connection. Rows keep their ids, and binary columns go through createOid and
        /// are stored as object ids. Map, workspace and file tables each insert inside one
        /// transaction committed after all rows; folders and the UST tables insert row by row
        /// without one.
        /// </summary>
        private bool CopyMapMngrDBAsync()
        {
            try
            {
                this.AddTextAndUpdate("Копирование данных Менеджера карт:");

                var css = new System.Data.SQLite.SQLiteConnectionStringBuilder();
                css.DataSource = this.fName;
                css.FailIfMissing = true;
                css.ReadOnly = true;

                using (var cn = new System.Data.SQLite.SQLiteConnection(css.ConnectionString))
                using (var cn_oda = new System.Data.Odbc.OdbcConnection(connect.ConnectionString))
                {
                    cn.Open();
                    cn_oda.Open();

                    // fill folders
                    {
                        var cmd = cn.CreateCommand();
                        // The row with ID_ITEM -1 is skipped.
                        cmd.CommandText = "SELECT ID_ITEM, ID_PARENT, NAME FROM MAPMNGR_FOLDER WHERE ID_ITEM <> -1";
                        using (var rdr = cmd.ExecuteReader())
                        {
                            // Enumerating the reader moves it forward, so rdr[...] reads the same
                            // row as r.
                            foreach (var r in rdr.Cast<System.Data.IDataRecord>())
                            {
                                var cmd_pg = cn_oda.CreateCommand();
                                cmd_pg.CommandText = "INSERT INTO \"MAPMNGR\".\"FOLDER\" (\"ID_ITEM\", \"ID_PARENT\", \"NAME\") VALUES (?, ?, ?)";
                                cmd_pg.Parameters.AddWithValue("ID_ITEM", Convert.ToInt32(rdr[0]));
                                // A NULL parent becomes -1 and is then written as NULL, and a
                                // stored parent of -1 is treated the same way. Example: (5, NULL,
                                // "A") inserts ID_PARENT NULL.
                                int idp = rdr[1] == DBNull.Value ? -1 : Convert.ToInt32(rdr[1]);
                                if (idp == -1)
                                    cmd_pg.Parameters.Add("ID_PARENT", OdbcType.Int).Value = DBNull.Value;
                                else
                                    cmd_pg.Parameters.Add("ID_PARENT", OdbcType.Int).Value = idp;
                                cmd_pg.Parameters.AddWithValue("NAME", rdr.GetString(2));
                                cmd_pg.ExecuteNonQuery();
                            }
                        }
                    }

                    // fill maps
                    {
                        var cmd = cn.CreateCommand();
                        cmd.CommandText = "SELECT ID_ITEM, ID_FOLDER, TABLENAME, OWNERNAME, NAME, METADATA FROM MAPMNGR_MAP";
                        using (var rdr = cmd.ExecuteReader())
                        {
                            // All rows of this table, and the object ids they need, go into one
                            // transaction that is committed after the loop.
                            OdbcTransaction tr = cn_oda.BeginTransaction();
                            foreach (var r in rdr.Cast<System.Data.IDataRecord>())
                            {
                                var cmd_pg = cn_oda.CreateCommand();
                                cmd_pg.Transaction = tr;
                                cmd_pg.CommandText = "INSERT INTO \"MAPMNGR\".\"MAP\" (\"ID_ITEM\", \"ID_FOLDER\", \"TABLENAME\", \"OWNERNAME\", \"NAME\", \"METADATA\") VALUES (?, ?, ?, ?, ?, ?)";
                                cmd_pg.Parameters.AddWithValue("ID_ITEM", Convert.ToInt32(rdr[0]));
                                int idd = rdr[1] == DBNull.Value ? -1 : Convert.ToInt32(rdr[1]);
                                if (idd == -1)
                                    cmd_pg.Parameters.Add("ID_FOLDER", OdbcType.Int).Value = DBNull.Value;
                                else
                                    cmd_pg.Parameters.Add("ID_FOLDER", OdbcType.Int).Value = idd;
                                // TABLENAME is lowercased to match the lowercased names
                                // CreateTables gives the server tables. OWNERNAME is set to the
                                // chosen schema rather than copied from the source.
                                cmd_pg.Parameters.AddWithValue("TABLENAME", rdr.GetString(2).ToLower());
                                cmd_pg.Parameters.AddWithValue("OWNERNAME", this.terplan);
                                cmd_pg.Parameters.AddWithValue("NAME", rdr.GetString(4));
                                // The object id must be created inside the same transaction as the
                                // row, so tr is passed along.
                                long oid = createOid(cn_oda, rdr[5] as byte[], tr);
                                cmd_pg.Parameters.AddWithValue("METADATA", oid);
                                cmd_pg.ExecuteNonQuery();
                            }
                            tr.Commit();
                        }
                    }

                    // fill worspaces
                    {
                        var cmd = cn.CreateCommand();
                        cmd.CommandText = "SELECT ID_ITEM, ID_FOLDER, NAME, ISGROUP, B FROM MAPMNGR_XWOR";
                        using (var rdr = cmd.ExecuteReader())
                        {
                            OdbcTransaction tr = cn_oda.BeginTransaction();
                            foreach (var r in rdr.Cast<System.Data.IDataRecord>())
                            {
                                var cmd_pg = cn_oda.CreateCommand();
                                cmd_pg.Transaction = tr;
                                cmd_pg.CommandText = "INSERT INTO \"MAPMNGR\".\"XWOR\" (\"ID_ITEM\", \"ID_FOLDER\", \"NAME\", \"ISGROUP\", \"B\") VALUES (?, ?, ?, ?, ?)";
                                cmd_pg.Parameters.AddWithValue("ID_ITEM", Convert.ToInt32(rdr[0]));
                                int idd = rdr[1] == DBNull.Value ? -1 : Convert.ToInt32(rdr[1]);
                                if (idd == -1)
                                    cmd_pg.Parameters.Add("ID_FOLDER", OdbcType.Int).Value = DBNull.Value;
                                else
                                    cmd_pg.Parameters.Add("ID_FOLDER", OdbcType.Int).Value = idd;
                                cmd_pg.Parameters.AddWithValue("NAME", rdr.GetString(2));
                                // ISGROUP is stored as a boolean: 1 gives true, any other number
                                // gives false.
                                cmd_pg.Parameters.AddWithValue("ISGROUP", Convert.ToInt32(rdr[3]) == 1);
                                long oid = createOid(cn_oda, rdr[4] as byte[], tr);
                                cmd_pg.Parameters.AddWithValue("b", oid);
                                cmd_pg.ExecuteNonQuery();
                            }
                            tr.Commit();
                        }
                    }

                    // fill itemfile
                    {
                        var cmd = cn.CreateCommand();
                        cmd.CommandText = "SELECT ID_ITEM, ID_FOLDER, NAME, FILENAME, B FROM MAPMNGR_ITEMFILE";
                        using (var rdr = cmd.ExecuteReader())
                        {
                            OdbcTransaction tr = cn_oda.BeginTransaction();
                            foreach (var r in rdr.Cast<System.Data.IDataRecord>())
                            {
                                var cmd_pg = cn_oda.CreateCommand();
                                cmd_pg.Transaction = tr;
                                cmd_pg.CommandText = "INSERT INTO \"MAPMNGR\".\"ITEMFILE\" (\"ID_ITEM\", \"ID_FOLDER\", \"NAME\", \"FILENAME\", \"B\") VALUES (?, ?, ?, ?, ?)";
                                cmd_pg.Parameters.AddWithValue("ID_ITEM", Convert.ToInt32(rdr[0]));
                                int idd = rdr[1] == DBNull.Value ? -1 : Convert.ToInt32(rdr[1]);
                                if (idd == -1)
                                    cmd_pg.Parameters.Add("ID_FOLDER", OdbcType.Int).Value = DBNull.Value;
                                else
                                    cmd_pg.Parameters.Add("ID_FOLDER", OdbcType.Int).Value = idd;
                                cmd_pg.Parameters.AddWithValue("NAME", rdr.GetString(2));
                                cmd_pg.Parameters.AddWithValue("FILENAME", rdr.GetString(3));
                                long oid = createOid(cn_oda, rdr[4] as byte[], tr);
                                cmd_pg.Parameters.AddWithValue("b", oid);
                                cmd_pg.ExecuteNonQuery();
                            }
                            tr.Commit();
                        }
                    }

                    // fill itemsubfile
                    {
                        var cmd = cn.CreateCommand();
                        cmd.CommandText = "SELECT ID_ITEM, FILENAME, B FROM MAPMNGR_ITEMSUBFILE";
                        using (var rdr = cmd.ExecuteReader())
                        {
                            OdbcTransaction tr = cn_oda.BeginTransaction();
                            foreach (var r in rdr.Cast<System.Data.IDataRecord>())
                            {
                                var cmd_pg = cn_oda.CreateCommand();
                                cmd_pg.Transaction = tr;
                                cmd_pg.CommandText = "INSERT INTO \"MAPMNGR\".\"ITEMSUBFILE\" (\"ID_ITEM\", \"FILENAME\", \"B\") VALUES (?, ?, ?)";
                                cmd_pg.Parameters.AddWithValue("ID_ITEM", Convert.ToInt32(rdr[0]));
                                cmd_pg.Parameters.AddWithValue("FILENAME", rdr.GetString(1));
                                long oid = createOid(cn_oda, rdr[2] as byte[], tr);
                                cmd_pg.Parameters.AddWithValue("b", oid);
                                cmd_pg.ExecuteNonQuery();
                            }
                            tr.Commit();
                        }
                    }

                    // fill UST_TABLES
                    {
                        var cmd = cn.CreateCommand();
                        cmd.CommandText = "SELECT TABLENAM, STLTABLENAM, STLFIELD FROM MAPMNGR_UST_TABLES";
                        using (var rdr = cmd.ExecuteReader())
                        {
                            foreach (var r in rdr.Cast<System.Data.IDataRecord>())
                            {
                                var cmd_pg = cn_oda.CreateCommand();
                                cmd_pg.CommandText = "INSERT INTO \"MAPMNGR\".\"UST_TABLES\" (\"TABLENAM\", \"STLTABLENAM\", \"STLFIELD\") VALUES (?, ?, ?)";
                                // Table and field names are lowercased to match the server tables.
                                cmd_pg.Parameters.AddWithValue("TABLENAM", rdr.GetString(0).ToLower());
                                cmd_pg.Parameters.AddWithValue("STLTABLENAM", rdr.GetString(1).ToLower());
                                cmd_pg.Parameters.AddWithValue("STLFIELD", rdr.GetString(2).ToLower());
                                cmd_pg.ExecuteNonQuery();
                            }
                        }
                    }

                    // fill UST_FIELDS
                    {
                        var cmd = cn.CreateCommand();
                        cmd.CommandText = "SELECT ID, TABLENAM, DSTCOL, SRCCOL FROM MAPMNGR_UST_FIELDS";
                        using (var rdr = cmd.ExecuteReader())
                        {
                            foreach (var r in rdr.Cast<System.Data.IDataRecord>())
                            {
                                var cmd_pg = cn_oda.CreateCommand();
                                cmd_pg.CommandText = "INSERT INTO \"MAPMNGR\".\"UST_FIELDS\" (\"ID\", \"TABLENAM\", \"DSTCOL\", \"SRCCOL\") VALUES (?, ?, ?, ?)";
                                cmd_pg.Parameters.AddWithValue("ID", Convert.ToInt32(rdr[0]));
                                cmd_pg.Parameters.AddWithValue("TABLENAM", rdr.GetString(1).ToLower());
                                // DSTCOL values containing '|' are uppercased, all others
                                // lowercased. Example: "Name" becomes "name", and "a|b" becomes
                                // "A|B".
                                string val = rdr.GetString(2);
                                if (val.Contains('|'))
                                    cmd_pg.Parameters.AddWithValue("DSTCOL", val.ToUpper());
                                else
                                    cmd_pg.Parameters.AddWithValue("DSTCOL", val.ToLower());
                                cmd_pg.Parameters.AddWithValue("SRCCOL", rdr.GetString(3).ToLower());
                                cmd_pg.ExecuteNonQuery();
                            }
                        }
                    }

                    cn_oda.Close();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                this.AddTextAndUpdate(Environment.NewLine + "ОШИБКА:" + Environment.NewLine + ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Hands the table data copy to CopyPG.CopyPG from the assembly loaded in OnShown. The
        /// object is built with this form, host, port, database, schema, user and password. The
        /// call is late-bound through dynamic, so its signature is checked only at run time.
        /// Returns CopyDB's count of tables not loaded, or -1 after any exception.
        /// </summary>
        private int UploadTerplanAsync()
        {
            try
            {
                this.AddTextAndUpdate("");
                this.AddTextAndUpdate("Копирование данных Терпланирования:");
                string dsn, host, database, username, password;
                int port = -1;
                this.ParseConnect(out dsn, out host, out port, out database, out username, out password);
                // имя схемы терпланирования указывается в поле terplan

                // создать объект опрации копирования
                Type tpy = copyPG.GetType("CopyPG.CopyPG");

                // подключение обработчика для загрузки сборок для используемых бибилиотек
                AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
                // The resolve handler is attached only around construction and CopyDB, and removed
                // in finally even when they throw.
                try
                {
                    // Constructor arguments are matched by position at run time. A mismatch throws
                    // here, is logged by the outer catch and returns -1.
                    dynamic obj = Activator.CreateInstance(tpy, this, host, port, database, terplan, username, password);
                    return obj.CopyDB();
                }
                finally
                {
                    //отключение обработчика
                    AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
                }
            }
            catch (Exception ex)
            {
                this.AddTextAndUpdate(Environment.NewLine + "ОШИБКА:" + Environment.NewLine + ex.Message);
                return -1;
            }
        }
        /// <summary>
        /// Finds a dependency of CopyPG.dll by taking the simple name before the first comma,
        /// lowercasing it and loading that DLL from AssemblyDirectory. Example: "Some.Lib,
        /// Culture=neutral" loads some.lib.dll. A name without a comma, or starting with one,
        /// returns null.
        /// </summary>
        Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs e)
        {
            int part = e.Name.IndexOf(',');
            if (part <= 0)
                return null;
            string shortName = e.Name.Substring(0, part).ToLower();
            return Assembly.LoadFile(
                    System.IO.Path.Combine(AssemblyDirectory, shortName + ".dll")
                    );
        }
        /// <summary>
        /// Rows were inserted with explicit ids, so each sequence is moved to its column's current
        /// maximum; setval with true makes the next nextval return max + 1. Example: max 57 gives
        /// 58 on the next insert. Tables are visited by their lowercased bd names, then MAPMNGR's
        /// ID_ITEM_SEQ is set from V_ITEM's highest ID_ITEM.
        /// </summary>
        bool UpdateSequencesAsync()
        {
            try
            {
                this.AddTextAndUpdate("");
                this.AddTextAndUpdate("Обновление счётчиков:");
                using (var cn = new System.Data.Odbc.OdbcConnection(this.connect.ConnectionString))
                {
                    cn.Open();
                    // для каждой таблицы из схемы терпланирования
                    foreach (var t in this.bd.Keys)
                    {
                        this.UpdateSequence(cn, terplan, t.ToLower());
                    }
                    // for mapmngr
                    int max = this.GetColumnMax(cn, "MAPMNGR", "V_ITEM", "ID_ITEM");
                    // max is -1 for an empty view and 0 when the highest id is 0; neither moves
                    // the sequence.
                    if (max > 0)
                        this.SetSequenceValue(cn, "'\"MAPMNGR\".\"ID_ITEM_SEQ\"'", max);
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                this.AddTextAndUpdate(Environment.NewLine + "ОШИБКА:" + Environment.NewLine + ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Makes dictionary and style tables read-only for TERPLAN_USER. Tables whose lowercased
        /// name starts with dic_ or stl_ lose the rights granted by default privileges and get
        /// SELECT back. Example: DIC_STREETS becomes dic_streets and is changed; other tables keep
        /// full DML.
        /// </summary>
        bool UpdateUserDicGrants()
        {
            try
            {
                this.AddTextAndUpdate("");
                this.AddTextAndUpdate("Обновление прав группы 'TERPLAN_USER':");
                using (var cn = new System.Data.Odbc.OdbcConnection(this.connect.ConnectionString))
                {
                    cn.Open();
                    // для каждой таблицы из схемы терпланирования
                    foreach (var t in (from s in this.bd.Keys.Select(s => s.ToLower()) where s.StartsWith("dic_") || s.StartsWith("stl_") select s))
                    {
                        var cmd = cn.CreateCommand();
                        cmd.CommandText = string.Format(@"REVOKE ALL ON TABLE ""{0}"".""{1}"" FROM ""TERPLAN_USER""", terplan, QuoteIdent(t));
                        cmd.ExecuteNonQuery();

                        cmd = cn.CreateCommand();
                        cmd.CommandText = string.Format(@"GRANT SELECT ON TABLE ""{0}"".""{1}"" TO ""TERPLAN_USER""", terplan, QuoteIdent(t));
                        cmd.ExecuteNonQuery();
                    }
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                this.AddTextAndUpdate(Environment.NewLine + "ОШИБКА:" + Environment.NewLine + ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Lists the tables and sequences actually present in the schema after the copy, and makes
        /// TERPLAN_ADMIN the owner of each. The lists come from pg_tables and
        /// information_schema.sequences, so every table and sequence in the schema is covered, not
        /// only those in bd.
        /// </summary>
        bool ChangeOwner()
        {
            try
            {
                this.AddTextAndUpdate("");
                this.AddTextAndUpdate("Обновление прав группы 'TERPLAN_ADMIN':");
                using (var cn = new System.Data.Odbc.OdbcConnection(this.connect.ConnectionString))
                {
                    cn.Open();

                    // receive the list of tables
                    var tablelist = GetTableList(cn, terplan);
                    // Names from pg_tables are used exactly as stored, with inner quotes doubled
                    // by QuoteIdent.
                    foreach (var t in tablelist)
                    {
                        var cmd = cn.CreateCommand();
                        cmd.CommandText = string.Format(@"ALTER TABLE ""{0}"".""{1}"" OWNER to ""TERPLAN_ADMIN""", terplan, QuoteIdent(t));
                        cmd.ExecuteNonQuery();
                    }
                    // receive the list of sequences
                    var seqlist = GetSequencesList(cn, terplan);
                    foreach (var t in seqlist)
                    {
                        var cmd = cn.CreateCommand();
                        cmd.CommandText = string.Format(@"ALTER SEQUENCE ""{0}"".""{1}"" OWNER to ""TERPLAN_ADMIN""", terplan, QuoteIdent(t));
                        cmd.ExecuteNonQuery();
                    }

                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                this.AddTextAndUpdate(Environment.NewLine + "ОШИБКА:" + Environment.NewLine + ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Runs ValidateDBAsync on a worker task and hides the validation marquee in every outcome.
        /// Only an exception or a false result keeps Next disabled.
        /// </summary>
        async Task<bool> ValidateDB()
        {
            try
            {
                bool ok = await Task.Factory.StartNew<bool>(this.ValidateDBAsync);
                if (!ok)
                    return false;
            }
            catch (Exception ex)
            {
                this.AddTextAndUpdate(this.txt_Validate, Environment.NewLine + "ОШИБКА:" + Environment.NewLine + ex.ToString());
                DevExpress.XtraEditors.XtraMessageBox.Show(this, ex.ToString(), this.Text,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                this.progressValidate.Visible = false;
            }
            return true;
        }
        /// <summary>
        /// Checks that each table in bd exists in the schema and, for tables with a geometry
        /// column, counts rows whose geometry is NULL. Problems go to the validation log but still
        /// end in true, so the wizard can finish. Only an exception outside the per-table catches
        /// returns false.
        /// </summary>
        bool ValidateDBAsync()
        {
            try
            {
                this.AddTextAndUpdate("Проверка данных:");
                bool hasError = false;
                bool hasNull = false;
                using (var cn = new System.Data.Odbc.OdbcConnection(this.connect.ConnectionString))
                {
                    cn.Open();
                    foreach (var t in this.bd)
                    {
                        try
                        {
                            // Looked up by lowercased name, the same form CreateTables used when
                            // naming the server tables.
                            if (!this.CheckTableExists(cn, terplan, t.Key.ToLower()))
                            {
                                this.AddTextAndUpdate(this.txt_Validate, string.Format("Таблица '{0}' не существует",
                                    t.Key));
                                hasError = true;
                                continue;
                            }
                            if (!string.IsNullOrWhiteSpace(t.Value.GeometryColumn))
                            {
                                var cmd = cn.CreateCommand();
                                cmd.CommandText = string.Format(
                                    @"SELECT count(*) FROM ""{0}"".""{1}"" WHERE ""{2}"" IS NULL", terplan,
                                    QuoteIdent(t.Key.ToLower()), QuoteIdent(t.Value.GeometryColumn.ToLower()));
                                // Example: ct = 12 for table Roads logs that 12 rows lack geometry
                                // and sets hasNull, which adds the guidance lines below.
                                int ct = Convert.ToInt32(cmd.ExecuteScalar());
                                if (ct > 0)
                                {
                                    this.AddTextAndUpdate(this.txt_Validate, string.Format("В таблице '{0}' {1} строк без геометрии.", t.Key, ct));
                                    hasError = true;
                                    hasNull = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            this.AddTextAndUpdate(this.txt_Validate, string.Format("{0}ОШИБКА{1}:{0}{2}",
                                Environment.NewLine, t.Key, ex.ToString()));
                            hasError = true;
                        }

                    }
                    cn.Close();
                }
                // hasNull adds guidance only for missing geometry. Missing tables or exceptions
                // alone just leave their own log lines.
                if (!hasError)
                {
                    this.AddTextAndUpdate(this.txt_Validate, string.Format("Успешно."));
                }
                else if (hasNull)
                {
                    this.AddTextAndUpdate(this.txt_Validate, "");
                    this.AddTextAndUpdate(this.txt_Validate, "Строки без геометрии означают или изначальное отсутсвие геометрии или некорректную исходную геометрию.");
                    this.AddTextAndUpdate(this.txt_Validate, "Найти все строки без геометрии в таблице поможет команда MapBasic:");
                    this.AddTextAndUpdate(this.txt_Validate, "SELECT * FROM <имя_таблицы> WHERE NOT OBJ");
                    this.AddTextAndUpdate(this.txt_Validate, "где <имя_таблицы> - имя таблицы в управлении слоями после её открытия");
                    this.AddTextAndUpdate(this.txt_Validate, "Открыть окно MapBasic можно из меню Настройки - показать окно MapBasic");
                    this.AddTextAndUpdate(this.txt_Validate, "Некорректную геометрию можно перенести из исходной таблицы предварительно исправив её.");
                }
            }
            catch (Exception ex)
            {
                this.AddTextAndUpdate(this.txt_Validate, Environment.NewLine + "ОШИБКА:" + Environment.NewLine + ex.Message);
                return false;
            }
            return true;
        }
        private string[] GetTableList(System.Data.Odbc.OdbcConnection cn, string schema)
        {
            var cmd = cn.CreateCommand();
            // Positional ? parameter: ODBC binds by order, and the name given to AddWithValue is
            // not used for matching.
            cmd.CommandText = "select tablename from pg_tables where schemaname = ?";
            cmd.Parameters.AddWithValue("@schema", schema);
            return cmd.ExecuteReader().Cast<System.Data.IDataRecord>().Select(dr => dr.GetString(0)).ToArray<string>();
        }
        private string[] GetSequencesList(System.Data.Odbc.OdbcConnection cn, string schema)
        {
            var cmd = cn.CreateCommand();
            cmd.CommandText = @"select sequence_name from information_schema.sequences where sequence_schema = ?";
            cmd.Parameters.AddWithValue("@schema", schema);
            return cmd.ExecuteReader().Cast<System.Data.IDataRecord>().Select(dr => dr.GetString(0)).ToArray<string>();
        }
        private bool CheckTableExists(System.Data.Odbc.OdbcConnection cn, string schema, string name)
        {
            // determining if a table actually exists
            var cmd = cn.CreateCommand();
            // EXISTS returns a boolean, and a positive converted value means true. Schema and
            // table names are matched exactly, so callers pass lowercased table names.
            cmd.CommandText = @"
            SELECT EXISTS (
               SELECT FROM information_schema.tables 
               WHERE  table_schema = ?
               AND    table_name   = ?
               );
            ";
            cmd.Parameters.AddWithValue("@schema", schema);
            cmd.Parameters.AddWithValue("@name", name);
            if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                return true;
            return false;
        }
        private bool CheckPostGIS(System.Data.Odbc.OdbcConnection cn)
        {
            // Any error, including the function not existing, is taken to mean PostGIS is absent.
            try
            {
                var cmd = cn.CreateCommand();
                cmd.CommandText = "SELECT PostGIS_Version()";
                cmd.ExecuteScalar();
                return true;
            }
            catch { }
            return false;
        }
        private bool CheckRoleExists(System.Data.Odbc.OdbcConnection cn, string name)
        {
            var cmd = cn.CreateCommand();
            // Looks the name up in pg_group with exact case, matching the uppercase quoted names
            // that CREATE ROLE uses in CreateDataBase.
            cmd.CommandText = "SELECT EXISTS (SELECT FROM PG_CATALOG.PG_GROUP WHERE GRONAME = ?)";
            cmd.Parameters.AddWithValue("@name", name);
            if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
                return true;
            return false;
        }
        /// <summary>
        /// Создание Oid
        /// </summary>
        /// <param name="conn">Подключение</param>
        /// <param name="data">Данные BLOB</param>
        /// <param name="tran">Транзакция</param>
        /// <returns></returns>
        private long createOid(OdbcConnection conn, byte[] data, OdbcTransaction tran)
        {
            // Makes two routine calls in the caller's transaction. CREATE_OID returns a new id
            // through its output parameter, then APPEND_OID receives that id and the bytes. The id
            // is returned for the row's column. data is null when the source value was not a byte
            // array, for example DBNull.
            long oid;
            using (var cmd_oid = new OdbcCommand(@"{call ""MAPMNGR"".""CREATE_OID"" (?)}", conn))
            {
                cmd_oid.Transaction = tran;
                var p = cmd_oid.Parameters.Add("oid", OdbcType.BigInt);
                p.Direction = System.Data.ParameterDirection.Output;
                cmd_oid.ExecuteNonQuery();
                oid = (long)p.Value;
            }
            using (var cmd_oid = new OdbcCommand(@"{call ""MAPMNGR"".""APPEND_OID"" (?, ?)}", conn))
            {
                cmd_oid.Transaction = tran;
                cmd_oid.Parameters.Add("oid", OdbcType.BigInt).Value = oid;
                cmd_oid.Parameters.Add("data", OdbcType.Image).Value = data;
                cmd_oid.ExecuteNonQuery();
            }
            return oid;
        }
        void ParseConnect(out string dsn, out string host, out int port, out string database,
            out string username, out string password)
        {
            // DSN, host, database and user come from the ODBCConnect properties; port and password
            // are parsed from the raw connection string.
            dsn = this.connect.DsName;
            host = this.connect.ServerName;
            database = this.connect.DbName;
            username = this.connect.UserName;
            // The string is split on ';' and then '='. Parts without exactly one '=' are dropped,
            // and for repeated keys the first wins. Keys match exactly: only PORT and PWD in
            // uppercase are read. Example: "PORT=5432;PWD=p%40ss" gives 5432 and "p@ss"; with no
            // PORT the port is -1, and a non-numeric PORT gives 0.
            string[] pars = this.connect.ConnectionString.Split(new char[] { ';' });
            Dictionary<string, string> dct = (from s in
                                                  (from s in
                                                       (from s in pars where !string.IsNullOrWhiteSpace(s) select s.Split(new char[] { '=' }))
                                                   where s.Length == 2 select s).GroupBy<string[], string>(s => s[0]) select s.First<string[]>()).ToDictionary<string[], string, string>(
                                                    s => s[0], s => s[1]);
            port = -1;
            if (dct.ContainsKey("PORT"))
                int.TryParse(dct["PORT"], out port);
            password = "";
            if (dct.ContainsKey("PWD"))
                password = Uri.UnescapeDataString(dct["PWD"]);
        }
        /// <summary>
        /// Finds the first column whose default refers to a regclass, such as a nextval(...)
        /// default. It takes the quoted sequence name with rx and sets that sequence to the
        /// column's maximum. Only one such column per table is handled, because of limit 1. Tables
        /// without one, and empty tables, are left alone; errors throw.
        /// </summary>
        bool UpdateSequence(OdbcConnection cn, string schema, string tName)
        {
            // для текущей таблицы получить данные о колонках с SERIAL значениями
            // schema_name, 'таблица, 'колонка', 'результат nextval()'
            string colName = null;
            string nextVal = null;
            var cmd = cn.CreateCommand();
            cmd.CommandText = @"SELECT column_name, column_default from information_schema.columns where table_schema=? and table_name=? and column_default ~ '::regclass' limit 1";
            cmd.Parameters.AddWithValue("schema", schema);
            cmd.Parameters.AddWithValue("tname", tName);
            using (var rdr = cmd.ExecuteReader())
            {
                foreach (var r in rdr.Cast<System.Data.IDataRecord>())
                {
                    colName = rdr.GetString(0);
                    string str = rdr.GetString(1);
                    // Example: the default nextval('terplan.roads_id_seq'::regclass) gives
                    // 'terplan.roads_id_seq' with its quotes, ready to use as setval's first
                    // argument.
                    var m = rx.Match(str);
                    if (m.Success)
                    {
                        nextVal = m.Value;
                    }
                }
            }
            // если есть сиквенция, то заменить её на максимальное значение
            if (!string.IsNullOrWhiteSpace(nextVal))
            {
                int max = this.GetColumnMax(cn, schema, tName, colName);
                if (max > 0)
                {
                    this.SetSequenceValue(cn, nextVal, max);
                }
            }

            return true;
        }
        /// <summary>
        /// Возвращает максимальное значений колонки
        /// </summary>
        /// <param name="cn">Подключение</param>
        /// <param name="schema">Схема</param>
        /// <param name="tName">Таблица</param>
        /// <param name="col">Колонка</param>
        /// <returns></returns>
        int GetColumnMax(OdbcConnection cn, string schema, string tName, string col)
        {
            var cmd = cn.CreateCommand();
            // All three names are double-quoted after QuoteIdent, so case is kept exactly. A NULL
            // maximum, meaning an empty table, gives -1, and a maximum beyond Int32 makes
            // Convert.ToInt32 throw.
            cmd.CommandText = string.Format(@"SELECT MAX(""{0}"") from ""{1}"".""{2}""", QuoteIdent(col), QuoteIdent(schema), QuoteIdent(tName));
            object obj = cmd.ExecuteScalar();
            if (obj != null && obj != DBNull.Value)
                return Convert.ToInt32(obj);
            return -1;
        }
        /// <summary>
        /// Устанавливает последовательность
        /// </summary>
        /// <param name="cn"></param>
        /// <param name="seq">Последовательность</param>
        /// <param name="max">Значение для установки</param>
        void SetSequenceValue(OdbcConnection cn, string seq, int max)
        {
            var cmd = cn.CreateCommand();
            // seq is inserted as given, so callers pass a ready SQL text literal including its
            // quotes. Example: seq 'a_seq' and max 9 give SELECT setval('a_seq', 9, true).
            cmd.CommandText = string.Format("SELECT setval({0}, {1}, true)", seq, max);
            cmd.ExecuteNonQuery();
        }
        /// <summary>
        /// Экранирование кавычек в имени объекта БД
        /// </summary>
        /// <param name="name">Имя</param>
        /// <returns></returns>
        static string QuoteIdent(string name)
        {
            if (name == null)
                return null;
            // Doubles every double quote so the name can sit between double quotes in SQL; null
            // stays null. Example: a"b becomes a""b.
            return name.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Integer codes stored in fdo_columns.fdo_data_type, cast directly in GetFdoColumns.
        /// CreateBaseDefinition accepts Boolean, Byte, Decimal, Double, Int16, Int32, Int64,
        /// Single, String and UniqueID; DateTime, BLOB and CLOB fail the table.
        /// </summary>
        private enum FdoDataTypes
        {
            Boolean = 0,
            Byte = 1,
            DateTime = 2,
            Decimal = 3,
            Double = 4,
            Int16 = 5,
            Int32 = 6,
            Int64 = 7,
            Single = 8,
            String = 9,
            BLOB = 10,
            CLOB = 11,
            UniqueID = 12,
        }
    }
}
