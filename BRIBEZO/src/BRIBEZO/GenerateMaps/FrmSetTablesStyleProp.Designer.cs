namespace BRIBEZO.GenerateMaps {
    partial class FrmSetTablesStyleProp {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.panel1 = new DevExpress.XtraEditors.PanelControl();
            this.btn_Auto = new DevExpress.XtraEditors.SimpleButton();
            this.btn_Apply = new DevExpress.XtraEditors.SimpleButton();
            this.dSStylesBindingSource = new System.Windows.Forms.BindingSource();
            this.dS_Styles = new DS_Styles();
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colTABLENAM = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cmb_tables = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.tABLESBindingSource = new System.Windows.Forms.BindingSource();
            this.colSTLTABLENAM = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cmb_stl_tables = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.dICSBindingSource = new System.Windows.Forms.BindingSource();
            this.colSTLFIELD = new DevExpress.XtraGrid.Columns.GridColumn();
            this.txt_tables_ro = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.splitter = new DevExpress.XtraEditors.SplitContainerControl();
            this.gridCol = new DevExpress.XtraGrid.GridControl();
            this.gridViewCol = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTABLENAM1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDST_COL = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ri_DstCol = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.dSTCOLSBindingSource = new System.Windows.Forms.BindingSource();
            this.colSRC_COL = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ri_SrcCol = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.sRCCOLSBindingSource = new System.Windows.Forms.BindingSource();
            this.fKUSTFIELDSTABLESBindingSource = new System.Windows.Forms.BindingSource();
            this.progress = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dSStylesBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dS_Styles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_tables)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tABLESBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_stl_tables)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dICSBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_tables_ro)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).BeginInit();
            this.splitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewCol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ri_DstCol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dSTCOLSBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ri_SrcCol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sRCCOLSBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fKUSTFIELDSTABLESBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progress.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btn_Auto);
            this.panel1.Controls.Add(this.btn_Apply);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 385);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(644, 35);
            this.panel1.TabIndex = 0;
            // 
            // btn_Auto
            // 
            this.btn_Auto.Location = new System.Drawing.Point(12, 5);
            this.btn_Auto.Name = "btn_Auto";
            this.btn_Auto.Size = new System.Drawing.Size(99, 23);
            this.btn_Auto.TabIndex = 0;
            this.btn_Auto.Text = "Автоматически";
            // 
            // btn_Apply
            // 
            this.btn_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Apply.Location = new System.Drawing.Point(557, 6);
            this.btn_Apply.Name = "btn_Apply";
            this.btn_Apply.Size = new System.Drawing.Size(75, 23);
            this.btn_Apply.TabIndex = 1;
            this.btn_Apply.Text = "Сохранить";
            // 
            // dSStylesBindingSource
            // 
            this.dSStylesBindingSource.DataMember = "UST_TABLES";
            this.dSStylesBindingSource.DataSource = this.dS_Styles;
            // 
            // dS_Styles
            // 
            this.dS_Styles.DataSetName = "DS_Styles";
            this.dS_Styles.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // grid
            // 
            this.grid.DataSource = this.dSStylesBindingSource;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.cmb_stl_tables,
            this.cmb_tables,
            this.txt_tables_ro});
            this.grid.Size = new System.Drawing.Size(644, 224);
            this.grid.TabIndex = 0;
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colTABLENAM,
            this.colSTLTABLENAM,
            this.colSTLFIELD});
            this.gridView.GridControl = this.grid;
            this.gridView.Name = "gridView";
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridView.OptionsView.ShowDetailButtons = false;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            // 
            // colTABLENAM
            // 
            this.colTABLENAM.Caption = "Таблица";
            this.colTABLENAM.ColumnEdit = this.cmb_tables;
            this.colTABLENAM.FieldName = "TABLENAM";
            this.colTABLENAM.Name = "colTABLENAM";
            this.colTABLENAM.Visible = true;
            this.colTABLENAM.VisibleIndex = 0;
            this.colTABLENAM.Width = 214;
            // 
            // cmb_tables
            // 
            this.cmb_tables.AutoHeight = false;
            this.cmb_tables.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_tables.DataSource = this.tABLESBindingSource;
            this.cmb_tables.DisplayMember = "TABLENAM";
            this.cmb_tables.Name = "cmb_tables";
            this.cmb_tables.ShowFooter = false;
            this.cmb_tables.ShowHeader = false;
            this.cmb_tables.ShowLines = false;
            this.cmb_tables.ValueMember = "TABLENAM";
            // 
            // tABLESBindingSource
            // 
            this.tABLESBindingSource.AllowNew = false;
            this.tABLESBindingSource.DataMember = "TABLES";
            this.tABLESBindingSource.DataSource = this.dS_Styles;
            // 
            // colSTLTABLENAM
            // 
            this.colSTLTABLENAM.Caption = "Справочник";
            this.colSTLTABLENAM.ColumnEdit = this.cmb_stl_tables;
            this.colSTLTABLENAM.FieldName = "STLTABLENAM";
            this.colSTLTABLENAM.Name = "colSTLTABLENAM";
            this.colSTLTABLENAM.Visible = true;
            this.colSTLTABLENAM.VisibleIndex = 1;
            this.colSTLTABLENAM.Width = 310;
            // 
            // cmb_stl_tables
            // 
            this.cmb_stl_tables.AutoHeight = false;
            this.cmb_stl_tables.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmb_stl_tables.DataSource = this.dICSBindingSource;
            this.cmb_stl_tables.DisplayMember = "TABLENAM";
            this.cmb_stl_tables.Name = "cmb_stl_tables";
            this.cmb_stl_tables.ShowFooter = false;
            this.cmb_stl_tables.ShowHeader = false;
            this.cmb_stl_tables.ShowLines = false;
            this.cmb_stl_tables.ValueMember = "TABLENAM";
            // 
            // dICSBindingSource
            // 
            this.dICSBindingSource.AllowNew = false;
            this.dICSBindingSource.DataMember = "DICS";
            this.dICSBindingSource.DataSource = this.dS_Styles;
            // 
            // colSTLFIELD
            // 
            this.colSTLFIELD.Caption = "Поле стиля";
            this.colSTLFIELD.FieldName = "STLFIELD";
            this.colSTLFIELD.Name = "colSTLFIELD";
            this.colSTLFIELD.Visible = true;
            this.colSTLFIELD.VisibleIndex = 2;
            this.colSTLFIELD.Width = 118;
            // 
            // txt_tables_ro
            // 
            this.txt_tables_ro.AllowFocused = false;
            this.txt_tables_ro.AutoHeight = false;
            this.txt_tables_ro.Name = "txt_tables_ro";
            this.txt_tables_ro.ReadOnly = true;
            // 
            // splitter
            // 
            this.splitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitter.Horizontal = false;
            this.splitter.Location = new System.Drawing.Point(0, 0);
            this.splitter.Name = "splitter";
            this.splitter.Panel1.Controls.Add(this.grid);
            this.splitter.Panel1.Text = "Panel1";
            this.splitter.Panel2.Controls.Add(this.gridCol);
            this.splitter.Panel2.Text = "Panel2";
            this.splitter.Size = new System.Drawing.Size(644, 385);
            this.splitter.SplitterPosition = 224;
            this.splitter.TabIndex = 1;
            // 
            // gridCol
            // 
            this.gridCol.DataSource = this.fKUSTFIELDSTABLESBindingSource;
            this.gridCol.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridCol.Location = new System.Drawing.Point(0, 0);
            this.gridCol.MainView = this.gridViewCol;
            this.gridCol.Name = "gridCol";
            this.gridCol.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.ri_DstCol,
            this.ri_SrcCol});
            this.gridCol.Size = new System.Drawing.Size(644, 156);
            this.gridCol.TabIndex = 0;
            this.gridCol.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewCol});
            // 
            // gridViewCol
            // 
            this.gridViewCol.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colID,
            this.colTABLENAM1,
            this.colDST_COL,
            this.colSRC_COL});
            this.gridViewCol.GridControl = this.gridCol;
            this.gridViewCol.Name = "gridViewCol";
            this.gridViewCol.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewCol.OptionsCustomization.AllowFilter = false;
            this.gridViewCol.OptionsCustomization.AllowGroup = false;
            this.gridViewCol.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridViewCol.OptionsMenu.EnableColumnMenu = false;
            this.gridViewCol.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridViewCol.OptionsView.ShowGroupPanel = false;
            this.gridViewCol.OptionsView.ShowIndicator = false;
            // 
            // colID
            // 
            this.colID.FieldName = "ID";
            this.colID.Name = "colID";
            // 
            // colTABLENAM1
            // 
            this.colTABLENAM1.FieldName = "TABLENAM";
            this.colTABLENAM1.Name = "colTABLENAM1";
            // 
            // colDST_COL
            // 
            this.colDST_COL.Caption = "Поле таблицы";
            this.colDST_COL.ColumnEdit = this.ri_DstCol;
            this.colDST_COL.FieldName = "DSTCOL";
            this.colDST_COL.Name = "colDST_COL";
            this.colDST_COL.Visible = true;
            this.colDST_COL.VisibleIndex = 0;
            // 
            // ri_DstCol
            // 
            this.ri_DstCol.AutoHeight = false;
            this.ri_DstCol.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ri_DstCol.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DSTCOL", "DSTCOL", 49, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near, DevExpress.Data.ColumnSortOrder.None, DevExpress.Utils.DefaultBoolean.Default)});
            this.ri_DstCol.DataSource = this.dSTCOLSBindingSource;
            this.ri_DstCol.DisplayMember = "DSTCOL";
            this.ri_DstCol.Name = "ri_DstCol";
            this.ri_DstCol.NullText = " ";
            this.ri_DstCol.ShowFooter = false;
            this.ri_DstCol.ShowLines = false;
            this.ri_DstCol.ValueMember = "DSTCOL";
            // 
            // dSTCOLSBindingSource
            // 
            this.dSTCOLSBindingSource.AllowNew = false;
            this.dSTCOLSBindingSource.DataMember = "DSTCOLS";
            this.dSTCOLSBindingSource.DataSource = this.dS_Styles;
            // 
            // colSRC_COL
            // 
            this.colSRC_COL.Caption = "Поле справочника";
            this.colSRC_COL.ColumnEdit = this.ri_SrcCol;
            this.colSRC_COL.FieldName = "SRCCOL";
            this.colSRC_COL.Name = "colSRC_COL";
            this.colSRC_COL.Visible = true;
            this.colSRC_COL.VisibleIndex = 1;
            // 
            // ri_SrcCol
            // 
            this.ri_SrcCol.AutoHeight = false;
            this.ri_SrcCol.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ri_SrcCol.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("SRCCOL", "SRCCOL", 5, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near, DevExpress.Data.ColumnSortOrder.Ascending, DevExpress.Utils.DefaultBoolean.Default)});
            this.ri_SrcCol.DataSource = this.sRCCOLSBindingSource;
            this.ri_SrcCol.DisplayMember = "SRCCOL";
            this.ri_SrcCol.Name = "ri_SrcCol";
            this.ri_SrcCol.NullText = " ";
            this.ri_SrcCol.ShowFooter = false;
            this.ri_SrcCol.ShowHeader = false;
            this.ri_SrcCol.ShowLines = false;
            this.ri_SrcCol.ValueMember = "SRCCOL";
            // 
            // sRCCOLSBindingSource
            // 
            this.sRCCOLSBindingSource.DataMember = "SRCCOLS";
            this.sRCCOLSBindingSource.DataSource = this.dS_Styles;
            // 
            // fKUSTFIELDSTABLESBindingSource
            // 
            this.fKUSTFIELDSTABLESBindingSource.DataMember = "FK_UST_FIELDS_TABLES";
            this.fKUSTFIELDSTABLESBindingSource.DataSource = this.dSStylesBindingSource;
            // 
            // progress
            // 
            this.progress.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progress.EditValue = "Чтение данных из БД";
            this.progress.Location = new System.Drawing.Point(0, 420);
            this.progress.Name = "progress";
            this.progress.Properties.ShowTitle = true;
            this.progress.Size = new System.Drawing.Size(644, 18);
            this.progress.TabIndex = 2;
            // 
            // FrmSetTablesStyleProp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(644, 438);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.progress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmSetTablesStyleProp";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройка обновления таблиц";
            ((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dSStylesBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dS_Styles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_tables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tABLESBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmb_stl_tables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dICSBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_tables_ro)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).EndInit();
            this.splitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridCol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewCol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ri_DstCol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dSTCOLSBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ri_SrcCol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sRCCOLSBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fKUSTFIELDSTABLESBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progress.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.BindingSource dSStylesBindingSource;
        private DS_Styles dS_Styles;
        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn colTABLENAM;
        private DevExpress.XtraGrid.Columns.GridColumn colSTLTABLENAM;
        private DevExpress.XtraGrid.Columns.GridColumn colSTLFIELD;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit cmb_stl_tables;
        private System.Windows.Forms.BindingSource dICSBindingSource;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit cmb_tables;
        private System.Windows.Forms.BindingSource tABLESBindingSource;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit txt_tables_ro;
        private DevExpress.XtraEditors.SplitContainerControl splitter;
        private DevExpress.XtraGrid.GridControl gridCol;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewCol;
        private System.Windows.Forms.BindingSource fKUSTFIELDSTABLESBindingSource;
        private DevExpress.XtraGrid.Columns.GridColumn colID;
        private DevExpress.XtraGrid.Columns.GridColumn colTABLENAM1;
        private DevExpress.XtraGrid.Columns.GridColumn colDST_COL;
        private DevExpress.XtraGrid.Columns.GridColumn colSRC_COL;
        private DevExpress.XtraEditors.SimpleButton btn_Apply;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit ri_DstCol;
        private System.Windows.Forms.BindingSource dSTCOLSBindingSource;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit ri_DstCol1;
        private System.Windows.Forms.BindingSource sRCCOLSBindingSource;
        private DevExpress.XtraEditors.SimpleButton btn_Auto;
        private DevExpress.XtraEditors.PanelControl panel1;
        private DevExpress.XtraEditors.MarqueeProgressBarControl progress;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit ri_SrcCol;
    }
}
