// Stands in for the MapBasic side of the add-in's MBX: the procedures (sp_*) and statements that the
// engine's code sends through MiHost.EvalCommand, done over the host's model.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Globalization;
using System.Text.RegularExpressions;

namespace MapInfoHost
{
    internal partial class MbModel
    {
        /// <summary>Server connections of the session (Server_Connect): their handles (hdbc).</summary>
        public readonly Dictionary<int, IDbConnection> Connections = new Dictionary<int, IDbConnection>();

        /// <summary>The connection of a handle, of the provider T (MapBasic's error 1511 for any other).</summary>
        T Connection<T>(Group hdbc) where T : class, IDbConnection
        {
            IDbConnection cn;
            if (!Connections.TryGetValue(Int(hdbc), out cn) || !(cn is T))
                throw new MbError(1511, "Invalid connection handle " + hdbc.Value + ".");
            return (T)cn;
        }
        readonly Dictionary<int, string> connectionOf = new Dictionary<int, string>();

        // MapBasic statements ("mb") and expressions ("mbi", "mbf", "mbs", "mbl") that the engine sends.
        readonly List<KeyValuePair<Regex, Func<Match, object>>> statements = new List<KeyValuePair<Regex, Func<Match, object>>>();
        readonly List<KeyValuePair<Regex, Func<Match, object>>> expressions = new List<KeyValuePair<Regex, Func<Match, object>>>();

        const string Str = @"""((?:[^""]|"""")*)""";

        static string Unquote(Group g) { return g.Value.Replace("\"\"", "\""); }

        static int Int(Group g) { return int.Parse(g.Value, CultureInfo.InvariantCulture); }

        void Statement(string pattern, Func<Match, object> run)
        {
            statements.Add(new KeyValuePair<Regex, Func<Match, object>>(new Regex("^\\s*" + pattern + "\\s*$", RegexOptions.IgnoreCase), run));
        }

        void Expression(string pattern, Func<Match, object> eval)
        {
            expressions.Add(new KeyValuePair<Regex, Func<Match, object>>(new Regex("^\\s*" + pattern + "\\s*$", RegexOptions.IgnoreCase), eval));
        }

        static object Run(List<KeyValuePair<Regex, Func<Match, object>>> list, string text, string what)
        {
            foreach (var rule in list)
            {
                Match m = rule.Key.Match(text);
                if (m.Success)
                    return rule.Value(m);
            }
            throw new MbError(1, "Unrecognized " + what + ": " + text);
        }

        void RegisterCommands()
        {
            commands["mb"] = p => { Run(statements, p[0], "command"); return null; };
            commands["mbi"] = p => Convert.ToInt32(Run(expressions, p[0], "expression"));
            commands["mbf"] = p => Convert.ToDouble(Run(expressions, p[0], "expression"));
            commands["mbs"] = p => Convert.ToString(Run(expressions, p[0], "expression"), CultureInfo.InvariantCulture);
            commands["mbl"] = p => Convert.ToBoolean(Run(expressions, p[0], "expression"));

            // Menus: the MBX's procedures give each item its handler, which raises the menu event.
            commands["sp_CreateMenuWithItem"] = p => { AddItem(p[0], MbMenuItem.Parse(int.Parse(p[2]), p[1], p[3]), true); return null; };
            commands["sp_AddMenuItem"] = p => { AddItem(p[0], MbMenuItem.Parse(int.Parse(p[2]), p[1], p[3])); return null; };
            Statement("Alter Menu " + Str + " Add " + Str + " As " + Str, m =>
            {
                AddItem(Unquote(m.Groups[1]), new MbMenuItem { Text = Unquote(m.Groups[2]), Submenu = Unquote(m.Groups[3]) });
                return null;
            });
            Statement(@"Alter Menu Item ID (\d+) (Check|Uncheck)", m =>
            {
                MenuItem(Int(m.Groups[1])).Checked = m.Groups[2].Value.Equals("Check", StringComparison.OrdinalIgnoreCase);
                MenusChanged?.Invoke();
                return null;
            });
            // MenuItemInfoByID(id, MENUITEM_INFO_ENABLED = 1 | MENUITEM_INFO_CHECKED = 2)
            Expression(@"MenuItemInfoByID\((\d+),\s*([12])\)", m =>
            {
                MbMenuItem item = MenuItem(Int(m.Groups[1]));
                return m.Groups[2].Value == "1" ? item.Enabled : item.Checked;
            });
            RegisterDocWindowCommands();
            // TableInfo("t", TAB_INFO_TABFILE = 19)
            Expression(@"TableInfo\(" + Str + @",\s*19\)", m => Table(Unquote(m.Groups[1])).Path ?? "");

            // The session's server connection (Server_Connect) for the engine's database: hdbc while it is
            // still open on the same database, else a new one.
            // sp_GetOdbcConnection(connection string, DSN, server, database, user, hdbc)
            commands["sp_GetOdbcConnection"] = p => Connect(int.Parse(p[5]), p[0], () => new OdbcConnection(p[0]));
            // sp_GetSQLiteConnection(file, hdbc)
            commands["sp_GetSQLiteConnection"] = p =>
                Connect(int.Parse(p[1]), p[0], () => new System.Data.SQLite.SQLiteConnection(
                    new System.Data.SQLite.SQLiteConnectionStringBuilder { DataSource = p[0], FailIfMissing = true }.ToString()));
            // sp_GetOraConnection(user, password, data source, hdbc): MapInfo connects through the Oracle
            // client (OCI), which is not here.
            commands["sp_GetOraConnection"] = p => { throw new MbError(1505, "Oracle client (OCI) is not installed."); };
            RegisterMapMngr();
            RegisterCopyDB();
            RegisterMiInfoExCommands();
            RegisterBribezo();
            RegisterSmartButtons();
        }

        int Connect(int hdbc, string database, Func<IDbConnection> open)
        {
            IDbConnection cn;
            if (Connections.TryGetValue(hdbc, out cn) && cn.State == ConnectionState.Open && connectionOf[hdbc] == database)
                return hdbc;
            cn = open();
            try { cn.Open(); }
            catch (Exception ex) { throw new MbError(1505, ex.Message); }
            Connections.Add(hdbc = Connections.Count + 1, cn);
            connectionOf[hdbc] = database;
            return hdbc;
        }
    }
}
