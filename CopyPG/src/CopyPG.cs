/*
 * Copies tables from a read-only SQLite file into a PostgreSQL schema with binary COPY, one table
 * at a time, counting the tables that fail instead of stopping. For each table it reads the
 * destination column list and matches it case-insensitively to the source columns. It then selects
 * the source values in destination order and passes each one through a converter chosen and cached
 * by the destination type name. Geometry values arrive as byte arrays that FgfHelper reads as FGF
 * and rewrites to WKB, or to EWKB when the destination geometry column has an SRID. The SRID is
 * looked up for each table into a shared field before any row is converted, and the cached
 * geometry converter reads that field each time it runs.
 */
using System;
using System.IO;
using System.Data;
using System.Text;
using System.Data.SQLite;
using MapMngr.CopyDB;
using Npgsql;
using Npgsql.Schema;
using System.Linq;
using System.Collections.Generic;
using NpgsqlTypes;

namespace CopyPG
{
    /// <summary>
    /// Holds the connection settings for both databases and a per-instance cache of type
    /// converters. One instance can copy many tables, and the cache and the SRID field carry over
    /// from table to table.
    /// </summary>
    public class CopyPG
    {
        /// <summary>
        /// Supplies the source file name (fName), the tables to copy (bd, keyed by source table
        /// name with their column sets) and the log sink for per-table errors.
        /// </summary>
        WizCopyPG owner;
        /// <summary>
        /// Destination PostgreSQL schema. Table names are lowercased inside it, while source table
        /// names keep their spelling.
        /// </summary>
        string schema;

        NpgsqlConnectionStringBuilder csb;
        SQLiteConnectionStringBuilder cnb_r;

        /// <summary>
        /// SRID of the geometry column of the table being copied. getSRID sets it before each
        /// table, and it is null when the table has no geometry column or no SRID. The geometry
        /// converter reads it on every call, so a cached converter always sees the current table's
        /// value.
        /// </summary>
        int? _current_srid = -1;

        /// <summary>
        /// Maps a PostgreSQL type name to the NpgsqlDbType used for writing and to a converter for
        /// source values. GetDbType fills it lazily and it is never cleared, so each type name is
        /// resolved once per instance.
        /// </summary>
        Dictionary<string, Tuple<NpgsqlDbType, Func<object, object>>> dbtype_cache
                 = new Dictionary<string, Tuple<NpgsqlDbType, Func<object, object>>>();

        CopyPG() { }

        /// <summary>
        /// A port of 0 or below leaves the builder's default port. The source is opened read-only
        /// with FailIfMissing, so a wrong file name fails on Open instead of creating an empty
        /// database.
        /// </summary>
        public CopyPG(WizCopyPG owner, string host, int port, string database,
                                    string schema, string username, string password)
        {
            this.owner = owner;
            this.schema = schema;
            csb = new NpgsqlConnectionStringBuilder();
            csb.Host = host;
            if (port > 0) { csb.Port = port; }
            csb.Database = database;
            csb.Username = username;
            csb.Password = password;
            csb.SslMode = SslMode.Prefer;
            cnb_r = new SQLiteConnectionStringBuilder();
            cnb_r.DataSource = owner.fName;
            cnb_r.FailIfMissing = true;
            cnb_r.ReadOnly = true;
        }

