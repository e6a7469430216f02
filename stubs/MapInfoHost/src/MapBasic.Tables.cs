// Stands in for what MapInfo reads into a table that a user opens: a MapInfo interchange pair .MIF/.MID (the
// columns with their MapBasic types from the .MIF header, the rows from the .MID, each row's object from the
// .MIF data, its point kept in ObjectPoints), and the columns, rows and objects of a DBMS table that the session
// linked or registered (the query's result, read when its .TAB is written) or of a copy the session saved.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DaldaTix.Data;
using DaldaTix.Mif;
using DaldaTix.MifGeo;

namespace MapInfoHost
{
    internal partial class MbModel
    {
        /// <summary>The columns, rows and objects of the DBMS tables and copies whose .TAB the session wrote, by the file's full path.</summary>
        readonly Dictionary<string, MbTable> serverTables = new Dictionary<string, MbTable>(StringComparer.OrdinalIgnoreCase);

        // The MapBasic column types of a .MIF header, as the model names them.
        static readonly string[] mifTypes = { "Char", "Integer", "SmallInt", "LargeInt", "Decimal", "Float", "Date", "Logical", "DateTime", "Time" };

        /// <summary>Fills a table opened now from its file: a .MIF/.MID pair, or a .TAB written in this session.</summary>
        void ReadTableFile(MbTable t)
        {
            MbTable data;
            if (Path.GetExtension(t.Path).Equals(".mif", StringComparison.OrdinalIgnoreCase))
                ReadMif(t);
            else if (serverTables.TryGetValue(Path.GetFullPath(t.Path), out data))
            {
                t.Columns.AddRange(data.Columns);
                t.Rows.AddRange(data.Rows.Select(r => (object[])r.Clone()));
                t.Objects.AddRange(data.Objects);
            }
        }

