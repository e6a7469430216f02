/*
 * Hosts the add-in inside the 64-bit host's WPF main window, reaching the host's docking manager,
 * ribbon, context menus and MapBasic programs through reflection. The constructor finds the host
 * assemblies, hooks activation and docking events, builds a ribbon group with two drop-down
 * buttons, and wires one routed command that every menu item and key binding uses; Init then adds
 * the settings item. Menu calls build a tree of SPMenuMenu and SPMenuItem wrappers, indexed by
 * name and by id, and NormalizeMenu reshapes that tree after each change. Docking events feed
 * debounce timers that raise AppearChanged and front-window notices, Win64Panel shows WinForms
 * controls as docked panes, and Dispose unhooks the events and removes the added UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using DevExpress.XtraBars.Alerter;
using System.Windows.Controls;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Windows.Threading;
using System.ComponentModel;

namespace RalveVio
{
    /// <summary>
    /// Engine for the 64-bit host, reached by the nested types through NetClass.Engn; its
    /// reflection lookups assume the host's internal member names, and the constructor turns any
    /// failure into an "Unknown MapInfo version." exception.
    /// </summary>
    internal class EngineX64 : Engine
    {
        #region Unmanaged
        /// <summary>
        /// Assembly of the main window's own type; it is kept but no shown code reads it again.
        /// </summary>
        private Assembly ass_mip;
        /// <summary>
        /// Assembly that declares the HostDockingManager property's type; host types such as
        /// MapInfoProApplication and NativeHandleContractInsulator, and the wrapper type tables,
        /// are resolved from it.
        /// </summary>
        private Assembly ass_mit;
        /// <summary>
        /// Assembly of the main window's base type; it is only used to find the RibbonAdorner type,
        /// whose base type's assembly becomes ass_ssw.
        /// </summary>
        private Assembly ass_stw;
        /// <summary>
        /// Assembly that supplies the DropDownButtonAdv, DropDownMenuGroup and DropDownMenuItem
        /// controls; SPMenuMenu and SPMenuItem read it through NetClass.Engn, so it must be loaded
        /// before any menu wrapper is built.
        /// </summary>
        private Assembly ass_ssw;
        /// <summary>
        /// Host application object read from the main window's private Application field; it
        /// registers the custom tool, evaluates MapBasic commands and supplies the context menus.
        /// </summary>
        private object miApp;
        private object miPApp;
        private object miDockingManager;
        private FrameworkElement dockingManager;
        private object mnu_cntxt;
        private SPMenuMenu gmnuPnls;
        private SPMenuMenu gmnuMenu;
        private ContentControl mnuPnls_adv;
        private ContentControl mnuMenu_adv;
        /// <summary>
        /// MapBasic program objects keyed by engine id: -1 holds the program that was current at
        /// construction, and regMbx adds positive ids 1, 2, 3 and so on.
        /// </summary>
        private Dictionary<int, object> MBXs = new Dictionary<int, object>();
        /// <summary>
        /// Maps a caller's uid to its id in MBXs; each uid can hold at most one id, and regMbx
        /// refuses duplicates.
        /// </summary>
        private Dictionary<string, int> MBX_UIDs = new Dictionary<string, int>();
        /// <summary>
        /// Last id handed out by regMbx; it only grows while the engine lives, so ids of
        /// unregistered programs are not reused.
        /// </summary>
        private int MBX_cnt = 0;
        /// <summary>
        /// Id returned by RegisterCustomTool; -1 until registration succeeds, and Dispose and
        /// SetToolButton act only when it is positive.
        /// </summary>
        private int tool_id = -1;
        /// <summary>
        /// Id of the settings menu item created by Init; 0 means Init has not run, which
        /// NormalizeMenu checks before touching the item.
        /// </summary>
        private int id_mnuProp = 0;
        /// <summary>
        /// Id of the separator kept just above the settings item; it is created with the item but
        /// only placed in the menu by NormalizeMenu.
        /// </summary>
        private int id_mnuPropSep = 0;
        private RalveVio.Win64.IRibbon_wrapped ribbon; private RalveVio.Win64.IRibbonControlGroup_wrapped group; private ItemsControl _sp_rgroup;
        /// <summary>
        /// Seed for menu ids; CreateMenuItem pre-decrements it, so the first item gets -5201, the
        /// next -5202, and ids stay negative and unique until Dispose resets the seed.
        /// </summary>
        private int beginID = -5200;
        #endregion
        /// <summary>
        /// User and standard submenus keyed by header text, ignoring case; the root menu and the
        /// Panels menu are never stored here and are matched by name in GetExistingMenu.
        /// </summary>
        private Dictionary<string, SPMenuMenu> menus;
        /// <summary>
        /// Every created item and separator keyed by its negative id, which is the id callers pass
        /// back to check, enable, rename or delete.
        /// </summary>
        private Dictionary<int, SPMenuBase> mitems;
        /// <summary>
        /// Used only as a case-insensitive set of the standard menu names; the values are always
        /// null.
        /// </summary>
        private Dictionary<string, string> stMenus;
        private CommandBinding cmd_binding;
        /// <summary>
        /// One command shared by every menu item and keyboard binding; it is static so the nested
        /// SPMenuItem can build input bindings with it, and Dispose sets it to null.
        /// </summary>
        public static RoutedCommand SPMenuCommand;

        /// <summary>
        /// Tracks whether the application is in the foreground, so activation notices reach the
        /// host only on a real change.
        /// </summary>
        bool isApplicationActive = false;

        private MenuItem mi_settings;
        private Button btn;
        /// <summary>
        /// The icon images are loaded once from XAML resources when the engine is created, before
        /// the constructor body runs.
        /// </summary>
        private readonly DrawingImage img_sp_pnls = (DrawingImage)Application.LoadComponent(new Uri("SmartPanelsRes;component/images/SP_PNLS_16.xaml", UriKind.Relative));
        private readonly DrawingImage img_sp_menu = (DrawingImage)Application.LoadComponent(new Uri("SmartPanelsRes;component/images/SP_MENU_16.xaml", UriKind.Relative));
        private readonly DrawingImage img_sp = (DrawingImage)Application.LoadComponent(new Uri("SmartPanelsRes;component/images/SP_16.xaml", UriKind.Relative));
        /// <summary>
        /// Default pane icon for Win64Panel, wrapped in a brush because the docking manager's
        /// SetIcon receives a Brush.
        /// </summary>
        private readonly ImageBrush img_sp_doc = new ImageBrush((DrawingImage)Application.LoadComponent(new Uri("SmartPanelsRes;component/images/SP_Doc_16.xaml", UriKind.Relative)));

        public Window Wnd { get; private set; }
        /// <summary>
        /// The 64-bit host has no MDI client window: document windows dock in the main window's
        /// docking manager, so there is no handle to give.
        /// </summary>
        internal IntPtr MdihWnd { get { return IntPtr.Zero; } }

        /// <summary>
        /// Every step relies on the previous ones: the assemblies must be found before any wrapper
        /// types load, miPApp must be set before GetCurMBProgramm runs, and the timers are created
        /// last. Until the timers exist, the docking handlers find them null and do nothing.
        /// </summary>
        public EngineX64(System.IntPtr mainhWnd, System.IntPtr hModule, int selCnt, string selTableName)
            : base(mainhWnd, hModule, selCnt, selTableName)
        {
            try
            {
                // The wait cursor is restored when the block ends, whether construction succeeds
                // or throws.
                using (WaitCursor wc = new WaitCursor())
                {
                    Wnd = Application.Current.MainWindow;

                    ass_mip = Wnd.GetType().Assembly;
                    // The property's declared type, not the runtime type of its value, picks the
                    // assembly that declares the host types.
                    ass_mit = Wnd.GetType().GetProperty("HostDockingManager", BindingFlags.Instance | BindingFlags.Public).PropertyType.Assembly;
                    ass_stw = Wnd.GetType().BaseType.Assembly;
                    ass_ssw = ass_stw.GetType("Syncfusion.Windows.Tools.Controls.RibbonAdorner").BaseType.Assembly;

                    // Both wrapper type tables are filled from ass_mit; the WindowInfo_wrapped
                    // checks in the docking handlers and in RegisterPanel read NewTypes from the
                    // second table.
                    RalveVio.Win64.__TypeHolder.LoadTypes(ass_mit);
                    RalveVio.Win64.WindowListWrapped.__TypeHolder.LoadTypes(ass_mit);

                    // Starts in step with the real foreground state, so the first Activated or
                    // Deactivated event that matches it is ignored.
                    isApplicationActive = Win32Api.GetForegroundWindow() == Process.GetCurrentProcess().MainWindowHandle;
                    Application.Current.Activated += new EventHandler(Current_Activated);
                    Application.Current.Deactivated += new EventHandler(Current_Deactivated);

                    miDockingManager = Wnd.GetType().GetProperty("HostDockingManager").GetValue(Wnd, null);
                    // The wrapped docking manager sits in a private field; it is the object whose
                    // events and static helpers the rest of the class uses.
                    dockingManager = (FrameworkElement)miDockingManager.GetType().GetField("_dockingManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(miDockingManager);
                    miPApp = ass_mit.GetType("MapInfo.Types.MapInfoProApplication").GetProperty("Instance", BindingFlags.Static | BindingFlags.Public).GetValue(null, null);

                    // Needs miPApp, which is set on the line before; without a current MapBasic
                    // program the whole construction fails.
                    object miMBProgram = this.GetCurMBProgramm();
                    if (miMBProgram == null)
                    {
                        throw new Exception("MapBasicApplication not found");
                    }
                    // Adds a settings entry to the context menu that sits behind the current
                    // program's Menu object, and stores that program under id -1 so LaunchMB(-1)
                    // can reach it.
                    object o = miMBProgram.GetType().GetProperty("Menu", BindingFlags.Instance | BindingFlags.Public).GetValue(miMBProgram, null);
                    ContextMenu cm = (ContextMenu)o.GetType().GetField("ActualControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
                    mi_settings = new MenuItem();
                    mi_settings.Header = SmartPanelsRes.Properties.Resources.MBPropMenuString;
                    mi_settings.Icon = img_settings;
                    mi_settings.Click += new RoutedEventHandler(Settings_Click);
                    cm.Items.Add(mi_settings);
                    MBXs.Add(-1, miMBProgram);

                    new System.Windows.Controls.ContextMenu();
                    // The host application object sits in a private field of the main window and
                    // exposes the context menu service used by GetStandardMenu.
                    miApp = Wnd.GetType().GetField("Application", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Wnd);
                    mnu_cntxt = miApp.GetType().GetProperty("ContextMenus", BindingFlags.Instance | BindingFlags.Public).GetValue(miApp, null);

                    // The button and command are passed to RegisterCustomTool; when the tool
                    // finishes a selection, the host calls OnToolButtonSelectionComplete.
                    DelegateCommand x = new DelegateCommand(OnToolButtonSelectionComplete);
                    btn = new Button();
                    tool_id = (int)(miApp.GetType().GetMethod("RegisterCustomTool").Invoke(miApp, new object[] { btn, x, "SmartPanels Tool", 0x22, "164", false }));

                    EventInfo evnt;
                    Delegate del;

                    // Each host event has its own delegate type, so each handler is bound with
                    // Delegate.CreateDelegate to a method of matching signature. Dispose builds
                    // equal delegates (same target and method) to remove them.
                    evnt = dockingManager.GetType().GetEvent("ActiveWindowChanged", BindingFlags.Instance | BindingFlags.Public);
                    del = Delegate.CreateDelegate(evnt.EventHandlerType, this, this.GetType().GetMethod("OnActiveWindowChanged", BindingFlags.Instance | BindingFlags.NonPublic));
                    evnt.AddEventHandler(dockingManager, del);

                    evnt = dockingManager.GetType().GetEvent("DockStateChanged", BindingFlags.Instance | BindingFlags.Public);
                    // The method is taken from a temporary EventHandler only to get its
                    // MethodInfo; the delegate itself is built for the event's real handler type.
                    del = Delegate.CreateDelegate(evnt.EventHandlerType, this, new EventHandler(OnVisibility).Method);
                    evnt.AddEventHandler(dockingManager, del);

                    evnt = dockingManager.GetType().GetEvent("IsSelectedTabChanged", BindingFlags.Instance | BindingFlags.Public);
                    del = Delegate.CreateDelegate(evnt.EventHandlerType, this, this.GetType().GetMethod("OnAppear1", BindingFlags.Instance | BindingFlags.NonPublic));
                    evnt.AddEventHandler(dockingManager, del);

                    evnt = dockingManager.GetType().GetEvent("CloseButtonClick", BindingFlags.Instance | BindingFlags.Public);
                    del = Delegate.CreateDelegate(evnt.EventHandlerType, this, new EventHandler(OnAppear).Method);
                    evnt.AddEventHandler(dockingManager, del);

                    // Auto-hide animations start and end with the longer 300 ms delay, so
                    // AppearChanged is raised once after the animation settles.
                    evnt = dockingManager.GetType().GetEvent("AutoHideAnimationStop", BindingFlags.Instance | BindingFlags.Public);
                    del = Delegate.CreateDelegate(evnt.EventHandlerType, this, new EventHandler(OnAppear300).Method);
                    evnt.AddEventHandler(dockingManager, del);

                    evnt = dockingManager.GetType().GetEvent("AutoHideAnimationStart", BindingFlags.Instance | BindingFlags.Public);
                    del = Delegate.CreateDelegate(evnt.EventHandlerType, this, new EventHandler(OnAppear300).Method);
                    evnt.AddEventHandler(dockingManager, del);

                    #region Menus
                    // Two drop-down buttons are built from library types by reflection: Panels
                    // lists hosted panes and Menu holds the add-in's menu tree. Each button's
                    // content is an SPMenuMenu wrapping a DropDownMenuGroup.
                    mnuPnls_adv = (ContentControl)Activator.CreateInstance(this.ass_ssw.GetType("Syncfusion.Windows.Tools.Controls.DropDownButtonAdv"));
                    ImageSource szPnlsIcon = img_sp_pnls;
                    mnuPnls_adv.GetType().GetProperty("SmallIcon", BindingFlags.Instance | BindingFlags.Public).SetValue(mnuPnls_adv, szPnlsIcon, null);
                    mnuPnls_adv.GetType().GetProperty("Label", BindingFlags.Instance | BindingFlags.Public).SetValue(mnuPnls_adv, SmartPanelsRes.Properties.Resources.mnuPanels, null);

                    gmnuPnls = new SPMenuMenu((ItemsControl)Activator.CreateInstance(this.ass_ssw.GetType("Syncfusion.Windows.Tools.Controls.DropDownMenuGroup")));
                    mnuPnls_adv.Content = gmnuPnls;

                    mnuMenu_adv = (ContentControl)Activator.CreateInstance(this.ass_ssw.GetType("Syncfusion.Windows.Tools.Controls.DropDownButtonAdv"));
                    ImageSource szMenuIcon = img_sp_menu;
                    mnuMenu_adv.GetType().GetProperty("SmallIcon", BindingFlags.Instance | BindingFlags.Public).SetValue(mnuMenu_adv, szMenuIcon, null);
                    mnuMenu_adv.GetType().GetProperty("Label", BindingFlags.Instance | BindingFlags.Public).SetValue(mnuMenu_adv, SmartPanelsRes.Properties.Resources.mnuMenu, null);
                    // Makes the Menu button its own focus scope for keyboard focus.
                    FocusManager.SetIsFocusScope(mnuMenu_adv, true);

                    gmnuMenu = new SPMenuMenu((ItemsControl)Activator.CreateInstance(this.ass_ssw.GetType("Syncfusion.Windows.Tools.Controls.DropDownMenuGroup")));
                    mnuMenu_adv.Content = gmnuMenu;
                    #endregion

                    // Inserts the add-in's group at position 4 of the first ribbon tab; its
                    // LauncherClick opens the settings form like the settings menu item.
                    ribbon = new RalveVio.Win64.IRibbon_wrapped(miPApp.GetType().GetProperty("Ribbon", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).GetValue(miPApp, null));
                    group = ribbon.Tabs[0].Groups.Insert(4, "gr_SmartPanels", SmartPanelsRes.Properties.Resources.SmartPanelsMenuName);
                    _sp_rgroup = (ItemsControl)group.__obj.GetType().GetField("ActualControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(group.__obj);

                    ImageSource szIcon = img_sp;
                    _sp_rgroup.GetType().GetProperty("CollapseImage", BindingFlags.Instance | BindingFlags.Public).SetValue(_sp_rgroup, szIcon, null);
                    evnt = _sp_rgroup.GetType().GetEvent("LauncherClick", BindingFlags.Instance | BindingFlags.Public);
                    del = Delegate.CreateDelegate(evnt.EventHandlerType, this, new RoutedEventHandler(this.Settings_Click).Method);
                    evnt.AddEventHandler(_sp_rgroup, del);

                    mnuMenu_adv.Width = 100d;
                    mnuPnls_adv.Width = 100d;
                    // The Panels button stays hidden until gmnuPnls has items; NormalizeMenu
                    // switches it.
                    mnuPnls_adv.Visibility = System.Windows.Visibility.Hidden;

                    // Each custom ribbon control exposes its real WPF control through a private
                    // ActualControl field, whose Control property takes the drop-down button.
                    var igt = (RalveVio.Win64.MapInfoRibbonCustomControl_wrapped)(RalveVio.Win64.IRibbonButtonControl_wrapped)group.Controls.Add("sp_grid_Menu", "SmartPanels Menu", RalveVio.Win64.ControlType_wrapped.CustomControl);
                    object win64_mnu = igt.__obj.GetType().GetField("ActualControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(igt.__obj);
                    win64_mnu.GetType().GetProperty("Control", BindingFlags.Instance | BindingFlags.Public).SetValue(win64_mnu, mnuMenu_adv, null);

                    igt = (RalveVio.Win64.MapInfoRibbonCustomControl_wrapped)(RalveVio.Win64.IRibbonButtonControl_wrapped)group.Controls.Add("sp_grid_Panels", "SmartPanels Panels", RalveVio.Win64.ControlType_wrapped.CustomControl);
                    object win64_mnuPnls = igt.__obj.GetType().GetField("ActualControl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(igt.__obj);
                    win64_mnuPnls.GetType().GetProperty("Control", BindingFlags.Instance | BindingFlags.Public).SetValue(win64_mnuPnls, mnuPnls_adv, null);

                    menus = new Dictionary<string, SPMenuMenu>(StringComparer.OrdinalIgnoreCase);
                    mitems = new Dictionary<int, SPMenuBase>();
                    this.stMenus = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    // Only these names make GetExistingMenu create a submenu on demand; any other
                    // name has to be made through GetOrCreateMenu.
                    this.stMenus.Add(SmartPanelsRes.Properties.Resources.mnuBrowse, null);
                    this.stMenus.Add(SmartPanelsRes.Properties.Resources.mnuEdit, null);
                    this.stMenus.Add(SmartPanelsRes.Properties.Resources.mnuFile, null);
                    this.stMenus.Add(SmartPanelsRes.Properties.Resources.mnuGraph, null);
                    this.stMenus.Add(SmartPanelsRes.Properties.Resources.mnuHelp, null);
                    this.stMenus.Add(SmartPanelsRes.Properties.Resources.mnuLayout, null);
                    this.stMenus.Add(SmartPanelsRes.Properties.Resources.mnuLegend, null);
                    this.stMenus.Add(SmartPanelsRes.Properties.Resources.mnuMap, null);
                    this.stMenus.Add(SmartPanelsRes.Properties.Resources.mnuMapBasic, null);
                    this.stMenus.Add(SmartPanelsRes.Properties.Resources.mnuObjects, null);
                    this.stMenus.Add(SmartPanelsRes.Properties.Resources.mnuOptions, null);
                    this.stMenus.Add(SmartPanelsRes.Properties.Resources.mnuQuery, null);
                    this.stMenus.Add(SmartPanelsRes.Properties.Resources.mnuRedistrict, null);
                    this.stMenus.Add(SmartPanelsRes.Properties.Resources.mnuTable, null);
                    this.stMenus.Add(SmartPanelsRes.Properties.Resources.mnuTools, null);
                    this.stMenus.Add(SmartPanelsRes.Properties.Resources.mnuWindow, null);
                    this.stMenus.Add(SmartPanelsRes.Properties.Resources.mnuWindow3D, null);

                    // Preview handlers do the work and mark the event handled, which stops the
                    // empty Executed handler from running; the binding lives on the main window,
                    // so items and key gestures routed there reach it.
                    SPMenuCommand = new RoutedCommand();
                    this.cmd_binding = new CommandBinding(SPMenuCommand);
                    cmd_binding.PreviewCanExecute += new CanExecuteRoutedEventHandler(this.cmd_binding_PreviewCanExecute);
                    cmd_binding.PreviewExecuted += new ExecutedRoutedEventHandler(this.cmd_binding_PreviewExecuted);
                    cmd_binding.Executed += new ExecutedRoutedEventHandler(this.cmd_binding_Executed);
                    Wnd.CommandBindings.Add(cmd_binding);

                    // Reading DockingWindows here also wraps the host's window list and attaches
                    // header notifiers to the document windows already open.
                    DockingWindows.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(DockingWindows_CollectionChanged);

                    // Both timers are WinForms timers on the UI thread, used as debouncers: each
                    // event restarts them and only the final tick acts.
                    tm_Appear = new System.Windows.Forms.Timer();
                    tm_Appear.Interval = 100;
                    tm_Appear.Tick += new System.EventHandler(this.tm_Tick);

                    tm_ActiveWindow = new System.Windows.Forms.Timer();
                    tm_ActiveWindow.Interval = 100;
                    tm_ActiveWindow.Tick += new EventHandler(tm_ActiveWindow_Tick);

                    // Each DoEvents runs the dispatcher until background work is done, so every
                    // change to UseLayoutRounding gets a layout pass before the next one; the
                    // sequence ends with rounding switched on.
                    this.DoEvents();
                    // Layout of PropertiesTable is broken after ed.All 
                    // so we need redraw window manually
                    Wnd.UseLayoutRounding = true;
                    this.DoEvents();
                    Wnd.UseLayoutRounding = false;
                    this.DoEvents();
                    Wnd.UseLayoutRounding = true;
                    this.DoEvents();
                    Wnd.UseLayoutRounding = false;
                    this.DoEvents();
                    Wnd.UseLayoutRounding = true;
                    this.DoEvents();

                    Wnd.UpdateLayout();
                    this.DoEvents();
                }
            }
            catch
            {
                // Any failure undoes whatever was hooked so far, then reports a generic error; the
                // original exception is not passed on.
                try
                {
                    this.Dispose();
                }
                catch { }

                throw (new Exception("Unknown MapInfo version."));
            }
        }

        private RalveVio.Win64.WindowListWrapped.WindowList_wrapped _dockingWindows;
        /// <summary>
        /// Created on first read; the wrapper follows the host's Windows collection, and the header
        /// notifiers attached here let DocumentHeaderChanged report caption edits for windows that
        /// already existed.
        /// </summary>
        private RalveVio.Win64.WindowListWrapped.WindowList_wrapped DockingWindows
        {
            get
            {
                if (_dockingWindows == null)
                {
                    _dockingWindows = new RalveVio.Win64.WindowListWrapped.WindowList_wrapped(miPApp.GetType().GetProperty("Windows", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).GetValue(miPApp, null));
                    foreach (var w in _dockingWindows)
                    {
                        if (w.IsDocumentWindow && w.UserControl != null)
                        {
                            // The notifier watches the docking manager's static HeaderProperty on
                            // the window's user control and is keyed by the raw host window
                            // object, the same key the collection handlers use.
                            RalveVio.Win64.PropertyChangeNotifier note = new RalveVio.Win64.PropertyChangeNotifier(w.UserControl, (DependencyProperty)dockingManager.GetType().GetField("HeaderProperty", BindingFlags.Static | BindingFlags.Public).GetValue(null));
                            note.ValueChanged += new EventHandler(this.DocumentHeaderChanged);
                            document_header_notifies.Add(w.__obj, note);
                        }
                    }
                }
                return _dockingWindows;
            }
        }

        /// <summary>
        /// Must run once after construction: it creates the settings item with its separator and
        /// normalizes the menu so the settings entry sits last. Any failure becomes the generic
        /// version error.
        /// </summary>
        public void Init()
        {
            try
            {
                this.id_mnuProp = this.AddPropMenu(MbCommands.MenuItem.CreateMenuItem(SmartPanelsRes.Properties.Resources.MBPropMenuString), SmartPanelsRes.Properties.Resources.MBPropMenuString, MbCommands.MenuItem.CreateMenuLine(), out this.id_mnuPropSep);
                this.SetMenuItemIcon(this.id_mnuProp, img_settings);
                this.NormalizeMenu();
            }
            catch
            {
                throw new Exception("Unknown MapInfo version.");
            }
        }

        #region IsAppActivated

        /// <summary>
        /// Both handlers pass a notice to MiHost only when the stored flag actually changes.
        /// </summary>
        void Current_Activated(object sender, EventArgs e)
        {
            if (this.isApplicationActive)
            {
                return;
            }
            this.isApplicationActive = true;
            MiHost.OnAppActivated(new BoolEventArgs(true));
        }

        /// <summary>
        /// Going to the background also closes every alert form still on screen.
        /// </summary>
        void Current_Deactivated(object sender, EventArgs e)
        {
            if (!this.isApplicationActive)
            {
                return;
            }
            this.isApplicationActive = false;
            MiHost.OnAppActivated(new BoolEventArgs(false));

            // close all alerters
            if (this.alert != null && this.alert.AlertFormList != null)
            {
                foreach (var af in this.alert.AlertFormList)
                {
                    af.Close();
                }
            }
        }

        #endregion

        #region Dispose

        private bool bDisposed = false;
        /// <summary>
        /// bDisposed is set first, so a second call returns at once and PreviewCanExecute starts
        /// disabling menu commands. The whole body sits in one try with an empty catch, so an
        /// exception ends cleanup at that step and nothing more is released.
        /// </summary>
        public override void Dispose()
        {
            if (bDisposed) { return; }
            try
            {
                bDisposed = true;

                if (this._dockingWindows != null)
                {
                    this._dockingWindows.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(DockingWindows_CollectionChanged);
                }
                // Releases the wrapper type table loaded in the constructor; wrapper operations
                // that need it should not run afterwards.
                RalveVio.Win64.WindowListWrapped.__TypeHolder.Close();

                Application.Current.Activated -= new EventHandler(Current_Activated);
                Application.Current.Deactivated -= new EventHandler(Current_Deactivated);

                #region Stop timers
                // Header notifiers are detached before the timers go, so late header changes no
                // longer reach DocumentHeaderChanged.
                foreach (var pnc in this.document_header_notifies.Values)
                {
                    pnc.ValueChanged -= new EventHandler(this.DocumentHeaderChanged);
                }
                if (this.tm_Appear != null)
                {
                    this.tm_Appear.Dispose();
                    this.tm_Appear = null;
                }
                if (this.tm_ActiveWindow != null)
                {
                    this.tm_ActiveWindow.Dispose();
                    this.tm_ActiveWindow = null;
                }
                #endregion

                EventInfo evnt;
                Delegate del;

                // Tool id 0 or below means registration never succeeded, so nothing is
                // unregistered.
                if (this.miApp != null && this.tool_id > 0)
                {
                    this.miApp.GetType().GetMethod("UnRegisterCustomTool").Invoke(this.miApp, new object[] { this.tool_id });
                }

                if (this.dockingManager != null)
                {
                    // Removal delegates are rebuilt exactly as in the constructor; delegates with
                    // the same target and method compare equal, so RemoveEventHandler finds the
                    // ones that were added.
                    evnt = dockingManager.GetType().GetEvent("ActiveWindowChanged", BindingFlags.Instance | BindingFlags.Public);
                    del = Delegate.CreateDelegate(evnt.EventHandlerType, this, this.GetType().GetMethod("OnActiveWindowChanged", BindingFlags.Instance | BindingFlags.NonPublic));
                    evnt.RemoveEventHandler(dockingManager, del);

                    evnt = dockingManager.GetType().GetEvent("DockStateChanged", BindingFlags.Instance | BindingFlags.Public);
                    del = Delegate.CreateDelegate(evnt.EventHandlerType, this, new EventHandler(OnVisibility).Method);
                    evnt.RemoveEventHandler(dockingManager, del);

                    evnt = dockingManager.GetType().GetEvent("IsSelectedTabChanged", BindingFlags.Instance | BindingFlags.Public);
                    del = Delegate.CreateDelegate(evnt.EventHandlerType, this, this.GetType().GetMethod("OnAppear1", BindingFlags.Instance | BindingFlags.NonPublic));
                    evnt.RemoveEventHandler(dockingManager, del);

                    evnt = dockingManager.GetType().GetEvent("CloseButtonClick", BindingFlags.Instance | BindingFlags.Public);
                    del = Delegate.CreateDelegate(evnt.EventHandlerType, this, new EventHandler(OnAppear).Method);
                    evnt.RemoveEventHandler(dockingManager, del);

                    evnt = dockingManager.GetType().GetEvent("AutoHideAnimationStop", BindingFlags.Instance | BindingFlags.Public);
                    del = Delegate.CreateDelegate(evnt.EventHandlerType, this, new EventHandler(OnAppear300).Method);
                    evnt.RemoveEventHandler(dockingManager, del);

                    evnt = dockingManager.GetType().GetEvent("AutoHideAnimationStart", BindingFlags.Instance | BindingFlags.Public);
                    del = Delegate.CreateDelegate(evnt.EventHandlerType, this, new EventHandler(OnAppear300).Method);
                    evnt.RemoveEventHandler(dockingManager, del);
                }

                // mi_settings is not checked for null, so a construction that failed before it was
                // created raises here and the remaining cleanup is skipped.
                mi_settings.Click -= new RoutedEventHandler(Settings_Click);

                if (this.mnuPnls_adv != null)
                {
                    this.mnuPnls_adv.Content = null;
                }
                if (this.gmnuPnls != null)
                {
                    this.gmnuPnls.Items.Clear();
                }
                if (this.mnuMenu_adv != null)
                {
                    this.mnuMenu_adv.Content = null;
                }
                if (this.gmnuMenu != null)
                {
                    this.gmnuMenu.Items.Clear();
                }
                // Group controls are cleared before the group is removed from the ribbon tab,
                // through the collection's Remove method invoked by reflection.
                if (this.group != null)
                {
                    this.group.Controls.Clear();
                }
                if (this._sp_rgroup != null)
                {
                    evnt = _sp_rgroup.GetType().GetEvent("LauncherClick", BindingFlags.Instance | BindingFlags.Public);
                    del = Delegate.CreateDelegate(evnt.EventHandlerType, this, new RoutedEventHandler(this.Settings_Click).Method);
                    evnt.RemoveEventHandler(_sp_rgroup, del);
                }

                if (this.ribbon != null && this.group != null)
                {
                    this.ribbon.Tabs[0].Groups.__obj.GetType().GetMethod("Remove", BindingFlags.Instance | BindingFlags.Public).Invoke(this.ribbon.Tabs[0].Groups.__obj, new object[] { this.group.__obj });
                }

                if (this.cmd_binding != null)
                {
                    cmd_binding.PreviewExecuted -= new ExecutedRoutedEventHandler(this.cmd_binding_PreviewExecuted);
                    cmd_binding.PreviewCanExecute -= new CanExecuteRoutedEventHandler(this.cmd_binding_PreviewCanExecute);
                    cmd_binding.Executed -= new ExecutedRoutedEventHandler(this.cmd_binding_Executed);
                    if (this.Wnd.CommandBindings.Contains(this.cmd_binding))
                    {
                        this.Wnd.CommandBindings.Remove(this.cmd_binding);
                    }
                    this.cmd_binding = null;
                }

                // Items and menus that implement IDisposable (SPMenuItem) drop their key bindings
                // and check-change handlers here.
                if (this.mitems != null)
                {
                    foreach (SPMenuBase x in this.mitems.Values)
                    {
                        if (x is IDisposable)
                        {
                            (x as IDisposable).Dispose();
                        }
                    }
                    this.mitems.Clear();
                }

                if (this.menus != null)
                {
                    foreach (SPMenuMenu x in this.menus.Values)
                    {
                        if (x is IDisposable)
                        {
                            (x as IDisposable).Dispose();
                        }
                    }
                    this.menus.Clear();
                }

                if (this.MBX_UIDs != null)
                {
                    this.MBX_UIDs.Clear();
                }
                if (this.MBXs != null)
                {
                    this.MBXs.Clear();
                }

                // Fields go back to their initial values, including tool_id -1 and the -5200 id
                // seed, before base.Dispose runs.
                ass_mip = null;
                ass_mit = null;
                ass_stw = null;
                ass_ssw = null;
                miApp = null;
                miPApp = null;
                miDockingManager = null;
                dockingManager = null;
                mnu_cntxt = null;
                gmnuPnls = null;
                gmnuMenu = null;
                mnuPnls_adv = null;
                mnuMenu_adv = null;
                tool_id = -1;
                btn = null;
                id_mnuProp = 0;
                id_mnuPropSep = 0;
                beginID = -5200;
                ribbon = null;
                group = null;
                _sp_rgroup = null;
                mitems = null;
                menus = null;
                stMenus = null;
                MBX_cnt = 0;
                MBXs = null;
                MBX_UIDs = null;
                cmd_binding = null;
                SPMenuCommand = null;
                isApplicationActive = false;
                Wnd = null;
                se = null;
                sg = null;
                _dockingWindows = null;
                document_header_notifies = null;
                mi_settings = null;
                redrawCounter = 0;

                base.Dispose();
            }
            catch { }
        }

        #endregion

        #region MapInfo files functions

        /// <summary>
        /// Serializes the docking manager's layout to XML and removes the entries for document
        /// windows, leaving only pane layout. The XML declaration is stripped so the result can be
        /// embedded in other XML; LoadDockState takes the matching node.
        /// </summary>
        public string GetDockState()
        {
            Type type = dockingManager.GetType();
            MethodInfo method = type.GetMethod("SaveDockState", new Type[] { typeof(System.IO.TextWriter) });

            StringBuilder sb;
            System.IO.StringWriter sr;

            sb = new StringBuilder();
            sr = new System.IO.StringWriter(sb);
            method.Invoke((object)dockingManager, new object[] { sr });

            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(sb.ToString());
            string xpath = string.Format("/ArrayOfDockingParams/DockingParams");

            // remove document windows
            List<System.Xml.XmlNode> doc_nodes = new List<System.Xml.XmlNode>();
            // Matches are collected first and removed afterwards, so the node list is not changed
            // while it is being walked.
            foreach (System.Xml.XmlNode node in doc.SelectNodes(xpath))
            {
                System.Xml.XmlElement t = node["Name"];
                string szName = t.InnerText;
                // Entries with an empty name cannot be matched to a window and are kept.
                if (string.IsNullOrWhiteSpace(szName))
                {
                    continue;
                }
                RalveVio.Win64.WindowListWrapped.WindowInfo_wrapped x = this.DockingWindows.FromName(szName);
                if (x != null && x.IsDocumentWindow)
                {
                    doc_nodes.Add(node);
                }
            }

            foreach (System.Xml.XmlNode node in doc_nodes)
            {
                node.ParentNode.RemoveChild(node);
            }

            if (doc.FirstChild.NodeType == System.Xml.XmlNodeType.XmlDeclaration)
            {
                doc.RemoveChild(doc.FirstChild);
            }
            return doc.OuterXml;
        }

        /// <summary>
        /// Before loading, clears each docked child's NativeWindow reference in its dock info, then
        /// passes the node to the docking manager's LoadDockState.
        /// </summary>
        public void LoadDockState(System.Xml.XmlNode node)
        {
            object linfo__;

            using (WaitCursor ws = new WaitCursor())
            {
                foreach (FrameworkElement el in (System.Collections.IList)dockingManager.GetType().GetProperty("Children", BindingFlags.Instance | BindingFlags.Public).GetValue(dockingManager, null))
                {
                    // GetDockInfo is a private static method, invoked with the manager as its
                    // unused instance argument.
                    linfo__ = dockingManager.GetType().GetMethod("GetDockInfo", BindingFlags.Static | BindingFlags.NonPublic).Invoke(dockingManager, new object[] { el });
                    PropertyInfo pinfo = linfo__.GetType().GetProperty("NativeWindow", BindingFlags.Instance | BindingFlags.NonPublic);
                    object nw = pinfo.GetValue(linfo__, null);
                    if (nw != null)
                    {
                        MethodInfo mi_close = nw.GetType().GetMethod("Close", BindingFlags.Instance | BindingFlags.Public);
                        pinfo.SetValue(linfo__, null, null);
                    }
                }

                MethodInfo method = dockingManager.GetType().GetMethod("LoadDockState", new Type[] { typeof(System.Xml.XmlNode) });
                method.Invoke((object)dockingManager, new object[] { node });
            }
        }

        /// <summary>
        /// Linear search of the docking manager's children by WPF Name; returns the first match or
        /// null. Panels hosted by Win64Panel are named "sp_" followed by their id in N format.
        /// </summary>
        public FrameworkElement DockinManagerFindName(string name)
        {
            System.Collections.IEnumerable children = (System.Collections.IEnumerable)dockingManager.GetType().GetProperty("Children", BindingFlags.Instance | BindingFlags.Public).GetValue(dockingManager, null);
            foreach (object x in children)
            {
                if (x is FrameworkElement && (x as FrameworkElement).Name == name)
                {
                    return x as FrameworkElement;
                }
            }
            return null;
        }

        #endregion

        #region AppearChanged

        /// <summary>
        /// Lock-free add: combine the handler with the current list and swap it in only if no other
        /// thread changed the field meanwhile, otherwise retry with the value that was found.
        /// </summary>
        public event EventHandler AppearChanged
        {
            add
            {
                EventHandler handler2;
                EventHandler x = this.se;
                do
                {
                    handler2 = x;
                    EventHandler handler3 = (EventHandler)Delegate.Combine(handler2, value);
                    x = Interlocked.CompareExchange<EventHandler>(ref this.se, handler3, handler2);
                }
                while (x != handler2);
            }
            // Same compare-and-swap loop for removal; removing a handler that was never added
            // leaves the list as it is.
            remove
            {
                EventHandler handler2;
                EventHandler x = this.se;
                do
                {
                    handler2 = x;
                    EventHandler handler3 = (EventHandler)Delegate.Remove(handler2, value);
                    x = Interlocked.CompareExchange<EventHandler>(ref this.se, handler3, handler2);
                }
                while (x != handler2);
            }
        }

        /// <summary>
        /// Carries the WPF Name of the pane whose dock state changed, e.g. "sp_" plus a panel id
        /// for Win64Panel panes.
        /// </summary>
        public class VisibilityChangedEventArgs : EventArgs
        {
            public string Name { get; private set; }
            private VisibilityChangedEventArgs() { }
            public VisibilityChangedEventArgs(string Name) { this.Name = Name; }
        }
        /// <summary>
        /// Event data with a settable Cancel flag; nothing in this class creates it.
        /// </summary>
        public class WindowClosingEventArgs : EventArgs
        {
            public string Name { get; private set; }
            public bool Cancel { get; set; }
            private WindowClosingEventArgs() { }
            public WindowClosingEventArgs(string Name) { this.Name = Name; }
        }
        public event EventHandler<VisibilityChangedEventArgs> VisibilityChanged
        {
            add
            {
                EventHandler<VisibilityChangedEventArgs> handler2;
                EventHandler<VisibilityChangedEventArgs> x = this.sg;
                do
                {
                    handler2 = x;
                    EventHandler<VisibilityChangedEventArgs> handler3 = (EventHandler<VisibilityChangedEventArgs>)Delegate.Combine(handler2, value);
                    x = Interlocked.CompareExchange<EventHandler<VisibilityChangedEventArgs>>(ref this.sg, handler3, handler2);
                }
                while (x != handler2);
            }
            remove
            {
                EventHandler<VisibilityChangedEventArgs> handler2;
                EventHandler<VisibilityChangedEventArgs> x = this.sg;
                do
                {
                    handler2 = x;
                    EventHandler<VisibilityChangedEventArgs> handler3 = (EventHandler<VisibilityChangedEventArgs>)Delegate.Remove(handler2, value);
                    x = Interlocked.CompareExchange<EventHandler<VisibilityChangedEventArgs>>(ref this.sg, handler3, handler2);
                }
                while (x != handler2);
            }
        }

        /// <summary>
        /// Both raise helpers pass null as sender; listeners get no source object.
        /// </summary>
        private void RaiseAppearChanged()
        {
            if (this.se != null)
            {
                this.se(null, EventArgs.Empty);
            }
        }
        private void RaiseVisibilityChanged(string name)
        {
            if (this.sg != null)
            {
                this.sg(null, new VisibilityChangedEventArgs(name));
            }
        }
        private EventHandler se;
        private EventHandler<VisibilityChangedEventArgs> sg;
        System.Windows.Forms.Timer tm_Appear = null;
        /// <summary>
        /// Fires once per burst: the timer stops itself, so AppearChanged is raised a single time
        /// after the last restart.
        /// </summary>
        private void tm_Tick(object sender, EventArgs e)
        {
            if (tm_Appear == null) { return; }

            this.tm_Appear.Stop();
            this.RaiseAppearChanged();
        }

        private void setAppear() { this.setAppear(100); }
        /// <summary>
        /// Each call resets the interval and restarts the countdown. Example: three docking events
        /// 50 ms apart at the default 100 ms give one AppearChanged about 100 ms after the third.
        /// Once Dispose has cleared the timer, calls do nothing.
        /// </summary>
        private void setAppear(int interval)
        {
            if (this.tm_Appear != null)
            {
                this.tm_Appear.Interval = interval;
                this.tm_Appear.Stop();
                this.tm_Appear.Start();
            }
        }

        void OnAppear(object sender, object args) { this.setAppear(); }
        void OnAppear300(object sender, object args) { this.setAppear(300); }
        void OnAppear1(DependencyObject sender, DependencyPropertyChangedEventArgs args) { this.setAppear(); }

        /// <summary>
        /// Reads NewState and OldState from the host event args as integers; 2 is the value the
        /// nested DockState enum names Hidden. Only moves into or out of that state update the
        /// host's document window list, and visibility picks add or remove.
        /// </summary>
        void OnVisibility(object sender, object args)
        {
            int newState = (int)args.GetType().GetField("NewState", BindingFlags.Instance | BindingFlags.Public).GetValue(args);
            int oldState = (int)args.GetType().GetField("OldState", BindingFlags.Instance | BindingFlags.Public).GetValue(args);
            if ((newState == 2 && oldState != 2) || (newState != 2 && oldState == 2))
            {
                RalveVio.Win64.WindowListWrapped.WindowInfo_wrapped w =  DockingWindows.FromControl(sender as FrameworkElement);
                if (w != null && w.IsDocumentWindow)
                {
                    if (w.Visible)
                    {
                        MiHost.OnAddDocumentWindow(new WindowTextEventArgs(w.WindowId, w.Caption));
                    }
                    else
                    {
                        MiHost.OnRemoveDocumentWindow(new WinIDEventArgs(w.WindowId));
                    }
                }
            }
            // Every dock state change, hidden or not, raises VisibilityChanged with the sender's
            // Name and restarts the appear timer.
            this.RaiseVisibilityChanged(sender.GetType().GetProperty("Name", BindingFlags.Instance | BindingFlags.Public).GetValue(sender, null).ToString());
            setAppear();
        }

        #region Document events
        /// <summary>
        /// Keeps MiHost's list of document windows and the header notifiers in step with the host's
        /// window collection; items that are not host window info objects are skipped.
        /// </summary>
        void DockingWindows_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (object dw in e.NewItems)
                    {
                        if (!Win64.WindowListWrapped.__TypeHolder.NewTypes[typeof(Win64.WindowListWrapped.WindowInfo_wrapped)].IsAssignableFrom(dw.GetType())) { continue; }

                        RalveVio.Win64.WindowListWrapped.WindowInfo_wrapped w = new Win64.WindowListWrapped.WindowInfo_wrapped(dw);
                        // Windows without a user control get no add notice because a header
                        // notifier needs a control to watch.
                        if (!w.IsDocumentWindow || w.UserControl == null) { continue; }

                        // MapInfo is bugged!!! Sometimes it adds the same window multiple times.
                        MiHost.OnAddDocumentWindow(new WindowTextEventArgs(w.WindowId, w.Caption));
                        // Any notifier already stored for this window is replaced so each window
                        // keeps one dictionary entry.
                        if (document_header_notifies.ContainsKey(dw))
                        {
                            document_header_notifies.Remove(dw);
                        }
                        RalveVio.Win64.PropertyChangeNotifier note = new RalveVio.Win64.PropertyChangeNotifier(w.UserControl, (DependencyProperty)dockingManager.GetType().GetField("HeaderProperty", BindingFlags.Static | BindingFlags.Public).GetValue(null));
                        note.ValueChanged += new EventHandler(this.DocumentHeaderChanged);
                        document_header_notifies.Add(dw, note);

                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (object dw in e.OldItems)
                    {
                        if (!Win64.WindowListWrapped.__TypeHolder.NewTypes[typeof(Win64.WindowListWrapped.WindowInfo_wrapped)].IsAssignableFrom(dw.GetType())) { continue; }

                        RalveVio.Win64.WindowListWrapped.WindowInfo_wrapped w = new Win64.WindowListWrapped.WindowInfo_wrapped(dw);

                        // Removal is reported for every document window, even one that never had a
                        // notifier.
                        if (!w.IsDocumentWindow) { continue; }

                        MiHost.OnRemoveDocumentWindow(new WinIDEventArgs(w.WindowId));
                        if (document_header_notifies.ContainsKey(dw))
                        {
                            document_header_notifies[dw].ValueChanged -= new EventHandler(this.DocumentHeaderChanged);
                            document_header_notifies.Remove(dw);
                        }
                    }
                    break;

            }
        }
        /// <summary>
        /// Header notifiers keyed by the raw host window object, so add, remove and Dispose can
        /// find a window's notifier again.
        /// </summary>
        private Dictionary<object, RalveVio.Win64.PropertyChangeNotifier> document_header_notifies = new Dictionary<object, RalveVio.Win64.PropertyChangeNotifier>();
        private void DocumentHeaderChanged(object sender, System.EventArgs e)
        {
            // The window id is read by reflection from the notifier's source control and the new
            // header is cast to string, so a header that is not a string throws here.
            MiHost.OnSetDocumentWindowText(new WindowTextEventArgs((int)((RalveVio.Win64.PropertyChangeNotifier)sender).PropertySource.GetType().GetProperty("WindowId", BindingFlags.Instance | BindingFlags.Public).GetValue(((RalveVio.Win64.PropertyChangeNotifier)sender).PropertySource, null), (string)((RalveVio.Win64.PropertyChangeNotifier)sender).Value));
        }

        #endregion
        #endregion

        #region SPToolButton

        /// <summary>
        /// Runs when the host's custom tool finishes: the first two command-info values are parsed
        /// as X and Y with MbCommands.formatInfo, and the front window id must parse as a positive
        /// integer. If any value fails, the event is dropped.
        /// </summary>
        void OnToolButtonSelectionComplete(object parameters)
        {
            int nWinId;
            double dX, dY;
            string temp, szCmd2, szCmdWinID;

            temp = EvalMapBasicCommand("commandinfo(1)");
            szCmd2 = EvalMapBasicCommand("commandinfo(2)");
            szCmdWinID = EvalMapBasicCommand("FrontWindow()");
            if (double.TryParse(temp, System.Globalization.NumberStyles.Number, MbCommands.formatInfo, out dX) &&
                double.TryParse(szCmd2, System.Globalization.NumberStyles.Number, MbCommands.formatInfo, out dY) &&
                int.TryParse(szCmdWinID, out nWinId) && nWinId > 0)
            {
                MiHost.OnToolButtonEvent(nWinId, dX, dY);
            }

        }

        /// <summary>
        /// Switches the host to the add-in's custom tool; nothing happens before registration or
        /// after Dispose.
        /// </summary>
        public void SetToolButton()
        {
            if (this.tool_id > 0 && miApp != null)
            {
                miApp.GetType().GetMethod("SetCurrentCustomTool", BindingFlags.Instance | BindingFlags.Public).Invoke(miApp, new object[] { this.tool_id });
            }
        }

        #endregion

        #region Wrap MapBasic Dialog

        /// <summary>
        /// Calls the "MBLauncher" subroutine, with no arguments, of the program stored under that
        /// id; unknown ids are ignored.
        /// </summary>
        public void LaunchMB(int ID_mbx)
        {
            if (MBXs.ContainsKey(ID_mbx))
            {
                object miMB = MBXs[ID_mbx];
                miMB.GetType().GetMethod("CallMapBasicSubroutine").Invoke(miMB, new object[] { "MBLauncher", new string[] { } });
            }
        }

        #endregion

        #region MBX Implementation
        /// <summary>
        /// Registers the currently running MapBasic program under a new id. Returns -1 for a uid
        /// already registered or when no current program is found. Example: first call gives 1, the
        /// next distinct uid gives 2.
        /// </summary>
        internal override int regMbx(string uid)
        {
            if (MBX_UIDs.ContainsKey(uid)) { return (-1); }
            object mbx = GetCurMBProgramm();
            if (mbx == null) { return (-1); }
            MBX_cnt++;
            MBX_UIDs.Add(uid, MBX_cnt);
            MBXs.Add(MBX_cnt, mbx);
            return MBX_cnt;
        }
        /// <summary>
        /// Returns the id that was freed, or -1 when the uid was unknown.
        /// </summary>
        internal override int unregMbx(string uid)
        {
            if (!MBX_UIDs.ContainsKey(uid)) { return (-1); }
            int id = MBX_UIDs[uid];
            MBX_UIDs.Remove(uid);
            MBXs.Remove(id);
            return id;
        }
        internal override bool containsMbx(int id_mbx) { return MBXs.ContainsKey(id_mbx); }
        /// <summary>
        /// Uses the indexer, so an unknown uid throws KeyNotFoundException rather than returning
        /// -1.
        /// </summary>
        internal override int GetID_Mbx(string uid) { return MBX_UIDs[uid]; }
        #endregion

        #region Additional functions

        /// <summary>
        /// Asks the host core, found by its assembly-qualified type name, for the handle of the
        /// running MapBasic program, then returns the loaded application whose Handle matches, or
        /// null. Reads miPApp, so it must run after that field is set.
        /// </summary>
        internal object GetCurMBProgramm()
        {
            System.Type MICore_x64_type = System.Type.GetType("MapInfo.Application.MICore, micore_ux");
            object instance = MICore_x64_type.GetProperty("Instance", BindingFlags.Static | BindingFlags.Public).GetValue(null, null);
            object cc = instance.GetType().GetField("CoreController", BindingFlags.Instance | BindingFlags.Public).GetValue(instance);
            System.UIntPtr hMBProgramm = (System.UIntPtr)cc.GetType().GetMethod("GetCurrentMbProgramHandle", BindingFlags.Instance | BindingFlags.Public).Invoke(cc, null);
            System.Collections.IEnumerable mbXapps = (System.Collections.IEnumerable)miPApp.GetType().GetProperty("MapBasicApplications", BindingFlags.Instance | BindingFlags.Public).GetValue(miPApp, null);
            foreach (object x in mbXapps)
            {
                if (hMBProgramm == (System.UIntPtr)x.GetType().GetProperty("Handle", BindingFlags.Instance | BindingFlags.Public).GetValue(x, null))
                {
                    return x;
                }
            }

            return null;
        }
        #endregion

        #region MenuFunc

        /// <summary>
        /// Commands stay enabled until Dispose starts; marking the event handled keeps other
        /// bindings from deciding.
        /// </summary>
        private void cmd_binding_PreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = !bDisposed;
            e.Handled = true;
        }
        private void cmd_binding_Executed(object sender, ExecutedRoutedEventArgs e) { }
        /// <summary>
        /// Both menu clicks and key bindings pass the SPMenuItem as the parameter, so one path
        /// handles them: the settings id opens the property form and any other id goes to
        /// OnMBMenuEvent.
        /// </summary>
        private void cmd_binding_PreviewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is SPMenuItem)
            {
                int key = (e.Parameter as SPMenuItem).MenuItem.id;
                if (key == this.id_mnuProp)
                {
                    MiHost.PropertyFormShow();
                }
                else
                {
                    NetClass.Engn.OnMBMenuEvent(key);
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Builds a new Image on every read, because a WPF element can have only one parent and the
        /// icon is shown both in the program menu and on the settings item.
        /// </summary>
        private Image img_settings
        {
            get
            {
                Image img = new Image();
                img.Source = (DrawingImage)Application.LoadComponent(new Uri("SmartPanelsRes;component/images/SP_Settings.xaml", System.UriKind.Relative));
                return img;
            }
        }

        /// <summary>
        /// Maps a standard menu to its wrapper. Main menus become lazily created submenus of the
        /// root, stored by name. Context menus wrap the host menu fetched by ContextMenuId, with a
        /// new wrapper on each call. Cases that set neither, such as ctxGraph or ctxToolBar, return
        /// null, and callers treat that as no target.
        /// </summary>
        private SPMenuMenu GetStandardMenu(MbCommands.StandardMenu parentMenu)
        {
            string szMenu = null;
            bool bContext = false;
            ContextMenuId mnuId = ContextMenuId.DefaultShortcut;

            switch (parentMenu)
            {
                case MbCommands.StandardMenu.mnuFile:
                    szMenu = SmartPanelsRes.Properties.Resources.mnuFile;
                    break;
                case MbCommands.StandardMenu.mnuEdit:
                    szMenu = SmartPanelsRes.Properties.Resources.mnuEdit;
                    break;
                case MbCommands.StandardMenu.mnuQuery:
                    szMenu = SmartPanelsRes.Properties.Resources.mnuQuery;
                    break;
                case MbCommands.StandardMenu.mnuTools:
                    szMenu = SmartPanelsRes.Properties.Resources.mnuTools;
                    break;
                case MbCommands.StandardMenu.mnuOptions:
                    szMenu = SmartPanelsRes.Properties.Resources.mnuOptions;
                    break;
                case MbCommands.StandardMenu.mnuWindow:
                    szMenu = SmartPanelsRes.Properties.Resources.mnuWindow;
                    break;
                case MbCommands.StandardMenu.mnuHelp:
                    szMenu = SmartPanelsRes.Properties.Resources.mnuHelp;
                    break;
                case MbCommands.StandardMenu.mnuBrowse:
                    szMenu = SmartPanelsRes.Properties.Resources.mnuBrowse;
                    break;
                case MbCommands.StandardMenu.mnuMap:
                    szMenu = SmartPanelsRes.Properties.Resources.mnuMap;
                    break;
                case MbCommands.StandardMenu.mnuLayout:
                    szMenu = SmartPanelsRes.Properties.Resources.mnuLayout;
                    break;
                case MbCommands.StandardMenu.mnuGraph:
                    szMenu = SmartPanelsRes.Properties.Resources.mnuGraph;
                    break;
                case MbCommands.StandardMenu.mnuMapBasic:
                    szMenu = SmartPanelsRes.Properties.Resources.mnuMapBasic;
                    break;
                case MbCommands.StandardMenu.mnuRedistrict:
                    szMenu = SmartPanelsRes.Properties.Resources.mnuRedistrict;
                    break;
                case MbCommands.StandardMenu.mnuObjects:
                    szMenu = SmartPanelsRes.Properties.Resources.mnuObjects;
                    break;
                case MbCommands.StandardMenu.mnuTable:
                    szMenu = SmartPanelsRes.Properties.Resources.mnuTable;
                    break;
                case MbCommands.StandardMenu.ctxMap:
                    bContext = true;
                    mnuId = ContextMenuId.DefaultShortcut;
                    break;
                case MbCommands.StandardMenu.ctxMapper:
                    bContext = true;
                    mnuId = ContextMenuId.MapperShortcut;
                    break;
                case MbCommands.StandardMenu.ctxBrowser:
                    bContext = true;
                    mnuId = ContextMenuId.BrowserShortcut;
                    break;
                case MbCommands.StandardMenu.ctxLayout:
                    bContext = true;
                    mnuId = ContextMenuId.LayoutShortcut;
                    break;
                case MbCommands.StandardMenu.ctxGraph:
                    break;
                case MbCommands.StandardMenu.ctxMessage:
                    bContext = true;
                    mnuId = ContextMenuId.CmdShortcut;
                    break;
                case MbCommands.StandardMenu.ctxRedistrict:
                    bContext = true;
                    mnuId = ContextMenuId.RedistrictShortcut;
                    break;
                case MbCommands.StandardMenu.ctxLegend:
                    bContext = true;
                    mnuId = ContextMenuId.LegendDesignerShortcut;
                    break;
                case MbCommands.StandardMenu.ctxLegacyLegend:
                    break;
                case MbCommands.StandardMenu.ctx3DMap:
                    bContext = true;
                    mnuId = ContextMenuId.ThreeDMapShortcut;
                    break;
                case MbCommands.StandardMenu.ctxDesktop:
                    break;
                case MbCommands.StandardMenu.ctxToolBar:
                    break;
                case MbCommands.StandardMenu.mnuWindow3D:
                    szMenu = SmartPanelsRes.Properties.Resources.mnuWindow3D;
                    break;
                case MbCommands.StandardMenu.ctxStaticTextTool:
                    break;
                case MbCommands.StandardMenu.ctxFrameTool:
                    break;
                case MbCommands.StandardMenu.mnuLegend:
                    szMenu = SmartPanelsRes.Properties.Resources.mnuLegend;
                    break;
            }

            SPMenuMenu ret = null;
            if (bContext)
            {
                // The host's context menu is wrapped directly, so items added to it appear in the
                // host's own right-click menu.
                ret = new SPMenuMenu((System.Windows.Controls.ItemsControl)mnu_cntxt.GetType().GetMethod("GetContextMenu", BindingFlags.Instance | BindingFlags.Public).Invoke(mnu_cntxt, new object[] { mnuId }));
            }
            else if (!string.IsNullOrWhiteSpace(szMenu))
            {
                if (!menus.ContainsKey(szMenu))
                {
                    ret = new SPMenuMenu();
                    ret.Header = szMenu;
                    gmnuMenu.Items.Add(ret);
                    menus.Add(szMenu, ret);
                }
                else
                {
                    ret = menus[szMenu];
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the named menu, or creates one that is only stored in the dictionary and placed
        /// nowhere; it shows up only after AddMenu or CreateMenuWithSubmenu puts it under a parent.
        /// Blank names return null.
        /// </summary>
        private SPMenuMenu GetOrCreateMenu(string menuName)
        {
            if (string.IsNullOrWhiteSpace(menuName)) { return null; }
            SPMenuMenu mnu = GetExistingMenu(menuName);
            if (null == mnu)
            {
                SPMenuMenu m = new SPMenuMenu();
                m.Header = menuName;
                mnu = m;
                menus.Add(menuName, mnu);
            }
            return mnu;
        }

        /// <summary>
        /// Normalizes from the root; callers ignore the result.
        /// </summary>
        private bool NormalizeMenu()
        {
            return this.NormalizeMenu(gmnuMenu);
        }

        /// <summary>
        /// Recursively removes empty submenus and returns whether the given menu still has items;
        /// items that are not menus count as non-empty. Walking backwards keeps indexes valid while
        /// removing. Submenus removed here are also dropped from the name dictionary, so a standard
        /// menu is rebuilt on the next request.
        /// </summary>
        private bool NormalizeMenu(object ctrl)
        {
            if (!(ctrl is SPMenuMenu))
            {
                return true;
            }
            SPMenuMenu sp_mnu = ctrl as SPMenuMenu;
            for (int i = sp_mnu.Items.Count - 1; i >= 0; i--)
            {
                if (!this.NormalizeMenu(sp_mnu.Items[i]))
                {
                    SPMenuMenu sp_sub = sp_mnu.Items[i] as SPMenuMenu;
                    sp_mnu.Items.RemoveAt(i);
                    if (sp_sub != null && !object.ReferenceEquals(this.gmnuMenu, sp_sub))
                    {
                        string szKey = sp_sub.Header.ToString();
                        if (this.menus.ContainsKey(szKey))
                        {
                            this.menus.Remove(szKey);
                        }
                    }
                }
            }
            // Root-only step: the settings item is moved last, and the separator sits just before
            // it only when something else is in the menu. Example: [A, Settings] gets no
            // separator; adding B gives [A, B, Sep, Settings]; removing A and B leaves [Sep,
            // Settings], so the separator is dropped.
            if (object.ReferenceEquals(this.gmnuMenu, sp_mnu))
            {
                if (this.id_mnuProp != 0 && this.gmnuMenu.Items.Contains(this.mitems[this.id_mnuProp]))
                {
                    if (!object.ReferenceEquals(this.gmnuMenu.Items[this.gmnuMenu.Items.Count - 1], this.mitems[this.id_mnuProp]))
                    {
                        this.gmnuMenu.Items.Remove(this.mitems[this.id_mnuProp]);
                        this.gmnuMenu.Items.Add(this.mitems[this.id_mnuProp]);
                    }
                    if (this.gmnuMenu.Items.Count == 2)
                    {
                        if (this.gmnuMenu.Items.Contains(this.mitems[this.id_mnuPropSep]))
                            this.gmnuMenu.Items.Remove(this.mitems[this.id_mnuPropSep]);
                    }
                    else if (this.gmnuMenu.Items.Count > 2)
                    {
                        if (!this.gmnuMenu.Items.Contains(this.mitems[this.id_mnuPropSep]))
                        {
                            this.gmnuMenu.Items.Insert(this.gmnuMenu.Items.Count - 1, this.mitems[this.id_mnuPropSep]);
                        }
                        else if (!object.ReferenceEquals(this.gmnuMenu.Items[this.gmnuMenu.Items.Count - 2], this.mitems[this.id_mnuPropSep]))
                        {
                            this.gmnuMenu.Items.Remove(this.mitems[this.id_mnuPropSep]);
                            this.gmnuMenu.Items.Insert(this.gmnuMenu.Items.Count - 1, this.mitems[this.id_mnuPropSep]);
                        }
                    }
                }
                // The Panels button is shown only when gmnuPnls has at least one item; that menu
                // is not a child of the root, so the recursion never empties it.
                if (gmnuPnls.Items.Count > 0)
                {
                    mnuPnls_adv.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    mnuPnls_adv.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            return sp_mnu.Items.Count > 0;
        }

        /// <summary>
        /// Finds a menu without creating arbitrary ones: stored names first, then the root and
        /// Panels menus by resource name, then standard names, which create a submenu under the
        /// root on first use. Any other unknown name returns null.
        /// </summary>
        private SPMenuMenu GetExistingMenu(string menuName)
        {
            if (string.IsNullOrWhiteSpace(menuName)) { return null; }
            if (menus.ContainsKey(menuName)) { return menus[menuName]; }
            Object alreadyExists = null;
            if (StringComparer.OrdinalIgnoreCase.Compare(menuName, SmartPanelsRes.Properties.Resources.SmartPanelsMenuName) == 0)
            {
                alreadyExists = this.gmnuMenu;
            }
            else if (StringComparer.OrdinalIgnoreCase.Compare(menuName, SmartPanelsRes.Properties.Resources.PanelsMenuName) == 0)
            {
                alreadyExists = this.gmnuPnls;
            }
            else if (this.stMenus.ContainsKey(menuName))
            {
                SPMenuMenu sp_newmenu = new SPMenuMenu();
                sp_newmenu.Header = menuName;
                alreadyExists = sp_newmenu;
                gmnuMenu.Items.Add(alreadyExists);
                menus.Add(menuName, (SPMenuMenu)alreadyExists);
            }
            return (SPMenuMenu)alreadyExists;
        }

        /// <summary>
        /// Wraps one MapBasic item definition, writes the new negative id back into the definition
        /// and the out parameter, and stores the wrapper in mitems. Separators take ids from the
        /// same seed, so ids never collide.
        /// </summary>
        private SPMenuBase CreateMenuItem(MbCommands.MenuItem mitem, out int id)
        {
            if (mitem.isMenuLine)
            {
                SPMenuSeparator sp_mnusep = new SPMenuSeparator(mitem);
                id = mitem.id = --this.beginID;
                mitems.Add(id, sp_mnusep);
                return sp_mnusep;
            }
            SPMenuItem sp_mnu = new SPMenuItem(mitem);
            sp_mnu.Header = mitem.itemName;
            sp_mnu.IsEnabled = mitem.bEnabled;

            // Items with a checked caption toggle their header text in CheckMenuItem instead of
            // showing a check mark, so only plain checkable items get WPF checking.
            if (mitem.isCheckable && string.IsNullOrWhiteSpace(mitem.checkedString))
            {
                sp_mnu.IsCheckable = mitem.isCheckable;
                sp_mnu.IsChecked = mitem.bChecked;
            }

            sp_mnu.Command = SPMenuCommand;
            sp_mnu.CommandParameter = sp_mnu;
            // The gesture text is built from the modifier and the key code read as a character.
            // Example: ModCtrl with key 'S' gives "Ctrl+S"; any other modifier value passes the
            // bare key.
            if (mitem.shortcut != MbCommands.MenuItemShortcut.None)
            {
                switch (mitem.shortcut.mk)
                {
                    case MbCommands.MenuItemShortcut.ModifierKey.ModCtrl:
                        sp_mnu.KeyGesture = (KeyGesture)(new KeyGestureConverter()).ConvertFromString("Ctrl+" + (char)mitem.shortcut.key);
                        break;
                    case MbCommands.MenuItemShortcut.ModifierKey.ModAlt:
                        sp_mnu.KeyGesture = (KeyGesture)(new KeyGestureConverter()).ConvertFromString("Alt+" + (char)mitem.shortcut.key);
                        break;
                    case MbCommands.MenuItemShortcut.ModifierKey.ModShift:
                        sp_mnu.KeyGesture = (KeyGesture)(new KeyGestureConverter()).ConvertFromString("Shift+" + (char)mitem.shortcut.key);
                        break;
                    default:
                        sp_mnu.KeyGesture = (KeyGesture)(new KeyGestureConverter()).ConvertFromString(((char)mitem.shortcut.key).ToString());
                        break;
                }
            }
            id = mitem.id = --this.beginID;

            mitems.Add(id, sp_mnu);
            return sp_mnu;
        }

        private SPMenuBase GetExistingMenuItem(int id)
        {
            if (mitems.ContainsKey(id)) { return mitems[id]; }
            return null;
        }

        /// <summary>
        /// Creates the settings item and adds it to the root; the separator is only registered here
        /// and gets placed by NormalizeMenu once other items appear.
        /// </summary>
        private int AddPropMenu(MbCommands.MenuItem mitem, string helpMessage, MbCommands.MenuItem sep, out int id_sep)
        {
            SPMenuBase sp_mnu;
            int id;
            sp_mnu = this.CreateMenuItem(mitem, out id);
            sp_mnu.ToolTip = helpMessage;
            this.gmnuMenu.Items.Add(sp_mnu);
            this.CreateMenuItem(sep, out id_sep);
            return id;
        }


        /// <summary>
        /// Returns the new item's id, or -1 when the standard menu has no wrapper; NormalizeMenu
        /// runs after each add so the settings item stays last.
        /// </summary>
        public int AddMenuItem(MbCommands.StandardMenu parentMenu, MbCommands.MenuItem mitem, string helpMessage)
        {
            SPMenuBase sp_mnu;
            SPMenuMenu parent_submenu = GetStandardMenu(parentMenu);
            if (null == parent_submenu) { return -1; }
            int id;
            sp_mnu = this.CreateMenuItem(mitem, out id);
            sp_mnu.ToolTip = helpMessage;
            parent_submenu.Items.Add(sp_mnu);
            this.NormalizeMenu();
            return id;
        }

        /// <summary>
        /// Only names GetExistingMenu can resolve are accepted; a custom menu must first exist
        /// through GetOrCreateMenu or CreateMenuWithItem, otherwise -1 is returned.
        /// </summary>
        public int AddMenuItem(string parentMenuName, MbCommands.MenuItem mitem, string helpMessage)
        {
            SPMenuBase sp_mnu;
            SPMenuMenu parent_submenu = GetExistingMenu(parentMenuName);
            if (null == parent_submenu) { return -1; }
            int id;
            sp_mnu = this.CreateMenuItem(mitem, out id);
            sp_mnu.ToolTip = helpMessage;
            parent_submenu.Items.Add(sp_mnu);
            this.NormalizeMenu();
            return id;
        }

        /// <summary>
        /// Unknown ids are ignored. The item is detached from the given menu only if it is there,
        /// but it is disposed either way, which drops its key binding and check handler.
        /// </summary>
        public void DelMenuItem(MbCommands.StandardMenu parentMenu, int menuItemId)
        {
            SPMenuBase subitem = GetExistingMenuItem(menuItemId);
            if (null != subitem)
            {
                SPMenuMenu menu = GetStandardMenu(parentMenu);

                if ((null != menu) && menu.Items.Contains(subitem))
                {
                    menu.Items.Remove(subitem);
                }
                if (subitem is IDisposable)
                {
                    (subitem as IDisposable).Dispose();
                }
                this.NormalizeMenu();
            }
        }

        public void DelMenuItem(string parentMenuName, int menuItemId)
        {
            SPMenuBase subitem = GetExistingMenuItem(menuItemId);
            if (null != subitem)
            {
                SPMenuMenu menu = GetExistingMenu(parentMenuName);

                if ((null != menu) && menu.Items.Contains(subitem))
                {
                    menu.Items.Remove(subitem);
                }
                if (subitem is IDisposable)
                {
                    (subitem as IDisposable).Dispose();
                }
                this.NormalizeMenu();
            }
        }

        /// <summary>
        /// Creates the named menu when needed and adds the item to it; the menu shows only once it
        /// is placed under a parent.
        /// </summary>
        public int CreateMenuWithItem(string menuName, MbCommands.MenuItem mitem, string helpMessage)
        {
            SPMenuBase sp_mnu;
            SPMenuMenu parent_submenu = GetOrCreateMenu(menuName);
            if (null == parent_submenu) { return -1; }
            int id;
            sp_mnu = this.CreateMenuItem(mitem, out id);
            sp_mnu.ToolTip = helpMessage;
            parent_submenu.Items.Add(sp_mnu);
            this.NormalizeMenu();
            return id;
        }

        /// <summary>
        /// The submenu must already resolve; the outer menu is created when missing, then
        /// NormalizeMenu removes it again if it ends up empty and placed in the tree.
        /// </summary>
        public void CreateMenuWithSubmenu(string menuName, string subMenuName)
        {
            SPMenuMenu parent_submenu = GetExistingMenu(subMenuName);
            if (null == parent_submenu) { return; }
            SPMenuMenu menu = GetOrCreateMenu(menuName);
            if (null == menu) { return; }
            menu.Items.Add(parent_submenu);
            this.NormalizeMenu();
        }

        public void AddMenu(string subMenuName)
        {
            SPMenuMenu parent_submenu = GetExistingMenu(subMenuName);
            if (null == parent_submenu) { return; }
            this.gmnuMenu.Items.Add(parent_submenu);
            this.NormalizeMenu();
        }
        public void AddMenu(MbCommands.StandardMenu parentMenu, string subMenuName)
        {
            SPMenuMenu parent_submenu = GetExistingMenu(subMenuName);
            if (null == parent_submenu) { return; }
            SPMenuMenu menu = GetStandardMenu(parentMenu);
            if (null == menu) { return; }
            menu.Items.Add(parent_submenu);
            this.NormalizeMenu();
        }

        /// <summary>
        /// The Panels menu cannot be placed inside another menu; such requests are ignored.
        /// </summary>
        public void AddMenu(string parentMenuName, string subMenuName)
        {
            SPMenuMenu submenu = GetExistingMenu(subMenuName);
            if (null == submenu) { return; }
            if (object.ReferenceEquals(submenu, this.gmnuPnls))
            {
                return;
            }
            SPMenuMenu parent_submenu = GetExistingMenu(parentMenuName);
            if (null == parent_submenu) { return; }
            parent_submenu.Items.Add(submenu);
            this.NormalizeMenu();
        }

        /// <summary>
        /// Only removes a submenu that is a direct child of the root; a submenu nested deeper
        /// stays.
        /// </summary>
        public void RemoveMenu(string subMenuName)
        {
            SPMenuMenu parent_submenu = GetExistingMenu(subMenuName);
            if (null == parent_submenu) { return; }
            if (!gmnuMenu.Items.Contains(parent_submenu)) { return; }
            this.gmnuMenu.Items.Remove(parent_submenu);
            this.NormalizeMenu();
        }
        public void RemoveMenu(MbCommands.StandardMenu parentMenu, string subMenuName)
        {
            SPMenuMenu parent_submenu = GetExistingMenu(subMenuName);
            if (null == parent_submenu) { return; }
            SPMenuMenu menu = GetStandardMenu(parentMenu);
            if (null == menu) { return; }
            if (menu.Items.Contains(parent_submenu))
            {
                menu.Items.Remove(parent_submenu);
            }
            this.NormalizeMenu();
        }
        public void RemoveMenu(string parentMenuName, string subMenuName)
        {
            SPMenuMenu parent_submenu = GetExistingMenu(subMenuName);
            if (null == parent_submenu) { return; }
            SPMenuMenu menu = GetExistingMenu(parentMenuName);
            if (null == menu) { return; }
            if (menu.Items.Contains(parent_submenu))
            {
                menu.Items.Remove(parent_submenu);
            }
            this.NormalizeMenu();
        }

        /// <summary>
        /// Items with a checked caption switch header text between the two captions; others change
        /// their check mark only when checkable. Unknown ids and separators are ignored.
        /// </summary>
        public void CheckMenuItem(int menuItemId, bool bChecked)
        {
            SPMenuBase subitem = GetExistingMenuItem(menuItemId);
            if (null != subitem && subitem is SPMenuItem)
            {
                SPMenuItem x = subitem as SPMenuItem;
                MbCommands.MenuItem mprop = x.MenuItem;
                if (!string.IsNullOrWhiteSpace(mprop.checkedString))
                {
                    x.Header = (!bChecked) ? mprop.uncheckedString : mprop.checkedString;
                }
                else
                {
                    if (x.IsCheckable)
                    {
                        x.IsChecked = bChecked;
                    }
                }
            }
        }
        public void EnableMenuItem(int menuItemId, bool bEnabled)
        {
            SPMenuBase subitem = GetExistingMenuItem(menuItemId);
            if (null != subitem && subitem is SPMenuItem)
            {
                SPMenuItem x = subitem as SPMenuItem;
                x.IsEnabled = bEnabled;
            }
        }
        public void RenameMenuItem(int menuItemId, string itemName)
        {
            SPMenuBase subitem = GetExistingMenuItem(menuItemId);
            if (null != subitem && subitem is SPMenuItem)
            {
                SPMenuItem x = subitem as SPMenuItem;
                x.Header = itemName;
            }
        }
        /// <summary>
        /// Unknown ids and separators report false for both queries.
        /// </summary>
        public bool IsMenuItemEnabled(int menuItemId)
        {
            SPMenuBase subitem = GetExistingMenuItem(menuItemId);
            if (null != subitem && subitem is SPMenuItem)
            {
                SPMenuItem x = subitem as SPMenuItem;
                return x.IsEnabled;
            }
            return false;
        }
        public bool IsMenuItemChecked(int menuItemId)
        {
            SPMenuBase subitem = GetExistingMenuItem(menuItemId);
            if (null != subitem && subitem is SPMenuItem)
            {
                SPMenuItem x = subitem as SPMenuItem;
                return x.IsChecked;
            }
            return false;
        }

        public void SetMenuIcon(MbCommands.StandardMenu menu, object icon)
        {
            SPMenuMenu mnu = GetStandardMenu(menu);
            if (null == mnu) { return; }
            mnu.SetIcon(icon);
        }
        /// <summary>
        /// Unlike the standard overload, a missing named menu is created so the icon can be set in
        /// advance.
        /// </summary>
        public void SetMenuIcon(string menuName, object icon)
        {
            SPMenuMenu mnu = GetOrCreateMenu(menuName);
            if (null == mnu) { return; }
            mnu.SetIcon(icon);
        }
        public void SetMenuItemIcon(int menuItemId, object icon)
        {
            SPMenuBase subitem = GetExistingMenuItem(menuItemId);
            if (null != subitem && subitem is SPMenuItem)
            {
                SPMenuItem x = subitem as SPMenuItem;
                x.SetIcon(icon);
            }
        }

        private void Settings_Click(object sender, RoutedEventArgs args)
        {
            MiHost.PropertyFormShow();
        }

        #region SPMenuBase
        /// <summary>
        /// ContentControl that holds the real library control as its Content; the subclasses reach
        /// that control's members through casts or reflection.
        /// </summary>
        private class SPMenuBase : ContentControl
        {
            protected SPMenuBase(Control ctrl)
            {
                var cls = NetClass.Engn;
                this.Content = ctrl;
            }
        }
        private class SPMenuSeparator : SPMenuBase
        {
            public SPMenuSeparator(MbCommands.MenuItem MenuItem)
                : base(new Separator())
            {
                this.MenuItem = MenuItem;
            }
            public MbCommands.MenuItem MenuItem { get; private set; }
        }
        /// <summary>
        /// Menu wrapper whose content is a library drop-down item or group; Header and Items go to
        /// the wrapped HeaderedItemsControl.
        /// </summary>
        private class SPMenuMenu : SPMenuBase
        {
            /// <summary>
            /// Builds a new DropDownMenuItem from NetClass.Engn's ass_ssw, so that engine must
            /// already be constructed.
            /// </summary>
            public SPMenuMenu()
                : this((ItemsControl)Activator.CreateInstance(NetClass.Engn.ass_ssw.GetType("Syncfusion.Windows.Tools.Controls.DropDownMenuItem")))
            {
            }
            public SPMenuMenu(ItemsControl ctrl)
                : base(ctrl)
            {
            }
            public object Header
            {
                get
                {
                    return (this.Content as HeaderedItemsControl).Header;
                }
                set
                {
                    (this.Content as HeaderedItemsControl).Header = value;
                }
            }
            public ItemCollection Items
            {
                get
                {
                    return (this.Content as HeaderedItemsControl).Items;
                }
            }
            /// <summary>
            /// Sets the wrapped control's Icon by reflection and always returns true.
            /// </summary>
            public bool SetIcon(object icon)
            {
                PropertyInfo pincn = this.Content.GetType().GetProperty("Icon", BindingFlags.Instance | BindingFlags.Public);
                pincn.SetValue(this.Content, icon, null);
                return true;
            }
        }

        /// <summary>
        /// Clickable menu entry: the wrapped drop-down item carries the shared command with this
        /// wrapper as parameter, and its header is a DockPanel with the caption on the left and the
        /// shortcut text on the right.
        /// </summary>
        private class SPMenuItem : SPMenuBase, ICommandSource, IDisposable
        {
            #region var
            Label _lbl;
            Label _kg;
            #endregion
            public MbCommands.MenuItem MenuItem { get; private set; }
            /// <summary>
            /// False only while the IsChecked setter runs, so OnCheckedChanged can tell its own
            /// changes from those made on the control.
            /// </summary>
            private bool autoChecked = true;
            public SPMenuItem(MbCommands.MenuItem MenuItem)
                : base((ItemsControl)Activator.CreateInstance(NetClass.Engn.ass_ssw.GetType("Syncfusion.Windows.Tools.Controls.DropDownMenuItem")))
            {
                DockPanel panel = new DockPanel();

                _lbl = new Label();
                _lbl.HorizontalAlignment = HorizontalAlignment.Left;
                _lbl.HorizontalContentAlignment = HorizontalAlignment.Left;
                DockPanel.SetDock(_lbl, Dock.Left);
                _lbl.Content = "";

                _kg = new Label();
                _kg.HorizontalAlignment = HorizontalAlignment.Right;
                _kg.HorizontalContentAlignment = HorizontalAlignment.Right;
                DockPanel.SetDock(_kg, Dock.Right);
                _kg.Content = "";
                _kg.MinWidth = 40;

                panel.Children.Add(_lbl);
                panel.Children.Add(_kg);
                (this.Content as HeaderedItemsControl).Header = panel;

                // Bound by reflection because the handler type of IsCheckedChanged comes from the
                // library; Dispose removes an equal delegate.
                EventInfo evnt = this.Content.GetType().GetEvent("IsCheckedChanged", BindingFlags.Instance | BindingFlags.Public);
                Delegate del = Delegate.CreateDelegate(evnt.EventHandlerType, this, this.GetType().GetMethod("OnCheckedChanged", BindingFlags.Instance | BindingFlags.NonPublic));
                evnt.AddEventHandler(this.Content, del);

                this.MenuItem = MenuItem;
            }

            /// <summary>
            /// A check change not made through IsChecked is flipped straight back, so the check
            /// state is set only by code such as CheckMenuItem. The flip goes through the setter,
            /// which turns autoChecked off and stops the loop.
            /// </summary>
            private void OnCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                if (this.autoChecked)
                {
                    this.IsChecked = !this.IsChecked;
                }
            }

            /// <summary>
            /// Clearing KeyGesture removes this item's input binding from the main window before
            /// the check handler is detached.
            /// </summary>
            public void Dispose()
            {
                this.KeyGesture = null;
                EventInfo evnt = this.Content.GetType().GetEvent("IsCheckedChanged", BindingFlags.Instance | BindingFlags.Public);
                Delegate del = Delegate.CreateDelegate(evnt.EventHandlerType, this, this.GetType().GetMethod("OnCheckedChanged", BindingFlags.Instance | BindingFlags.NonPublic));
                evnt.RemoveEventHandler(this.Content, del);
            }

            public bool IsCheckable
            {
                get
                {
                    return (bool)this.Content.GetType().GetProperty("IsCheckable", BindingFlags.Instance | BindingFlags.Public).GetValue(this.Content, null);
                }
                set
                {
                    this.Content.GetType().GetProperty("IsCheckable", BindingFlags.Instance | BindingFlags.Public).SetValue(this.Content, value, null);
                }
            }
            public bool IsChecked
            {
                get
                {
                    return (bool)this.Content.GetType().GetProperty("IsChecked", BindingFlags.Instance | BindingFlags.Public).GetValue(this.Content, null);
                }
                // autoChecked is restored in finally, so a failed reflection call does not leave
                // the item refusing control-side changes forever.
                set
                {
                    bool original = this.autoChecked;
                    this.autoChecked = false;
                    try
                    {
                        this.Content.GetType().GetProperty("IsChecked", BindingFlags.Instance | BindingFlags.Public).SetValue(this.Content, value, null);
                    }
                    finally
                    {
                        this.autoChecked = original;
                    }
                }
            }
            /// <summary>
            /// Reads and writes only the left caption label, not the control's Header, which holds
            /// the whole DockPanel.
            /// </summary>
            public object Header
            {
                get
                {
                    return this._lbl.Content;
                }
                set
                {
                    this._lbl.Content = value;
                }
            }

            public ICommand Command
            {
                get
                {
                    return (this.Content as ICommandSource).Command;
                }
                set
                {
                    this.Content.GetType().GetProperty("Command", BindingFlags.Instance | BindingFlags.Public).SetValue(this.Content, value, null);
                }
            }

            public object CommandParameter
            {
                get
                {
                    return (this.Content as ICommandSource).CommandParameter;
                }
                set
                {
                    this.Content.GetType().GetProperty("CommandParameter", BindingFlags.Instance | BindingFlags.Public).SetValue(this.Content, value, null);
                }
            }

            public IInputElement CommandTarget
            {
                get
                {
                    return (this.Content as ICommandSource).CommandTarget;
                }
                set
                {
                    this.Content.GetType().GetProperty("CommandTarget", BindingFlags.Instance | BindingFlags.Public).SetValue(this.Content, value, null);
                }
            }

            private InputBinding _ib;
            /// <summary>
            /// Replaces this item's key binding on the main window: the old binding is removed, and
            /// a new one sends SPMenuCommand with this item as parameter, so a shortcut runs the
            /// same path as a click. The right label shows the gesture text. Errors are swallowed,
            /// leaving the item without a shortcut.
            /// </summary>
            public InputGesture KeyGesture
            {
                get
                {
                    if (this._ib != null)
                        return this._ib.Gesture;
                    return null;
                }
                set
                {
                    try
                    {
                        if (this._ib != null)
                        {
                            if (NetClass.Engn.Wnd.InputBindings.Contains(this._ib))
                            {
                                NetClass.Engn.Wnd.InputBindings.Remove(this._ib);
                            }
                        }
                        if (value != null)
                        {
                            this._ib = new InputBinding(EngineX64.SPMenuCommand, value);
                            this._ib.CommandParameter = this;
                            Application.Current.MainWindow.InputBindings.Add(this._ib);
                            _kg.Content = new KeyGestureConverter().ConvertTo(value, typeof(string)).ToString();
                        }
                        else
                        {
                            this._ib = null;
                            _kg.Content = "";
                        }
                    }
                    catch
                    {
                    }
                }
            }

            public bool SetIcon(object icon)
            {
                PropertyInfo pincn = this.Content.GetType().GetProperty("Icon", BindingFlags.Instance | BindingFlags.Public);
                pincn.SetValue(this.Content, icon, null);
                return true;
            }
        }
        #endregion
        #endregion

        #region Panel support
        /// <summary>
        /// Shows a WinForms control as a pane in the host's docking manager. Registration is lazy
        /// and is retried by SetPanelState and Activate whenever UserControl reports no live pane;
        /// the pane's WPF Name is "sp_" plus the id in N format.
        /// </summary>
        internal class Win64Panel : IDisposable
        {
            private System.Windows.Forms.Integration.WindowsFormsHost _host;
            private Win64.WindowListWrapped.WindowInfo_wrapped _windowInfo;
            private System.Windows.Forms.Control _control;
            private System.Guid _id = Guid.Empty;
            string _title;
            private System.Windows.FrameworkElement _userControl;
            private System.Windows.Media.Brush _img;

            private Win64Panel() { }
            public Win64Panel(string title, Guid id, System.Windows.Forms.Control control)
            {
                // Only the control is required; a null title is accepted.
                if (control == null) { throw new ArgumentException("Value must not be null", "control"); }
                _title = title;
                _id = id;
                _control = control;
                _img = Engn.img_sp_doc;
            }
            private static EngineX64 Engn { get { return NetClass.Engn; } }

            /// <summary>
            /// Raises VisibilityChanged under the pane's name and restarts the appear timer
            /// whenever the WinForms host loads or unloads.
            /// </summary>
            private void OnRegisterChanged()
            {
                Engn.RaiseVisibilityChanged("sp_" + _id.ToString("N"));
                Engn.setAppear();
            }
            private bool testControl()
            {
                if (Engn == null || Engn.miDockingManager == null || _control == null || _control.IsDisposed)
                {
                    return false;
                }
                return true;
            }
            /// <summary>
            /// Returns the pane's WPF control, or null when the engine or control is gone, the host
            /// is not loaded, or registration did not finish; the null path also clears the cached
            /// control so a later registration takes the new one.
            /// </summary>
            public System.Windows.FrameworkElement UserControl
            {
                get
                {
                    if (!this.testControl()) { return null; }

                    if (_host == null || !_host.IsLoaded || _control.Parent == null || _control.Parent.IsDisposed || _windowInfo == null)
                    {
                        _userControl = null;
                        return null;
                    }
                    if (_userControl == null)
                    {
                        _userControl = _windowInfo.UserControl;
                    }
                    return _userControl;
                }
            }

            public bool IsRegistred
            {
                get
                {
                    return UserControl != null;
                }
            }

            /// <summary>
            /// Builds a fresh WindowsFormsHost, disposing any old one, and docks it through the
            /// host's DockUserControl with the layout Name "sp_…" and State "Hidden". Returns false
            /// when the call gives no window info or anything throws.
            /// </summary>
            public bool RegisterPanel()
            {
                if (this.IsRegistred) { return true; }
                try
                {
                    if (_host != null)
                    {
                        _host.Unloaded -= new RoutedEventHandler(host_Unloaded);
                        _host.Loaded -= new RoutedEventHandler(host_Loaded);
                        _host.Dispose();
                        _host = null;
                    }
                    _host = new WindowsFormsHost();
                    _host.Child = _control;
                    // The random name starts with a letter because WPF element names cannot start
                    // with a digit, which a GUID in N format can.
                    _host.Name = "a" + Guid.NewGuid().ToString("N");
                    _host.Unloaded += new RoutedEventHandler(host_Unloaded);
                    _host.Loaded += new RoutedEventHandler(host_Loaded);

                    var win = Engn.miDockingManager.GetType().GetMethod("DockUserControl", new Type[] { Engn.ass_mit.GetType("MapInfo.Types.NativeHandleContractInsulator"), typeof(string), typeof(IEnumerable<KeyValuePair<string, string>>) });

                    // The WPF host is passed to the other side as an add-in contract, wrapped in
                    // the host's NativeHandleContractInsulator type, which is what DockUserControl
                    // takes.
                    var x = System.AddIn.Pipeline.FrameworkElementAdapters.ViewToContractAdapter(_host);
                    Type cls = Engn.ass_mit.GetType("MapInfo.Types.NativeHandleContractInsulator");
                    var contract_obj = Activator.CreateInstance(cls, x);

                    string panelName = "sp_" + _id.ToString("N");
                    IEnumerable<KeyValuePair<string, string>> layout = new KeyValuePair<string, string>[]
                    {
                        new KeyValuePair<string, string>("Name", panelName),
                        new KeyValuePair<string, string>("State", "Hidden"),
                    };
                    object liteM = win.Invoke(Engn.miDockingManager, new object[] { contract_obj, this._title, layout });
                    if (liteM == null || !Win64.WindowListWrapped.__TypeHolder.NewTypes[typeof(Win64.WindowListWrapped.WindowInfo_wrapped)].IsAssignableFrom(liteM.GetType()))
                    {
                        return false;
                    }

                    _windowInfo = new Win64.WindowListWrapped.WindowInfo_wrapped(liteM);
                    _windowInfo.WindowGroup = SmartPanelsRes.Properties.Resources.SmartPanelsMenuName;
                    // The private _isHideOnCloseButton flag is set so the pane's close button
                    // hides it instead of closing it.
                    _windowInfo.__obj.GetType().GetField("_isHideOnCloseButton", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(_windowInfo.__obj, true);

                    _windowInfo.Visible = false;
                    this.SetIcon();
                    // Refreshes the window list views so the new pane shows up in their listings.
                    this.UpdateWindowListControls();
                    return true;
                }
                catch
                {
                    return false;
                }
            }

            /// <summary>
            /// For the window list and the workspace explorer, refreshes the private default
            /// collection view of their content control and updates its layout; other window types
            /// are skipped.
            /// </summary>
            private void UpdateWindowListControls()
            {
                foreach (var wnd in Engn.DockingWindows)
                {
                    if (wnd.WindowType == Win64.WindowListWrapped.WindowType_wrapped.WindowList)
                    {
                        FrameworkElement uc = wnd.UserControl;
                        if (uc != null)
                        {
                            PropertyInfo pinfDocumentContent = uc.GetType().GetProperty("DocumentContent", BindingFlags.Instance | BindingFlags.Public);
                            if (pinfDocumentContent != null)
                            {
                                UserControl uc1 = (UserControl)pinfDocumentContent.GetValue(uc, null);
                                ListCollectionView localView = (ListCollectionView)uc1.GetType().GetField("_defaultView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(uc1);
                                localView.Refresh();
                                uc1.UpdateLayout();
                            }
                        }
                        continue;
                    }
                    if (wnd.WindowType == Win64.WindowListWrapped.WindowType_wrapped.WorkspaceExplorer)
                    {
                        FrameworkElement uc = wnd.UserControl;
                        if (uc != null)
                        {
                            PropertyInfo pinfDocumentContent = uc.GetType().GetProperty("DocumentContent", BindingFlags.Instance | BindingFlags.Public);
                            if (pinfDocumentContent != null)
                            {
                                UserControl uc1 = (UserControl)pinfDocumentContent.GetValue(uc, null);
                                uc1 = (UserControl)uc1.GetType().GetField("WindowListControl", BindingFlags.Instance | BindingFlags.Public).GetValue(uc1);
                                ListCollectionView localView = (ListCollectionView)uc1.GetType().GetField("_defaultView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(uc1);
                                localView.Refresh();
                                uc1.UpdateLayout();
                            }
                        }
                        continue;
                    }
                }
            }

            void host_Loaded(object sender, RoutedEventArgs e) { this.OnRegisterChanged(); }
            /// <summary>
            /// On unload the host gets a new empty control in place of the panel's own control, and
            /// listeners are told the pane changed.
            /// </summary>
            void host_Unloaded(object sender, RoutedEventArgs e) { _host.Child = new System.Windows.Forms.Control(); this.OnRegisterChanged(); }

            /// <summary>
            /// A registered pane is closed with a MapBasic "close window" command before the host
            /// and the WinForms control are disposed; every error is swallowed, so disposal never
            /// throws.
            /// </summary>
            public void Dispose()
            {
                try
                {
                    if (this.IsRegistred)
                    {
                        int windowId = this.WindowID;
                        if (windowId >= 0)
                        {
                            try { MiHost.EvalCommand("mb", new object[] { string.Format("close window {0}", windowId) }); }
                            catch { }
                        }

                    }

                    if (_host != null)
                    {
                        _host.Unloaded -= new RoutedEventHandler(host_Unloaded);
                        _host.Loaded -= new RoutedEventHandler(host_Loaded);
                        _host.Dispose();
                        _host = null;
                    }
                    _windowInfo = null;
                    _userControl = null;

                    if (_control != null)
                    {
                        _control.Dispose();
                        _control = null;
                    }
                }
                catch { }
            }

            /// <summary>
            /// -1 means the pane is not registered.
            /// </summary>
            private int WindowID
            {
                get
                {
                    if (this.IsRegistred)
                    {
                        return _windowInfo.WindowId;
                    }
                    return -1;
                }
            }

            /// <summary>
            /// Values are cast directly from the docking manager's GetState result, so they follow
            /// the manager's numbering.
            /// </summary>
            public enum DockState : int
            {
                Dock = 0,
                Float = 1,
                Hidden = 2,
                AutoHidden = 3,
                Document = 4
            }

            public DockState State
            {
                get
                {
                    if (!this.IsRegistred)
                    {
                        return DockState.Hidden;
                    }
                    return (DockState)(int)Engn.dockingManager.GetType().GetMethod("GetState", BindingFlags.Static | BindingFlags.Public).Invoke(Engn.dockingManager, new object[] { UserControl });
                }
                set
                {
                    this.SetPanelState(value, true);
                }
            }

            /// <summary>
            /// Registers the pane if needed, then only toggles visibility: a shown pane asked for
            /// Hidden is hidden, and a hidden pane asked for any other state is shown, with
            /// AutoHidden passed on to the manager. A shown pane asked for Dock, Float or Document
            /// is left as it is.
            /// </summary>
            public void SetPanelState(DockState state, bool updateManager)
            {
                if (!this.IsRegistred)
                {
                    if (!this.RegisterPanel()) { return; }
                }

                bool visible = _windowInfo.Visible;
                if (visible && state == DockState.Hidden)
                {
                    _windowInfo.Visible = false;
                    return;
                }

                if (!visible && state != DockState.Hidden)
                {
                    _windowInfo.Visible = true;
                    if (state == DockState.AutoHidden)
                    {
                        Engn.dockingManager.GetType().GetMethod("SetState", BindingFlags.Static | BindingFlags.Public).Invoke(Engn.dockingManager, new object[] { UserControl, DockState.AutoHidden });
                    }
                }
            }

            public enum DockSide : int
            {
                Left = 0,
                Top,
                Right,
                Bottom,
                Tabbed,
                None
            }

            /// <summary>
            /// Values are cast to and from the docking manager's side numbering; None is returned
            /// when the pane is not registered.
            /// </summary>
            public DockSide Side
            {
                get
                {
                    if (!this.IsRegistred)
                    {
                        return DockSide.None;
                    }
                    return (DockSide)(int)Engn.dockingManager.GetType().GetMethod("GetSide", BindingFlags.Static | BindingFlags.Public).Invoke(Engn.dockingManager, new object[] { UserControl });
                }
                // Makes sure the pane is shown, puts it first in dock order on the given side,
                // then checks the state again. The State setter only changes visibility, so the
                // side call does the actual docking.
                set
                {
                    if (this.State != DockState.Dock)
                    {
                        this.State = DockState.Dock;
                    }

                    if (!this.IsRegistred) { return; }
                    Engn.dockingManager.GetType().GetMethod("SetIndexInDockMode", BindingFlags.Static | BindingFlags.Public).Invoke(Engn.dockingManager, new object[] { UserControl, 0 });
                    Engn.dockingManager.GetType().GetMethod("SetSide", BindingFlags.Static | BindingFlags.Public).Invoke(Engn.dockingManager, new object[] { UserControl, value, DockState.Dock });

                    if (this.State != DockState.Dock)
                    {
                        this.State = DockState.Dock;
                    }
                }
            }

            /// <summary>
            /// Registers and shows the pane as needed; auto-hidden panes are opened through their
            /// side panel tab, others are made the docking manager's active window.
            /// </summary>
            public void Activate()
            {
                if (!this.IsRegistred)
                {
                    if (!this.RegisterPanel()) { return; }
                }

                if (this.State == DockState.AutoHidden)
                {
                    this.ShowAutoHide();
                    return;
                }

                PropertyInfo pi_ActiveWindow = Engn.dockingManager.GetType().GetProperty("ActiveWindow", BindingFlags.Instance | BindingFlags.Public);
                pi_ActiveWindow.SetValue(Engn.dockingManager, UserControl, null);
            }

            /// <summary>
            /// Goes through the manager's private auto-hide container to the side panel for the
            /// pane's dock side and selects the pane's tab; if any step finds nothing, the method
            /// returns without effect.
            /// </summary>
            private void ShowAutoHide()
            {
                MethodInfo mi_GetSidePanelDock = Engn.dockingManager.GetType().GetMethod("GetSidePanelDock", BindingFlags.Static | BindingFlags.Public);
                Dock dock = (Dock)mi_GetSidePanelDock.Invoke(null, new object[] { UserControl });

                object vasAutoHider = Engn.dockingManager.GetType().GetField("m_primaryChild", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Engn.dockingManager);
                if (vasAutoHider == null)
                {
                    return;
                }
                FrameworkElement sidePanel = (FrameworkElement)vasAutoHider.GetType().GetMethod("GetSidePanel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(vasAutoHider, new object[] { dock });
                if (sidePanel == null)
                {
                    return;
                }

                ObservableCollection<FrameworkElement> tabChild = (ObservableCollection<FrameworkElement>)sidePanel.GetType().GetProperty("TabChildren", BindingFlags.Instance | BindingFlags.Public).GetValue(sidePanel, null);
                if (tabChild == null)
                {
                    return;
                }

                if (tabChild.Contains(UserControl))
                {
                    sidePanel.GetType().GetMethod("SelectTab", BindingFlags.Instance | BindingFlags.Public).Invoke(sidePanel, new object[] { UserControl });
                }
            }

            /// <summary>
            /// Defaults to the engine's document brush; setting it also applies it to a pane that
            /// is already registered, and RegisterPanel applies it on registration.
            /// </summary>
            public System.Windows.Media.Brush Icon
            {
                get { return _img; }
                set { _img = value; this.SetIcon(); }
            }

            private void SetIcon()
            {
                if (this.IsRegistred)
                {
                    Engn.dockingManager.GetType().GetMethod("SetIcon").Invoke(Engn.dockingManager, new object[] { UserControl, _img });
                }
            }

            public System.Windows.Forms.Control ControlContainer { get { return _control; } }

            /// <summary>
            /// Before registration the stored title is returned; afterwards the docking manager's
            /// header, which can be null. The setter always stores the title, so it is used on the
            /// next registration.
            /// </summary>
            public string Header
            {
                get
                {
                    if (!this.IsRegistred)
                    {
                        return _title;
                    }

                    object head = Engn.dockingManager.GetType().GetMethod("GetHeader", BindingFlags.Static | BindingFlags.Public).Invoke(null, new object[] { UserControl });
                    if (head == null) return null;
                    return head.ToString();
                }
                set
                {
                    _title = value;
                    if (!this.IsRegistred) { return; }
                    Engn.dockingManager.GetType().GetMethod("SetHeader", BindingFlags.Static | BindingFlags.Public).Invoke(null, new object[] { UserControl, value });
                }
            }
        }
        #endregion

        #region FrontWindow
        /// <summary>
        /// Active-window changes only restart the 100 ms timer; the tick reads the front window
        /// once the changes stop.
        /// </summary>
        private void OnActiveWindowChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            if (tm_ActiveWindow != null)
            {
                tm_ActiveWindow.Stop();
                tm_ActiveWindow.Start();
            }
        }

        private void OnDropDownOpening(object sender, CancelEventArgs args)
        {
            Win32Api.SetFocus(this.MainhWnd);
        }

        /// <summary>
        /// Last reported front window: a holds its id and b its window type, both 0 when there is
        /// none.
        /// </summary>
        private DataIntInt frontWindow;

        private System.Windows.Forms.Timer tm_ActiveWindow = null;
        /// <summary>
        /// Reads the front window id and its type through MapBasic and notifies MiHost only when
        /// the pair differs from the stored one. If there is no front window, a value does not
        /// parse, or a call throws, the pair drops to (0, 0), reported once if the stored id was
        /// nonzero.
        /// </summary>
        private void tm_ActiveWindow_Tick(object sender, System.EventArgs e)
        {
            if (tm_ActiveWindow == null) { return; }
            tm_ActiveWindow.Stop();
            try
            {
                int nWinId;
                string szCmd = EvalMapBasicCommand("FrontWindow()");
                if (int.TryParse(szCmd, out nWinId) && nWinId > 0)
                {
                    int nWinType;
                    szCmd = EvalMapBasicCommand(string.Format("WindowInfo({0},{1})", szCmd, 3));
                    if (int.TryParse(szCmd, out nWinType))
                    {
                        if (this.frontWindow.a != nWinId || this.frontWindow.b != nWinType)
                        {
                            this.frontWindow.a = nWinId;
                            this.frontWindow.b = nWinType;
                            MiHost.OnFrontWindowChanged(new FrontWindowChangeEventArgs(this.frontWindow.a, this.frontWindow.b));
                        }
                        return;
                    }

                }
            }
            catch
            {
            }

            if (this.frontWindow.a != 0)
            {
                this.frontWindow.a = 0;
                this.frontWindow.b = 0;
                MiHost.OnFrontWindowChanged(new FrontWindowChangeEventArgs(this.frontWindow.a, this.frontWindow.b));
            }
        }

        internal override int FrontWindow
        {
            get
            {
                return this.frontWindow.a;
            }
            set
            {
                this.setFrontWindow(value);
            }
        }

        internal override int FrontWindowType { get { return this.frontWindow.b; } }

        /// <summary>
        /// Suspends redraw around the MapBasic "set window … front" command; errors are ignored, so
        /// redraw is always resumed.
        /// </summary>
        private void setFrontWindow(int win_id)
        {
            this.SetRedrawWindow(false);
            try
            {
                MiHost.EvalCommand("mb", new object[] { string.Format("set window {0} front", win_id) });
            }
            catch
            {
            }
            this.SetRedrawWindow(true);
        }

        /// <summary>
        /// Both helpers turn a GDI+ bitmap into a WPF BitmapSource through an HBITMAP; the first
        /// wraps it in an ImageBrush.
        /// </summary>
        private Brush CreateBrushFromBitmap(System.Drawing.Bitmap bitmap)
        {
            BitmapSource bmp = Imaging.CreateBitmapSourceFromHBitmap(bitmap.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            return new ImageBrush(bmp);
        }

        private BitmapSource GetBitmapSource(System.Drawing.Bitmap bitmap)
        {
            BitmapSource bmp = Imaging.CreateBitmapSourceFromHBitmap(bitmap.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            return bmp;
        }
        #endregion

        /// <summary>
        /// All document windows dock in the docking manager, so the engine always reports
        /// maximized.
        /// </summary>
        internal override bool IsMdiMaximized { get { return true; } }
        private int redrawCounter = 0;
        private static Action EmptyDelegate = delegate { };
        /// <summary>
        /// Calls nest through a counter: only the first suspend locks window updates on the main
        /// window, and only the matching last resume unlocks them and runs an empty delegate at
        /// Render priority to push a repaint. Example: suspend, suspend, resume keeps the lock; the
        /// second resume releases it.
        /// </summary>
        internal override void SetRedrawWindow(bool bRedraw)
        {
            if (bRedraw)
            {
                this.redrawCounter--;
                if (this.redrawCounter == 0)
                {
                    Win32Api.LockWindowUpdate(IntPtr.Zero);
                    this.Wnd.Dispatcher.Invoke(DispatcherPriority.Render, EmptyDelegate);
                }
            }
            else
            {
                this.redrawCounter++;
                if (this.redrawCounter == 1)
                {
                    Win32Api.LockWindowUpdate(this.MainhWnd);
                }
            }
        }

        /// <summary>
        /// Looks the window up by id in the docking window list; -1 when it is not found or the
        /// lookup throws.
        /// </summary>
        internal override int GetWindowType(int win_id)
        {
            try
            {
                var wnd = this.DockingWindows.FromId(win_id);
                if (wnd != null)
                {
                    return (int)wnd.WindowType;
                }
            }
            catch
            {
            }
            return -1;
        }

        internal override bool IsAppActivated { get { return (isApplicationActive); } }

        /// <summary>
        /// Places each alert relative to the process's main window, sized from the alert form.
        /// </summary>
        protected override void alert_BeforeFormShow(object sender, AlertFormEventArgs e)
        {
            e.Location = this.GetAlertPosition(Process.GetCurrentProcess().MainWindowHandle, e.AlertForm.Size);
        }
        /// <summary>
        /// Uses the engine's default delay; the other overload sets HTML handling and delay for
        /// this call and leaves them on the alert control.
        /// </summary>
        internal override void ShowAlert(string title, string text)
        {
            this.alert.AutoFormDelay = this.AlertDelay;
            this.alert.Show(null, title, text);
        }
        internal override void ShowAlert(string title, string text, int delay, bool allowHtmlText)
        {
            this.alert.AllowHtmlText = allowHtmlText;
            this.alert.AutoFormDelay = delay;
            this.alert.Show(null, title, text);
            this.alert.AllowHtmlText = allowHtmlText;
            this.alert.AutoFormDelay = delay;
        }
        /// <summary>
        /// The host method's argument count decides the call: one parameter takes just the command,
        /// two take the command plus true, and any other count throws the version error. The method
        /// is looked up on every call.
        /// </summary>
        private string EvalMapBasicCommand(string cmd)
        {
            MethodInfo mi_getConfig = this.miApp.GetType().GetMethod("EvalMapBasicCommand", BindingFlags.Instance | BindingFlags.Public);
            switch (mi_getConfig.GetParameters().Length - 1)
            {
                case 0:
                    return (string)mi_getConfig.Invoke(this.miApp, new object[] { cmd });
                case 1:
                    return (string)mi_getConfig.Invoke(this.miApp, new object[] { cmd, true });
                default:
                    throw new System.Exception("Unknown MapInfo version.");
            }
        }

        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        public void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);
        }

        public object ExitFrame(object f)
        {
            ((DispatcherFrame)f).Continue = false;
            return null;
        }

        /// <summary>
        /// Shows the wait cursor for the length of a using block and restores whatever override was
        /// set before, so nested blocks restore correctly.
        /// </summary>
        public class WaitCursor : System.IDisposable
        {
            private Cursor _previousCursor;

            public WaitCursor()
            {
                _previousCursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Wait;
            }

            public void Dispose()
            {
                Mouse.OverrideCursor = _previousCursor;
            }
        }

        /// <summary>
        /// Identifiers passed to the host's GetContextMenu; GetStandardMenu uses only some of them.
        /// </summary>
        public enum ContextMenuId : int
        {
            AdornmentShortcut = 32,
            BrowserShortcut = 18,
            CmdShortcut = 21,
            DataGridColFilterSelectShortcut = 48,
            DataGridColFilterShortcut = 47,
            DefaultShortcut = 16,
            LayoutShortcut = 19,
            LcGroupsShortcut = 35,
            LcLayersShortcut = 33,
            LcMapsShortcut = 34,
            LcOverridesShortcut = 38,
            LegendDesignerShortcut = 50,
            LegendShortcut = 23,
            MapperShortcut = 17,
            MessageWinShortcut = 26,
            RedistrictShortcut = 22,
            StatisticsWinShortcut = 27,
            TableAdornmentShortcut = 36,
            TableListTablesShortcut = 37,
            ThreeDMapShortcut = 25,
        }
    }
}
