using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using DaldaTix.MifStyle;
using SmartPanelsRes.Properties;

// begin namespace RalveVio
namespace RalveVio
{
//class section ----------------------------------------------------------------

/// <summary>
/// <HTML>
/// Методы Map Basic, доступные плагинам через MiHost.MB.
/// </HTML>
/// </summary>
/// <remarks>
/// Every member writes MapBasic (or names an sp_ procedure of the SmartPanels MBX) and runs it
/// through MiHost.EvalCommand. Statements go with the command type "mb"; expressions are
/// evaluated with "mbi", "mbf", "mbs" or "mbl", which name the MapBasic type of the result
/// (Integer, Float, String, Logical). An expression may follow a statement as
/// "statement retval=expression". The menu methods differ between the host flavours and are
/// abstract here.
/// </remarks>
public abstract class MbCommands
{
    #region Static
    /// <summary>
    /// Numbers in MapBasic text always use the point as the decimal separator.
    /// </summary>
    public static readonly NumberFormatInfo formatInfo = CultureInfo.InvariantCulture.NumberFormat;

    /// <summary>
    /// Lifts the per-parameter length limit of MiHost.EvalCommand (e.g. for long metadata values).
    /// </summary>
    public static bool AllowLongCmd
    {
        get { return MiHost._allowLongCmd; }
        set { MiHost._allowLongCmd = value; }
    }

    /// <summary>
    /// <HTML>
    /// Имя меню SmartPanels.
    /// </HTML>
    /// </summary>
    public static string MenuNameSmartPanels
    {
        get { return Resources.SmartPanelsMenuName; }
    }

    /// <summary>
    /// A MapBasic string literal: the text in double quotes, inner quotes doubled.
    /// </summary>
    protected static string Quote(string s)
    {
        return "\"" + (s ?? "").Replace("\"", "\"\"") + "\"";
    }
    #endregion

    #region Nested types
    /// <summary>
    /// Standard menus of the host. The flavours map them to the host's own menus.
    /// </summary>
    public enum StandardMenu
    {
        mnuFile, mnuEdit, mnuQuery, mnuTools, mnuOptions, mnuWindow, mnuHelp, mnuBrowse, mnuMap,
        mnuLayout, mnuGraph, mnuMapBasic, mnuRedistrict, mnuObjects, mnuTable, mnuLegend, mnuWindow3D,
        ctxMap, ctxMapper, ctxBrowser, ctxLayout, ctxGraph, ctxMessage, ctxRedistrict, ctxLegend,
        ctxLegacyLegend, ctx3DMap, ctxDesktop, ctxToolBar, ctxStaticTextTool, ctxFrameTool
    }

    /// <summary>
    /// A keyboard shortcut of a menu item: a modifier and a key code (System.Windows.Forms.Keys).
    /// </summary>
    public struct MenuItemShortcut
    {
        public enum ModifierKey { ModNone = 0, ModCtrl, ModAlt, ModShift }

        public ModifierKey mk;
        public byte key;

        public static readonly MenuItemShortcut None = new MenuItemShortcut();

        public static MenuItemShortcut CreateShortcut(ModifierKey mk, byte key)
        {
            return new MenuItemShortcut { mk = mk, key = key };
        }

        public static bool operator ==(MenuItemShortcut a, MenuItemShortcut b)
        {
            return a.mk == b.mk && a.key == b.key;
        }

        public static bool operator !=(MenuItemShortcut a, MenuItemShortcut b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is MenuItemShortcut && this == (MenuItemShortcut)obj;
        }

        public override int GetHashCode()
        {
            return ((int)mk << 8) | key;
        }
    }

    /// <summary>
    /// A menu item to be added. The id is written back by the methods that add it.
    /// </summary>
    public class MenuItem
    {
        public int id;
        public string itemName;
        public bool isMenuLine;
        public bool bEnabled = true;
        public bool isCheckable;
        public bool bChecked;
        /// <summary>
        /// When set, a checkable item shows this text while checked and uncheckedString otherwise,
        /// instead of a check mark.
        /// </summary>
        public string checkedString;
        public string uncheckedString;
        public MenuItemShortcut shortcut = MenuItemShortcut.None;