        void ReadMif(MbTable t)
        {
            string mid = Directory.GetFiles(Path.GetDirectoryName(Path.GetFullPath(t.Path)), Path.GetFileNameWithoutExtension(t.Path) + ".*")
                .FirstOrDefault(f => Path.GetExtension(f).Equals(".mid", StringComparison.OrdinalIgnoreCase));
            if (mid == null)
                throw new MbError(311, "File " + Path.ChangeExtension(t.Path, ".mid") + " not found.");
            byte[] bytes = File.ReadAllBytes(t.Path);
            Match cs = Regex.Match(Encoding.GetEncoding("iso-8859-1").GetString(bytes), @"^\s*Charset\s+""([^""]*)""", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Encoding enc = MifEncoding(cs.Success ? cs.Groups[1].Value : "");
            string[] lines = enc.GetString(bytes).Replace("\r\n", "\n").Split('\n');
            char delimiter = '\t';
            int i = 0;
            for (; i < lines.Length && !lines[i].Trim().Equals("Data", StringComparison.OrdinalIgnoreCase); i++)
            {
                Match m = Regex.Match(lines[i], @"^\s*(Delimiter\s+""(.)""|Columns\s+(\d+))", RegexOptions.IgnoreCase);
                if (m.Groups[2].Success)
                    delimiter = m.Groups[2].Value[0];
                else if (m.Groups[3].Success)
                    for (int n = Int(m.Groups[3]); n > 0 && i + 1 < lines.Length; n--)
                        t.Columns.Add(MifColumn(lines[++i]));
            }
            if (i == lines.Length)
                throw new MbError(1, "No Data section in " + t.Path + ".");
            List<MiObjBase> objects = MifObjects(lines.Skip(i + 1));

            int row = 0;
            foreach (string line in File.ReadAllText(mid, enc).Replace("\r\n", "\n").Split('\n'))
            {
                if (line.Trim().Length == 0)
                    continue;
                List<string> fields = MidFields(line, delimiter);
                if (fields.Count != t.Columns.Count)
                    throw new MbError(1, string.Format("{0}, row {1}: {2} values for {3} columns.", mid, row + 1, fields.Count, t.Columns.Count));
                try { t.Rows.Add(t.Columns.Select((c, k) => CellValue(c, fields[k])).ToArray()); }
                catch (FormatException ex) { throw new MbError(1, string.Format("{0}, row {1}: {2}", mid, row + 1, ex.Message)); }
                if (row < objects.Count && objects[row] != null)
                {
                    Dictionary<int, PointF> points;
                    if (!ObjectPoints.TryGetValue(t.Name, out points))
                        ObjectPoints[t.Name] = points = new Dictionary<int, PointF>();
                    points[row + 1] = ObjectPoint(objects[row].Geometry);
                }
                row++;
            }
        }

        static Encoding MifEncoding(string charset)
        {
            switch (charset.ToLowerInvariant())
            {
                case "utf-8": return new UTF8Encoding(false);
                case "windowscyrillic": return Encoding.GetEncoding(1251);
                case "windowslatin1": return Encoding.GetEncoding(1252);
                default: return Encoding.Default;
            }
        }

        /// <summary>A column of a .MIF header: name, type and (width[, decimals]).</summary>
        static MbColumn MifColumn(string line)
        {
            Match m = Regex.Match(line, @"^\s*(\S+)\s+(\w+)\s*(?:\(\s*(\d+)\s*(?:,\s*(\d+)\s*)?\))?\s*$");
            string type = m.Success ? mifTypes.FirstOrDefault(x => x.Equals(m.Groups[2].Value, StringComparison.OrdinalIgnoreCase)) : null;
            if (type == null)
                throw new MbError(1, "Invalid column definition: " + line.Trim());
            return new MbColumn { Name = m.Groups[1].Value, Type = type, Width = m.Groups[3].Success ? Int(m.Groups[3]) : 0, Decimals = m.Groups[4].Success ? Int(m.Groups[4]) : 0 };
        }

        /// <summary>The values of a .MID line as written (a quoted string keeps its quotes).</summary>
        static List<string> MidFields(string line, char delimiter)
        {
            var fields = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false;
            foreach (char ch in line)
            {
                if (ch == '"')
                    quoted = !quoted;
                if (ch == delimiter && !quoted)
                {
                    fields.Add(sb.ToString().Trim());
                    sb.Clear();
                }
                else
                    sb.Append(ch);
            }
            fields.Add(sb.ToString().Trim());
            return fields;
        }

        /// <summary>The objects of a .MIF's data part, a row each; null for a row without an object (None).</summary>
        static List<MiObjBase> MifObjects(IEnumerable<string> lines)
        {
            var objects = new List<MiObjBase>();
            var part = new StringBuilder();
            Action read = () =>
            {
                try { objects.AddRange(new MifReader(new StringReader(part.ToString()), false)); }
                catch (Exception ex) when (ex is FormatException || ex is InvalidOperationException) { throw new MbError(1, "Invalid object " + (objects.Count + 1) + ": " + ex.Message); }
                part.Clear();
            };
            foreach (string line in lines)
                if (line.Trim().Equals("None", StringComparison.OrdinalIgnoreCase))
                {
                    read();
                    objects.Add(null);
                }
                else
                    part.AppendLine(line);
            read();
            return objects;
        }

        /// <summary>The point of an object: a point's own, else the centre of its vertices' bounds.</summary>
        static PointF ObjectPoint(MiGeoBase g)
        {
            List<KPointXY> pts = Vertices(g).ToList();
            return new PointF((float)((pts.Min(p => p.X) + pts.Max(p => p.X)) / 2), (float)((pts.Min(p => p.Y) + pts.Max(p => p.Y)) / 2));
        }

        static IEnumerable<KPointXY> Vertices(MiGeoBase g)
        {
            switch (g)
            {
                case MiGeoPoint p: return new[] { new KPointXY(p.X, p.Y) };
                case MiGeoMultipoint m: return m.Points;
                case MiGeoPline l: return l.Sections.SelectMany(s => s);
                case MiGeoRegion r: return r.Polygons.SelectMany(s => s);
                case MiGeoCollection c: return new MiGeoBase[] { c.Region, c.Pline, c.Multipoint }.Where(x => x != null).SelectMany(Vertices);
                default:
                    // Line, Arc, Rect, RoundRect, Ellipse and Text are given by two corners.
                    Func<string, double> v = name => (double)g.GetType().GetProperty(name).GetValue(g);
                    return new[] { new KPointXY(v("X1"), v("Y1")), new KPointXY(v("X2"), v("Y2")) };
            }
        }

        /// <summary>The columns and rows of a query's result. Fields of a type that MapInfo has no column type for
        /// (a geometry, binary data) are left out; the first binary field gives the rows' objects (an FDO geometry).</summary>
        static MbTable ServerTable(IDataReader r)
        {
            var t = new MbTable();
            var fields = new List<int>();
            int geometry = -1;
            DataTable schema = r.GetSchemaTable();
            for (int i = 0; i < r.FieldCount; i++)
            {
                MbColumn c = ServerColumn(r.GetName(i), r.GetFieldType(i), r.GetDataTypeName(i), schema == null ? null : schema.Rows[i]);
                if (c == null && geometry < 0 && r.GetFieldType(i) == typeof(byte[]))
                    geometry = i;
                if (c == null)
                    continue;
                t.Columns.Add(c);
                fields.Add(i);
            }
            while (r.Read())
            {
                t.Rows.Add(fields.Select(i => r.IsDBNull(i) ? null : r.GetValue(i) is TimeSpan ? DateTime.MinValue.Add((TimeSpan)r.GetValue(i)) : r.GetValue(i)).ToArray());
                if (geometry >= 0)
                    t.Objects.Add(r.IsDBNull(geometry) ? null : (byte[])r.GetValue(geometry));
            }
            return t;
        }

        static MbColumn ServerColumn(string name, Type type, string dbType, DataRow schema)
        {
            Func<string, int, int> size = (key, dflt) =>
            {
                int n = schema == null || !schema.Table.Columns.Contains(key) || schema[key] == DBNull.Value ? 0 : Convert.ToInt32(schema[key]);
                return n > 0 && n < 255 ? n : dflt;
            };
            var c = new MbColumn { Name = name };
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.String: c.Type = "Char"; c.Width = size("ColumnSize", 254); break;
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: c.Type = "SmallInt"; break;
                case TypeCode.Int32: c.Type = "Integer"; break;
                case TypeCode.Int64: c.Type = "LargeInt"; break;
                case TypeCode.Single: case TypeCode.Double: c.Type = "Float"; break;
                case TypeCode.Decimal: c.Type = "Decimal"; c.Width = size("NumericPrecision", 20); c.Decimals = size("NumericScale", 0); break;
                case TypeCode.Boolean: c.Type = "Logical"; break;
                case TypeCode.DateTime: c.Type = string.Equals(dbType, "date", StringComparison.OrdinalIgnoreCase) ? "Date" : "DateTime"; break;
                default:
                    if (type != typeof(TimeSpan))
                        return null;
                    c.Type = "Time";
                    break;
            }
            return c;
        }

        /// <summary>A column's type as a .TAB file writes it.</summary>
        static string TabType(MbColumn c)
        {
            return c.Type == "Char" ? "Char (" + c.Width + ")" : c.Type == "Decimal" ? "Decimal (" + c.Width + ", " + c.Decimals + ")" : c.Type;
        }
    }
}