        /// <summary>
        /// Doubles embedded double quotes so a name can sit inside a quoted identifier in either
        /// database. For example, the name a"b becomes a""b inside the quotes. Null passes through
        /// unchanged.
        /// </summary>
        static string EscapeIdent(string name)
        {
            return name == null ? null : name.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Returns the number of tables that failed. A failure inside one table is logged through
        /// the owner and the loop goes on, while a failure to open the source file propagates to
        /// the caller.
        /// </summary>
        public int CopyDB()
        {
            int errors = 0;
            try
            {
                using (SQLiteConnection src = new SQLiteConnection(cnb_r.ConnectionString))
                {
                    src.Open();
                    foreach (var pair in owner.bd)
                    {

                        // Each table gets its own destination connection, opened and closed around
                        // that table alone.
                        using (NpgsqlConnection dst = new NpgsqlConnection(csb.ConnectionString))
                        {
                            dst.Open();
                            try
                            {
                                // Must run before any row is converted, because the geometry
                                // converter reads the SRID this stores. The lowercased name
                                // matches how the table is addressed in the COPY and schema
                                // queries below.
                                getSRID(dst, this.schema, pair.Key.ToLower());
                                NpgsqlDbColumn[] dst_columns;
                                // получим список колонок результирующей таблицы
                                using (NpgsqlCommand cmd2 = dst.CreateCommand())
                                {
                                    // Runs with SchemaOnly, so no rows are fetched. The result
                                    // gives the destination columns in table order with their type
                                    // names, and these drive both the SELECT order and the choice
                                    // of converter.
                                    cmd2.CommandText = $"Select * from \"{EscapeIdent(this.schema)}\".\"{EscapeIdent(pair.Key.ToLower())}\"";
                                    using (var r = cmd2.ExecuteReader(CommandBehavior.SchemaOnly))
                                    {
                                        dst_columns = r.GetColumnSchema().ToArray();
                                    }
                                }
                                // ищем соответствующие им колонки в исходной таблице
                                int j = 0;
                                // подготовим мапинг колонок исходной таблицы {"имя колонки", z}
                                var columns_map = pair.Value.Columns.ToDictionary(s => s.Key, s => j++, StringComparer.OrdinalIgnoreCase);
                                // проверим
                                if (columns_map.Count != dst_columns.Length) { throw new Exception("Количество колонок не совпадает"); }
                                // подготовим SQL для считывания данных из источника и записи их результирующую
                                StringBuilder sbs = new StringBuilder();
                                // sbs collects the quoted source column list and sbd the
                                // destination column list, both in the same order, so value i of
                                // each source row belongs to column i of the COPY.
                                StringBuilder sbd = new StringBuilder();
                                // Together with the count check above, this lookup makes the two
                                // column sets equal when case is ignored. An extra source column
                                // fails the count check and a missing one throws here. Source
                                // names that differ only in case have already thrown in
                                // ToDictionary.
                                foreach (var clmn_w in dst_columns)
                                {

                                    // ищем в исходной таблице
                                    if (columns_map.ContainsKey(clmn_w.ColumnName))
                                    {
                                        if (sbs.Length > 0)
                                        {
                                            sbs.Append(", ");
                                            sbd.Append(", ");
                                        }
                                        // извлекаентся точное написание имени колонки (с учетом регистра)
                                        // чтобы SQLite запрос не вернул ошибку
                                        string clmn_r = columns_map.Keys.First(s => StringComparer.OrdinalIgnoreCase.Equals(s, clmn_w.ColumnName));
                                        // дописываем в SQL
                                        sbs.AppendFormat("\"{0}\"", EscapeIdent(clmn_r));
                                        // The destination name is the source spelling lowercased,
                                        // so a source column NAME is written to destination column
                                        // name.
                                        sbd.AppendFormat("\"{0}\"", EscapeIdent(clmn_r.ToLower()));
                                    }
                                    else
                                    {
                                        throw new Exception($"Не найдена колонка в источнике '{clmn_w.ColumnName}'");
                                    }
                                }
                                // Reached only when the destination table has no columns, for
                                // example when both sides are empty and the count check passed.
                                if (sbs.Length <= 0) { throw new Exception("Не найдены колонки"); }
                                sbs.Insert(0, $"SELECT ");
                                // The source table is named by its key as given, unlike the
                                // lowercased destination name.
                                sbs.Append($" FROM \"{EscapeIdent(pair.Key)}\"");

                                sbd.Insert(0, $"COPY \"{EscapeIdent(this.schema)}\".\"{EscapeIdent(pair.Key.ToLower())}\" (");
                                // The COPY column list follows the same order as the SELECT, which
                                // the row loop relies on when it writes values by position.
                                sbd.Append(") FROM STDIN (FORMAT BINARY)");

                                using (SQLiteCommand cmd_r = src.CreateCommand())
                                {
                                    cmd_r.CommandText = sbs.ToString();
                                    using (SQLiteDataReader r1 = cmd_r.ExecuteReader())
                                    {
                                        // подготовка к копированию
                                        using (var writer = dst.BeginBinaryImport(sbd.ToString()))
                                        {
                                            // читаем строки
                                            var record_r_arr = r1.Cast<IDataRecord>();
                                            // Each row is written column by column in dst_columns
                                            // order. record_r[i] lines up because the SELECT
                                            // listed the source columns in that same order.
                                            foreach (IDataRecord record_r in record_r_arr)
                                            {
                                                // начинаем новую строку результирующего набора данных
                                                writer.StartRow();
                                                // читаем колонки
                                                int i = 0;
                                                // GetDbType is called for every value but hits the
                                                // cache after the first row.
                                                foreach (NpgsqlDbColumn clmn_w in dst_columns)
                                                {
                                                    // приводим тип и пишем в результирующий набор
                                                    var t = GetDbType(clmn_w.DataTypeName);
                                                    // The converter chosen by the target type name may
                                                    // throw for an unsupported type, which aborts the
                                                    // table.
                                                    // NULL stays NULL: the converters do not take DBNull.
                                                    var v = record_r[i] == DBNull.Value ? null : t.Item2.Invoke(record_r[i]);
                                                    i++;
                                                    // v is null both for source NULLs and when the
                                                    // geometry converter gives up on an empty or
                                                    // unreadable blob, so a malformed geometry is stored
                                                    // as NULL rather than failing the table. Converters
                                                    // run only on non-null values, so a column of
                                                    // unsupported type copies fine while all its values
                                                    // are NULL.
                                                    if (v == null || v == DBNull.Value)
                                                    {
                                                        writer.WriteNull();
                                                    }
                                                    else if (t.Item1 == NpgsqlDbType.Oid)
                                                    {
                                                        // Oid columns are always written as NULL, whatever
                                                        // the source holds.
                                                        writer.WriteNull();
                                                    }
                                                    else
                                                    {
                                                        // EWKB goes as plain bytes: binary COPY does not check the
                                                        // type, and PostGIS reads geometry in binary as EWKB.
                                                        writer.Write(v, t.Item1 == NpgsqlDbType.Geometry ? NpgsqlDbType.Bytea : t.Item1);
                                                    }
                                                }
                                            }
                                            // without Complete the import is rolled back on Dispose
                                            writer.Complete();
                                        }
                                    }
                                }
                            }
                            catch (Exception ex3)
                            {
                                // An error anywhere in the table, even mid-row, lands here after
                                // the importer has been disposed without Complete. The table is
                                // reported with the full exception text and counted, and the loop
                                // moves on to the next table.
                                owner.AddTextAndUpdate($"{Environment.NewLine}ОШИБКА при копировании {pair.Key}:{Environment.NewLine}{ex3.ToString()}");
                                errors++;
                            }
                            dst.Close();
                        }
                    }
                    src.Close();
                }
            }
            catch (Exception)
            {
                // Rethrow keeps the original stack. Only errors outside the per-table handler,
                // such as opening the SQLite file, reach the caller.
                throw;
            }
            // Zero means every table in owner.bd was copied.
            return errors;
        }

        /// <summary>
        /// Sets _current_srid for one destination table. It first finds a column whose udt_name is
        /// geometry, then asks the PostGIS function Find_SRID for that column's SRID. ExecuteScalar
        /// keeps only the first row, so with several geometry columns only one of them is used, in
        /// whatever order the query returns them.
        /// </summary>
        void getSRID(NpgsqlConnection conn, string schema, string tname)
        {
            NpgsqlCommand cmd1 = conn.CreateCommand();
            // определяем имя колонки геометрии
            cmd1.CommandText = @"SELECT column_name
                from information_schema.columns
                where table_schema = @schema and table_name = @tname and udt_name='geometry'";
            cmd1.Parameters.AddWithValue("schema", schema);
            cmd1.Parameters.AddWithValue("tname", tname);
            object o1 = cmd1.ExecuteScalar();
            // With no geometry column, null makes the geometry converter emit plain WKB with no
            // SRID.
            if (o1 == null || o1 == DBNull.Value)
            {
                // геометрия не определена
                _current_srid = null;
                return;
            }
            // определяем код СК
            string column = Convert.ToString(o1);
            cmd1 = conn.CreateCommand();
            cmd1.CommandText = "SELECT Find_SRID(@schema, @tname, @column)";
            cmd1.Parameters.AddWithValue("schema", schema);
            cmd1.Parameters.AddWithValue("tname", tname);
            cmd1.Parameters.AddWithValue("column", column);
            // A NULL result here is treated the same way as a missing geometry column.
            o1 = cmd1.ExecuteScalar();
            // геометрия без SRID
            if (o1 == null || o1 == DBNull.Value) { _current_srid = null; return; }
            // запоминаем
            _current_srid = Convert.ToInt32(o1);
        }


        /// <summary>
        /// Resolves a destination type name to an NpgsqlDbType and a converter, and caches the pair
        /// under the exact name. Names that NpgsqlDbType parses case-insensitively (integer, text,
        /// numeric, oid, geometry and so on) go straight to the second switch. The first switch
        /// covers short and multi-word names that do not parse. Unknown names still get a cache
        /// entry whose converter throws, so the error appears only when a non-null value of that
        /// type is converted.
        /// </summary>
        Tuple<NpgsqlDbType, Func<object, object>> GetDbType(string str)
        {
            if (dbtype_cache.ContainsKey(str))
            {
                return dbtype_cache[str];
            }
            NpgsqlDbType dbtype_value;
            if (!Enum.TryParse(str, true, out dbtype_value))
            {
                switch (str)
                {
                    case "bool":
                        dbtype_value = NpgsqlDbType.Boolean;
                        break;
                    case "int2":
                        dbtype_value = NpgsqlDbType.Smallint;
                        break;
                    case "int":
                    case "int4":
                        dbtype_value = NpgsqlDbType.Integer;
                        break;
                    case "float4":
                        dbtype_value = NpgsqlDbType.Real;
                        break;
                    case "float8":
                    case "double precision":
                        dbtype_value = NpgsqlDbType.Double;
                        break;
                    case "character varying":
                        dbtype_value = NpgsqlDbType.Varchar;
                        break;
                    default:
                        // A schema-qualified name such as public.geometry does not parse as an
                        // enum name, so this suffix check maps it to Geometry.
                        if (str.EndsWith(".geometry"))
                        {
                            dbtype_value = NpgsqlDbType.Geometry;
                        }
                        else
                        {
                            // dbtype_value here is the default left by the failed TryParse. The
                            // row loop never writes with it, because this converter throws before
                            // any write.
                            dbtype_cache.Add(str, new Tuple<NpgsqlDbType, Func<object, object>>(dbtype_value, (v) =>
                            {
                                throw new Exception($"Неподдерживаемый тип данных '{str}'");
                            }));
                            return dbtype_cache[str];
                        }
                        break;
                }
            }

            // Each branch fixes how source values are coerced. Convert throws on out-of-range or
            // unparseable input: for example, 40000 for Smallint or 3000000000 for Integer raises
            // OverflowException and aborts the table.
            switch(dbtype_value)
            {
                case NpgsqlDbType.Boolean:
                dbtype_cache.Add(str, new Tuple<NpgsqlDbType, Func<object, object>>(dbtype_value, (v) =>
                    {
                        // Convert.ToBoolean maps a numeric 0 to false and any other number to
                        // true. A string must read True or False.
                        return Convert.ToBoolean(v);
                    }));
                    break;
                case NpgsqlDbType.Varchar:
                    dbtype_cache.Add(str, new Tuple<NpgsqlDbType, Func<object, object>>(dbtype_value, (v) =>
                    {
                        return Convert.ToString(v);
                    }));
                    break;
                case NpgsqlDbType.Double:
                    dbtype_cache.Add(str, new Tuple<NpgsqlDbType, Func<object, object>>(dbtype_value, (v) =>
                    {
                        return Convert.ToDouble(v);
                    }));
                    break;
                // The closure reads _current_srid when it runs, not when it is cached, so the one
                // cached converter serves every table with that table's SRID. Non-byte[] or empty
                // values, and blobs FgfHelper cannot convert, come back as null.
                case NpgsqlDbType.Geometry:
                    dbtype_cache.Add(str, new Tuple<NpgsqlDbType, Func<object, object>>(dbtype_value, (v) =>
                    {
                        if (v == null || !(v is byte[]) || ((byte[])v).Length == 0)
                        {
                            return null;
                        }

                        FgfHelper ewkb_maker = new FgfHelper(v as byte[]);
                        byte[] value = null;
                        value = ewkb_maker.GetEWKB(_current_srid);
                        if (value == null) { return null; }
                        return value;
                    }));
                    break;
                case NpgsqlDbType.Integer:
                    dbtype_cache.Add(str, new Tuple<NpgsqlDbType, Func<object, object>>(dbtype_value, (v) =>
                    {
                        return Convert.ToInt32(v);
                    }));
                    break;
                // Numeric values are coerced to double before being written with the Numeric type.
                case NpgsqlDbType.Numeric:
                    dbtype_cache.Add(str, new Tuple<NpgsqlDbType, Func<object, object>>(dbtype_value, (v) =>
                    {
                        return Convert.ToDouble(v);
                    }));
                    break;
                // The value passes through unchanged; the row loop writes Oid columns as NULL
                // regardless.
                case NpgsqlDbType.Oid:
                    dbtype_cache.Add(str, new Tuple<NpgsqlDbType, Func<object, object>>(dbtype_value, (v) =>
                    {
                        return v;
                    }));
                    break;
                case NpgsqlDbType.Real:
                    dbtype_cache.Add(str, new Tuple<NpgsqlDbType, Func<object, object>>(dbtype_value, (v) =>
                    {
                        return Convert.ToSingle(v);
                    }));
                    break;
                case NpgsqlDbType.Smallint:
                    dbtype_cache.Add(str, new Tuple<NpgsqlDbType, Func<object, object>>(dbtype_value, (v) =>
                    {
                        return Convert.ToInt16(v);
                    }));
                    break;
                case NpgsqlDbType.Char:
                case NpgsqlDbType.Text:
                    dbtype_cache.Add(str, new Tuple<NpgsqlDbType, Func<object, object>>(dbtype_value, (v) =>
                    {
                        return Convert.ToString(v);
                    }));
                    break;
                // Types that parse as an NpgsqlDbType but have no converter here, such as Bytea or
                // Timestamp, throw on their first non-null value.
                default:
                    dbtype_cache.Add(str, new Tuple<NpgsqlDbType, Func<object, object>>(dbtype_value, (v) =>
                    {
                        throw new Exception($"Неподдерживаемый тип данных '{str}'");
                    }));
                    break;
            }
            return dbtype_cache[str];
        }

    }