        public static MenuItem CreateMenuItem(string itemName)
        {
            return new MenuItem { itemName = itemName };
        }

        public static MenuItem CreateMenuItemCheckable(string itemName, bool bChecked, bool bEnabled, MenuItemShortcut shortcut, bool isMenuLine)
        {
            return new MenuItem
            {
                itemName = itemName, isCheckable = true, bChecked = bChecked, bEnabled = bEnabled,
                shortcut = shortcut, isMenuLine = isMenuLine
            };
        }

        public static MenuItem CreateMenuLine()
        {
            return new MenuItem { isMenuLine = true };
        }
    }

    /// <summary>
    /// A column of a MapInfo table (MapBasic ColumnInfo).
    /// </summary>
    public class MiColumnInfo
    {
        /// <summary>
        /// MapBasic column types (COL_TYPE_*). Memo has no MapBasic code: ColumnInfo never returns it.
        /// </summary>
        public enum MbColumnType
        {
            Character = 1, Decimal = 2, Float = 3, Integer = 4, SmallInteger = 5, Date = 6,
            Logical = 7, Graphic = 8, LargeInteger = 9, Time = 37, MiDateTime = 38, Memo = 100
        }

        public MiColumnInfo(string columnName, MbColumnType columnType, int width, int decplaces, bool isEditable)
        {
            ColumnName = columnName;
            ColumnType = columnType;
            Width = width;
            Decplaces = decplaces;
            IsEditable = isEditable;
        }

        public string ColumnName { get; private set; }
        public MbColumnType ColumnType { get; private set; }
        /// <summary>Width of a Character or Decimal column, else 0.</summary>
        public int Width { get; private set; }
        /// <summary>Decimal places of a Decimal column, else 0.</summary>
        public int Decplaces { get; private set; }
        public bool IsEditable { get; private set; }
    }

    /// <summary>
    /// An object found at a point of a map window: its table, its row and the table's file
    /// (empty for a query table).
    /// </summary>
    public class MiPointData
    {
        public MiPointData(string tabName, string tableName, int rowID)
        {
            TabName = tabName;
            TableName = tableName;
            RowID = rowID;
        }

        public string TabName { get; private set; }
        public string TableName { get; private set; }
        public int RowID { get; private set; }
    }

    /// <summary>
    /// A document window of the host (id, title, MapBasic WIN_* type).
    /// </summary>
    public class MiWindowInfo
    {
        /// <summary>Window types to list (MapBasic WIN_* codes).</summary>
        public enum WindowTypeFilter { Mapper = 1 }

        public MiWindowInfo(int windowID, string windowName, int windowType)
        {
            WindowID = windowID;
            WindowName = windowName;
            WindowType = windowType;
        }

        public int WindowID { get; private set; }
        public string WindowName { get; private set; }
        public int WindowType { get; private set; }

        public override string ToString()
        {
            return WindowName;
        }
    }

    /// <summary>
    /// What GetTables lists: the tables that pass the filter, with the TableInfo columns asked for.
    /// </summary>
    public class GetTablesParameters
    {
        /// <summary>TableInfo attributes (TAB_INFO_* codes) returned as columns.</summary>
        public enum TableInfoColumns
        {
            TAB_INFO_NAME = 1,
            TAB_FILE = 19
        }

        /// <summary>Table types (TAB_TYPE_*).</summary>
        public enum TAB_INFO_TYPE
        {
            TAB_TYPE_BASE = 1, TAB_TYPE_RESULT = 2, TAB_TYPE_VIEW = 3, TAB_TYPE_LINKED = 5
        }

