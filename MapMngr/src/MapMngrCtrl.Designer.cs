namespace MapMngr
{
    partial class MapMngrCtrl
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MapMngrCtrl));
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.bar_Tools = new DevExpress.XtraBars.Bar();
            this.btn_Connect = new DevExpress.XtraBars.BarButtonItem();
            this.mnu_Operations = new DevExpress.XtraBars.BarSubItem();
            this.btn_AddFolder = new DevExpress.XtraBars.BarButtonItem();
            this.btn_AddTable = new DevExpress.XtraBars.BarButtonItem();
            this.btn_AddGroup = new DevExpress.XtraBars.BarButtonItem();
            this.btn_CreateXWor = new DevExpress.XtraBars.BarButtonItem();
            this.btn_UploadFilesToServer = new DevExpress.XtraBars.BarButtonItem();
            this.btn_LoadGroupFromFile = new DevExpress.XtraBars.BarButtonItem();
            this.btn_LoadXWorFromFile = new DevExpress.XtraBars.BarButtonItem();
            this.btn_SaveToXWorFile = new DevExpress.XtraBars.BarButtonItem();
            this.btn_SaveMeta = new DevExpress.XtraBars.BarButtonItem();
            this.btn_DelItem = new DevExpress.XtraBars.BarButtonItem();
            this.btn_Search = new DevExpress.XtraBars.BarButtonItem();
            this.btn_Refresh = new DevExpress.XtraBars.BarButtonItem();
            this.bar_Search = new DevExpress.XtraBars.Bar();
            this.bi_Search = new DevExpress.XtraBars.BarEditItem();
            this.txt_Search = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barImageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.bsi_CW = new DevExpress.XtraBars.BarSubItem();
            this.btn_OpenTableCW = new DevExpress.XtraBars.BarButtonItem();
            this.btn_OpenTableLinkedCW = new DevExpress.XtraBars.BarButtonItem();
            this.bsi_NW = new DevExpress.XtraBars.BarSubItem();
            this.btn_OpenTableNW = new DevExpress.XtraBars.BarButtonItem();
            this.btn_OpenTableLinkedNW = new DevExpress.XtraBars.BarButtonItem();
            this.bsi_List = new DevExpress.XtraBars.BarSubItem();
            this.btn_OpenList = new DevExpress.XtraBars.BarButtonItem();
            this.btn_OpenListLinked = new DevExpress.XtraBars.BarButtonItem();
            this.btn_AddSubFolder = new DevExpress.XtraBars.BarButtonItem();
            this.btn_ReplaceXWor = new DevExpress.XtraBars.BarButtonItem();
            this.btn_LoadXWor = new DevExpress.XtraBars.BarButtonItem();
            this.btn_SaveXWorToFile = new DevExpress.XtraBars.BarButtonItem();
            this.btn_ReplaceMap = new DevExpress.XtraBars.BarButtonItem();
            this.btn_ReplaceTable = new DevExpress.XtraBars.BarButtonItem();
            this.btn_ReplaceFilesOnServer = new DevExpress.XtraBars.BarButtonItem();
            this.btn_OpenFilesCW = new DevExpress.XtraBars.BarButtonItem();
            this.btn_OpenFilesNW = new DevExpress.XtraBars.BarButtonItem();
            this.btn_OpenFilesList = new DevExpress.XtraBars.BarButtonItem();
            this.btn_CreateXWorInFolder = new DevExpress.XtraBars.BarButtonItem();
            this.btn_AddTableInFolder = new DevExpress.XtraBars.BarButtonItem();
            this.btn_UploadFilesToServerFolder = new DevExpress.XtraBars.BarButtonItem();
            this.btn_OpenFiles = new DevExpress.XtraBars.BarButtonItem();
            this.btn_AddGroupInFolder = new DevExpress.XtraBars.BarButtonItem();
            this.btn_ReplaceGroup = new DevExpress.XtraBars.BarButtonItem();
            this.btn_OpenGroup = new DevExpress.XtraBars.BarButtonItem();
            this.btn_OpenGroupNewMap = new DevExpress.XtraBars.BarButtonItem();
            this.btn_SaveGroupToFile = new DevExpress.XtraBars.BarButtonItem();
            this.tree = new RalbeFen.RalbeFen();
            treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeImageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.pm_Maps = new DevExpress.XtraBars.PopupMenu(this.components);
            this.openWorDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveXWorDialog = new System.Windows.Forms.SaveFileDialog();
            this.openXWorDialog = new System.Windows.Forms.OpenFileDialog();
            this.openUploadedFilesDialog = new System.Windows.Forms.OpenFileDialog();
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.pm_OraFiles = new DevExpress.XtraBars.PopupMenu(this.components);
            this.pm_Folder = new DevExpress.XtraBars.PopupMenu(this.components);
            this.pm_XWor = new DevExpress.XtraBars.PopupMenu(this.components);
            this.pm_OraFilesEx = new DevExpress.XtraBars.PopupMenu(this.components);
            this.pm_Group = new DevExpress.XtraBars.PopupMenu(this.components);
            this.saveGroupDialog = new System.Windows.Forms.SaveFileDialog();
            this.openGroupDialog = new System.Windows.Forms.OpenFileDialog();
            this.pm_Empty = new DevExpress.XtraBars.PopupMenu(this.components);
            this.pm_Tables = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Search)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeImageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_Maps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_OraFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_Folder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_XWor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_OraFilesEx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_Group)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_Empty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_Tables)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar_Tools,
            this.bar_Search});
            this.barManager.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            new DevExpress.XtraBars.BarManagerCategory("Карты", new System.Guid("5abae40c-c117-4b06-b9da-51a02f2eee77")),
            new DevExpress.XtraBars.BarManagerCategory("Файлы", new System.Guid("3d633dfe-ac33-490c-ace4-b2aa770e4fec")),
            new DevExpress.XtraBars.BarManagerCategory("Папки", new System.Guid("e348ef8e-2b62-45d7-9bd0-df065e96deed")),
            new DevExpress.XtraBars.BarManagerCategory("Наборы", new System.Guid("db037d07-0124-4b02-8199-dd3c0372087b")),
            new DevExpress.XtraBars.BarManagerCategory("Общие", new System.Guid("23242cc3-7d70-4806-a2cd-9406bfd7359d")),
            new DevExpress.XtraBars.BarManagerCategory("Группы", new System.Guid("2593564a-556a-4687-802c-9dc605628bf2"))});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Images = this.barImageCollection;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bsi_CW,
            this.bsi_NW,
            this.bsi_List,
            this.mnu_Operations,
            this.btn_Connect,
            this.btn_Refresh,
            this.btn_DelItem,
            this.btn_AddFolder,
            this.btn_AddSubFolder,
            this.btn_CreateXWor,
            this.btn_ReplaceXWor,
            this.btn_LoadXWor,
            this.btn_SaveXWorToFile,
            this.btn_SaveToXWorFile,
            this.btn_LoadXWorFromFile,
            this.btn_AddTable,
            this.btn_ReplaceMap,
            this.btn_ReplaceTable,
            this.btn_OpenTableCW,
            this.btn_OpenTableLinkedCW,
            this.btn_OpenTableNW,
            this.btn_OpenTableLinkedNW,
            this.btn_OpenList,
            this.btn_OpenListLinked,
            this.btn_UploadFilesToServer,
            this.btn_ReplaceFilesOnServer,
            this.btn_OpenFilesCW,
            this.btn_OpenFilesNW,
            this.btn_OpenFilesList,
            this.btn_CreateXWorInFolder,
            this.btn_AddTableInFolder,
            this.btn_UploadFilesToServerFolder,
            this.btn_SaveMeta,
            this.btn_OpenFiles,
            this.btn_AddGroup,
            this.btn_AddGroupInFolder,
            this.btn_ReplaceGroup,
            this.btn_OpenGroup,
            this.btn_OpenGroupNewMap,
            this.btn_SaveGroupToFile,
            this.btn_LoadGroupFromFile,
            this.btn_Search,
            this.bi_Search});
            this.barManager.MaxItemId = 67;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.txt_Search});
            // 
            // bar_Tools
            // 
            this.bar_Tools.BarName = "Tools";
            this.bar_Tools.DockCol = 0;
            this.bar_Tools.DockRow = 0;
            this.bar_Tools.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar_Tools.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_Connect),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.mnu_Operations, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_Search),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_Refresh)});
            this.bar_Tools.OptionsBar.AllowQuickCustomization = false;
            this.bar_Tools.OptionsBar.DisableClose = true;
            this.bar_Tools.OptionsBar.DrawDragBorder = false;
            this.bar_Tools.OptionsBar.UseWholeRow = true;
            this.bar_Tools.Text = "Инструменты";
            // 
            // btn_Connect
            // 
            this.btn_Connect.Caption = "Подключение";
            this.btn_Connect.CategoryGuid = new System.Guid("23242cc3-7d70-4806-a2cd-9406bfd7359d");
            this.btn_Connect.Description = "Подключение";
            this.btn_Connect.Hint = "Подключение";
            this.btn_Connect.Id = 0;
            this.btn_Connect.ImageIndex = 0;
            this.btn_Connect.Name = "btn_Connect";
            this.btn_Connect.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_Connect_ItemClick);
            // 
            // mnu_Operations
            // 
            this.mnu_Operations.Description = "Операции";
            this.mnu_Operations.Hint = "Операции";
            this.mnu_Operations.Id = 40;
            this.mnu_Operations.ImageIndex = 20;
            this.mnu_Operations.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_AddFolder),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_AddTable, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_AddGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_CreateXWor),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_UploadFilesToServer),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_LoadGroupFromFile, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_LoadXWorFromFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_SaveToXWorFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_SaveMeta, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_DelItem, true)});
            this.mnu_Operations.Name = "mnu_Operations";
            // 
            // btn_AddFolder
            // 
            this.btn_AddFolder.Caption = "Добавить папку";
            this.btn_AddFolder.CategoryGuid = new System.Guid("e348ef8e-2b62-45d7-9bd0-df065e96deed");
            this.btn_AddFolder.Description = "Добавить папку";
            this.btn_AddFolder.Hint = "Добавить папку";
            this.btn_AddFolder.Id = 36;
            this.btn_AddFolder.ImageIndex = 18;
            this.btn_AddFolder.Name = "btn_AddFolder";
            this.btn_AddFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_AddFolder_ItemClick);
            // 
            // btn_AddTable
            // 
            this.btn_AddTable.Caption = "Добавить таблицу";
            this.btn_AddTable.CategoryGuid = new System.Guid("5abae40c-c117-4b06-b9da-51a02f2eee77");
            this.btn_AddTable.Description = "Добавить таблицу";
            this.btn_AddTable.Hint = "Добавить таблицу";
            this.btn_AddTable.Id = 43;
            this.btn_AddTable.ImageIndex = 9;
            this.btn_AddTable.Name = "btn_AddTable";
            this.btn_AddTable.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_AddTable_ItemClick);
            // 
            // btn_AddGroup
            // 
            this.btn_AddGroup.Caption = "Добавить группу";
            this.btn_AddGroup.CategoryGuid = new System.Guid("2593564a-556a-4687-802c-9dc605628bf2");
            this.btn_AddGroup.Description = "Добавить группу";
            this.btn_AddGroup.Hint = "Добавить группу";
            this.btn_AddGroup.Id = 56;
            this.btn_AddGroup.ImageIndex = 30;
            this.btn_AddGroup.Name = "btn_AddGroup";
            this.btn_AddGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_AddGroup_ItemClick);
            // 
            // btn_CreateXWor
            // 
            this.btn_CreateXWor.Caption = "Создать набор";
            this.btn_CreateXWor.CategoryGuid = new System.Guid("db037d07-0124-4b02-8199-dd3c0372087b");
            this.btn_CreateXWor.Description = "Создать расширенный рабочий набор";
            this.btn_CreateXWor.Hint = "Создать расширенный рабочий набор";
            this.btn_CreateXWor.Id = 21;
            this.btn_CreateXWor.ImageIndex = 13;
            this.btn_CreateXWor.Name = "btn_CreateXWor";
            this.btn_CreateXWor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_CreateXWor_ItemClick);
            // 
            // btn_UploadFilesToServer
            // 
            this.btn_UploadFilesToServer.Caption = "Загрузить файлы";
            this.btn_UploadFilesToServer.CategoryGuid = new System.Guid("3d633dfe-ac33-490c-ace4-b2aa770e4fec");
            this.btn_UploadFilesToServer.Description = "Загрузить файлы на сервер";
            this.btn_UploadFilesToServer.Hint = "Загрузить файлы на сервер";
            this.btn_UploadFilesToServer.Id = 39;
            this.btn_UploadFilesToServer.ImageIndex = 14;
            this.btn_UploadFilesToServer.Name = "btn_UploadFilesToServer";
            this.btn_UploadFilesToServer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_UploadFilesToServer_ItemClick);
            // 
            // btn_LoadGroupFromFile
            // 
            this.btn_LoadGroupFromFile.Caption = "Загрузить группу с диска";
            this.btn_LoadGroupFromFile.CategoryGuid = new System.Guid("2593564a-556a-4687-802c-9dc605628bf2");
            this.btn_LoadGroupFromFile.Description = "Загрузить группу с диска";
            this.btn_LoadGroupFromFile.Hint = "Загрузить группу с диска";
            this.btn_LoadGroupFromFile.Id = 59;
            this.btn_LoadGroupFromFile.ImageIndex = 33;
            this.btn_LoadGroupFromFile.Name = "btn_LoadGroupFromFile";
            this.btn_LoadGroupFromFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_LoadGroupFromFile_ItemClick);
            // 
            // btn_LoadXWorFromFile
            // 
            this.btn_LoadXWorFromFile.Caption = "Загрузить набор с диска";
            this.btn_LoadXWorFromFile.CategoryGuid = new System.Guid("db037d07-0124-4b02-8199-dd3c0372087b");
            this.btn_LoadXWorFromFile.Description = "Загрузить расширенный рабочий набор с диска";
            this.btn_LoadXWorFromFile.Hint = "Загрузить расширенный рабочий набор с диска";
            this.btn_LoadXWorFromFile.Id = 19;
            this.btn_LoadXWorFromFile.ImageIndex = 12;
            this.btn_LoadXWorFromFile.Name = "btn_LoadXWorFromFile";
            this.btn_LoadXWorFromFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_LoadXWorFromFile_ItemClick);
            // 
            // btn_SaveToXWorFile
            // 
            this.btn_SaveToXWorFile.Caption = "Создать набор на диске";
            this.btn_SaveToXWorFile.CategoryGuid = new System.Guid("db037d07-0124-4b02-8199-dd3c0372087b");
            this.btn_SaveToXWorFile.Description = "Создать расширенный набор на диске";
            this.btn_SaveToXWorFile.Hint = "Создать расширенный набор на диске";
            this.btn_SaveToXWorFile.Id = 51;
            this.btn_SaveToXWorFile.ImageIndex = 11;
            this.btn_SaveToXWorFile.Name = "btn_SaveToXWorFile";
            this.btn_SaveToXWorFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_SaveToXWorFile_ItemClick);
            // 
            // btn_SaveMeta
            // 
            this.btn_SaveMeta.Caption = "Сохранить метаданные";
            this.btn_SaveMeta.CategoryGuid = new System.Guid("5abae40c-c117-4b06-b9da-51a02f2eee77");
            this.btn_SaveMeta.Description = "Сохранить метаданные таблицы на сервере";
            this.btn_SaveMeta.Hint = "Сохранить метаданные таблицы на сервере";
            this.btn_SaveMeta.Id = 54;
            this.btn_SaveMeta.ImageIndex = 27;
            this.btn_SaveMeta.Name = "btn_SaveMeta";
            this.btn_SaveMeta.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_SaveMeta_ItemClick);
            // 
            // btn_DelItem
            // 
            this.btn_DelItem.Caption = "Удалить";
            this.btn_DelItem.CategoryGuid = new System.Guid("23242cc3-7d70-4806-a2cd-9406bfd7359d");
            this.btn_DelItem.Description = "Удалить";
            this.btn_DelItem.Hint = "Удалить";
            this.btn_DelItem.Id = 45;
            this.btn_DelItem.ImageIndex = 10;
            this.btn_DelItem.Name = "btn_DelItem";
            this.btn_DelItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_DelItem_ItemClick);
            // 
            // btn_Search
            // 
            this.btn_Search.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.btn_Search.Caption = "Поиск";
            this.btn_Search.Id = 64;
            this.btn_Search.ImageIndex = 36;
            this.btn_Search.Name = "btn_Search";
            this.btn_Search.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.btn_Search.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_Search_ItemClick);
            // 
            // btn_Refresh
            // 
            this.btn_Refresh.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.btn_Refresh.Caption = "Обновить";
            this.btn_Refresh.CategoryGuid = new System.Guid("23242cc3-7d70-4806-a2cd-9406bfd7359d");
            this.btn_Refresh.Description = "Обновить";
            this.btn_Refresh.Hint = "Обновить";
            this.btn_Refresh.Id = 47;
            this.btn_Refresh.ImageIndex = 22;
            this.btn_Refresh.Name = "btn_Refresh";
            this.btn_Refresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_Refresh_ItemClick);
            // 
            // bar_Search
            // 
            this.bar_Search.BarName = "Search";
            this.bar_Search.DockCol = 0;
            this.bar_Search.DockRow = 1;
            this.bar_Search.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar_Search.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bi_Search)});
            this.bar_Search.OptionsBar.AllowQuickCustomization = false;
            this.bar_Search.OptionsBar.DisableClose = true;
            this.bar_Search.OptionsBar.DrawDragBorder = false;
            this.bar_Search.OptionsBar.UseWholeRow = true;
            this.bar_Search.Text = "Поиск";
            this.bar_Search.Visible = false;
            // 
            // bi_Search
            // 
            this.bi_Search.AutoFillWidth = true;
            this.bi_Search.Caption = "Поиск";
            this.bi_Search.Edit = this.txt_Search;
            this.bi_Search.Id = 66;
            this.bi_Search.Name = "bi_Search";
            // 
            // txt_Search
            // 
            this.txt_Search.AutoHeight = false;
            this.txt_Search.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Закрыть", -1, true, true, false, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "", null, null, DevExpress.Utils.ToolTipAnchor.Default)});
            this.txt_Search.Name = "txt_Search";
            this.txt_Search.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txt_Search_ButtonClick);
            this.txt_Search.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.txt_Search_EditValueChanging);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Size = new System.Drawing.Size(357, 60);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 334);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size(357, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 60);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 274);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(357, 60);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Size = new System.Drawing.Size(0, 274);
            // 
            // barImageCollection
            // 
            this.barImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("barImageCollection.ImageStream")));
            this.barImageCollection.Images.SetKeyName(28, "OraFile.png");
            this.barImageCollection.Images.SetKeyName(29, "maps.png");
            this.barImageCollection.Images.SetKeyName(30, "newmap.png");
            this.barImageCollection.Images.SetKeyName(31, "mapsave.png");
            this.barImageCollection.Images.SetKeyName(32, "mapsedit.png");
            this.barImageCollection.Images.SetKeyName(33, "mapsopen.png");
            this.barImageCollection.Images.SetKeyName(34, "mapsopennew.png");
            this.barImageCollection.Images.SetKeyName(35, "listedit.png");
            this.barImageCollection.Images.SetKeyName(36, "search.png");
            // 
            // bsi_CW
            // 
            this.bsi_CW.Caption = "Открыть в активной карте";
            this.bsi_CW.Description = "Открыть в активном окне карты";
            this.bsi_CW.Hint = "Открыть в активной карте";
            this.bsi_CW.Id = 3;
            this.bsi_CW.ImageIndex = 1;
            this.bsi_CW.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_OpenTableCW),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_OpenTableLinkedCW)});
            this.bsi_CW.Name = "bsi_CW";
            // 
            // btn_OpenTableCW
            // 
            this.btn_OpenTableCW.Caption = "Прямой доступ";
            this.btn_OpenTableCW.CategoryGuid = new System.Guid("5abae40c-c117-4b06-b9da-51a02f2eee77");
            this.btn_OpenTableCW.Description = "Открыть таблицу в активном окне карты в режиме прямого доступа";
            this.btn_OpenTableCW.Hint = "Открыть таблицу в активном окне карты в режиме прямого доступа";
            this.btn_OpenTableCW.Id = 5;
            this.btn_OpenTableCW.ImageIndex = 3;
            this.btn_OpenTableCW.Name = "btn_OpenTableCW";
            this.btn_OpenTableCW.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_OpenTableCW_ItemClick);
            // 
            // btn_OpenTableLinkedCW
            // 
            this.btn_OpenTableLinkedCW.Caption = "Локальная копия";
            this.btn_OpenTableLinkedCW.CategoryGuid = new System.Guid("5abae40c-c117-4b06-b9da-51a02f2eee77");
            this.btn_OpenTableLinkedCW.Description = "Открыть таблицу в активном окне карты в режиме связанной таблицы";
            this.btn_OpenTableLinkedCW.Hint = "Открыть таблицу в активном окне карты в режиме связанной таблицы";
            this.btn_OpenTableLinkedCW.Id = 6;
            this.btn_OpenTableLinkedCW.ImageIndex = 4;
            this.btn_OpenTableLinkedCW.Name = "btn_OpenTableLinkedCW";
            this.btn_OpenTableLinkedCW.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_OpenTableLinkedCW_ItemClick);
            // 
            // bsi_NW
            // 
            this.bsi_NW.Caption = "Открыть в новой карте";
            this.bsi_NW.Description = "Открыть в новом окне карте";
            this.bsi_NW.Id = 4;
            this.bsi_NW.ImageIndex = 2;
            this.bsi_NW.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_OpenTableNW),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_OpenTableLinkedNW)});
            this.bsi_NW.Name = "bsi_NW";
            // 
            // btn_OpenTableNW
            // 
            this.btn_OpenTableNW.Caption = "Прямой доступ";
            this.btn_OpenTableNW.CategoryGuid = new System.Guid("5abae40c-c117-4b06-b9da-51a02f2eee77");
            this.btn_OpenTableNW.Description = "Открыть таблицу в новом окне карты в режиме прямого доступа";
            this.btn_OpenTableNW.Hint = "Открыть таблицу в новом окне карты в режиме прямого доступа";
            this.btn_OpenTableNW.Id = 7;
            this.btn_OpenTableNW.ImageIndex = 25;
            this.btn_OpenTableNW.Name = "btn_OpenTableNW";
            this.btn_OpenTableNW.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_OpenTableNW_ItemClick);
            // 
            // btn_OpenTableLinkedNW
            // 
            this.btn_OpenTableLinkedNW.Caption = "Локальная копия";
            this.btn_OpenTableLinkedNW.CategoryGuid = new System.Guid("5abae40c-c117-4b06-b9da-51a02f2eee77");
            this.btn_OpenTableLinkedNW.Description = "Открыть таблицу в новом окне карты в режиме связанной таблицы";
            this.btn_OpenTableLinkedNW.Hint = "Открыть таблицу в новом окне карты в режиме связанной таблицы";
            this.btn_OpenTableLinkedNW.Id = 8;
            this.btn_OpenTableLinkedNW.ImageIndex = 26;
            this.btn_OpenTableLinkedNW.Name = "btn_OpenTableLinkedNW";
            this.btn_OpenTableLinkedNW.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_OpenTableLinkedNW_ItemClick);
            // 
            // bsi_List
            // 
            this.bsi_List.Caption = "Открыть списком";
            this.bsi_List.Description = "Открыть списком";
            this.bsi_List.Hint = "Открыть списком";
            this.bsi_List.Id = 10;
            this.bsi_List.ImageIndex = 5;
            this.bsi_List.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_OpenList),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_OpenListLinked)});
            this.bsi_List.Name = "bsi_List";
            // 
            // btn_OpenList
            // 
            this.btn_OpenList.Caption = "Прямой доступ";
            this.btn_OpenList.CategoryGuid = new System.Guid("5abae40c-c117-4b06-b9da-51a02f2eee77");
            this.btn_OpenList.Description = "Открыть таблицу списком в режиме прямого доступа";
            this.btn_OpenList.Hint = "Открыть таблицу списком в режиме прямого доступа";
            this.btn_OpenList.Id = 11;
            this.btn_OpenList.ImageIndex = 6;
            this.btn_OpenList.Name = "btn_OpenList";
            this.btn_OpenList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_OpenList_ItemClick);
            // 
            // btn_OpenListLinked
            // 
            this.btn_OpenListLinked.Caption = "Локальная копия";
            this.btn_OpenListLinked.CategoryGuid = new System.Guid("5abae40c-c117-4b06-b9da-51a02f2eee77");
            this.btn_OpenListLinked.Description = "Открыть таблицу списком в режиме связанной таблицы";
            this.btn_OpenListLinked.Hint = "Открыть таблицу списком в режиме связанной таблицы";
            this.btn_OpenListLinked.Id = 12;
            this.btn_OpenListLinked.ImageIndex = 7;
            this.btn_OpenListLinked.Name = "btn_OpenListLinked";
            this.btn_OpenListLinked.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_OpenListLinked_ItemClick);
            // 
            // btn_AddSubFolder
            // 
            this.btn_AddSubFolder.Caption = "Добавить подпапку";
            this.btn_AddSubFolder.CategoryGuid = new System.Guid("e348ef8e-2b62-45d7-9bd0-df065e96deed");
            this.btn_AddSubFolder.Description = "Добавить подпапку";
            this.btn_AddSubFolder.Hint = "Добавить подпапку";
            this.btn_AddSubFolder.Id = 42;
            this.btn_AddSubFolder.ImageIndex = 19;
            this.btn_AddSubFolder.Name = "btn_AddSubFolder";
            this.btn_AddSubFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_AddSubFolder_ItemClick);
            // 
            // btn_ReplaceXWor
            // 
            this.btn_ReplaceXWor.Caption = "Заменить набор";
            this.btn_ReplaceXWor.CategoryGuid = new System.Guid("db037d07-0124-4b02-8199-dd3c0372087b");
            this.btn_ReplaceXWor.Description = "Заменить набор";
            this.btn_ReplaceXWor.Hint = "Заменить набор";
            this.btn_ReplaceXWor.Id = 48;
            this.btn_ReplaceXWor.ImageIndex = 21;
            this.btn_ReplaceXWor.Name = "btn_ReplaceXWor";
            this.btn_ReplaceXWor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_ReplaceXWor_ItemClick);
            // 
            // btn_LoadXWor
            // 
            this.btn_LoadXWor.Caption = "Загрузить";
            this.btn_LoadXWor.CategoryGuid = new System.Guid("db037d07-0124-4b02-8199-dd3c0372087b");
            this.btn_LoadXWor.Description = "Загрузить расширенный рабочий набор";
            this.btn_LoadXWor.Hint = "Загрузить расширенный рабочий набор";
            this.btn_LoadXWor.Id = 20;
            this.btn_LoadXWor.ImageIndex = 8;
            this.btn_LoadXWor.Name = "btn_LoadXWor";
            this.btn_LoadXWor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_LoadXWor_ItemClick);
            // 
            // btn_SaveXWorToFile
            // 
            this.btn_SaveXWorToFile.Caption = "Сохранить на диск";
            this.btn_SaveXWorToFile.CategoryGuid = new System.Guid("db037d07-0124-4b02-8199-dd3c0372087b");
            this.btn_SaveXWorToFile.Description = "Сохранить расширенный рабочий набор на диск";
            this.btn_SaveXWorToFile.Hint = "Сохранить расширенный рабочий набор на диск";
            this.btn_SaveXWorToFile.Id = 18;
            this.btn_SaveXWorToFile.ImageIndex = 11;
            this.btn_SaveXWorToFile.Name = "btn_SaveXWorToFile";
            this.btn_SaveXWorToFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_SaveXWorToFile_ItemClick);
            // 
            // btn_ReplaceMap
            // 
            this.btn_ReplaceMap.Caption = "Заменить карту";
            this.btn_ReplaceMap.CategoryGuid = new System.Guid("5abae40c-c117-4b06-b9da-51a02f2eee77");
            this.btn_ReplaceMap.Description = "Заменить карту";
            this.btn_ReplaceMap.Hint = "Заменить карту";
            this.btn_ReplaceMap.Id = 50;
            this.btn_ReplaceMap.ImageIndex = 24;
            this.btn_ReplaceMap.Name = "btn_ReplaceMap";
            this.btn_ReplaceMap.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_ReplaceTable_ItemClick);
            // 
            // btn_ReplaceTable
            // 
            this.btn_ReplaceTable.Caption = "Заменить таблицу";
            this.btn_ReplaceTable.CategoryGuid = new System.Guid("5abae40c-c117-4b06-b9da-51a02f2eee77");
            this.btn_ReplaceTable.Description = "Заменить таблицу";
            this.btn_ReplaceTable.Hint = "Заменить таблицу";
            this.btn_ReplaceTable.Id = 63;
            this.btn_ReplaceTable.ImageIndex = 35;
            this.btn_ReplaceTable.Name = "btn_ReplaceTable";
            this.btn_ReplaceTable.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_ReplaceTable_ItemClick);
            // 
            // btn_ReplaceFilesOnServer
            // 
            this.btn_ReplaceFilesOnServer.Caption = "Заменить файлы";
            this.btn_ReplaceFilesOnServer.CategoryGuid = new System.Guid("3d633dfe-ac33-490c-ace4-b2aa770e4fec");
            this.btn_ReplaceFilesOnServer.Description = "Заменить файлы";
            this.btn_ReplaceFilesOnServer.Hint = "Заменить файлы";
            this.btn_ReplaceFilesOnServer.Id = 49;
            this.btn_ReplaceFilesOnServer.ImageIndex = 23;
            this.btn_ReplaceFilesOnServer.Name = "btn_ReplaceFilesOnServer";
            this.btn_ReplaceFilesOnServer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_ReplaceFilesOnServer_ItemClick);
            // 
            // btn_OpenFilesCW
            // 
            this.btn_OpenFilesCW.Caption = "Открыть в активном окне карты";
            this.btn_OpenFilesCW.CategoryGuid = new System.Guid("3d633dfe-ac33-490c-ace4-b2aa770e4fec");
            this.btn_OpenFilesCW.Description = "Открыть файл в активном окне карты";
            this.btn_OpenFilesCW.Hint = "Открыть файл в активном окне карты";
            this.btn_OpenFilesCW.Id = 33;
            this.btn_OpenFilesCW.ImageIndex = 15;
            this.btn_OpenFilesCW.Name = "btn_OpenFilesCW";
            this.btn_OpenFilesCW.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_OpenFilesCW_ItemClick);
            // 
            // btn_OpenFilesNW
            // 
            this.btn_OpenFilesNW.Caption = "Открыть в новом окне карты";
            this.btn_OpenFilesNW.CategoryGuid = new System.Guid("3d633dfe-ac33-490c-ace4-b2aa770e4fec");
            this.btn_OpenFilesNW.Description = "Открыть файл в новом окне карты";
            this.btn_OpenFilesNW.Hint = "Открыть файл в новом окне карты";
            this.btn_OpenFilesNW.Id = 34;
            this.btn_OpenFilesNW.ImageIndex = 17;
            this.btn_OpenFilesNW.Name = "btn_OpenFilesNW";
            this.btn_OpenFilesNW.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_OpenFilesNW_ItemClick);
            // 
            // btn_OpenFilesList
            // 
            this.btn_OpenFilesList.Caption = "Открыть в виде списка";
            this.btn_OpenFilesList.CategoryGuid = new System.Guid("3d633dfe-ac33-490c-ace4-b2aa770e4fec");
            this.btn_OpenFilesList.Description = "Открыть файл в виде списка";
            this.btn_OpenFilesList.Hint = "Открыть файл в виде списка";
            this.btn_OpenFilesList.Id = 35;
            this.btn_OpenFilesList.ImageIndex = 16;
            this.btn_OpenFilesList.Name = "btn_OpenFilesList";
            this.btn_OpenFilesList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_OpenFilesList_ItemClick);
            // 
            // btn_CreateXWorInFolder
            // 
            this.btn_CreateXWorInFolder.Caption = "Создать набор";
            this.btn_CreateXWorInFolder.Description = "Создать расширенный рабочий набор в папке";
            this.btn_CreateXWorInFolder.Hint = "Создать расширенный рабочий набор в папке";
            this.btn_CreateXWorInFolder.Id = 16;
            this.btn_CreateXWorInFolder.ImageIndex = 13;
            this.btn_CreateXWorInFolder.Name = "btn_CreateXWorInFolder";
            this.btn_CreateXWorInFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_CreateXWorInFolder_ItemClick);
            // 
            // btn_AddTableInFolder
            // 
            this.btn_AddTableInFolder.Caption = "Добавить таблицу";
            this.btn_AddTableInFolder.Description = "Добавить таблицу в папку";
            this.btn_AddTableInFolder.Hint = "Добавить таблицу в папку";
            this.btn_AddTableInFolder.Id = 44;
            this.btn_AddTableInFolder.ImageIndex = 9;
            this.btn_AddTableInFolder.Name = "btn_AddTableInFolder";
            this.btn_AddTableInFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_AddTableInFolder_ItemClick);
            // 
            // btn_UploadFilesToServerFolder
            // 
            this.btn_UploadFilesToServerFolder.Caption = "Загрузить файлы";
            this.btn_UploadFilesToServerFolder.Description = "Загрузить файлы на сервер в папку";
            this.btn_UploadFilesToServerFolder.Hint = "Загрузить файлы на сервер в папку";
            this.btn_UploadFilesToServerFolder.Id = 41;
            this.btn_UploadFilesToServerFolder.ImageIndex = 14;
            this.btn_UploadFilesToServerFolder.Name = "btn_UploadFilesToServerFolder";
            this.btn_UploadFilesToServerFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_UploadFilesToServerFolder_ItemClick);
            // 
            // btn_OpenFiles
            // 
            this.btn_OpenFiles.Caption = "Открыть файл";
            this.btn_OpenFiles.Description = "Открыть файл";
            this.btn_OpenFiles.Hint = "Открыть файл";
            this.btn_OpenFiles.Id = 55;
            this.btn_OpenFiles.ImageIndex = 28;
            this.btn_OpenFiles.Name = "btn_OpenFiles";
            this.btn_OpenFiles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_OpenFiles_ItemClick);
            // 
            // btn_AddGroupInFolder
            // 
            this.btn_AddGroupInFolder.Caption = "Добавить группу";
            this.btn_AddGroupInFolder.CategoryGuid = new System.Guid("2593564a-556a-4687-802c-9dc605628bf2");
            this.btn_AddGroupInFolder.Description = "Добавить группу";
            this.btn_AddGroupInFolder.Hint = "Добавить группу";
            this.btn_AddGroupInFolder.Id = 62;
            this.btn_AddGroupInFolder.ImageIndex = 30;
            this.btn_AddGroupInFolder.Name = "btn_AddGroupInFolder";
            this.btn_AddGroupInFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_AddGroupInFolder_ItemClick);
            // 
            // btn_ReplaceGroup
            // 
            this.btn_ReplaceGroup.Caption = "Заменить группу";
            this.btn_ReplaceGroup.CategoryGuid = new System.Guid("2593564a-556a-4687-802c-9dc605628bf2");
            this.btn_ReplaceGroup.Description = "Заменить группу";
            this.btn_ReplaceGroup.Hint = "Заменить группу";
            this.btn_ReplaceGroup.Id = 60;
            this.btn_ReplaceGroup.ImageIndex = 32;
            this.btn_ReplaceGroup.Name = "btn_ReplaceGroup";
            this.btn_ReplaceGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_ReplaceGroup_ItemClick);
            // 
            // btn_OpenGroup
            // 
            this.btn_OpenGroup.Caption = "Открыть группу";
            this.btn_OpenGroup.CategoryGuid = new System.Guid("2593564a-556a-4687-802c-9dc605628bf2");
            this.btn_OpenGroup.Description = "Открыть группу";
            this.btn_OpenGroup.Hint = "Открыть группу";
            this.btn_OpenGroup.Id = 57;
            this.btn_OpenGroup.ImageIndex = 29;
            this.btn_OpenGroup.Name = "btn_OpenGroup";
            this.btn_OpenGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_OpenGroup_ItemClick);
            // 
            // btn_OpenGroupNewMap
            // 
            this.btn_OpenGroupNewMap.Caption = "Открыть группу в новой карте";
            this.btn_OpenGroupNewMap.CategoryGuid = new System.Guid("2593564a-556a-4687-802c-9dc605628bf2");
            this.btn_OpenGroupNewMap.Description = "Открыть группу в новой карте";
            this.btn_OpenGroupNewMap.Hint = "Открыть группу в новой карте";
            this.btn_OpenGroupNewMap.Id = 61;
            this.btn_OpenGroupNewMap.ImageIndex = 34;
            this.btn_OpenGroupNewMap.Name = "btn_OpenGroupNewMap";
            this.btn_OpenGroupNewMap.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_OpenGroupNewMap_ItemClick);
            // 
            // btn_SaveGroupToFile
            // 
            this.btn_SaveGroupToFile.Caption = "Сохранить группу на диск";
            this.btn_SaveGroupToFile.CategoryGuid = new System.Guid("2593564a-556a-4687-802c-9dc605628bf2");
            this.btn_SaveGroupToFile.Description = "Сохранить группу на диск";
            this.btn_SaveGroupToFile.Hint = "Сохранить группу на диск";
            this.btn_SaveGroupToFile.Id = 58;
            this.btn_SaveGroupToFile.ImageIndex = 31;
            this.btn_SaveGroupToFile.Name = "btn_SaveGroupToFile";
            this.btn_SaveGroupToFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btn_SaveGroupToFile_ItemClick);
            // 
            // tree
            // 
            this.tree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            treeListColumn1});
            this.tree.CurrentNode = null;
            this.tree.Cursor = System.Windows.Forms.Cursors.Default;
            this.tree.DataSource = null;
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.FocusedNode = null;
            this.tree.Location = new System.Drawing.Point(0, 60);
            this.tree.Name = "tree";
            this.tree.OptionsBehavior.Editable = false;
            this.tree.OptionsDragAndDrop.DragNodesMode = DevExpress.XtraTreeList.DragNodesMode.Single;
            this.tree.OptionsNavigation.MoveOnEdit = false;
            this.tree.OptionsSelection.InvertSelection = true;
            this.tree.OptionsView.ShowColumns = false;
            this.tree.OptionsView.ShowHorzLines = false;
            this.tree.OptionsView.ShowIndicator = false;
            this.tree.OptionsView.ShowVertLines = false;
            this.tree.SelectImageList = this.treeImageCollection;
            this.tree.Size = new System.Drawing.Size(357, 274);
            this.tree.TabIndex = 4;
            this.tree.CalcNodeDragImageIndex += new DevExpress.XtraTreeList.CalcNodeDragImageIndexEventHandler(this.tree_CalcNodeDragImageIndex);
            this.tree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.tree_FocusedNodeChanged);
            this.tree.LoadSubNodes += new RalbeFen.RalbeFen.LoadNodesEventHandler(this.tree_LoadSubNodes);
            this.tree.InsertingNode += new RalbeFen.RalbeFen.UpdatingNodeEventHandler(this.tree_InsertingNode);
            this.tree.UpdatingNode += new RalbeFen.RalbeFen.UpdatingNodeEventHandler(this.tree_UpdatingNode);
            this.tree.DeletingNode += new RalbeFen.RalbeFen.DeletingNodeEventHandler(this.tree_DeletingNode);
            this.tree.UpdatingNodeParent += new RalbeFen.RalbeFen.UpdatingNodeParentEventHandler(this.tree_UpdatingNodeParent);
            this.tree.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tree_MouseClick);
            this.tree.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tree_MouseDoubleClick);
            // 
            // treeListColumn1
            // 
            treeListColumn1.Caption = "Название";
            treeListColumn1.FieldName = "Название";
            treeListColumn1.MinWidth = 34;
            treeListColumn1.Name = "treeListColumn1";
            treeListColumn1.Visible = true;
            treeListColumn1.VisibleIndex = 0;
            treeListColumn1.Width = 92;
            // 
            // treeImageCollection
            // 
            this.treeImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("treeImageCollection.ImageStream")));
            this.treeImageCollection.Images.SetKeyName(4, "maps.png");
            this.treeImageCollection.Images.SetKeyName(5, "table.png");
            // 
            // pm_Maps
            // 
            this.pm_Maps.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bsi_CW),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsi_NW),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsi_List),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_ReplaceMap, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_DelItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_AddFolder, true)});
            this.pm_Maps.Manager = this.barManager;
            this.pm_Maps.Name = "pm_Maps";
            // 
            // openWorDialog
            // 
            this.openWorDialog.Filter = "рабочие наборы|*.wor|Все файлы|*.wor\"";
            this.openWorDialog.Title = "Выберите рабочий набор";
            // 
            // saveXWorDialog
            // 
            this.saveXWorDialog.Filter = "Расширенные рабочие наборы|*.xwor";
            this.saveXWorDialog.Title = "Введите название расширенного рабочего набора";
            // 
            // openXWorDialog
            // 
            this.openXWorDialog.Filter = "Расширенные рабочие наборы|*.xwor";
            this.openXWorDialog.Title = "Выберите расширенный рабочий набор";
            // 
            // openUploadedFilesDialog
            // 
            this.openUploadedFilesDialog.Filter = "Все файлы|*.*";
            this.openUploadedFilesDialog.Multiselect = true;
            this.openUploadedFilesDialog.Title = "Загрузка файлов";
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 4";
            this.bar1.DockCol = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.Text = "Custom 4";
            // 
            // pm_OraFiles
            // 
            this.pm_OraFiles.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_OpenFilesCW),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_OpenFilesNW),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_OpenFilesList),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_ReplaceFilesOnServer, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_DelItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_AddFolder, true)});
            this.pm_OraFiles.Manager = this.barManager;
            this.pm_OraFiles.Name = "pm_OraFiles";
            // 
            // pm_Folder
            // 
            this.pm_Folder.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_AddSubFolder),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_AddTableInFolder, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_AddGroupInFolder),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_UploadFilesToServerFolder),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_CreateXWorInFolder),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_DelItem, true)});
            this.pm_Folder.Manager = this.barManager;
            this.pm_Folder.Name = "pm_Folder";
            // 
            // pm_XWor
            // 
            this.pm_XWor.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_LoadXWor),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_SaveXWorToFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_ReplaceXWor, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_DelItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_AddFolder, true)});
            this.pm_XWor.Manager = this.barManager;
            this.pm_XWor.Name = "pm_XWor";
            // 
            // pm_OraFilesEx
            // 
            this.pm_OraFilesEx.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_OpenFiles, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_ReplaceFilesOnServer, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_DelItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_AddFolder, true)});
            this.pm_OraFilesEx.Manager = this.barManager;
            this.pm_OraFilesEx.Name = "pm_OraFilesEx";
            // 
            // pm_Group
            // 
            this.pm_Group.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_OpenGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_OpenGroupNewMap),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_SaveGroupToFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_ReplaceGroup, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_DelItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_AddFolder, true)});
            this.pm_Group.Manager = this.barManager;
            this.pm_Group.Name = "pm_Group";
            // 
            // saveGroupDialog
            // 
            this.saveGroupDialog.Filter = "Группы слоёв|*.gwor";
            this.saveGroupDialog.Title = "Введите название группы слоёв";
            // 
            // openGroupDialog
            // 
            this.openGroupDialog.Filter = "Группы слоёв|*.gwor";
            this.openGroupDialog.Title = "Выберите группу слоёв";
            // 
            // pm_Empty
            // 
            this.pm_Empty.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_AddFolder),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_AddTable, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_AddGroup),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_CreateXWor),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_UploadFilesToServer)});
            this.pm_Empty.Manager = this.barManager;
            this.pm_Empty.Name = "pm_Empty";
            // 
            // pm_Tables
            // 
            this.pm_Tables.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bsi_List),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_ReplaceTable, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_DelItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.btn_AddFolder, true)});
            this.pm_Tables.Manager = this.barManager;
            this.pm_Tables.Name = "pm_Tables";
            // 
            // MapMngrCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tree);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "MapMngrCtrl";
            this.Size = new System.Drawing.Size(357, 334);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Search)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeImageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_Maps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_OraFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_Folder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_XWor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_OraFilesEx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_Group)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_Empty)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pm_Tables)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem btn_Connect;
        private DevExpress.Utils.ImageCollection barImageCollection;
        private RalbeFen.RalbeFen tree;
        private DevExpress.Utils.ImageCollection treeImageCollection;
        private DevExpress.XtraBars.PopupMenu pm_Maps;
        private DevExpress.XtraBars.BarSubItem bsi_CW;
        private DevExpress.XtraBars.BarButtonItem btn_OpenTableCW;
        private DevExpress.XtraBars.BarSubItem bsi_NW;
        private DevExpress.XtraBars.BarButtonItem btn_OpenTableLinkedCW;
        private DevExpress.XtraBars.BarButtonItem btn_OpenTableNW;
        private DevExpress.XtraBars.BarButtonItem btn_OpenTableLinkedNW;
        private DevExpress.XtraBars.BarSubItem bsi_List;
        private DevExpress.XtraBars.BarButtonItem btn_OpenList;
        private DevExpress.XtraBars.BarButtonItem btn_OpenListLinked;
        private DevExpress.XtraBars.BarButtonItem btn_CreateXWorInFolder;
        private DevExpress.XtraBars.BarButtonItem btn_SaveXWorToFile;
        private DevExpress.XtraBars.BarButtonItem btn_LoadXWorFromFile;
        private DevExpress.XtraBars.BarButtonItem btn_LoadXWor;
        private DevExpress.XtraBars.BarButtonItem btn_CreateXWor;
        private System.Windows.Forms.OpenFileDialog openWorDialog;
        private System.Windows.Forms.SaveFileDialog saveXWorDialog;
        private System.Windows.Forms.OpenFileDialog openXWorDialog;
        private System.Windows.Forms.OpenFileDialog openUploadedFilesDialog;
        private DevExpress.XtraBars.Bar bar_Tools;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem btn_OpenFilesCW;
        private DevExpress.XtraBars.PopupMenu pm_OraFiles;
        private DevExpress.XtraBars.BarButtonItem btn_OpenFilesNW;
        private DevExpress.XtraBars.BarButtonItem btn_OpenFilesList;
        private DevExpress.XtraBars.PopupMenu pm_Folder;
        private DevExpress.XtraBars.BarButtonItem btn_AddFolder;
        private DevExpress.XtraBars.BarButtonItem btn_UploadFilesToServer;
        private DevExpress.XtraBars.BarSubItem mnu_Operations;
        private DevExpress.XtraBars.BarButtonItem btn_UploadFilesToServerFolder;
        private DevExpress.XtraBars.BarButtonItem btn_AddSubFolder;
        private DevExpress.XtraBars.BarButtonItem btn_AddTable;
        private DevExpress.XtraBars.BarButtonItem btn_AddTableInFolder;
        private DevExpress.XtraBars.BarButtonItem btn_DelItem;
        private DevExpress.XtraBars.PopupMenu pm_XWor;
        private DevExpress.XtraBars.BarButtonItem btn_Refresh;
        private DevExpress.XtraBars.BarButtonItem btn_ReplaceXWor;
        private DevExpress.XtraBars.BarButtonItem btn_ReplaceFilesOnServer;
        private DevExpress.XtraBars.BarButtonItem btn_ReplaceMap;
        private DevExpress.XtraBars.BarButtonItem btn_SaveToXWorFile;
        private DevExpress.XtraBars.BarButtonItem btn_SaveMeta;
        private DevExpress.XtraBars.PopupMenu pm_OraFilesEx;
        private DevExpress.XtraBars.BarButtonItem btn_OpenFiles;
        private DevExpress.XtraBars.BarButtonItem btn_AddGroup;
        private DevExpress.XtraBars.BarButtonItem btn_OpenGroup;
        private DevExpress.XtraBars.BarButtonItem btn_SaveGroupToFile;
        private DevExpress.XtraBars.BarButtonItem btn_LoadGroupFromFile;
        private DevExpress.XtraBars.BarButtonItem btn_ReplaceGroup;
        private DevExpress.XtraBars.PopupMenu pm_Group;
        private DevExpress.XtraBars.BarButtonItem btn_OpenGroupNewMap;
        private System.Windows.Forms.SaveFileDialog saveGroupDialog;
        private System.Windows.Forms.OpenFileDialog openGroupDialog;
        private DevExpress.XtraBars.PopupMenu pm_Empty;
        private DevExpress.XtraBars.BarButtonItem btn_AddGroupInFolder;
        private DevExpress.XtraBars.PopupMenu pm_Tables;
        private DevExpress.XtraBars.BarButtonItem btn_ReplaceTable;
        private DevExpress.XtraBars.BarButtonItem btn_Search;
        private DevExpress.XtraBars.Bar bar_Search;
        private DevExpress.XtraBars.BarEditItem bi_Search;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit txt_Search;
    }
}