    /// <summary>
    /// Converts one FGF geometry blob into little-endian WKB in its constructor, then hands out
    /// that WKB or an EWKB variant carrying an SRID. A blob it cannot convert leaves length at 0,
    /// and both outputs are then null.
    /// </summary>
    class FgfHelper
    {
        byte[] fgf;
        /// <summary>
        /// Output buffer sized at twice the input and written through ms_w. Only its first length
        /// bytes are WKB.
        /// </summary>
        byte[] wkb;
        /// <summary>
        /// Number of WKB bytes produced. It stays 0 when writeGeometry rejects the input, and both
        /// accessors treat that as failure.
        /// </summary>
        int length;
        /// <summary>
        /// The streams, reader and writer exist only while the constructor runs, since its using
        /// blocks dispose them, so writeGeometry can be called only from there.
        /// </summary>
        MemoryStream ms_r;
        MemoryStream ms_w;
        BinaryReader src;
        BinaryWriter dst;
        /// <summary>
        /// Dimensionality comes from the first geometry that carries coordinates. dim holds its FGF
        /// code, dim_gt the type offset (1000, 2000 or 3000) and dim_sz the bytes per point, and
        /// every later geometry must use the same code.
        /// </summary>
        bool dim_init;
        int dim;
        int dim_gt;
        int dim_sz;
        FdoGeometryType _geom_type;
        byte[] _wkb;
        byte[] _ewkb;