        /// <summary>
        /// A MapBasic logical expression on a table; {0} stands for the table number.
        /// </summary>
        public class TableCondition
        {
            TableCondition(string expression)
            {
                Expression = expression;
            }

            public string Expression { get; private set; }

            public static TableCondition TAB_INFO_TEMP(bool temp)
            {
                return new TableCondition((temp ? "" : "Not ") + "TableInfo({0}, 7)");
            }

            public static TableCondition TAB_INFO_TYPE(GetTablesParameters.TAB_INFO_TYPE type)
            {
                return new TableCondition("TableInfo({0}, 3) = " + ((int)type).ToString(formatInfo));
            }
        }

        /// <summary>
        /// A table passes when any of the conditions holds.
        /// </summary>
        public class TableFilter
        {
            public TableFilter(params TableCondition[] conditions)
            {
                Conditions = conditions;
            }

            public TableCondition[] Conditions { get; private set; }

            internal string GetExpression(int tableNum)
            {
                return string.Join(" Or ", Conditions.Select(c => "(" + string.Format(formatInfo, c.Expression, tableNum) + ")"));
            }
        }

        public GetTablesParameters(TableFilter filter, params TableInfoColumns[] columns)
        {
            Filter = filter;
            Columns = columns;
        }

        public TableFilter Filter { get; private set; }
        public TableInfoColumns[] Columns { get; private set; }
    }
    #endregion

    #region Evaluation
    /// <summary>
    /// <HTML>
    /// Выполняет оператор Map Basic.
    /// </HTML>
    /// </summary>
    public void EvalCommand(string command)
    {
        MiHost.EvalCommand("mb", command);
    }

    /// <summary>
    /// <HTML>
    /// Вычисляет целое выражение Map Basic.
    /// </HTML>
    /// </summary>
    public int EvalCommandI(string expression)
    {
        return Convert.ToInt32(MiHost.EvalCommand("mbi", expression), formatInfo);
    }

    /// <summary>
    /// <HTML>
    /// Вычисляет строковое выражение Map Basic.
    /// </HTML>
    /// </summary>
    public string EvalCommandS(string expression)
    {
        return Convert.ToString(MiHost.EvalCommand("mbs", expression), formatInfo);
    }

    /// <summary>
    /// <HTML>
    /// Вычисляет вещественное выражение Map Basic.
    /// </HTML>
    /// </summary>
    public double EvalCommandD(string expression)
    {
        return Convert.ToDouble(MiHost.EvalCommand("mbf", expression), formatInfo);
    }

    /// <summary>
    /// <HTML>
    /// Вычисляет логическое выражение Map Basic.
    /// </HTML>
    /// </summary>
    public bool EvalCommandB(string expression)
    {
        return Convert.ToBoolean(MiHost.EvalCommand("mbl", expression), formatInfo);
    }

    /// <summary>
    /// <HTML>
    /// Выполняет команду cmdType (например, процедуру sp_* MBX) в процессе MapInfo ID_mbx.
    /// </HTML>
    /// </summary>
    public object EvalCommandEx(int ID_mbx, string cmdType, params object[] prms)
    {
        return MiHost.EvalCommandEx(ID_mbx, cmdType, prms);
    }
    #endregion

    #region Tables
    /// <summary>
    /// The open tables that pass the filter: column TAB_INFO_NUM (table number) and one string
    /// column per requested TableInfo attribute, named after it.
    /// </summary>
    public DataTable GetTables(GetTablesParameters parameters)
    {
        var dt = new DataTable();
        dt.Columns.Add("TAB_INFO_NUM", typeof(int));
        foreach (var col in parameters.Columns)
            dt.Columns.Add(col.ToString(), typeof(string));

        int n = EvalCommandI("NumTables()");
        for (int i = 1; i <= n; i++)
        {
            if (parameters.Filter != null && !EvalCommandB(parameters.Filter.GetExpression(i)))
                continue;
            var row = dt.NewRow();
            row[0] = i;
            for (int c = 0; c < parameters.Columns.Length; c++)
                row[c + 1] = EvalCommandS(string.Format(formatInfo, "TableInfo({0}, {1})", i, (int)parameters.Columns[c]));
            dt.Rows.Add(row);
        }
        return dt;
    }

