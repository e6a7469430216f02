/*
 * Builds and runs parameterized SQLite commands for a map-manager item store: folders, maps, XWOR
 * records, item files and item sub-files. Each new item first gets its ID from GetNextID, which
 * adds a row to MAPMNGR_ITEMS, so all item kinds draw from one ID sequence. GET_ methods return a
 * command without running it, leaving the caller to execute and read it, while DEL_ and PUT_
 * methods execute at once. PUT_ methods insert when the ref ID is null and hand back the new ID;
 * otherwise they update only the fields supplied and set the ID to -1 when nothing changed. The
 * file and sub-file methods attach the caller's transaction to their commands.
 */
namespace MapMngr
{
    using System;
    using System.Data.SQLite;

    /// <summary>
    /// From sql to commands
    /// </summary>
    internal static class ProviderSqLiteCMD
    {
        /// <summary>
        /// Runs the insert and the select as one batch on this connection and returns the rowid
        /// SQLite assigned to that insert; the Int64 result is narrowed to int by every caller
        /// here.
        /// </summary>
        public static Int64 GetNextID(SQLiteConnection conn)
        {
            SQLiteCommand c = new SQLiteCommand(
                @"INSERT INTO ""MAPMNGR_ITEMS"" (""ID_ITEM"") VALUES(NULL); select last_insert_rowid();"
                , conn);

            return (Int64)c.ExecuteScalar();
        }

