/*
 * Shows a database-held catalog of folders, extended workspaces, layer groups, maps, tables and
 * uploaded files as a tree, and turns tree edits and menu commands into calls on MiFolder, MiTab
 * and MiWor objects. The tree fills itself lazily through the static provider picked by
 * TestConnection. TestConnection sets connectionType and prov together whenever the host reports a
 * change in the database connection, and Connected demands both. The Tag object on each node
 * decides which popup menu appears, which database call an insert, rename, move or delete makes,
 * and which buttons SetButtonsState enables. Most actions first test Connected; if it fails they
 * call MiHost.GetDBConnection and stop. Most actions that change data end with RefreshTree, which
 * reloads the tree from the root.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.IO;
using RalveVio;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraBars;
using System.Runtime.InteropServices;

namespace MapMngr
{
    public partial class MapMngrCtrl : XtraUserControl
    {
        /// <summary>
        /// Тип возможного подключения с списку выполняемых провайдеров
        /// </summary>
        public enum MngrConnectionType
        {
            /// <summary>
            /// None is what TestConnection stores whenever no provider is found or its test fails;
            /// Connected treats None as disconnected even when the host's connection is open.
            /// </summary>
            None,
            OracleBlob,
            SqlServer,
            PostgreSQL,
            SqLite
        }

        /// <summary>
        /// Тип подключения к базе данных
        /// </summary>
        internal static MngrConnectionType ConnectionType { get { return connectionType; } }
        
        /// <summary>
        /// Провайдер таблицы с определенным типом подключения
        /// </summary>
        public static IMapMngrProvider Prov { get { return prov; } }
        
        /// <summary>
        /// Тип подключения к базе данных
        /// </summary>
        private static MngrConnectionType connectionType = MngrConnectionType.None;
        
        /// <summary>
        /// Провайдер таблицы с определенным типом подключения
        /// </summary>
        private static IMapMngrProvider prov = null;

        /// <summary>
        /// Используем ли ограничения демо-версии
        /// </summary>
        /// <returns></returns>
        [DllImport("SmartPanelsLib.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern Boolean LimitedMode();

        /// <summary>
        /// SetButtonsState runs right after InitializeComponent because it writes to the bar items
        /// that method creates. The two static host events then keep the buttons and the tree in
        /// step with the active window and the database connection.
        /// </summary>
        public MapMngrCtrl()
        {
            InitializeComponent();
            SetButtonsState();

            RalveVio.MiHost.FrontWindowChanged += new RalveVio.FrontWindowChangeEventHandler(MiHost_FrontWindowChanged);
            RalveVio.MiHost.DBConnectedChange += new RalveVio.BoolEventHandler(MiHost_DBConnectedChange);
        }

        /// <summary>
        /// Проверка связи с БД
        /// </summary>
        private bool Connected
        {
            get 
            {
                // All three conditions must hold. connectionType stays None until TestConnection
                // has found a working provider, so an open connection with an unknown or failed
                // provider still counts as not connected, and Prov may then be null.
                if (RalveVio.MiHost.DBConnection == null || RalveVio.MiHost.DBConnection.State != System.Data.ConnectionState.Open || connectionType == MngrConnectionType.None)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// The provider must be chosen before RefreshTree, because RefreshTree reads connectionType
        /// to decide between reloading nodes and clearing them. SetDir gets the connection string
        /// only when TestConnection returns a type other than None; otherwise it gets null.
        /// </summary>
        void MiHost_DBConnectedChange(object sender, BoolEventArgs ev)
        {
            if (TestConnection() == MngrConnectionType.None)
                MapMngrConst.SetDir(null);
            else
                MapMngrConst.SetDir(RalveVio.MiHost.DBConnection.ConnectionString);

            RefreshTree();
        }

        /// <summary>
        /// Items that open into the active map window depend on MiHost.FrontWindowType, so a change
        /// of front window has to recompute the button states.
        /// </summary>
        void MiHost_FrontWindowChanged(object sender, RalveVio.FrontWindowChangeEventArgs e)
        {
            SetButtonsState();
        }

        /// <summary>
        /// Доступ к классу папки
        /// </summary>
        /// <returns></returns>
        internal MiFolder GetMiFolder()
        {
            // Returns a new MiFolder on each call, bound to the host's main handle, or null when
            // Connected is false. Callers treat null as a silent stop.
            if (!Connected) return null;
            return new MiFolder(RalveVio.MiHost.MainHandle);
        }

        /// <summary>
        /// Доступ к классу таблицы
        /// </summary>
        /// <returns></returns>
        internal MiTab GetMiTab()
        {
            if (!Connected) return null;
            // Besides Connected, a negative MiConnection also yields null, so callers must handle
            // null even while the database looks connected.
            int iCon = RalveVio.MiHost.MiConnection;
            if (iCon < 0) return null;
            return new MiTab(RalveVio.MiHost.MainHandle, iCon);
        }

        /// <summary>
        /// Доступ к классу расширенного рабочего набора
        /// </summary>
        /// <returns></returns>
        internal MiWor GetMiWor()
        {
            // Same guards as GetMiTab. Each call builds a fresh MiWor, which is why callers set
            // CloseProgress on every instance they get.
            if (!Connected) return null;
            int iCon = RalveVio.MiHost.MiConnection;
            if (iCon < 0) return null;
            return new MiWor(RalveVio.MiHost.MainHandle, iCon);
        }

        #region easier for apps

        /// <summary>
        /// Тип элемента
        /// </summary>
        public enum ItemTypes
        {
            /// <summary>
            /// The numeric values run from 0 to 5. Table is pinned to 5 explicitly, which matches
            /// its implicit position after XGroup = 4.
            /// </summary>
            Folder,
            XWor,
            Map,
            Files,
            XGroup,
            Table = 5
        }

        /// <summary>
        /// Информация о них с провайдера
        /// </summary>
        public class ItemData
        {
            /// <summary>
            /// Holds one catalog entry as the provider returns it. All fields are set only by the
            /// constructor, so an ItemData cannot change after creation. For Files items, Prim is
            /// parsed as a file name to get the extension.
            /// </summary>
            private Int32 id_item;
            private Boolean haschildren;
            private ItemTypes itemtype;
            private String name;
            private String prim;
            
            public Int32 ID_Item { get { return id_item; } }
            public Boolean HasChildren { get { return haschildren; } }
            public ItemTypes ItemType { get { return itemtype; } }
            public String Name { get { return name; } }
            public String Prim { get { return prim; } }

            public ItemData(int ID_item, ItemTypes ItemType, String Name, Boolean HasChildren, String Prim)
            {
                id_item = ID_item;
                itemtype = ItemType;
                haschildren = HasChildren;
                name = Name;
                prim = Prim;
            }
        }

        /// <summary>
        /// Tag for both extended workspaces and layer groups. IsGroup tells them apart when the
        /// popup menu is chosen, on double click and in SetButtonsState.
        /// </summary>
        private class XWorData
        {
            public bool IsGroup { get; private set; }

            public XWorData(bool isGroup)
            {
                IsGroup = isGroup;
            }
        }

        /// <summary>
        /// Tag shared by Map items, where InCatalog is true, and Table items, where it is false.
        /// Delete, rename and move treat both kinds alike; only the popup menu differs: pm_Maps
        /// versus pm_Tables.
        /// </summary>
        private class MapData
        {
            public bool InCatalog { get; private set; }

            public MapData(bool inCatalog)
            {
                InCatalog = inCatalog;
            }
        }
        
        /// <summary>
        /// Tag for uploaded files. IsTab is true only when the lower-cased extension is exactly
        /// ".tab", and it decides whether the file opens into a map or list window or through the
        /// default open.
        /// </summary>
        private class OraFileData 
        {
            private bool isTab;

            public OraFileData(bool IsTab)
            {
                this.isTab = IsTab;
            }

            public bool IsTab { get { return isTab; } }
        }

        /// <summary>
        /// Marker tag with no data. tree_InsertingNode writes only nodes carrying it to the
        /// database, and tree_UpdatingNodeParent accepts only it, or the root, as a drop target.
        /// </summary>
        private class FolderData { }

        #endregion
        #region events
        /// <summary>
        /// Необходимо загрузить список элементов в древовидном списке
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ev"></param>
        private void tree_LoadSubNodes(object sender, RalbeFen.RalbeFen.LoadNodesEventArgs ev)
        {
            try
            {
                // Without a usable provider no nodes are created. The node is left empty and the
                // host is asked for a connection instead.
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                List<ItemData> LIdata = null;
                // A null node or the root asks the provider with null for the top level; any other
                // node passes its Id, cast to int, as the parent id.
                if (ev.Node == null || ev.Node == tree.Root)
                    LIdata = Prov.GetFolder(null);
                else
                    LIdata = Prov.GetFolder((int)ev.Node.Id);

                // Each item becomes a node with its Name as the single column value, ID_Item as
                // node Id, HasChildren, an index into treeImageCollection and a type-specific Tag.
                // Fixed indices: folder 0, workspace 1, map 2, group 4, table 5. Files default to
                // 3.
                if (LIdata != null)
                    foreach (ItemData Id in LIdata)
                        switch (Id.ItemType)
                        {
                            case ItemTypes.Folder: ev.CreateNode(new object[] { Id.Name }, Id.ID_Item, Id.HasChildren, 0, new FolderData()); break;
                            case ItemTypes.XWor: ev.CreateNode(new object[] { Id.Name }, Id.ID_Item, Id.HasChildren, 1, new XWorData(false)); break;
                            case ItemTypes.XGroup: ev.CreateNode(new object[] { Id.Name }, Id.ID_Item, Id.HasChildren, 4, new XWorData(true)); break;
                            case ItemTypes.Map: ev.CreateNode(new object[] { Id.Name }, Id.ID_Item, Id.HasChildren, 2, new MapData(true)); break;
                            case ItemTypes.Table: ev.CreateNode(new object[] { Id.Name }, Id.ID_Item, Id.HasChildren, 5, new MapData(false)); break;
                            case ItemTypes.Files:
                                {
                                    // The extension comes from Prim and is lower-cased, so
                                    // "Roads.TAB" and "roads.tab" both give ".tab", share one icon
                                    // and both count as tab files.
                                    string fExt = "";
                                    int iImg = 3;
                                    if (Id.Prim != "")
                                        fExt = Path.GetExtension(Id.Prim).ToLower();

                                    if (fExt != "")
                                    {
                                        // FilesImages caches one added image per extension. For
                                        // example, the first ".pdf" item adds a bitmap and records
                                        // its index, and later ".pdf" items reuse that index, so
                                        // the image list does not grow with every reload.
                                        if (FilesImages.ContainsKey(fExt)) //У нас такая иконка уже был сформирована
                                            iImg = FilesImages[fExt];
                                        else //Иконку нужно создать
                                        {
                                            var icon = FileIconLoader.GetFileIcon(fExt, false);
                                            // When no icon is found, the item keeps image 3 and
                                            // nothing is cached, so the lookup is tried again on
                                            // the next load of that extension.
                                            if (icon != null)
                                            {
                                                iImg = treeImageCollection.Images.Add(icon.ToBitmap());
                                                FilesImages.Add(fExt, iImg);
                                            }
                                        }
                                    }

                                    // The IsTab flag is fixed here from the extension. An empty
                                    // Prim gives an empty extension and so a non-tab file.
                                    ev.CreateNode(new object[] { Id.Name }, Id.ID_Item, Id.HasChildren, iImg, new OraFileData(fExt == ".tab"));
                                    break;
                                }
                        }
            }
            catch (Exception ex)
            {
                // Any failure during loading, including a provider exception, is only reported.
                // Nodes created before the failure stay in the tree.
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Произошла ошибка при загрузке" + Environment.NewLine + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Сответствие формируемых иконок для расширений файлов
        /// </summary>
        Dictionary<string, int> FilesImages = new Dictionary<string,int>();
        
        /// <summary>
        /// Добавляется новый элемент
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ev"></param>
        private void tree_InsertingNode(object sender, RalbeFen.RalbeFen.UpdatingNodeEventArgs ev)
        {
            try
            {
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                // Only folder nodes are written here. Nodes with any other tag leave ev.Updated
                // unchanged and are not inserted in the database by this handler.
                if (ev.Node.Tag is FolderData)
                {
                    MiFolder Mf = GetMiFolder();
                    if (Mf == null) return;
                    int iRet = -1;

                    // A folder at the root level is inserted with parent id -1; otherwise the
                    // parent node's Id is used.
                    if (ev.Node.ParentNode == null || ev.Node.ParentNode == tree.Root)
                        iRet = Mf.Insert(-1, ev.Value.ToString());
                    else
                        iRet = Mf.Insert((int)ev.Node.ParentNode.Id, ev.Value.ToString());

                    // A result of 0 or below counts as failure. A positive result becomes the
                    // node's Id, which later deletes, renames and moves rely on.
                    if (iRet > 0)
                    {
                        ev.Node.Id = iRet;
                        ev.Updated = true;
                    }
                    else
                        ev.Updated = false;
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Произошла ошибка при добавлении" + Environment.NewLine + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Удаление элемента
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ev"></param>
        private void tree_DeletingNode(object sender, RalbeFen.RalbeFen.DeletingNodeEventArgs ev)
        {
            try
            {
                // The root is not a database item, so deleting it is ignored before any connection
                // check.
                if (ev.Node == tree.Root) return;
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                // The database call is picked by tag type. MapData covers both maps and tables
                // through RemoveMap, and uploaded files go through DeleteSf. The call's boolean
                // result becomes ev.Updated.
                if (ev.Node.Tag is FolderData)
                {
                    MiFolder Mf = GetMiFolder();
                    if (Mf == null) return;
                    ev.Updated = Mf.Remove((int)ev.Node.Id);
                }
                else if(ev.Node.Tag is XWorData)
                {
                    MiWor mw = GetMiWor();
                    if (mw == null) return;
                    ev.Updated = mw.Delete((int)ev.Node.Id);
                }
                else if (ev.Node.Tag is MapData)
                {
                    MiTab mt = GetMiTab();
                    if (mt == null) return;
                    ev.Updated = mt.RemoveMap((int)ev.Node.Id);
                }
                else if (ev.Node.Tag is OraFileData)
                {
                    MiTab mt = GetMiTab();
                    if (mt == null) return;
                    ev.Updated = mt.DeleteSf((int)ev.Node.Id);
                }
            }
            catch (Exception ex)
            {
                ev.Updated = false;
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Произошла ошибка" + Environment.NewLine + ex.Message, "Удаление", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Изменение имени элемента
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ev"></param>
        private void tree_UpdatingNode(object sender, RalbeFen.RalbeFen.UpdatingNodeEventArgs ev)
        {
            try
            {
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                // In limited mode the rename is abandoned and ev.Updated is left unchanged.
                if (LimitedMode()) return;

                
                // The name is trimmed before the empty check and before it is stored, so "  Roads
                // " is saved as "Roads" and a name of spaces only is rejected.
                string name = ev.Value.ToString().Trim();
                
                if (name == "") return; //Не разрешаем пустые имена

                if (ev.Node.Tag is FolderData)
                {
                    MiFolder Mf = GetMiFolder();
                    if (Mf == null) return;
                    ev.Updated = Mf.Update((int)ev.Node.Id, name);
                }
                else if (ev.Node.Tag is XWorData)
                {
                    MiWor mw = GetMiWor();
                    if (mw == null) return;
                    ev.Updated = mw.Rename((int)ev.Node.Id, name);
                }
                else if (ev.Node.Tag is MapData)
                {
                    MiTab mt = GetMiTab();
                    if (mt == null) return;
                    ev.Updated = mt.RenameMap((int)ev.Node.Id, name);
                }
                else if (ev.Node.Tag is OraFileData)
                {
                    MiTab mt = GetMiTab();
                    if (mt == null) return;
                    ev.Updated = mt.RenameSf((int)ev.Node.Id, name);
                }
            }
            catch (Exception ex)
            {
                ev.Updated = false;
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Произошла ошибка" + Environment.NewLine + ex.Message, "Изменение названия", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Перемещение в другую папку
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ev"></param>
        private void tree_UpdatingNodeParent(object sender, RalbeFen.RalbeFen.UpdatingNodeParentEventArgs ev)
        {
            try
            {
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                // Moves are saved only when the new parent is the root or a folder. Dropping onto
                // a workspace, map or file node does nothing here, leaving ev.Updated unchanged.
                if ((ev.NodeParent == tree.Root) || ev.NodeParent.Tag is FolderData)
                {
                    if (ev.Node.Tag is FolderData)
                    {
                        MiFolder Mf = GetMiFolder();
                        if (Mf == null) return;

                        // Each branch sends -1 as the new parent id when the target is the root,
                        // the same convention tree_InsertingNode uses for root-level folders.
                        if (ev.NodeParent == tree.Root)
                            ev.Updated = Mf.ChangeParent((int)ev.Node.Id, -1);
                        else
                            ev.Updated = Mf.ChangeParent((int)ev.Node.Id, (int)ev.NodeParent.Id);
                    }
                    else if (ev.Node.Tag is XWorData)
                    {
                        MiWor mw = GetMiWor();
                        if (mw == null) return;

                        if (ev.NodeParent == tree.Root)
                            ev.Updated = mw.ChangeFolder((int)ev.Node.Id, -1);
                        else
                            ev.Updated = mw.ChangeFolder((int)ev.Node.Id, (int)ev.NodeParent.Id);
                    }
                    else if (ev.Node.Tag is MapData)
                    {
                        MiTab mt = GetMiTab();
                        if (mt == null) return;

                        if (ev.NodeParent == tree.Root)
                            ev.Updated = mt.ChangeMapFolder((int)ev.Node.Id, -1);
                        else
                            ev.Updated = mt.ChangeMapFolder((int)ev.Node.Id, (int)ev.NodeParent.Id);
                    }
                    else if (ev.Node.Tag is OraFileData)
                    {
                        MiTab mt = GetMiTab();
                        if (mt == null) return;

                        if (ev.NodeParent == tree.Root)
                            ev.Updated = mt.ChangeSfFolder((int)ev.Node.Id, -1);
                        else
                            ev.Updated = mt.ChangeSfFolder((int)ev.Node.Id, (int)ev.NodeParent.Id);
                    }
                }
            }
            catch (Exception ex)
            {
                ev.Updated = false;
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Произошла ошибка" + Environment.NewLine + ex.Message, "Изменение папки", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Реализация контекстного меню
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tree_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                SetButtonsState();

                // Button states are recomputed before the hit test, and setting FocusedNode below
                // raises FocusedNodeChanged, whose handler recomputes them for the clicked node,
                // so the popup shows correct enabled items.
                TreeListHitInfo hInfo = tree.CalcHitInfo(e.Location);
                if (e.Button == MouseButtons.Right)
                {
                    // Right-clicking a cell or row indicator focuses that node first, so the menu
                    // handlers, which read CurrentNode, FocusedNode or Selection, act on the
                    // clicked node.
                    if (hInfo.HitInfoType ==  HitInfoType.Cell || hInfo.HitInfoType == HitInfoType.RowIndicator)
                    {
                        tree.FocusedNode = (RalbeFen.MideviaTreeNode)hInfo.Node;

                        // The selection is replaced only when the clicked node is not already in
                        // it, so right-clicking inside a multi-selection keeps it. BeginUpdate and
                        // EndUpdate make the clear and add repaint once.
                        if (!tree.Selection.Contains(tree.FocusedNode))
                        {
                            tree.BeginUpdate();
                            tree.Selection.Clear();
                            tree.Selection.Add(tree.FocusedNode);
                            tree.EndUpdate();
                        }

                        // The popup depends on the tag: pm_Folder for folders, pm_Group or pm_XWor
                        // by IsGroup, pm_Maps or pm_Tables by InCatalog, pm_OraFiles or
                        // pm_OraFilesEx by IsTab. Right-clicking empty space shows pm_Empty.
                        if (hInfo.Node.Tag is FolderData)
                            pm_Folder.ShowPopup(Control.MousePosition);
                        else if (hInfo.Node.Tag is XWorData)
                        {
                            if ((hInfo.Node.Tag as XWorData).IsGroup)
                                pm_Group.ShowPopup(Control.MousePosition);
                            else
                                pm_XWor.ShowPopup(Control.MousePosition);
                        }
                        else if (hInfo.Node.Tag is MapData)
                        {
                            if ((hInfo.Node.Tag as MapData).InCatalog)
                                pm_Maps.ShowPopup(Control.MousePosition);
                            else
                                pm_Tables.ShowPopup(Control.MousePosition);
                        }
                        else if (hInfo.Node.Tag is OraFileData)
                        {
                            if ((hInfo.Node.Tag as OraFileData).IsTab)
                                pm_OraFiles.ShowPopup(Control.MousePosition);
                            else
                                pm_OraFilesEx.ShowPopup(Control.MousePosition);
                        }
                    }
                    else if (hInfo.HitInfoType == HitInfoType.Empty)
                    {
                        pm_Empty.ShowPopup(Control.MousePosition);
                    }
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Произошла ошибка" + Environment.NewLine + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Реализация двойного нажатия клавиши
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tree_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                TreeListHitInfo hInfo = tree.CalcHitInfo(e.Location);
                // A double click outside any node does nothing, and folders fall through every
                // branch, so a double click never opens them.
                if (hInfo.Node == null) return;

                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                // Groups load through LoadGWor and workspaces through LoadXWor, each with false.
                // The type comes from the hit node but the id from the focused node.
                if (hInfo.Node.Tag is XWorData)
                {
                    MiWor mw = GetMiWor();
                    if (mw == null) return;
                    mw.CloseProgress = true;

                    if ((hInfo.Node.Tag as XWorData).IsGroup)
                        mw.LoadGWor((int)tree.FocusedNode.Id, false);
                    else
                        mw.LoadXWor((int)tree.FocusedNode.Id, false);
                }

                // Maps and tables both open as Linked in the Default window type; AddShade is not
                // called here, unlike the open-in-map buttons.
                if (hInfo.Node.Tag is MapData)
                {
                    MiTab mt = GetMiTab();
                    if (mt == null) return;
                    mt.CloseProgress = true;
                    mt.TableOpen((int)tree.FocusedNode.Id, "", MiTab.OpenTabType.Linked, MiTab.OpenWindowType.Default);
                }
                else if (hInfo.Node.Tag is OraFileData)
                {
                    // Uploaded files open as OracleSaved in the Default window type, whether or
                    // not they are tab files.
                    MiTab mt = GetMiTab();
                    if (mt == null) return;
                    mt.CloseProgress = true;
                    mt.TableOpen((int)tree.FocusedNode.Id, "", MiTab.OpenTabType.OracleSaved, MiTab.OpenWindowType.Default);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Произошла ошибка" + Environment.NewLine + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Реализация перемещения элементов
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tree_CalcNodeDragImageIndex(object sender, DevExpress.XtraTreeList.CalcNodeDragImageIndexEventArgs e)
        {
            // Only the default image index 0 is changed. It stays 0 over a folder node and becomes
            // 1 over any other node or empty space, which matches tree_UpdatingNodeParent
            // accepting folder targets only.
            if (e.ImageIndex == 0)
            {
                RalbeFen.MideviaTreeNode Nd = (RalbeFen.MideviaTreeNode)tree.CalcHitInfo(e.PtClient).Node;
                if (Nd != null && Nd.Tag != null && Nd.Tag is FolderData)
                    e.ImageIndex = 0;
                else
                    e.ImageIndex = 1;
            }
        }


        #endregion
        #region buttons actions
        
        /// <summary>
        /// Кнопка Добавить папку
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_AddFolder_ItemClick(object sender, ItemClickEventArgs e)
        {
            // While a node is being edited in place, no new node is started.
            if (tree.IsVisualEdited) return;

            if (Connected == false)
            {
                RalveVio.MiHost.GetDBConnection();
                return;
            }

            // The new folder is added beside the current node, in its parent, or at the root when
            // nothing is current. It carries FolderData, so tree_InsertingNode saves it and gives
            // it its database id.
            if (tree.CurrentNode == null || tree.CurrentNode == tree.Root)
                tree.AddNodeVisual(tree.Root, new object[] { "Новая папка" }, 0, new FolderData());
            else
                tree.AddNodeVisual(tree.CurrentNode.ParentNode, new object[] { "Новая папка" }, 0, new FolderData());   
        }

        /// <summary>
        /// Кнопка Добавить подпапку
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_AddSubFolder_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (tree.IsVisualEdited) return;

            if (Connected == false)
            {
                RalveVio.MiHost.GetDBConnection();
                return;
            }
            
            // Unlike btn_AddFolder, the new folder goes inside the current node. The item is
            // enabled only when the current node is a folder.
            if (tree.CurrentNode == null || tree.CurrentNode == tree.Root)
                tree.AddNodeVisual(tree.Root, new object[] { "Новая папка" }, 0, new FolderData());
            else
                tree.AddNodeVisual(tree.CurrentNode, new object[] { "Новая папка" }, 0, new FolderData());   
        }

        /// <summary>
        /// Кнопка Создать набор в папке
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_CreateXWorInFolder_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                int iFolder;
                // A current non-root node is required; its own Id is the target folder, with no
                // fallback to the root.
                if (tree.CurrentNode == null || tree.CurrentNode == tree.Root)
                    return;
                else
                    iFolder = (int)tree.CurrentNode.Id;
                
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                // AddXWor catches and reports its own errors, so the expand and the refresh below
                // still run after a failed or cancelled create.
                AddXWor(iFolder);
                // Expanding the current node means the new item is visible after RefreshTree.
                if (!tree.CurrentNode.Expanded && tree.HasChildren)
                    tree.CurrentNode.Expanded = true;
                RefreshTree();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при создании расширенного рабочего набора:" + Environment.NewLine + ex.Message, "Создание расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Добавить таблицу в папку
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_AddTableInFolder_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                int iFolder;
                if (tree.CurrentNode == null || tree.CurrentNode == tree.Root)
                    return;
                else
                    iFolder = (int)tree.CurrentNode.Id;
                
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                AddTable(iFolder);
                if (!tree.CurrentNode.Expanded && tree.HasChildren)
                    tree.CurrentNode.Expanded = true;
                RefreshTree();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при добавлении таблицы:" + Environment.NewLine + ex.Message, "Добавление таблицы", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Добавить группу в папку
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_AddGroupInFolder_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                int iFolder;
                if (tree.CurrentNode == null || tree.CurrentNode == tree.Root)
                    return;
                else
                    iFolder = (int)tree.CurrentNode.Id;
  
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                // Saves the current window as a group in the current folder. The name starts as
                // null for XGroupCreate to fill, and nothing is saved if GetParameters returns
                // false.
                MiWor mw = GetMiWor();
                if (mw == null) return;
                mw.CloseProgress = true;

                string Name = null;
                int LayersType;
                // RefreshTree runs whether or not the group was saved.
                if (XGroupCreate.GetParameters(ref Name, out LayersType))
                    mw.SaveWindowAsGroup(iFolder, Name, LayersType);

                RefreshTree();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при добавлении группы:" + Environment.NewLine + ex.Message, "Добавление группы", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Загрузить файлы в папку
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_UploadFilesToServerFolder_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                int iFolder;
                if (tree.CurrentNode == null || tree.CurrentNode == tree.Root)
                    return;
                else
                    iFolder = (int)tree.CurrentNode.Id;
                
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                AddFiles(iFolder);
                if (!tree.CurrentNode.Expanded && tree.HasChildren)
                    tree.CurrentNode.Expanded = true;
                RefreshTree();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при загрузке файлов:" + Environment.NewLine + ex.Message, "Загрузка файлов", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Creates a workspace item in the given folder, where -1 means the root.
        /// XWorCreate.OpenType picks the source: 0 the current workspace, 1 a file through
        /// InsertWor, 2 a file through InsertXWor. Any other value, or a cancelled dialog, inserts
        /// nothing.
        /// </summary>
        private void AddXWor(int ID_Folder)
        {
            try
            {
                MiWor mw = GetMiWor();
                if (mw == null) return;
                mw.CloseProgress = true;

                XWorCreate XC = new XWorCreate();
                // OpenFileName is used only for types 1 and 2, wrapped in a FileInfo.
                if (XC.ShowDialog(RalveVio.MiHost.MainHandle) == DialogResult.OK)
                    switch (XC.OpenType)
                    {
                        case 0: mw.InsertWorkspace(XC.XWorName, ID_Folder); break;
                        case 1: mw.InsertWor(new FileInfo(XC.OpenFileName), XC.XWorName, ID_Folder); break;
                        case 2: mw.InsertXWor(new FileInfo(XC.OpenFileName), XC.XWorName, ID_Folder); break;
                    }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при создании расширенного рабочего набора:" + Environment.NewLine + ex.Message, "Создание расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Создать набор
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_CreateXWor_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The target is the current node's parent, not the node itself. A node in folder
                // 12 gives 12; a top-level node, the root or no current node gives -1.
                // btn_AddGroup, btn_AddTable and btn_UploadFilesToServer use the same rule.
                int iFolder = -1;
                if (tree.CurrentNode != null && tree.CurrentNode != tree.Root && tree.CurrentNode.ParentNode != tree.Root)
                    iFolder = (int)tree.CurrentNode.ParentNode.Id;

                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                AddXWor(iFolder);
                RefreshTree();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при создании расширенного рабочего набора:" + Environment.NewLine + ex.Message, "Создание расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Заменить набор
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_ReplaceXWor_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                // Only a workspace or group node can be replaced. Its Id is the row that
                // ReplaceByWorkspace, ReplaceByWor or ReplaceByXWor overwrites.
                if (tree.CurrentNode == null || !(tree.CurrentNode.Tag is XWorData)) return;
                int idWor = (int)tree.CurrentNode.Id;

                MiWor mw = GetMiWor();
                if (mw == null) return;
                mw.CloseProgress = true;

                // The dialog starts with the node's first column value, its current name. The tree
                // is refreshed only if the dialog ends with OK.
                XWorCreate XC = new XWorCreate(tree.CurrentNode[0].ToString());
                if (XC.ShowDialog(RalveVio.MiHost.MainHandle) == DialogResult.OK)
                {
                    switch (XC.OpenType)
                    {
                        case 0: mw.ReplaceByWorkspace(idWor, XC.XWorName); break;
                        case 1: mw.ReplaceByWor(idWor, new FileInfo(XC.OpenFileName), XC.XWorName); break;
                        case 2: mw.ReplaceByXWor(idWor, new FileInfo(XC.OpenFileName), XC.XWorName); break;
                    }
                    RefreshTree();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при загрузке расширенного рабочего набора:" + Environment.NewLine + ex.Message, "Загрузка расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Кнопка Загрузить
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_LoadXWor_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                // The target is the first selected node, not CurrentNode, and it must carry
                // XWorData.
                if (tree.Selection.Count == 0 || tree.Selection[0] == tree.Root) return;
                RalbeFen.MideviaTreeNode node = (RalbeFen.MideviaTreeNode)tree.Selection[0];
                if (!(node.Tag is XWorData)) return;

                int idWor = (int)node.Id;

                MiWor mw = GetMiWor();
                if (mw == null) return;
                mw.CloseProgress = true;

                mw.LoadXWor(idWor, false);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при загрузке расширенного рабочего набора:" + Environment.NewLine + ex.Message, "Загрузка расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Загрузить набор с диска
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_LoadXWorFromFile_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }
                
                MiWor mw = GetMiWor();
                if (mw == null) return;
                mw.CloseProgress = true;

                // The connection and MiWor are checked before the file dialog, so a disconnected
                // host never shows it.
                if (openXWorDialog.ShowDialog(RalveVio.MiHost.MainHandle) != DialogResult.OK) return;

                // The file is unpacked into a new temporary folder. The finally block deletes it
                // after success or failure, and a failed delete is swallowed so it cannot replace
                // the load's own exception.
                DirectoryInfo diLoad = MapMngrConst.CreateTmpFolder();
                try
                {
                    mw.LoadXWor(new FileInfo(openXWorDialog.FileName), diLoad, false);
                }
                finally
                {
                    try
                    {
                        diLoad.Delete(true);
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при загрузке расширенного рабочего набора:" + Environment.NewLine + ex.Message, "Загрузка расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Сохранить набор на диск
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_SaveXWorToFile_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                if (tree.CurrentNode == null || !(tree.CurrentNode.Tag is XWorData)) return;
                int idWor = (int)tree.CurrentNode.Id;

                MiWor mw = GetMiWor();
                if (mw == null) return;
                mw.CloseProgress = true;

                if (saveXWorDialog.ShowDialog(RalveVio.MiHost.MainHandle) != DialogResult.OK) return;
                // DownloadFile takes a directory and a file name, so the chosen path is split:
                // "D:\sets\city.xwor" gives directory "D:\sets" and name "city.xwor".
                FileInfo fi = new FileInfo(saveXWorDialog.FileName);
                mw.DownloadFile(idWor, fi.Directory, fi.Name);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при загрузке расширенного рабочего набора:" + Environment.NewLine + ex.Message, "Загрузка расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        
        /// <summary>
        /// Кнопка Создать расширенный набор на диске
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_SaveToXWorFile_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Unlike the other handlers this tests the connection state directly, but GetMiWor
                // below still returns null unless Connected is true.
                if (RalveVio.MiHost.GetDBConnection().State != System.Data.ConnectionState.Open) return;

                MiWor mw = GetMiWor();
                if (mw == null) return;
                mw.CloseProgress = true;

                XWorCreate XC = new XWorCreate();
                // With FileMode set, only OpenType 0 (the current workspace) and 1 (a file) are
                // handled, and the result is saved to disk through MiWor.
                XC.FileMode = true;
                if (XC.ShowDialog(RalveVio.MiHost.MainHandle) == DialogResult.OK)
                    switch (XC.OpenType)
                    {
                        case 0: mw.SaveWorkspaceAsXWor(XC.XWorName); break;
                        case 1: mw.SaveWorAsXWor(new FileInfo(XC.OpenFileName), XC.XWorName); break;
                    }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при создании расширенного рабочего набора:" + Environment.NewLine + ex.Message, "Создание расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Добавить группу
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_AddGroup_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Folder chosen by the parent rule of btn_CreateXWor: the parent's id, or -1 for
                // the root.
                int iFolder = -1;
                if (tree.CurrentNode != null && tree.CurrentNode != tree.Root && tree.CurrentNode.ParentNode != tree.Root)
                    iFolder = (int)tree.CurrentNode.ParentNode.Id;

                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                MiWor mw = GetMiWor();
                if (mw == null) return;
                mw.CloseProgress = true;

                string Name = null;
                int LayersType;
                if(XGroupCreate.GetParameters(ref Name, out LayersType))
                    mw.SaveWindowAsGroup(iFolder, Name, LayersType);
                
                RefreshTree();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при добавлении группы:" + Environment.NewLine + ex.Message, "Добавление группы", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Загрузить группу
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_OpenGroup_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                // The first selected node must carry XWorData. The item is enabled only for group
                // nodes, and the load goes through LoadXWor with false.
                if (tree.Selection.Count == 0 || tree.Selection[0] == tree.Root) return;
                RalbeFen.MideviaTreeNode node = (RalbeFen.MideviaTreeNode)tree.Selection[0];
                if (!(node.Tag is XWorData)) return;

                int idWor = (int)node.Id;

                MiWor mw = GetMiWor();
                if (mw == null) return;
                mw.CloseProgress = true;

                mw.LoadXWor(idWor, false);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при загрузке группы:" + Environment.NewLine + ex.Message, "Загрузка группы", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Открыть группу в новой карте
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_OpenGroupNewMap_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                if (tree.Selection.Count == 0 || tree.Selection[0] == tree.Root) return;
                RalbeFen.MideviaTreeNode node = (RalbeFen.MideviaTreeNode)tree.Selection[0];
                if (!(node.Tag is XWorData)) return;

                int idWor = (int)node.Id;

                MiWor mw = GetMiWor();
                if (mw == null) return;
                mw.CloseProgress = true;

                // Differs from btn_OpenGroup only by passing true as the second argument to
                // LoadXWor.
                mw.LoadXWor(idWor, true);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при загрузке группы:" + Environment.NewLine + ex.Message, "Загрузка группы", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Сохранить группу на диск
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_SaveGroupToFile_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                if (tree.CurrentNode == null || !(tree.CurrentNode.Tag is XWorData)) return;
                int idWor = (int)tree.CurrentNode.Id;

                MiWor mw = GetMiWor();
                if (mw == null) return;
                mw.CloseProgress = true;

                // The save dialog starts with the node's displayed name as the file name, and the
                // chosen path is split into directory and name as for workspaces.
                saveGroupDialog.FileName = tree.CurrentNode.GetDisplayText(0);
                if (saveGroupDialog.ShowDialog(RalveVio.MiHost.MainHandle) != DialogResult.OK) return;
                FileInfo fi = new FileInfo(saveGroupDialog.FileName);
                mw.DownloadFile(idWor, fi.Directory, fi.Name);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при загрузке группы слоёв:" + Environment.NewLine + ex.Message, "Загрузка группы слоёв", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Загрузить группу с диска
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_LoadGroupFromFile_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                MiWor mw = GetMiWor();
                if (mw == null) return;
                mw.CloseProgress = true;

                if (openGroupDialog.ShowDialog(RalveVio.MiHost.MainHandle) != DialogResult.OK) return;

                // Same temporary-folder pattern as btn_LoadXWorFromFile, but the file comes from
                // the group dialog (.gwor filter).
                DirectoryInfo diLoad = MapMngrConst.CreateTmpFolder();
                try
                {
                    mw.LoadXWor(new FileInfo(openGroupDialog.FileName), diLoad, false);
                }
                finally
                {
                    try
                    {
                        diLoad.Delete(true);
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при загрузке расширенного рабочего набора:" + Environment.NewLine + ex.Message, "Загрузка расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Заменить группу
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_ReplaceGroup_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                if (tree.CurrentNode == null || !(tree.CurrentNode.Tag is XWorData)) return;
                int idWor = (int)tree.CurrentNode.Id;

                MiWor mw = GetMiWor();
                if (mw == null) return;
                mw.CloseProgress = true;

                // The group's current name is passed by ref so XGroupCreate can show and change
                // it. ReplaceGroupByWindow runs only when GetParameters returns true, while
                // RefreshTree always runs.
                string Name = tree.CurrentNode.GetDisplayText(0);
                int LayersType;
                if (XGroupCreate.GetParameters(ref Name, out LayersType))
                    mw.ReplaceGroupByWindow(idWor, Name, LayersType);
                
                RefreshTree();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при загрузке расширенного рабочего набора:" + Environment.NewLine + ex.Message, "Загрузка расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        
        /// <summary>
        /// Shows TabCreate and inserts a map with its owner, table name, display name and auto-key
        /// flag in the given folder, where -1 means the root. Errors are reported here, so callers
        /// still refresh.
        /// </summary>
        private void AddTable(int ID_Folder)
        {
            try
            {
                MiTab tab = GetMiTab();
                if (tab == null) return;

                TabCreate TC = new TabCreate();
                if (TC.ShowDialog(RalveVio.MiHost.MainHandle) == DialogResult.OK)
                    tab.InsertMap(ID_Folder, TC.OwnerName, TC.TableName, TC.MapName, TC.IsAutoKey);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при добавлении таблицы:" + Environment.NewLine + ex.Message, "Добавление таблицы", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Добавить таблицу
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_AddTable_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Folder chosen by the parent rule: parent id, or -1 when there is no current
                // node, the root is current, or the node sits at the top level.
                int iFolder = -1;
                if (tree.CurrentNode != null && tree.CurrentNode != tree.Root && tree.CurrentNode.ParentNode != tree.Root)
                    iFolder = (int)tree.CurrentNode.ParentNode.Id;

                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                AddTable(iFolder);
                RefreshTree();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при добавлении таблицы:" + Environment.NewLine + ex.Message, "Добавление таблицы", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Заменить таблицу
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_ReplaceTable_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Both btn_ReplaceMap and btn_ReplaceTable invoke this handler, so it accepts any
            // MapData node whether InCatalog is set or not.
            try
            {
                if (tree.CurrentNode == null || !(tree.CurrentNode.Tag is MapData)) return;
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                MiTab tab = GetMiTab();
                if (tab == null) return;

                int idTab = (int)tree.CurrentNode.Id;

                string shortName = "";
                string owner = "";
                string tableName = "";
                bool autoKey = false;
                // The dialog is pre-filled from the stored record. If GetMapInfo returns false, an
                // error naming the id is shown and nothing is replaced.
                if (!tab.GetMapInfo(idTab, out tableName, out shortName, out owner, out autoKey))
                {
                    XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Таблица ID=" + idTab.ToString() + " не найдена в базе данных", "Открытие таблицы", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                
                // ReplaceMap keeps the same id with the edited values, and the tree refreshes only
                // after OK.
                TabCreate TC = new TabCreate(shortName, owner, tableName, autoKey);
                if (TC.ShowDialog(RalveVio.MiHost.MainHandle) == DialogResult.OK)
                {
                    tab.ReplaceMap(idTab, TC.OwnerName, TC.TableName, TC.MapName, TC.IsAutoKey);
                    RefreshTree();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при добавлении таблицы:" + Environment.NewLine + ex.Message, "Добавление таблицы", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs MiHost.MB.ShadeMeta on a table just opened into a map. An empty name means
        /// TableOpen gave back no table, so nothing is done.
        /// </summary>
        void AddShade(string tName)
        {
            if (tName != "")
            {
                try
                {
                    MiHost.MB.ShadeMeta(tName);
                }
                catch (MBException ex)
                {
                    // The two error numbers named in the comment are ignored. Any other
                    // MBException is rethrown and shown by the calling button's message box.
                    if (ex.Number != 1975 && ex.Number != 599) //Если не "недоступен установленный предел вложения" и не "в одном документе не может быть несколько окон карт, связанных с одной таблицей"
                        throw;
                }
            }
        }

        /// <summary>
        /// Кнопка Открыть в активном окне карты
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_OpenTableCW_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (tree.FocusedNode != null && tree.FocusedNode.Tag is MapData )
                {
                    MiTab mt = GetMiTab();
                    if (mt == null) return;

                    // Registred mode into the front window. The returned table name goes to
                    // AddShade.
                    string tName = mt.TableOpen((int)tree.FocusedNode.Id, "", MiTab.OpenTabType.Registred, MiTab.OpenWindowType.FrontWindow);
                    AddShade(tName);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при открытии таблицы:" + Environment.NewLine + ex.Message, "Открытие таблицы", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Открыть связанную в активном окне карты
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_OpenTableLinkedCW_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (tree.FocusedNode != null && tree.FocusedNode.Tag is MapData)
                {
                    if (Connected == false)
                    {
                        RalveVio.MiHost.GetDBConnection();
                        return;
                    }

                    MiTab mt = GetMiTab();
                    if (mt == null) return;

                    // Linked mode into the front window. These items are enabled only when
                    // MiHost.FrontWindowType equals 1.
                    string tName = mt.TableOpen((int)tree.FocusedNode.Id, "", MiTab.OpenTabType.Linked, MiTab.OpenWindowType.FrontWindow);
                    AddShade(tName);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при открытии таблицы:" + Environment.NewLine + ex.Message, "Открытие таблицы", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Открыть в новой карте
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_OpenTableNW_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (tree.FocusedNode != null && tree.FocusedNode.Tag is MapData)
                {
                    if (Connected == false)
                    {
                        RalveVio.MiHost.GetDBConnection();
                        return;
                    }

                    MiTab mt = GetMiTab();
                    if (mt == null) return;

                    string tName = mt.TableOpen((int)tree.FocusedNode.Id, "", MiTab.OpenTabType.Registred, MiTab.OpenWindowType.NewWindow);
                    AddShade(tName);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при открытии таблицы:" + Environment.NewLine + ex.Message, "Открытие таблицы", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Открыть связанную в новой карте
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_OpenTableLinkedNW_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (tree.FocusedNode != null && tree.FocusedNode.Tag is MapData)
                {
                    if (Connected == false)
                    {
                        RalveVio.MiHost.GetDBConnection();
                        return;
                    }

                    MiTab mt = GetMiTab();
                    if (mt == null) return;

                    // The four open-in-map handlers differ only in OpenTabType (Registred or
                    // Linked) and OpenWindowType (FrontWindow or NewWindow), and each passes the
                    // returned name to AddShade.
                    string tName = mt.TableOpen((int)tree.FocusedNode.Id, "", MiTab.OpenTabType.Linked, MiTab.OpenWindowType.NewWindow);
                    AddShade(tName);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при открытии таблицы:" + Environment.NewLine + ex.Message, "Открытие таблицы", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Открыть списком
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_OpenList_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (tree.FocusedNode != null && tree.FocusedNode.Tag is MapData)
                {
                    if (Connected == false)
                    {
                        RalveVio.MiHost.GetDBConnection();
                        return;
                    }
                    MiTab mt = GetMiTab();
                    if (mt == null) return;

                    // List views skip AddShade: the returned name is not used.
                    mt.TableOpen((int)tree.FocusedNode.Id, "", MiTab.OpenTabType.Registred, MiTab.OpenWindowType.List);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при открытии таблицы:" + Environment.NewLine + ex.Message, "Открытие таблицы", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Открывть связанную в виде списка
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_OpenListLinked_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (tree.FocusedNode != null && tree.FocusedNode.Tag is MapData)
                {
                    if (Connected == false)
                    {
                        RalveVio.MiHost.GetDBConnection();
                        return;
                    }

                    MiTab mt = GetMiTab();
                    if (mt == null) return;

                    mt.TableOpen((int)tree.FocusedNode.Id, "", MiTab.OpenTabType.Linked, MiTab.OpenWindowType.List);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при открытии таблицы:" + Environment.NewLine + ex.Message, "Открытие таблицы", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Uploads one or more files to a folder, where -1 means the root. The open dialog allows
        /// multiple selection. frm_SelectStartupFile then picks a startup file and a display name
        /// from those files, and InsertSf receives the full list plus these choices. Cancelling
        /// either dialog uploads nothing.
        /// </summary>
        private void AddFiles(int ID_Folder)
        {
            try
            {

                MiTab mt = GetMiTab();
                if (mt == null) return;
                
                if (openUploadedFilesDialog.ShowDialog(RalveVio.MiHost.MainHandle) != DialogResult.OK) return;

                frm_SelectStartupFile frmSelectFile = new frm_SelectStartupFile(openUploadedFilesDialog.FileNames);
                if (frmSelectFile.ShowDialog(RalveVio.MiHost.MainHandle) != DialogResult.OK) return;

                mt.InsertSf(openUploadedFilesDialog.FileNames, frmSelectFile.FileName, frmSelectFile.TxtName, ID_Folder);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при загрузке файлов:" + Environment.NewLine + ex.Message, "Загрузка файлов", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Загрузить файлы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_UploadFilesToServer_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Folder chosen by the parent rule, as in btn_CreateXWor.
                int iFolder = -1;
                if (tree.CurrentNode != null && tree.CurrentNode != tree.Root && tree.CurrentNode.ParentNode != tree.Root)
                    iFolder = (int)tree.CurrentNode.ParentNode.Id;

                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                AddFiles(iFolder);
                RefreshTree();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при загрузке файлов:" + Environment.NewLine + ex.Message, "Загрузка файлов", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Заменить файлы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_ReplaceFilesOnServer_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The current node must be an uploaded file. Its Id is the record ReplaceSf
                // overwrites.
                if (tree.CurrentNode == null || !(tree.CurrentNode.Tag is OraFileData)) return;
                int idFile = (int)tree.CurrentNode.Id;

                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                MiTab mt = GetMiTab();
                if (mt == null) return;

                if (openUploadedFilesDialog.ShowDialog(RalveVio.MiHost.MainHandle) != DialogResult.OK) return;
                
                frm_SelectStartupFile frmSelectFile = new frm_SelectStartupFile(openUploadedFilesDialog.FileNames);
                // The display name starts as the node's current name, so accepting the dialog
                // unchanged keeps the item's name.
                frmSelectFile.TxtName = tree.CurrentNode[0].ToString();
                if (frmSelectFile.ShowDialog(RalveVio.MiHost.MainHandle) != DialogResult.OK) return;
                
                mt.ReplaceSf(openUploadedFilesDialog.FileNames, frmSelectFile.FileName, frmSelectFile.TxtName, idFile);
                RefreshTree();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Ошибка при загрузке файлов:" + Environment.NewLine + ex.Message, "Загрузка файлов", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Кнопка Открыть файл в активном окне карты
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_OpenFilesCW_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The three open-in-map-or-list file items act only on tab files and open them as
            // OracleSaved. They have no try/catch of their own.
            if (tree.FocusedNode != null && tree.FocusedNode.Tag is OraFileData && (tree.FocusedNode.Tag as OraFileData).IsTab)
            {
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                MiTab mt = GetMiTab();
                if (mt == null) return;
                mt.CloseProgress = true;

                mt.TableOpen((int)tree.FocusedNode.Id, "", MiTab.OpenTabType.OracleSaved, MiTab.OpenWindowType.FrontWindow);
            }
        }

        /// <summary>
        /// Кнопка Открыть файл
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_OpenFilesNW_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (tree.FocusedNode != null && tree.FocusedNode.Tag is OraFileData && (tree.FocusedNode.Tag as OraFileData).IsTab)
            {
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                MiTab mt = GetMiTab();
                if (mt == null) return;
                mt.CloseProgress = true;

                mt.TableOpen((int)tree.FocusedNode.Id, "", MiTab.OpenTabType.OracleSaved, MiTab.OpenWindowType.NewWindow);
            }
        }

        /// <summary>
        /// Кнопка Открыть файл как список
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_OpenFilesList_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (tree.FocusedNode != null && tree.FocusedNode.Tag is OraFileData && (tree.FocusedNode.Tag as OraFileData).IsTab)
            {
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                MiTab mt = GetMiTab();
                if (mt == null) return;
                mt.CloseProgress = true;

                mt.TableOpen((int)tree.FocusedNode.Id, "", MiTab.OpenTabType.OracleSaved, MiTab.OpenWindowType.List);
            }
        }

        /// <summary>
        /// Кнопка Открыть файл
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_OpenFiles_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Non-tab files open only through this item, as OracleSaved in the Default window
            // type, the same call a double click makes.
            if (tree.FocusedNode != null && tree.FocusedNode.Tag is OraFileData && !(tree.FocusedNode.Tag as OraFileData).IsTab)
            {
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }

                MiTab mt = GetMiTab();
                if (mt == null) return;
                mt.CloseProgress = true;

                mt.TableOpen((int)tree.FocusedNode.Id, "", MiTab.OpenTabType.OracleSaved, MiTab.OpenWindowType.Default);
            }
        }

        /// <summary>
        /// Создание провайдера
        /// </summary>
        private MngrConnectionType TestConnection()
        {
            // Picks a provider from the host connection and stores it only if its TestProvider
            // call succeeds. The returned type is the one detected, so it can differ from
            // ConnectionType when TestProvider returns false or a later step throws.
            MngrConnectionType type = MngrConnectionType.None;
            IMapMngrProvider previewProv = null;
            try
            {
                // Oracle and SQLite map directly to providers. Odbc is split further by product
                // name, and any other provider type leaves previewProv null.
                if (MiHost.DBConnected)
                {
                    switch (MiHost.DBConnection.ProviderType)
                    {
                        case RalveVio.DBConnectionNet.DBProviderType.Oracle:
                            {
                                type = MngrConnectionType.OracleBlob;
                                previewProv = new ProviderOra(MiHost.DBConnection.Provider, MiHost.MainHandle);
                                break;
                            }
                        case RalveVio.DBConnectionNet.DBProviderType.Odbc:
                            {
                                // The product name reported by the connection's schema decides
                                // between SQL Server and PostgreSQL, because both come through the
                                // same Odbc provider type. Any other product name leaves the
                                // provider null, and the connection is then treated as unusable.
                                switch (MiHost.DBConnection.GetSchema("DataSourceInformation").Rows[0]["DataSourceProductName"].ToString().ToLower())
                                {
                                    case "microsoft sql server":
                                        {
                                            type = MngrConnectionType.SqlServer;
                                            previewProv = new ProviderMsSql(MiHost.DBConnection.Provider, MiHost.MainHandle);
                                            break;
                                        }
                                    case "postgresql":
                                        {
                                            type = MngrConnectionType.PostgreSQL;
                                            previewProv = new ProviderPgSql(MiHost.DBConnection.Provider, MiHost.MainHandle);
                                            break;
                                        }
                                }
                                break;
                            }
                        case RalveVio.DBConnectionNet.DBProviderType.SQLite:
                            {
                                type = MngrConnectionType.SqLite;
                                previewProv = new ProviderSqLite(MiHost.DBConnection.Provider, MiHost.MainHandle);
                                break;
                            }
                    }
                }
                // connectionType and prov are always written together, so Connected, which checks
                // connectionType, also guarantees that Prov is not null.
                if (previewProv == null || !previewProv.TestProvider())
                {
                    connectionType = MngrConnectionType.None;
                    prov = null;
                }
                else
                {
                    connectionType = type;
                    prov = previewProv;
                }
            }
            catch (Exception)
            {
                // Any exception, such as a schema query failing, clears the provider state instead
                // of propagating.
                connectionType = MngrConnectionType.None;
                prov = null;
            }

            return type;
        }

        /// <summary>
        /// Кнопка Подключение
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Connect_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The tree is not reloaded here; RefreshTree runs from MiHost_DBConnectedChange when
            // the host raises DBConnectedChange.
            RalveVio.MiHost.ConnectDBConnection(true);
        }
        
        /// <summary>
        /// Кнопка Поиск
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Search_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The search bar replaces the toolbar on the top dock, and its edit link gets focus so
            // typing can start at once.
            bar_Search.Visible = true;
            bar_Tools.Visible = false;
            bi_Search.Links[0].Focus();
        }

        /// <summary>
        /// Кнопка закрыть строку поиска
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_Search_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The search editor's only button, the close glyph, restores the toolbar and hides the
            // search bar.
            bar_Tools.Visible = true;
            bar_Search.Visible = false;
        }

        /// <summary>
        /// Выполняется изменения текста в строке поиска
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_Search_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {

        }

        /// <summary>
        /// Кнопка удаления элемента
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_DelItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Nothing is deleted during an in-place edit or when no real node is current, and the
            // user must answer Yes first.
            if (tree.IsVisualEdited) return;
            if (tree.CurrentNode == null || tree.CurrentNode == tree.Root) return;

            if (XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Удалить?", "Удаление", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                return;

            // The database removal happens in tree_DeletingNode, which handles the tree's
            // DeletingNode event and dispatches by tag type.
            tree.DeleteNode(tree.CurrentNode);
        }

        /// <summary>
        /// Обновление списка выбранных элементов
        /// </summary>
        private void RefreshTree()
        {
            // With a provider, all nodes reload from the root through tree_LoadSubNodes; without
            // one, the tree is emptied. The button states are then recomputed for the new content.
            if (connectionType != MngrConnectionType.None)
            {
                tree.RefreshNode(null);
            }
            else
            {
                tree.ClearNodes();
            }

            SetButtonsState();
        }
        /// <summary>
        /// Кнопка обновить
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Refresh_ItemClick(object sender, ItemClickEventArgs e)
        {
            RefreshTree();
        }

        #endregion
        #region buttons state
        /// <summary>
        /// Установка состояния кнопок и пунктов меню
        /// </summary>
        private void SetButtonsState()
        {
            // закрываем на случай ошибки
            btn_LoadXWorFromFile.Enabled = false;
            btn_LoadGroupFromFile.Enabled = false;
            btn_AddFolder.Enabled = false;
            btn_AddGroup.Enabled = false;
            btn_AddTable.Enabled = false;
            btn_CreateXWor.Enabled = false;
            btn_UploadFilesToServer.Enabled = false;
            btn_SaveToXWorFile.Enabled = false;
            btn_SaveMeta.Enabled = false;

            btn_AddSubFolder.Enabled = false;
            btn_AddGroupInFolder.Enabled = false;
            btn_AddTableInFolder.Enabled = false;
            btn_CreateXWorInFolder.Enabled = false;
            btn_UploadFilesToServerFolder.Enabled = false;

            btn_SaveXWorToFile.Enabled = false;
            btn_LoadXWor.Enabled = false;
            btn_ReplaceXWor.Enabled = false;

            btn_ReplaceGroup.Enabled = false;
            btn_OpenGroup.Enabled = false;
            btn_OpenGroupNewMap.Enabled = false;
            btn_SaveGroupToFile.Enabled = false;

            bsi_CW.Enabled = false;
            btn_OpenTableCW.Enabled = false;
            btn_OpenTableLinkedCW.Enabled = false;
            btn_OpenTableNW.Enabled = false;
            btn_OpenTableLinkedNW.Enabled = false;
            btn_OpenList.Enabled = false;
            btn_OpenListLinked.Enabled = false;
            btn_ReplaceMap.Enabled = false;

            btn_OpenFilesCW.Enabled = false;
            btn_OpenFilesNW.Enabled = false;
            btn_OpenFilesList.Enabled = false;
            btn_OpenFiles.Enabled = false;
            btn_ReplaceFilesOnServer.Enabled = false;

            btn_DelItem.Enabled = false;

            btn_Refresh.Enabled = false;
            btn_Search.Enabled = false;

            mnu_Operations.Enabled = false;

            try
            {
                // This tests only MiHost.DBConnected, not Connected, so the general items below
                // are enabled even if no provider passed TestConnection.
                if (MiHost.DBConnected == false)
                {
                    tree.Enabled = false;
                    return;
                }

                // Refresh, search, the operations menu and the create or load items need only a
                // connection, not a selected node.
                btn_Refresh.Enabled = true;

                btn_Search.Enabled = true;

                mnu_Operations.Enabled = true;

                tree.Enabled = true;
                btn_LoadXWorFromFile.Enabled = true;
                btn_LoadGroupFromFile.Enabled = true;
                btn_AddFolder.Enabled = true;
                btn_CreateXWor.Enabled = true;
                btn_AddTable.Enabled = true;
                btn_AddGroup.Enabled = true;
                btn_UploadFilesToServer.Enabled = true;
                btn_SaveToXWorFile.Enabled = true;
                btn_SaveMeta.Enabled = true;


                // With an empty tree, only the general items stay enabled; every node-specific
                // item keeps the disabled state set above.
                if (tree.Nodes.Count == 0) return;

                if (tree.CurrentNode != null && tree.CurrentNode != tree.Root)
                {
                    if (tree.CurrentNode.Tag is FolderData)
                    {
                        btn_AddSubFolder.Enabled = true;
                        btn_AddGroupInFolder.Enabled = true;
                        btn_AddTableInFolder.Enabled = true;
                        btn_CreateXWorInFolder.Enabled = true;
                        btn_UploadFilesToServerFolder.Enabled = true;

                        // A folder can be deleted only when it has no child nodes.
                        btn_DelItem.Enabled = !tree.CurrentNode.HasChildren;
                    }
                    else if (tree.CurrentNode.Tag is XWorData)
                    {
                        if ((tree.CurrentNode.Tag as XWorData).IsGroup)
                        {
                            btn_ReplaceGroup.Enabled = true;
                            btn_OpenGroup.Enabled = true;
                            btn_OpenGroupNewMap.Enabled = true;
                            btn_SaveGroupToFile.Enabled = true;
                        }
                        else
                        {
                            btn_SaveXWorToFile.Enabled = true;
                            btn_LoadXWor.Enabled = true;
                            btn_ReplaceXWor.Enabled = true;
                        }

                        btn_DelItem.Enabled = true;
                    }
                    else if (tree.CurrentNode.Tag is MapData)
                    {
                        // The open-into-active-map items are enabled only when
                        // MiHost.FrontWindowType equals 1. Opening in a new window or as a list
                        // needs no front window.
                        if (MiHost.FrontWindowType == 1)
                        {
                            bsi_CW.Enabled = true;
                            btn_OpenTableCW.Enabled = true;
                            btn_OpenTableLinkedCW.Enabled = true;
                        }

                        btn_OpenTableNW.Enabled = true;
                        btn_OpenTableLinkedNW.Enabled = true;

                        btn_OpenList.Enabled = true;
                        btn_OpenListLinked.Enabled = true;

                        btn_ReplaceMap.Enabled = true;

                        btn_DelItem.Enabled = true;
                    }
                    else if (tree.CurrentNode.Tag is OraFileData)
                    {
                        // Tab files get the three map and list open items; other files get only
                        // btn_OpenFiles. Replace and delete are enabled for both.
                        if ((tree.CurrentNode.Tag as OraFileData).IsTab == true)
                        {
                            if (MiHost.FrontWindowType == 1)
                                btn_OpenFilesCW.Enabled = true;

                            btn_OpenFilesNW.Enabled = true;

                            btn_OpenFilesList.Enabled = true;
                        }
                        else
                            btn_OpenFiles.Enabled = true;

                        btn_ReplaceFilesOnServer.Enabled = true;

                        btn_DelItem.Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Произошла ошибка" + Environment.NewLine + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Для демо-версии не разрешаем изменять содержимое
            if (LimitedMode())
            {
                // Limited mode turns off every item that adds, replaces or deletes catalog
                // content. Items that only open, load or save to disk are left as set above.
                btn_AddFolder.Enabled = false;
                btn_AddGroup.Enabled = false;
                btn_AddTable.Enabled = false;
                btn_CreateXWor.Enabled = false;
                btn_UploadFilesToServer.Enabled = false;
                btn_SaveMeta.Enabled = false;

                btn_AddSubFolder.Enabled = false;
                btn_AddGroupInFolder.Enabled = false;
                btn_AddTableInFolder.Enabled = false;
                btn_CreateXWorInFolder.Enabled = false;
                btn_UploadFilesToServerFolder.Enabled = false;

                btn_ReplaceXWor.Enabled = false;

                btn_ReplaceGroup.Enabled = false;

                btn_ReplaceMap.Enabled = false;

                btn_ReplaceFilesOnServer.Enabled = false;

                btn_DelItem.Enabled = false;
            }
        }

    /// <summary>
    /// Изменился выбранный элемент
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
        private void tree_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            // Each focus change, including one made by tree_MouseClick before a popup, recomputes
            // which items apply to the new node.
            SetButtonsState();
        }

        #endregion
        #region metadata
        /// <summary>
        /// Lets the user pick tables in frm_SelectTables and writes metadata for each one to the
        /// server through MiTab.PutMeta.
        /// </summary>
        private void btn_SaveMeta_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (Connected == false)
                {
                    RalveVio.MiHost.GetDBConnection();
                    return;
                }
                // The dialog gets this control as its first argument. Nothing is written unless it
                // ends with OK.
                frm_SelectTables frmTab = new frm_SelectTables(this, "Выберите таблицы для сохранения метаданных на сервере");
                if (frmTab.ShowDialog(MiHost.MainHandle) == DialogResult.OK)
                {
                    MiTab mt = GetMiTab();
                    if (mt == null) return;

                    // Tables are written one by one in RetP order. An exception stops the loop, so
                    // tables before the failing one stay written and later ones are skipped.
                    foreach (string t in frmTab.RetP)
                        mt.PutMeta(t);
                    
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, "Произошла ошибка при записи в метаданные:" + Environment.NewLine + ex.Message, "Запись метаданных", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