    /// <summary>
    /// The table's columns by name (case-insensitive), in table order.
    /// </summary>
    public Dictionary<string, MiColumnInfo> GetTableColumnsInfo(string tableName)
    {
        var res = new Dictionary<string, MiColumnInfo>(StringComparer.OrdinalIgnoreCase);
        string t = Quote(tableName);
        int n = EvalCommandI("TableInfo(" + t + ", 4)");
        for (int i = 1; i <= n; i++)
        {
            string c = t + ", \"COL" + i.ToString(formatInfo) + "\", ";
            string name = EvalCommandS("ColumnInfo(" + c + "1)");
            var type = (MiColumnInfo.MbColumnType)EvalCommandI("ColumnInfo(" + c + "3)");
            int width = 0, dec = 0;
            if (type == MiColumnInfo.MbColumnType.Character || type == MiColumnInfo.MbColumnType.Decimal)
                width = EvalCommandI("ColumnInfo(" + c + "4)");
            if (type == MiColumnInfo.MbColumnType.Decimal)
                dec = EvalCommandI("ColumnInfo(" + c + "5)");
            res.Add(name, new MiColumnInfo(name, type, width, dec, EvalCommandB("ColumnInfo(" + c + "7)")));
        }
        return res;
    }

    /// <summary>
    /// The values of one row by column name, as MBX procedure sp_GetTableRowData writes them.
    /// Null when the host returns nothing.
    /// </summary>
    public Dictionary<string, string> GetTableRowData(string tableName, int rowID)
    {
        var data = MiHost.EvalCommand("sp_GetTableRowData", tableName, rowID) as DataStringString[];
        if (data == null)
            return null;
        var res = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var d in data)
            res[d.s1] = d.s2;
        return res;
    }

    #region Table data with progress
    readonly Dictionary<int, KeyValuePair<Action<int>, Func<int, bool>>> progresses = new Dictionary<int, KeyValuePair<Action<int>, Func<int, bool>>>();
    int lastProgress;

    /// <summary>
    /// The values of the given column expressions for every row of the table, all as strings.
    /// MBX procedure sp_GetTableData reads the rows and reports through SetProgressMax and
    /// SetProgressVal under the indicator id it is given; when progress returns false it stops
    /// and the rows read so far are returned.
    /// </summary>
    public DataTable GetTableData(string tableName, Func<int, bool> progress, Action<int> progressMax, params string[] columns)
    {
        int pgs = ++lastProgress;
        progresses.Add(pgs, new KeyValuePair<Action<int>, Func<int, bool>>(progressMax, progress));
        try
        {
            var prms = new object[] { tableName, pgs }.Concat(columns).ToArray();
            return ToDataTable(columns, MiHost.EvalCommand("sp_GetTableData", prms) as string[], columns.Length);
        }
        finally
        {
            progresses.Remove(pgs);
        }
    }

    /// <summary>
    /// <HTML>
    /// Установка максимального значения в заданный индикатор.
    /// </HTML>
    /// </summary>
    public void SetProgressMax(int pgs, int max)
    {
        KeyValuePair<Action<int>, Func<int, bool>> p;
        if (progresses.TryGetValue(pgs, out p) && p.Key != null)
            p.Key(max);
    }

    /// <summary>
    /// <HTML>
    /// Установка текущего значения в заданный индикатор. Возвращает false, если чтение нужно прервать.
    /// </HTML>
    /// </summary>
    public bool SetProgressVal(int pgs, int val)
    {
        KeyValuePair<Action<int>, Func<int, bool>> p;
        if (!progresses.TryGetValue(pgs, out p))
            return false;
        return p.Value == null || p.Value(val);
    }
    #endregion

