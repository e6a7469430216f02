/*
 * Stores and reads a map-manager catalogue (folders, workspace files, map layer records and
 * multi-file items) through stored procedures in the MAPMNGR schema, called over one shared ODBC
 * connection with the ODBC {CALL ...} escape syntax. Each public method except GetMiMapCatalog
 * builds its command, binds missing arguments as DBNull and runs it. On failure it shows a
 * DevExpress message box to the owner window and returns null, false or -1 instead of throwing.
 * Save methods return the id read back from an input-output first parameter. Large files go up in
 * chunks inside one transaction and come down through DownloadFile, which streams a blob column
 * from a sequential reader into a directory.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Odbc;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraEditors;
using static MapMngr.MapMngrCtrl;

namespace MapMngr
{
    /// <summary>
    /// Implements IMapMngrProvider on top of an ODBC connection and a parent window, both fixed at
    /// construction.
    /// </summary>
    class ProviderMsSql : IMapMngrProvider
    {
        /// <summary>
        /// Shared by every command; nothing here opens or closes it, so it must already be open
        /// before any call, and PutFiles and DelFiles start their transactions on it.
        /// </summary>
        OdbcConnection conn;
        /// <summary>
        /// Parent window for every error message box shown by this class.
        /// </summary>
        IWin32Window owner;
        /// <summary>
        /// Private so that a provider cannot be created without a connection and an owner.
        /// </summary>
        private ProviderMsSql() { }
        public ProviderMsSql(IDbConnection conn, IWin32Window owner)
        {
            // The cast throws InvalidCastException unless the given connection is an
            // OdbcConnection, so only ODBC connections can back this provider.
            this.conn = (OdbcConnection)conn;
            this.owner = owner;
        }

        /// <summary>
        /// Probes the schema by calling GET_FOLDER with folder id -1 and ignoring the rows. Any
        /// exception, whether a missing procedure, a lost connection or a permission error, becomes
        /// false with no message shown.
        /// </summary>
        public bool TestProvider()
        {
            try
            {
                using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.GET_FOLDER (?)}", conn))
                {
                    c.CommandType = CommandType.StoredProcedure;
                    c.Parameters.AddWithValue("ID_FOLDER", -1);
                    // Opening the reader is enough to show the call ran; it is disposed straight
                    // away without reading.
                    using (OdbcDataReader r = c.ExecuteReader())
                    {
                        //Что делать. Это тест. Нам не нужен список каталогов в корне каталога
                    }
                }
            }
            catch (System.Exception)
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
		/// Метод получает список слоёв, присутсвующих в БД MapInfo.
		/// </summary>
		/// <returns>Возвращает таблицу с данными о записях в БД.</returns>
        public DataSet GetMiMapCatalog()
        {
            // Returns every OWNERNAME and TABLENAME pair from the MapInfo catalogue table as one
            // DataTable in a new DataSet; this method has no catch, so database errors reach the
            // caller.
            OdbcDataAdapter a = new OdbcDataAdapter("SELECT OWNERNAME, TABLENAME FROM MAPINFO.MAPINFO_MAPCATALOG", this.conn);
            DataSet ds = new DataSet();
            a.Fill(ds);
            return ds;
        }

        /// <summary>
        /// Lists the rows GET_FOLDER returns for a folder id, with a null id sent as DBNull.
        /// Returns an empty list when there are no rows and null after an error, so callers must
        /// check for null before iterating.
        /// </summary>
        public List<ItemData> GetFolder(int? ID_Folder)
        {
            try
            {
                List<ItemData> items = new List<ItemData>();

                using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.GET_FOLDER (?)}", conn))
                {
                    c.CommandType = CommandType.StoredProcedure;

                    // ODBC binds ? markers by position, so the order of Add calls must match the
                    // procedure's parameters; the names, written in several styles across this
                    // class, are only labels.
                    if (ID_Folder == null)
                        c.Parameters.AddWithValue("@ID_Folder", System.DBNull.Value);
                    else
                        c.Parameters.AddWithValue("@ID_Folder", ID_Folder);

                    using (OdbcDataReader r = c.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            // Column 4 is optional metadata; any value that is not a string,
                            // DBNull included, leaves meta as the empty string.
                            Object value = r.GetValue(4);
                            // Выполняем явное преобразование
                            string meta = string.Empty;
                            if (value is string)
                                meta = value as string;

                            // Row layout is id in 0, name in 1, item type in 2 and a flag in 3
                            // that is true only when it equals 1; ItemData takes these in a
                            // different order from the columns.
                            items.Add(new ItemData(r.GetInt32(0), (ItemTypes)r.GetInt32(2), r.GetString(1), r.GetInt32(3) == 1, meta));
                        }
                    }

                    return items;
                }
            }
            catch (System.Exception er)
            {
                // Errors are reported here rather than thrown, so the null return is the only
                // signal the caller gets.
                XtraMessageBox.Show(owner, "Произошла ошибка при загрузке" + Environment.NewLine + er.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// Creates or renames a folder and returns the id the procedure writes back into the first
        /// parameter, or -1 after showing a message.
        /// </summary>
        public int PutFolder(int? ID_Item, int? ID_Parent, string Name)
        {
            try
            {
                using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.PUT_FOLDER (?, ?, ?)}", conn))
                {
                    c.CommandType = CommandType.StoredProcedure;

                    // Bound with an explicit Int type because it is input-output: a null id goes
                    // in as DBNull and the procedure's value is in pID.Value after execution.
                    OdbcParameter pID = c.Parameters.Add("@ID_ITEM", OdbcType.Int);
                    if (ID_Item == null)
                        pID.Value = System.DBNull.Value;
                    else
                        pID.Value = (int)ID_Item;

                    pID.Direction = ParameterDirection.InputOutput;
                    if (ID_Parent == null)
                        c.Parameters.AddWithValue("@ID_PARENT", System.DBNull.Value);
                    else
                        c.Parameters.AddWithValue("@ID_PARENT", ID_Parent);

                    if (Name == null)
                        c.Parameters.AddWithValue("@NAME", System.DBNull.Value);
                    else
                        c.Parameters.AddWithValue("@NAME", Name);

                    c.ExecuteNonQuery();
                    // Read only after ExecuteNonQuery, since output values are filled in by the
                    // call; if it comes back as DBNull the cast throws and the general handler
                    // returns -1.
                    return (int)pID.Value;
                }
            }
            catch (OdbcException er)
            {
                // SQLSTATE class 23000 is the standard integrity-constraint violation, reported
                // here as a duplicate folder name; any other ODBC error shows its native code and
                // message.
                if (er.Errors.Count > 0 && er.Errors[0].SQLState == "23000")
                    XtraMessageBox.Show(owner, "Папка с указанным именем уже существует. Задайте другое имя.", "Ошибка при изменении названия", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    XtraMessageBox.Show(owner, "Ошибка во время созданения папки" + Environment.NewLine + er.ErrorCode + ": " + er.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return -1;
            }
            catch (System.Exception er)
            {
                XtraMessageBox.Show(owner, "Произошла ошибка во время созданения папки" + Environment.NewLine + er.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
        }      

        /// <summary>
        /// Deletes one folder; true when the call succeeds, false after a message otherwise.
        /// </summary>
        public bool DelFolder(int ID_Item)
        {
            try
            {
                using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.DEL_FOLDER (?)}", conn))
                {
                    c.CommandType = CommandType.StoredProcedure;
                    c.Parameters.AddWithValue("@ID_ITEM", ID_Item);
                    c.ExecuteNonQuery();
                }

                return true;
            }
            catch (OdbcException er)
            {
                // The same 23000 class is reported here as the folder still having children, so
                // the wording differs from PutFolder.
                if (er.Errors.Count > 0 && er.Errors[0].SQLState == "23000")
                    XtraMessageBox.Show(owner, "Папка содержит подобъекты. Удаление невозможно", "Ошибка при удалении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                     XtraMessageBox.Show(owner, "Произошла ошибка во время удаления папки" + Environment.NewLine + er.ErrorCode + ": " + er.Message, "Ошибка при удалении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }
            catch (System.Exception er)
            {
                XtraMessageBox.Show(owner, "Произошла ошибка во время удаления папки" + Environment.NewLine + er.Message, "Ошибка при удалении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Downloads a workspace blob for an item into di under FileName and returns its FileInfo,
        /// or null when there is no row, the download is cancelled or anything fails. ISGROUP is
        /// set to false before any database work, so it is defined on every path.
        /// </summary>
        public FileInfo GetXWor(RalveVio.Progress pr, string LabelText, DirectoryInfo di, string FileName, int ID_Item, out bool ISGROUP)
        {
            string name = string.Empty;
            ISGROUP = false;

            try
            {
                using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.GET_XWOR (?)}", conn))
                {
                    c.CommandType = CommandType.StoredProcedure;

                    c.Parameters.AddWithValue("ID_ITEM#", ID_Item);

                    // SequentialAccess streams large columns but requires columns to be read in
                    // ascending index order, which is why columns 0 to 2 are read before
                    // DownloadFile reads the blob in column 3.
                    using (OdbcDataReader rdr = c.ExecuteReader(CommandBehavior.SequentialAccess))
                    {
                        // A missing row returns null without any message.
                        if (!rdr.Read())
                            return null;

                        if (rdr[0] != System.DBNull.Value)
                            rdr.GetInt32(0);
                        
                        name = rdr[1].ToString();
                        // Column 2 holds the blob length; it only sizes the progress bar in
                        // DownloadFile, whose read loop stops on the first short chunk.
                        int blen = rdr.GetInt32(2);
                        
                        // DownloadFile reports its own errors and deletes its partial file, so its
                        // result is passed straight through.
                        return DownloadFile(di, FileName, pr, LabelText, rdr, 3, blen);
                    }
                }
            }
            catch (OdbcException er)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + er.Message, "Ошибка при сохранении из БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            catch (System.Exception er)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + er.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }
        
        /// <summary>
        /// Inserts or replaces a workspace record with the whole file sent in one parameter, and
        /// returns the id written back by the procedure, or -1 after a message.
        /// </summary>
        public int PutXWor(int? ID_Item, int? ID_Folder, string Name, FileInfo fi, bool? ISGROUP)
        {
            try
            {
                using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.PUT_XWOR (?, ?, ?, ?)}", conn))
                {
                    c.CommandType = CommandType.StoredProcedure;

                    OdbcParameter pID = c.Parameters.Add("ID_ITEM#", OdbcType.Int);
                    if (ID_Item == null)
                        pID.Value = System.DBNull.Value;
                    else
                        pID.Value = (int)ID_Item;
                    pID.Direction = ParameterDirection.InputOutput;
                    
                    if (ID_Folder == null)
                        c.Parameters.AddWithValue("ID_FOLDER#", System.DBNull.Value);
                    else
                        c.Parameters.AddWithValue("ID_FOLDER#", (int)ID_Folder);

                    // An empty name is sent as NULL, exactly like a missing one.
                    if (Name == null || Name == "")
                        c.Parameters.AddWithValue("NAME$", System.DBNull.Value);
                    else
                        c.Parameters.AddWithValue("NAME$", Name);

                    // Without a file the blob parameter is still bound, typed as Image, so the
                    // call always receives four arguments.
                    if (fi == null)
                        c.Parameters.Add("BData", OdbcType.Image).Value = System.DBNull.Value;
                    else
                    {
                        using (FileStream fs = fi.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            // The whole file is read into one array and sent in a single call,
                            // unlike PutFiles, which sends data in chunks.
                            byte[] b = new byte[fs.Length];
                            fs.Read(b, 0, (int)fs.Length);
                            fs.Close();
                            c.Parameters.AddWithValue("BData", b);
                        }
                    }

                    c.ExecuteNonQuery();
                    return (int)pID.Value;
                }
            }
            catch (OdbcException er)
            {
                // A 23000 integrity violation is reported as a duplicate workspace name.
                if (er.Errors.Count > 0 && er.Errors[0].SQLState == "23000")
                    XtraMessageBox.Show(owner, "Рабочий набор с указанным именем уже существует. Задайте другое имя.", "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + er.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
            catch (System.Exception er)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + er.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
        }

        /// <summary>
        /// Deletes a workspace; true on success, false after a message.
        /// </summary>
        public bool DelXWor(int ID_Item)
        {
            try
            {

                using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.DEL_XWOR (?)}", conn))
                {
                    c.CommandType = CommandType.StoredProcedure;
                    c.Parameters.AddWithValue("@ID_ITEM", ID_Item);
                    c.ExecuteNonQuery();

                    return true;
                }
            }
            catch (System.Exception er)
            {
                XtraMessageBox.Show(owner, "Ошибка при удалении рабочего набора:" + Environment.NewLine + er.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;                
            };
        }

        /// <summary>
        /// Overload that skips decoding the metadata blob and discards its result.
        /// </summary>
        public bool GetMap(int ID_Item, out int ID_Folder, out string Name, out string OwnerName, out string TableName, out bool IsAutoKey)
        {
            string meta;
            return GetMap(ID_Item, out ID_Folder, out Name, out OwnerName, out TableName, false, out meta, out IsAutoKey);
        }

        /// <summary>
        /// Overload that also decodes the metadata blob into MetaData.
        /// </summary>
        public bool GetMap(int ID_Item, out int ID_Folder, out string Name, out string OwnerName, out string TableName, out string MetaData, out bool IsAutoKey)
        {
            return GetMap(ID_Item, out ID_Folder, out Name, out OwnerName, out TableName, true, out MetaData, out IsAutoKey);
        }
        
        /// <summary>
        /// Fills the out values from the first GET_MAP row. They are all preset first, so a missing
        /// row or an error still leaves defined results (folder -1, null strings, IsAutoKey false),
        /// and both cases return false.
        /// </summary>
        private bool GetMap(int ID_Item, out int ID_Folder, out string Name, out string OwnerName, out string TableName, bool LoadMeta, out string MetaData, out bool IsAutoKey)
        {
            ID_Folder = -1; Name = null; OwnerName = null; TableName = null; MetaData = null; IsAutoKey = false;
            try
            {
                using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.GET_MAP (?)}", conn))
                {
                    c.CommandType = CommandType.StoredProcedure;

                    c.Parameters.AddWithValue("@ID_ITEM", ID_Item);

                    using (OdbcDataReader r = c.ExecuteReader())
                    {
                        if (!r.Read())
                            return false;

                        // A NULL folder maps to -1, the same value used when no row is found.
                        ID_Folder = r[0] == System.DBNull.Value ? -1 : r.GetInt32(0);
                        // Name, owner and table are read with GetString, which throws on NULL;
                        // that lands in the catch and returns false.
                        Name = r.GetString(1);
                        OwnerName = r.GetString(2);
                        TableName = r.GetString(3);
                        // Metadata is stored as bytes encoded with Encoding.Default, the same
                        // encoding PutMap uses, so the two must stay in step for text to
                        // round-trip.
                        if (LoadMeta && r[4] != System.DBNull.Value)
                            MetaData = Encoding.Default.GetString((byte[])r[4]);

                        return true;
                    }
                }
            }
            catch (System.Exception er)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке слоя:" + Environment.NewLine + er.Message, "Загрузка слоя", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        
        /// <summary>
        /// Inserts or updates a layer record and returns the id from the input-output first
        /// parameter, or -1 after a message.
        /// </summary>
        public int PutMap(int? ID_Item, int? ID_Folder, string Name, string OwnerName, string TableName, string MetaData,  bool? IsAutoKey)
        {
            try
            {
                using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.PUT_MAP (?, ?, ?, ?, ?, ?, ?)}", conn))
                {
                    c.CommandType = CommandType.StoredProcedure;

                    OdbcParameter pID = c.Parameters.Add("ID_ITEM#", OdbcType.Int);
                    if (ID_Item == null)
                        pID.Value = System.DBNull.Value;
                    else
                        pID.Value = (int)ID_Item;
                    pID.Direction = ParameterDirection.InputOutput;

                    if (ID_Folder == null)
                        c.Parameters.AddWithValue("ID_FOLDER#", System.DBNull.Value);
                    else
                        c.Parameters.AddWithValue("ID_FOLDER#", (int)ID_Folder);

                    if (Name == null || Name == "")
                        c.Parameters.AddWithValue("NAME$", System.DBNull.Value);
                    else
                        c.Parameters.AddWithValue("NAME$", Name);
                     
                    if (OwnerName == null || OwnerName == "")
                        c.Parameters.AddWithValue("OWNERNAME$", System.DBNull.Value);
                    else
                        c.Parameters.AddWithValue("OWNERNAME$", OwnerName);
                    
                    if (TableName == null || TableName == "")
                        c.Parameters.AddWithValue("TABLENAME$", System.DBNull.Value);
                    else
                        c.Parameters.AddWithValue("TABLENAME$", TableName);

                    // The flag and blob pair tells three cases apart: null sends 0 with a NULL
                    // blob, an empty string sends 1 with a NULL blob, and any other text sends 1
                    // with its Encoding.Default bytes, so null and empty metadata are not treated
                    // alike.
                    if (MetaData == null)
                    {
                        c.Parameters.AddWithValue("HASMETAPARAM#", 0);
                        c.Parameters.Add("METABDATA", OdbcType.Image).Value = System.DBNull.Value;
                    }
                    else if (MetaData == "")
                    {
                        c.Parameters.AddWithValue("HASMETAPARAM#", 1);
                        c.Parameters.Add("METABDATA", OdbcType.Image).Value = System.DBNull.Value;
                    }
                    else
                    {
                        Encoding enc = Encoding.Default;
                        byte[] arrMeta = enc.GetBytes(MetaData);
                        c.Parameters.AddWithValue("HASMETAPARAM#", 1);
                        c.Parameters.AddWithValue("METABDATA", arrMeta);                        
                    }

                    c.ExecuteNonQuery();
                    return (int)pID.Value;
                }
            }
            catch (OdbcException er)
            {
                // A 23000 integrity violation is reported as a duplicate layer name.
                if (er.Errors.Count > 0 && er.Errors[0].SQLState == "23000")
                    XtraMessageBox.Show(owner, "Слой с указанным именем уже существует. Задайте другое имя.", "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    XtraMessageBox.Show(owner, "Ошибка при загрузке слоя:" + Environment.NewLine + er.Message, "Загрузка слоя", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
            catch (System.Exception er)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке слоя:" + Environment.NewLine + er.Message, "Загрузка слоя", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
        }
        
        /// <summary>
        /// Deletes a layer record; true on success, false after a message.
        /// </summary>
        public bool DelMap(int ID_Item)
        {
            try
            {

                using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.DEL_MAP (?)}", conn))
                {
                    c.CommandType = CommandType.StoredProcedure;
                    c.Parameters.AddWithValue("@ID_ITEM", ID_Item);
                    c.ExecuteNonQuery();

                    return true;
                }
            }
            catch (System.Exception er)
            {
                XtraMessageBox.Show(owner, "Ошибка при удалении слоя:" + Environment.NewLine + er.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            };
        }
        
        /// <summary>
        /// Downloads an item's start file and all its sub-files into di and returns the start file,
        /// or null on a missing row, cancel or error. Each file written is tracked so that the
        /// finally block can remove the partial set whenever isError is set.
        /// </summary>
        public FileInfo GetFiles(RalveVio.Progress pr, string LabelText, DirectoryInfo di, int ID_Item)
        {
            bool isError = false;
            FileInfo fiSTART = null;
            List<FileInfo> fiSUB = new List<FileInfo>();
            try
            {
                string startFileName;

                using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.GET_ITEMFILE (?)}", conn))
                {
                    c.CommandType = CommandType.StoredProcedure;

                    c.Parameters.AddWithValue("ID_ITEM#", ID_Item);

                    using (OdbcDataReader rdr = c.ExecuteReader(CommandBehavior.SequentialAccess))
                    {
                        if (!rdr.Read())
                            return null;

                        rdr.GetString(1);
                        startFileName = rdr.GetString(2);
                        int blen = rdr.GetInt32(3);

                        fiSTART = DownloadFile(di, startFileName, pr, LabelText, rdr, 4, blen);
                        // A null from DownloadFile means it already reported the error or was
                        // cancelled and removed its own partial file; isError still triggers the
                        // shared cleanup.
                        if (fiSTART == null)
                        {
                            isError = true;
                            return null;
                        }
                    }
                }

                // Sub-files come as rows of name, length and blob, each saved into the same
                // directory as the start file.
                using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.GET_ITEMSUBFILES (?)}", conn))
                {
                    c.CommandType = CommandType.StoredProcedure;

                    c.Parameters.AddWithValue("ID_ITEM#", ID_Item);
                    c.ExecuteNonQuery();

                    using (OdbcDataReader rdr = c.ExecuteReader(CommandBehavior.SequentialAccess))
                    {
                        while (rdr.Read())
                        {
                            string fName = rdr.GetString(0);
                            int blen = rdr.GetInt32(1);

                            FileInfo fi = DownloadFile(di, fName, pr, LabelText, rdr, 2, blen);
                            // One failed or cancelled sub-file aborts the whole download; the
                            // finally block then deletes the start file and every sub-file already
                            // saved.
                            if (fi == null)
                            {
                                isError = true;
                                return null;
                            }

                            fiSUB.Add(fi);
                        }
                    }
                }

                return fiSTART;
            }
            catch (System.Exception er)
            {
                isError = true;
                XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + er.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            finally
            {
                // Cleanup runs only on failure; each delete swallows its own error so that one
                // locked file does not stop the rest from being removed.
                if (isError)
                {
                    try { if (fiSTART != null && fiSTART.Exists) fiSTART.Delete(); }
                    catch { }

                    if (fiSUB != null)
                        foreach (FileInfo fi in fiSUB)
                        {
                            try { if (fi.Exists) fi.Delete(); }
                            catch { }
                        }
                }
            }
        }
        
        /// <summary>
        /// Returns buf itself when sz fills it, otherwise a new array holding exactly the first sz
        /// bytes; for example a final read of 418,208 bytes yields a 418,208-byte array.
        /// </summary>
        private byte[] GetBytes(byte[] buf, int sz)
        {
            if (sz != buf.Length)
            {
                byte[] tmp = new byte[sz];
                Array.Copy(buf, tmp, sz);
                return tmp;
            }
            return buf;
        }
        
        /// <summary>
        /// Saves a multi-file item in one transaction. PUT_ITEMFILE writes the item with the start
        /// file's first chunk and returns the id, PUT_ITEMFILECHUNK sends the start file's
        /// remaining chunks, and DEL_ITEMSUBFILES clears old sub-files. Each other file in Files
        /// then goes up as one PUT_ITEMSUBFILE call plus PUT_ITEMSUBFILECHUNK calls. Returns the
        /// item id, or -1 on cancel or error, and in both cases the transaction is disposed without
        /// Commit.
        /// </summary>
        public int PutFiles(int? ID_Item, int? ID_Folder, string Name, string StartFileName, Dictionary<string, FileInfo> Files, RalveVio.Progress pr, string LabelText)
        {
            // Holds whichever file is being read, so the finally block can close it when a cancel
            // or exception leaves early.
            FileStream fs = null;
            try
            {
                int id_ITEM = -1;
                
                // Chunk size in bytes for every upload call; DownloadFile reads with the same
                // size.
                const int intMaxSize = 1040896;
                byte[] arrBytes = new byte[intMaxSize];
                int currPosition;

                using (OdbcTransaction t = conn.BeginTransaction())
                {
                    using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.PUT_ITEMFILE (?, ?, ?, ?, ?)}", conn))
                    {
                        c.CommandType = CommandType.StoredProcedure;
                        c.Transaction = t;

                        OdbcParameter pID = c.Parameters.Add("ID_ITEM#", OdbcType.Int);
                        if (ID_Item == null)
                            pID.Value = System.DBNull.Value;
                        else
                            pID.Value = (int)ID_Item;
                        pID.Direction = ParameterDirection.InputOutput;

                        if (ID_Folder == null)
                            c.Parameters.AddWithValue("ID_FOLDER#", System.DBNull.Value);
                        else
                            c.Parameters.AddWithValue("ID_FOLDER#", (int)ID_Folder);

                        if (Name == null || Name == "")
                            c.Parameters.AddWithValue("NAME$", System.DBNull.Value);
                        else
                            c.Parameters.AddWithValue("NAME$", Name);

                        if (StartFileName == null || StartFileName == "")
                        {
                            c.Parameters.AddWithValue("FILENAME$", System.DBNull.Value);
                            c.Parameters.Add("BData", OdbcType.Image).Value = System.DBNull.Value;
                        }
                        else
                        {
                            c.Parameters.AddWithValue("FILENAME$", StartFileName);
                            // StartFileName must be a key of Files; otherwise KeyNotFoundException
                            // reaches the general handler and -1 is returned.
                            fs = Files[StartFileName].Open(FileMode.Open, FileAccess.Read, FileShare.Read);
                            pr.DoEvents();
                            // A cancel here returns -1 with no message; the transaction is left
                            // uncommitted.
                            if (pr.Canceled)
                                return -1;

                            pr.Position = 0;
                            pr.LabelText = String.IsNullOrEmpty(LabelText) ? StartFileName : LabelText;
                            // Progress counts the chunks after the first one: a 2,500,000-byte
                            // file gives MaxPosition 2 by integer division by 1,040,896, matching
                            // the two later chunk calls of 1,040,896 and 418,208 bytes.
                            pr.MaxPosition = (int)(fs.Length / intMaxSize);
                            currPosition = fs.Read(arrBytes, 0, intMaxSize);
                            // The first chunk goes with PUT_ITEMFILE, so the item id exists before
                            // any PUT_ITEMFILECHUNK call uses it.
                            c.Parameters.AddWithValue("BData", GetBytes(arrBytes, currPosition));
                        }

                        c.ExecuteNonQuery();
                        // Every later call in the transaction is keyed by this id, which also
                        // covers the case where a null ID_Item was passed in.
                        id_ITEM = (int)pID.Value;
                    }


                    // Without a start file only the item row is written; sub-files are neither
                    // cleared nor uploaded.
                    if (!String.IsNullOrEmpty(StartFileName))
                    {
                        // Continues from where the first chunk ended; a read of 0 bytes ends the
                        // loop.
                        currPosition = fs.Read(arrBytes, 0, intMaxSize);
                        while (currPosition > 0)
                        {
                            pr.DoEvents();
                            pr.Increment();
                            if (pr.Canceled)
                                return -1;

                            using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.PUT_ITEMFILECHUNK (?, ?)}", conn))
                            {
                                c.CommandType = CommandType.StoredProcedure;
                                c.Transaction = t;
                                c.Parameters.AddWithValue("ID_ITEM#", id_ITEM);
                                c.Parameters.AddWithValue("BData", GetBytes(arrBytes, currPosition));
                                c.ExecuteNonQuery();
                            }

                            currPosition = fs.Read(arrBytes, 0, intMaxSize);
                        }
                        fs.Close();

                        // Old sub-files are deleted before the new set is written, so after commit
                        // the stored sub-files are exactly the other entries of Files.
                        using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.DEL_ITEMSUBFILES (?)}", conn))
                        {
                            c.CommandType = CommandType.StoredProcedure;
                            c.Transaction = t;
                            c.Parameters.AddWithValue("ID_ITEM#", id_ITEM);
                            c.ExecuteNonQuery();
                        }
                        foreach (KeyValuePair<string, FileInfo> kvp in Files)
                        {
                            // Skips the start file, which was already stored through PUT_ITEMFILE
                            // and its chunks.
                            if (kvp.Key != StartFileName)
                            {
                                fs = kvp.Value.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
                                pr.DoEvents();
                                if (pr.Canceled)
                                    return -1;

                                pr.Position = 0;
                                pr.LabelText = String.IsNullOrEmpty(LabelText) ? kvp.Key : LabelText;
                                pr.MaxPosition = (int)(fs.Length / intMaxSize);

                                using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.PUT_ITEMSUBFILE (?, ?, ?)}", conn))
                                {
                                    c.CommandType = CommandType.StoredProcedure;
                                    c.Transaction = t;
                                    c.Parameters.AddWithValue("ID_ITEM#", id_ITEM);
                                    c.Parameters.AddWithValue("FILENAME$", kvp.Key);
                                    // As with the start file, the first chunk goes with
                                    // PUT_ITEMSUBFILE and later chunks follow with
                                    // PUT_ITEMSUBFILECHUNK, keyed by item id and file name.
                                    currPosition = fs.Read(arrBytes, 0, intMaxSize);
                                    c.Parameters.AddWithValue("BData", GetBytes(arrBytes, currPosition));
                                    c.ExecuteNonQuery();
                                }

                                currPosition = fs.Read(arrBytes, 0, intMaxSize);
                                while (currPosition > 0)
                                {
                                    pr.DoEvents();
                                    pr.Increment();
                                    if (pr.Canceled)
                                        return -1;

                                    using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.PUT_ITEMSUBFILECHUNK (?, ?, ?)}", conn))
                                    {
                                        c.CommandType = CommandType.StoredProcedure;
                                        c.Transaction = t;
                                        c.Parameters.AddWithValue("ID_ITEM#", id_ITEM);
                                        c.Parameters.AddWithValue("FILENAME$", kvp.Key);
                                        c.Parameters.AddWithValue("BData", GetBytes(arrBytes, currPosition));
                                        c.ExecuteNonQuery();
                                    }

                                    currPosition = fs.Read(arrBytes, 0, intMaxSize);
                                }
                                fs.Close();
                            }
                        }
                    }
                    // Reached only when every file has been sent without a cancel or an error.
                    t.Commit();
                }

                return id_ITEM;
            }
            catch (OdbcException er)
            {
                if (er.Errors.Count > 0 && er.Errors[0].SQLState == "23000")
                    XtraMessageBox.Show(owner, "Набор файлов с указанным именем уже существует. Задайте другое имя.", "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + er.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
            catch (System.Exception er)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + er.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
            finally
            {
                // Closes a stream left open by an early return or exception; closing an already
                // closed FileStream again has no effect.
                if (fs != null) fs.Close();
            }
        }
        
        /// <summary>
        /// Removes an item's sub-files and then its start file in one transaction, so both deletes
        /// are committed together or, if one throws, neither is.
        /// </summary>
        public bool DelFiles(int ID_Item)
        {
            try
            {
                using (OdbcTransaction t = conn.BeginTransaction())
                {
                    using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.DEL_ITEMSUBFILES (?)}", conn))
                    {
                        c.CommandType = CommandType.StoredProcedure;
                        c.Transaction = t;
                        c.Parameters.AddWithValue("@ID_ITEM", ID_Item);
                        c.ExecuteNonQuery();
                    }
                    using (OdbcCommand c = new OdbcCommand("{CALL MAPMNGR.DEL_ITEMFILE (?)}", conn))
                    {
                        c.CommandType = CommandType.StoredProcedure;
                        c.Transaction = t;
                        c.Parameters.AddWithValue("@ID_ITEM", ID_Item);
                        c.ExecuteNonQuery();
                    }

                    t.Commit();
                }

                return true;
            }
            catch (System.Exception er)
            {
                XtraMessageBox.Show(owner, "Ошибка при удалении набора файлов:" + Environment.NewLine + er.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            };
        }

        /// <summary>
        /// Streams blob column bNum of the reader's current row into a file named FileName inside
        /// di, reading in 1,040,896-byte chunks. Returns the file, or null after a cancel or error,
        /// with any partial file deleted. blen only sizes the progress bar.
        /// </summary>
        private FileInfo DownloadFile(DirectoryInfo di, string FileName, RalveVio.Progress pr, string LabelText, OdbcDataReader rdr, int bNum, int blen)
        {
            const int buflen = 1040896;
            byte[] buf = new byte[buflen];
            FileInfo fi = null;
            int sz, ok;
            try
            {
                pr.Position = 0;
                pr.DoEvents();
                // A cancel already requested before the download starts returns null before any
                // file is created.
                if (pr.Canceled)
                    return null;

                pr.LabelText = String.IsNullOrEmpty(LabelText) ? FileName : LabelText;
                // One more step than whole chunks: blen 2,500,000 gives 2 + 1 = 3.
                pr.MaxPosition = (blen / buflen) + 1;

                // The target path is resolved and must lie inside di; a name such as ..\other.tab
                // resolves outside it, throws ArgumentException and ends in the catch below.
                string basePath = Path.GetFullPath(di.FullName);
                // The trailing separator stops a sibling folder whose name merely begins with di's
                // name from passing the prefix test.
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    basePath += Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(Path.Combine(di.FullName, FileName));
                if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                    throw new ArgumentException("Недопустимое имя файла: " + FileName);

                fi = new FileInfo(fullPath);
                // FileMode.Create overwrites any existing file of that name.
                using (FileStream fs = fi.Open(FileMode.Create, FileAccess.Write))
                {
                    sz = 0;
                    ok = (int)rdr.GetBytes(bNum, sz, buf, 0, buflen);
                    fs.Write(buf, 0, ok);
                    // A full chunk means more may follow; the first short read, including 0, ends
                    // the loop. For 2,500,000 bytes the reads return 1,040,896, then 1,040,896,
                    // then 418,208.
                    while (ok == buflen)
                    {
                        sz += ok;
                        ok = (int)rdr.GetBytes(bNum, sz, buf, 0, buflen);
                        fs.Write(buf, 0, ok);
                        // Progress and cancel are checked only after the second and later chunks,
                        // so a file that fits in one chunk cannot be cancelled once writing has
                        // begun.
                        pr.Increment();
                        if (pr.Canceled)
                        {
                            fs.Close();
                            // A cancelled download deletes its partial file, so callers never
                            // receive a truncated file.
                            try { if (fi != null && fi.Exists) fi.Delete(); }
                            catch { }
                            return null;
                        }
                    }

                    return fi;
                }
            }
            catch (System.Exception er)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + er.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // On error the partial file is removed as well, and a failed delete is ignored so
                // that null is still returned.
                try { if (fi != null && fi.Exists) fi.Delete(); }
                catch { }
                return null;
            }
        }
    }
}
