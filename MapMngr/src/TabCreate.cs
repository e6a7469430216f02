/*
 * A modal dialog for choosing a table and entering a map name and an auto-key flag. The first tab
 * lists rows from the provider's map catalog, and the second lists every table and view from the
 * connection's schema. The public properties read whichever tab is selected. When the
 * four-argument constructor supplies earlier values, Load focuses the matching row on each tab.
 * DoVisible enables OK only when a row is focused and the name box on the current tab is not
 * blank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;
using System.Data;
using RalveVio;

namespace MapMngr
{
    public class TabCreate : XtraForm
    {
        /// <summary>
        /// Saved auto-key value from the editing constructor; Load copies it into both checkboxes.
        /// </summary>
        private bool _oldIsAutoKey;
        /// <summary>
        /// Returns 1 for pg1 and 2 for any other page. Every public property and DoVisible branch
        /// on it, so they read only the visible tab's controls.
        /// </summary>
        int TabNum
        {
            get
            {
                if (tab.SelectedPage == pg1)
                    return 1;
                else
                    return 2;
            }
        }

        /// <summary>
        /// On tab 1 this reads the focused row's OWNERNAME, and on tab 2 its TABLE_SCHEMA, trimmed
        /// in both cases.
        /// </summary>
        public string OwnerName { 
            get 
            {
                if (TabNum == 1)
                    return view.GetRowCellDisplayText(view.FocusedRowHandle, gc_Owner).Trim();
                else
                    return view_Tables.GetRowCellDisplayText(view_Tables.FocusedRowHandle, gc_Schema_t).Trim();
            }
        }

        public string TableName
        {
            get
            {
                if (TabNum == 1)
                    return view.GetRowCellDisplayText(view.FocusedRowHandle, gc_Table).Trim();
                else
                    return view_Tables.GetRowCellDisplayText(view_Tables.FocusedRowHandle, gc_Table_t).Trim();
            }
        }

        /// <summary>
        /// Returns the text as typed, without trimming, although DoVisible tests the trimmed text.
        /// </summary>
        public string MapName { 
            get 
            {
                if (TabNum == 1)
                    return txt_Name.Text;
                else
                    return txt_Name_t.Text;    
            }
        }

        /// <summary>
        /// The checkboxes are shown only for OracleBlob connections but are read on all of them.
        /// Both default to checked in the designer, so this returns true unless Load restored a
        /// false value.
        /// </summary>
        public bool IsAutoKey
        {
            get
            {
                if (TabNum == 1)
                    return chk_AutoKey.Checked;
                else
                    return chk_AutoKey_t.Checked;
            }
        }

        /// <summary>
        /// Empty _oldName means a new entry; Load skips all preselection in that case.
        /// </summary>
        string _oldOwnerName = "";
        string _oldTableName = "";
        string _oldName = "";
        public TabCreate()
        {
            InitializeComponent();

            chk_AutoKey.Visible = MapMngrCtrl.ConnectionType == MapMngrCtrl.MngrConnectionType.OracleBlob;
            chk_AutoKey_t.Visible = MapMngrCtrl.ConnectionType == MapMngrCtrl.MngrConnectionType.OracleBlob;

            txt_Name.TextChanged += (s, e) => DoVisible();
            txt_Name_t.TextChanged += (s, e) => DoVisible();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist first. The saved values
        /// are applied only when the form loads.
        /// </summary>
        public TabCreate(string OwnerName, string TableName, string Name, bool IsAutoKey):this()
        {
            _oldOwnerName = OwnerName;
            _oldTableName = TableName;
            _oldName = Name;
            _oldIsAutoKey = IsAutoKey;
        }

        private void TabCreate_Load(object sender, EventArgs e)
        {
            try
            {
                // Without a provider both grids stay empty and OK stays disabled, because the
                // designer starts it disabled and DoVisible is never reached.
                if (MapMngrCtrl.Prov == null) return;

                DataSet ds = MapMngrCtrl.Prov.GetMiMapCatalog();
                DataTable shTables = MiHost.DBConnection.GetSchema("Tables");
                DataTable shViews = MiHost.DBConnection.GetSchema("Views");

                DataTable tables = new DataTable();
                tables.Columns.AddRange(new DataColumn[] {
                    new DataColumn("TABLE_SCHEMA", typeof(string)),
                    new DataColumn("TABLE_NAME", typeof(string)),
                    new DataColumn("TABLE_TYPE", typeof(string))
                });

                // Providers name the schema column either TABLE_SCHEMA or TABLE_SCHEM. If neither
                // exists, shemaColumn stays null, the lookups below throw, and the catch shows the
                // error box.
                DataColumn shemaColumn = null;
                if (shTables.Columns.Contains("TABLE_SCHEMA"))
                {
                    shemaColumn = shTables.Columns["TABLE_SCHEMA"];
                }
                else if (shTables.Columns.Contains("TABLE_SCHEM"))
                {
                    shemaColumn = shTables.Columns["TABLE_SCHEM"];
                }
                DataColumn nameColumn = shTables.Columns["TABLE_NAME"];
                DataColumn typeColumn = shTables.Columns["TABLE_TYPE"];
                foreach (DataRow row in shTables.Rows)
                {
                    // Drops rows typed "system" or "SYSTEM TABLE"; all other rows keep their
                    // provider-given type string.
                    if(!new string[]{ "system", "SYSTEM TABLE" }.Contains(row[typeColumn].ToString()))
                        tables.Rows.Add(new object[] { row[shemaColumn], row[nameColumn], row[typeColumn] });
                }

                // Views are looked up with the same schema column name that the tables schema
                // used.
                shemaColumn = shViews.Columns[shemaColumn.ColumnName];
                nameColumn = shViews.Columns["TABLE_NAME"];
                foreach (DataRow row in shViews.Rows)
                {
                    // Views are tagged "view" so the type column's image combo can pick the view
                    // icon.
                    tables.Rows.Add(new object[] { row[shemaColumn], row[nameColumn], "view" });
                }


                // The catalog grid is bound only when the catalog returned at least one table.
                if (ds.Tables.Count > 0)
                {
                    grid.DataSource = ds.Tables[0];
                    view.BestFitColumns();
                }

                grid_Tables.DataSource = tables;

                // SQLite has no schemas, so the schema lookup and its label stay hidden and no
                // filter is applied.
                if (MapMngrCtrl.ConnectionType != MapMngrCtrl.MngrConnectionType.SqLite)
                {
                    var oNames = tables.Rows.Cast<DataRow>().Select(r => r["TABLE_SCHEMA"]).Distinct().OrderBy(s => s).ToArray();
                    if (oNames.Length > 0)
                    {
                        cmb_Schema.Properties.DataSource = oNames;
                        // The handler is attached before EditValue is set below, so the first
                        // assignment already filters the grid. Example: schemas {"GIS","HR"}
                        // select "GIS" and apply the filter TABLE_SCHEMA = 'GIS'.
                        cmb_Schema.EditValueChanged += (s, ea) =>
                        {
                            tables.DefaultView.RowFilter = string.Format("TABLE_SCHEMA = '{0}'", cmb_Schema.EditValue);
                        };
                        cmb_Schema.EditValue = oNames[0];
                        lbl_Shema.Visible = true;
                        cmb_Schema.Visible = true;
                    }
                }
                if (_oldName != "")
                {
                    DataRow[] rows;
                    if (MapMngrCtrl.ConnectionType != MapMngrCtrl.MngrConnectionType.SqLite)
                    {
                        // DataTable.Select searches the whole table and ignores the DefaultView
                        // schema filter, so a row in another schema is still found.
                        rows = tables.Select(string.Format("TABLE_SCHEMA='{0}' AND TABLE_NAME='{1}'", _oldOwnerName, _oldTableName));
                    }
                    else
                    {
                        rows = tables.Select(string.Format("TABLE_NAME='{0}'", _oldTableName));
                    }
                    if (rows.Length > 0)
                    {
                        
                        // The page is switched and the grid force-initialized so view_Tables has
                        // rows to scan. Setting the schema afterward narrows the view to the
                        // schema that contains the row.
                        tab.SelectedPage = pg2;
                        grid_Tables.ForceInitialize();
                        if (MapMngrCtrl.ConnectionType != MapMngrCtrl.MngrConnectionType.SqLite)
                        {
                            cmb_Schema.EditValue = _oldOwnerName;
                        }
                        // Row handles here run from 0 to RowCount-1 over the filtered and sorted
                        // rows. The loop matches by DataRow reference to find the visible
                        // position.
                        for (int i = 0; i < view_Tables.RowCount; i++)
                        {
                            if (((DataRowView)view_Tables.GetRow(i)).Row == rows[0])
                            {
                                view_Tables.FocusedRowHandle = i;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // When the old table is not found, no row is focused and the focus
                        // highlight is hidden, so nothing looks or counts as selected.
                        grid_Tables.ForceInitialize();
                        view_Tables.FocusedRowHandle = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
                        EnableFocusedRow(view_Tables, false);
                    }

                    // This catalog lookup runs after the all-tables lookup. If both find the
                    // table, pg1 ends up selected.
                    if (MapMngrCtrl.ConnectionType != MapMngrCtrl.MngrConnectionType.SqLite)
                    {
                        rows = ds.Tables[0].Select(string.Format("OWNERNAME='{0}' AND TABLENAME='{1}'", _oldOwnerName, _oldTableName));
                    }
                    else
                    {
                        rows = ds.Tables[0].Select(string.Format("TABLENAME='{0}'", _oldTableName));
                    }
                    if (rows.Length > 0)
                    {
                        tab.SelectedPage = pg1;
                        grid.ForceInitialize();
                        // The data-source index is converted to a row handle because the view
                        // sorts by owner and then by table, so the two positions can differ.
                        int index = ds.Tables[0].Rows.IndexOf(rows[0]);
                        int rowHandle = view.GetRowHandle(index);
                        view.FocusedRowHandle = rowHandle;
                    }
                    else
                    {
                        grid.ForceInitialize();
                        view.FocusedRowHandle = DevExpress.XtraGrid.GridControl.InvalidRowHandle;
                        EnableFocusedRow(view, false);
                    }

                    

                    // The names are set after focusing because the focus-change handlers overwrite
                    // the name boxes with the table name. Setting them last keeps the saved map
                    // name.
                    txt_Name.Text = _oldName;
                    txt_Name_t.Text = _oldName;
                    chk_AutoKey.Checked = _oldIsAutoKey;
                    chk_AutoKey_t.Checked = _oldIsAutoKey;
                }
                // Evaluates OK for whichever tab ended up selected.
                DoVisible();
            }
            catch (Exception ex)
            {
                // After an error the dialog stays open with whatever was bound before the
                // exception.
                XtraMessageBox.Show(this, "Ошибка при загрузке списка таблиц:" + Environment.NewLine +
                    ex.Message, "Загрузка списка таблиц", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Turns the full-row focus rectangle and the focused-row highlight on or off together; the
        /// focused-cell highlight always stays off. Both views start with the highlight off, so
        /// their first focus change turns it on.
        /// </summary>
        private void EnableFocusedRow(DevExpress.XtraGrid.Views.Grid.GridView view, bool enable)
        {
            view.FocusRectStyle = enable ? DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus : DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            view.OptionsSelection.EnableAppearanceFocusedCell = false;
            view.OptionsSelection.EnableAppearanceFocusedRow = enable;
            view.OptionsSelection.EnableAppearanceHideSelection = enable;
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal form; OK is reachable only while DoVisible
            // keeps it enabled.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Each focus change replaces any typed name with the focused table name. The TextChanged
        /// handler also re-runs DoVisible.
        /// </summary>
        private void view_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            txt_Name.Text = view.GetRowCellDisplayText(view.FocusedRowHandle, gc_Table);

            EnableFocusedRow(view, true);

            DoVisible();
        }

        /// <summary>
        /// FocusedValue is null when no row is focused, for example after Load sets
        /// InvalidRowHandle. A name of only spaces trims to "" and also disables OK.
        /// </summary>
        private void DoVisible()
        {
            if (TabNum == 1)
            {
                if (view.FocusedValue != null && txt_Name.Text.Trim() != "")
                {
                    btn_OK.Enabled = true;
                }
                else
                {
                    btn_OK.Enabled = false;
                }
            }
            else
            {
                if (view_Tables.FocusedValue != null && txt_Name_t.Text.Trim() != "")
                {
                    btn_OK.Enabled = true;
                }
                else
                {
                    btn_OK.Enabled = false;
                }
            }
        }

        private void view_Tables_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            txt_Name_t.Text = view_Tables.GetRowCellDisplayText(view_Tables.FocusedRowHandle, gc_Table_t);

            EnableFocusedRow(view_Tables, true);

            DoVisible();
        }

        /// <summary>
        /// Each tab keeps its own selection and name, so the OK state must be rechecked on every
        /// tab switch.
        /// </summary>
        private void tab_SelectedPageChanged(object sender, DevExpress.XtraBars.Navigation.SelectedPageChangedEventArgs e)
        {
            DoVisible();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. pg1 holds the catalog grid, its name box and its checkbox; pg2 adds
        /// the schema lookup and label, both hidden until Load shows them. OK starts disabled, both
        /// checkboxes start checked, the schema column on pg2 is hidden, and pg1 is selected first.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraEditors.LabelControl labelControl1;
            DevExpress.XtraEditors.LabelControl labelControl2;
            DevExpress.XtraEditors.LabelControl labelControl3;
            DevExpress.XtraEditors.LabelControl labelControl4;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TabCreate));
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.view = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gc_Owner = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_Table = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.btn_OK = new DevExpress.XtraEditors.SimpleButton();
            this.btn_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.chk_AutoKey = new DevExpress.XtraEditors.CheckEdit();
            this.txt_Name = new DevExpress.XtraEditors.TextEdit();
            this.tab = new DevExpress.XtraBars.Navigation.TabPane();
            this.pg2 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.grid_Tables = new DevExpress.XtraGrid.GridControl();
            this.view_Tables = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gc_Schema_t = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_Table_t = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gc_Type_t = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ri_images_t = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.img_tabletypes = new DevExpress.Utils.ImageCollection();
            this.txt_Name_t = new DevExpress.XtraEditors.TextEdit();
            this.chk_AutoKey_t = new DevExpress.XtraEditors.CheckEdit();
            this.lbl_Shema = new DevExpress.XtraEditors.LabelControl();
            this.pg1 = new DevExpress.XtraBars.Navigation.TabNavigationPage();
            this.gc_Name = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cmb_Schema = new DevExpress.XtraEditors.LookUpEdit();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            labelControl4 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.view)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chk_AutoKey.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Name.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tab)).BeginInit();
            this.tab.SuspendLayout();
            this.pg2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid_Tables)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.view_Tables)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ri_images_t)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.img_tabletypes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Name_t.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_AutoKey_t.Properties)).BeginInit();
            this.pg1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Schema.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            labelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            labelControl1.Location = new System.Drawing.Point(0, 0);
            labelControl1.Name = "labelControl1";
            labelControl1.Padding = new System.Windows.Forms.Padding(3);
            labelControl1.Size = new System.Drawing.Size(101, 19);
            labelControl1.TabIndex = 0;
            labelControl1.Text = "Выберите таблицу";
            // 
            // labelControl2
            // 
            labelControl2.Dock = System.Windows.Forms.DockStyle.Bottom;
            labelControl2.Location = new System.Drawing.Point(0, 330);
            labelControl2.Name = "labelControl2";
            labelControl2.Padding = new System.Windows.Forms.Padding(3, 6, 3, 3);
            labelControl2.Size = new System.Drawing.Size(101, 22);
            labelControl2.TabIndex = 0;
            labelControl2.Text = "Название таблицы";
            // 
            // labelControl3
            // 
            labelControl3.Dock = System.Windows.Forms.DockStyle.Top;
            labelControl3.Location = new System.Drawing.Point(0, 33);
            labelControl3.Name = "labelControl3";
            labelControl3.Padding = new System.Windows.Forms.Padding(3);
            labelControl3.Size = new System.Drawing.Size(101, 19);
            labelControl3.TabIndex = 1;
            labelControl3.Text = "Выберите таблицу";
            // 
            // labelControl4
            // 
            labelControl4.Dock = System.Windows.Forms.DockStyle.Bottom;
            labelControl4.Location = new System.Drawing.Point(0, 330);
            labelControl4.Name = "labelControl4";
            labelControl4.Padding = new System.Windows.Forms.Padding(3, 6, 3, 3);
            labelControl4.Size = new System.Drawing.Size(101, 22);
            labelControl4.TabIndex = 3;
            labelControl4.Text = "Название таблицы";
            // 
            // grid
            // 
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.Location = new System.Drawing.Point(0, 19);
            this.grid.MainView = this.view;
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(556, 311);
            this.grid.TabIndex = 1;
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.view});
            // 
            // view
            // 
            this.view.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gc_Owner,
            this.gc_Table});
            this.view.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.view.GridControl = this.grid;
            this.view.Name = "view";
            this.view.OptionsBehavior.Editable = false;
            this.view.OptionsCustomization.AllowColumnMoving = false;
            this.view.OptionsCustomization.AllowFilter = false;
            this.view.OptionsCustomization.AllowGroup = false;
            this.view.OptionsCustomization.AllowQuickHideColumns = false;
            this.view.OptionsFilter.AllowColumnMRUFilterList = false;
            this.view.OptionsFilter.AllowFilterEditor = false;
            this.view.OptionsFilter.AllowMRUFilterList = false;
            this.view.OptionsFind.AllowFindPanel = false;
            this.view.OptionsMenu.EnableColumnMenu = false;
            this.view.OptionsMenu.ShowAutoFilterRowItem = false;
            this.view.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.view.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.view.OptionsSelection.EnableAppearanceHideSelection = false;
            this.view.OptionsView.ShowAutoFilterRow = true;
            this.view.OptionsView.ShowGroupPanel = false;
            this.view.OptionsView.ShowIndicator = false;
            this.view.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gc_Owner, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gc_Table, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.view.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.view_FocusedRowChanged);
            // 
            // gc_Owner
            // 
            this.gc_Owner.Caption = "Владелец";
            this.gc_Owner.FieldName = "OWNERNAME";
            this.gc_Owner.Name = "gc_Owner";
            this.gc_Owner.Visible = true;
            this.gc_Owner.VisibleIndex = 0;
            this.gc_Owner.Width = 150;
            // 
            // gc_Table
            // 
            this.gc_Table.Caption = "Таблица";
            this.gc_Table.FieldName = "TABLENAME";
            this.gc_Table.Name = "gc_Table";
            this.gc_Table.Visible = true;
            this.gc_Table.VisibleIndex = 1;
            this.gc_Table.Width = 420;
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.btn_OK);
            this.panelControl1.Controls.Add(this.btn_Cancel);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl1.Location = new System.Drawing.Point(0, 436);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(574, 34);
            this.panelControl1.TabIndex = 1;
            // 
            // btn_OK
            // 
            this.btn_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_OK.Enabled = false;
            this.btn_OK.Location = new System.Drawing.Point(406, 5);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 23);
            this.btn_OK.TabIndex = 0;
            this.btn_OK.Text = "ОК";
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(487, 5);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 1;
            this.btn_Cancel.Text = "Отмена";
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // chk_AutoKey
            // 
            this.chk_AutoKey.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.chk_AutoKey.EditValue = true;
            this.chk_AutoKey.Location = new System.Drawing.Point(0, 372);
            this.chk_AutoKey.Name = "chk_AutoKey";
            this.chk_AutoKey.Properties.Caption = "Использовать автоматический ключ";
            this.chk_AutoKey.Size = new System.Drawing.Size(556, 19);
            this.chk_AutoKey.TabIndex = 2;
            // 
            // txt_Name
            // 
            this.txt_Name.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.txt_Name.Location = new System.Drawing.Point(0, 352);
            this.txt_Name.Name = "txt_Name";
            this.txt_Name.Size = new System.Drawing.Size(556, 20);
            this.txt_Name.TabIndex = 1;
            // 
            // tab
            // 
            this.tab.Controls.Add(this.pg2);
            this.tab.Controls.Add(this.pg1);
            this.tab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tab.Location = new System.Drawing.Point(0, 0);
            this.tab.Name = "tab";
            this.tab.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
            this.pg2,
            this.pg1});
            this.tab.RegularSize = new System.Drawing.Size(574, 436);
            this.tab.SelectedPage = this.pg1;
            this.tab.Size = new System.Drawing.Size(574, 436);
            this.tab.TabIndex = 0;
            this.tab.Text = "tabPane1";
            this.tab.SelectedPageChanged += new DevExpress.XtraBars.Navigation.SelectedPageChangedEventHandler(this.tab_SelectedPageChanged);
            // 
            // pg2
            // 
            this.pg2.Caption = "Все таблицы";
            this.pg2.Controls.Add(this.grid_Tables);
            this.pg2.Controls.Add(labelControl4);
            this.pg2.Controls.Add(this.txt_Name_t);
            this.pg2.Controls.Add(this.chk_AutoKey_t);
            this.pg2.Controls.Add(labelControl3);
            this.pg2.Controls.Add(this.lbl_Shema);
            this.pg2.Controls.Add(this.cmb_Schema);
            this.pg2.Name = "pg2";
            this.pg2.Size = new System.Drawing.Size(556, 391);
            // 
            // grid_Tables
            // 
            this.grid_Tables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid_Tables.Location = new System.Drawing.Point(0, 52);
            this.grid_Tables.MainView = this.view_Tables;
            this.grid_Tables.Name = "grid_Tables";
            this.grid_Tables.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.ri_images_t});
            this.grid_Tables.Size = new System.Drawing.Size(556, 278);
            this.grid_Tables.TabIndex = 0;
            this.grid_Tables.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.view_Tables});
            // 
            // view_Tables
            // 
            this.view_Tables.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gc_Schema_t,
            this.gc_Table_t,
            this.gc_Type_t});
            this.view_Tables.CustomizationFormBounds = new System.Drawing.Rectangle(672, 322, 210, 172);
            this.view_Tables.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.view_Tables.GridControl = this.grid_Tables;
            this.view_Tables.Name = "view_Tables";
            this.view_Tables.OptionsBehavior.Editable = false;
            this.view_Tables.OptionsCustomization.AllowColumnMoving = false;
            this.view_Tables.OptionsCustomization.AllowColumnResizing = false;
            this.view_Tables.OptionsCustomization.AllowFilter = false;
            this.view_Tables.OptionsCustomization.AllowGroup = false;
            this.view_Tables.OptionsCustomization.AllowQuickHideColumns = false;
            this.view_Tables.OptionsFilter.AllowColumnMRUFilterList = false;
            this.view_Tables.OptionsFilter.AllowFilterEditor = false;
            this.view_Tables.OptionsFilter.AllowMRUFilterList = false;
            this.view_Tables.OptionsFind.AllowFindPanel = false;
            this.view_Tables.OptionsMenu.EnableColumnMenu = false;
            this.view_Tables.OptionsMenu.ShowAutoFilterRowItem = false;
            this.view_Tables.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.view_Tables.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.view_Tables.OptionsSelection.EnableAppearanceHideSelection = false;
            this.view_Tables.OptionsView.ShowAutoFilterRow = true;
            this.view_Tables.OptionsView.ShowGroupPanel = false;
            this.view_Tables.OptionsView.ShowIndicator = false;
            this.view_Tables.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gc_Table_t, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.view_Tables.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.view_Tables_FocusedRowChanged);
            // 
            // gc_Schema_t
            // 
            this.gc_Schema_t.Caption = "Схема";
            this.gc_Schema_t.FieldName = "TABLE_SCHEMA";
            this.gc_Schema_t.Name = "gc_Schema_t";
            this.gc_Schema_t.Width = 194;
            // 
            // gc_Table_t
            // 
            this.gc_Table_t.Caption = "Таблица";
            this.gc_Table_t.FieldName = "TABLE_NAME";
            this.gc_Table_t.Name = "gc_Table_t";
            this.gc_Table_t.Visible = true;
            this.gc_Table_t.VisibleIndex = 1;
            this.gc_Table_t.Width = 340;
            // 
            // gc_Type_t
            // 
            this.gc_Type_t.Caption = "Тип";
            this.gc_Type_t.ColumnEdit = this.ri_images_t;
            this.gc_Type_t.FieldName = "TABLE_TYPE";
            this.gc_Type_t.MaxWidth = 20;
            this.gc_Type_t.Name = "gc_Type_t";
            this.gc_Type_t.OptionsColumn.FixedWidth = true;
            this.gc_Type_t.OptionsColumn.ShowCaption = false;
            this.gc_Type_t.Visible = true;
            this.gc_Type_t.VisibleIndex = 0;
            this.gc_Type_t.Width = 20;
            // 
            // ri_images_t
            // 
            this.ri_images_t.AutoHeight = false;
            this.ri_images_t.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ri_images_t.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", "table", 0),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", "view", 1)});
            this.ri_images_t.Name = "ri_images_t";
            this.ri_images_t.SmallImages = this.img_tabletypes;
            // 
            // img_tabletypes
            // 
            this.img_tabletypes.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("img_tabletypes.ImageStream")));
            this.img_tabletypes.Images.SetKeyName(0, "table.png");
            this.img_tabletypes.Images.SetKeyName(1, "view.png");
            // 
            // txt_Name_t
            // 
            this.txt_Name_t.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.txt_Name_t.Location = new System.Drawing.Point(0, 352);
            this.txt_Name_t.Name = "txt_Name_t";
            this.txt_Name_t.Size = new System.Drawing.Size(556, 20);
            this.txt_Name_t.TabIndex = 4;
            // 
            // chk_AutoKey_t
            // 
            this.chk_AutoKey_t.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.chk_AutoKey_t.EditValue = true;
            this.chk_AutoKey_t.Location = new System.Drawing.Point(0, 372);
            this.chk_AutoKey_t.Name = "chk_AutoKey_t";
            this.chk_AutoKey_t.Properties.Caption = "Использовать автоматический ключ";
            this.chk_AutoKey_t.Size = new System.Drawing.Size(556, 19);
            this.chk_AutoKey_t.TabIndex = 5;
            // 
            // lbl_Shema
            // 
            this.lbl_Shema.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl_Shema.Location = new System.Drawing.Point(0, 20);
            this.lbl_Shema.Name = "lbl_Shema";
            this.lbl_Shema.Size = new System.Drawing.Size(31, 13);
            this.lbl_Shema.TabIndex = 7;
            this.lbl_Shema.Text = "Схема";
            this.lbl_Shema.Visible = false;
            // 
            // pg1
            // 
            this.pg1.Caption = "Каталог MapInfo";
            this.pg1.Controls.Add(this.grid);
            this.pg1.Controls.Add(labelControl2);
            this.pg1.Controls.Add(this.txt_Name);
            this.pg1.Controls.Add(labelControl1);
            this.pg1.Controls.Add(this.chk_AutoKey);
            this.pg1.Name = "pg1";
            this.pg1.Size = new System.Drawing.Size(556, 391);
            // 
            // gc_Name
            // 
            this.gc_Name.Caption = "Название";
            this.gc_Name.FieldName = "TABLE_NAME";
            this.gc_Name.Name = "gc_Name";
            this.gc_Name.Visible = true;
            this.gc_Name.VisibleIndex = 0;
            // 
            // cmb_Schema
            // 
            this.cmb_Schema.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmb_Schema.Location = new System.Drawing.Point(0, 0);
            this.cmb_Schema.Name = "cmb_Schema";
            this.cmb_Schema.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_Schema.Properties.NullText = "";
            this.cmb_Schema.Properties.PopupSizeable = false;
            this.cmb_Schema.Size = new System.Drawing.Size(556, 20);
            this.cmb_Schema.TabIndex = 6;
            // 
            // TabCreate
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(574, 470);
            this.Controls.Add(this.tab);
            this.Controls.Add(this.panelControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TabCreate";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Подключение таблицы";
            this.Load += new System.EventHandler(this.TabCreate_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.view)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chk_AutoKey.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Name.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tab)).EndInit();
            this.tab.ResumeLayout(false);
            this.pg2.ResumeLayout(false);
            this.pg2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid_Tables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.view_Tables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ri_images_t)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.img_tabletypes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Name_t.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chk_AutoKey_t.Properties)).EndInit();
            this.pg1.ResumeLayout(false);
            this.pg1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_Schema.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView view;
        private DevExpress.XtraGrid.Columns.GridColumn gc_Owner;
        private DevExpress.XtraGrid.Columns.GridColumn gc_Table;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.SimpleButton btn_OK;
        private DevExpress.XtraEditors.SimpleButton btn_Cancel;
        /// <summary>
        /// Each tab has its own name box and checkbox; the public properties choose between them
        /// through TabNum.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit txt_Name;
        private CheckEdit chk_AutoKey;
        private DevExpress.XtraBars.Navigation.TabPane tab;
        private DevExpress.XtraBars.Navigation.TabNavigationPage pg2;
        private DevExpress.XtraBars.Navigation.TabNavigationPage pg1;
        private DevExpress.XtraGrid.GridControl grid_Tables;
        private DevExpress.XtraGrid.Views.Grid.GridView view_Tables;
        private DevExpress.XtraGrid.Columns.GridColumn gc_Name;
        private DevExpress.XtraEditors.TextEdit txt_Name_t;
        private CheckEdit chk_AutoKey_t;
        private DevExpress.XtraGrid.Columns.GridColumn gc_Table_t;
        private DevExpress.XtraEditors.LabelControl lbl_Shema;
        private DevExpress.XtraEditors.LookUpEdit cmb_Schema;
        private DevExpress.XtraGrid.Columns.GridColumn gc_Schema_t;
        private DevExpress.XtraGrid.Columns.GridColumn gc_Type_t;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox ri_images_t;
        private DevExpress.Utils.ImageCollection img_tabletypes;
    }
}
