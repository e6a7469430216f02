// Stands in for the MapBasic that the map catalogue's database wizard (MapMngr, CopyDB) sends on a server connection
// to PostgreSQL (sp_GetOdbcConnection): Server n Create Table, which makes the table with its columns, its key (a
// serial), object (PostGIS geometry in the SRID of the coordinate system) and style columns, and Server n Create Map
// For, which registers the table in mapinfo.mapinfo_mapcatalog.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapInfoHost
{
    internal partial class MbModel
    {
        /// <summary>PostgreSQL types of the MapBasic column types that the wizard creates (Char(n) is varchar(n)).</summary>
        static readonly Dictionary<string, string> pgTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "Integer", "integer" }, { "SmallInt", "smallint" }, { "Float", "double precision" }, { "Logical", "boolean" },
        };


        static void Exec(OdbcConnection cn, string sql, params object[] values)
        {
            using (var cmd = new OdbcCommand(sql, cn))
            {
                foreach (object v in values)
                    cmd.Parameters.AddWithValue("p" + cmd.Parameters.Count, v ?? DBNull.Value);
                try { cmd.ExecuteNonQuery(); }
                catch (OdbcException ex) { throw new MbError(1514, ex.Message); }
            }
        }

        static string PgColumn(string name, string type) { return "\"" + name.Replace("\"", "\"\"") + "\" " + type; }

        void RegisterCopyDB()
        {
            // Server n Create Table "schema"."table" (column type, ...) KeyColumn k [ObjectColumn o] [StyleColumn s] [CoordSys ...]
            Statement(@"Server (\d+) Create Table " + Str + @" \((.*)\) KeyColumn (\w+)(?: ObjectColumn (\w+))?(?: StyleColumn (\w+))?(?: (CoordSys\s.*))?", m =>
            {
                OdbcConnection cn = Connection<OdbcConnection>(m.Groups[1]);
                var columns = new List<string> { PgColumn(m.Groups[4].Value, "serial PRIMARY KEY") };
                foreach (string c in Regex.Split(m.Groups[3].Value.Trim(), @"\s*,\s*").Where(c => c.Length > 0))
                {
                    Match col = Regex.Match(c, @"^(\w+)\s+(?:Char\((\d+)\)|(\w+))$", RegexOptions.IgnoreCase);
                    string type = null;
                    if (!col.Success || !(col.Groups[2].Success || pgTypes.TryGetValue(col.Groups[3].Value, out type)))
                        throw new MbError(1, "Unsupported column: " + c);
                    columns.Add(PgColumn(col.Groups[1].Value, type ?? "varchar(" + col.Groups[2].Value + ")"));
                }
                if (m.Groups[5].Success)
                {
                    int srid = 0;
                    if (m.Groups[7].Success)
                        srids.TryGetValue(CoordSysBody(m.Groups[7].Value), out srid);
                    columns.Add(PgColumn(m.Groups[5].Value, srid > 0 ? "geometry(Geometry, " + srid + ")" : "geometry"));
                }
                if (m.Groups[6].Success)
                    columns.Add(PgColumn(m.Groups[6].Value, "varchar(254)"));
                Exec(cn, "CREATE TABLE " + Unquote(m.Groups[2]) + " (" + string.Join(", ", columns) + ")");
                return null;
            });
            // Server n Create Map For "schema"."table" Type POSTGIS "column" CoordSys ... ObjectType ALL [styles] [Style Type n Column "c"]
            Statement(@"Server (\d+) Create Map For " + Str + " Type POSTGIS " + Str + @" CoordSys (.*?) ObjectType ALL(.*?)(?: Style Type (\d+) Column " + Str + ")?", m =>
            {
                Match table = Regex.Match(Unquote(m.Groups[2]), @"^""(.+)""\.""(.+)""$");
                if (!table.Success)
                    throw new MbError(1, "Table \"schema\".\"name\" expected: " + Unquote(m.Groups[2]));
                Exec(Connection<OdbcConnection>(m.Groups[1]), "INSERT INTO mapinfo.mapinfo_mapcatalog (tablename, ownername, spatialcolumn, coordinatesystem, symbol, renditiontype, renditioncolumn) VALUES (?, ?, ?, ?, ?, ?, ?)",
                    table.Groups[2].Value, table.Groups[1].Value, Unquote(m.Groups[3]), m.Groups[4].Value.Trim(), m.Groups[5].Value.Trim(),
                    m.Groups[6].Success ? Int(m.Groups[6]) : 0, m.Groups[7].Success ? Unquote(m.Groups[7]) : null);
                return null;
            });
        }
    }
}
