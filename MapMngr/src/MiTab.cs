/*
 * Opens catalogue tables in MapInfo through MiHost.MB and keeps catalogue records on the server in
 * step with their local copies through MapMngrCtrl.Prov. TableOpen is the entry point for opening.
 * It first builds a local file under MapMngrConst.dir: a linked or registered .tab made by
 * MapBasic, or files downloaded from storage. It then hands that file to a window helper, and
 * every helper goes through TabOpen. The Sf and Map methods add, replace, rename, move and delete
 * stored items, and each method that writes to the server first checks the native LimitedMode
 * flag. Metadata travels both ways: PutMeta copies a .tab's metadata block to the server, and
 * WriteMetaToFile merges server metadata back after a link or registration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Diagnostics;
using RalveVio;
using MapMngr.Properties;
using MapMngr;
using DevExpress.XtraEditors;

namespace MapMngr
{
    public class MiTab
    {
        #region props
        /// <summary>
        /// Set per instance. When true, the upload and download Progress dialogs close as soon as
        /// the provider call returns. When false, they stay open with OK enabled and a result label
        /// until the user dismisses them.
        /// </summary>
        private bool _CloseProgress = false;
        public bool CloseProgress
        {
            set
            {
                _CloseProgress = value;
            }
            get
            {
                return _CloseProgress;
            }
        }
        #endregion

        /// <summary>
        /// Native flag from SmartPanelsLib.dll, checked before every server write. When it returns
        /// true, those methods return their failure value (-1 or false) without calling the
        /// provider.
        /// </summary>
        [DllImport("SmartPanelsLib.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "LimitedMode")]
        public static extern bool LimitedMode();

        #region enums
        /// <summary>
        /// Chooses what TableOpen does with the local file once it exists; each value except Hidden
        /// maps to one TabOpen helper.
        /// </summary>
        public enum OpenWindowType
        {
            // Не показывать (по настройке)
            Default = 0,
            FrontWindow = 1,
            NewWindow = 2,
            List = 3,
            // Не показывать всегда
            Hidden = 4,
        }

        /// <summary>
        /// Values are single bits so GetMapId(string, OpenTabType) can test them with &amp;.
        /// TableOpen only recognises the three single values, so passing ForEdit there opens
        /// nothing and returns "".
        /// </summary>
        public enum OpenTabType
        {
            Linked = 1,
            Registred = 2,
            OracleSaved = 4,
            /// <summary>
            /// Таблицы каталога, метаданные которых сохраняются на сервер (подключённые и зарегистрированные)
            /// </summary>
            ForEdit = Linked | Registred,
        }
        #endregion

        #region Constructors
        private MiTab()
        {
        }
        /// <summary>
        /// The only constructor that sets CloseProgress; the two-argument one leaves it false, so
        /// progress dialogs wait for the user.
        /// </summary>
        public MiTab(IWin32Window owner, int hdbc, bool CloseProgress)
        {
            this.owner = owner;
            this.hdbc = hdbc;
            this._CloseProgress = CloseProgress;
        }
        public MiTab(IWin32Window owner, int hdbc)
        {
            this.owner = owner;
            this.hdbc = hdbc;
        }
        #endregion

        private IWin32Window owner;
        /// <summary>
        /// Connection handle passed unchanged to MapBasic LinkTable and RegisterTable.
        /// </summary>
        private int hdbc = -1;
        /// <summary>
        /// Extensions of side files that share a .tab's base name. FileInfo.Extension includes the
        /// leading dot, and both helpers compare these case-insensitively.
        /// </summary>
        private readonly string[] trans_exts = { ".lda", ".lin", ".lma", ".oda", ".oin", ".oma", ".tda", ".tin", ".tma" };
        /// <summary>
        /// Result of CheckTransactionFiles for one table name; CreateLinkedTab uses it to choose
        /// between relinking, reusing the disk copy and refusing.
        /// </summary>
        private enum CheckTransactions
        {
            NotExists = 0,
            Exits = 1,
            Locked = 2,
            Error = 3
        }

        /// <summary>
        /// Сведения о таблице с указанным id.
        /// </summary>
        public bool GetMapInfo(int id, out string fName, out string ownerName, out string tableName, out bool isAutoKey)
        {
            // Without a provider, all outputs are set empty and false is returned. The connection
            // handle returned by GetMap is discarded.
            if (MapMngrCtrl.Prov != null)
            {
                int hCon;
                return MapMngrCtrl.Prov.GetMap(id, out hCon, out fName, out ownerName, out tableName, out isAutoKey);
            }
            fName = null;
            ownerName = null;
            tableName = null;
            isAutoKey = false;
            return false;
        }

        /// <summary>
        /// Открывает tab-файл в MapInfo.
        /// </summary>
        public string TabOpen(System.IO.FileInfo fi, string pfx)
        {
            try
            {
                // A missing file is reported and turned into "", the same value a MapBasic error
                // gives, so callers test for "" instead of catching.
                if (!fi.Exists)
                {
                    XtraMessageBox.Show(owner, "Таблица " + fi.FullName + " не найдена.", "Открытие таблицы", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return "";
                }
                // The full path and pfx go straight to OpenTable; the name it returns is what the
                // window helpers use next.
                var tName = MiHost.MB.OpenTable(fi.FullName, pfx);
                return tName;
            }
            catch (MBException ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при открытии таблицы: \"" + fi.FullName + "\"" + Environment.NewLine + ex.Number + ": " + ex.Message, "Открытие таблицы", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return "";
            }
        }
        /// <summary>
        /// Открывает tab-файл из хранилища.
        /// </summary>
        public string TableOpen(int id, string pfx, OpenTabType ott, OpenWindowType owt)
        {
            try
            {
                FileInfo fi = null;
                // Each branch only produces a local file and yields null on failure or cancel, in
                // which case the method falls through to "".
                switch (ott)
                {
                    case (OpenTabType.Linked):
                        fi = CreateLinkedTab(id);
                        break;
                    case (OpenTabType.Registred):
                        fi = CreateRegistredTab(id);
                        break;
                    case (OpenTabType.OracleSaved):
                        fi = CreateSf(id);
                        // A downloaded item whose file is not a .tab is handed to the shell, which
                        // opens it with the application Windows associates with its extension; no
                        // MapInfo table is opened. The lowercase comparison means ".TAB" still
                        // counts as a table.
                        if (fi != null && fi.Extension.ToLower() != ".tab")
                        {
                            Process.Start(fi.FullName);
                            return "";
                        }
                        break;
                }
                if (fi != null)
                {
                    // Default ignores pfx in favour of a fixed one, and Hidden opens the table
                    // with no window call. An unlisted value returns "".
                    switch (owt)
                    {
                        case OpenWindowType.Default:
                            return TabOpenAutomatic(fi);
                        case OpenWindowType.FrontWindow:
                            return TabOpenInFrontWindow(fi, pfx);
                        case OpenWindowType.NewWindow:
                            return TabOpenInNewWindow(fi, pfx);
                        case OpenWindowType.List:
                            return TabOpenList(fi, pfx);
                        case OpenWindowType.Hidden:
                            return TabOpen(fi, pfx);
                    }
                }
                return "";
            }
            catch (MBException ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при открытии таблицы:" + Environment.NewLine + ex.Number + ": " + ex.Message, "Открытие таблицы", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return "";
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при открытии таблицы:" + Environment.NewLine + ex.Message, "Открытие таблицы", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// Возвращает имя следующей таблицы для открытия
        /// </summary>
        public string GetNextTableName(string tName)
        {
            try
            {
                // Runs the MapBasic command sp_getnexttablename with tName as its only argument
                // and casts the result to string. Only MBException is caught here; other
                // exceptions reach the caller.
                return (string)MiHost.MB.EvalCommandEx(-1, "sp_getnexttablename", new string[] { tName });
            }
            catch (MBException ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при получении имени таблицы:" + Environment.NewLine + ex.Message, "MapBasic", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return "";
            }
        }

        /// <summary>
        /// Uploads Files as a new stored item in ID_Folder and returns the value PutFiles gives,
        /// treated as a new id when positive. Returns -1 when limited, when there is no provider,
        /// or when an exception is caught.
        /// </summary>
        public int InsertSf(string[] Files, string StartupFile, string Name, int ID_Folder)
        {
            try
            {
                if (LimitedMode())
                {
                    return -1;
                }

                int ID_Item = -1;
                string StartupFileName = "";
                
                var pr = new Progress("Загрузка", 100);
                pr.CancelMessage = "Отменить загрузку?";
                pr.CancelEnabled = true;

                // Files are keyed by file name without directory, so two paths with the same name
                // make Dictionary.Add throw; the catch below reports it and returns -1.
                // StartupFile must equal one entry of Files exactly, as an ordinal string,
                // otherwise an empty startup name is sent.
                var DFiles = new Dictionary<string, FileInfo>();
                foreach (var fn in Files)
                {
                    FileInfo info = new FileInfo(fn);
                    DFiles.Add(info.Name, info);

                    if (fn == StartupFile)
                    {
                        StartupFileName = info.Name;
                    }
                }

                // The upload runs inside Shown, so the dialog is already visible when pr is handed
                // to PutFiles. ID_Item is captured by the lambda and read only after ShowDialog
                // returns, which happens once the dialog is closed here or by the user.
                pr.Shown += (_sender, _e) =>
                {
                    if (MapMngrCtrl.Prov != null)
                    {
                        ID_Item = MapMngrCtrl.Prov.PutFiles(null, ID_Folder, Name, StartupFileName, DFiles, pr, "");
                        if (_CloseProgress)
                        {
                            pr.Close();
                        }
                        else
                        {
                            pr.OKEnabled = true;
                            pr.CancelEnabled = false;
                            // Example: PutFiles returning 57 shows the completed text and 57 is
                            // returned; 0 or -1 shows the cancelled text and that value is
                            // returned.
                            pr.LabelText = (ID_Item > 0) ? "Загрузка завершена" : "Загрузка отменена";
                        }
                    }
                    else
                    {
                        // With no provider the dialog closes at once and the method returns -1.
                        pr.Close();
                    }
                };
                pr.ShowDialog(owner);
                return ID_Item;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке файлов:" + Environment.NewLine + ex.Message, "Загрузка файлов", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return -1;
            }
        }
        /// <summary>
        /// Same flow as InsertSf, but it sends the existing ID_Item with a null folder and turns
        /// the provider's result into true only when it is positive.
        /// </summary>
        public bool ReplaceSf(string[] Files, string StartupFile, string Name, int ID_Item)
        {
            try
            {
                if (LimitedMode())
                {
                    return false;
                }

                int ID_Item_New = -1;
                string StartupFileName = "";
                
                var pr = new Progress("Загрузка", 100);
                pr.CancelMessage = "Отменить загрузку?";
                pr.CancelEnabled = true;

                var DFiles = new Dictionary<string, FileInfo>();
                foreach (var fn in Files)
                {
                    FileInfo info = new FileInfo(fn);
                    DFiles.Add(info.Name, info);

                    if (fn == StartupFile)
                    {
                        StartupFileName = info.Name;
                    }
                }

                pr.Shown += (_sender, _e) =>
                {
                    if (MapMngrCtrl.Prov != null)
                    {
                        ID_Item_New = MapMngrCtrl.Prov.PutFiles(ID_Item, null, Name, StartupFileName, DFiles, pr, "");
                        if (_CloseProgress)
                        {
                            pr.Close();
                        }
                        else
                        {
                            pr.OKEnabled = true;
                            pr.CancelEnabled = false;
                            pr.LabelText = (ID_Item_New > 0) ? "Загрузка завершена" : "Загрузка отменена";
                        }
                    }
                    else
                    {
                        pr.Close();
                    }
                };
                pr.ShowDialog(owner);
                return (ID_Item_New > 0);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке файлов:" + Environment.NewLine + ex.Message, "Загрузка файлов", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// Renames an item through PutFiles with only the id and new name set. Every other argument
        /// is null, and no progress dialog is shown. True means PutFiles returned a positive value.
        /// </summary>
        public bool RenameSf(int ID_Item, string Name)
        {
            if (LimitedMode())
            {
                return false;
            }

            if (MapMngrCtrl.Prov != null)
            {
                return MapMngrCtrl.Prov.PutFiles(ID_Item, null, Name, null, null, null, null) > 0;
            }
            return false;
        }
        /// <summary>
        /// Same PutFiles call as RenameSf, carrying only the target folder.
        /// </summary>
        public bool ChangeSfFolder(int ID_Item, int ID_Folder)
        {
            if (LimitedMode())
            {
                return false;
            }

            if (MapMngrCtrl.Prov != null)
            {
                return MapMngrCtrl.Prov.PutFiles(ID_Item, ID_Folder, null, null, null, null, null) > 0;
            }
            return false;
        }
        public bool DeleteSf(int ID_Item)
        {
            if (LimitedMode())
            {
                return false;
            }

            if (MapMngrCtrl.Prov != null)
            {
                return MapMngrCtrl.Prov.DelFiles(ID_Item);
            }
            return false;
        }

        /// <summary>
        /// Registers an owner/table pair as a new catalogue map in ID_Folder with empty metadata
        /// and returns PutMap's value. Returns -1 when limited or when there is no provider.
        /// </summary>
        public int InsertMap(int ID_Folder, string OwnerName, string TableName, string Name, bool IsAutoKey)
        {
            if (LimitedMode())
            {
                return -1;
            }

            if (MapMngrCtrl.Prov != null)
            {
                return MapMngrCtrl.Prov.PutMap(null, ID_Folder, Name, OwnerName, TableName, "", IsAutoKey);
            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Sends the id, name, owner, table and key flag with empty metadata. PutMap's result is
        /// ignored, so the caller gets no success indication.
        /// </summary>
        public void ReplaceMap(int ID_Item, string OwnerName, string TableName, string Name, bool IsAutoKey)
        {
            if (LimitedMode())
            {
                return;
            }

            if (MapMngrCtrl.Prov != null)
            {
                MapMngrCtrl.Prov.PutMap(ID_Item, null, Name, OwnerName, TableName, "", IsAutoKey);
            }
        }
        /// <summary>
        /// PutMap call carrying only the id and new name; true when the result is positive.
        /// </summary>
        public bool RenameMap(int ID_Item, string Name)
        {
            if (LimitedMode())
            {
                return false;
            }

            if (MapMngrCtrl.Prov != null)
            {
                return MapMngrCtrl.Prov.PutMap(ID_Item, null, Name, null, null, null, null) > 0;
            }
            return false;
        }
        /// <summary>
        /// PutMap call carrying only the id and target folder.
        /// </summary>
        public bool ChangeMapFolder(int ID_Item, int ID_Folder)
        {
            if (LimitedMode())
            {
                return false;
            }

            if (MapMngrCtrl.Prov != null)
            {
                return MapMngrCtrl.Prov.PutMap(ID_Item, ID_Folder, null, null, null, null, null) > 0;
            }
            return false;
        }
        public bool RemoveMap(int ID_Item)
        {
            if (LimitedMode())
            {
                return false;
            }

            if (MapMngrCtrl.Prov != null)
            {
                return MapMngrCtrl.Prov.DelMap(ID_Item);
            }
            return false;
        }

        public int GetMapId(string tablePath)
        {
            // Pattern anchored at the escaped root folder: a separator, a decimal id, a separator,
            // one of reg, lnk or fil (any case), a separator, then one name segment with no path
            // separators or characters Windows forbids. Example: "<root>\15\lnk\roads.tab" gives
            // 15, while "<root>\x\lnk\roads.tab" gives -1. There is no end anchor, so text after
            // that first segment does not affect the match.
            Regex rx = new Regex(string.Format(@"^{0}[\\/](?<id>\d+)[\\/](?<typ>({1}|{2}|{3}))[\\/]{4}",
                Regex.Escape(MapMngrConst.dir.FullName), "reg", "lnk", "fil", @"[^/:*?""<>|\\\r\n]+")
                , RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);
            var m = rx.Match(tablePath);
            int id;
            // Digits that overflow int fail TryParse and also give -1.
            if (m.Success && int.TryParse(m.Groups["id"].Value, out id))
                return id;
            else
                return -1;
        }
        public int GetMapId(string tablePath, OpenTabType ott)
        {
            // Each type not included in ott is replaced by a literal question mark, which no
            // Windows folder name contains, so that alternative never matches. For example,
            // ForEdit accepts reg and lnk folders but not fil.
            Regex rx = new Regex(string.Format(@"^{0}[\\/](?<id>\d+)[\\/](?<typ>({1}|{2}|{3}))[\\/]{4}",
                Regex.Escape(MapMngrConst.dir.FullName),
                ((ott & OpenTabType.Registred) > 0) ? "reg" : @"\?",
                ((ott & OpenTabType.Linked) > 0) ? "lnk" : @"\?",
                ((ott & OpenTabType.OracleSaved) > 0) ? "fil" : @"\?",
                @"[^/:*?""<>|\\\r\n]+")
                , RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);
            Match m = rx.Match(tablePath);
            int id;
            if (m.Success && int.TryParse(m.Groups["id"].Value, out id))
                return id;
            else
                return -1;
        }
        /// <summary>
        /// Sends the metadata block of a local catalogue .tab to the record whose id comes from the
        /// file's path. Returns false if limited, if the file is missing, if the path is outside
        /// the catalogue layout, if there is no metadata block, or if there is no provider.
        /// </summary>
        public bool PutMeta(string tablePath)
        {
            try
            {
                if (LimitedMode())
                {
                    return false;
                }

                System.IO.FileInfo fi = new FileInfo(tablePath);
                if (!fi.Exists) { return false; }
                int id = GetMapId(tablePath);
                if (id < 0) { return false; }
                string tabFile = "";
                // Read with Encoding.Default, the system ANSI code page, which is also the
                // encoding WriteMetaToFile rewrites with.
                using (System.IO.TextReader r = new System.IO.StreamReader(fi.OpenRead(), Encoding.Default))
                {
                    tabFile = r.ReadToEnd();
                };
                // Matches a block from begin_metadata to end_metadata holding only whitespace and
                // "key" = "value" pairs, where a doubled quote is an escaped quote. The markers
                // are case-sensitive, and only the first block is used.
                Regex rx = new Regex(@"begin_metadata(\s+|""([^""]|"""")+""\s*=\s*""([^""]|"""")*"")*end_metadata");
                Match m = rx.Match(tabFile);
                if (!m.Success) { return false; }
                Regex rxm = new Regex(@"""(?<inm>([^""]|"""")+)""\s*=\s*""(?<ivl>([^""]|"""")*)""");
                StringBuilder meta = new StringBuilder();
                foreach (Match mm in rxm.Matches(m.Value))
                {
                    var inm = mm.Groups["inm"].Value.ToLower();
                    // Keys are compared lowercased. \isreadonly, \datalink, any key under
                    // \datalink\, \cache and \mbrsearch are left out. Example: "\IsReadOnly" =
                    // "FALSE" is dropped and "\Label" = "Roads" is kept.
                    if (inm != @"\isreadonly" && inm != @"\datalink" && !inm.StartsWith(@"\datalink\") && inm != @"\cache" && inm != @"\mbrsearch")
                    {
                        // Kept pairs are joined by newlines in their original text. If none are
                        // kept, empty metadata is sent.
                        meta.Append((((meta.Length == 0) ? "" : Environment.NewLine) + mm.Value));
                    }
                }
                if (MapMngrCtrl.Prov != null)
                {
                    // Only the metadata argument is non-null in this PutMap call.
                    return MapMngrCtrl.Prov.PutMap(id, null, null, null, null, meta.ToString(), null) > 0;
                }
                return false;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при изменении таблицы:" + Environment.NewLine + ex.Message, "Изменение таблицы", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// Rebuilds the metadata block from the file's own \isreadonly and \datalink entries
        /// followed by MetaData. Returns false and leaves the file untouched when the file is
        /// missing, MetaData is null or blank, or the file has no block.
        /// </summary>
        public bool WriteMetaToFile(string MetaData, string tablePath)
        {
            try
            {
                System.IO.FileInfo fi = new FileInfo(tablePath);
                if (!fi.Exists) { return false; }
                if (MetaData == null || MetaData.Trim() == "") { return false; }
                string tabFile = System.IO.File.ReadAllText(tablePath, Encoding.Default);
                Regex rx = new Regex(@"begin_metadata(\s+|""([^""]|"""")+""\s*=\s*""([^""]|"""")*"")*end_metadata");
                Match m = rx.Match(tabFile);
                if (!m.Success) { return false; }
                Regex rxm = new Regex(@"""(?<inm>([^""]|"""")+)""\s*=\s*""(?<ivl>([^""]|"""")*)""");
                StringBuilder meta = new StringBuilder("begin_metadata");
                foreach (Match mm in rxm.Matches(m.Value))
                {
                    var inm = mm.Groups["inm"].Value.ToLower();
                    // The reverse of PutMeta's filter: link entries come from the freshly written
                    // file and everything else from the server. \cache and \mbrsearch entries in
                    // the file are dropped unless MetaData itself contains them.
                    if (inm == @"\isreadonly" || inm == @"\datalink" || inm.StartsWith(@"\datalink\"))
                    { meta.Append((Environment.NewLine + mm.Value)); }
                }
                // MetaData is inserted as-is, so it must already consist of "key" = "value" lines,
                // as PutMeta produces.
                meta.Append(Environment.NewLine + MetaData + Environment.NewLine + "end_metadata");
                StringBuilder sb = new StringBuilder();
                // The new block replaces only the matched span; text before and after it is kept
                // unchanged.
                sb.Append(tabFile.Substring(0, m.Index));
                sb.Append(meta);
                sb.Append(tabFile.Substring(m.Index + m.Length));
                System.IO.File.WriteAllText(tablePath, sb.ToString(), Encoding.Default);
                return true;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при изменении таблицы:" + Environment.NewLine + ex.Message, "Изменение таблицы", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Probes the .tab and its side files by opening each with FileShare.None, which throws
        /// IOException while another handle has the file open. If the .tab exists: a failed open
        /// gives Locked, otherwise any side file gives Exits and none gives NotExists. If the .tab
        /// is absent: a failed open gives Error, otherwise NotExists, even when side files remain.
        /// </summary>
        private CheckTransactions CheckTransactionFiles(System.IO.DirectoryInfo di, string fName)
        {
            var fi = new FileInfo(System.IO.Path.Combine(di.FullName, fName + ".tab"));
            var lockedIO = false;
            var exists = false;
            try
            {
                // A locked .tab throws before the loop, so exists stays false; the result is
                // Locked either way.
                if (fi.Exists)
                    using (var tmpStream = fi.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                    { }
                // exists is set only after a side file opens, so one openable side file followed
                // by a locked one still ends as Locked.
                foreach (var _fi in di.EnumerateFiles(string.Format("{0}.*", fName)).Where(f => trans_exts.Contains(f.Extension, StringComparer.OrdinalIgnoreCase)))
                    using (var tmpStream = _fi.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                        exists = true;
            }
            catch (IOException)
            { lockedIO = true; }
            if (fi.Exists)
            {
                return lockedIO ? CheckTransactions.Locked : (exists ? CheckTransactions.Exits : CheckTransactions.NotExists);
            }
            else
            {
                return lockedIO ? CheckTransactions.Error : CheckTransactions.NotExists;
            }
        }
        private void DeleteTransactionFiles(System.IO.DirectoryInfo di, string fName)
        {
            // ToList materialises the matches before deleting them. Exceptions from Delete
            // propagate up to TableOpen.
            foreach (var _fi in di.EnumerateFiles(string.Format("{0}.*", fName)).Where(f => trans_exts.Contains(f.Extension, StringComparer.OrdinalIgnoreCase)).ToList())
                _fi.Delete();
        }
        /// <summary>
        /// Builds or reuses the linked .tab for catalogue id in its lnk folder and returns it, or
        /// null after reporting the problem or after a cancel.
        /// </summary>
        private System.IO.FileInfo CreateLinkedTab(int id)
        {
            string name;
            string ownerName;
            string tableName;
            string metadata;
            int hCon;
            bool isAutoKey;
            if (MapMngrCtrl.Prov != null)
            {
                // This GetMap overload also returns metadata, which is merged into the .tab after
                // a fresh link.
                if (!MapMngrCtrl.Prov.GetMap(id, out hCon, out name, out ownerName, out tableName, out metadata, out isAutoKey))
                {
                    XtraMessageBox.Show(owner, "Таблица ID=" + id.ToString() + " не найдена в базе данных.", "Открытие таблицы", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return null;
                }
            }
            else
            {
                return null;
            }
            string driver;
            // The driver follows the catalogue connection type: OracleBlob uses ORAINET, SqLite
            // uses FDO, and anything else uses ODBC.
            switch (MapMngrCtrl.ConnectionType)
            {
                case MapMngrCtrl.MngrConnectionType.OracleBlob:
                    driver = "ORAINET";
                    break;
                case MapMngrCtrl.MngrConnectionType.SqLite:
                    driver = "FDO";
                    break;
                default:
                    driver = "ODBC";
                    break;
            }
            string query;
            // && binds tighter than ||, so the owner is dropped when it is blank, or when the
            // driver is FDO and the owner is exactly "OWNER".
            if (string.IsNullOrWhiteSpace(ownerName) || driver == "FDO" && ownerName == "OWNER")
            { query = MapMngrConst.GetQuery(tableName); }
            else
            { query = MapMngrConst.GetQuery(ownerName, tableName); }
            System.IO.DirectoryInfo di = MapMngrConst.GetMapFolder(id, "lnk");
            if (di == null)
            {
                XtraMessageBox.Show(owner, "Ошибка при создании папки.", "Открытие таблицы", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return null;
            }
            var check = CheckTransactionFiles(di, name);
            bool linkTable;
            // Example: in the Exits prompt, No deletes the side files and relinks, losing the disk
            // changes; Yes reuses the disk .tab; Cancel returns null.
            switch (check)
            {
                case CheckTransactions.Error:
                    XtraMessageBox.Show(owner, string.Format("Невозможно открыть таблицу '{0}' - она редактируется.", name), "Открытие таблицы", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return null;
                case CheckTransactions.Exits:
                    switch (XtraMessageBox.Show(owner, string.Format("В таблице '{0}' есть несохранённые в базе данных изменения.\r\nПри открытии из базы данных изменения будут потеряны.\r\nОткрыть таблицу с диска (Да) или из базы данных (Нет)?", name), "Открытие таблицы", System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question))
                    {
                        case DialogResult.Yes:
                            linkTable = false;
                            break;
                        case DialogResult.No:
                            DeleteTransactionFiles(di, name);
                            linkTable = true;
                            break;
                        default:
                            return null;
                    }
                    break;
                case CheckTransactions.Locked:
                    if (XtraMessageBox.Show(owner, string.Format("Таблица '{0}' редактируется.\r\nТаблица будет открыта с диска.", name), "Открытие таблицы", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question) != DialogResult.OK)
                        return null;
                    linkTable = false;
                    break;
                default:
                    linkTable = true;
                    break;
            }

            // This is the same path CheckTransactionFiles probed, so a reused disk copy and a
            // fresh link end up at one file.
            var fi = new FileInfo(System.IO.Path.Combine(di.FullName, name + ".tab"));
            if (linkTable)
            {
                try
                {
                    MiHost.MB.LinkTable(hdbc, query, driver, isAutoKey, fi.FullName);
                }
                catch (MBException ex)
                {
                    // MBException number 362 is tolerated and any other number is rethrown.
                    // Success is then judged only by whether the .tab exists.
                    if (ex.Number != 362) { throw ex; }
                }
                if (!fi.Exists)
                {
                    XtraMessageBox.Show(owner, string.Format("Файл '{0}' не может быть открыт.", name), "Открытие таблицы", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return null;
                }
                // Metadata is merged only after a fresh link, so a reused disk copy keeps its own
                // block. The bool result is ignored.
                this.WriteMetaToFile(metadata, fi.FullName);
            }
            // Also reached on the disk-copy path, where the file could have gone since the check.
            if (!fi.Exists)
                return null;
            return fi;
        }
        /// <summary>
        /// Uses the same lookup, driver and query rules as CreateLinkedTab, but works in the reg
        /// folder through RegisterTable. There is no side-file check or prompt, so RegisterTable
        /// runs on every open.
        /// </summary>
        private System.IO.FileInfo CreateRegistredTab(int id)
        {
            string name;
            string ownerName;
            string tableName;
            string metadata;
            int hCon;
            bool isAutoKey;
            if (MapMngrCtrl.Prov != null)
            {
                if (!MapMngrCtrl.Prov.GetMap(id, out hCon, out name, out ownerName, out tableName, out metadata, out isAutoKey))
                {
                    XtraMessageBox.Show(owner, "Таблица ID=" + id.ToString() + " не найдена в базе данных", "Открытие таблицы", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return null;
                }
            }
            else
            {
                return null;
            }
            string driver;
            switch (MapMngrCtrl.ConnectionType)
            {
                case MapMngrCtrl.MngrConnectionType.OracleBlob:
                    driver = "ORAINET";
                    break;
                case MapMngrCtrl.MngrConnectionType.SqLite:
                    driver = "FDO";
                    break;
                default:
                    driver = "ODBC";
                    break;
            }
            string query;
            if (string.IsNullOrWhiteSpace(ownerName) || driver == "FDO" && ownerName == "OWNER")
            { query = MapMngrConst.GetQuery(tableName); }
            else
            { query = MapMngrConst.GetQuery(ownerName, tableName); }
            System.IO.DirectoryInfo di = MapMngrConst.GetMapFolder(id, "reg");
            if (di == null)
            {
                XtraMessageBox.Show(owner, "Ошибка при создании папки", "Открытие таблицы", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return null;
            }

            var fi = new FileInfo(System.IO.Path.Combine(di.FullName, name + ".tab"));
            try
            {
                MiHost.MB.RegisterTable(hdbc, query, driver, isAutoKey, fi.FullName);
            }
            catch (MBException ex)
            {
                // Number 420 is tolerated here, as 362 is in CreateLinkedTab.
                if (ex.Number != 420) { throw ex; }
            }
            if (!fi.Exists)
            {
                XtraMessageBox.Show(owner, "Файл " + fi.Name + " не может быть открыт.", "Открытие таблицы", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return null;
            }
            this.WriteMetaToFile(metadata, fi.FullName);
            return fi;
        }
        /// <summary>
        /// Downloads a stored item into the id's fil folder behind a Progress dialog. Returns the
        /// file GetFiles reports, or null on cancel, on a missing provider, or after a caught
        /// exception. id is cast to int for GetFiles.
        /// </summary>
        private System.IO.FileInfo CreateSf(long id)
        {
            try
            {
                
                var pr = new Progress("Загрузка", 100);
                pr.CancelMessage = "Отменить загрузку?";
                pr.CancelEnabled = true;

                FileInfo fi = null;
                // Same modal pattern as InsertSf: the download runs in Shown, and fi is read after
                // ShowDialog returns.
                pr.Shown += (_sender, _e) =>
                {
                    if (MapMngrCtrl.Prov != null)
                    {
                        var di = MapMngrConst.GetMapFolder(id, "fil");
                        fi = MapMngrCtrl.Prov.GetFiles(pr, null, di, (int)id);
                        if (_CloseProgress)
                        {
                            pr.Close();
                        }
                        else
                        {
                            pr.OKEnabled = true;
                            pr.CancelEnabled = false;
                            pr.LabelText = (fi != null) ? "Загрузка завершена" : "Загрузка отменена";
                        }
                    }
                    else
                    {
                        pr.Close();
                    }
                };
                pr.ShowDialog(owner);
                return fi;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + ex.Message, "Загрузка файла", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return null;
            }
        }
        /// <summary>
        /// Passes the fixed "View Automatic" to OpenTable in place of a caller prefix.
        /// </summary>
        private string TabOpenAutomatic(System.IO.FileInfo fi)
        {
            return TabOpen(fi, "View Automatic"); ;
        }
        private string TabOpenInFrontWindow(System.IO.FileInfo fi, string pfx)
        {
            var _tName = this.TabOpen(fi, pfx);
            if (_tName == "") return "";
            // Only when FrontWindowType equals 1 is the table added to the front window as a
            // layer; otherwise an error is shown and "" is returned.
            if (MiHost.FrontWindowType == 1)
            {
                MiHost.MB.AddMapLayer(0, _tName, true);
                return _tName;
            }
            else
            {
                XtraMessageBox.Show(owner, "Таблица " + _tName + " не может быть открыта.", "Открытие таблицы", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return "";
            }
        }
        private string TabOpenInNewWindow(System.IO.FileInfo fi, string pfx)
        {
            var _tName = this.TabOpen(fi, pfx);
            if (_tName == "") return "";
            // Opens the table in a new map window with CreateMap.
            MiHost.MB.CreateMap(_tName);
            return _tName;
        }
        private string TabOpenList(System.IO.FileInfo fi, string pfx)
        {
            var _tName = this.TabOpen(fi, pfx);
            if (_tName == "") return "";
            // Shows the table in a browser window with CreateBrowser.
            MiHost.MB.CreateBrowser(_tName);
            return _tName;
        }
    }
}