    /// <summary>
    /// <HTML>
    /// Значения колонок таблицы-справочника (строки).
    /// </HTML>
    /// </summary>
    public DataTable GetTableDictionary(string tableName, params string[] columns)
    {
        var data = MiHost.EvalCommand("sp_GetTableDictionary", new object[] { tableName, 0 }.Concat(columns).ToArray()) as string[];
        return ToDataTable(columns, data, columns.Length);
    }

    /// <summary>
    /// <HTML>
    /// Значения колонок таблицы-справочника и стиль объекта каждой строки (колонка Style,
    /// MiObjStyleBase или DBNull для строки без объекта).
    /// </HTML>
    /// </summary>
    public DataTable GetTableDictionarySt(string tableName, params string[] columns)
    {
        var data = MiHost.EvalCommand("sp_GetTableDictionary", new object[] { tableName, 1 }.Concat(columns).ToArray()) as string[];
        var dt = ToDataTable(columns, data, columns.Length + 1);
        var st = dt.Columns.Add("Style", typeof(object));
        int n = columns.Length + 1;
        for (int r = 0; r < dt.Rows.Count; r++)
        {
            string s = data[r * n + columns.Length];
            dt.Rows[r][st] = string.IsNullOrWhiteSpace(s) ? (object)DBNull.Value : MiObjStyleBase.ParseDbString(s);
        }
        return dt;
    }

    /// <summary>
    /// Rows of a flat row-major result, stride values per row; the first columns.Length values of
    /// each row fill the string columns.
    /// </summary>
    static DataTable ToDataTable(string[] columns, string[] data, int stride)
    {
        var dt = new DataTable();
        foreach (var c in columns)
            dt.Columns.Add(c, typeof(string));
        if (data != null)
            for (int i = 0; i + stride <= data.Length; i += stride)
                dt.Rows.Add(data.Skip(i).Take(columns.Length).ToArray());
        return dt;
    }

    /// <summary>
    /// <HTML>
    /// Базовая (картографируемая) таблица запроса или сама таблица.
    /// </HTML>
    /// </summary>
    public string GetMappableTable(string tableName)
    {
        return EvalCommandS("TableInfo(" + Quote(tableName) + ", 12)");
    }

    /// <summary>
    /// <HTML>
    /// Путь к tab-файлу таблицы (пусто для запроса).
    /// </HTML>
    /// </summary>
    public string GetTablePath(string tableName)
    {
        return EvalCommandS("TableInfo(" + Quote(tableName) + ", 19)");
    }

    /// <summary>
    /// <HTML>
    /// Открывает таблицу; pfx - дополнительные предложения оператора Open Table (например, "View Automatic"). Возвращает имя таблицы.
    /// </HTML>
    /// </summary>
    public string OpenTable(string path, string pfx)
    {
        EvalCommand("Open Table " + Quote(path) + (string.IsNullOrWhiteSpace(pfx) ? "" : " " + pfx));
        return EvalCommandS("TableInfo(0, 1)");
    }

    /// <summary>
    /// <HTML>
    /// Открывает таблицу с заданными режимами. Возвращает имя таблицы.
    /// </HTML>
    /// </summary>
    public string OpenTable(string path, bool readOnly, bool interactive, bool hide, bool noIndex)
    {
        return OpenTable(path, string.Join(" ", new[] {
            readOnly ? "ReadOnly" : null, interactive ? "Interactive" : null,
            hide ? "Hide" : null, noIndex ? "NoIndex" : null }.Where(s => s != null)));
    }

    /// <summary>
    /// <HTML>
    /// Связывает таблицу СУБД (запрос query через соединение hdbc) с tab-файлом tabPath и открывает её.
    /// </HTML>
    /// </summary>
    public void LinkTable(int hdbc, string query, string driver, bool isAutoKey, string tabPath)
    {
        EvalCommand(string.Format(formatInfo, "Server {0} Link Table {1} Toolkit {2} Into {3} File {4} Autokey {5}",
            hdbc, Quote(query), Quote(driver), System.IO.Path.GetFileNameWithoutExtension(tabPath), Quote(tabPath), isAutoKey ? "On" : "Off"));
    }

