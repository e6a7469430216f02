// Stands in for the MapBasic that SmartButtons sends (its GUID dialog UpdateGUID through MiHost.MB): the open
// tables (GetTables, GetTableColumnsInfo), the row cursor (Fetch, EOT, RowID, Str$ of a column), Update of a
// value, Commit and the table's edited state; a statement with its result as "statement retval = expression".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapInfoHost
{
    internal partial class MbModel
    {
        // A table as MapBasic names it: by number, quoted name or name.
        const string TRef = @"(\d+|""(?:[^""]|"""")*""|\w+)";

        /// <summary>MapBasic column types (COL_TYPE_*) of the model's column type names.</summary>
        static readonly Dictionary<string, int> ColTypes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase)
        {
            { "Char", 1 }, { "Decimal", 2 }, { "Float", 3 }, { "Integer", 4 }, { "SmallInt", 5 }, { "Date", 6 },
            { "Logical", 7 }, { "LargeInt", 9 }, { "Time", 37 }, { "DateTime", 38 }
        };

        /// <summary>The current row (Fetch) of each table; past the last row is the end of table.</summary>
        readonly Dictionary<MbTable, int> cursor = new Dictionary<MbTable, int>();
        /// <summary>Tables with changes not yet committed.</summary>
        public readonly HashSet<MbTable> Edited = new HashSet<MbTable>();

        MbTable TableOf(Group g)
        {
            string s = g.Value;
            int n;
            if (int.TryParse(s, NumberStyles.None, CultureInfo.InvariantCulture, out n))
            {
                if (n < 1 || n > Tables.Count)
                    throw new MbError(405, "Table number " + n + " is not valid.");
                return Tables[n - 1];
            }
            return Table(s.StartsWith("\"") ? s.Substring(1, s.Length - 2).Replace("\"\"", "\"") : s);
        }

        static int ColumnIndex(MbTable t, string name)
        {
            int i = t.Columns.FindIndex(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
            if (i < 0)
                throw new MbError(406, "Column " + name + " not found in table " + t.Name + ".");
            return i;
        }

        int Row(MbTable t)
        {
            int row;
            if (!cursor.TryGetValue(t, out row) || row < 1 || row > t.Rows.Count)
                throw new MbError(407, "No current row in table " + t.Name + ".");
            return row;
        }

        void RegisterSmartButtons()
        {
            Expression(@"(.+?)\s+retval\s*=\s*(.+)", m =>
            {
                Run(statements, m.Groups[1].Value, "command");
                return Run(expressions, m.Groups[2].Value, "expression");
            });
            Expression(@"NumTables\(\)", m => Tables.Count);
            // TableInfo(t, TAB_INFO_NAME = 1 | TYPE = 3 | NCOLS = 4 | NROWS = 8 | EDITED = 9); every table is a base table.
            Expression(@"TableInfo\s*\(\s*" + TRef + @"\s*,\s*([13489])\s*\)", m =>
            {
                MbTable t = TableOf(m.Groups[1]);
                switch (m.Groups[2].Value)
                {
                    case "1": return t.Name;
                    case "3": return 1;
                    case "4": return t.Columns.Count;
                    case "8": return t.Rows.Count;
                    default: return Edited.Contains(t);
                }
            });
            Expression(@"TableInfo\s*\(\s*" + TRef + @"\s*,\s*3\s*\)\s*=\s*(\d+)", m => { TableOf(m.Groups[1]); return Int(m.Groups[2]) == 1; });
            // (condition) Or (condition) ...
            Expression(@"\((.+)\)", m => Regex.Split(m.Groups[1].Value, @"\)\s+Or\s+\(", RegexOptions.IgnoreCase)
                .Any(c => Convert.ToBoolean(Run(expressions, c, "expression"))));
            // ColumnInfo(t, "COLn", COL_INFO_NAME = 1 | TYPE = 3 | WIDTH = 4 | DECPLACES = 5 | EDITABLE = 7)
            Expression(@"ColumnInfo\(\s*" + TRef + @"\s*,\s*""COL(\d+)""\s*,\s*([13457])\s*\)", m =>
            {
                MbTable t = TableOf(m.Groups[1]);
                int i = Int(m.Groups[2]);
                if (i < 1 || i > t.Columns.Count)
                    throw new MbError(406, "Column COL" + i + " not found in table " + t.Name + ".");
                MbColumn c = t.Columns[i - 1];
                switch (m.Groups[3].Value)
                {
                    case "1": return c.Name;
                    case "3": return ColTypes[c.Type];
                    case "4": return c.Width;
                    case "5": return c.Decimals;
                    // Editable is true for every column here, unlike MapInfo, where
                    // COL_INFO_EDITABLE is false for a column that cannot be edited, such as a
                    // column of a read-only table.
                    default: return true;
                }
            });
            Statement(@"Fetch\s+(First|Next)\s+From\s+" + TRef, m =>
            {
                MbTable t = TableOf(m.Groups[2]);
                int row;
                cursor.TryGetValue(t, out row);
                cursor[t] = m.Groups[1].Value.Equals("First", StringComparison.OrdinalIgnoreCase) ? 1 : Math.Min(row + 1, t.Rows.Count + 1);
                return null;
            });
            Expression(@"EOT\(\s*" + TRef + @"\s*\)", m =>
            {
                MbTable t = TableOf(m.Groups[1]);
                int row;
                return !cursor.TryGetValue(t, out row) || row > t.Rows.Count;
            });
            Expression(TRef + @"\.RowID", m => Row(TableOf(m.Groups[1])));
            Expression(@"Str\$\(\s*" + TRef + @"\.(\w+)\s*\)", m =>
            {
                MbTable t = TableOf(m.Groups[1]);
                return Convert.ToString(t.Rows[Row(t) - 1][ColumnIndex(t, m.Groups[2].Value)], CultureInfo.InvariantCulture);
            });
            Statement(@"Update\s+" + TRef + @"\s+Set\s+(\w+)\s*=\s*" + Str + @"\s+Where\s+RowID\s*=\s*(\d+)", m =>
            {
                MbTable t = TableOf(m.Groups[1]);
                int row = Int(m.Groups[4]);
                if (row < 1 || row > t.Rows.Count)
                    throw new MbError(407, "Row " + row + " not found in table " + t.Name + ".");
                // The cell keeps the unquoted string as written, whatever the column's type,
                // whereas MapInfo converts the value to the column's type.
                t.Rows[row - 1][ColumnIndex(t, m.Groups[2].Value)] = Unquote(m.Groups[3]);
                Edited.Add(t);
                return null;
            });
            // Commit only clears the table's edited state here and writes nothing to the table's
            // file, unlike MapInfo, which saves the changes.
            Statement(@"Commit\s+Table\s+" + TRef, m => { Edited.Remove(TableOf(m.Groups[1])); return null; });
        }
    }
}
