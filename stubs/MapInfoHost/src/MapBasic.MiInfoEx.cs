// Stands in for the MapBasic that the record info panel (MiInfoEx) sends: the columns, rows and metadata of a
// table (a table opened from a .TAB file keeps its metadata in the file's block, as MapInfo does), the selection of
// one row, the update of one cell, the objects at a point of a map window (each row's object is kept as a point,
// ObjectPoints) and the style given to an object (kept in ObjectStyles).
using System;
using System.Collections.Generic;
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
        /// <summary>The point of each row's object: table name, row id.</summary>
        public readonly Dictionary<string, Dictionary<int, PointF>> ObjectPoints =
            new Dictionary<string, Dictionary<int, PointF>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>The last sp_SetObjStyle parameters of each object: table name, row id.</summary>
        public readonly Dictionary<string, Dictionary<int, string[]>> ObjectStyles =
            new Dictionary<string, Dictionary<int, string[]>>(StringComparer.OrdinalIgnoreCase);
        readonly List<KeyValuePair<string, int>> searched = new List<KeyValuePair<string, int>>();

        // ColumnInfo(..., COL_INFO_TYPE): COL_TYPE_* codes by the type names of the model's columns.
        static readonly Dictionary<string, int> typeCodes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "Char", 1 }, { "Decimal", 2 }, { "Float", 3 }, { "Integer", 4 }, { "SmallInt", 5 }, { "Date", 6 },
            { "Logical", 7 }, { "LargeInt", 9 }, { "Time", 37 }, { "DateTime", 38 }
        };

        MbColumn Column(MbTable t, string col)
        {
            var m = Regex.Match(col, @"^COL(\d+)$", RegexOptions.IgnoreCase);
            MbColumn c = m.Success ? t.Columns.ElementAtOrDefault(int.Parse(m.Groups[1].Value) - 1)
                : t.Columns.FirstOrDefault(x => string.Equals(x.Name, col, StringComparison.OrdinalIgnoreCase));
            if (c == null)
                throw new MbError(345, "Column " + col + " not found.");
            return c;
        }

        static object[] Row(MbTable t, int rowId)
        {
            if (rowId < 1 || rowId > t.Rows.Count)
                throw new MbError(404, "Invalid row id " + rowId + ".");
            return t.Rows[rowId - 1];
        }

        /// <summary>A cell as MapBasic writes it into a string (Str$): dates as digits, logicals T/F, numbers with a point.</summary>
        static string CellText(MbColumn c, object v)
        {
            if (v == null)
                return "";
            string type = c.Type ?? "";
            if (v is DateTime)
                return ((DateTime)v).ToString(type.Equals("Date", StringComparison.OrdinalIgnoreCase) ? "yyyyMMdd"
                    : type.Equals("Time", StringComparison.OrdinalIgnoreCase) ? "HHmmssfff" : "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            if (v is bool)
                return (bool)v ? "T" : "F";
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        /// <summary>A MapBasic literal (a quoted string or a number) as the value of a column of the model.</summary>
        static object CellValue(MbColumn c, string literal)
        {
            string type = c.Type ?? "";
            if (literal.StartsWith("\""))
                literal = literal.Substring(1, literal.Length - 2).Replace("\"\"", "\"");
            if (type.Equals("Char", StringComparison.OrdinalIgnoreCase))
                return literal;
            if (literal == "")
                return null;
            switch (type.ToLowerInvariant())
            {
                case "integer": case "smallint": case "largeint": return long.Parse(literal, CultureInfo.InvariantCulture);
                case "float": return double.Parse(literal, CultureInfo.InvariantCulture);
                case "decimal": return decimal.Parse(literal, NumberStyles.Float, CultureInfo.InvariantCulture);
                case "logical": return literal == "1" || literal.StartsWith("T", StringComparison.OrdinalIgnoreCase);
                case "date": return DateTime.ParseExact(literal, "yyyyMMdd", CultureInfo.InvariantCulture);
                case "time": return DateTime.ParseExact(literal, "HHmmssfff", CultureInfo.InvariantCulture);
                case "datetime": return DateTime.ParseExact(literal, "yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
            }
            return literal;
        }

        // The metadata block of a .TAB file: "key" = "value" lines (quotes doubled inside) between its two keywords.
        static readonly Regex metaBlock = new Regex(@"begin_metadata\s*(?:" + Str + @"\s*=\s*" + Str + @"\s*)*end_metadata");

        static bool HasTabFile(MbTable t)
        {
            return t.Path != null && Path.GetExtension(t.Path).Equals(".tab", StringComparison.OrdinalIgnoreCase) && File.Exists(t.Path);
        }

        /// <summary>Reads the metadata of a table that has a .TAB file from the file's block.</summary>
        static void ReadTabMeta(MbTable t)
        {
            t.Meta.Clear();
            Match block = metaBlock.Match(File.ReadAllText(t.Path, Encoding.Default));
            for (int i = 0; i < block.Groups[1].Captures.Count; i++)
                t.Meta[block.Groups[1].Captures[i].Value.Replace("\"\"", "\"")] = block.Groups[2].Captures[i].Value.Replace("\"\"", "\"");
        }

        /// <summary>Writes the table's metadata into the block of its .TAB file (added at the end when the file has none).</summary>
        static void WriteTabMeta(MbTable t)
        {
            string text = File.ReadAllText(t.Path, Encoding.Default);
            Match block = metaBlock.Match(text);
            string meta = "begin_metadata\r\n" + string.Concat(t.Meta.Select(p => "\"" + p.Key.Replace("\"", "\"\"") + "\" = \"" +
                p.Value.Replace("\"", "\"\"") + "\"\r\n")) + "end_metadata";
            File.WriteAllText(t.Path, block.Success ? text.Substring(0, block.Index) + meta + text.Substring(block.Index + block.Length)
                : text + meta + "\r\n", Encoding.Default);
        }

        void RegisterMiInfoExCommands()
        {
            const string Name = @"(\w+)";
            // TableInfo("t", TAB_INFO_NCOLS = 4 | TAB_INFO_MAPPABLE_TABLE = 12)
            Expression(@"TableInfo\(" + Str + @",\s*4\)", m => Table(Unquote(m.Groups[1])).Columns.Count);
            Expression(@"TableInfo\(" + Str + @",\s*12\)", m => Table(Unquote(m.Groups[1])).Name);
            // ColumnInfo("t", "COLn", COL_INFO_NAME = 1 | TYPE = 3 | WIDTH = 4 | DECPLACES = 5 | EDITABLE = 7)
            Expression(@"ColumnInfo\(" + Str + @",\s*" + Str + @",\s*([13457])\)", m =>
            {
                MbColumn c = Column(Table(Unquote(m.Groups[1])), Unquote(m.Groups[2]));
                switch (m.Groups[3].Value)
                {
                    case "1": return c.Name;
                    case "3": return typeCodes[c.Type];
                    case "4": return c.Width;
                    case "5": return c.Decimals;
                    default: return true;
                }
            });
            Expression(@"GetMetadata\$\(" + Str + @",\s*" + Str + @"\)", m =>
            {
                string value;
                return Table(Unquote(m.Groups[1])).Meta.TryGetValue(Unquote(m.Groups[2]), out value) ? value : "";
            });
            Statement(@"Metadata Table " + Name + " SetKey " + Str + " To " + Str, m =>
            {
                MbTable t = Table(m.Groups[1].Value);
                t.Meta[Unquote(m.Groups[2])] = Unquote(m.Groups[3]);
                if (HasTabFile(t)) WriteTabMeta(t);
                return null;
            });
            Statement(@"Metadata Table " + Name + " Dropkey " + Str, m =>
            {
                MbTable t = Table(m.Groups[1].Value);
                if (t.Meta.Remove(Unquote(m.Groups[2])) && HasTabFile(t)) WriteTabMeta(t);
                return null;
            });

            Statement(@"Select \* From " + Name + @" Where RowID = (\d+)", m =>
            {
                MbTable t = Table(m.Groups[1].Value);
                Row(t, Int(m.Groups[2]));
                ClearSelection();
                Select(t.Name, new[] { Int(m.Groups[2]) }, true);
                return null;
            });
            // M_QUERY_UNSELECT
            Statement(@"Run Menu Command 304", m => { ClearSelection(); return null; });
            Statement(@"Update " + Name + " Set " + Name + @"\s*=\s*(" + Str + @"|[-+.\w]+) Where RowID\s*=\s*(\d+)", m =>
            {
                MbTable t = Table(m.Groups[1].Value);
                MbColumn c = Column(t, m.Groups[2].Value);
                Row(t, Int(m.Groups[5]))[t.Columns.IndexOf(c)] = CellValue(c, m.Groups[3].Value);
                return null;
            });

            // SearchPoint(win, x, y): the objects of the window's tables lying within 5 units of the point.
            Expression(@"SearchPoint\((\d+),\s*([-\d.Ee+]+),\s*([-\d.Ee+]+)\)", m =>
            {
                var pt = new PointF(float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture));
                searched.Clear();
                foreach (string table in Window(Int(m.Groups[1])).Tables)
                {
                    Dictionary<int, PointF> points;
                    if (ObjectPoints.TryGetValue(table, out points))
                        foreach (var p in points.Where(p => Math.Abs(p.Value.X - pt.X) <= 5 && Math.Abs(p.Value.Y - pt.Y) <= 5).OrderBy(p => p.Key))
                            searched.Add(new KeyValuePair<string, int>(Table(table).Name, p.Key));
                }
                return searched.Count;
            });
            // SearchInfo(i, SEARCH_INFO_TABLE = 1 | SEARCH_INFO_ROW = 2)
            Expression(@"SearchInfo\((\d+),\s*([12])\)", m =>
            {
                var hit = searched[Int(m.Groups[1]) - 1];
                return m.Groups[2].Value == "1" ? (object)hit.Key : hit.Value;
            });

            // sp_GetTableRowData(t, rowID): (column, value) of each column, values as Str$ writes them.
            commands["sp_GetTableRowData"] = p =>
            {
                MbTable t = Table(p[0]);
                object[] row = Row(t, int.Parse(p[1], CultureInfo.InvariantCulture));
                return t.Columns.Select((c, i) => new DataStringString { s1 = c.Name, s2 = CellText(c, row[i]) }).ToArray();
            };
            // sp_GetTableDictionary(t, withStyle, col...): the values row by row, then the object's style when
            // withStyle is 1 (the model's objects are points without a style of their own: empty).
            commands["sp_GetTableDictionary"] = p =>
            {
                MbTable t = Table(p[0]);
                MbColumn[] cols = p.Skip(2).Select(c => Column(t, c)).ToArray();
                var res = new List<string>();
                foreach (object[] row in t.Rows)
                {
                    res.AddRange(cols.Select(c => CellText(c, row[t.Columns.IndexOf(c)])));
                    if (p[1] == "1")
                        res.Add("");
                }
                return res.ToArray();
            };
            // sp_SetObjStyle(t, rowID, key, values..., key, values...)
            commands["sp_SetObjStyle"] = p =>
            {
                MbTable t = Table(p[0]);
                int rowId = int.Parse(p[1], CultureInfo.InvariantCulture);
                Row(t, rowId);
                Dictionary<int, string[]> styles;
                if (!ObjectStyles.TryGetValue(t.Name, out styles))
                    ObjectStyles[t.Name] = styles = new Dictionary<int, string[]>();
                styles[rowId] = p.Skip(2).ToArray();
                return null;
            };
        }
    }
}