        public byte[] WKB
        {
            get
            {
                // Copies the filled part of the oversized buffer once and returns the same array
                // on later reads.
                if (_wkb == null)
                {
                    if(length == 0) { return null; }
                    _wkb = new byte[length];
                    Array.Copy(wkb, _wkb, length);
                }
                return _wkb;
            }
        }

        /// <summary>
        /// With an SRID, this rebuilds the header as byte order, then the type with the HasSrid
        /// bit, then a 4-byte SRID, then the rest of the WKB from offset 5, making the result 4
        /// bytes longer. For a Point Z with SRID 3857 the type is 0x20000000 + 1000 + 1 =
        /// 0x200003E9. Only the outermost header gets the SRID; nested parts keep their WKB
        /// headers. The first result is cached, so a later call with another srid returns it
        /// unchanged.
        /// </summary>
        public byte[] GetEWKB(int? srid)
        {
            if (_ewkb == null)
            {
                if(length == 0) { return null; }
                int ewkb_i = 0;
                if (srid.HasValue)
                {
                    _ewkb = new byte[length + 4];
                    // byte order
                    _ewkb[0] = wkb[0];
                    ewkb_i++;
                    // type
                    BitConverter.GetBytes((uint)(EwkbFlags.HasSrid + dim_gt + (int)_geom_type))
                        .CopyTo(_ewkb, ewkb_i);
                    ewkb_i += 4;
                    // SRID
                    BitConverter.GetBytes(srid.Value).CopyTo(_ewkb, ewkb_i);
                    ewkb_i += 4;
                    // dump body
                    Array.Copy(wkb, 5, _ewkb, ewkb_i, length - 5);
                }
                else
                {
                    _ewkb = WKB;
                }
            }
            return _ewkb;
        }

