// begin namespace RalveVio
namespace RalveVio
{
//class section ----------------------------------------------------------------

internal class MBCommandsX64 : MbCommands
{
    /// <summary>
    /// The engine is read from NetClass on every access rather than stored, so each call reaches
    /// whichever EngineX64 NetClass holds at that moment. If it is null, every member throws
    /// NullReferenceException.
    /// </summary>
    private EngineX64 Engn { get { return NetClass.Engn; } } 

    #region Menu Methods Signature 1
    /// <summary>
    /// Add a menu item to a parent menu.
    /// </summary>
    /// <param name="parentMenu"></param>
    /// <param name="mitem"></param>
    /// <param name="helpMessage"></param>
    /// <returns></returns>
    public override int AddMenuItem(MbCommands.StandardMenu parentMenu, MbCommands.MenuItem mitem, string helpMessage)
    {
        // The id comes straight from the engine and is not recorded here, so callers must keep it
        // for the later calls that take a menuItemId.
        return Engn.AddMenuItem(parentMenu, mitem, helpMessage);
    }
    #endregion

    #region Menu Methods Signature 2
    /// <summary>
    /// Add a menu item to a parent menu.
    /// </summary>
    /// <param name="parentMenuName"></param>
    /// <param name="mitem"></param>
    /// <param name="helpMessage"></param>
    /// <returns></returns>
    public override int AddMenuItem(string parentMenuName, MbCommands.MenuItem mitem, string helpMessage)
    {
        // Same as the StandardMenu overload, but the parent is given by name. The name is passed
        // on as is, with no trimming and no check for null or empty.
        return Engn.AddMenuItem(parentMenuName, mitem, helpMessage);
    }
    #endregion

    #region DelMenuItem Signature 1
    /// <summary>
    /// Delete menu item.
    /// </summary>
    ///<param name="parentMenu"></param>
    ///<param name="menuItemId"></param>
    ///<returns></returns>
    public override void DelMenuItem(MbCommands.StandardMenu parentMenu, int menuItemId)
    {
        // No check is made that the id was ever returned by AddMenuItem; an unknown or already
        // deleted id reaches the engine unchanged.
        Engn.DelMenuItem(parentMenu, menuItemId);
    }
    #endregion

    #region DelMenuItem Signature 2
    /// <summary>
    /// Delete menu item.
    /// </summary>
    ///<param name="parentMenuName"></param>
    ///<param name="menuItemId"></param>
    ///<returns></returns>
    public override void DelMenuItem(string parentMenuName, int menuItemId)
    {
        Engn.DelMenuItem(parentMenuName, menuItemId);
    }
    #endregion

    #region CreateMenuWithItem MENU
    /// <summary>
    /// Create menu with item.
    /// </summary>
    /// <param name="menuName"></param>
    /// <param name="mitem"></param>
    /// <param name="helpMessage"></param>
    /// <returns></returns>
    public override int CreateMenuWithItem(string menuName, MbCommands.MenuItem mitem, string helpMessage)
    {
        // The engine's result is returned unchanged.
        return Engn.CreateMenuWithItem(menuName, mitem, helpMessage);
    }
    #endregion

    #region CreateMenuWithSubmenu menu
    /// <summary>
    /// Creates new menu with submenu.
    /// </summary>
    /// <param name="menuName"></param>
    /// <param name="subMenuName"></param>
    public override void CreateMenuWithSubmenu(string menuName, string subMenuName)
    {
        Engn.CreateMenuWithSubmenu(menuName, subMenuName);
    }
    #endregion

    #region AddMenu Signature 1
    /// <summary>
    /// Add a submenu to the main menu.
    /// </summary>
    /// <param name="subMenuName"></param>
    public override void AddMenu(string subMenuName)
    {
        // Only the submenu name is given, so choosing the parent is left to the engine.
        Engn.AddMenu(subMenuName);
    }
    #endregion

    #region AddMenu Signature 2
    /// <summary>
    /// Add submenu to parent menu.
    /// </summary>
    /// <param name="parentMenu"></param>
    /// <param name="subMenuName"></param>
    public override void AddMenu(MbCommands.StandardMenu parentMenu, string subMenuName)
    {
        Engn.AddMenu(parentMenu, subMenuName);
    }
    #endregion

