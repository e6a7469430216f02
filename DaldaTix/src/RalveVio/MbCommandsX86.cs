/*
 * Sends the host's menu changes as MapBasic command text. Adding an item goes through AddItem: it
 * takes the next id from lastID, builds the item text with ItemText and calls the named MBX
 * procedure with the menu name, text, id and help text. It stores the id in the MenuItem and, for
 * a checked item, sends a separate check command. The other methods build Alter Menu or Create
 * Menu text with Quote and pass it to EvalCommand. Overloads that take a StandardMenu resolve it
 * with MenuName and do nothing when it gives null.
 */
using System.Windows.Forms;

using SmartPanelsRes.Properties;

// begin namespace RalveVio.Mb
namespace RalveVio.Mb
{
//class section ----------------------------------------------------------------

/// <summary>
/// The 32-bit host flavour. Its menus are the host's MapBasic menus: items are added by the MBX
/// procedures sp_CreateMenuWithItem and sp_AddMenuItem, which give each item the MBX's menu
/// handler (it raises the menu event with the item id); the rest is plain Alter Menu.
/// </summary>
internal class MbCommandsX86 : MbCommands
{
    /// <summary>
    /// Item ids given out by this instance; MiHost makes a new instance for every engine start.
    /// </summary>
    private int lastID = 5200;

    #region Helpers
    /// <summary>
    /// The host's name of a standard menu, or null for one that has no MapBasic name here.
    /// </summary>
    private static string MenuName(StandardMenu menu)
    {
        // Any StandardMenu value not listed here falls to the default case and gives null. The
        // context menus use fixed shortcut-menu names, not names from resources.
        switch (menu)
        {
            case StandardMenu.mnuFile: return Resources.mnuFile;
            case StandardMenu.mnuEdit: return Resources.mnuEdit;
            case StandardMenu.mnuQuery: return Resources.mnuQuery;
            case StandardMenu.mnuTools: return Resources.mnuTools;
            case StandardMenu.mnuOptions: return Resources.mnuOptions;
            case StandardMenu.mnuWindow: return Resources.mnuWindow;
            case StandardMenu.mnuHelp: return Resources.mnuHelp;
            case StandardMenu.mnuBrowse: return Resources.mnuBrowse;
            case StandardMenu.mnuMap: return Resources.mnuMap;
            case StandardMenu.mnuLayout: return Resources.mnuLayout;
            case StandardMenu.mnuGraph: return Resources.mnuGraph;
            case StandardMenu.mnuMapBasic: return Resources.mnuMapBasic;
            case StandardMenu.mnuRedistrict: return Resources.mnuRedistrict;
            case StandardMenu.mnuObjects: return Resources.mnuObjects;
            case StandardMenu.mnuTable: return Resources.mnuTable;
            case StandardMenu.mnuLegend: return Resources.mnuLegend;
            case StandardMenu.mnuWindow3D: return Resources.mnuWindow3D;
            case StandardMenu.ctxMap: return "DefaultShortcut";
            case StandardMenu.ctxMapper: return "MapperShortcut";
            case StandardMenu.ctxBrowser: return "BrowserShortcut";
            case StandardMenu.ctxLayout: return "LayoutShortcut";
            case StandardMenu.ctxMessage: return "CmdShortcut";
            case StandardMenu.ctxRedistrict: return "RedistrictShortcut";
            case StandardMenu.ctxLegend: return "LegendDesignerShortcut";
            case StandardMenu.ctx3DMap: return "3DMapShortcut";
            default: return null;
        }
    }

    /// <summary>
    /// The MapBasic menu item text: "(-" for a line, "(" before a disabled item, "!" before a
    /// checkable one (with "checked^unchecked" texts when given), and the accelerator as
    /// "\tCtrl+T/W^T" (^ Ctrl, % Alt, # Shift).
    /// </summary>
    private static string ItemText(MenuItem mitem)
    {
        // A line returns early, so its name, state and accelerator are ignored. Example: a
        // disabled checkable item with texts "Hide"/"Show" and Ctrl+S gives
        // "(!Hide^Show\tCtrl+S/W^S", because "(" is put in front after "!".
        if (mitem.isMenuLine)
            return "(-";
        string s = mitem.itemName;
        if (mitem.isCheckable)
            s = "!" + (string.IsNullOrWhiteSpace(mitem.checkedString) ? s : mitem.checkedString + "^" + mitem.uncheckedString);
        if (!mitem.bEnabled)
            s = "(" + s;
        if (mitem.shortcut != MenuItemShortcut.None)
        {
            // The key code is cast to Keys so that its enum name becomes the text shown, for
            // example S.
            string key = ((Keys)mitem.shortcut.key).ToString();
            switch (mitem.shortcut.mk)
            {
                case MenuItemShortcut.ModifierKey.ModCtrl: s += "\tCtrl+" + key + "/W^" + key; break;
                case MenuItemShortcut.ModifierKey.ModAlt: s += "\tAlt+" + key + "/W%" + key; break;
                case MenuItemShortcut.ModifierKey.ModShift: s += "\tShift+" + key + "/W#" + key; break;
                // Any other modifier value adds the key with no modifier sign.
                default: s += "\t" + key + "/W" + key; break;
            }
        }
        return s;
    }