        /// <summary>
        /// Reads the outer type code and converts the whole tree in one pass; on rejection, an
        /// early return leaves length at 0. Input truncated or inconsistent enough to read or write
        /// past a buffer throws instead, and that exception reaches the caller of the converter.
        /// </summary>
        public FgfHelper(byte[] fgf)
        {
            this.fgf = fgf;
            this.wkb = new byte[fgf.Length * 2];
            using (ms_r = new MemoryStream(fgf))
            using (ms_w = new MemoryStream(this.wkb))
            using (this.src = new BinaryReader(ms_r))
            using (this.dst = new BinaryWriter(ms_w))
            {
                _geom_type = (FdoGeometryType)this.src.ReadInt32();
                if (!writeGeometry(_geom_type)) { return; }
                length = (int)ms_w.Position;
            }
        }


        /// <summary>
        /// Writes one geometry as WKB: byte order 1 (little-endian), the type code, then the body,
        /// recursing into collection members, each of which carries its own type code. Returns
        /// false for unsupported types (None and the curve types), a dimension code outside 0 to 3,
        /// a dimension that differs from the first one, a line with fewer than 2 points, or a ring
        /// with fewer than 3 points, or fewer than 4 after closing.
        /// </summary>
        private bool writeGeometry(FdoGeometryType geom_type)
        {
            dst.Write((byte)1);
            int dst_pos = -1;
            // дополнительные размерности указываются в первом объекте коллекции
            // запоминаем, чтобы потом дописать тип
            if (!dim_init)
            {
                dst_pos = (int)ms_w.Position;
            }
            // Before any coordinates are seen, dim_gt is still 0, so this type code may lack its
            // dimension offset and is patched at the end.
            dst.Write((int)geom_type + dim_gt);
            switch (geom_type)
            {
                // No dimension is read for a collection. The member count is copied and each
                // member is read with its own type code.
                case FdoGeometryType.MultiPoint:
                case FdoGeometryType.MultiLineString:
                case FdoGeometryType.MultiPolygon:
                case FdoGeometryType.MultiGeometry:
                    int count_subobjects = src.ReadInt32();
                    dst.Write(count_subobjects);
                    var geom_type_gt = FdoGeometryType.None;
                    for (int k = 0; k < count_subobjects; k++)
                    {
                        geom_type_gt = (FdoGeometryType)src.ReadInt32();
                        if (!writeGeometry(geom_type_gt)) { return false; }
                    }
                    break;
                case FdoGeometryType.Polygon:
                    int _dim = src.ReadInt32();
                    if (!dim_init)
                    {
                        if (!InitDim(_dim)) { return false; }
                    }
                    else if (dim != _dim)
                    {
                        return false;
                    }
                    int polygons_count = src.ReadInt32();
                    dst.Write(polygons_count);
                    for (int k = 0; k < polygons_count; k++)
                    {
                        int points_count = src.ReadInt32();
                        if (points_count < 3) { return false; }
                        dst.Write(points_count);
                        int copy_sz = points_count * dim_sz;
                        // Ring coordinates are copied byte for byte from fgf at the reader's
                        // position, and the reader then skips past them.
                        dst.Write(fgf, (int)ms_r.Position, copy_sz);
                        ms_r.Seek(copy_sz, SeekOrigin.Current);

                        // start_copy_i marks the first point of the ring just written and
                        // prev_copy_i its last point. If their bytes differ, the ring is closed by
                        // appending the first point and rewriting the count stored 4 bytes before
                        // the coordinates. For example, an open 3-point ring becomes 4 points,
                        // while a closed 3-point ring stays at 3 and fails the next check.
                        int start_copy_i = (int)ms_w.Position - copy_sz;
                        int prev_copy_i = (int)ms_w.Position - dim_sz;
                        if (!new ArraySegment<byte>(wkb, start_copy_i, dim_sz)
                            .SequenceEqual(new ArraySegment<byte>(wkb, prev_copy_i, dim_sz)))
                        {
                            points_count++;
                            BitConverter.GetBytes(points_count).CopyTo(wkb, start_copy_i - 4);
                            dst.Write(wkb, start_copy_i, dim_sz);
                        }
                        if (points_count < 4) { return false; }
                    }
                    break;
                case FdoGeometryType.Point:
                case FdoGeometryType.LineString:
                        int _dim2 = src.ReadInt32();
                        if (!dim_init)
                        {
                            if (!InitDim(_dim2)) { return false; }
                        }
                        else if (dim != _dim2)
                        {
                            return false;
                        }
                        // A Point has no count field and exactly one coordinate. A LineString
                        // writes its count before the coordinates.
                        int point_count = 1;
                        if (geom_type == FdoGeometryType.LineString)
                        {
                            point_count = src.ReadInt32();
                            if (point_count < 2) { return false; }
                            dst.Write(point_count);
                        }
                        int value_length = point_count * dim_sz;
                        dst.Write(fgf, (int)ms_r.Position, value_length);
                        ms_r.Seek(value_length, SeekOrigin.Current);
                        break;
                default:
                    return false;
            }
            // если есть доп. размерности, то надо теперь записать обратно тип объекта
            if (dst_pos > 0 && dim_gt != 0)
            {
                // dst_pos is set only when dim was still unknown as the type was written, so this
                // patches exactly those headers. For a MultiPoint of two Z points, the outer type
                // is written as 4 and the first point as 1. That point's dimension code 1 sets
                // dim_gt to 1000 and its type becomes 1001, the second point is written as 1001
                // directly, and on return the outer type becomes 1004.
                BitConverter.GetBytes((int)geom_type + dim_gt).CopyTo(wkb, dst_pos);
            }
            return true;
        }

