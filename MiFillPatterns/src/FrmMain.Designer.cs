namespace MiProfiles {
    partial class FrmMain {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraEditors.LabelControl labelControl1;
            DevExpress.XtraEditors.LabelControl labelControl2;
            DevExpress.XtraEditors.LabelControl labelControl3;
            DevExpress.XtraEditors.LabelControl labelControl4;
            DevExpress.XtraEditors.LabelControl labelControl5;
            DevExpress.XtraEditors.LabelControl labelControl6;
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.grid = new DevExpress.XtraGrid.GridControl();
            this.fillDataBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBMP = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ri_PictureEdit = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.colImageMode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ri_cmb_ImageFormat = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.sfd_mifp = new System.Windows.Forms.SaveFileDialog();
            this.ofd_mifp = new System.Windows.Forms.OpenFileDialog();
            this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.appMenu = new DevExpress.XtraBars.Ribbon.ApplicationMenu(this.components);
            this.btn_New = new DevExpress.XtraBars.BarButtonItem();
            this.btn_OpenFile = new DevExpress.XtraBars.BarButtonItem();
            this.btn_OpenRes = new DevExpress.XtraBars.BarButtonItem();
            this.btn_Save = new DevExpress.XtraBars.BarButtonItem();
            this.btn_SaveAs = new DevExpress.XtraBars.BarButtonItem();
            this.btn_UpdateRes = new DevExpress.XtraBars.BarButtonItem();
            this.btn_Backup = new DevExpress.XtraBars.BarButtonItem();
            this.pop_File = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.pnl_Recent = new DevExpress.XtraEditors.PanelControl();
            this.images16 = new DevExpress.Utils.ImageCollection(this.components);
            this.btn_Undo = new DevExpress.XtraBars.BarButtonItem();
            this.btn_Add = new DevExpress.XtraBars.BarButtonItem();
            this.btn_Redo = new DevExpress.XtraBars.BarButtonItem();
            this.btn_Replace = new DevExpress.XtraBars.BarButtonItem();
            this.btn_Export = new DevExpress.XtraBars.BarButtonItem();
            this.btn_Del = new DevExpress.XtraBars.BarButtonItem();
            this.btn_AppMenu = new DevExpress.XtraBars.BarSubItem();
            this.btn_FormatBW = new DevExpress.XtraBars.BarButtonItem();
            this.images32 = new DevExpress.Utils.ImageCollection(this.components);
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.ofd_Image = new System.Windows.Forms.OpenFileDialog();
            this.sfd_Image = new System.Windows.Forms.SaveFileDialog();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.txt_ImgInfo = new DevExpress.XtraEditors.TextEdit();
            this.clr_Back = new DevExpress.XtraEditors.ColorEdit();
            this.clr_Front = new DevExpress.XtraEditors.ColorEdit();
            this.pic_preview = new DevExpress.XtraEditors.PictureEdit();
            this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            labelControl4 = new DevExpress.XtraEditors.LabelControl();
            labelControl5 = new DevExpress.XtraEditors.LabelControl();
            labelControl6 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fillDataBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ri_PictureEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ri_cmb_ImageFormat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.appMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pop_File)).BeginInit();
            this.pop_File.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnl_Recent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.images16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.images32)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt_ImgInfo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.clr_Back.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.clr_Front.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_preview.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            labelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            labelControl1.LineLocation = DevExpress.XtraEditors.LineLocation.Bottom;
            labelControl1.LineOrientation = DevExpress.XtraEditors.LabelLineOrientation.Horizontal;
            labelControl1.LineVisible = true;
            labelControl1.Location = new System.Drawing.Point(0, 0);
            labelControl1.Name = "labelControl1";
            labelControl1.Padding = new System.Windows.Forms.Padding(3);
            labelControl1.Size = new System.Drawing.Size(170, 22);
            labelControl1.TabIndex = 0;
            labelControl1.Text = "Последние файлы:";
            // 
            // labelControl2
            // 
            labelControl2.Location = new System.Drawing.Point(7, 69);
            labelControl2.Name = "labelControl2";
            labelControl2.Size = new System.Drawing.Size(30, 13);
            labelControl2.TabIndex = 4;
            labelControl2.Text = "Цвет:";
            // 
            // labelControl3
            // 
            labelControl3.Location = new System.Drawing.Point(7, 95);
            labelControl3.Name = "labelControl3";
            labelControl3.Size = new System.Drawing.Size(59, 13);
            labelControl3.TabIndex = 6;
            labelControl3.Text = "Цвет фона:";
            // 
            // labelControl4
            // 
            labelControl4.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            labelControl4.Location = new System.Drawing.Point(7, 50);
            labelControl4.Name = "labelControl4";
            labelControl4.Size = new System.Drawing.Size(231, 13);
            labelControl4.TabIndex = 3;
            labelControl4.Text = "Изменить цвета (только чёрно-белые)";
            // 
            // labelControl5
            // 
            labelControl5.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            labelControl5.Location = new System.Drawing.Point(7, 6);
            labelControl5.Name = "labelControl5";
            labelControl5.Size = new System.Drawing.Size(174, 13);
            labelControl5.TabIndex = 1;
            labelControl5.Text = "Информация об изображении ";
            // 
            // labelControl6
            // 
            labelControl6.Appearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            labelControl6.Location = new System.Drawing.Point(6, 114);
            labelControl6.Name = "labelControl6";
            labelControl6.Size = new System.Drawing.Size(57, 13);
            labelControl6.TabIndex = 8;
            labelControl6.Text = "Просмотр";
            // 
            // grid
            // 
            this.grid.AllowDrop = true;
            this.grid.DataSource = this.fillDataBindingSource;
            this.grid.Dock = System.Windows.Forms.DockStyle.Left;
            gridLevelNode1.RelationName = "Level1";
            this.grid.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.grid.Location = new System.Drawing.Point(0, 124);
            this.grid.MainView = this.gridView;
            this.grid.Name = "grid";
            this.grid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.ri_PictureEdit,
            this.ri_cmb_ImageFormat});
            this.grid.Size = new System.Drawing.Size(341, 291);
            this.grid.TabIndex = 0;
            this.grid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // fillDataBindingSource
            // 
            this.fillDataBindingSource.DataSource = typeof(ResUpdater.BmpResData);
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colID,
            this.colBMP,
            this.colImageMode});
            this.gridView.GridControl = this.grid;
            this.gridView.Name = "gridView";
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsCustomization.AllowQuickHideColumns = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsMenu.EnableColumnMenu = false;
            this.gridView.OptionsSelection.MultiSelect = true;
            this.gridView.OptionsView.RowAutoHeight = true;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.OptionsView.ShowIndicator = false;
            this.gridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colID, DevExpress.Data.ColumnSortOrder.Ascending)});
            // 
            // colID
            // 
            this.colID.Caption = "№";
            this.colID.FieldName = "ID";
            this.colID.Name = "colID";
            this.colID.OptionsColumn.AllowEdit = false;
            this.colID.OptionsColumn.AllowFocus = false;
            this.colID.OptionsColumn.AllowSize = false;
            this.colID.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.colID.OptionsColumn.FixedWidth = true;
            this.colID.OptionsColumn.ReadOnly = true;
            this.colID.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
            this.colID.Visible = true;
            this.colID.VisibleIndex = 0;
            this.colID.Width = 46;
            // 
            // colBMP
            // 
            this.colBMP.Caption = "Шаблон";
            this.colBMP.ColumnEdit = this.ri_PictureEdit;
            this.colBMP.FieldName = "BMP";
            this.colBMP.MaxWidth = 140;
            this.colBMP.MinWidth = 140;
            this.colBMP.Name = "colBMP";
            this.colBMP.OptionsColumn.AllowEdit = false;
            this.colBMP.OptionsColumn.AllowFocus = false;
            this.colBMP.OptionsColumn.AllowSize = false;
            this.colBMP.OptionsColumn.ReadOnly = true;
            this.colBMP.Visible = true;
            this.colBMP.VisibleIndex = 1;
            this.colBMP.Width = 140;
            // 
            // ri_PictureEdit
            // 
            this.ri_PictureEdit.Name = "ri_PictureEdit";
            this.ri_PictureEdit.ZoomAccelerationFactor = 1D;
            // 
            // colImageMode
            // 
            this.colImageMode.Caption = "Формат";
            this.colImageMode.ColumnEdit = this.ri_cmb_ImageFormat;
            this.colImageMode.FieldName = "ImageMode";
            this.colImageMode.Name = "colImageMode";
            this.colImageMode.Visible = true;
            this.colImageMode.VisibleIndex = 2;
            // 
            // ri_cmb_ImageFormat
            // 
            this.ri_cmb_ImageFormat.AutoHeight = false;
            this.ri_cmb_ImageFormat.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ri_cmb_ImageFormat.DisplayMember = "Value";
            this.ri_cmb_ImageFormat.Name = "ri_cmb_ImageFormat";
            this.ri_cmb_ImageFormat.NullText = " ";
            this.ri_cmb_ImageFormat.ShowFooter = false;
            this.ri_cmb_ImageFormat.ShowHeader = false;
            this.ri_cmb_ImageFormat.ShowLines = false;
            this.ri_cmb_ImageFormat.ValueMember = "Key";
            // 
            // sfd_mifp
            // 
            this.sfd_mifp.DefaultExt = "mifp";
            this.sfd_mifp.Filter = "Шаблоны заливок MapInfo|*.mifp";
            // 
            // ofd_mifp
            // 
            this.ofd_mifp.Filter = "Шаблоны заливок MapInfo|*.mifp|Все файлы|*.*";
            // 
            // ribbon
            // 
            this.ribbon.AllowMinimizeRibbon = false;
            this.ribbon.ApplicationButtonDropDownControl = this.appMenu;
            this.ribbon.ApplicationCaption = "Штриховки MI";
            this.ribbon.ApplicationDocumentCaption = "Document";
            this.ribbon.DrawGroupCaptions = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.DrawGroupsBorder = false;
            this.ribbon.ExpandCollapseItem.Id = 0;
            this.ribbon.Images = this.images16;
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbon.ExpandCollapseItem,
            this.btn_Undo,
            this.btn_OpenFile,
            this.btn_Add,
            this.btn_Redo,
            this.btn_Save,
            this.btn_OpenRes,
            this.btn_UpdateRes,
            this.btn_SaveAs,
            this.btn_New,
            this.btn_Replace,
            this.btn_Export,
            this.btn_Del,
            this.btn_AppMenu,
            this.btn_FormatBW,
            this.btn_Backup});
            this.ribbon.ItemsVertAlign = DevExpress.Utils.VertAlignment.Top;
            this.ribbon.LargeImages = this.images32;
            this.ribbon.Location = new System.Drawing.Point(0, 0);
            this.ribbon.MaxItemId = 1;
            this.ribbon.Name = "ribbon";
            this.ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage1});
            this.ribbon.QuickToolbarItemLinks.Add(this.btn_Undo);
            this.ribbon.QuickToolbarItemLinks.Add(this.btn_Redo);
            this.ribbon.QuickToolbarItemLinks.Add(this.btn_Save, true);
            this.ribbon.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2013;
            this.ribbon.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.ShowDisplayOptionsMenuButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbon.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Hide;
            this.ribbon.ShowQatLocationSelector = false;
            this.ribbon.ShowToolbarCustomizeItem = false;
            this.ribbon.Size = new System.Drawing.Size(716, 124);
            this.ribbon.Toolbar.ShowCustomizeItem = false;
            // 
            // appMenu
            // 
            this.appMenu.ItemLinks.Add(this.btn_New);
            this.appMenu.ItemLinks.Add(this.btn_OpenFile, true);
            this.appMenu.ItemLinks.Add(this.btn_OpenRes);
            this.appMenu.ItemLinks.Add(this.btn_Save, true);
            this.appMenu.ItemLinks.Add(this.btn_SaveAs);
            this.appMenu.ItemLinks.Add(this.btn_UpdateRes, true);
            this.appMenu.ItemLinks.Add(this.btn_Backup);
            this.appMenu.MenuDrawMode = DevExpress.XtraBars.MenuDrawMode.SmallImagesText;
            this.appMenu.Name = "appMenu";
            this.appMenu.Ribbon = this.ribbon;
            this.appMenu.RightPaneControlContainer = this.pop_File;
            this.appMenu.ShowRightPane = true;
            // 
            // btn_New
            // 
            this.btn_New.Caption = "Новая коллекция";
            this.btn_New.Hint = "Создать новую коллекцию штриховок";
            this.btn_New.Id = 16;
            this.btn_New.ImageIndex = 7;
            this.btn_New.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control));
            this.btn_New.LargeImageIndex = 7;
            this.btn_New.Name = "btn_New";
            // 
            // btn_OpenFile
            // 
            this.btn_OpenFile.Caption = "Открыть штриховки";
            this.btn_OpenFile.Hint = "Открыть файл коллекции штриховок";
            this.btn_OpenFile.Id = 4;
            this.btn_OpenFile.ImageIndex = 6;
            this.btn_OpenFile.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control));
            this.btn_OpenFile.LargeImageIndex = 6;
            this.btn_OpenFile.Name = "btn_OpenFile";
            // 
            // btn_OpenRes
            // 
            this.btn_OpenRes.Caption = "Открыть ресурсы MapInfo";
            this.btn_OpenRes.Hint = "Открыть коллекцию штриховок из MapInfo";
            this.btn_OpenRes.Id = 13;
            this.btn_OpenRes.ImageIndex = 0;
            this.btn_OpenRes.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Control));
            this.btn_OpenRes.LargeImageIndex = 0;
            this.btn_OpenRes.Name = "btn_OpenRes";
            // 
            // btn_Save
            // 
            this.btn_Save.Caption = "Сохранить";
            this.btn_Save.Id = 8;
            this.btn_Save.ImageUri.Uri = "Save";
            this.btn_Save.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control));
            this.btn_Save.Name = "btn_Save";
            // 
            // btn_SaveAs
            // 
            this.btn_SaveAs.Caption = "Сохранить как...";
            this.btn_SaveAs.Hint = "Сохранить коллекцию штриховок в новый файл";
            this.btn_SaveAs.Id = 15;
            this.btn_SaveAs.ImageUri.Uri = "SaveAs";
            this.btn_SaveAs.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F12);
            this.btn_SaveAs.Name = "btn_SaveAs";
            // 
            // btn_UpdateRes
            // 
            this.btn_UpdateRes.Caption = "Заменить ресурсы в MapInfo";
            this.btn_UpdateRes.Hint = "Заменить коллекцию штриховок в MapInfo";
            this.btn_UpdateRes.Id = 14;
            this.btn_UpdateRes.ImageIndex = 1;
            this.btn_UpdateRes.LargeImageIndex = 1;
            this.btn_UpdateRes.Name = "btn_UpdateRes";
            // 
            // btn_Backup
            // 
            this.btn_Backup.Caption = "Архивировать ресурсы MapInfo";
            this.btn_Backup.Hint = "Создать архив ресурсов MapInfo для возможности восстановления";
            this.btn_Backup.Id = 31;
            this.btn_Backup.ImageIndex = 10;
            this.btn_Backup.LargeImageIndex = 10;
            this.btn_Backup.Name = "btn_Backup";
            // 
            // pop_File
            // 
            this.pop_File.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pop_File.Controls.Add(this.pnl_Recent);
            this.pop_File.Controls.Add(labelControl1);
            this.pop_File.Location = new System.Drawing.Point(484, 53);
            this.pop_File.Name = "pop_File";
            this.pop_File.Ribbon = this.ribbon;
            this.pop_File.Size = new System.Drawing.Size(170, 65);
            this.pop_File.TabIndex = 6;
            this.pop_File.Visible = false;
            // 
            // pnl_Recent
            // 
            this.pnl_Recent.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnl_Recent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_Recent.Location = new System.Drawing.Point(0, 22);
            this.pnl_Recent.Name = "pnl_Recent";
            this.pnl_Recent.Size = new System.Drawing.Size(170, 43);
            this.pnl_Recent.TabIndex = 1;
            // 
            // images16
            // 
            this.images16.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("images16.ImageStream")));
            this.images16.Images.SetKeyName(0, "MI.png");
            this.images16.Images.SetKeyName(1, "MI_Update.png");
            this.images16.Images.SetKeyName(2, "Add_16x16.png");
            this.images16.Images.SetKeyName(3, "Import_16x16.png");
            this.images16.Images.SetKeyName(4, "Export_16x16.png");
            this.images16.Images.SetKeyName(5, "Del_16x16.png");
            this.images16.Images.SetKeyName(6, "Patch_16x16.png");
            this.images16.Images.SetKeyName(7, "Doc_16x16.png");
            this.images16.Images.SetKeyName(8, "Menu.png");
            this.images16.Images.SetKeyName(9, "BW_16x16.png");
            this.images16.Images.SetKeyName(10, "MI_16_16_Backup.png");
            // 
            // btn_Undo
            // 
            this.btn_Undo.Caption = "Отменить";
            this.btn_Undo.Enabled = false;
            this.btn_Undo.Id = 1;
            this.btn_Undo.ImageUri.Uri = "Undo";
            this.btn_Undo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Z | System.Windows.Forms.Keys.Control));
            this.btn_Undo.Name = "btn_Undo";
            // 
            // btn_Add
            // 
            this.btn_Add.Caption = "Добавить";
            this.btn_Add.Hint = "Добавить новую штриховку из файла";
            this.btn_Add.Id = 6;
            this.btn_Add.ImageIndex = 2;
            this.btn_Add.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control));
            this.btn_Add.LargeImageIndex = 2;
            this.btn_Add.Name = "btn_Add";
            // 
            // btn_Redo
            // 
            this.btn_Redo.Caption = "Вернуть";
            this.btn_Redo.Enabled = false;
            this.btn_Redo.Id = 7;
            this.btn_Redo.ImageUri.Uri = "Redo";
            this.btn_Redo.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Y | System.Windows.Forms.Keys.Control));
            this.btn_Redo.Name = "btn_Redo";
            // 
            // btn_Replace
            // 
            this.btn_Replace.Caption = "Заменить";
            this.btn_Replace.Enabled = false;
            this.btn_Replace.Hint = "Заменить штриховку в коллекции из файла";
            this.btn_Replace.Id = 17;
            this.btn_Replace.ImageIndex = 3;
            this.btn_Replace.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.R | System.Windows.Forms.Keys.Control));
            this.btn_Replace.LargeImageIndex = 3;
            this.btn_Replace.Name = "btn_Replace";
            // 
            // btn_Export
            // 
            this.btn_Export.Caption = "Экспорт";
            this.btn_Export.Description = "Сохранить штриховку в файл";
            this.btn_Export.Enabled = false;
            this.btn_Export.Hint = "Сохранить штриховку в файл";
            this.btn_Export.Id = 19;
            this.btn_Export.ImageIndex = 4;
            this.btn_Export.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Control));
            this.btn_Export.LargeImageIndex = 4;
            this.btn_Export.Name = "btn_Export";
            // 
            // btn_Del
            // 
            this.btn_Del.Caption = "Удалить";
            this.btn_Del.Enabled = false;
            this.btn_Del.Hint = "Удалить штриховку из коллекции";
            this.btn_Del.Id = 20;
            this.btn_Del.ImageIndex = 5;
            this.btn_Del.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Delete);
            this.btn_Del.LargeImageIndex = 5;
            this.btn_Del.Name = "btn_Del";
            // 
            // btn_AppMenu
            // 
            this.btn_AppMenu.Caption = "Файл";
            this.btn_AppMenu.CausesValidation = true;
            this.btn_AppMenu.Id = 29;
            this.btn_AppMenu.ImageIndex = 8;
            this.btn_AppMenu.Name = "btn_AppMenu";
            this.btn_AppMenu.RibbonStyle = ((DevExpress.XtraBars.Ribbon.RibbonItemStyles)((DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large | DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText)));
            // 
            // btn_FormatBW
            // 
            this.btn_FormatBW.Caption = "В ч/б";
            this.btn_FormatBW.Enabled = false;
            this.btn_FormatBW.Hint = "Преобразовать штриховку в чёрно-белый формат";
            this.btn_FormatBW.Id = 30;
            this.btn_FormatBW.ImageIndex = 9;
            this.btn_FormatBW.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys)(System.Windows.Forms.Keys.B | System.Windows.Forms.Keys.Control));
            this.btn_FormatBW.LargeImageIndex = 9;
            this.btn_FormatBW.Name = "btn_FormatBW";
            // 
            // images32
            // 
            this.images32.ImageSize = new System.Drawing.Size(32, 32);
            this.images32.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("images32.ImageStream")));
            this.images32.Images.SetKeyName(0, "MI_32x32.png");
            this.images32.Images.SetKeyName(1, "MI_Update_32x32.png");
            this.images32.Images.SetKeyName(2, "Add_32x32.png");
            this.images32.Images.SetKeyName(3, "Import_32x32.png");
            this.images32.Images.SetKeyName(4, "Export_32x32.png");
            this.images32.Images.SetKeyName(5, "Del_32x32.png");
            this.images32.Images.SetKeyName(6, "Patch_32x32.png");
            this.images32.Images.SetKeyName(7, "Doc_32x32.png");
            this.images32.Images.SetKeyName(8, "ApplicationButtonSmallIcon.png");
            this.images32.Images.SetKeyName(9, "BW_32x32.png");
            this.images32.Images.SetKeyName(10, "MI_32x32_Backup.png");
            // 
            // ribbonPage1
            // 
            this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1});
            this.ribbonPage1.Name = "ribbonPage1";
            this.ribbonPage1.Text = "ribbonPage1";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.btn_AppMenu);
            this.ribbonPageGroup1.ItemLinks.Add(this.btn_Add);
            this.ribbonPageGroup1.ItemLinks.Add(this.btn_Replace);
            this.ribbonPageGroup1.ItemLinks.Add(this.btn_FormatBW);
            this.ribbonPageGroup1.ItemLinks.Add(this.btn_Export);
            this.ribbonPageGroup1.ItemLinks.Add(this.btn_Del, true);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "ribbonPageGroup1";
            // 
            // defaultLookAndFeel1
            // 
            this.defaultLookAndFeel1.EnableBonusSkins = true;
            this.defaultLookAndFeel1.LookAndFeel.SkinName = "Metropolis";
            // 
            // ofd_Image
            // 
            this.ofd_Image.Filter = "Изображения|*.bmp;*.dib;*.jpg;*.jpeg;*.jpe;*.jfif;*.gif;*.tif;*.tiff;*.png;*.ico|" +
    "Все файлы|*.*";
            this.ofd_Image.Multiselect = true;
            // 
            // sfd_Image
            // 
            this.sfd_Image.Filter = "Точечные рисунки|*.bmp;";
            this.sfd_Image.Title = "Экспорт штриховки";
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(labelControl6);
            this.panelControl1.Controls.Add(this.txt_ImgInfo);
            this.panelControl1.Controls.Add(labelControl5);
            this.panelControl1.Controls.Add(labelControl4);
            this.panelControl1.Controls.Add(labelControl3);
            this.panelControl1.Controls.Add(labelControl2);
            this.panelControl1.Controls.Add(this.clr_Back);
            this.panelControl1.Controls.Add(this.clr_Front);
            this.panelControl1.Controls.Add(this.pic_preview);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl1.Location = new System.Drawing.Point(341, 124);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(375, 291);
            this.panelControl1.TabIndex = 1;
            // 
            // txt_ImgInfo
            // 
            this.txt_ImgInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txt_ImgInfo.EditValue = "16 бит на пиксел (5 кр, 5 зел, 5 син, 1 альфа)";
            this.txt_ImgInfo.Location = new System.Drawing.Point(7, 26);
            this.txt_ImgInfo.MenuManager = this.ribbon;
            this.txt_ImgInfo.Name = "txt_ImgInfo";
            this.txt_ImgInfo.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.txt_ImgInfo.Properties.Appearance.Options.UseBackColor = true;
            this.txt_ImgInfo.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.txt_ImgInfo.Properties.ReadOnly = true;
            this.txt_ImgInfo.Size = new System.Drawing.Size(356, 18);
            this.txt_ImgInfo.TabIndex = 2;
            this.txt_ImgInfo.TabStop = false;
            // 
            // clr_Back
            // 
            this.clr_Back.EditValue = System.Drawing.Color.Empty;
            this.clr_Back.Location = new System.Drawing.Point(83, 92);
            this.clr_Back.MenuManager = this.ribbon;
            this.clr_Back.Name = "clr_Back";
            this.clr_Back.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.clr_Back.Properties.ShowSystemColors = false;
            this.clr_Back.Properties.ShowWebColors = false;
            this.clr_Back.Size = new System.Drawing.Size(138, 20);
            this.clr_Back.TabIndex = 7;
            // 
            // clr_Front
            // 
            this.clr_Front.EditValue = System.Drawing.Color.Black;
            this.clr_Front.Location = new System.Drawing.Point(83, 66);
            this.clr_Front.MenuManager = this.ribbon;
            this.clr_Front.Name = "clr_Front";
            this.clr_Front.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.clr_Front.Properties.ShowSystemColors = false;
            this.clr_Front.Properties.ShowWebColors = false;
            this.clr_Front.Size = new System.Drawing.Size(138, 20);
            this.clr_Front.TabIndex = 5;
            // 
            // pic_preview
            // 
            this.pic_preview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.pic_preview.Cursor = System.Windows.Forms.Cursors.Default;
            this.pic_preview.Location = new System.Drawing.Point(7, 133);
            this.pic_preview.MenuManager = this.ribbon;
            this.pic_preview.Name = "pic_preview";
            this.pic_preview.Properties.AllowFocused = false;
            this.pic_preview.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pic_preview.Properties.ReadOnly = true;
            this.pic_preview.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.pic_preview.Properties.ShowMenu = false;
            this.pic_preview.Properties.ZoomAccelerationFactor = 1D;
            this.pic_preview.Size = new System.Drawing.Size(356, 146);
            this.pic_preview.TabIndex = 0;
            // 
            // popupMenu
            // 
            this.popupMenu.ItemLinks.Add(this.btn_Replace);
            this.popupMenu.ItemLinks.Add(this.btn_Export);
            this.popupMenu.ItemLinks.Add(this.btn_FormatBW);
            this.popupMenu.ItemLinks.Add(this.btn_Del, true);
            this.popupMenu.Name = "popupMenu";
            this.popupMenu.Ribbon = this.ribbon;
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(716, 415);
            this.Controls.Add(this.pop_File);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.ribbon);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmMain";
            this.Ribbon = this.ribbon;
            this.Text = "Document - Штриховки MI";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fillDataBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ri_PictureEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ri_cmb_ImageFormat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.appMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pop_File)).EndInit();
            this.pop_File.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnl_Recent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.images16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.images32)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt_ImgInfo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.clr_Back.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.clr_Front.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_preview.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private System.Windows.Forms.BindingSource fillDataBindingSource;
        private DevExpress.XtraGrid.Columns.GridColumn colID;
        private DevExpress.XtraGrid.Columns.GridColumn colBMP;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit ri_PictureEdit;
        private System.Windows.Forms.SaveFileDialog sfd_mifp;
        private System.Windows.Forms.OpenFileDialog ofd_mifp;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
        private DevExpress.XtraBars.BarButtonItem btn_Undo;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.Ribbon.ApplicationMenu appMenu;
        private DevExpress.XtraBars.BarButtonItem btn_OpenFile;
        private DevExpress.XtraBars.BarButtonItem btn_Add;
        private DevExpress.XtraBars.BarButtonItem btn_Redo;
        private DevExpress.XtraBars.BarButtonItem btn_Save;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private DevExpress.XtraBars.BarButtonItem btn_OpenRes;
        private DevExpress.Utils.ImageCollection images16;
        private DevExpress.Utils.ImageCollection images32;
        private DevExpress.XtraBars.BarButtonItem btn_UpdateRes;
        private DevExpress.XtraBars.BarButtonItem btn_SaveAs;
        private DevExpress.XtraBars.BarButtonItem btn_New;
        private DevExpress.XtraBars.BarButtonItem btn_Replace;
        private DevExpress.XtraBars.BarButtonItem btn_Export;
        private DevExpress.XtraBars.BarButtonItem btn_Del;
        private DevExpress.XtraBars.PopupControlContainer pop_File;
        private System.Windows.Forms.OpenFileDialog ofd_Image;
        private System.Windows.Forms.SaveFileDialog sfd_Image;
        private DevExpress.XtraEditors.PanelControl pnl_Recent;
        private DevExpress.XtraBars.BarSubItem btn_AppMenu;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.PictureEdit pic_preview;
        private DevExpress.XtraEditors.ColorEdit clr_Back;
        private DevExpress.XtraEditors.ColorEdit clr_Front;
        private DevExpress.XtraGrid.Columns.GridColumn colImageMode;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit ri_cmb_ImageFormat;
        private DevExpress.XtraBars.PopupMenu popupMenu;
        private DevExpress.XtraBars.BarButtonItem btn_FormatBW;
        private DevExpress.XtraEditors.TextEdit txt_ImgInfo;
        private DevExpress.XtraBars.BarButtonItem btn_Backup;
    }
}
