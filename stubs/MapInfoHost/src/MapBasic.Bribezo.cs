// Stands in for the MapBasic that the territorial-planning plug-in (BRIBEZO) sends: enabling menu items, a table's
// columns (TableInfo 4, ColumnInfo), the session's coordinate system (SessionInfo(1), Set CoordSys) and a map window's
// (MapperInfo 17: the session's), the extent of a map window's layers (MapperInfo 5-8) and of a table's objects (Select
// of the Min/Max of ObjectGeography(MBR(obj), 1-4) into a query table of one row, read as t.column) from the FGF
// of a DBMS table's rows or the points of a .MIF table's, in the table's own coordinates, ChooseProjection$ (no dialog: the projection it is given, else the session's), FDO
// connections to SQLite files (Server_Connect("FDO", ...), Server n Disconnect) with Server n Create Table and
// Server n Create Map For, which write the table, its geometry_columns row (the SRID of the coordinate system) and its
// MAPINFO_MAPCATALOG row as MapInfo's FDO provider does, Commit Table into such a connection or as a copy, and the
// MBX procedures sp_GetTableData (values of columns or RowID, row by row, with progress) and sp_SetObjStyle (the style
// parameters of a row, kept in ObjStyles).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using RalveVio;

namespace MapInfoHost
{
    internal partial class MbModel
    {
        string sessionCoordSys = "CoordSys Earth Projection 1, 104";