    /// <summary>
    /// <HTML>
    /// Регистрирует таблицу СУБД (запрос query через соединение hdbc) в tab-файле tabPath.
    /// </HTML>
    /// </summary>
    public void RegisterTable(int hdbc, string query, string driver, bool isAutoKey, string tabPath)
    {
        EvalCommand(string.Format(formatInfo, "Register Table {0} Type ODBC Connection Handle {1} Toolkit {2} Cache On Autokey {3} Table {4} Into {5}",
            Quote(System.IO.Path.GetFileNameWithoutExtension(tabPath)), hdbc, Quote(driver), isAutoKey ? "On" : "Off", Quote(query), Quote(tabPath)));
    }
    #endregion

    #region Metadata
    /// <summary>
    /// <HTML>
    /// Значение ключа метаданных таблицы ("" если ключа нет).
    /// </HTML>
    /// </summary>
    public string GetMeta(string tableName, string key)
    {
        return EvalCommandS("GetMetadata$(" + Quote(tableName) + ", " + Quote(key) + ")");
    }

    public void PutMeta(string tableName, string key, string value)
    {
        EvalCommand("Metadata Table " + tableName + " SetKey " + Quote(key) + " To " + Quote(value));
    }

    public void DelMeta(string tableName, string key)
    {
        EvalCommand("Metadata Table " + tableName + " Dropkey " + Quote(key));
    }

    /// <summary>
    /// <HTML>
    /// Применяет к слою таблицы оформление (тематику Shade), сохранённое в метаданных таблицы (процедура MBX sp_ShadeMeta).
    /// </HTML>
    /// </summary>
    public void ShadeMeta(string tableName)
    {
        MiHost.EvalCommand("sp_ShadeMeta", tableName);
    }
    #endregion

    #region Windows
    public void CreateMap(string tableName)
    {
        EvalCommand("Map From " + tableName);
    }

    public void CreateBrowser(string tableName)
    {
        EvalCommand("Browse * From " + tableName);
    }

    /// <summary>
    /// <HTML>
    /// Добавляет таблицу слоем в окно карты winID (0 - в активное окно).
    /// </HTML>
    /// </summary>
    public void AddMapLayer(int winID, string tableName, bool auto)
    {
        EvalCommand("Add Map" + (winID != 0 ? " Window " + winID.ToString(formatInfo) : "") + (auto ? " Auto" : "") + " Layer " + tableName);
    }

    /// <summary>
    /// <HTML>
    /// Открывает служебное окно MapInfo по коду WIN_* (например, 1002 - окно MapBasic).
    /// </HTML>
    /// </summary>
    public void OpenMiWindow(int winCode)
    {
        EvalCommand("Open Window " + winCode.ToString(formatInfo));
    }

    /// <summary>
    /// <HTML>
    /// Документные окна заданного типа.
    /// </HTML>
    /// </summary>
    public MiWindowInfo[] GetWindows(MiWindowInfo.WindowTypeFilter filter)
    {
        var res = new List<MiWindowInfo>();
        int n = EvalCommandI("NumWindows()");
        for (int i = 1; i <= n; i++)
        {
            int id = EvalCommandI("WindowID(" + i.ToString(formatInfo) + ")");
            int type = EvalCommandI("WindowInfo(" + id.ToString(formatInfo) + ", 3)");
            if (type == (int)filter)
                res.Add(new MiWindowInfo(id, EvalCommandS("WindowInfo(" + id.ToString(formatInfo) + ", 1)"), type));
        }
        return res.ToArray();
    }

