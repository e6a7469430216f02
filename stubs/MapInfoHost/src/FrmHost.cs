// Stands in for the main window of MapInfo Pro 32-bit and its MBX: a menu bar, an MDI area of document
// windows, the engine's form (NetClass.GetHWND) put into the window, and the NetClass calls that the MBX
// and the bridge make (start, menu clicks, window and selection events, close).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RalveVio;

namespace MapInfoHost
{
    internal partial class FrmHost : Form
    {
        /// <summary>The id under which the host's MBX registers (regMbx).</summary>
        internal const string MbxUid = "MapInfoHost";

        internal readonly MbModel Model;
        /// <summary>
        /// Document windows here are non-top-level forms in a panel, not MDI children of an MDI
        /// client as in MapInfo Pro 32-bit.
        /// </summary>
        internal readonly Panel MdiArea = new Panel { Dock = DockStyle.Fill, BackColor = SystemColors.AppWorkspace };
        internal readonly MenuStrip MenuBar = new MenuStrip { LayoutStyle = ToolStripLayoutStyle.Flow };
        internal Form EngineForm { get; private set; }
        internal int MbxId { get; private set; }
        internal bool ToolPushed;
        internal bool MdiMaximized;
        readonly Dictionary<int, Form> docs = new Dictionary<int, Form>();

        internal FrmHost()
        {
            Text = "MapInfo Pro";
            Size = new Size(1200, 800);
            Model = new MbModel(StandardMenus);
            Model.Post = a => BeginInvoke(a);
            Controls.Add(MdiArea);
            Controls.Add(MenuBar);
            MainMenuStrip = MenuBar;

            Model.MenusChanged += BuildMenus;
            Model.WindowOpened += OpenDoc;
            Model.WindowClosed += w => { if (docs.TryGetValue(w.Id, out Form f)) { docs.Remove(w.Id); f.Close(); } NetClass.removeDocumentWindow(w.Id); };
            Model.FrontWindowChanged += w => NetClass.OnFrontWindowChange(new DataIntInt { a = w == null ? 0 : w.Id, b = w == null ? 0 : w.Type });
            // The front document comes on top of the MDI area, maximized while the documents are.
            Model.FrontWindowChanged += w =>
            {
                if (w != null && docs.TryGetValue(w.Id, out Form f) && f.Parent == MdiArea)
                {
                    if (MdiMaximized) f.WindowState = FormWindowState.Maximized;
                    f.BringToFront();
                }
            };
            Model.SelectionChanged += (type, cnt, row, table) => NetClass.OnSelChangedEvent(type, cnt, row, table);
            AddUserCommands();
            BuildMenus();
            Bridge.Register(this);
        }

        /// <summary>The menus of the MapInfo menu bar, under their names in the engine's resources.</summary>
        internal static string[] StandardMenus
        {
            get
            {
                return new[] { SmartPanelsRes.Properties.Resources.mnuFile, SmartPanelsRes.Properties.Resources.mnuEdit,
                    SmartPanelsRes.Properties.Resources.mnuTools, SmartPanelsRes.Properties.Resources.mnuObjects,
                    SmartPanelsRes.Properties.Resources.mnuQuery, SmartPanelsRes.Properties.Resources.mnuTable,
                    SmartPanelsRes.Properties.Resources.mnuOptions, SmartPanelsRes.Properties.Resources.mnuMap,
                    SmartPanelsRes.Properties.Resources.mnuBrowse, SmartPanelsRes.Properties.Resources.mnuWindow,
                    SmartPanelsRes.Properties.Resources.mnuHelp };
            }
        }

