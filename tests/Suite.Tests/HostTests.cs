/*
 * Drives the engine through the FrmHost form as a user would: each test writes a settings file
 * naming a plug-in compiled at run time, opens the host, pumps messages, then clicks menus,
 * answers modal dialogs on a timer, and checks engine events, model state and what is written to
 * the settings file. The constructor keeps the current settings and routes message boxes into
 * boxes; Dispose stops the timer, closes the host, clears the engine's hasSQLite and hasOracle
 * flags and writes the settings back. Start must run before any menu is used, and Answer must be
 * set up before the click that opens a modal dialog, because that click returns only after the
 * dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraEditors;
using MapInfoHost;
using RalveVio;
using Xunit;
using Res = SmartPanelsRes.Properties.Resources;

namespace Suite.Tests
{
    /// <summary>The engine started by the stand-in host (as MapInfo with the MBX starts it), driven as a user would.</summary>
    public class HostTests : IDisposable
    {
        /// <summary>
        /// How long the settings load and save may wait for the file's lock.
        /// </summary>
        static readonly TimeSpan wait = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Fixed so the compiled plug-in's PluginUID and the assertions on Plugins and on the saved
        /// settings use the same value.
        /// </summary>
        static readonly Guid PluginUid = new Guid("0b6c1d2e-3f40-4a5b-8c6d-7e8f9a0b1c2d");

        // A plug-in as the suite's plug-ins are: a dock panel made in Init, put in the Panels menu when the engine is up.
        static readonly Lazy<Assembly> plugin = new Lazy<Assembly>(() =>
        {
            // Compiled once per process on the first read of Value, against the engine and UI
            // libraries in the tests' output directory.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            var opt = new System.CodeDom.Compiler.CompilerParameters(new[] { "System.dll", "System.Xml.dll",
                "System.Windows.Forms.dll", "System.Drawing.dll", Path.Combine(dir, "RalveVio.dll"), Path.Combine(dir, "DevExpress.StandIn.dll") });
            opt.OutputAssembly = Path.Combine(Path.GetTempPath(), "HostTestPlugin" + Guid.NewGuid().ToString("N") + ".dll");
            // Init makes the dock panel and subscribes to Inited, so the Panels menu item appears
            // only after the engine has started; the GUID is spliced into the source from
            // PluginUid, and RestoredPanels returns the panel's id.
            var res = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(opt, @"
using System; using System.Collections.Generic; using RalveVio;
public class HostTestPlugin : IMiPlugin {
    public static MiDockPanel Panel;
    static readonly Guid id = new Guid(""" + PluginUid + @""");
    public void Init() {
        Panel = MiHost.AddDockPanel(""Тестовая панель"", id);
        MiHost.Inited += (s, e) => MiHost.AddPanelToMenu(""Тестовая панель"", MbCommands.MenuItemShortcut.None, """", Panel);
    }
    public string PluginName { get { return ""Тест""; } }
    public string PluginDescription { get { return """"; } }
    public Guid PluginUID { get { return id; } }
    public Version PluginVersion { get { return new Version(1, 0); } }
    public void LoadPluginSettings(System.Xml.XmlNode nd) {}
    public List<Guid> RestoredPanels { get { return new List<Guid> { id }; } }
    public void Dispose() {}
}");
            Assert.False(res.Errors.HasErrors);
            return res.CompiledAssembly;
        });

        /// <summary>
        /// Texts of the message boxes shown during the test.
        /// </summary>
        readonly List<string> boxes = new List<string>();
        /// <summary>
        /// Settings as they were before the test, written back in Dispose.
        /// </summary>
        readonly XmlDocument saved;
        /// <summary>
        /// The host form that Start creates; null if the test never started it.
        /// </summary>
        FrmHost host;
        /// <summary>
        /// The most recent dialog-answering timer, stopped in Dispose so no tick runs after the
        /// host is gone.
        /// </summary>
        System.Windows.Forms.Timer timer;

        public HostTests()
        {
            // Boxes are recorded and answered OK instead of waiting for a user.
            XtraMessageBox.Answer = (text, caption, buttons) => { boxes.Add(text); return DialogResult.OK; };
            // Read before any test writes its own settings.
            saved = MiHost.LoadSettingsFile(wait);
        }

        public void Dispose()
        {
            timer?.Stop();
            // Closing the host ends the engine; the first test shows that State is Closed after
            // Close.
            if (host != null && !host.IsDisposed)
                host.Close();
            // Some tests force these engine flags to true; they are set back to null so the next
            // test does not inherit them.
            SetEngineStatic("hasSQLite", null);
            SetEngineStatic("hasOracle", null);
            // Puts back the settings file as it was before the test.
            MiHost.SaveSettingsFile(saved, wait);
            XtraMessageBox.Answer = null;
        }

        /// <summary>Settings listing the test plug-in (and a default connection; without one, no node of the properties
        /// dialog, as before its first save), then MapInfo starts.</summary>
        void Start(string connectionType = "None", string connectionString = "", string otherPlugin = null)
        {
            // Builds root, Plugins and one Plugin holding the compiled assembly's path;
            // Start(otherPlugin: path) adds a second Plugin node, and a connection type other than
            // "None" adds a PropertyForm node with ConnectionType and ConnectionString.
            var doc = new XmlDocument();
            doc.LoadXml(string.Format("<{0}><{1}><{2}/></{1}></{0}>", Res.Node_SmartPanels, Res.Node_Plugins, Res.Node_Plugin));
            doc.DocumentElement[Res.Node_Plugins][Res.Node_Plugin].InnerText = plugin.Value.Location;
            if (connectionType != "None")
            {
                XmlNode prop = doc.DocumentElement.AppendChild(doc.CreateElement(Res.Node_PropertyForm));
                prop.AppendChild(doc.CreateElement("ConnectionType")).InnerText = connectionType;
                prop.AppendChild(doc.CreateElement("ConnectionString")).InnerText = connectionString;
            }
            if (otherPlugin != null)
                doc.DocumentElement[Res.Node_Plugins].AppendChild(doc.CreateElement(Res.Node_Plugin)).InnerText = otherPlugin;
            // Saved before the host is created, so the engine reads these settings when it starts.
            Assert.True(MiHost.SaveSettingsFile(doc, wait));
            host = new FrmHost();
            host.Show();
            // Lets the start-up messages run, including the Inited handler that adds the panel to
            // the menu.
            Pump(100);
        }

        static void Pump(int ms)
        {
            // Processes pending window messages at least once, then every 10 ms until the time is
            // up.
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do { Application.DoEvents(); Thread.Sleep(10); } while (DateTime.Now < end);
        }

        static void SetEngineStatic(string field, object value)
        {
            // Sets a non-public static field of the internal RalveVio.Engine type.
            typeof(MiHost).Assembly.GetType("RalveVio.Engine").GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        ToolStripMenuItem MenuItem(params string[] path)
        {
            // Walks the menu bar one level per text; Single throws when an item is absent or
            // appears twice, so a wrong menu fails the test at once.
            ToolStripItemCollection items = host.MenuBar.Items;
            ToolStripMenuItem item = null;
            foreach (string text in path)
            {
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                items = item.DropDownItems;
            }
            return item;
        }

        /// <summary>Answers the modal dialogs the engine opens, in turn, as a user: clicks the controls named by
        /// their texts; the list items it sees are kept in <see cref="listed"/>, the controls it clicks though they lie
        /// outside their dialog in <see cref="unseen"/>.</summary>
        void Answer(params string[][] steps)
        {
            // Each step is a form's type name followed by the texts of the controls to click in
            // that form, taken in order.
            var queue = new Queue<string[]>(steps);
            // A new timer for each call, stored in the field so Dispose stops the latest one.
            timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The most recently opened visible form of the step's type; when it is not shown
                // yet, the tick does nothing and the next tick tries again.
                Form f = queue.Count == 0 ? null : Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.GetType().Name == queue.Peek()[0]);
                if (queue.Count == 0)
                    ((System.Windows.Forms.Timer)s).Stop(); // this answer's timer: a later Answer has its own
                else if (f != null)
                {
                    // List items are recorded before any click, so listed shows what the dialog
                    // offered.
                    listed.AddRange(All(f).OfType<ListView>().SelectMany(l => l.Items.Cast<ListViewItem>()).Select(i => i.Text));
                    foreach (string text in queue.Dequeue().Skip(1))
                    {
                        // Searched through all nested controls by text; First throws when no
                        // control has that text.
                        Control c = All(f).First(x => x.Text == text);
                        // The control's rectangle is taken to screen and then to the form's client
                        // coordinates; a control not wholly inside the client area is noted in
                        // unseen.
                        if (!f.ClientRectangle.Contains(f.RectangleToClient(c.RectangleToScreen(c.ClientRectangle))))
                            unseen.Add(text);
                        // A radio button is checked, a check box toggled, and anything else is
                        // treated as a Button and clicked.
                        if (c is RadioButton r) r.Checked = true;
                        else if (c is CheckBox b) b.Checked = !b.Checked;
                        else ((Button)c).PerformClick();
                    }
                }
            };
            // Started before the click that opens the dialog; the ticks then run inside the
            // dialog's modal message loop.
            timer.Start();
        }

        /// <summary>
        /// List item texts seen in the answered dialogs, across all steps.
        /// </summary>
        readonly List<string> listed = new List<string>();
        /// <summary>
        /// Texts of the clicked controls that lay outside their dialog's client area.
        /// </summary>
        readonly List<string> unseen = new List<string>();

        /// <summary>
        /// Yields every control below the parent depth first, each control before its own children.
        /// </summary>
        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control inner in All(c))
                    yield return inner;
            }
        }

        [Fact]
        public void Start_LoadsPluginsReportsMissingShowsLicenceAlert_CloseSavesSettingsAndLayout()
        {
            // A plug-in path with no file behind it, listed beside the compiled plug-in.
            string missing = Path.Combine(Path.GetTempPath(), "нет.dll");
            Start(otherPlugin: missing);
            // The loaded plug-in is registered under its UID.
            Assert.True(MiHost.Plugins.ContainsKey(PluginUid));
            // The engine's form sits inside the host, and the MDI area is parented to the control
            // whose handle NetClass reports as the container.
            Assert.Same(host, host.EngineForm.Parent);
            Assert.Same(Control.FromHandle(NetClass.GetContainerHWND()), host.MdiArea.Parent);
            // Exactly one box: the not-found message formatted with the path that has no file.
            Assert.Equal(new[] { string.Format(Res.ErrorPluginNotFound, missing) }, boxes);
            // The licence library refuses: the engine tells of the view mode.
            Assert.Contains(Application.OpenForms.OfType<AlertForm>(), f => All(f).Any(c => c.Text == "Программа запущена в режиме просмотра.\nДля включения всех возможностей требуется приобрести лицензию."));

            // Closing the host shuts the engine down and writes the plug-in's data and the panel
            // layout into the settings.
            host.Close();
            Assert.Equal(MiHost.SPStates.Closed, MiHost.State);
            XmlDocument doc = MiHost.LoadSettingsFile(wait);
            Assert.NotNull(doc.SelectSingleNode(string.Format("{0}/{1}/{2}[@{3}='{4}']", Res.Node_SmartPanels, Res.Node_PluginsData, Res.Node_Plugin, Res.Attribute_UID, PluginUid)));
            // The panel layout under Node_Panels + "_DEV" names the panel's GUID; the comparison
            // ignores case.
            Assert.Contains(PluginUid.ToString(), doc.DocumentElement[Res.Node_Panels + "_DEV"].InnerXml, StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void PanelsMenu_ClickTogglesPanel_CheckFollowsPanel()
        {
            Start();
            // The panel made by the plug-in's Init, read from its public static field.
            var panel = (MiDockPanel)plugin.Value.GetType("HostTestPlugin").GetField("Panel").GetValue(null);
            string[] path = { Res.SmartPanelsMenuName, Res.PanelsMenuName, "Тестовая панель" };
            // The panel starts hidden, so its menu item is unchecked.
            Assert.False(MenuItem(path).Checked);

            // The click shows the panel, and the item's check follows.
            MenuItem(path).PerformClick();
            Assert.NotEqual(MiDockPanel.MiDockVisibility.Hidden, panel.Visibility);
            Assert.True(MenuItem(path).Checked);

            // Hiding the panel from code clears the check too, so the check tracks the panel's
            // visibility and not only the clicks.
            panel.Visibility = MiDockPanel.MiDockVisibility.Hidden;
            Assert.False(MenuItem(path).Checked);
        }

        [Fact]
        public void PropertiesFromTheMbxMenu_ListPlugins_SaveToSettings()
        {
            Start();
            // Отмена drops the change; the second time OK saves it (it would clear the box had Отмена kept it).
            Answer(new[] { "FrmProperties", "Подключаться к базе данных при загрузке", "Отмена" });
            // Returns only after FrmProperties closes; the timer toggles the check box and then
            // clicks Отмена.
            MenuItem(Res.SmartPanelsMenuName, Res.MBPropMenuString).PerformClick();
            Answer(new[] { "FrmProperties", "Подключаться к базе данных при загрузке", "OK" });
            MenuItem(Res.SmartPanelsMenuName, Res.MBPropMenuString).PerformClick();

            // The dialog listed the one plug-in, "Тест", on each of its two openings.
            Assert.Equal(new[] { "Тест", "Тест" }, listed);
            Assert.Empty(unseen);
            XmlDocument doc = MiHost.LoadSettingsFile(wait);
            // The check box toggled once and confirmed with OK leaves AskOnLoad as "true".
            Assert.Equal("true", doc.SelectSingleNode(Res.Node_SmartPanels + "/" + Res.Node_PropertyForm + "/AskOnLoad").InnerText);
            // The plug-in's path is kept; only its file name is compared.
            Assert.EndsWith(Path.GetFileName(plugin.Value.Location), doc.SelectSingleNode(Res.Node_SmartPanels + "/" + Res.Node_Plugins + "/" + Res.Node_Plugin).InnerText);
        }

        [Fact]
        public void Mbx_RegistrationStartAndNamedEvents()
        {
            Start();
            // The host registers its own MBX while starting and receives id 1.
            Assert.Equal(1, host.MbxId);
            var seen = new List<string>();
            MiHost.MbxLoad += (s, e) => seen.Add("load " + e.ID + " " + e.UID);
            MiHost.MbxUnload += (s, e) => seen.Add("unload " + e.ID);
            MiHost.BeforeMbxStart += (s, e) => seen.Add("before " + e.ID);
            MiHost.AfterMbxStart += (s, e) => seen.Add("after " + e.ID);
            MiHost.MBEvent += (s, e) => seen.Add(e.Evt + "=" + e.Data);

            // Registering a uid that is already registered gives -1; a new uid gets the next id,
            // 2.
            Assert.Equal(-1, NetClass.regMbx(FrmHost.MbxUid));
            Assert.Equal(2, NetClass.regMbx("second"));
            Assert.True(NetClass.beforeMbxStart(2) && NetClass.afterMbxStart(2));
            // A registered MBX evaluates MapBasic in its own name; an unknown one is refused before the host.
            int item = host.Model.Menus.SelectMany(m => m.Items).Single(i => i.Text == "Тестовая панель").Id;
            // MBX 2 evaluates through the host and gets the item's info back as true.
            Assert.Equal(true, MiHost.MB.EvalCommandEx(2, "mbl", "MenuItemInfoByID(" + item + ", 1)"));
            // Id 7 was never registered, so EvalCommandEx throws an MBException numbered -2.
            Assert.Equal(-2, Assert.Throws<MBException>(() => MiHost.MB.EvalCommandEx(7, "mbl", "MenuItemInfoByID(" + item + ", 1)")).Number);
            // After unregistering, beforeMbxStart for id 2 returns false.
            Assert.True(NetClass.unregMbx("second"));
            Assert.False(NetClass.beforeMbxStart(2));
            NetClass.RaiseEvent("evt", "data");

            // The handlers ran in call order: load carries the id and uid, unload only the id, and
            // a raised event its name and data.
            Assert.Equal(new[] { "load 2 second", "before 2", "after 2", "unload 2", "evt=data" }, seen);
        }

        [Fact]
        public void Selection_RaisesSelChanged_AndOneRowSelectedAfterItSettles()
        {
            Start();
            // A table is known to the model only by its name and its path.
            host.Model.Tables.Add(new MbTable { Name = "Участки", Path = "/data/Участки.TAB" });
            int changed = 0;
            var one = new List<string>();
            MiHost.MBSelChanged += (s, e) => ++changed;
            MiHost.MBOneRowSelected += (s, e) => one.Add(e.TableName + ":" + e.RowID);

            // MBSelChanged fires at once and SelectionTablePath is set, while MBOneRowSelected
            // fires only after the pump lets the selection settle.
            host.Model.Select("Участки", new[] { 5 }, true);
            Assert.Equal(1, changed);
            Assert.Equal("/data/Участки.TAB", MiHost.SelectionTablePath);
            Pump(500);
            Assert.Equal(new[] { "Участки:5" }, one);

            // Selecting two rows raises MBSelChanged again; SelectionCount of 3 counts rows 5, 6
            // and 7, and with more than one row selected no further one-row event comes.
            host.Model.Select("Участки", new[] { 6, 7 }, true);
            Pump(500);
            Assert.Equal(2, changed);
            Assert.Equal(3, MiHost.SelectionCount);
            Assert.Single(one);
        }

        /// <summary>Файл > Открыть таблицу... opens a .MIF/.MID pair with a map and a browser of its rows; a click on a row
        /// selects it; the plug-ins' dialogs then offer the table (BRIBEZO's load, behind the licence, and the GUID filling).</summary>
        [Fact]
        public void OpenTableFromTheFileMenu_BrowserListsRows_ClickSelectsARow()
        {
            // A directory of its own for the .mif/.mid pair.
            string mif = Path.Combine(Path.GetTempPath(), "mif" + Guid.NewGuid().ToString("N"), "Участки.mif");
            Directory.CreateDirectory(Path.GetDirectoryName(mif));
            // Both files are written in code page 1251, the encoding named by the Charset line of
            // the header.
            System.Text.Encoding cp1251 = System.Text.Encoding.GetEncoding(1251);
            // Four columns; three objects follow Data: a point at 10 20, None, and a region with
            // four vertices.
            File.WriteAllText(mif, "Version 300\nCharset \"WindowsCyrillic\"\nDelimiter \",\"\nColumns 4\n  NAME Char(20)\n  AREA Float\n  BUILT Date\n" +
                "  GLOBALID Char(38)\nData\n\nPoint 10 20\n    Symbol (35,0,12)\nNone\nRegion 1\n  4\n0 0\n0 10\n10 10\n0 0\n    Brush (2,255,0)\n", cp1251);
            // Three rows: the second has a quoted comma and doubled quotes, AREA 0, an empty date
            // and GLOBALID "X".
            File.WriteAllText(Path.ChangeExtension(mif, "mid"), "\"Первый\",12.5,20200305,\"\"\n\"Второй, \"\"с запятой\"\"\",0,,\"X\"\n\"Третий\",7,19991231,\"\"\n", cp1251);
            Start();
            var changed = new List<int>();
            MiHost.MBSelChanged += (s, e) => changed.Add(MiHost.SelectionCount);
            // The file dialog is answered as a user does: the file's name, then Open.
            timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dlg = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                if (dlg == null)
                    return;
                timer.Stop();
                // The path goes into the editable combo box, and the button whose text without &
                // is "Open" is clicked.
                All(dlg).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = mif;
                All(dlg).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
            };
            timer.Start();
            // Returns after the file dialog closes and the table has opened.
            MenuItem(Res.mnuFile, "Открыть таблицу...").PerformClick();

            MbTable t = host.Model.Table("Участки");
            // Char columns keep their widths, 20 and 38; Float and Date have width 0.
            Assert.Equal(new[] { "NAME Char 20", "AREA Float 0", "BUILT Date 0", "GLOBALID Char 38" }, t.Columns.Select(c => c.Name + " " + c.Type + " " + c.Width));
            // The quoted comma and the doubled quotes come back as one value, 0 becomes 0.0 and
            // the empty date becomes null.
            Assert.Equal(new object[] { "Второй, \"с запятой\"", 0.0, null, "X" }, t.Rows[1]);
            // 20200305 reads as 5 March 2020.
            Assert.Equal(new DateTime(2020, 3, 5), t.Rows[0][2]);
            // Row 1 maps to its point; row 2, None, has no entry; row 3, the region, maps to the
            // middle of its extent: x 0..10 and y 0..10 give (5, 5).
            Assert.Equal(new Dictionary<int, System.Drawing.PointF> { { 1, new System.Drawing.PointF(10, 20) }, { 3, new System.Drawing.PointF(5, 5) } }, host.Model.ObjectPoints["Участки"]);
            // Opening the table made a map window and then a browser, in that order.
            Assert.Equal(new[] { MbModel.WinMapper, MbModel.WinBrowser }, host.Model.Windows.Select(w => w.Type));
            DataGridView grid = All(host).OfType<DataGridView>().Single();
            Assert.Equal(3, grid.RowCount);
            // Column 0 of grid row 1 is the second data row.
            Assert.Equal("Второй, \"с запятой\"", grid[0, 1].FormattedValue);

            // OnCellMouseClick is protected, so it is invoked through reflection to click column 0
            // of grid row 2; the model then selects row 3, so row ids count from 1.
            typeof(DataGridView).GetMethod("OnCellMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(0, 2, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
            Assert.Equal(new[] { 3 }, host.Model.Selection);
            Assert.Equal("Участки", host.Model.SelectionTable);
            Assert.Equal(1, changed.Last());

            // The plug-ins' dialogs read the opened table: FrmLoadTable offers it in cmb_Src, and
            // UpdateGUID offers only GLOBALID of its four columns.
            using (var load = new BRIBEZO.FrmLoadTable())
            {
                load.Show();
                Assert.Contains("Участки", Field<DevExpress.XtraEditors.ComboBoxEdit>(load, "cmb_Src").Properties.Items.Cast<object>());
            }
            using (var guid = new SmartButtons.UpdateGUID())
            {
                guid.Show();
                Assert.Equal(new[] { "GLOBALID" }, (List<string>)Field<LookUpEdit>(guid, "cmb_Field").Properties.DataSource);
            }
        }

        static T Field<T>(object o, string name)
        {
            // Reads a non-public instance field by name and casts it to T.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        [Fact]
        public void DocumentWindows_RaiseWindowEvents_FrontWindowFromHost()
        {
            Start();
            var seen = new List<string>();
            MiHost.AddDocumentWindow += (s, e) => seen.Add("add " + e.WinID + " " + e.Text);
            MiHost.FrontWindowChanged += (s, e) => seen.Add("front " + e.Win_ID + " " + e.Win_Type);
            MiHost.SetDocumentWindowText += (s, e) => seen.Add("text " + e.WinID + " " + e.Text);
            MiHost.RemoveDocumentWindow += (s, e) => seen.Add("remove " + e.WinID);

            // Opening a map window makes it the front window, with its id and type.
            MbWindow w = host.Model.OpenWindow(MbModel.WinMapper, "Карта");
            Assert.Equal(w.Id, MiHost.FrontWindowID);
            Assert.Equal(MbModel.WinMapper, MiHost.FrontWindowType);
            // Renaming the MDI child raises SetDocumentWindowText with the new caption.
            host.MdiArea.Controls.OfType<Form>().Single().Text = "Карта 2";
            // Closing the only window raises RemoveDocumentWindow, then a front-window change to
            // id 0 and type 0.
            host.Model.CloseWindow(w.Id);

            // The map's type prints as 1 here, so "front 1 1" is window 1 of type 1.
            Assert.Equal(new[] { "add 1 Карта", "front 1 1", "text 1 Карта 2", "remove 1", "front 0 0" }, seen);
        }

        /// <summary>ODBC and Oracle are refused by the licence gate and picked again in the dialog (behind the gate).</summary>
        [Theory]
        [InlineData("SQLite", true)]
        [InlineData("Odbc", true)]
        [InlineData("Oracle", false)]
        public void ConnectDBConnection_SQLiteOdbcAndOracleBehindTheLicenceGate(string type, bool connects)
        {
            // As in MapInfo from 11.5 (the test runner's own version is read here), and for Oracle as with oci.dll loaded.
            SetEngineStatic("hasSQLite", true);
            // Connection string used for the Oracle case; SQLite and ODBC replace it below.
            string cs = "User Id=scott;Password=tiger;Data Source=orcl";
            if (type == "SQLite")
            {
                // A new empty SQLite database file, named by its connection string.
                string file = Path.Combine(Path.GetTempPath(), "host" + Guid.NewGuid().ToString("N") + ".sqlite");
                SQLiteConnection.CreateFile(file);
                cs = new SQLiteConnectionStringBuilder { DataSource = file }.ToString();
            }
            else if (type == "Odbc")
                cs = ""; // the driver dialog's place: the data source [Default] (.ci/run), the local PostgreSQL
            else
                SetEngineStatic("hasOracle", true);
            // Start writes a PropertyForm node with this type and string, so the engine has a
            // default connection.
            Start(type, cs);
            // ODBC picks ODBC in FrmConSelect; Oracle picks Oracle, then answers the login form
            // twice, first OK and then Отмена, which ends the attempt.
            if (type == "Odbc")
                Answer(new[] { "FrmConSelect", "ODBC", "OK" });
            else if (type == "Oracle")
                Answer(new[] { "FrmConSelect", "Oracle", "OK" }, new[] { "FrmConnectOra", "OK" }, new[] { "FrmConnectOra", "Отмена" });

            // The result of ConnectDBConnection and the DBConnected flag must agree with the
            // expected outcome.
            Assert.Equal(connects, MiHost.ConnectDBConnection(true));
            Assert.Equal(connects, MiHost.DBConnected);
            if (connects)
                Assert.Equal(1, MiHost.MiConnection); // the host's own connection to the same database
            else
                Assert.Contains(boxes, b => b.StartsWith(Res.ErrorDBConnectionOpen));
        }
    }
}