    #region AddMenu Signature 3
    /// <summary>
    /// Add submenu to parent by name
    /// </summary>
    /// <param name="parentMenuName"></param>
    /// <param name="subMenuName"></param>
    public override void AddMenu(string parentMenuName, string subMenuName)
    {
        Engn.AddMenu(parentMenuName, subMenuName);
    }
    #endregion

    #region RemoveMenu Signature 1
    /// <summary>
    /// Remove a submenu
    /// </summary>
    /// <param name="subMenuName"></param>
    public override void RemoveMenu(string subMenuName)
    {
        Engn.RemoveMenu(subMenuName);
    }
    #endregion

    #region RemoveMenu Signature 2
    /// <summary>
    /// Remove a submenu
    /// </summary>
    /// <param name="parentMenu"></param>
    /// <param name="subMenuName"></param>
    public override void RemoveMenu(MbCommands.StandardMenu parentMenu, string subMenuName)
    {
        Engn.RemoveMenu(parentMenu, subMenuName);
    }
    #endregion

    #region RemoveMenu Signature 3
    /// <summary>
    /// Remove submenu
    /// </summary>
    /// <param name="parentMenuName"></param>
    /// <param name="subMenuName"></param>
    public override void RemoveMenu(string parentMenuName, string subMenuName)
    {
        // Both names are passed through untouched, so any matching rules on them belong to the
        // engine.
        Engn.RemoveMenu(parentMenuName, subMenuName);
    }
    #endregion

    #region CheckMenuItem menu
    /// <summary>
    /// Check/uncheck menu item.
    /// </summary>
    /// <param name="menuItemId"></param>
    /// <param name="bChecked"></param>
    public override void CheckMenuItem(int menuItemId, bool bChecked)
    {
        // This class keeps no menu state, so IsMenuItemChecked reports whatever the engine holds
        // after this call.
        Engn.CheckMenuItem(menuItemId, bChecked);
    }
    #endregion

    #region EnableMenuItem menu
    /// <summary>
    /// Enable/disable menu item.
    /// </summary>
    /// <param name="menuItemId"></param>
    /// <param name="bEnabled"></param>
    public override void EnableMenuItem(int menuItemId, bool bEnabled)
    {
        // As with checking, the enabled flag is stored only by the engine.
        Engn.EnableMenuItem(menuItemId, bEnabled);
    }
    #endregion

    #region RenameMenuItem menu
    /// <summary>
    /// Rename menu item.
    /// </summary>
    /// <param name="menuItemId"></param>
    /// <param name="itemName"></param>
    public override void RenameMenuItem(int menuItemId, string itemName)
    {
        Engn.RenameMenuItem(menuItemId, itemName);
    }
    #endregion

    #region IsMenuItemEnabled menu
    /// <summary>
    /// Returns whether (virtually) the menu item is enabled.
    /// </summary>
    /// <param name="menuItemId"></param>
    /// <returns></returns>
    public override bool IsMenuItemEnabled(int menuItemId)
    {
        // The answer is read from the engine each time; nothing is cached here.
        return Engn.IsMenuItemEnabled(menuItemId);
    }
    #endregion

    #region IsMenuItemChecked menu
    /// <summary>
    /// Returns whether (virtually) the menu item is checked.
    /// </summary>
    /// <param name="menuItemId"></param>
    /// <returns></returns>
    public override bool IsMenuItemChecked(int menuItemId)
    {
        return Engn.IsMenuItemChecked(menuItemId);
    }
    #endregion

    #region SetMenuIcon ICON
    /// <summary>
    /// Set menu icon.
    /// </summary>
    public override void SetMenuIcon(MbCommands.StandardMenu menu, object icon)
    {
        // The icon is typed as object and is not converted here, so the caller must supply a type
        // the engine accepts.
        Engn.SetMenuIcon(menu, icon);
    }
    #endregion

    #region SetMenuIcon ICON
    /// <summary>
    /// Set menu icon.
    /// </summary>
    /// <param name="menuName"></param>
    /// <param name="icon"></param>
    public override void SetMenuIcon(string menuName, object icon)
    {
        Engn.SetMenuIcon(menuName, icon);
    }
    #endregion

    #region SetMenuItemIcon ICON
    /// <summary>
    /// Set menu item icon.
    /// </summary>
    /// <param name="menuItemId"></param>
    /// <param name="icon"></param>
    public override void SetMenuItemIcon(int menuItemId, object icon)
    {
        Engn.SetMenuItemIcon(menuItemId, icon);
    }
    #endregion


}
//class section ------------------------------------------------------------

// end namespace RalveVio
}