        /// <summary>What the MBX and the bridge do when MapInfo loads them.</summary>
        internal bool Start()
        {
            if (!NetClass.CreateForm(Handle, MdiArea.Handle, Bridge.Module, Model.Selection.Count, Model.SelectionTable ?? ""))
                return false;
            // The bridge puts the engine's form into the main window and the MDI area into its container.
            EngineForm = Control.FromHandle(NetClass.GetHWND()) as Form;
            if (EngineForm != null)
            {
                EngineForm.TopLevel = false;
                EngineForm.FormBorderStyle = FormBorderStyle.None;
                EngineForm.Dock = DockStyle.Fill;
                Controls.Add(EngineForm);
                EngineForm.BringToFront();
                Control container = Control.FromHandle(NetClass.GetContainerHWND());
                if (container != null)
                    MdiArea.Parent = container;
                EngineForm.Show();
            }
            // The MBX's own menu: the engine's menus hang under it, its item opens the properties dialog.
            string[] strings = NetClass.GetLocalStrings();
            Model.MenuBar.Add(strings[2]);
            Model.AddItem(strings[2], new MbMenuItem { Text = strings[1], Handler = NetClass.ShowProperties }, true);
            NetClass.OnIniting();
            NetClass.OnInited();
            MbxId = NetClass.regMbx(MbxUid);
            NetClass.beforeMbxStart(MbxId);
            NetClass.afterMbxStart(MbxId);
            return true;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Start();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            NetClass.unregMbx(MbxUid);
            NetClass.Close();
            base.OnFormClosed(e);
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            NetClass.OnAppActivated(true);
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            NetClass.OnAppActivated(false);
        }

        void BuildMenus()
        {
            MenuBar.Items.Clear();
            foreach (string name in Model.MenuBar)
                MenuBar.Items.Add(BuildMenu(name));
        }

        ToolStripMenuItem BuildMenu(string name)
        {
            var menu = new ToolStripMenuItem(name);
            foreach (MbMenuItem item in Model.Menu(name).Items)
            {
                if (item.Line)
                {
                    menu.DropDownItems.Add(new ToolStripSeparator());
                    continue;
                }
                ToolStripMenuItem mi = item.Submenu != null ? BuildMenu(item.Submenu) : new ToolStripMenuItem(
                    item.Checkable && !item.Checked && item.UncheckedText != null ? item.UncheckedText : item.Text);
                mi.Checked = item.Checked && item.UncheckedText == null;
                mi.Enabled = item.Enabled;
                mi.ToolTipText = item.Help;
                if (item.Shortcut != null)
                    mi.ShortcutKeyDisplayString = item.Shortcut.Split('/')[0];
                if (item.Submenu == null)
                {
                    int id = item.Id;
                    Action handler = item.Handler ?? (() => NetClass.RaiseMenuEvent(id));
                    mi.Click += (s, e) => handler();
                }
                menu.DropDownItems.Add(mi);
            }
            return menu;
        }

        void OpenDoc(MbWindow w)
        {
            var f = new Form { TopLevel = false, Text = w.Title, Size = new Size(400, 300), Tag = w };
            ShowContent(w, f);
            f.Activated += (s, e) => Model.SetFrontWindow(w.Id);
            f.Enter += (s, e) => Model.SetFrontWindow(w.Id);
            f.FormClosed += (s, e) => { if (docs.Remove(w.Id)) Model.CloseWindow(w.Id); };
            // A document maximized by its button becomes the front window.
            f.Resize += (s, e) =>
            {
                bool max = f.WindowState == FormWindowState.Maximized;
                if (max != MdiMaximized && f.Parent == MdiArea) NetClass.setDocumentMaximized(MdiMaximized = max);
                if (max && f.Parent == MdiArea) Model.SetFrontWindow(w.Id);
            };
            f.TextChanged += (s, e) => NetClass.setDocumentWindowText(w.Id, f.Text);
            f.Move += (s, e) => NetClass.setDocumentWindowPos(w.Id);
            f.MouseClick += (s, e) => { if (ToolPushed && w.Type == MbModel.WinMapper) NetClass.OnToolButtonEvent(w.Id, e.X, e.Y); };
            docs.Add(w.Id, f);
            Bridge.Windows[w.Handle = f.Handle] = f;
            MdiArea.Controls.Add(f);
            f.Show();
            f.BringToFront();
            NetClass.addDocumentWindow(w.Id, w.Title);
        }
    }
}