        #region Folders
        /// <summary>
        /// Lists the direct children of one folder from MAPMNGR_V_ITEM. The LEFT JOIN against the
        /// distinct ID_FOLDER values sets HASCHILDREN to 1 when any view row names the child as its
        /// folder, and to 0 otherwise. Negative IDs are filtered out, matching the root guard in
        /// the DEL_ methods. ORDER BY 3, 2, 1 sorts by TYPE, then NAME, then ID_ITEM.
        /// </summary>
        public static SQLiteCommand GET_FOLDER(SQLiteConnection conn, int ID_FOLDER)
        {
            SQLiteCommand c = new SQLiteCommand(
        @"
            SELECT M.""ID_ITEM"", M.""NAME"", M.""TYPE"", CASE WHEN CH.""ID_FOLDER"" IS NULL THEN 0 ELSE 1 END ""HASCHILDREN"", M.""PRIM""
                FROM ""MAPMNGR_V_ITEM"" M LEFT JOIN
	            (SELECT DISTINCT ""ID_FOLDER"" FROM ""MAPMNGR_V_ITEM"") CH ON M.""ID_ITEM"" = CH.""ID_FOLDER""
                WHERE M.""ID_FOLDER"" = @id_folder
                AND M.""ID_ITEM"" >= 0
                ORDER BY 3, 2, 1;
            "
                , conn);
            c.Parameters.AddWithValue("@id_folder", ID_FOLDER);

            return c;
        }
        public static void DEL_FOLDER(SQLiteConnection conn, int ID_ITEM)
        {
            // Negative IDs are refused here and in every DEL_ method below, so the -1 parent value
            // written for top-level items is never deleted through this class.
            if (ID_ITEM < 0)
            {
                throw new InvalidOperationException("Can't delete root");
            }
            // Only the folder row itself is deleted; rows that name this folder as their parent
            // are not touched by this command.
            SQLiteCommand c = new SQLiteCommand(
              @"DELETE FROM ""MAPMNGR_FOLDER"" WHERE ""ID_ITEM""=@id_item"
              , conn);
            c.Parameters.AddWithValue("@id_item", ID_ITEM);
            c.ExecuteNonQuery();
        }
        /// <summary>
        /// Inserts when ID_ITEM is null, otherwise updates. After the call ID_ITEM holds the new
        /// ID, the unchanged ID on a successful update, or -1 when no row was updated.
        /// </summary>
        public static void PUT_FOLDER(SQLiteConnection conn, ref int? ID_ITEM, int? ID_PARENT, string NAME)
        {
            SQLiteCommand c;

            if (ID_ITEM == null) // INSERT
            {
                c = new SQLiteCommand(@"INSERT INTO ""MAPMNGR_FOLDER"" (""ID_ITEM"", ""ID_PARENT"", ""NAME"") VALUES (@id_item, @id_parent, @name)"
                    , conn);
                // The ID is taken before the insert runs so the same value goes into the row and
                // back to the caller through the ref parameter.
                ID_ITEM = (int)GetNextID(conn);
                c.Parameters.AddWithValue("@id_item", ID_ITEM);
                // A null parent is stored as -1, which places the folder at top level.
                c.Parameters.AddWithValue("@id_parent", ID_PARENT != null ? ID_PARENT.Value : -1);
                c.Parameters.AddWithValue("@name", NAME);
                c.ExecuteNonQuery();
            }
            else // UPDATE
            {
                // Each supplied field appends its SET clause, with a comma only once sParams
                // already has text; a parent of 7 plus a name gives "ID_PARENT" = @id_parent,
                // "NAME" = @name.
                string sParams = "";
                c = new SQLiteCommand(conn);
                if (ID_PARENT != null) { sParams += (string.IsNullOrWhiteSpace(sParams) ? "" : ", ") + @"""ID_PARENT"" = @id_parent"; c.Parameters.AddWithValue("@id_parent", ID_PARENT.Value); }
                // A null, empty or whitespace name means leave NAME unchanged, so a folder name
                // cannot be cleared through this method.
                if (!string.IsNullOrWhiteSpace(NAME)) { sParams += (string.IsNullOrWhiteSpace(sParams) ? "" : ", ") + @"""NAME"" = @name"; c.Parameters.AddWithValue("@name", NAME); }

                // The parameter count stands for the number of SET clauses; @id_item is added only
                // after this check, so it is not counted.
                if (c.Parameters.Count > 0)
                {
                    c.CommandText = @"UPDATE ""MAPMNGR_FOLDER"" SET " + sParams + @" WHERE ""ID_ITEM"" = @id_item";
                    c.Parameters.AddWithValue("@id_item", ID_ITEM.Value);

                    // Zero affected rows means no folder has this ID, which the caller sees as
                    // ID_ITEM = -1.
                    if (c.ExecuteNonQuery() <= 0)
                    {
                        ID_ITEM = -1;
                    }
                }
                else
                {
                    // With nothing to change no command runs and the result is also -1, the same
                    // as for a missing row.
                    ID_ITEM = -1;
                }
            }
        }
        #endregion

        #region Maps
        /// <summary>
        /// Returns a query for one map's fields; it yields no row when the ID does not exist.
        /// </summary>
        public static SQLiteCommand GET_MAP(SQLiteConnection conn, int ID_ITEM)
        {
            SQLiteCommand c = new SQLiteCommand(
              @"
                SELECT
		            ""ID_FOLDER"",
		            ""NAME"",
		            ""OWNERNAME"",
		            ""TABLENAME"",
		            ""METADATA""
                  FROM ""MAPMNGR_MAP""
                  WHERE ""ID_ITEM"" = @id_item
            "
                , conn);
            c.Parameters.AddWithValue("@id_item", ID_ITEM);

            return c;
        }
        public static void DEL_MAP(SQLiteConnection conn, int ID_ITEM)
        {
            if (ID_ITEM < 0)
            {
                throw new InvalidOperationException("Can't delete root");
            }

            SQLiteCommand c = new SQLiteCommand(
              @"DELETE FROM ""MAPMNGR_MAP"" WHERE ""ID_ITEM"" = @id_item"
              , conn);
            c.Parameters.AddWithValue("@id_item", ID_ITEM);
            c.ExecuteNonQuery();
        }
        /// <summary>
        /// Same insert-or-update contract as PUT_FOLDER. HASMETAPARAM decides whether an update
        /// writes METADATA at all, since a null byte array alone cannot tell "leave unchanged"
        /// apart from "write this value".
        /// </summary>
        public static void PUT_MAP(SQLiteConnection conn, ref int? ID_ITEM
            , int? ID_FOLDER
            , string NAME
            , string OWNERNAME
            , string TABLENAME
            , bool HASMETAPARAM
            , byte[] METADATA
            )
        {
            SQLiteCommand c;

            if (ID_ITEM == null) // INSERT
            {
                c = new SQLiteCommand(@"INSERT INTO ""MAPMNGR_MAP"" (""ID_ITEM"", ""ID_FOLDER"", ""NAME"", ""OWNERNAME"", ""TABLENAME"", ""METADATA"") 
                    VALUES (@id_item, @id_folder, @name, @ownername, @tablename, @metadata)"
                    , conn);
                ID_ITEM = (int)GetNextID(conn);
                c.Parameters.AddWithValue("@id_item", ID_ITEM);
                // A null folder is stored as -1, placing the map at top level.
                c.Parameters.AddWithValue("@id_folder", ID_FOLDER != null ? ID_FOLDER.Value : -1);
                c.Parameters.AddWithValue("@name", NAME);
                c.Parameters.AddWithValue("@ownername", OWNERNAME);
                c.Parameters.AddWithValue("@tablename", TABLENAME);
                // The insert writes METADATA as given whatever HASMETAPARAM says.
                c.Parameters.AddWithValue("@metadata", METADATA);
                c.ExecuteNonQuery();
            }
            else // UPDATE
            {
                string sParams = "";
                c = new SQLiteCommand(conn);
                if (ID_FOLDER != null) { sParams += (string.IsNullOrWhiteSpace(sParams) ? "" : ", ") + @"""ID_FOLDER"" = @id_folder"; c.Parameters.AddWithValue("@id_folder", ID_FOLDER.Value); }
                if (!string.IsNullOrWhiteSpace(NAME)) { sParams += (string.IsNullOrWhiteSpace(sParams) ? "" : ", ") + @"""NAME"" = @name"; c.Parameters.AddWithValue("@name", NAME); }
                // Blank owner or table names are skipped on update, so these columns cannot be
                // cleared through this method.
                if (!string.IsNullOrWhiteSpace(OWNERNAME)) { sParams += (string.IsNullOrWhiteSpace(sParams) ? "" : ", ") + @"""OWNERNAME"" = @ownername"; c.Parameters.AddWithValue("@ownername", OWNERNAME); }
                if (!string.IsNullOrWhiteSpace(TABLENAME)) { sParams += (string.IsNullOrWhiteSpace(sParams) ? "" : ", ") + @"""TABLENAME"" = @tablename"; c.Parameters.AddWithValue("@tablename", TABLENAME); }
                // When the flag is set, METADATA is bound as passed, null included.
                if (HASMETAPARAM) { sParams += (string.IsNullOrWhiteSpace(sParams) ? "" : ", ") + @"""METADATA"" = @metadata"; c.Parameters.AddWithValue("@metadata", METADATA); }

                if (c.Parameters.Count > 0)
                {
                    c.CommandText = @"UPDATE ""MAPMNGR_MAP"" SET " + sParams + @" WHERE ""ID_ITEM"" = @id_item";
                    c.Parameters.AddWithValue("@id_item", ID_ITEM.Value);

                    // Zero affected rows means no map has this ID, so ID_ITEM becomes -1.
                    if (c.ExecuteNonQuery() <= 0)
                    {
                        ID_ITEM = -1;
                    }
                }
                else
                {
                    ID_ITEM = -1;
                }
            }
        }
        #endregion

        #region Techplans
        /// <summary>
        /// Besides the row fields, BLEN returns length("B") computed by SQLite, so a reader can
        /// learn the blob size before reading column B.
        /// </summary>
        public static SQLiteCommand GET_XWOR(SQLiteConnection conn, int ID_ITEM)
        {
            SQLiteCommand c = new SQLiteCommand(
              @"
                SELECT
		            ""ID_FOLDER"",
		            ""NAME"",
                    ""ISGROUP"",
                    length(""B"") BLEN,
		            ""B""
                  FROM ""MAPMNGR_XWOR""
                  WHERE ""ID_ITEM"" = @id_item
            "
                , conn);
            c.Parameters.AddWithValue("@id_item", ID_ITEM);

            return c;
        }
        public static void DEL_XWOR(SQLiteConnection conn, int ID_ITEM)
        {
            if (ID_ITEM < 0)
            {
                throw new InvalidOperationException("Can't delete root");
            }

            SQLiteCommand c = new SQLiteCommand(
              @"DELETE FROM ""MAPMNGR_XWOR"" WHERE ""ID_ITEM""=@id_item"
              , conn);
            c.Parameters.AddWithValue("@id_item", ID_ITEM);
            c.ExecuteNonQuery();
        }
        /// <summary>
        /// Insert-or-update as in PUT_FOLDER. Here a null ISGROUP or null DATA means leave the
        /// column unchanged on update, so B cannot be set to NULL through an update.
        /// </summary>
        public static void PUT_XWOR(SQLiteConnection conn, ref int? ID_ITEM, int? ID_FOLDER, string NAME, byte[] DATA, bool? ISGROUP)
        {
            SQLiteCommand c;

            if (ID_ITEM == null) // INSERT
            {
                c = new SQLiteCommand(@"INSERT INTO ""MAPMNGR_XWOR"" (""ID_ITEM"", ""ID_FOLDER"", ""NAME"", ""ISGROUP"", ""B"") 
                    VALUES (@id_item, @id_folder, @name, @isgroup, @data)"
                    , conn);
                ID_ITEM = (int)GetNextID(conn);
                c.Parameters.AddWithValue("@id_item", ID_ITEM);
                c.Parameters.AddWithValue("@id_folder", ID_FOLDER != null ? ID_FOLDER.Value : -1);
                c.Parameters.AddWithValue("@name", NAME);
                // On insert a null ISGROUP is stored as false.
                c.Parameters.AddWithValue("@isgroup", ISGROUP != null ? ISGROUP.Value : false);
                c.Parameters.AddWithValue("@data", DATA);
                c.ExecuteNonQuery();
            }
            else // UPDATE
            {
                string sParams = "";
                c = new SQLiteCommand(conn);
                if (ID_FOLDER != null) { sParams += (string.IsNullOrWhiteSpace(sParams) ? "" : ", ") + @"""ID_FOLDER"" = @id_folder"; c.Parameters.AddWithValue("@id_folder", ID_FOLDER.Value); }
                if (!string.IsNullOrWhiteSpace(NAME)) { sParams += (string.IsNullOrWhiteSpace(sParams) ? "" : ", ") + @"""NAME"" = @name"; c.Parameters.AddWithValue("@name", NAME); }
                // ISGROUP is checked for null rather than blankness because it is a nullable bool;
                // false is a real value and is written.
                if (ISGROUP != null) { sParams += (string.IsNullOrWhiteSpace(sParams) ? "" : ", ") + @"""ISGROUP"" = @isgroup"; c.Parameters.AddWithValue("@isgroup", ISGROUP.Value); }
                if (DATA != null) { sParams += (string.IsNullOrWhiteSpace(sParams) ? "" : ", ") + @"""B"" = @data"; c.Parameters.AddWithValue("@data", DATA); }

                if (c.Parameters.Count > 0)
                {
                    c.CommandText = @"UPDATE ""MAPMNGR_XWOR"" SET " + sParams + @" WHERE ""ID_ITEM"" = @id_item";
                    c.Parameters.AddWithValue("@id_item", ID_ITEM.Value);

                    // Zero affected rows means no XWOR row has this ID, so ID_ITEM becomes -1.
                    if (c.ExecuteNonQuery() <= 0)
                    {
                        ID_ITEM = -1;
                    }
                }
                else
                {
                    ID_ITEM = -1;
                }
            }
        }
        #endregion

        #region ItemFiles
        /// <summary>
        /// Same shape as GET_XWOR: BLEN carries the byte length of B alongside the blob itself.
        /// </summary>
        public static SQLiteCommand GET_ITEMFILE(SQLiteConnection conn, int ID_ITEM)
        {
            SQLiteCommand c = new SQLiteCommand(
              @"
                SELECT
		            ""ID_FOLDER"",
		            ""NAME"",
		            ""FILENAME"",
                    length(""B"") BLEN,
		            ""B""
                  FROM ""MAPMNGR_ITEMFILE""
                  WHERE ""ID_ITEM"" = @id_item
            "
                , conn);
            c.Parameters.AddWithValue("@id_item", ID_ITEM);

            return c;
        }
        /// <summary>
        /// The delete is enlisted in the caller's transaction, so it is committed or rolled back
        /// with the rest of that work.
        /// </summary>
        public static void DEL_ITEMFILE(SQLiteConnection conn, SQLiteTransaction tran, int ID_ITEM)
        {
            if (ID_ITEM < 0)
            {
                throw new InvalidOperationException("Can't delete root");
            }

            SQLiteCommand c = new SQLiteCommand(
              @"DELETE FROM ""MAPMNGR_ITEMFILE"" WHERE ""ID_ITEM""=@id_item"
              , conn);
            c.Transaction = tran;
            c.Parameters.AddWithValue("@id_item", ID_ITEM);
            c.ExecuteNonQuery();
        }
        /// <summary>
        /// Insert-or-update as in PUT_FOLDER, with both branches enlisted in the caller's
        /// transaction. Null DATA and blank NAME or FILENAME leave those columns unchanged on
        /// update.
        /// </summary>
        public static void PUT_ITEMFILE(SQLiteConnection conn, SQLiteTransaction tran, ref int? ID_ITEM, int? ID_FOLDER, string NAME, string FILENAME, byte[] DATA)
        {
            SQLiteCommand c;

            if (ID_ITEM == null) // INSERT
            {
                c = new SQLiteCommand(@"INSERT INTO ""MAPMNGR_ITEMFILE"" (""ID_ITEM"", ""ID_FOLDER"", ""NAME"", ""FILENAME"", ""B"") 
                    VALUES (@id_item, @id_folder, @name, @filename, @data)"
                    , conn);
                c.Transaction = tran;
                ID_ITEM = (int)GetNextID(conn);
                c.Parameters.AddWithValue("@id_item", ID_ITEM);
                // A null folder is stored as -1, placing the file at top level.
                c.Parameters.AddWithValue("@id_folder", ID_FOLDER != null ? ID_FOLDER.Value : -1);
                c.Parameters.AddWithValue("@name", NAME);
                c.Parameters.AddWithValue("@filename", FILENAME);
                c.Parameters.AddWithValue("@data", DATA);
                c.ExecuteNonQuery();
            }
            else // UPDATE
            {
                string sParams = "";
                c = new SQLiteCommand(conn);
                c.Transaction = tran;
                if (ID_FOLDER != null) { sParams += (string.IsNullOrWhiteSpace(sParams) ? "" : ", ") + @"""ID_FOLDER"" = @id_folder"; c.Parameters.AddWithValue("@id_folder", ID_FOLDER.Value); }
                if (!string.IsNullOrWhiteSpace(NAME)) { sParams += (string.IsNullOrWhiteSpace(sParams) ? "" : ", ") + @"""NAME"" = @name"; c.Parameters.AddWithValue("@name", NAME); }
                if (!string.IsNullOrWhiteSpace(FILENAME)) { sParams += (string.IsNullOrWhiteSpace(sParams) ? "" : ", ") + @"""FILENAME"" = @filename"; c.Parameters.AddWithValue("@filename", FILENAME); }
                if (DATA != null) { sParams += (string.IsNullOrWhiteSpace(sParams) ? "" : ", ") + @"""B"" = @data"; c.Parameters.AddWithValue("@data", DATA); }

                if (c.Parameters.Count > 0)
                {
                    c.CommandText = @"UPDATE ""MAPMNGR_ITEMFILE"" SET " + sParams + @" WHERE ""ID_ITEM"" = @id_item";
                    c.Parameters.AddWithValue("@id_item", ID_ITEM.Value);

                    // Zero affected rows means no item file has this ID, so ID_ITEM becomes -1.
                    if (c.ExecuteNonQuery() <= 0)
                    {
                        ID_ITEM = -1;
                    }
                }
                else
                {
                    ID_ITEM = -1;
                }
            }
        }
        #endregion

        #region ItemSubFiles
        /// <summary>
        /// Returns every sub-file of one item, one row per FILENAME, each with its byte length and
        /// content.
        /// </summary>
        public static SQLiteCommand GET_ITEMSUBFILES(SQLiteConnection conn, int ID_ITEM)
        {
            SQLiteCommand c = new SQLiteCommand(
              @"
                SELECT
		            ""FILENAME"",
                    length(""B"") BLEN,
		            ""B""
                  FROM ""MAPMNGR_ITEMSUBFILE""
                  WHERE ""ID_ITEM"" = @id_item
            "
                , conn);
            c.Parameters.AddWithValue("@id_item", ID_ITEM);

            return c;
        }
        /// <summary>
        /// Selects only the content of the one sub-file matching both the item ID and the file
        /// name.
        /// </summary>
        public static SQLiteCommand GET_ITEMSUBFILE(SQLiteConnection conn, int ID_ITEM, string FILENAME)
        {
            SQLiteCommand c = new SQLiteCommand(
              @"
                SELECT
		            ""B""
                  FROM ""MAPMNGR_ITEMSUBFILE""
                  WHERE ""ID_ITEM"" = @id_item AND ""FILENAME""=@filename
            "
                , conn);
            c.Parameters.AddWithValue("@id_item", ID_ITEM);
            c.Parameters.AddWithValue("@filename", FILENAME);

            return c;
        }
        /// <summary>
        /// Removes all sub-files of the item at once within the given transaction.
        /// </summary>
        public static void DEL_ITEMSUBFILES(SQLiteConnection conn, SQLiteTransaction tran, int ID_ITEM)
        {
            if (ID_ITEM < 0)
            {
                throw new InvalidOperationException("Can't delete root");
            }

            SQLiteCommand c = new SQLiteCommand(
              @"DELETE FROM ""MAPMNGR_ITEMSUBFILE"" WHERE ""ID_ITEM""=@id_item"
              , conn);
            c.Transaction = tran;
            c.Parameters.AddWithValue("@id_item", ID_ITEM);
            c.ExecuteNonQuery();
        }
        /// <summary>
        /// Removes only the sub-file whose ID_ITEM and FILENAME both match.
        /// </summary>
        public static void DEL_ITEMSUBFILE(SQLiteConnection conn, SQLiteTransaction tran, int ID_ITEM, string FILENAME)
        {
            if (ID_ITEM < 0)
            {
                throw new InvalidOperationException("Can't delete root");
            }

            SQLiteCommand c = new SQLiteCommand(
              @"DELETE FROM ""MAPMNGR_ITEMSUBFILE"" WHERE ""ID_ITEM""=@id_item AND ""FILENAME""=@filename"
              , conn);
            c.Transaction = tran;
            c.Parameters.AddWithValue("@id_item", ID_ITEM);
            c.Parameters.AddWithValue("@filename", FILENAME);
            c.ExecuteNonQuery();
        }
        /// <summary>
        /// Insert only, with no update branch; within this class, changing an existing sub-file's
        /// bytes means calling DEL_ITEMSUBFILE and then this method. Unlike the other PUT_ methods,
        /// the item ID is passed in rather than generated.
        /// </summary>
        public static void PUT_ITEMSUBFILE(SQLiteConnection conn, SQLiteTransaction tran, int ID_ITEM, string FILENAME, byte[] DATA)
        {
            SQLiteCommand c = new SQLiteCommand(@"INSERT INTO ""MAPMNGR_ITEMSUBFILE"" (""ID_ITEM"", ""FILENAME"", ""B"") 
                VALUES (@id_item, @filename, @data)"
                , conn);
            c.Transaction = tran;
            c.Parameters.AddWithValue("@id_item", ID_ITEM);
            c.Parameters.AddWithValue("@filename", FILENAME);
            c.Parameters.AddWithValue("@data", DATA);
            c.ExecuteNonQuery();
        }
        #endregion
    }
}