    /// <summary>
    /// Returns -1 for a null menu name without using up an id or calling the host. Otherwise it
    /// returns the new id, which is also written into mitem.id.
    /// </summary>
    private int AddItem(string procedure, string menuName, MenuItem mitem, string helpMessage)
    {
        if (menuName == null)
            return -1;
        // Pre-increment, so the first item of an instance gets 5201 and ids never repeat within
        // the instance.
        int id = ++lastID;
        MiHost.EvalCommand(procedure, menuName, ItemText(mitem), id, helpMessage);
        mitem.id = id;
        // The item text carries no checked state, so a checked item is checked by a separate Alter
        // Menu Item command after it is created.
        if (mitem.isCheckable && mitem.bChecked)
            CheckMenuItem(id, true);
        return id;
    }
    #endregion

    #region Menu methods
    public override int AddMenuItem(StandardMenu parentMenu, MenuItem mitem, string helpMessage)
    {
        return AddItem("sp_AddMenuItem", MenuName(parentMenu), mitem, helpMessage);
    }

    public override int AddMenuItem(string parentMenuName, MenuItem mitem, string helpMessage)
    {
        return AddItem("sp_AddMenuItem", parentMenuName, mitem, helpMessage);
    }

    /// <summary>
    /// Does nothing when the standard menu has no MapBasic name.
    /// </summary>
    public override void DelMenuItem(StandardMenu parentMenu, int menuItemId)
    {
        string name = MenuName(parentMenu);
        if (name != null)
            DelMenuItem(name, menuItemId);
    }

    public override void DelMenuItem(string parentMenuName, int menuItemId)
    {
        // The id is formatted with formatInfo so that the number text does not depend on the
        // current culture.
        EvalCommand("Alter Menu " + Quote(parentMenuName) + " Remove ID " + menuItemId.ToString(formatInfo));
    }

    public override int CreateMenuWithItem(string menuName, MenuItem mitem, string helpMessage)
    {
        return AddItem("sp_CreateMenuWithItem", menuName, mitem, helpMessage);
    }

    public override void CreateMenuWithSubmenu(string menuName, string subMenuName)
    {
        // The submenu name is both the item text and the menu that the item opens.
        EvalCommand("Create Menu " + Quote(menuName) + " As " + Quote(subMenuName) + " As " + Quote(subMenuName));
    }

    public override void AddMenu(string subMenuName)
    {
        // Puts the menu on the top-level menu bar, not inside another menu.
        EvalCommand("Alter Menu Bar Add " + Quote(subMenuName));
    }

    public override void AddMenu(StandardMenu parentMenu, string subMenuName)
    {
        string name = MenuName(parentMenu);
        if (name != null)
            AddMenu(name, subMenuName);
    }

    public override void AddMenu(string parentMenuName, string subMenuName)
    {
        // As in CreateMenuWithSubmenu, the added item has the submenu's name and opens that menu.
        EvalCommand("Alter Menu " + Quote(parentMenuName) + " Add " + Quote(subMenuName) + " As " + Quote(subMenuName));
    }

    public override void RemoveMenu(string subMenuName)
    {
        EvalCommand("Alter Menu Bar Remove " + Quote(subMenuName));
    }

    public override void RemoveMenu(StandardMenu parentMenu, string subMenuName)
    {
        string name = MenuName(parentMenu);
        if (name != null)
            RemoveMenu(name, subMenuName);
    }

    public override void RemoveMenu(string parentMenuName, string subMenuName)
    {
        EvalCommand("Alter Menu " + Quote(parentMenuName) + " Remove " + Quote(subMenuName));
    }

    public override void CheckMenuItem(int menuItemId, bool bChecked)
    {
        // Works by id alone, so no parent menu name is needed.
        EvalCommand("Alter Menu Item ID " + menuItemId.ToString(formatInfo) + (bChecked ? " Check" : " Uncheck"));
    }

    public override void EnableMenuItem(int menuItemId, bool bEnabled)
    {
        EvalCommand("Alter Menu Item ID " + menuItemId.ToString(formatInfo) + (bEnabled ? " Enable" : " Disable"));
    }

    public override void RenameMenuItem(int menuItemId, string itemName)
    {
        EvalCommand("Alter Menu Item ID " + menuItemId.ToString(formatInfo) + " Text " + Quote(itemName));
    }

    public override bool IsMenuItemEnabled(int menuItemId)
    {
        // MENUITEM_INFO_ENABLED
        return EvalCommandB("MenuItemInfoByID(" + menuItemId.ToString(formatInfo) + ", 1)");
    }

    public override bool IsMenuItemChecked(int menuItemId)
    {
        // MENUITEM_INFO_CHECKED
        return EvalCommandB("MenuItemInfoByID(" + menuItemId.ToString(formatInfo) + ", 2)");
    }

    // The menus of the 32-bit host carry no icons.
    public override void SetMenuIcon(StandardMenu menu, object icon) { }
    public override void SetMenuIcon(string menuName, object icon) { }
    public override void SetMenuItemIcon(int menuItemId, object icon) { }
    #endregion
}
//class section ------------------------------------------------------------

// end namespace RalveVio.Mb
}