        /// <summary>
        /// Maps the FGF dimension code to the WKB type offset and the bytes per point: XY 16, Z or
        /// M 24, ZM 32, that is, 8 bytes per ordinate. Any other code rejects the geometry. On
        /// success it fixes the dimension for the rest of the tree.
        /// </summary>
        bool InitDim(int dim)
        {
            switch (dim)
            {
                case 0://XY
                    dim_gt = 0;
                    dim_sz = 16;
                    break;
                case 1://Z
                    dim_gt = 1000;
                    dim_sz = 24;
                    break;
                case 2://M
                    dim_gt = 2000;
                    dim_sz = 24;
                    break;
                case 3://ZM
                    dim_gt = 3000;
                    dim_sz = 32;
                    break;
                default:
                    return false;
            }
            this.dim = dim;
            this.dim_init = true;
            return true;
        }

        enum FdoDimensionality
        {
            XY,
            Z,
            M
        }

        /// <summary>
        /// Codes 1 to 7 equal the OGC WKB type codes for Point through GeometryCollection, so
        /// writeGeometry writes them unchanged. The curve codes from 10 on are rejected.
        /// </summary>
        public enum FdoGeometryType
        {
            None,
            Point,
            LineString,
            Polygon,
            MultiPoint,
            MultiLineString,
            MultiPolygon,
            MultiGeometry,
            CurveString = 10,
            CurvePolygon,
            MultiCurveString,
            MultiCurvePolygon
        }

        /// <summary>
        /// EWKB flag bits in the high byte of the type word. GetEWKB adds HasSrid to mark the SRID
        /// that follows the type.
        /// </summary>
        internal class EwkbFlags
        {
            internal const uint HasSrid = 0x20000000;
            internal const uint HasZ = 0x80000000;
            internal const uint HasM = 0x40000000;
        }
    }
}
