/*
 * Implements IMapMngrProvider for Oracle by calling stored procedures in the MAPMNGR.PKG_MAPMNGR
 * package over one shared connection, to list, save and delete folders, workspace files, map layer
 * records and file sets. Each public method builds an OracleCommand, binds input and output
 * parameters, runs it and turns the outputs into .NET values. Most methods show failures in a
 * DevExpress message box owned by the given window and return null, false or -1 to the caller
 * instead of throwing. Binary content moves through OracleBlob objects: file sets are uploaded in
 * fixed-size chunks inside one transaction, and downloads go chunk by chunk to disk through the
 * private DownloadFile helper, which reports progress and honours cancellation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.IO;
using Oracle.ManagedDataAccess.Types;

namespace MapMngr
{
  /// <summary>
  /// Every operation goes through conn, and parameters are added in the order the package
  /// procedures take them, because an OracleCommand binds by position unless BindByName is set, and
  /// no command here sets it.
  /// </summary>
  class ProviderOra:IMapMngrProvider
  {
    /// <summary>
    /// Parent window for every error message box this class shows.
    /// </summary>
    private IWin32Window owner;
    /// <summary>
    /// Connection used by every command and transaction. Nothing in this class opens or closes it,
    /// so it must already be open when any method runs.
    /// </summary>
    private OracleConnection conn;

    /// <summary>
    /// Only the two-argument constructor is usable from outside the class.
    /// </summary>
    private ProviderOra()
    {
    }

    public ProviderOra(IDbConnection conn, IWin32Window owner)
    {
      // The cast throws InvalidCastException if a non-Oracle connection is supplied, so a wrong
      // provider fails at construction rather than at the first query.
      this.conn = (OracleConnection)conn;
      this.owner = owner;
    }


    /// <summary>
    /// Probes whether the package is reachable by calling GET_FOLDER with a folder id of -1 and
    /// opening its result cursor without reading it. Any exception, whether from a missing package,
    /// missing rights or a closed connection, yields false, and no message is shown.
    /// </summary>
    public bool TestProvider()
    {
      try
      {
        using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.GET_FOLDER", this.conn))
        {
          Command.CommandType = CommandType.StoredProcedure;
          Command.Parameters.Add("ID_Folder", -1);
          OracleParameter pRes = Command.Parameters.Add("res", OracleDbType.RefCursor);
          pRes.Direction = ParameterDirection.Output;

          using (OracleDataReader DataReader = Command.ExecuteReader())
          {
          }
        }
      }
      catch
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Reads owner and table names from the MapInfo map catalog table into a new DataSet with one
    /// table. Unlike the other methods it has no handler, so a database error reaches the caller as
    /// an exception.
    /// </summary>
    public System.Data.DataSet GetMiMapCatalog()
    {
      OracleDataAdapter DataAdapter = new OracleDataAdapter("SELECT OWNERNAME, TABLENAME FROM MAPINFO.MAPINFO_MAPCATALOG",conn);
      System.Data.DataSet ds = new System.Data.DataSet();
      DataAdapter.Fill(ds);

      return ds;
    }

    /// <summary>
    /// Lists the items in one folder, with a null folder id sent as a database NULL. Returns an
    /// empty list when the cursor has no rows, and null after a message when anything fails, so
    /// callers must handle both cases.
    /// </summary>
    public List<MapMngrCtrl.ItemData> GetFolder(int? ID_Folder)
    {
      try
      {
        List<MapMngrCtrl.ItemData> ItemsList = new List<MapMngrCtrl.ItemData>();

        using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.GET_FOLDER", this.conn))
        {
          Command.CommandType = CommandType.StoredProcedure;
          if (!ID_Folder.HasValue)
          {
            // A null id is bound as a Decimal parameter holding DBNull; the else branch lets the
            // driver infer the type from the int value.
            Command.Parameters.Add("ID_Folder#", OracleDbType.Decimal).Value = DBNull.Value;
          }
          else
          {
            Command.Parameters.Add("ID_Folder#", ID_Folder);
          }
          OracleParameter pRes = Command.Parameters.Add("res", OracleDbType.RefCursor);
          pRes.Direction = ParameterDirection.Output;

          using (OracleDataReader DataReader = Command.ExecuteReader())
          {
            while (DataReader.Read())
            {
              // Column 4 may come back as DBNull. Only a string value is taken, and anything else
              // leaves the extension as an empty string.
              object val = DataReader.GetValue(4);
              string DefExt = "";
              if (val is System.String)
              {
                DefExt = (System.String)val;
              }
              // Cursor columns map as: 0 item id, 1 name, 2 item type converted through
              // Convert.ToInt32 into ItemTypes, 3 a numeric flag that is true only when it equals
              // exactly 1, and 4 the extension read above. GetInt32 and GetString throw on a NULL
              // in columns 0 or 1, which ends the whole listing with the error message.
              ItemsList.Add(new MapMngrCtrl.ItemData(DataReader.GetInt32(0), (MapMngrCtrl.ItemTypes)Convert.ToInt32(DataReader.GetValue(2)), DataReader.GetString(1), DataReader.GetDecimal(3) == 1, DefExt));
            }
          }
          return ItemsList;
        }
      }
      catch (Exception Ex)
      {
        XtraMessageBox.Show(this.owner, "Произошла ошибка при загрузке" + Environment.NewLine + Ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
        // Null, not an empty list, is what marks a failed load.
        return null;
      }
    }

    /// <summary>
    /// Creates or updates a folder and returns the id given back by PUT_FOLDER, or -1 after showing
    /// a message on any failure.
    /// </summary>
    public int PutFolder(int? ID_Item, int? ID_Parent, string Name)
    {
      try
      {
        using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.PUT_FOLDER", this.conn))
        {
          Command.CommandType = CommandType.StoredProcedure;
          // ID_ITEM# is InputOutput, so the same parameter carries the caller's id in and the
          // procedure's id out. A null id goes in as NULL.
          OracleParameter pID_ITEM = Command.Parameters.Add("ID_ITEM#", OracleDbType.Decimal);
          if (!ID_Item.HasValue)
          {
            pID_ITEM.Value = DBNull.Value;
          }
          else
          {
            pID_ITEM.Value = ID_Item.Value;
          }
          pID_ITEM.Direction = ParameterDirection.InputOutput;
          if (!ID_Parent.HasValue)
          {
            Command.Parameters.Add("ID_PARENT#", OracleDbType.Decimal).Value = DBNull.Value;
          }
          else
          {
            Command.Parameters.Add("ID_PARENT#", ID_Parent);
          }
          if (Name == null)
          {
            Command.Parameters.Add("NAME$", OracleDbType.Varchar2).Value = DBNull.Value;
          }
          else
          {
            Command.Parameters.Add("NAME$", Name);
          }
          Command.ExecuteNonQuery();
          // The output arrives as an OracleDecimal. ToInt32 throws if the procedure left it NULL,
          // which lands in one of the catch blocks and returns -1.
          int ID_ITEM = ((OracleDecimal)pID_ITEM.Value).ToInt32();

          return ID_ITEM;
        }
      }
      catch (OracleException Ex)
      {
        // Error number 1 gets its own message asking for another name. All other Oracle errors
        // show their number and text.
        if (Ex.Number == 1)                 //Нарушение уникального индекса
        {
          XtraMessageBox.Show(this.owner, "Папка с указанным именем уже существует. Задайте другое имя.", "Ошибка при изменении названия", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        else
        {
          XtraMessageBox.Show(this.owner, "Ошибка во время созданения папки" + Environment.NewLine + Ex.Number + ": " + Ex.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        return -1;
      }
      catch (Exception Ex)
      {
        XtraMessageBox.Show(this.owner, "Произошла ошибка во время созданения папки" + Environment.NewLine + Ex.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return -1;
      }
    }

    /// <summary>
    /// Deletes one folder and returns true on success, or false after a message on failure.
    /// </summary>
    public Boolean DelFolder(int ID_Item)
    {
      try
      {
        using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.DEL_FOLDER", this.conn))
        {
          Command.CommandType = CommandType.StoredProcedure;
          Command.Parameters.Add("ID_ITEM#", ID_Item);
          Command.ExecuteNonQuery();
          return true;
        }
      }
      catch (OracleException Ex)
      {
        // A folder that still has child items is refused with a specific message instead of the
        // raw Oracle text.
        if (Ex.Number == 2292)                 //ограничение целостности (MAPMNGR.FK_ITEMFOLDER_PARENT)
        {
          XtraMessageBox.Show(this.owner, "Папка содержит подобъекты. Удаление невозможно", "Ошибка при удалении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        else
        {
          XtraMessageBox.Show(this.owner, "Произошла ошибка во время удаления папки" + Environment.NewLine + Ex.Number + ": " + Ex.Message, "Ошибка при удалении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        return false;
      }
      catch(Exception Ex)
      {
        XtraMessageBox.Show(this.owner, "Произошла ошибка во время удаления папки" + Environment.NewLine + Ex.Message, "Ошибка при удалении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
    }

    /// <summary>
    /// Fetches one stored workspace by id through GET_XWOR and writes its binary content to
    /// FileName inside di via DownloadFile, returning the written file or null. ISGROUP is set to
    /// false at the start and stays false on every path.
    /// </summary>
    public FileInfo GetXWor(RalveVio.Progress pr, string LabelText, DirectoryInfo di, string FileName, Int32 ID_Item, out Boolean ISGROUP)
    {
      Int32 ID_FOLDER;
      string Name;
      OracleBlob BData = null;
      ISGROUP = false;
      try
      {
        using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.GET_XWOR", this.conn))
        {
          Command.CommandType = CommandType.StoredProcedure;
          Command.Parameters.Add("ID_ITEM#", OracleDbType.Decimal).Value = ID_Item;
          OracleParameter pID_FOLDER = Command.Parameters.Add("ID_FOLDER#", OracleDbType.Decimal);
          pID_FOLDER.Direction = ParameterDirection.Output;
          // Varchar2 outputs are given a size of 255 characters so the driver can allocate a
          // buffer for the returned text.
          OracleParameter pName = Command.Parameters.Add("NAME$", OracleDbType.Varchar2, 255);
          pName.Direction = ParameterDirection.Output;
          OracleParameter pBData = Command.Parameters.Add("BData", OracleDbType.Blob);
          pBData.Direction = ParameterDirection.Output;

          Command.ExecuteNonQuery();
          // A NULL folder id is skipped rather than converted, because ToInt32 on a null
          // OracleDecimal throws.
          if (!((OracleDecimal)pID_FOLDER.Value).IsNull)
          {
            ID_FOLDER = ((OracleDecimal)pID_FOLDER.Value).ToInt32();
          }
          Name = pName.Value.ToString();
          BData = (OracleBlob)pBData.Value;
        }
        // DownloadFile shows its own message on failure and returns null, so no second message is
        // shown on that path.
        return DownloadFile(di, FileName, pr, LabelText, BData);
      }
      catch (OracleException Ex)
      {
        XtraMessageBox.Show(this.owner, "Ошибка при загрузке файла:" + Environment.NewLine + Ex.Message, "Ошибка при сохранении из БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return null;
      }
      catch (Exception Ex)
      {
        XtraMessageBox.Show(this.owner, "Ошибка при загрузке файла:" + Environment.NewLine + Ex.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return null;
      }
      finally
      {
        // The blob is closed whatever happened, and errors from closing it are swallowed so they
        // cannot replace the method's result.
        try
        {
          if (BData != null)
          {
            BData.Close();
          }
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Saves a workspace file. The whole file is read into memory, copied into a temporary
    /// OracleBlob and passed to PUT_XWOR along with the id, folder and name. Returns the id from
    /// the procedure, or -1 after a message. A null fi sends NULL content.
    /// </summary>
    public int PutXWor(int? ID_Item, int? ID_Folder, string Name, FileInfo fi, Nullable<bool> ISGROUP)
    {
      try
      {
        using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.PUT_XWOR", this.conn))
        {
          // The temporary blob belongs to this method and is disposed when the block ends, after
          // ExecuteNonQuery has consumed it.
          using (OracleBlob BData = new OracleBlob(this.conn))
          {
            Command.CommandType = CommandType.StoredProcedure;
            OracleParameter pID_ITEM = Command.Parameters.Add("ID_ITEM#", OracleDbType.Decimal);
            if (!ID_Item.HasValue)
            {
              pID_ITEM.Value = DBNull.Value;
            }
            else
            {
              pID_ITEM.Value = ID_Item.Value;
            }
            pID_ITEM.Direction = ParameterDirection.InputOutput;
            if (!ID_Folder.HasValue)
            {
              Command.Parameters.Add("ID_FOLDER#", OracleDbType.Decimal).Value = DBNull.Value;
            }
            else
            {
              Command.Parameters.Add("ID_FOLDER#", ID_Folder.Value);
            }
            // Null and empty names both go in as NULL.
            if (Name == null || Name == "")
            {
              Command.Parameters.Add("NAME$", OracleDbType.Varchar2).Value = DBNull.Value;
            }
            else
            {
              Command.Parameters.Add("NAME$", Name);
            }
            if (fi == null)
            {
              Command.Parameters.Add("BData", OracleDbType.Blob).Value = DBNull.Value;
            }
            else
            {
              Byte[] bytes;
              using (FileStream fs = fi.Open(FileMode.Open, FileAccess.Read, FileShare.Read)) 
              {
                // The buffer is sized to the whole file, so memory use grows with the file size.
                bytes = new byte[fs.Length];
                fs.Read(bytes, 0, (int)fs.Length);
                fs.Close();
                 BData.Write(bytes, 0, bytes.Length);
              }
              Command.Parameters.Add("BData", BData);
            }

            Command.ExecuteNonQuery();
            int ID_ITEM = ((OracleDecimal)pID_ITEM.Value).ToInt32();

            return ID_ITEM;
          }
        }
      }
      catch (OracleException Ex)
      {
        if (Ex.Number == 1)                 //Нарушение уникального индекса
        {
          XtraMessageBox.Show(this.owner, "Рабочий набор с указанным именем уже существует. Задайте другое имя.", "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        else
        {
          XtraMessageBox.Show(this.owner, "Ошибка при загрузке файла:" + Environment.NewLine + Ex.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        return -1;
      }
      catch (Exception Ex)
      {
        XtraMessageBox.Show(this.owner, "Ошибка при загрузке файла:" + Environment.NewLine + Ex.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return -1;
      }
    }

    /// <summary>
    /// Deletes a workspace record by id. Any error, Oracle or not, gets one generic message and
    /// returns false.
    /// </summary>
    public Boolean DelXWor(int ID_Item)
    {
      try
      {
        using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.DEL_XWOR", this.conn))
        {
          Command.CommandType = CommandType.StoredProcedure;
          Command.Parameters.Add("ID_ITEM#", ID_Item);
          Command.ExecuteNonQuery();
          return true;
        }
      }
      catch (Exception Ex)
      {
        XtraMessageBox.Show(this.owner, "Ошибка при удалении рабочего набора:" + Environment.NewLine + Ex.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
    }


    /// <summary>
    /// Variant without metadata. It passes LoadMeta false, so the metadata blob is never decoded
    /// and the discarded MetaData is null.
    /// </summary>
    public bool GetMap(int ID_Item, out int ID_Folder, out string Name, out string OwnerName, out string TableName, out bool IsAutoKey)
    {
      string MetaData;
      return GetMap(ID_Item, out ID_Folder, out Name, out OwnerName, out TableName, false, out MetaData, out IsAutoKey);
    }

    /// <summary>
    /// Variant that also returns the decoded metadata text.
    /// </summary>
    public bool GetMap(int ID_Item, out int ID_Folder, out string Name, out string OwnerName, out string TableName, out string MetaData, out bool IsAutoKey)
    {
      return GetMap(ID_Item, out ID_Folder, out Name, out OwnerName, out TableName, true, out MetaData, out IsAutoKey);
    }

    /// <summary>
    /// Shared body of both GetMap overloads. All outputs get defaults first (folder -1, strings
    /// null, IsAutoKey false), so a caller that gets false after an early failure sees these
    /// values. A failure after some outputs are read leaves the ones already assigned in place.
    /// </summary>
    bool GetMap(int ID_Item, out int ID_Folder, out string Name, out string OwnerName, out string TableName, bool LoadMeta, out string MetaData,out bool IsAutoKey)
    {
      ID_Folder = -1;
      Name = null;
      OwnerName = null;
      TableName = null;
      MetaData = null;
      IsAutoKey = false;

      try
      {
        using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.GET_MAP", this.conn))
        {
          Command.CommandType = CommandType.StoredProcedure;
          Command.Parameters.Add("ID_ITEM#", OracleDbType.Decimal).Value = ID_Item;
          OracleParameter pID_FOLDER = Command.Parameters.Add("ID_FOLDER#", OracleDbType.Decimal);
          pID_FOLDER.Direction = ParameterDirection.Output;
          OracleParameter pName = Command.Parameters.Add("NAME$", OracleDbType.Varchar2, 255);
          pName.Direction = ParameterDirection.Output;
          OracleParameter pOwnerName = Command.Parameters.Add("OWNERNAME$", OracleDbType.Varchar2, 255);
          pOwnerName.Direction = ParameterDirection.Output;
          OracleParameter pTableName = Command.Parameters.Add("TABLENAME$", OracleDbType.Varchar2, 255);
          pTableName.Direction = ParameterDirection.Output;
          OracleParameter pMetaBData = Command.Parameters.Add("MetaBData", OracleDbType.Blob);
          pMetaBData.Direction = ParameterDirection.Output;
          OracleParameter pIsAutoKey = Command.Parameters.Add("AUTOKEY#", OracleDbType.Decimal);
          pIsAutoKey.Direction = ParameterDirection.Output;

          Command.ExecuteNonQuery();
          // A NULL folder maps to -1, the same value used as the default.
          ID_Folder = ((OracleDecimal)pID_FOLDER.Value).IsNull ? -1 : ((OracleDecimal)pID_FOLDER.Value).ToInt32();
          Name = pName.Value.ToString();
          OwnerName = pOwnerName.Value.ToString();
          TableName = pTableName.Value.ToString();
          // Any nonzero AUTOKEY# counts as true. A NULL value makes ToInt32 throw, and the whole
          // call then returns false.
          IsAutoKey = ((OracleDecimal)pIsAutoKey.Value).ToInt32() == 0 ? false : true;
          // The metadata blob is always requested as an output; LoadMeta only decides whether it
          // is decoded.
          if (LoadMeta)
          {
            if (((OracleBlob)pMetaBData.Value).IsNull)
            {
              MetaData = null;
            }
            else
            {
              // PutMap writes the text with the same Encoding.Default, so a value reads back
              // unchanged wherever both run with the same default encoding.
              Encoding em = Encoding.Default;
              MetaData = em.GetString(((OracleBlob)pMetaBData.Value).Value);
            }
          }
          else
          {
            MetaData = null;
          }
          return true;
        }
      }
      catch (Exception Ex)
      {
        XtraMessageBox.Show(this.owner, "Ошибка при загрузке слоя:" + Environment.NewLine + Ex.Message, "Загрузка слоя", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
    }

    /// <summary>
    /// Creates or updates a map layer record and returns its id from PUT_MAP, or -1 after a
    /// message. A null or empty name, owner or table goes in as NULL.
    /// </summary>
    public int PutMap(int? ID_Item, int? ID_Folder, string Name, string OwnerName, string TableName, string MetaData, bool? IsAutoKey)
    {
      OracleBlob MetaBData = null;
      try
      {
        using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.PUT_MAP", this.conn))
        {
          Command.CommandType = CommandType.StoredProcedure;
          OracleParameter pID_ITEM = Command.Parameters.Add("ID_ITEM#", OracleDbType.Decimal);
          if (!ID_Item.HasValue)
          {
            pID_ITEM.Value = DBNull.Value;
          }
          else
          {
            pID_ITEM.Value = ID_Item.Value;
          }
          pID_ITEM.Direction = ParameterDirection.InputOutput;
          if (!ID_Folder.HasValue)
          {
            Command.Parameters.Add("ID_FOLDER#", OracleDbType.Decimal).Value = DBNull.Value;
          }
          else
          {
            Command.Parameters.Add("ID_FOLDER#", ID_Folder.Value);
          }
          if (Name == null || Name == "")
          {
            Command.Parameters.Add("NAME$", OracleDbType.Varchar2).Value = DBNull.Value;
          }
          else
          {
            Command.Parameters.Add("NAME$", Name);
          }
          if (OwnerName == null || OwnerName == "")
          {
            Command.Parameters.Add("OWNERNAME$", OracleDbType.Varchar2).Value = DBNull.Value;
          }
          else
          {
            Command.Parameters.Add("OWNERNAME$", OwnerName);
          }
          if (TableName == null || TableName == "")
          {
            Command.Parameters.Add("TABLENAME$", OracleDbType.Varchar2).Value = DBNull.Value;
          }
          else
          {
            Command.Parameters.Add("TABLENAME$", TableName);
          }

          // MetaData has three cases, told apart by HASMETAPARAM#: null sends flag 0 with a NULL
          // blob, an empty string sends flag 1 with a NULL blob, and any other text sends flag 1
          // with its bytes in a temporary blob. The flag is the only difference the procedure
          // receives between null and empty.
          if (MetaData == null)
          {
            Command.Parameters.Add("HASMETAPARAM#", OracleDbType.Decimal).Value = 0;
            Command.Parameters.Add("METABDATA", OracleDbType.Blob).Value = DBNull.Value;
          }
          else if (MetaData == "")
          {
            Command.Parameters.Add("HASMETAPARAM#", OracleDbType.Decimal).Value = 1;
            Command.Parameters.Add("METABDATA", OracleDbType.Blob).Value = DBNull.Value;
          }
          else
          {
            Encoding em = Encoding.Default;
            Byte[] bytes = em.GetBytes(MetaData);
            // The blob is created outside a using block; the finally clause closes it after the
            // call, on success or failure.
            MetaBData = new OracleBlob(conn);
            MetaBData.Write(bytes, 0, bytes.Length);

            Command.Parameters.Add("HASMETAPARAM#", OracleDbType.Decimal).Value = 1;
            Command.Parameters.Add("METABDATA", MetaBData);
          }

          // A null IsAutoKey goes in as NULL. Otherwise true is sent as 1 and false as 0, matching
          // how GetMap reads any nonzero value as true.
          if (!IsAutoKey.HasValue)
          {
            Command.Parameters.Add("AUTOKEY#", OracleDbType.Decimal).Value = DBNull.Value;
          }
          else
          {
            Command.Parameters.Add("AUTOKEY#", OracleDbType.Decimal).Value = IsAutoKey.Value ? 1 : 0;
          }


          Command.ExecuteNonQuery();
          int ID_ITEM = ((OracleDecimal)pID_ITEM.Value).ToInt32();

          return ID_ITEM;
        }
      }
      catch (OracleException Ex)
      {
        if (Ex.Number == 1)                 //Нарушение уникального индекса
        {
          XtraMessageBox.Show(this.owner, "Слой с указанным именем уже существует. Задайте другое имя.", "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        else
        {
          XtraMessageBox.Show(this.owner, "Ошибка при загрузке слоя:" + Environment.NewLine + Ex.Message, "Загрузка слоя", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        return -1;
      }
      catch (Exception Ex)
      {
        XtraMessageBox.Show(this.owner, "Ошибка при загрузке слоя:" + Environment.NewLine + Ex.Message, "Загрузка слоя", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return -1;
      }
      finally
      {
        if (MetaBData != null)
        {
          MetaBData.Close();
        }
      }
    }

    /// <summary>
    /// Deletes a map layer record. All errors give one message and return false.
    /// </summary>
    public Boolean DelMap(int ID_Item)
    {
      try
      {
        using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.DEL_MAP", this.conn))
        {
          Command.CommandType = CommandType.StoredProcedure;
          Command.Parameters.Add("ID_ITEM#", ID_Item);
          Command.ExecuteNonQuery();
          return true;
        }
      }
      catch (Exception Ex)
      {
        XtraMessageBox.Show(this.owner, "Ошибка при удалении слоя:" + Environment.NewLine + Ex.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
    }

    /// <summary>
    /// Downloads a file set. The main file and its sub-files are fetched from the database, the
    /// sub-files are written into di first and the main file last, and the main file is returned.
    /// If any download fails or is cancelled, or an exception occurs, every file this call has
    /// already written is deleted and null is returned.
    /// </summary>
    public FileInfo GetFiles(RalveVio.Progress pr, string LabelText,  DirectoryInfo di, int ID_Item)
    {
      // ERROR drives the cleanup in finally and is set on every failure path before returning.
      Boolean ERROR = false;
      OracleBlob BData = null;
      // Sub-file blobs keyed by file name. A duplicate name from the cursor makes Add throw, which
      // ends in the catch block.
      Dictionary<string, OracleBlob> MPubFilesData = new Dictionary<string, OracleBlob>();
      FileInfo fi = null;
      List<FileInfo> fiSubFiles = new List<FileInfo>();
      try
      {
        string FileName;
        using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.GET_ITEMFILE", this.conn))
        {
          Command.CommandType = CommandType.StoredProcedure;
          Command.Parameters.Add("ID_ITEM#", ID_Item);
          OracleParameter pID_FOLDER = Command.Parameters.Add("ID_FOLDER#", OracleDbType.Decimal);
          pID_FOLDER.Direction = ParameterDirection.Output;
          OracleParameter pName = Command.Parameters.Add("NAME$", OracleDbType.Varchar2, 255);
          pName.Direction = ParameterDirection.Output;
          OracleParameter pFileName = Command.Parameters.Add("FILENAME$", OracleDbType.Varchar2, 255);
          pFileName.Direction = ParameterDirection.Output;
          OracleParameter pBData = Command.Parameters.Add("BData", OracleDbType.Blob);
          pBData.Direction = ParameterDirection.Output;

          Command.ExecuteNonQuery();
          string Name = pName.Value.ToString();
          FileName = pFileName.Value.ToString();
          // The main blob is kept open past this command; finally closes it.
          BData = (OracleBlob)pBData.Value;
        }




        using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.GET_ITEMSUBFILES", this.conn))
        {
          Command.CommandType = CommandType.StoredProcedure;
          Command.Parameters.Add("ID_ITEM#", ID_Item);
          OracleParameter pRes = Command.Parameters.Add("res", OracleDbType.RefCursor);
          pRes.Direction = ParameterDirection.Output;

          Command.ExecuteNonQuery();
          // For each sub-file name in the cursor, a separate GET_ITEMSUBFILE call fetches its blob
          // while the reader is still open. All blobs are collected before any file is written.
          using (OracleDataReader DataReader = Command.ExecuteReader())
          {
            while (DataReader.Read())
            {
              using (OracleCommand SubFileCommand = new OracleCommand("MAPMNGR.PKG_MAPMNGR.GET_ITEMSUBFILE", this.conn))
              {
                String locFileName = DataReader.GetString(0);
                SubFileCommand.CommandType = CommandType.StoredProcedure;
                SubFileCommand.Parameters.Add("ID_ITEM#", ID_Item);
                SubFileCommand.Parameters.Add("FILENAME$", locFileName);
                OracleParameter pBData = SubFileCommand.Parameters.Add("BData", OracleDbType.Blob);
                pBData.Direction = ParameterDirection.Output;
                SubFileCommand.ExecuteNonQuery();
                MPubFilesData.Add(locFileName, (OracleBlob)pBData.Value);
              }
            }
          }
        }



        // The first null from DownloadFile, whether from an error or a cancel, stops the loop;
        // files already written are deleted in finally.
        foreach (KeyValuePair<String, OracleBlob> pair in MPubFilesData)
        {
          FileInfo fiTmp = DownloadFile(di, pair.Key, pr, LabelText, pair.Value);
          if (fiTmp == null)
          {
            ERROR = true;
            break;
          }
          fiSubFiles.Add(fiTmp);
        }

        // The main file is downloaded only when every sub-file succeeded.
        if (ERROR == false)
        {
          fi = DownloadFile(di, FileName, pr, LabelText, BData);
        }

        if(fi != null)
        {
          return fi;
        }
        else
        {
          // A null main file counts as a failure, so the sub-files written before it are removed.
          ERROR = true;
          return null;
        }
      }
      catch (Exception Ex)
      {
        ERROR = true;
        XtraMessageBox.Show(this.owner, "Ошибка при загрузке файла:" + Environment.NewLine + Ex.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return null;
      }
      finally
      {
        
        // Blobs are closed on every path, whether or not their contents were written.
        if (BData != null)
        {
          BData.Close();
        }
        
        if(MPubFilesData != null)
        {
          foreach(KeyValuePair<String, OracleBlob> pair in MPubFilesData)
          {
            pair.Value.Close();
          }
        }

        // On failure, every file written by this call is deleted, each in its own try so that one
        // file that cannot be deleted does not stop the others from being removed.
        if(ERROR)
        {
          try
          {
            if (fi != null && fi.Exists)
            {
              fi.Delete();
            }
          }
          catch
          {
          }
          if (fiSubFiles != null)
          {
            foreach (FileInfo fiTmp in fiSubFiles)
            {
              try
              {
                if (fiTmp.Exists)
                {
                  fiTmp.Delete();
                }
              }
              catch
              {
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Uploads a main file and its sub-files as one item inside a single transaction, returning the
    /// item id or -1. Files maps stored file names to local files and must contain StartFileName,
    /// which becomes the main file; every other entry becomes a sub-file. Each file is sent in
    /// chunks of mReadCount bytes: the first chunk with the create call, the rest through chunk
    /// calls.
    /// </summary>
    public int PutFiles(int? ID_Item, int? ID_Folder, string Name, string StartFileName, Dictionary<string, FileInfo> Files, RalveVio.Progress pr, string LabelText)
    {
      FileStream fs = null;
      OracleBlob BData = null;
      try
      {
        int ID_ITEM = -1;
        OracleParameter pID_ITEM;
        // Chunk size in bytes for every read from disk and every blob sent.
        int mReadCount = 1040896;
        byte[] buf = new byte[mReadCount];
        Int32 ReadCount = 0;
        // Every call below runs on conn while this transaction is open, and only the Commit at the
        // end makes them permanent. An early return or an exception leaves the work uncommitted
        // when the transaction is disposed.
        using (OracleTransaction Tr = conn.BeginTransaction())
        {
          using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.PUT_ITEMFILE", this.conn))
          {
            Command.CommandType = CommandType.StoredProcedure;
            pID_ITEM = Command.Parameters.Add("ID_ITEM#", OracleDbType.Decimal);
            if (!ID_Item.HasValue)
            {
              pID_ITEM.Value = DBNull.Value;
            }
            else
            {
              pID_ITEM.Value = ID_Item.Value;
            }
            pID_ITEM.Direction = ParameterDirection.InputOutput;
            if (!ID_Folder.HasValue)
            {
              Command.Parameters.Add("ID_FOLDER#", OracleDbType.Decimal).Value = DBNull.Value;
            }
            else
            {
              Command.Parameters.Add("ID_FOLDER#", ID_Folder.Value);
            }
            if (Name == null || Name == "")
            {
              Command.Parameters.Add("NAME$", OracleDbType.Varchar2).Value = DBNull.Value;
            }
            else
            {
              Command.Parameters.Add("NAME$", Name);
            }
            // With no start file, the item is saved with a NULL file name and content, and the
            // chunk and sub-file steps below are skipped entirely.
            if (StartFileName == null || StartFileName == "")
            {
              Command.Parameters.Add("FILENAME$", OracleDbType.Varchar2).Value = DBNull.Value;
              Command.Parameters.Add("BData", OracleDbType.Blob).Value = DBNull.Value;
            }
            else
            {
              Command.Parameters.Add("FILENAME$", StartFileName);
              // A StartFileName missing from Files throws KeyNotFoundException, which the general
              // handler catches.
              fs = Files[StartFileName].Open(FileMode.Open, FileAccess.Read, FileShare.Read);
              pr.DoEvents();
              // A cancel seen here returns before anything is sent to the database.
              if (pr.Canceled) return -1;

              pr.Position = 0;
              if (LabelText == null || LabelText == "")
              {
                pr.LabelText = StartFileName;
              }
              else
              {
                pr.LabelText = LabelText;
              }
              // The bar counts the chunks after the first. Example: a 2,500,000-byte file gives
              // 2,500,000 / 1,040,896 = 2; after the first chunk, two more reads of 1,040,896 and
              // 418,208 bytes each call Increment once, ending at 2.
              pr.MaxPosition = (int)(fs.Length / mReadCount);
              BData = new OracleBlob(this.conn);
              // Only this first chunk goes with PUT_ITEMFILE. An empty file leaves the blob empty.
              ReadCount = fs.Read(buf, 0, mReadCount);
              if (ReadCount > 0)
              {
                BData.Write(buf, 0, ReadCount);
              }
              Command.Parameters.Add("BData", BData);
            }

            Command.ExecuteNonQuery();
            // The id returned here, new or existing, keys every following chunk and sub-file call.
            ID_ITEM = ((OracleDecimal)pID_ITEM.Value).ToInt32();

            if (BData != null)
            {
              BData.Close();
            }
          }

          if (StartFileName != null && StartFileName != "")
          {
            // The stream continues from where the first read stopped, so each PUT_ITEMFILECHUNK
            // call carries the next consecutive piece of the main file.
            ReadCount = fs.Read(buf, 0, mReadCount);
            while (ReadCount > 0)
            {
              pr.DoEvents();
              pr.Increment();
              // Cancelling mid-upload returns -1 without reaching Commit.
              if (pr.Canceled)
              {
                return -1;
              }
              using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.PUT_ITEMFILECHUNK", this.conn))
              {
                Command.CommandType = CommandType.StoredProcedure;
                Command.Parameters.Add("ID_ITEM#", ID_ITEM);

                BData = new OracleBlob(this.conn);
                BData.Write(buf, 0, ReadCount);
                Command.Parameters.Add("BData", BData);

                Command.ExecuteNonQuery();
                BData.Close();
              }
              ReadCount = fs.Read(buf, 0, mReadCount);
            }
            fs.Close();


            // DEL_ITEMSUBFILES runs for the item before any PUT_ITEMSUBFILE call, inside the same
            // transaction.
            using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.DEL_ITEMSUBFILES", this.conn))
            {
              Command.CommandType = CommandType.StoredProcedure;
              Command.Parameters.Add("ID_ITEM#", ID_ITEM);
              Command.ExecuteNonQuery();
            }

            foreach (KeyValuePair<string, FileInfo> pair in Files)
            {
              // The start file is skipped because it was already stored as the main file. The
              // comparison is an ordinal, case-sensitive string match.
              if (pair.Key != StartFileName)
              {
                // fs is reassigned for each sub-file. The previous stream was closed at the end of
                // its own iteration, and finally closes whichever one is still open after an early
                // return or exception.
                fs = pair.Value.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
                pr.DoEvents();
                if (pr.Canceled) return -1;

                pr.Position = 0;
                if (LabelText == null || LabelText == "")
                {
                  pr.LabelText = pair.Key;
                }
                else
                {
                  pr.LabelText = LabelText;
                }
                pr.MaxPosition = (int)(fs.Length / mReadCount);
                using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.PUT_ITEMSUBFILE", this.conn))
                {
                  Command.CommandType = CommandType.StoredProcedure;
                  Command.Parameters.Add("ID_ITEM#", ID_ITEM);
                  Command.Parameters.Add("FILENAME$", pair.Key);
                  BData = new OracleBlob(this.conn);
                  // As with the main file, the first chunk goes with the create call and the rest
                  // are appended in the loop below.
                  ReadCount = fs.Read(buf, 0, mReadCount);
                  if (ReadCount > 0)
                  {
                    BData.Write(buf, 0, ReadCount);
                  }
                  Command.Parameters.Add("BData", BData);

                  Command.ExecuteNonQuery();
                  BData.Close();
                }


                ReadCount = fs.Read(buf, 0, mReadCount);
                while (ReadCount > 0)
                {
                  pr.DoEvents();
                  pr.Increment();
                  if (pr.Canceled)
                  {
                    return -1;
                  }
                  using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.PUT_ITEMSUBFILECHUNK", this.conn))
                  {
                    Command.CommandType = CommandType.StoredProcedure;
                    Command.Parameters.Add("ID_ITEM#", ID_ITEM);
                    Command.Parameters.Add("FILENAME$", pair.Key);

                    BData = new OracleBlob(this.conn);
                    if (ReadCount > 0)
                    {
                      BData.Write(buf, 0, ReadCount);
                    }
                    Command.Parameters.Add("BData", BData);

                    Command.ExecuteNonQuery();
                    BData.Close();
                  }
                  ReadCount = fs.Read(buf, 0, mReadCount);
                }
                fs.Close();
              }
            }
          }

          // Commit runs only after the main file and every sub-file have been fully sent.
          Tr.Commit();
        }
        return ID_ITEM;
      }
      catch (OracleException Ex)
      {
        if (Ex.Number == 1)                 //Нарушение уникального индекса
        {
          XtraMessageBox.Show(this.owner, "Набор файлов с указанным именем уже существует. Задайте другое имя.", "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        else
        {
          XtraMessageBox.Show(this.owner, "Ошибка при загрузке файла:" + Environment.NewLine + Ex.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        return -1;
      }
      catch (Exception Ex)
      {
        XtraMessageBox.Show(this.owner, "Ошибка при загрузке файла:" + Environment.NewLine + Ex.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return -1;
      }
      finally
      {
        // Closes the last stream and blob left open when the method leaves early; closing an
        // already closed FileStream has no effect.
        if (fs != null)
        {
          fs.Close();
        }
        if (BData != null)
        {
          BData.Close();
        }
      }
    }


    /// <summary>
    /// Deletes an item's sub-files and then the item itself in one transaction. If either call
    /// fails, Commit is not reached, a message is shown and false is returned.
    /// </summary>
    public Boolean DelFiles(int ID_Item)
    {
      try
      {
        using (OracleTransaction Tr = conn.BeginTransaction())
        {
          using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.DEL_ITEMSUBFILES", this.conn))
          {
            Command.CommandType = CommandType.StoredProcedure;
            Command.Parameters.Add("ID_ITEM#", ID_Item);
            Command.ExecuteNonQuery();
          }

          using (OracleCommand Command = new OracleCommand("MAPMNGR.PKG_MAPMNGR.DEL_ITEMFILE", this.conn))
          {
            Command.CommandType = CommandType.StoredProcedure;
            Command.Parameters.Add("ID_ITEM#", ID_Item);
            Command.ExecuteNonQuery();
          }
          Tr.Commit();
        }
        return true;
      }
      catch (Exception Ex)
      {
        XtraMessageBox.Show(this.owner, "Ошибка при удалении набора файлов:" + Environment.NewLine + Ex.Message, "Ошибка при сохранении в БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
    }

    /// <summary>
    /// Writes the contents of an OracleBlob to FileName in di, creating or truncating the file, and
    /// returns it. On cancellation or error it deletes the partial file and returns null. The blob
    /// is not closed here; the caller owns it.
    /// </summary>
    private FileInfo DownloadFile(DirectoryInfo di, string FileName, RalveVio.Progress pr, string LabelText, IDisposable Blob)
    {
      int mReadCount=1040896;
      byte[] buf = new byte[mReadCount];
      FileInfo fi = null;

      try
      {

        // The parameter is typed IDisposable but must be an OracleBlob. Anything else throws here
        // and is handled like any other error.
        OracleBlob BData = (OracleBlob)Blob;
        pr.Position = 0;
        if (LabelText == null || LabelText == "")
        {
          pr.LabelText = FileName;
        }
        else
        {
          pr.LabelText = LabelText;
        }
        // One more step than there are full chunks. Example: a 2,500,000-byte blob gives 2 + 1 =
        // 3, and the loop below runs three times (1,040,896, 1,040,896 and 418,208 bytes), calling
        // Increment after each. An empty blob gives 1 and writes an empty file.
        pr.MaxPosition = ((int)(BData.Length / mReadCount)) + 1;
        
        fi = new FileInfo(Path.Combine(di.FullName, FileName));
        
        // The first read happens before the file is opened. Each loop pass writes the current
        // chunk and then reads the next one.
        Int32 ReadCount = BData.Read(buf, 0, mReadCount);
        using (FileStream fs = fi.Open(FileMode.Create, FileAccess.Write))
        {
          while (ReadCount > 0)
          {
            fs.Write(buf, 0, ReadCount);
            ReadCount = BData.Read(buf, 0, mReadCount);
            pr.Increment();
            // Cancel is checked after each chunk. The stream is closed before Delete so the file
            // can be removed.
            if (pr.Canceled)
            {
              fs.Close();
              try
              {
                if (fi != null && fi.Exists)
                {
                  fi.Delete();
                }
              }
              catch
              {
              }
              return null;
            }
          }
          return fi;
        }
      }
      catch (Exception Ex)
      {
        // Errors here show their own message, so GetXWor and GetFiles return null without showing
        // a second one.
        XtraMessageBox.Show(this.owner, "Ошибка при загрузке файла:" + Environment.NewLine + Ex.Message, "Загрузка файла", MessageBoxButtons.OK, MessageBoxIcon.Error);
        try
        {
          if (fi != null && fi.Exists)
          {
            fi.Delete();
          }
        }
        catch
        {
        }
        return null;
      }
    }
  }
}
