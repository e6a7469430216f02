/*
 * Stores and loads a map manager's folders, workspace files, map layer records and file sets in a
 * PostgreSQL database over ODBC, calling stored procedures in the MAPMNGR schema on the connection
 * given to the constructor. Binary content lives in large objects addressed by an Int64 oid.
 * createOid and UploadFile create and fill one; getOid and DownloadFile read it back, either whole
 * or in chunks of 0xFE200 (1041920) bytes. Write methods that store content begin a transaction on
 * the shared connection, so the new object and the row that points to it commit together. Most
 * interface methods catch errors, show them in a message box owned by the stored window, and
 * return null, false or -1 instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Data.Odbc;
using static MapMngr.MapMngrCtrl;
using RalveVio;
using DevExpress.XtraEditors;

namespace MapMngr
{
	/// <summary>
	/// Every SQL string uses the ODBC call escape with ? placeholders, which OdbcCommand binds by
	/// position. The order of the Parameters.Add calls must therefore match the procedure's
	/// argument order; the parameter names are only labels.
	/// </summary>
	internal class ProviderPgSql : IMapMngrProvider
	{
        /// <summary>
        /// Native check that TestProvider consults before any database work; a false result makes
        /// the provider report itself unusable.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("SmartPanelsLib.dll")]
        public static extern bool AllowDatabase();
        /// <summary>
        /// Shared by every method. Transactions are begun on it, and a command joins one only when
        /// its Transaction property is set.
        /// </summary>
        private OdbcConnection conn;
        /// <summary>
        /// Parent window for every error message box shown by this provider.
        /// </summary>
        private IWin32Window owner;
        /// <summary>
        /// Without a public parameterless constructor, a provider can only be built with a
        /// connection and an owner.
        /// </summary>
        private ProviderPgSql()
        {           
        }
        public ProviderPgSql(IDbConnection conn, IWin32Window owner)
		{
			// The cast needs an OdbcConnection; any other IDbConnection throws
			// InvalidCastException here.
			this.conn = (OdbcConnection)conn;
            this.owner = owner;
    }
        /// <summary>
        /// Returns true only when the native check passes, GET_FOLDER runs, and the schema name can
        /// be fetched and set as the session search_path. Any exception along the way yields false
        /// without a message box.
        /// </summary>
        public bool TestProvider()
        {
            try
            {
                if (!AllowDatabase())
                    return false;
                string sql = "{call \"MAPMNGR\".\"GET_FOLDER\" (?)}";
                using (OdbcCommand cmd = new OdbcCommand(sql, conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The reader is opened and disposed without being read; only the absence of an
                    // exception matters.
                    cmd.Parameters.AddWithValue("id_folder", -1);
                    using (OdbcDataReader dr = cmd.ExecuteReader())
                    {
                    }
                }
                string schema;
                using(OdbcCommand cmd = new OdbcCommand("select \"MAPMNGR\".\"GET_SCHEMA_NAME\"()", conn))
                    schema = (string)cmd.ExecuteScalar();
                // Single quotes in the schema name are doubled so it stays inside the string
                // literal, and a null result becomes an empty string. The setting belongs to the
                // connection's session, so later statements on conn resolve unqualified names
                // against it.
                using(OdbcCommand cmd = new OdbcCommand(String.Format("SET search_path = '{0}'", (schema ?? "").Replace("'", "''")), conn))
                    cmd.ExecuteNonQuery();
            }
            catch (Exception )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Has no exception handling, so errors reach the caller. The quoted uppercase aliases give
        /// the DataTable columns the exact names OWNERNAME and TABLENAME.
        /// </summary>
        public DataSet GetMiMapCatalog()
        {
            var Cmd = new OdbcDataAdapter("select ownername as \"OWNERNAME\", tablename \"TABLENAME\" from mapinfo.mapinfo_mapcatalog", conn);
            var Ds = new DataSet();
            Cmd.Fill(Ds);
            return Ds;
        }
        #region Методы IMapMngrProvider
        /// <summary>
        /// A null ID_Folder is sent as database NULL. Result columns are 0 id, 1 name, 2 item type,
        /// 3 an integer flag that is true only when it equals 1, and 4 author. On error a message
        /// is shown and null is returned, so callers must tell null apart from an empty list.
        /// </summary>
        public List<ItemData> GetFolder(Int32? ID_Folder)
        {
            try
            {
                List<ItemData> Result = new List<ItemData>();
                using (OdbcCommand cmd = new OdbcCommand("{call \"MAPMNGR\".\"GET_FOLDER\" (?)}", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    if (!ID_Folder.HasValue)
                        cmd.Parameters.AddWithValue("@ID_Folder", DBNull.Value);
                    else
                        cmd.Parameters.AddWithValue("@ID_Folder", ID_Folder);
                    using (OdbcDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Column 4 may be NULL. Any value that is not a string, DBNull
                            // included, becomes an empty string.
                            var currauthor = dr.GetValue(4);
                            string curr_author = "";
                            if (currauthor is string)
                                curr_author = currauthor as string;

                            // ItemData takes the id, the type and then the name, so columns 2 and
                            // 1 are passed in swapped order.
                            Result.Add(
                                new ItemData
                                (
                                    dr.GetInt32(0),
                                    (ItemTypes)dr.GetInt32(2),
                                    dr.GetString(1),
                                    dr.GetInt32(3) == 1,
                                    curr_author
                                )
                            );
                        }
                    }
                    return Result;
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Произошла ошибка при загрузке" + Environment.NewLine + ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// ID_ITEM is InputOutput: the value the procedure writes back is returned as the folder
        /// id. Every failure returns -1 after a message.
        /// </summary>
        public int PutFolder(Int32? ID_Item, Int32? ID_Parent, String Name)
        {
            try
            {
                using (OdbcCommand cmd = new OdbcCommand("{call \"MAPMNGR\".\"PUT_FOLDER\" (?, ?, ?)}", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    // This parameter is added first because it binds to the first placeholder. Its
                    // Direction must be InputOutput for the written-back value to be read after
                    // execution.
                    var oparam = cmd.Parameters.Add("@ID_ITEM", OdbcType.Int);
                    if (!ID_Item.HasValue)
                        oparam.Value = DBNull.Value;
                    else
                        oparam.Value = ID_Item.Value;
                    oparam.Direction = ParameterDirection.InputOutput;

                    if (!ID_Parent.HasValue)
                        cmd.Parameters.AddWithValue("@ID_PARENT", DBNull.Value);
                    else
                        cmd.Parameters.AddWithValue("@ID_PARENT", ID_Parent);

                    if (Name == null)
                        cmd.Parameters.AddWithValue("@NAME", DBNull.Value);
                    else
                        cmd.Parameters.AddWithValue("@NAME", Name);

                    cmd.ExecuteNonQuery();
                    // If the procedure leaves the output NULL, this cast throws and the general
                    // catch returns -1.
                    return (Int32)oparam.Value;
                }
            }
            catch (OdbcException ex)
            {
                // SQLState 23505 is the standard unique-violation code and gets the "name already
                // exists" message. Other ODBC errors show the error code and text.
                if (ex.Errors.Count > 0 && ex.Errors[0].SQLState == "23505")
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
        /// Returns true only when the procedure runs without error. SQLState 23503, the standard
        /// foreign-key-violation code, is reported as the folder still holding child objects.
        /// </summary>
        public bool DelFolder(Int32 ID_Item)
        {
            try
            {
                using (OdbcCommand cmd = new OdbcCommand("{CALL \"MAPMNGR\".\"DEL_FOLDER\" (?)}", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@ID_ITEM", ID_Item);
                    cmd.ExecuteNonQuery();
                }
                return true;
            }
            catch (OdbcException ex)
            {
                if (ex.Errors.Count > 0 && ex.Errors[0].SQLState == "23503")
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
        /// Fetches one row from GET_XWOR. Column 2 as an integer sets ISGROUP (0 is false, anything
        /// else true), and column 3 is the oid whose whole content is written to a file in di.
        /// Returns null when there is no row or on any error. ISGROUP is set to false first so it
        /// is assigned on every path.
        /// </summary>
        public FileInfo GetXWor(Progress pr, string LabelText, DirectoryInfo di, String FileName, Int32 ID_Item, out Boolean ISGROUP)
        {
            ISGROUP = false;
            try
            {
                using (OdbcCommand cmd = new OdbcCommand("{CALL \"MAPMNGR\".\"GET_XWOR\" (?)}", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("ID_ITEM#", ID_Item);
                    using (OdbcDataReader r = cmd.ExecuteReader())
                    {
                        if (!r.Read())
                            return null;
                        if (r[0] != DBNull.Value)
                            r.GetInt32(0);
                        r[1].ToString();
                        ISGROUP = Convert.ToBoolean(Convert.ToInt32(r[2]));
                        // A name without an extension gets .xwor, so "city" becomes "city.xwor",
                        // while "city.wor" is kept. FileMode.Create below overwrites an existing
                        // file of that name.
                        FileInfo rfile = new FileInfo(Path.Combine(di.FullName, String.IsNullOrWhiteSpace(System.IO.Path.GetExtension(FileName)) ? Path.ChangeExtension(FileName, ".xwor") : FileName));
                        using (FileStream fs = rfile.Open(FileMode.Create, FileAccess.Write))
                        {
                            byte[] data;
                            // The oid column is unboxed directly as long, so it must arrive from
                            // the driver as a 64-bit integer.
                            getOid((long)r[3], out data);
                            fs.Write(data, 0, data.Length);
                        }
                        return rfile;
                    }
                }
            }
            catch (OdbcException ex)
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
        /// Reads the whole file into memory and stores it as one new large object through
        /// createOid, inside the same transaction as PUT_XWOR, so the object and the row commit
        /// together or not at all. An empty Name is sent as NULL, like a null one. The ID_ITEM
        /// output value is returned, or -1 on error.
        /// </summary>
        public Int32 PutXWor(Int32? ID_Item, Int32? ID_Folder, String Name, FileInfo fi, Boolean? ISGROUP)
        {
            // The transaction is begun outside the try, so a failure to begin it reaches the
            // caller rather than a message box. On any caught error Commit is skipped, and
            // disposing the uncommitted transaction rolls it back.
            using (OdbcTransaction tran = conn.BeginTransaction())
            {
                try
                {
                    using (OdbcCommand cmd = new OdbcCommand("{CALL \"MAPMNGR\".\"PUT_XWOR\" (?, ?, ?, ?, ?)}", conn))
                    {
                        cmd.Transaction = tran;
                        cmd.CommandType = CommandType.StoredProcedure;
                        var oparam = cmd.Parameters.Add("ID_ITEM#", OdbcType.Int);
                        if (!ID_Item.HasValue)
                            oparam.Value = DBNull.Value;
                        else
                            oparam.Value = ID_Item.Value;
                        oparam.Direction = ParameterDirection.InputOutput;

                        if (!ID_Folder.HasValue)
                            cmd.Parameters.AddWithValue("ID_FOLDER#", DBNull.Value);
                        else
                            cmd.Parameters.AddWithValue("ID_FOLDER#", ID_Folder.Value);

                        if (Name == null || Name == "")
                            cmd.Parameters.AddWithValue("NAME$", DBNull.Value);
                        else
                            cmd.Parameters.AddWithValue("NAME$", Name);

                        if (!ISGROUP.HasValue)
                            cmd.Parameters.AddWithValue("ISGROUP$", DBNull.Value);
                        else
                            cmd.Parameters.AddWithValue("ISGROUP$", ISGROUP);
                        // With no file, BData is NULL and no large object is created.
                        if (fi == null)
                            cmd.Parameters.Add("BData", OdbcType.Image).Value = DBNull.Value;
                        else
                        {
                            using (FileStream fs = fi.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                byte[] data = new byte[fs.Length];
                                fs.Read(data, 0, (int)fs.Length);
                                fs.Close();
                                // The oid is created under tran, so it disappears with the
                                // rollback if PUT_XWOR fails.
                                Int64 oid = createOid(data, tran);
                                cmd.Parameters.AddWithValue("BData", oid);
                            }
                        }
                        cmd.ExecuteNonQuery();
                        tran.Commit();
                        return (Int32)oparam.Value;
                    }
                }
                catch (OdbcException ex)
                {
                    if (ex.Errors.Count > 0 && ex.Errors[0].SQLState == "23505")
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
        }

        public Boolean DelXWor(Int32 ID_Item)
        {
            try
            {
                using (OdbcCommand cmd = new OdbcCommand("{CALL \"MAPMNGR\".\"DEL_XWOR\" (?)}", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@ID_ITEM", ID_Item);
                    cmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при удалении рабочего набора:" + Environment.NewLine + ex.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }


        /// <summary>
        /// Overload that skips the metadata large object; MetaData is discarded.
        /// </summary>
        public Boolean GetMap(Int32 ID_Item, out Int32 ID_Folder, out String Name, out String OwnerName, out String TableName, out Boolean IsAutoKey)
        {
            String dummy;
            return GetMap(ID_Item, out ID_Folder, out Name, out OwnerName, out TableName, false, out dummy, out IsAutoKey);
        }

        /// <summary>
        /// Overload that also reads the metadata large object and decodes it as text.
        /// </summary>
        public Boolean GetMap(Int32 ID_Item, out Int32 ID_Folder, out String Name, out String OwnerName, out String TableName, out String MetaData, out Boolean IsAutoKey)
        {
            return GetMap(ID_Item, out ID_Folder, out Name, out OwnerName, out TableName, true, out MetaData, out IsAutoKey);
        }

        /// <summary>
        /// The out values are preset (ID_Folder -1, strings null, IsAutoKey false) so every early
        /// return leaves them defined, as C# requires. Row columns are 0 folder id (NULL maps to
        /// -1), 1 to 3 name, owner and table, and 4 the metadata oid. Returns false when there is
        /// no row or on error.
        /// </summary>
        private Boolean GetMap(Int32 ID_Item, out Int32 ID_Folder, out String Name, out String OwnerName, out String TableName, Boolean LoadMeta, out String MetaData, out Boolean IsAutoKey)
        {
            ID_Folder = -1;
            Name = null;
            OwnerName = null;
            TableName = null;
            MetaData = null;
            IsAutoKey = false;
            try
            {
                using (OdbcCommand cmd = new OdbcCommand("{CALL \"MAPMNGR\".\"GET_MAP\" (?)}", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@ID_ITEM", ID_Item);
                    using (OdbcDataReader r = cmd.ExecuteReader())
                    {
                        if (!r.Read())
                            return false;
                        ID_Folder = r[0] == DBNull.Value ? -1 : r.GetInt32(0);
                        Name = r.GetString(1);
                        OwnerName = r.GetString(2);
                        TableName = r.GetString(3);
                        byte[] rr;
                        // A NULL metadata oid leaves MetaData null even when LoadMeta is true.
                        if (LoadMeta && r[4] != DBNull.Value)
                        {
                            getOid(r.GetInt64(4), out rr);
                            // Decoded with Encoding.Default, the same encoding PutMap uses to
                            // store it. A round trip keeps the text only if both sides use the
                            // same default encoding.
                            MetaData = Encoding.Default.GetString(rr);
                        }
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке слоя:" + Environment.NewLine + ex.Message, "Загрузка слоя", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// The six placeholders take, in order, item id (InputOutput), folder, name, owner, table
        /// and metadata oid. Empty strings for name, owner and table are sent as NULL. Metadata
        /// text becomes a new large object under the same transaction, which commits only after
        /// PUT_MAP succeeds.
        /// </summary>
        public Int32 PutMap(Int32? ID_Item, Int32? ID_Folder, String Name, String OwnerName, String TableName, String MetaData, Boolean? IsAutoKey)
        {
            using (OdbcTransaction tran = conn.BeginTransaction())
            {
                try
                {
                    using (OdbcCommand cmd = new OdbcCommand("{call \"MAPMNGR\".\"PUT_MAP\" (?, ?, ?, ?, ?, ?)}", conn))
                    {
                        cmd.Transaction = tran;
                        cmd.CommandType = CommandType.StoredProcedure;
                        var oparam = cmd.Parameters.Add("ID_ITEM#", OdbcType.Int);
                        if (!ID_Item.HasValue)
                            oparam.Value = DBNull.Value;
                        else
                            oparam.Value = ID_Item.Value;
                        oparam.Direction = ParameterDirection.InputOutput;

                        if (!ID_Folder.HasValue)
                            cmd.Parameters.AddWithValue("ID_FOLDER#", DBNull.Value);
                        else
                            cmd.Parameters.AddWithValue("ID_FOLDER#", ID_Folder.Value);

                        if (Name == null || Name == "")
                            cmd.Parameters.AddWithValue("NAME$", DBNull.Value);
                        else
                            cmd.Parameters.AddWithValue("NAME$", Name);

                        if (OwnerName == null || OwnerName == "")
                            cmd.Parameters.AddWithValue("OWNERNAME$", DBNull.Value);
                        else
                            cmd.Parameters.AddWithValue("OWNERNAME$", OwnerName);

                        if (TableName == null || TableName == "")
                            cmd.Parameters.AddWithValue("TABLENAME$", DBNull.Value);
                        else
                            cmd.Parameters.AddWithValue("TABLENAME$", TableName);

                        // Only null counts as "no metadata"; an empty string still goes through
                        // createOid with zero bytes.
                        if (MetaData == null)
                            cmd.Parameters.Add("METABDATA", OdbcType.BigInt).Value = DBNull.Value;
                        else
                        {
                            Int64 id_meta = createOid(Encoding.Default.GetBytes(MetaData), tran);
                            cmd.Parameters.Add("METABDATA", OdbcType.BigInt).Value = id_meta;
                        }

                        cmd.ExecuteNonQuery();
                        tran.Commit();
                        return (Int32)oparam.Value;
                    }
                }
                catch (OdbcException ex)
                {
                    if (ex.Errors.Count > 0 && ex.Errors[0].SQLState == "23505")
                        XtraMessageBox.Show(owner, "Слой с указанным именем уже существует. Задайте другое имя.", "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else
                        XtraMessageBox.Show(owner,  "Ошибка при загрузке слоя:" + Environment.NewLine + ex.Message, "Загрузка слоя", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return -1;
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(owner, "Ошибка при загрузке слоя:" + Environment.NewLine + ex.Message, "Загрузка слоя", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return -1;
                }
            }
        }

        /// <summary>
        /// Returns true only when DEL_MAP runs without error; any exception shows a message and
        /// returns false.
        /// </summary>
        public Boolean DelMap(Int32 ID_Item)
        {
            try
            {
                using (OdbcCommand cmd = new OdbcCommand("{CALL \"MAPMNGR\".\"DEL_MAP\" (?)}", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@ID_ITEM", ID_Item);
                    cmd.ExecuteNonQuery();
                    return true;
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner,"Ошибка при удалении слоя:" + Environment.NewLine + ex.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Downloads the item's main file from GET_ITEMFILE (column 2 name, column 3 oid) and then
        /// each sub-file from GET_ITEMSUBFILES (column 0 name, column 1 oid) into di. It returns
        /// the main file. Any failure or cancel sets err, so the finally block deletes everything
        /// already downloaded and no partial set is left on disk.
        /// </summary>
        public FileInfo GetFiles(Progress pr, string LabelText, DirectoryInfo di, Int32 ID_Item)
        {
            bool err = false;
            FileInfo StartFile = null;
            List<FileInfo> rFiles = new List<FileInfo>();
            try
            {
                String FileName;
                using (var cmd = new OdbcCommand("{CALL \"MAPMNGR\".\"GET_ITEMFILE\" (?)}", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("ID_ITEM#", ID_Item);
                    using (var r = cmd.ExecuteReader())
                    {
                        if (!r.Read())
                            return null;
                        r.GetString(1);
                        FileName = r.GetString(2);
                        StartFile = DownloadFile(di, FileName, pr, LabelText, r.GetInt64(3));
                        // DownloadFile returns null on cancel or error after removing its own
                        // partial file; err makes finally remove the rest.
                        if (StartFile == null)
                        {
                            err = true;
                            return null;
                        }
                    }
                }

                using (var cmd = new OdbcCommand("{CALL \"MAPMNGR\".\"GET_ITEMSUBFILES\" (?)}", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("ID_ITEM#", ID_Item);
                    cmd.ExecuteNonQuery();
                    using (var r = cmd.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            String subFileName = r.GetString(0);
                            FileInfo rfilesub = DownloadFile(di, subFileName, pr, LabelText, r.GetInt64(1));
                            if (rfilesub == null)
                            {
                                err = true;
                                return null;
                            }
                            rFiles.Add(rfilesub);
                        }
                    }
                }
                return StartFile;
            }
            catch (Exception ex)
            {
                err = true;
                XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + ex.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            finally
            {
                // The finally block runs after the returns inside try too. err is true only on the
                // failure paths, so a successful download keeps its files. Delete errors are
                // swallowed so cleanup never replaces the original outcome.
                if (err)
                {
                    try { if (StartFile != null && StartFile.Exists) StartFile.Delete(); }
                    catch { }
                    if (rFiles != null)
                        foreach (FileInfo f in rFiles)
                            try { if (f.Exists) f.Delete(); }
                            catch { }
                }
            }
        }

        /// <summary>
        /// Returns buf itself when sz equals its length, otherwise a new array holding its first sz
        /// bytes. For a 1041920-byte buffer with sz 416160 the result is a fresh 416160-byte array;
        /// an sz larger than buf makes Array.Copy throw.
        /// </summary>
        byte[] GetBytes(byte[] buf, int sz)
        {
            if (sz != buf.Length)
            {
                byte[] result = new byte[sz];
                Array.Copy(buf, result, sz);
                return result;
            }
            else
                return buf;
        }

        /// <summary>
        /// In one transaction: PUT_ITEMFILE stores the main file and returns the item id; then, if
        /// a main file was given, the old sub-files are deleted and every other entry of Files is
        /// uploaded as a sub-file; then all of it commits. Returns the item id, or -1 on cancel or
        /// error.
        /// </summary>
        public int PutFiles(int? ID_Item, int? ID_Folder, String Name, String StartFileName, Dictionary<String, FileInfo> Files, Progress pr, string LabelText)
        {
            try
            {
                Int32 Result = -1;
                int buf_sz = 0xFE200;

                using (OdbcTransaction tran = conn.BeginTransaction())
                {
                    using (OdbcCommand cmd = new OdbcCommand("{CALL \"MAPMNGR\".\"PUT_ITEMFILE\" (?, ?, ?, ?, ?)}", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Transaction = tran;

                        var oparam = cmd.Parameters.Add("ID_ITEM#", OdbcType.Int);
                        if (!ID_Item.HasValue)
                            oparam.Value = DBNull.Value;
                        else
                            oparam.Value = ID_Item.Value;
                        oparam.Direction = ParameterDirection.InputOutput;

                        if (!ID_Folder.HasValue)
                            cmd.Parameters.AddWithValue("ID_FOLDER#", DBNull.Value);
                        else
                            cmd.Parameters.AddWithValue("ID_FOLDER#", ID_Folder.Value);

                        if (Name == null || Name == "")
                            cmd.Parameters.AddWithValue("NAME$", DBNull.Value);
                        else
                            cmd.Parameters.AddWithValue("NAME$", Name);

                        // With no start file name, the item row gets NULL file name and data, and
                        // the sub-file step below is skipped entirely.
                        if (StartFileName == null || StartFileName == "")
                        {
                            cmd.Parameters.AddWithValue("FILENAME$", DBNull.Value);
                            cmd.Parameters.Add("BData", OdbcType.BigInt).Value = DBNull.Value;
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("FILENAME$", StartFileName);
                            Int64 oid;
                            // Files must hold a key equal to StartFileName, otherwise
                            // KeyNotFoundException is caught below and -1 is returned. UploadFile
                            // returns a negative oid on cancel or failure. Returning here skips
                            // Commit, so disposing the transaction rolls back everything written
                            // so far.
                            oid = UploadFile(Files[StartFileName], pr, LabelText, tran);
                            if (oid < 0)
                                return -1;
                            cmd.Parameters.Add("BData", OdbcType.BigInt).Value = oid;
                        }

                        cmd.ExecuteNonQuery();
                        // Result is the id the procedure wrote back, so a newly created item gets
                        // its sub-files under the id just assigned.
                        Result = (Int32)oparam.Value;
                    }

                    if (!String.IsNullOrEmpty(StartFileName))
                    {
                        // Removing the existing sub-files before adding the current ones replaces
                        // the stored set instead of merging it.
                        using (OdbcCommand cmd = new OdbcCommand("{CALL \"MAPMNGR\".\"DEL_ITEMSUBFILES\" (?)}", conn))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Transaction = tran;
                            cmd.Parameters.AddWithValue("ID_ITEM#", Result);
                            cmd.ExecuteNonQuery();
                        }
                        // Each entry except the start file becomes a sub-file named by its
                        // dictionary key, the name GetFiles later uses for the downloaded file.
                        foreach (KeyValuePair<string, FileInfo> fa in Files)
                            if (fa.Key != StartFileName)
                            {
                                using (OdbcCommand cmd = new OdbcCommand("{CALL \"MAPMNGR\".\"PUT_ITEMSUBFILE\" (?, ?, ?)}", conn))
                                {
                                    cmd.CommandType = CommandType.StoredProcedure;
                                    cmd.Transaction = tran;

                                    cmd.Parameters.AddWithValue("ID_ITEM#", Result);
                                    cmd.Parameters.AddWithValue("FILENAME$", fa.Key);
                                    Int64 oid;
                                    oid = UploadFile(fa.Value, pr, LabelText, tran);
                                    if (oid < 0)
                                        return -1;
                                    cmd.Parameters.Add("BData", OdbcType.BigInt).Value = oid;
                                    cmd.ExecuteNonQuery();
                                }
                            }
                    }
                    tran.Commit();
                }
                return Result;
            }
            catch (OdbcException ex)
            {
                if (ex.Errors.Count > 0 && ex.Errors[0].SQLState == "23505")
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
        /// Deletes the sub-files and then the item file in one transaction, so a failure in either
        /// call rolls both back. Returns true only after commit.
        /// </summary>
        public Boolean DelFiles(Int32 ID_Item)
        {
            try
            {
                using (OdbcTransaction tran = conn.BeginTransaction())
                {

                    using (OdbcCommand cmd = new OdbcCommand("{CALL \"MAPMNGR\".\"DEL_ITEMSUBFILES\" (?)}", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Transaction = tran;
                        cmd.Parameters.AddWithValue("@ID_ITEM", ID_Item);
                        cmd.ExecuteNonQuery();
                    }
                    using (OdbcCommand cmd = new OdbcCommand("{CALL \"MAPMNGR\".\"DEL_ITEMFILE\" (?)}", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Transaction = tran;
                        cmd.Parameters.AddWithValue("@ID_ITEM", ID_Item);
                        cmd.ExecuteNonQuery();
                    }
                    tran.Commit();
                }
                return true;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при удалении набора файлов:" + Environment.NewLine + ex.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        #endregion

        #region Работа с данными
        /// <summary>
        /// CREATE_OID returns a new oid through its output parameter, and APPEND_OID then writes
        /// all of data in a single call. Both run under tran, so the object exists only if the
        /// caller commits.
        /// </summary>
        private Int64 createOid(byte[] data, OdbcTransaction tran)
		{
			Int64 Oid;
			using (OdbcCommand cmd = new OdbcCommand("{call \"MAPMNGR\".\"CREATE_OID\" (?)}", conn))
			{
                cmd.Transaction = tran;
				OdbcParameter oidParam = cmd.Parameters.Add("oid", OdbcType.BigInt);
				oidParam.Direction = ParameterDirection.Output;
				cmd.ExecuteNonQuery();
				Oid = (Int64)oidParam.Value;
			}
			using (OdbcCommand cmd = new OdbcCommand("{call \"MAPMNGR\".\"APPEND_OID\" (?, ?)}", conn))
			{
                cmd.Transaction = tran;
                cmd.Parameters.Add("oid", OdbcType.BigInt).Value = Oid;
				cmd.Parameters.Add("data", OdbcType.Image).Value = data;
				cmd.ExecuteNonQuery();
			}
			return Oid;
		}

        /// <summary>
        /// Passes position 0 and size -1. GetXWor and GetMap treat the bytes returned by this call
        /// as the complete content.
        /// </summary>
        private void getOid(Int64 Oid, out byte[] data)
        {
            getOid(Oid, 0, -1, out data);
        }
		
		/// <summary>
		/// Reads size bytes from position pos of the object. A NULL value yields an empty array and
		/// no row yields null. The command has no Transaction set, so it runs outside any
		/// transaction on conn.
		/// </summary>
		private void getOid(Int64 Oid, int pos, int size, out byte[] data)
		{
			using (OdbcCommand cmd = new OdbcCommand("{call \"MAPMNGR\".\"GET_OID\" (?, ?, ?)}", conn))
			{
				cmd.Parameters.Add("loid", OdbcType.BigInt).Value = Oid;
				cmd.Parameters.Add("pos", OdbcType.Int).Value = pos;
				cmd.Parameters.Add("size", OdbcType.Int).Value = size;
				using (OdbcDataReader rd = cmd.ExecuteReader())
				{
					if (rd.Read())
					{
						if (rd[0] == DBNull.Value)
							data = new byte[0]; 
						else
							data = (byte[])rd[0];
					}
					else
						data = null;
				}
			}
		}

		/// <summary>
		/// Fetches the object's size to scale the progress bar, then copies it into a file under di
		/// in buf_sz chunks. Cancel is checked before starting and after each later chunk; a cancel
		/// or any exception deletes the partial file and returns null.
		/// </summary>
		private FileInfo DownloadFile(DirectoryInfo di, string FileName, Progress pr, string LabelText, Int64 oid)
		{
			int buf_sz = 0xFE200;
			byte[] data;
			FileInfo rfile = null;
			try
			{
				pr.Position = 0;
				pr.DoEvents();
				if (pr.Canceled)
					return null;
				if (LabelText == null || LabelText == "")
					pr.LabelText = FileName;
				else
					pr.LabelText = LabelText;

				OdbcCommand cmd = new OdbcCommand(
					"{call \"MAPMNGR\".\"DEF_OID_SIZE\" (?, ?)}", conn);
				cmd.Parameters.Add("oid", OdbcType.BigInt).Value = oid;
				OdbcParameter size_param = cmd.Parameters.Add("size", OdbcType.BigInt);
				size_param.Direction = ParameterDirection.Output;
				cmd.ExecuteNonQuery();
				// For example, a 2,500,000-byte object gives 2500000 / 1041920 = 2, plus 1, so 3
				// progress steps.
				pr.MaxPosition = (int)((long)size_param.Value / buf_sz) + 1;
				// GetPathInside throws for names that resolve outside di, and the catch below
				// turns that into a message and null.
				rfile = new FileInfo(GetPathInside(di, FileName));

				using (FileStream fs = rfile.Open(FileMode.Create, FileAccess.Write))
				{
					int total_read;
					int cur_read;
					total_read = 0;
					cmd = new OdbcCommand("", conn);
					getOid(oid, 0, buf_sz, out data);
					cur_read = data.Length;
					fs.Write(data, 0, cur_read);
					// A chunk shorter than buf_sz is taken as the end. For 2,500,000 bytes the
					// reads return 1041920, 1041920 and 416160, so three GET_OID calls are made
					// and the loop runs twice.
					while (cur_read == buf_sz)
					{
						total_read += cur_read;
						getOid(oid, total_read, buf_sz, out data);
						cur_read = data.Length;
						fs.Write(data, 0, cur_read);
						pr.Increment();
						if (pr.Canceled)
						{
							fs.Close();
							try { if (rfile != null && rfile.Exists) rfile.Delete(); }
							catch { }
							return null;
						}
					}
					return rfile;
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + ex.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
				try { if (rfile != null && rfile.Exists) rfile.Delete(); }
				catch { }
				return null;
			}
		}

        /// <summary>
        /// Resolves FileName against di and throws IOException unless the result still lies inside
        /// di. For example, "..\\x.tab" resolves to the parent folder and is rejected. The trailing
        /// separator keeps a sibling folder whose name merely starts with di's name from passing
        /// the prefix test, and the test ignores case.
        /// </summary>
        private static string GetPathInside(DirectoryInfo di, string FileName)
        {
            string basePath = Path.GetFullPath(di.FullName);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(basePath, FileName));
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                throw new IOException("Недопустимое имя файла: " + FileName);
            return fullPath;
        }

        /// <summary>
        /// Creates a new large object under tran and appends the file to it in chunks of up to
        /// buf_sz bytes, advancing the progress bar after each chunk. Returns the oid, or -1 on
        /// cancel or error. The caller's transaction decides whether the object survives.
        /// </summary>
        private Int64 UploadFile(FileInfo fi, Progress pr, string LabelText, OdbcTransaction tran)
        {
            try
            {
                Int64 oid;
                int buf_sz = 0xFE200;
                byte[] buf = new byte[buf_sz];

                pr.Position = 0;
                if (LabelText == null || LabelText == "")
                    pr.LabelText = fi.FullName;
                else
                    pr.LabelText = LabelText;
                pr.DoEvents();
                if (pr.Canceled)
                    return -1;

                using (OdbcCommand cmd = new OdbcCommand("{call \"MAPMNGR\".\"CREATE_OID\" (?)}", conn))
                {
                    cmd.Transaction = tran;
                    OdbcParameter oidParam = cmd.Parameters.Add("oid", OdbcType.BigInt);
                    oidParam.Direction = ParameterDirection.Output;
                    cmd.ExecuteNonQuery();
                    oid = (Int64)oidParam.Value;
                }

                using (FileStream fs = fi.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // For example, a 2,500,000-byte file gives a MaxPosition of 3 and is sent in
                    // three appends.
                    pr.MaxPosition = (int)(fs.Length / buf_sz) + 1;
                    int rwsz = fs.Read(buf, 0, buf_sz);
                    byte[] data;
                    while (rwsz > 0)
                    {
                        // The last, shorter chunk is copied into an exact-size array so bytes left
                        // in buf from the previous read are not appended. Full chunks pass buf
                        // directly, because each append completes before the next Read refills it.
                        if (rwsz < buf_sz)
                        {
                            data = new byte[rwsz];
                            Array.Copy(buf, data, rwsz);
                        }
                        else
                            data = buf;
                        using (OdbcCommand cmd = new OdbcCommand("{call \"MAPMNGR\".\"APPEND_OID\" (?, ?)}", conn))
                        {
                            cmd.Transaction = tran;
                            cmd.Parameters.Add("oid", OdbcType.BigInt).Value = oid;
                            cmd.Parameters.Add("data", OdbcType.Image).Value = data;
                            cmd.ExecuteNonQuery();
                        }
                        rwsz = fs.Read(buf, 0, buf_sz);
                        pr.DoEvents();
                        pr.Increment();
                        // Canceling returns -1 without deleting the object; the caller returns
                        // without committing, and the rollback discards it.
                        if (pr.Canceled)
                            return -1;
                    }
                }
                return oid;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(owner, "Ошибка при загрузке файла:" + Environment.NewLine + ex.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
        }
		#endregion
	}
}