    /// <summary>
    /// <HTML>
    /// Объекты в точке (x, y) окна карты winID.
    /// </HTML>
    /// </summary>
    public MiPointData[] GetPointData(int winID, double x, double y)
    {
        int n = EvalCommandI(string.Format(formatInfo, "SearchPoint({0}, {1}, {2})", winID, x, y));
        var res = new MiPointData[n];
        for (int i = 1; i <= n; i++)
        {
            string table = EvalCommandS("SearchInfo(" + i.ToString(formatInfo) + ", 1)");
            int row = EvalCommandI("SearchInfo(" + i.ToString(formatInfo) + ", 2)");
            res[i - 1] = new MiPointData(GetTablePath(table), table, row);
        }
        return res;
    }
    #endregion

    #region Objects and selection
    public void SelectRow(string tableName, int rowID)
    {
        EvalCommand("Select * From " + tableName + " Where RowID = " + rowID.ToString(formatInfo));
    }

    public void ClearSelection()
    {
        // M_QUERY_UNSELECT
        EvalCommand("Run Menu Command 304");
    }

    /// <summary>
    /// <HTML>
    /// Устанавливает стиль объекта строки rowID (процедура MBX sp_SetObjStyle получает стиль в виде пар ключ/значения).
    /// </HTML>
    /// </summary>
    public void SetObjStyle(string tableName, int rowID, MiObjStyleBase style)
    {
        MiHost.EvalCommand("sp_SetObjStyle", new object[] { tableName, rowID }.Concat(style.GetMBUpdateParams()).ToArray());
    }

    /// <summary>
    /// <HTML>
    /// Пересчитывает точку из системы координат oldCoordSys в newCoordSys (предложения "CoordSys ...").
    /// </HTML>
    /// </summary>
    public void TransferCoord(string oldCoordSys, double x, double y, string newCoordSys, out double newX, out double newY)
    {
        var p = (DataPoint)MiHost.EvalCommand("sp_TransferCoord", oldCoordSys, x, y, newCoordSys);
        newX = p.x;
        newY = p.y;
    }

    /// <summary>
    /// <HTML>
    /// Запускает приложение MapBasic или рабочий набор.
    /// </HTML>
    /// </summary>
    public void RunApplication(string path)
    {
        EvalCommand("Run Application " + Quote(path));
    }
    #endregion

    #region Menu
    public abstract int AddMenuItem(StandardMenu parentMenu, MenuItem mitem, string helpMessage = "");
    public abstract int AddMenuItem(string parentMenuName, MenuItem mitem, string helpMessage = "");
    public abstract void DelMenuItem(StandardMenu parentMenu, int menuItemId);
    public abstract void DelMenuItem(string parentMenuName, int menuItemId);
    public abstract int CreateMenuWithItem(string menuName, MenuItem mitem, string helpMessage = "");
    public abstract void CreateMenuWithSubmenu(string menuName, string subMenuName);
    public abstract void AddMenu(string subMenuName);
    public abstract void AddMenu(StandardMenu parentMenu, string subMenuName);
    public abstract void AddMenu(string parentMenuName, string subMenuName);
    public abstract void RemoveMenu(string subMenuName);
    public abstract void RemoveMenu(StandardMenu parentMenu, string subMenuName);
    public abstract void RemoveMenu(string parentMenuName, string subMenuName);
    public abstract void CheckMenuItem(int menuItemId, bool bChecked);
    public abstract void EnableMenuItem(int menuItemId, bool bEnabled);
    public abstract void RenameMenuItem(int menuItemId, string itemName);
    public abstract bool IsMenuItemEnabled(int menuItemId);
    public abstract bool IsMenuItemChecked(int menuItemId);
    public abstract void SetMenuIcon(StandardMenu menu, object icon);
    public abstract void SetMenuIcon(string menuName, object icon);
    public abstract void SetMenuItemIcon(int menuItemId, object icon);
    #endregion
}
//class section ------------------------------------------------------------

// end namespace RalveVio
}
