// Stands in for the MapInfo Pro session that the engine talks to through the bridge: tables (columns, rows,
// metadata), the selection, document windows and menus, and the MapBasic that the engine's code sends
// (MiHost.EvalCommand), answered over them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MapInfoHost
{
    internal class MbTable
    {
        public string Name, Path;
        public List<MbColumn> Columns = new List<MbColumn>();
        public List<object[]> Rows = new List<object[]>();
        public SortedDictionary<string, string> Meta = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>The geometry (FDO's FGF; null for none) of each row's object read from a DBMS table; empty for other tables.</summary>
        public List<byte[]> Objects = new List<byte[]>();
    }

    internal class MbColumn
    {
        public string Name, Type;
        public int Width, Decimals;
    }

    internal partial class MbWindow
    {
        public int Id, Type;
        public string Title;
        public List<string> Tables = new List<string>();
    }

    internal class MbMenuItem
    {
        public int Id;
        public string Text, UncheckedText, Submenu, Help, Shortcut;
        public bool Checkable, Checked, Enabled = true, Line;
        /// <summary>The MBX's own handler; items of the engine raise the menu event with their id.</summary>
        public Action Handler;

        /// <summary>An item from its MapBasic text: "(-" line, "(" disabled, "!" checkable ("on^off" texts),
        /// "\tCtrl+T/W^T" accelerator.</summary>
        public static MbMenuItem Parse(int id, string text, string help)
        {
            var item = new MbMenuItem { Id = id, Help = help };
            int tab = text.IndexOf('\t');
            if (tab >= 0)
            {
                item.Shortcut = text.Substring(tab + 1);
                text = text.Substring(0, tab);
            }
            if (text == "(-")
                return new MbMenuItem { Line = true };
            if (text.StartsWith("("))
            {
                item.Enabled = false;
                text = text.Substring(1);
            }
            if (text.StartsWith("!"))
            {
                item.Checkable = true;
                string[] texts = text.Substring(1).Split('^');
                text = texts[0];
                if (texts.Length > 1)
                    item.UncheckedText = texts[1];
            }
            item.Text = text;
            return item;
        }
    }

    internal class MbMenu
    {
        public string Name;
        public List<MbMenuItem> Items = new List<MbMenuItem>();
    }

    internal partial class MbModel
    {
        // MapInfo window types (WIN_MAPPER ...).
        public const int WinMapper = 1, WinBrowser = 2, WinLayout = 3, WinGraph = 4;

        public readonly List<MbTable> Tables = new List<MbTable>();
        public readonly List<MbWindow> Windows = new List<MbWindow>();
        public readonly List<MbMenu> Menus = new List<MbMenu>();
        public readonly List<string> MenuBar = new List<string>();
        public string SelectionTable;
        public readonly List<int> Selection = new List<int>();
        public int FrontWindow;

        int lastWinId;

        /// <summary>selType (Engine.MBSelChangedType), selection count, row id, table.</summary>
        public event Action<int, int, int, string> SelectionChanged;
        public event Action<MbWindow> WindowOpened, WindowClosed, FrontWindowChanged;
        public event Action MenusChanged;

        public MbModel(IEnumerable<string> standardMenus)
        {
            foreach (string name in standardMenus)
            {
                Menus.Add(new MbMenu { Name = name });
                MenuBar.Add(name);
            }
            RegisterCommands();
        }

        public MbTable Table(string name)
        {
            MbTable t = Tables.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            if (t == null)
                throw new MbError(405, "Table " + name + " is not open.");
            return t;
        }

        public MbWindow Window(int id)
        {
            MbWindow w = Windows.FirstOrDefault(x => x.Id == id);
            if (w == null)
                throw new MbError(649, "Window identifier " + id + " is invalid.");
            return w;
        }

        public int WindowType(int id)
        {
            MbWindow w = Windows.FirstOrDefault(x => x.Id == id);
            return w == null ? 0 : w.Type;
        }

        public MbWindow OpenWindow(int type, string title, params string[] tables)
        {
            var w = new MbWindow { Id = ++lastWinId, Type = type, Title = title };
            w.Tables.AddRange(tables);
            Windows.Add(w);
            WindowOpened?.Invoke(w);
            SetFrontWindow(w.Id);
            return w;
        }

        public void CloseWindow(int id)
        {
            MbWindow w = Window(id);
            Windows.Remove(w);
            WindowClosed?.Invoke(w);
            if (FrontWindow == id)
                SetFrontWindow(Windows.Count > 0 ? Windows[Windows.Count - 1].Id : 0);
        }

        public void SetFrontWindow(int id)
        {
            if (id == FrontWindow)
                return;
            FrontWindow = id;
            FrontWindowChanged?.Invoke(Windows.FirstOrDefault(x => x.Id == id));
        }

        /// <summary>Selects (add) or deselects rows of a table, as a click or a Select statement does.</summary>
        public void Select(string table, IList<int> rows, bool add)
        {
            if (!string.Equals(SelectionTable, table, StringComparison.OrdinalIgnoreCase))
            {
                ClearSelection();
                SelectionTable = table == null ? null : Table(table).Name;
            }
            foreach (int r in rows)
                if (add && !Selection.Contains(r)) Selection.Add(r);
                else if (!add) Selection.Remove(r);
            int selType = rows.Count == 1 ? (add ? 1 : 2) : (add ? 3 : 4);
            SelectionChanged?.Invoke(selType, Selection.Count, rows.Count == 1 ? rows[0] : 0, SelectionTable);
        }

        public void ClearSelection()
        {
            if (Selection.Count == 0)
                return;
            var old = Selection.ToList();
            Selection.Clear();
            SelectionChanged?.Invoke(old.Count == 1 ? 2 : 4, 0, old.Count == 1 ? old[0] : 0, SelectionTable);
        }

        public MbMenu Menu(string name)
        {
            MbMenu m = Menus.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            if (m == null)
                throw new MbError(348, "Menu " + name + " not found.");
            return m;
        }

        public MbMenuItem MenuItem(int id)
        {
            MbMenuItem item = Menus.SelectMany(m => m.Items).FirstOrDefault(i => i.Id == id && !i.Line);
            if (item == null)
                throw new MbError(348, "Menu item " + id + " not found.");
            return item;
        }

        public void AddItem(string menu, MbMenuItem item, bool create = false)
        {
            MbMenu m = create ? Menus.FirstOrDefault(x => string.Equals(x.Name, menu, StringComparison.OrdinalIgnoreCase)) : Menu(menu);
            if (m != null && create)
                m.Items.Clear(); // Create Menu redefines the menu
            else if (m == null)
                Menus.Add(m = new MbMenu { Name = menu });
            m.Items.Add(item);
            MenusChanged?.Invoke();
        }

        /// <summary>Evaluates one command of the engine (MiHost.EvalCommand): its type and parameters.</summary>
        public object Eval(string cmdType, string[] prms)
        {
            Func<string[], object> handler;
            // Only command types that have a handler in commands are answered, and any other type
            // throws. MapInfo Pro itself evaluates any MapBasic function or statement it knows.
            if (!commands.TryGetValue(cmdType, out handler))
                throw new MbError(-3, "Sub or function " + cmdType + " is not defined.");
            return handler(prms);
        }

        readonly Dictionary<string, Func<string[], object>> commands =
            new Dictionary<string, Func<string[], object>>(StringComparer.OrdinalIgnoreCase);
    }
}