        /// <summary>Styles set by sp_SetObjStyle: table, row id, the style's update parameters.</summary>
        public readonly Dictionary<string, Dictionary<int, string[]>> ObjStyles =
            new Dictionary<string, Dictionary<int, string[]>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>MapBasic column type codes (COL_TYPE_*) by the model's type names.</summary>
        static readonly Dictionary<string, int> columnTypes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "Char", 1 }, { "Decimal", 2 }, { "Float", 3 }, { "Integer", 4 }, { "SmallInt", 5 }, { "Date", 6 },
            { "Logical", 7 }, { "LargeInt", 9 }, { "Time", 37 }, { "DateTime", 38 },
        };

        /// <summary>The SRIDs that MapInfo's FDO provider writes for the coordinate systems the plug-in offers.</summary>
        static readonly Dictionary<string, int> srids = new Dictionary<string, int>
        {
            { "Earth Projection 1, 104", 4326 },
            { "Earth Projection 10, 157, \"m\", 0", 3857 },
            { "Earth Projection 1, 9999, 56, 0.013, -0.092, -0.03, 0.001738, -0.003559, 0.004263, 0.0074, 0", 7683 },
        };

        /// <summary>A CoordSys clause without its keyword and bounds: "Earth Projection 1, 104".</summary>
        static string CoordSysBody(string coordSys)
        {
            string s = Regex.Replace(coordSys.Trim(), @"^CoordSys\s+", "", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"\s+Bounds\s*\(.*$", "", RegexOptions.IgnoreCase);
            return Regex.Replace(s, @"\s*,\s*", ", ");
        }


        static void Exec(SQLiteConnection cn, string sql, params object[] values)
        {
            using (var cmd = new SQLiteCommand(sql, cn))
            {
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                try { cmd.ExecuteNonQuery(); }
                catch (SQLiteException ex) { throw new MbError(1514, ex.Message); }
            }
        }

        /// <summary>minX, minY, maxX, maxY of a table's objects; null for a table without objects.</summary>
        double[] Extent(MbTable t)
        {
            var points = new List<double[]>();
            foreach (byte[] fgf in t.Objects.Where(o => o != null))
                FgfPoints(new BinaryReader(new MemoryStream(fgf)), points);
            Dictionary<int, PointF> mif;
            if (ObjectPoints.TryGetValue(t.Name, out mif))
                points.AddRange(mif.Values.Select(p => new double[] { p.X, p.Y }));
            if (points.Count == 0)
                return null;
            return new[] { points.Min(p => p[0]), points.Min(p => p[1]), points.Max(p => p[0]), points.Max(p => p[1]) };
        }

        /// <summary>Adds the XY of each position of an FGF geometry: a point, line string, polygon or a collection of them.</summary>
        static void FgfPoints(BinaryReader r, List<double[]> points)
        {
            int type = r.ReadInt32();
            if (type >= 4 && type <= 7)
            {
                for (int n = r.ReadInt32(); n > 0; n--)
                    FgfPoints(r, points);
                return;
            }
            if (type < 1 || type > 3)
                throw new MbError(1, "FGF geometry type " + type + " is not read here.");
            int dim = r.ReadInt32(), ordinates = 2 + (dim & 1) + (dim >> 1 & 1);
            for (int rings = type == 3 ? r.ReadInt32() : 1; rings > 0; rings--)
                for (int n = type == 1 ? 1 : r.ReadInt32(); n > 0; n--)
                {
                    points.Add(new[] { r.ReadDouble(), r.ReadDouble() });
                    for (int k = 2; k < ordinates; k++)
                        r.ReadDouble();
                }
        }

        void RegisterBribezo()
        {
            Statement(@"Alter Menu Item ID (\d+) (Enable|Disable)", m =>
            {
                MenuItem(Int(m.Groups[1])).Enabled = m.Groups[2].Value.Equals("Enable", StringComparison.OrdinalIgnoreCase);
                MenusChanged?.Invoke();
                return null;
            });
            // TableInfo(t, TAB_INFO_NCOLS = 4); ColumnInfo(t, "COLn", COL_INFO_NAME = 1 | TYPE = 3 | WIDTH = 4 | DECPLACES = 5 | EDITABLE = 7)
            Expression(@"TableInfo\(" + Str + @",\s*4\)", m => Table(Unquote(m.Groups[1])).Columns.Count);
            Expression(@"ColumnInfo\(" + Str + @",\s*""COL(\d+)"",\s*(1|3|4|5|7)\)", m =>
            {
                MbTable t = Table(Unquote(m.Groups[1]));
                int n = Int(m.Groups[2]);
                if (n < 1 || n > t.Columns.Count)
                    throw new MbError(1, "Column COL" + n + " is not in table " + t.Name + ".");
                MbColumn c = t.Columns[n - 1];
                switch (m.Groups[3].Value)
                {
                    case "1": return c.Name;
                    case "3": return columnTypes.TryGetValue(c.Type ?? "", out int type) ? type : 1;
                    case "4": return c.Width;
                    case "5": return c.Decimals;
                    default: return true;
                }
            });
            Expression(@"SessionInfo\(1\)", m => sessionCoordSys);
            Statement(@"Set\s+(CoordSys\s.*)", m => { sessionCoordSys = m.Groups[1].Value.Trim(); return null; });
            // MapperInfo(w, MAPPER_INFO_MINX..MAXY = 5..8 | MAPPER_INFO_COORDSYS_CLAUSE = 17)
            Expression(@"MapperInfo\((\d+),\s*(5|6|7|8|17)\)", m =>
            {
                MbWindow w = Window(Int(m.Groups[1]));
                if (m.Groups[2].Value == "17")
                    return sessionCoordSys;
                double[][] extents = w.Tables.Select(t => Extent(Table(t))).Where(e => e != null).ToArray();
                int k = Int(m.Groups[2]) - 5;
                return extents.Length == 0 ? 0.0 : k < 2 ? extents.Min(e => e[k]) : extents.Max(e => e[k]);
            });
            // Select Min(ObjectGeography(MBR(obj), 1)) "minX", ... Max(... 4)) "maxY" From t Where Obj Into q NoSelect
            Statement(@"Select\s+Min\(ObjectGeography\(MBR\(obj\),\s*1\)\)\s+""minX"",.*\s+From\s+(\w+)\s+Where\s+Obj\s+Into\s+(\w+)\s+NoSelect", m =>
            {
                double[] e = Extent(Table(m.Groups[1].Value));
                var res = new MbTable { Name = m.Groups[2].Value, Columns = new[] { "minX", "minY", "maxX", "maxY" }.Select(c => new MbColumn { Name = c, Type = "Float" }).ToList() };
                if (e != null)
                    res.Rows.Add(e.Cast<object>().ToArray());
                AddQueryTable(res);
                return null;
            });
            Expression(TRef + @"\.(?!RowID\b)(\w+)", m =>
            {
                MbTable t = TableOf(m.Groups[1]);
                return t.Rows[Row(t) - 1][ColumnIndex(t, m.Groups[2].Value)];
            });
            // ChooseProjection$(initial, earth only: a logical, written as True/False or a number)
            Expression(@"ChooseProjection\$\(" + Str + @",\s*(?:\d|True|False)\)", m =>
            {
                string prj = Unquote(m.Groups[1]);
                return prj.Length > 0 ? prj : sessionCoordSys;
            });

            // Server_Connect("FDO", "File=...;PROVIDER=OSGeo.SQLite;...")
            Expression(@"Server_Connect\(""FDO"",\s*""File=([^;""]+);[^""]*""\)", m =>
                Connect(0, m.Groups[1].Value, () => new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = m.Groups[1].Value }.ToString())));
            Statement(@"Server (\d+) Disconnect", m =>
            {
                Connection<SQLiteConnection>(m.Groups[1]).Close();
                Connections.Remove(Int(m.Groups[1]));
                return null;
            });
            // Server n Create Table t (columns) KeyColumn k ObjectColumn o StyleColumn s CoordSys ...
            Statement(@"Server (\d+) Create Table (\w+) \((.*)\) KeyColumn (\w+) ObjectColumn (\w+) StyleColumn (\w+) (CoordSys\s.*)", m =>
            {
                SQLiteConnection cn = Connection<SQLiteConnection>(m.Groups[1]);
                string t = m.Groups[2].Value, obj = m.Groups[5].Value, body = CoordSysBody(m.Groups[7].Value);
                int srid;
                srids.TryGetValue(body, out srid);
                Exec(cn, string.Format("CREATE TABLE \"{0}\" (\"{1}\" INTEGER PRIMARY KEY, {2}, \"{3}\" BLOB, \"{4}\" TEXT)", t, m.Groups[4].Value, m.Groups[3].Value, obj, m.Groups[6].Value));
                Exec(cn, "CREATE TABLE IF NOT EXISTS geometry_columns (f_table_name TEXT, f_geometry_column TEXT, geometry_format TEXT, geometry_type INTEGER, coord_dimension INTEGER, srid INTEGER)");
                Exec(cn, "INSERT INTO geometry_columns (f_table_name, f_geometry_column, geometry_format, geometry_type, coord_dimension, srid) VALUES (@p0, @p1, 'FGF', 0, 2, @p2)", t, obj, srid);
                return null;
            });
            // Server n Create Map For "t" Type FDO "column" CoordSys ... [ObjectType ALL [styles]] [Style Type n Column "c"]: the catalogue
            // row with its styles (SYMBOL) and rendition, as the database wizard reads it
            Statement(@"Server (\d+) Create Map For " + Str + " Type FDO " + Str + @" (CoordSys\s.*?)(?: ObjectType ALL(.*?))?(?: Style Type (\d+) Column " + Str + ")?", m =>
            {
                SQLiteConnection cn = Connection<SQLiteConnection>(m.Groups[1]);
                Exec(cn, "CREATE TABLE IF NOT EXISTS MAPINFO_MAPCATALOG (SPATIALTYPE REAL, TABLENAME TEXT, OWNERNAME TEXT, SPATIALCOLUMN TEXT, COORDINATESYSTEM TEXT, SYMBOL TEXT, RENDITIONTYPE INTEGER, RENDITIONCOLUMN TEXT)");
                Exec(cn, "INSERT INTO MAPINFO_MAPCATALOG (SPATIALTYPE, TABLENAME, OWNERNAME, SPATIALCOLUMN, COORDINATESYSTEM, SYMBOL, RENDITIONTYPE, RENDITIONCOLUMN) VALUES (17.3, @p0, '', @p1, @p2, @p3, @p4, @p5)",
                    Unquote(m.Groups[2]), Unquote(m.Groups[3]), CoordSysBody(m.Groups[4].Value), m.Groups[5].Value.Trim(), m.Groups[6].Success ? Int(m.Groups[6]) : 0, m.Groups[7].Success ? Unquote(m.Groups[7]) : "");
                return null;
            });

            // Commit Table t As "file" Type ODBC Connection n Table "name" [CoordSys ...]: a new table of the FDO database with
            // the columns and rows of t and each row's object in Geometry (FGF, NULL without one).
            Statement(@"Commit Table " + TRef + " As " + Str + @" Type ODBC Connection (\d+) Table " + Str + @"(?:\s+CoordSys\s.*)?", m =>
            {
                MbTable t = TableOf(m.Groups[1]);
                SQLiteConnection cn = Connection<SQLiteConnection>(m.Groups[3]);
                string name = Unquote(m.Groups[4]).Replace("\"", "\"\"");
                Exec(cn, string.Format("CREATE TABLE \"{0}\" ({1}\"Geometry\" BLOB)", name, string.Concat(t.Columns.Select(c => "\"" + c.Name + "\" " + TabType(c) + ", "))));
                string insert = string.Format("INSERT INTO \"{0}\" VALUES ({1})", name, string.Join(", ", Enumerable.Range(0, t.Columns.Count + 1).Select(i => "@p" + i)));
                for (int r = 0; r < t.Rows.Count; r++)
                    Exec(cn, insert, t.Rows[r].Concat(new object[] { r < t.Objects.Count ? t.Objects[r] : null }).ToArray());
                return null;
            });
            // Commit Table t As "file": a copy of t, its .TAB written, its columns, rows and objects kept for the session.
            Statement(@"Commit Table " + TRef + " As " + Str, m =>
            {
                MbTable t = TableOf(m.Groups[1]);
                string file = TabFile(Unquote(m.Groups[2]));
                serverTables[Path.GetFullPath(file)] = new MbTable { Columns = t.Columns.ToList(), Rows = t.Rows.Select(r => (object[])r.Clone()).ToList(), Objects = t.Objects.ToList() };
                File.WriteAllText(file, TabHeader(t, "NATIVE"), Encoding.Default);
                return null;
            });

            // sp_GetTableData(t, pgs, expr...): RowID or a column per expression, row by row.
            commands["sp_GetTableData"] = p =>
            {
                MbTable t = Table(p[0]);
                int pgs = int.Parse(p[1], CultureInfo.InvariantCulture);
                int[] cols = p.Skip(2).Select(e => e.Equals("RowID", StringComparison.OrdinalIgnoreCase) ? -1 :
                    t.Columns.FindIndex(c => string.Equals(c.Name, e, StringComparison.OrdinalIgnoreCase))).ToArray();
                for (int i = 0; i < cols.Length; i++)
                    if (cols[i] == -1 && !p[i + 2].Equals("RowID", StringComparison.OrdinalIgnoreCase))
                        throw new MbError(1, "Variable or Field " + p[i + 2] + " not defined.");
                NetClass.ProgressSetMax(pgs, t.Rows.Count);
                var res = new List<string>();
                for (int r = 0; r < t.Rows.Count; r++)
                {
                    if (!NetClass.ProgressSetVal(pgs, r + 1))
                        break;
                    foreach (int c in cols)
                        res.Add(c < 0 ? (r + 1).ToString(CultureInfo.InvariantCulture) : Convert.ToString(t.Rows[r][c], CultureInfo.InvariantCulture));
                }
                return res.ToArray();
            };
            // sp_SetObjStyle(t, rowID, key, values..., key, values...)
            commands["sp_SetObjStyle"] = p =>
            {
                MbTable t = Table(p[0]);
                int row = int.Parse(p[1], CultureInfo.InvariantCulture);
                if (row < 1 || row > t.Rows.Count)
                    throw new MbError(405, "Row " + row + " is not in table " + t.Name + ".");
                Dictionary<int, string[]> rows;
                if (!ObjStyles.TryGetValue(t.Name, out rows))
                    ObjStyles.Add(t.Name, rows = new Dictionary<int, string[]>());
                rows[row] = p.Skip(2).ToArray();
                return null;
            };
        }
    }
}
