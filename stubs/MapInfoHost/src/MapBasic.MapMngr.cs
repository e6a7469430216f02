// Stands in for the MapBasic that the map catalogue (MapMngr) sends: opening, closing, linking and registering
// tables (.TAB files written as MapInfo writes them for a DBMS table), map and browser windows, workspaces
// (Save Workspace As writes the session, Run Application runs a workspace's statements; the model keeps no
// display settings, so Set statements and sp_ShadeMeta change nothing), window and layer information, the table
// list and the MBX procedures sp_getnexttablename and sp_ShadeMeta.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace MapInfoHost
{
    internal partial class MbModel
    {
        /// <summary>Table types (TableInfo 3) other than base (1): linked tables are 5.</summary>
        readonly Dictionary<string, int> tableType = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        string lastOpened = "";

        const string Name = @"(""[^""]+""|\w+)";

        static string Unname(string s) { return s.Trim('"'); }

        /// <summary>A table's file as MapBasic names it: a name without an extension is the .TAB's.</summary>
        static string TabFile(string file)
        {
            return Path.HasExtension(file) ? file : file + ".TAB";
        }

        /// <summary>Opens the table of a .TAB file under its alias (or file name) as Open Table does; the metadata is
        /// read from the file again when the table is open already.</summary>
        MbTable OpenTableFile(string path, string alias, int type)
        {
            path = TabFile(path);
            if (!File.Exists(path))
                throw new MbError(311, "File " + path + " not found.");
            string name = alias ?? Regex.Replace(Path.GetFileNameWithoutExtension(path), @"\W", "_");
            MbTable t = Tables.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            if (t != null && !string.Equals(Path.GetFullPath(t.Path ?? ""), Path.GetFullPath(path), StringComparison.OrdinalIgnoreCase))
                throw new MbError(366, "Table " + name + " is already open.");
            if (t == null)
            {
                t = new MbTable { Name = name, Path = path };
                ReadTableFile(t);
                Tables.Add(t);
            }
            if (HasTabFile(t))
                ReadTabMeta(t);
            tableType[name] = type;
            lastOpened = name;
            return t;
        }

        /// <summary>Runs the query on a server connection and writes the .TAB of a DBMS table with its columns.</summary>
        void WriteServerTab(int hdbc, string query, string toolkit, string file, string kind)
        {
            IDbConnection cn;
            if (!Connections.TryGetValue(hdbc, out cn))
                throw new MbError(1511, "Invalid connection handle " + hdbc + ".");
            MbTable data;
            try
            {
                using (IDbCommand cmd = cn.CreateCommand())
                {
                    cmd.CommandText = query;
                    using (IDataReader r = cmd.ExecuteReader())
                        data = ServerTable(r);
                }
            }
            catch (Exception ex) { throw new MbError(1514, ex.Message); }
            serverTables[Path.GetFullPath(file)] = data;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, TabHeader(data, kind) + "begin_metadata\r\n\"\\IsReadOnly\" = \"FALSE\"\r\n\"\\DATALINK\" = \"\"\r\n\"\\DATALINK\\Query\" = \"" +
                query.Replace("\"", "\"\"") + "\"\r\n\"\\DATALINK\\Toolkit\" = \"" + toolkit + "\"\r\nend_metadata\r\n", Encoding.Default);
        }

        /// <summary>A .TAB file's definition of a table of the type kind with its columns.</summary>
        static string TabHeader(MbTable data, string kind)
        {
            return "!table\r\n!version 1000\r\n!charset WindowsCyrillic\r\n\r\nDefinition Table\r\n  Type " + kind + " Charset \"WindowsCyrillic\"\r\n  Fields " +
                data.Columns.Count + "\r\n" + string.Concat(data.Columns.Select(c => "    " + c.Name + " " + TabType(c) + " ;\r\n"));
        }

        /// <summary>The statements of a workspace: a statement goes on over the lines that begin with a space.</summary>
        static IEnumerable<string> WorkspaceStatements(string text)
        {
            var sb = new StringBuilder();
            foreach (string line in text.Replace("\r\n", "\n").Split('\n'))
            {
                if (line.Length > 0 && char.IsWhiteSpace(line[0]) && sb.Length > 0)
                {
                    sb.Append(' ').Append(line.Trim());
                    continue;
                }
                if (sb.Length > 0)
                    yield return sb.ToString();
                sb.Clear();
                if (line.Trim().Length > 0 && !line.StartsWith("!") && !line.StartsWith("'"))
                    sb.Append(line.Trim());
            }
            if (sb.Length > 0)
                yield return sb.ToString();
        }

        /// <summary>The session as workspace statements: the tables (of the window win only, when given), then the
        /// map and browser windows.</summary>
        string WorkspaceText(MbWindow win, bool openTables)
        {
            var sb = new StringBuilder();
            IEnumerable<MbWindow> windows = win == null ? Windows : new[] { win };
            if (openTables)
                foreach (MbTable t in Tables.Where(t => t.Path != null && (win == null || win.Tables.Contains(t.Name, StringComparer.OrdinalIgnoreCase))))
                    sb.AppendFormat("Open Table \"{0}\" As {1} Interactive\r\n", t.Path, t.Name);
            foreach (MbWindow w in windows)
                if (w.Type == WinMapper && w.Tables.Count > 0)
                    sb.AppendFormat("Map From {0}\r\n", string.Join(", ", w.Tables));
                else if (w.Type == WinBrowser)
                    sb.AppendFormat("Browse * From {0}\r\n", w.Tables[0]);
            return sb.ToString();
        }

        MbTable TableByNameOrNumber(string s)
        {
            int i;
            if (int.TryParse(s, out i))
                return i == 0 ? Table(lastOpened) : (i >= 1 && i <= Tables.Count ? Tables[i - 1] : throw new MbError(405, "Table " + s + " is not open."));
            return Table(Unname(s));
        }

        /// <summary>Adds the result of a Select ... Into q (a query table) in place of an earlier q.</summary>
        void AddQueryTable(MbTable q)
        {
            Tables.RemoveAll(t => string.Equals(t.Name, q.Name, StringComparison.OrdinalIgnoreCase));
            Tables.Add(q);
            tableType[q.Name] = 2;
        }

        void RegisterMapMngr()
        {
            const string Pfx = @"((?:\s+(?:ReadOnly|Interactive|Hide|NoIndex|DenyWrite|View\s+Automatic|Charset\s+\w+|Password\s+" + Str + "))*)";
            // Open Table "file" [As alias] [options]
            Statement("Open Table " + Str + @"(?:\s+As\s+" + Name + ")?" + Pfx, m =>
            {
                MbTable t = OpenTableFile(Unquote(m.Groups[1]), m.Groups[2].Success ? Unname(m.Groups[2].Value) : null, 1);
                if (Regex.IsMatch(m.Groups[3].Value, @"View\s+Automatic", RegexOptions.IgnoreCase))
                    OpenWindow(WinMapper, t.Name + " Map", t.Name);
                return null;
            });
            // Close Table t [Interactive]: the table goes, with its layers and browsers (a map left without layers closes).
            Statement(@"Close Table " + Name + @"(?:\s+Interactive)?", m =>
            {
                MbTable t = Table(Unname(m.Groups[1].Value));
                if (string.Equals(SelectionTable, t.Name, StringComparison.OrdinalIgnoreCase))
                    ClearSelection();
                foreach (MbWindow w in Windows.ToList())
                    if (w.Tables.RemoveAll(x => x == t.Name) > 0 && w.Tables.Count == 0)
                        CloseWindow(w.Id);
                Tables.Remove(t);
                tableType.Remove(t.Name);
                ObjectPoints.Remove(t.Name);
                return null;
            });
            // Server n Link Table "query" Toolkit "tk" Into name File "file" Autokey On|Off: the .TAB is written and opened.
            Statement(@"Server (\d+) Link Table " + Str + " Toolkit " + Str + @" Into " + Name + " File " + Str + @" Autokey (On|Off)", m =>
            {
                string file = Unquote(m.Groups[5]);
                WriteServerTab(Int(m.Groups[1]), Unquote(m.Groups[2]), Unquote(m.Groups[3]), file, "LINKED");
                OpenTableFile(file, Unname(m.Groups[4].Value), 5);
                return null;
            });
            // Register Table "name" Type ODBC Connection Handle n Toolkit "tk" Cache On Autokey On|Off Table "query" Into "file"
            Statement(@"Register Table " + Str + @" Type ODBC Connection Handle (\d+) Toolkit " + Str + @" Cache (?:On|Off) Autokey (?:On|Off) Table " + Str + " Into " + Str, m =>
            {
                WriteServerTab(Int(m.Groups[2]), Unquote(m.Groups[4]), Unquote(m.Groups[3]), Unquote(m.Groups[5]), "ODBC");
                return null;
            });
            Statement(@"Map\s+From\s+(" + Name + @"(?:\s*,\s*" + Name + ")*)", m =>
            {
                string[] tables = Regex.Split(m.Groups[1].Value, @"\s*,\s*").Select(t => Table(Unname(t)).Name).ToArray();
                OpenWindow(WinMapper, tables[0] + " Map", tables);
                return null;
            });
            Statement(@"Browse\s+\*\s+From\s+" + Name, m =>
            {
                string t = Table(Unname(m.Groups[1].Value)).Name;
                OpenWindow(WinBrowser, t + " Browser", t);
                return null;
            });
            Statement(@"Add Map(?: Window (\d+))?( Auto)? Layer " + Name, m =>
            {
                MbWindow w = Window(m.Groups[1].Success ? Int(m.Groups[1]) : FrontWindow);
                if (w.Type != WinMapper)
                    throw new MbError(1121, "Window " + w.Id + " is not a Map window.");
                w.Tables.Insert(0, Table(Unname(m.Groups[3].Value)).Name);
                return null;
            });
            // Select ... From t [Where ...] Into q [NoSelect]: the query table q (rows are not evaluated; the extent of
            // t's objects is MapBasic.Bribezo.cs's).
            Statement(@"Select\s+(?!Min\(ObjectGeography\b).+?\s+From\s+" + Name + @"(?:\s+.*?)?\s+Into\s+(?!NoSelect\b)" + Name + @"(?:\s+NoSelect)?", m =>
            {
                Table(Unname(m.Groups[1].Value));
                AddQueryTable(new MbTable { Name = Unname(m.Groups[2].Value) });
                return null;
            });
            // Display settings of windows and layers: the model keeps none.
            Statement(@"Set (?:Map|Window|Legend)\b.*", m => null);
            Statement(@"Set ProgressBars (?:On|Off)", m => null);
            Statement("Save Workspace As " + Str, m =>
            {
                File.WriteAllText(Unquote(m.Groups[1]), "!Workspace\r\n!Version 1250\r\n!Charset WindowsCyrillic\r\n" + WorkspaceText(null, true), Encoding.Default);
                return null;
            });
            Statement("Run Application " + Str, m =>
            {
                string file = Unquote(m.Groups[1]);
                if (!File.Exists(file))
                    throw new MbError(311, "File " + file + " not found.");
                if (!file.EndsWith(".wor", StringComparison.OrdinalIgnoreCase))
                    throw new MbError(1, "Only workspaces run here: " + file);
                string dir = Environment.CurrentDirectory;
                Environment.CurrentDirectory = Path.GetDirectoryName(Path.GetFullPath(file));
                try
                {
                    foreach (string st in WorkspaceStatements(File.ReadAllText(file, Encoding.Default)))
                        Run(statements, st, "command");
                }
                finally { Environment.CurrentDirectory = dir; }
                return null;
            });

            Expression(@"TableInfo\(0,\s*1\)", m => lastOpened);
            Expression(@"NumTables\(\)", m => Tables.Count);
            // TableInfo(t, TAB_INFO_NAME = 1 | TAB_INFO_TYPE = 3 | TAB_INFO_TEMP = 7 | TAB_INFO_TABFILE = 19), t a name or number
            Expression(@"TableInfo\((\w+|" + Str + @"),\s*(1|3|7|19)\)", m =>
            {
                MbTable t = TableByNameOrNumber(m.Groups[1].Value);
                switch (m.Groups[3].Value)
                {
                    case "1": return t.Name;
                    case "3": int type; return tableType.TryGetValue(t.Name, out type) ? type : 1;
                    case "7": return t.Path == null;
                    default: return t.Path ?? "";
                }
            });
            Expression(@"\(Not TableInfo\((\d+),\s*7\)\)", m => TableByNameOrNumber(m.Groups[1].Value).Path != null);
            Expression(@"NumWindows\(\)", m => Windows.Count);
            Expression(@"WindowID\((\d+)\)", m => Windows[Int(m.Groups[1]) - 1].Id);
            Expression(@"FrontWindow\(\)", m => FrontWindow);
            // WindowInfo(w, WIN_INFO_NAME = 1 | WIN_INFO_TYPE = 3 | WIN_INFO_WORKSPACE = 14 | WIN_INFO_CLONEWINDOW = 15)
            Expression(@"WindowInfo\((\d+),\s*(1|3|14|15)\)", m =>
            {
                MbWindow w = Window(Int(m.Groups[1]));
                switch (m.Groups[2].Value)
                {
                    case "1": return w.Title;
                    case "3": return w.Type;
                    default: return WorkspaceText(w, m.Groups[2].Value == "14");
                }
            });
            // MapperInfo(w, MAPPER_INFO_LAYERS = 9); LayerInfo(w, n, LAYER_INFO_NAME = 1 | LAYER_INFO_DISPLAY = 9: 1, shown in
            // the objects' own style | LAYER_INFO_TYPE = 24: 0, a plain layer)
            Expression(@"MapperInfo\((\d+),\s*9\)", m => Window(Int(m.Groups[1])).Tables.Count);
            Expression(@"LayerInfo\((\d+),\s*(\d+),\s*(1|9|24)\)", m =>
            {
                MbWindow w = Window(Int(m.Groups[1]));
                int n = Int(m.Groups[2]);
                if (n < 1 || n > w.Tables.Count)
                    throw new MbError(1123, "Layer " + n + " is not in window " + w.Id + ".");
                return m.Groups[3].Value == "1" ? (object)w.Tables[n - 1] : m.Groups[3].Value == "9" ? 1 : 0;
            });
            // sp_ShadeMeta(t): the thematic shading kept in the table's metadata is display, which the model does not keep;
            // the table must be open.
            commands["sp_ShadeMeta"] = p => { Table(p[0]); return null; };
            // sp_getnexttablename(name): the name a table opened now under this name gets.
            commands["sp_getnexttablename"] = p =>
            {
                string name = p[0];
                for (int i = 2; Tables.Any(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)); i++)
                    name = p[0] + "_" + i.ToString(CultureInfo.InvariantCulture);
                return name;
            };
        }
    }
}
