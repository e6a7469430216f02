using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using static MapMngr.MapMngrCtrl;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Data;
using RalveVio;

namespace MapMngr
{
    /// <summary>
    /// методы работы с БД хранящей hist карты
    /// в БД SQLite
    /// </summary>
    class ProviderSqLite : IMapMngrProvider
    {
        #region Форма и инициализация

        private SQLiteConnection conn = null;
        private IWin32Window owner;

        /// <summary>
        /// основной конструктор
        /// </summary>
        /// <param name="conn">Открытое соединение с БД</param>
        public ProviderSqLite(IDbConnection conn, IWin32Window owner)
        {
            this.conn = (SQLiteConnection)conn;
            this.owner = owner;
        }
        private ProviderSqLite()
        { }

        #endregion

        #region IMapMngrProvider Members

        /// <summary>
        /// Проверяем на то, что Provider работает с загруженной БД
        /// Не должно вызывать исключений
        /// </summary>
        /// <returns>нормально=true при ошибке=false</returns>
        public bool TestProvider()
        {
            try
            {
                // The query is run and the reader is opened only to prove that the connection and
                // schema respond. Any exception means false, because this method must not throw.
                using (SQLiteCommand cmd = ProviderSqLiteCMD.GET_FOLDER(conn, -1))
                using (SQLiteDataReader dr = cmd.ExecuteReader())
                { }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Получение списка слоёв из бд
        /// </summary>
        /// <returns></returns>
        public DataSet GetMiMapCatalog()
        {
            SQLiteDataAdapter da = new SQLiteDataAdapter(@"select ""OWNERNAME"", ""TABLENAME"" from ""MAPINFO_MAPCATALOG""", conn);
            DataSet ds = new DataSet();
            da.Fill(ds);
            return ds;
        }



        /// <summary>
        /// получить папку из БД в кач-ве списка
        /// </summary>
        /// <param name="ID_Folder">ID_Folder=null - корневая папка</param>
        /// <returns></returns>
        public List<ItemData> GetFolder(int? ID_Folder)
        {
            try
            {
                List<ItemData> list = new List<ItemData>();

                // A null folder id is passed as -1, which is the root.
                using (SQLiteCommand cmd = ProviderSqLiteCMD.GET_FOLDER(conn, ID_Folder.HasValue ? ID_Folder.Value : -1))
                using (SQLiteDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // Column 4 may hold DBNull or a non-string value, and such notes become an
                        // empty string instead of throwing.
                        object value = dr.GetValue(4);
                        string Notes = "";
                        if (value is string)
                            Notes = value as string;
                        // Column 3 is stored as an integer, and only the value 1 counts as true.
                        list.Add(new ItemData(dr.GetInt32(0), (ItemTypes)dr.GetInt32(2), dr.GetString(1), dr.GetInt32(3) == 1, Notes));
                    }

                    return list;
                }
            }
            catch (Exception Ex)
            {
                XtraMessageBox.Show(owner, "Произошла ошибка при загрузке" + Environment.NewLine + Ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Null, not an empty list, tells the caller that loading failed. An empty folder
                // returns an empty list.
                return null;
            }
        }

        /// <summary>
        /// новая или уже существующая папка создаётся в заданной папке
        /// </summary>
        /// <param name="ID_Item">id новой папки или уже существующей. null=создание новой</param>
        /// <param name="ID_Parent">id рабочей папки. null=корень</param>
        /// <param name="Name">имя папки</param>
        /// <returns>ID_Item папки, -1 при ошибке</returns>
        public int PutFolder(int? ID_Item, int? ID_Parent, string Name)
        {
            try
            {
                ProviderSqLiteCMD.PUT_FOLDER(conn, ref ID_Item, ID_Parent, Name);
                return ID_Item.HasValue ? ID_Item.Value : -1;
            }
            catch (SQLiteException ex)
            {
                // SQLite error code 19 is a constraint violation. Here it is reported as a
                // duplicate name, and on delete it is reported as a folder that still has
                // children.
                if (ex.ErrorCode == 19)
                    XtraMessageBox.Show(owner, "Папка с указанным именем уже существует. Задайте другое имя.", "Ошибка при изменении названия", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    XtraMessageBox.Show(owner, "Ошибка во время созданения папки" + Environment.NewLine + ex.ErrorCode + ": " + ex.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return -1;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Произошла ошибка во время созданения папки" + Environment.NewLine + ex.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
        }

        /// <summary>
        /// удаление выбранной папки
        /// </summary>
        /// <param name="ID_Item">id папки</param>
        /// <returns>true=норм false=ошибка</returns>
        public bool DelFolder(int ID_Item)
        {
            try
            {
                // Negative ids, including the -1 used for the root, are refused without touching
                // the database.
                if (ID_Item < 0)
                    return false;

                ProviderSqLiteCMD.DEL_FOLDER(conn, ID_Item);
                return true;
            }
            catch (SQLiteException ex)
            {
                if (ex.ErrorCode == 19)
                    XtraMessageBox.Show(owner, "Папка содержит подобъекты. Удаление невозможно", "Ошибка при удалении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    XtraMessageBox.Show(owner, "Произошла ошибка во время удаления папки" + Environment.NewLine + ex.ErrorCode + ": " + ex.Message, "Ошибка при удалении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Произошла ошибка во время удаления папки" + Environment.NewLine + ex.Message, "Ошибка при удалении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }



        /// <summary>
        /// Получить описание карты
        /// </summary>
        /// <param name="ID_Item"></param>
        /// <param name="ID_Folder">рабочей папки. -1=корень</param>
        /// <param name="Name">имя объекта</param>
        /// <param name="OwnerName">имя владельца объекта на сервере</param>
        /// <param name="TableName">имя таблицы карты на сервере</param>
        /// <param name="IsAutoKey">создавать ли ключ при импорте</param>
        /// <returns>false=ошибка</returns>
        public bool GetMap(int ID_Item, out int ID_Folder, out string Name, out string OwnerName, out string TableName, out bool IsAutoKey)
        {
            string s;
            return GetMap(ID_Item, out ID_Folder, out Name, out OwnerName, out TableName, false, out s, out IsAutoKey);
        }

        /// <summary>
        /// Получить описание карты
        /// </summary>
        /// <param name="ID_Item"></param>
        /// <param name="ID_Folder">родительской папки. -1=корень</param>
        /// <param name="Name">имя объекта</param>
        /// <param name="OwnerName">имя владельца объекта на сервере</param>
        /// <param name="TableName">имя таблицы карты на сервере</param>
        /// <param name="MetaData">метаинформация</param>
        /// <param name="IsAutoKey"></param>
        /// <returns>false=ошибка</returns>
        public bool GetMap(int ID_Item, out int ID_Folder, out string Name, out string OwnerName, out string TableName, out string MetaData, out bool IsAutoKey)
        {
            return GetMap(ID_Item, out ID_Folder, out Name, out OwnerName, out TableName, true, out MetaData, out IsAutoKey);
        }

        /// <summary>
        /// Получить описание карты
        /// </summary>
        /// <param name="ID_Item"></param>
        /// <param name="ID_Folder">родительской папки. -1=корень</param>
        /// <param name="Name">имя объекта</param>
        /// <param name="OwnerName">имя владельца объекта на сервере</param>
        /// <param name="TableName">имя таблицы карты на сервере</param>
        /// <param name="LoadMeta">читать ли в память метаданные</param>
        /// <param name="MetaData">метаинформация</param>
        /// <param name="IsAutoKey"></param>
        /// <returns>false=ошибка</returns>
        private bool GetMap(int ID_Item, out int ID_Folder, out string Name, out string OwnerName, out string TableName, bool LoadMeta, out string MetaData, out bool IsAutoKey)
        {
            ID_Folder = -1;
            Name = null;
            OwnerName = null;
            TableName = null;
            MetaData = null;
            // IsAutoKey is only ever returned as false by this method.
            IsAutoKey = false;
            try
            {
                using (SQLiteCommand cmd = ProviderSqLiteCMD.GET_MAP(conn, ID_Item))
                using (SQLiteDataReader dr = cmd.ExecuteReader())
                {
                    if (!dr.Read())
                        return false;

                    ID_Folder = dr.GetInt32(0);
                    Name = dr.GetString(1);
                    OwnerName = dr.GetString(2);
                    TableName = dr.GetString(3);
                    // Metadata is decoded only on request, so the overload without MetaData skips
                    // converting a possibly large blob.
                    if (LoadMeta && dr[4] != DBNull.Value)
                    {
                        byte[] bytes = dr[4] as byte[];
                        if (bytes != null && bytes.Length != 0)
                            MetaData = System.Text.Encoding.Default.GetString(bytes);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке слоя:" + Environment.NewLine + ex.Message, "Загрузка слоя", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// создать новую карту в указанной папке
        /// </summary>
        /// <param name="ID_Item">id новой карты или уже существующей. null=создание новой</param>
        /// <param name="ID_Folder">id родительской папки</param>
        /// <param name="Name">имя карты</param>
        /// <param name="OwnerName">имя владельца таблицы карты на сервере</param>
        /// <param name="TableName">имя таблицы карты на сервере</param>
        /// <param name="MetaData">метаинформация</param>
        /// <param name="IsAutoKey">создавать ли ключ при импорте</param>
        /// <returns>ID_Item карты, -1 при ошибке</returns>
        public int PutMap(int? ID_Item, int? ID_Folder, string Name, string OwnerName, string TableName, string MetaData, bool? IsAutoKey)
        {
            try
            {
                // A null MetaData is signalled separately from the bytes, so PUT_MAP can tell "no
                // metadata given" from an empty string, which becomes a zero-length array.
                bool MetaDataNotNull = false;
                byte[] bmdata = null;
                if (MetaData != null)
                {
                    bmdata = System.Text.Encoding.Default.GetBytes(MetaData);
                    MetaDataNotNull = true;
                }
                ProviderSqLiteCMD.PUT_MAP(conn, ref ID_Item, ID_Folder
                    , Name, OwnerName, TableName
                    , MetaDataNotNull, bmdata);
                return ID_Item.HasValue ? ID_Item.Value : -1;
            }
            catch (SQLiteException ex)
            {
                if (ex.ErrorCode == 19)
                    XtraMessageBox.Show(owner, "Слой с указанным именем уже существует. Задайте другое имя.", "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    XtraMessageBox.Show(owner, "Ошибка при загрузке слоя:" + Environment.NewLine + ex.Message, "Загрузка слоя", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return -1;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке слоя:" + Environment.NewLine + ex.Message, "Загрузка слоя", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
        }

        /// <summary>
        /// удаление выбранной карты
        /// </summary>
        /// <param name="ID_Item">id карты</param>
        /// <returns>true=норм false=ошибка</returns>
        public bool DelMap(int ID_Item)
        {
            try
            {
                if (ID_Item < 0)
                    return false;

                ProviderSqLiteCMD.DEL_MAP(conn, ID_Item);
                return true;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при удалении слоя:" + Environment.NewLine + ex.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }



        /// <summary>
        /// получение xwor файла из БД
        /// </summary>
        /// <param name="pr"></param>
        /// <param name="LabelText"></param>
        /// <param name="di">директория, в которой нужно создать </param>
        /// <param name="FileName">имя файла для создания, если null, то берётся из БД</param>
        /// <param name="ID_Item">id описание файла в БД</param>
        /// <param name="IsGroup">это групповой набор файлов или один файл, возвращается</param>
        /// <returns>null=ошибка</returns>
        public FileInfo GetXWor(Progress pr, string LabelText, DirectoryInfo di, string FileName, int ID_Item, out bool IsGroup)
        {
            string ow = "";
            IsGroup = false;
            try
            {
                using (SQLiteCommand cmd = ProviderSqLiteCMD.GET_XWOR(conn, ID_Item))
                using (SQLiteDataReader dr = cmd.ExecuteReader())
                {
                    if (!dr.Read())
                        return null;

                    dr.GetInt32(0);
                    IsGroup = dr.GetInt32(2) == 1;
                    // An explicit FileName wins. Otherwise the stored name gets ".gwor" for a
                    // group set or ".xwor" for a single file.
                    ow = string.IsNullOrWhiteSpace(FileName) ? dr[1].ToString() + (IsGroup ? ".gwor" : ".xwor") : FileName;
                    // blen is used only to size the progress bar. The bytes themselves are read
                    // until a short chunk comes back.
                    int blen = dr.GetInt32(3);
                    return DownloadFile(di, ow, pr, LabelText, dr, 4, blen);
                }
            }
            catch (SQLiteException ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + ex.Message, "Ошибка при сохранении из БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + ex.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// запись файла в процессе выполнения транзакции
        /// </summary>
        /// <param name="ID_Item">id объекта. null=создание нового пункта</param>
        /// <param name="ID_Folder">id рабочей папки. null=корень</param>
        /// <param name="Name">имя объекта</param>
        /// <param name="fi">загружаемый файл null=удалить запись</param>
        /// <param name="IsGroup">сохраняем один файл или групповой, если null, то берётся из fi или изменён, оставляется прежним</param>
        /// <returns>ID_Item, -1 при ошибке</returns>
        public int PutXWor(int? ID_Item, int? ID_Folder, string Name, FileInfo fi, bool? IsGroup)
        {
            try
            {
                byte[] bytes = null;
                if (fi != null)
                {
                    using (FileStream fs = fi.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                    using (MemoryStream ms = new MemoryStream())
                    {
                        fs.CopyTo(ms);
                        bytes = ms.ToArray();
                    }
                }
                // A null fi passes null bytes to PUT_XWOR.
                ProviderSqLiteCMD.PUT_XWOR(conn, ref ID_Item, ID_Folder, Name, bytes, IsGroup);

                return ID_Item.HasValue ? ID_Item.Value : -1;
            }
            catch (SQLiteException ex)
            {
                if (ex.ErrorCode == 19)
                    XtraMessageBox.Show(owner, "Рабочий набор с указанным именем уже существует. Задайте другое имя.", "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + ex.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return -1;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + ex.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
        }

        /// <summary>
        /// удаление выбранного рабочего набора
        /// </summary>
        /// <param name="ID_Item">id рабочего набора</param>
        /// <returns>true=норм false=ошибка</returns>
        public bool DelXWor(int ID_Item)
        {
            try
            {
                if (ID_Item < 0)
                    return false;

                ProviderSqLiteCMD.DEL_XWOR(conn, ID_Item);
                return true;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при удалении рабочего набора:" + Environment.NewLine + ex.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }



        /// <summary>
        /// получение загружаемого набора файлов из БД
        /// </summary>
        /// <param name="pr"></param>
        /// <param name="LabelText"></param>
        /// <param name="di">директория, в которой нужно создать </param>
        /// <param name="ID_Item">id уже существующего пункта</param>
        /// <returns>null=ошибка</returns>
        public FileInfo GetFiles(Progress pr, string LabelText, DirectoryInfo di, int ID_Item)
        {
            bool err = false;
            FileInfo startFi = null;
            List<FileInfo> subFs = new List<FileInfo>();
            try
            {
                //загружаю файлы
                using (SQLiteCommand cmd = ProviderSqLiteCMD.GET_ITEMFILE(conn, ID_Item))
                using (SQLiteDataReader dr = cmd.ExecuteReader())
                {
                    if (!dr.Read())
                        return null;

                    dr.GetString(1);
                    string fname = dr.GetString(2);
                    int blen = dr.GetInt32(3);
                    // The key file is downloaded from column 4, and its length comes from column
                    // 3.
                    startFi = DownloadFile(di, fname, pr, LabelText, dr, 4, blen);
                    if (startFi == null)
                    {
                        err = true;
                        return null;
                    }
                }
                // Subfiles are read only after the key file has been written. If the key file
                // fails, nothing else is downloaded.
                using (SQLiteCommand cmd = ProviderSqLiteCMD.GET_ITEMSUBFILES(conn, ID_Item))
                using (SQLiteDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        string fname = dr.GetString(0);
                        int blen = dr.GetInt32(1);
                        // For subfile rows the blob is in column 2 and its length is in column 1.
                        FileInfo fi = DownloadFile(di, fname, pr, LabelText, dr, 2, blen);
                        if (fi == null)
                        {
                            err = true;
                            return null;
                        }
                        subFs.Add(fi);
                    }
                }

                // все хорошо
                return startFi;
            }
            catch (Exception ex)
            {
                err = true;
                XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + ex.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            finally
            {
                // err is set both on an exception and when DownloadFile returns null, which
                // happens on cancel as well as on error. Either way every file already written for
                // this set is deleted, so the caller never gets a partial set.
                if (err)//очищаем в случае ошибки или отмены
                {
                    try
                    {
                        if (startFi != null && startFi.Exists)
                            startFi.Delete();
                    }
                    catch { }

                    if (subFs != null)
                        foreach (FileInfo fi in subFs)
                            try
                            {
                                if (fi.Exists)
                                    fi.Delete();
                            }
                            catch { }
                }
            }
        }

        /// <summary>
        /// запись файла в процессе выполнения транзакции
        /// </summary>
        /// <param name="ID_Item">id пункта. если null=добавление нового пункта</param>
        /// <param name="ID_Folder">id папки. если null - корневая папка</param>
        /// <param name="Name">имя пункта</param>
        /// <param name="StartFileName">ключевой файл. если null пункты будут удалены из БД</param>
        /// <param name="Files">все файлы для установки</param>
        /// <param name="pr"></param>
        /// <param name="LabelText"></param>
        /// <returns>ID_Item, -1 при ошибке</returns>
        public int PutFiles(int? ID_Item, int? ID_Folder, string Name, string StartFileName, Dictionary<string, FileInfo> Files, Progress pr, string LabelText)
        {
            try
            {
                int item = -1;
                // The key file and all subfiles are written in one transaction. If any file read
                // or insert throws, the dispose without Commit rolls everything back, so the
                // stored set is never a mix of old and new files.
                using (SQLiteTransaction trans = conn.BeginTransaction())
                {
                    //сохраняю ключевой файл
                    byte[] bytes = null;
                    if (!string.IsNullOrEmpty(StartFileName))
                    using (FileStream fs = Files[StartFileName].Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                    using (MemoryStream ms = new MemoryStream())
                    {
                        fs.CopyTo(ms);
                        bytes = ms.ToArray();
                    }
                    ProviderSqLiteCMD.PUT_ITEMFILE(conn, trans, ref ID_Item, ID_Folder, Name, StartFileName, bytes);
                    item = ID_Item.HasValue ? ID_Item.Value : -1;
                    // Returning before Commit rolls back the transaction when PUT_ITEMFILE gave no
                    // id.
                    if (item < 0)
                        return -1;

                    //сохраняю все остальные файлы из списка Files
                    if (!string.IsNullOrEmpty(StartFileName))
                    {
                        // Old subfiles are removed before inserting, so a file dropped from Files
                        // does not survive a resave. This step is skipped when StartFileName is
                        // empty, in which case the subfiles are left untouched.
                        ProviderSqLiteCMD.DEL_ITEMSUBFILES(conn, trans, item);
                        foreach (KeyValuePair<string, FileInfo> kvp in Files)
                            if (kvp.Key != StartFileName)
                            {
                                using (FileStream fs = kvp.Value.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                                using (MemoryStream ms = new MemoryStream())
                                {
                                    fs.CopyTo(ms);
                                    bytes = ms.ToArray();
                                }

                                ProviderSqLiteCMD.PUT_ITEMSUBFILE(conn, trans, item, kvp.Key, bytes);
                            }
                    }

                    trans.Commit();
                }

                return item;
            }
            catch (SQLiteException ex)
            {
                if (ex.ErrorCode == 19)
                    XtraMessageBox.Show(owner, "Набор файлов с указанным именем уже существует. Задайте другое имя.", "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + ex.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return -1;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + ex.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
        }

        /// <summary>
        /// удаление выбранного набора файлов
        /// </summary>
        /// <param name="ID_Item">id набора файлов</param>
        /// <returns>true=норм false=ошибка</returns>
        public bool DelFiles(int ID_Item)
        {
            try
            {
                using (SQLiteTransaction trans = conn.BeginTransaction())
                {
                    // Subfiles are deleted before the item row, inside one transaction, so either
                    // both go or neither does.
                    ProviderSqLiteCMD.DEL_ITEMSUBFILES(conn, trans, ID_Item);
                    ProviderSqLiteCMD.DEL_ITEMFILE(conn, trans, ID_Item);

                    trans.Commit();
                }
                return true;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при удалении набора файлов:" + Environment.NewLine + ex.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }



        /// <summary>
        /// выгружает файл из БД
        /// </summary>
        /// <param name="di">директория, в которой записать файл</param>
        /// <param name="FileName">имя файла</param>
        /// <param name="pr">для отображения процесса загрузки</param>
        /// <param name="LabelText">текст назначения файла</param>
        /// <param name="rdr">курсор класса DataReader</param>
        /// <param name="bNum">номер колонки класса DataReader</param>
        /// <param name="blen">размер выгружаемого файла</param>
        /// <returns>null=ошибка</returns>
        private FileInfo DownloadFile(DirectoryInfo di, string FileName, Progress pr, string LabelText
            , SQLiteDataReader rdr, int bNum, int blen)
        {
            int BufferSize = 1040896;
            byte[] buffer = new byte[BufferSize];
            FileInfo fi = null;
            try
            {
                // The progress bar is reset before each file, and a cancel made while an earlier
                // file was downloading stops this one before the file is created.
                pr.Position = 0;
                pr.DoEvents();
                if (pr.Canceled)
                    return null;

                if (LabelText == null || LabelText == "")
                    pr.LabelText = FileName;
                else
                    pr.LabelText = LabelText;
                // Example: with BufferSize 1040896 and blen 2500000, MaxPosition is 2500000 /
                // 1040896 + 1 = 3. The first chunk is written without an Increment, so at most
                // MaxPosition - 1 increments follow. The + 1 keeps MaxPosition above zero when
                // blen is smaller than one buffer.
                pr.MaxPosition = blen / BufferSize + 1;
                string root = di.FullName;
                // The trailing separator keeps a sibling such as "C:\data2" from passing the
                // StartsWith check for "C:\data".
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    root += Path.DirectorySeparatorChar;
                // GetFullPath resolves ".." and rooted names inside FileName, so the prefix check
                // below compares the real target against the chosen directory. A name stored in
                // the database can then never create a file outside di.
                string fullName = Path.GetFullPath(Path.Combine(root, FileName));
                if (!fullName.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                    throw new IOException("Недопустимое имя файла: " + FileName);
                fi = new FileInfo(fullName);
                // FileMode.Create truncates an existing file of the same name, so a repeated
                // download overwrites the file instead of appending to it.
                using (FileStream fs = fi.Open(FileMode.Create, FileAccess.Write))
                {
                    int offset = 0;
                    int read = (int)rdr.GetBytes(bNum, offset, buffer, 0, BufferSize);
                    fs.Write(buffer, 0, read);
                    // A short read means the end of the blob was reached. A blob whose length is
                    // an exact multiple of BufferSize costs one extra GetBytes call that returns 0
                    // and writes nothing.
                    while (read == BufferSize)
                    {
                        offset += read;
                        read = (int)rdr.GetBytes(bNum, offset, buffer, 0, BufferSize);
                        fs.Write(buffer, 0, read);
                        pr.Increment();
                        // Cancellation is checked only after each full chunk. A partly written
                        // file is deleted so that a cancelled download leaves nothing behind, and
                        // null is returned the same as for an error.
                        if (pr.Canceled)
                        {
                            fs.Close();
                            try
                            {
                                if (fi != null && fi.Exists)
                                    fi.Delete();
                            }
                            catch { }
                            return null;
                        }
                    }

                    return fi;
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + ex.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // On any failure the half-written file is removed. A failed delete is swallowed so
                // the error already shown stays the only message.
                try
                {
                    if (fi != null && fi.Exists)
                        fi.Delete();
                }
                catch { }
                return null;
            }
        }

        #endregion
    }
}
