/*
 * Tests the MapMngr catalogue plug-in inside the FrmHost form. Each test's constructor builds a
 * SQLite catalogue from the shipped script plus a registered roads table, writes settings listing
 * MapMngr with that catalogue as the SQLite connection, starts the host, finds the MapMngrCtrl and
 * connects to the database. Tests then drive the provider (Prov), MiTab, MiWor and MiFolder
 * directly and check the catalogue, the cache files, and the model's tables and windows. The
 * PgDatabase fixture is made once for the class: it creates a PostgreSQL database and an ODBC ini
 * file for the wizard tests, each of which drops its schemas in finally. Message boxes are
 * recorded and answered Yes.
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
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using MapInfoHost;
using MapMngr;
using RalveVio;
using Xunit;
using Res = SmartPanelsRes.Properties.Resources;

namespace Suite.Tests
{
    using MiTab = MapMngr.MiTab;

    /// <summary>The map catalogue (MapMngr) in the stand-in host, on a SQLite catalogue database.</summary>
    public class MapMngrTests : IDisposable, IClassFixture<MapMngrTests.PgDatabase>
    {
        /// <summary>A PostgreSQL database of this run, named by the ODBC data source [Default] of a user DSN file of its
        /// own (unixODBC reads the data sources once per process): what the database wizard's driver dialog gives.</summary>
        public sealed class PgDatabase : IDisposable
        {
            /// <summary>
            /// Connection string without the database name; Exec appends one.
            /// </summary>
            public const string Server = "Host=localhost;Port=5432;Username=postgres;Password=postgres;Database=";
            /// <summary>
            /// "mm" plus lower-case hex, so the name needs no quoting in PostgreSQL, which folds
            /// unquoted names to lower case.
            /// </summary>
            public readonly string Name = "mm" + Guid.NewGuid().ToString("N");
            /// <summary>
            /// The user DSN file, under a new name for each run.
            /// </summary>
            readonly string ini = Path.Combine(Path.GetTempPath(), "odbc" + Guid.NewGuid().ToString("N") + ".ini");

            public PgDatabase()
            {
                // Created from the postgres maintenance database, since the new one does not exist
                // yet.
                Exec("postgres", "CREATE DATABASE " + Name);
                // The [Default] data source points at the new database; the ODBC driver manager
                // finds the file through ODBCINI.
                File.WriteAllLines(ini, new[] { "[Default]", "Driver=PostgreSQL Unicode", "Servername=localhost", "Port=5432",
                    "Database=" + Name, "Username=postgres", "Password=postgres" });
                Environment.SetEnvironmentVariable("ODBCINI", ini);
            }

            /// <summary>
            /// Opens a new connection for each call and runs the SQL as one command.
            /// </summary>
            public void Exec(string database, string sql)
            {
                using (var cn = new Npgsql.NpgsqlConnection(Server + database))
                {
                    cn.Open();
                    new Npgsql.NpgsqlCommand(sql, cn).ExecuteNonQuery();
                }
            }

            public void Dispose()
            {
                // Pooled ODBC connections are released first, and WITH (FORCE) ends any session
                // still open on the database before it is dropped.
                System.Data.Odbc.OdbcConnection.ReleaseObjectPool();
                Exec("postgres", "DROP DATABASE " + Name + " WITH (FORCE)");
                File.Delete(ini);
            }
        }

        /// <summary>
        /// How long the settings load and save may wait for the file's lock.
        /// </summary>
        static readonly TimeSpan wait = TimeSpan.FromSeconds(5);

        // A DBMS table in MapInfo's map catalogue of the database (after the shipped schema of the catalogue).
        const string MapInfoDdl = @"
CREATE TABLE roads (id INTEGER PRIMARY KEY, name TEXT);
INSERT INTO roads VALUES (1, 'Тверская');
INSERT INTO MAPINFO_MAPCATALOG (OWNERNAME, TABLENAME) VALUES ('OWNER', 'roads');";

        /// <summary>
        /// Texts of the message boxes shown during the test.
        /// </summary>
        readonly List<string> boxes = new List<string>();
        /// <summary>
        /// Settings as they were before the test, written back in Dispose.
        /// </summary>
        readonly XmlDocument saved;
        /// <summary>
        /// This test's directory for the catalogue database and local tables.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "mapmngr" + Guid.NewGuid().ToString("N"));
        readonly FrmHost host;
        readonly MapMngrCtrl ctrl;
        readonly PgDatabase pg;

        public MapMngrTests(PgDatabase pg)
        {
            this.pg = pg;
            // Boxes are answered Yes, so confirmations in MapMngr go ahead.
            XtraMessageBox.Answer = (text, caption, buttons) => { boxes.Add(text); return DialogResult.Yes; };
            saved = MiHost.LoadSettingsFile(wait);
            Directory.CreateDirectory(dir);
            string db = Path.Combine(dir, "catalogue.sqlite");
            // The shipped script and MapInfoDdl run as one command on the new catalogue file.
            using (var cn = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = db }.ToString()))
            {
                cn.Open();
                using (var cmd = new SQLiteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CopyDB", "SqLiteBD.sql")) + MapInfoDdl, cn))
                    cmd.ExecuteNonQuery();
            }
            // Settings listing MapMngr with the catalogue as the default connection, then MapInfo starts (as in MapInfo 11.5+).
            var doc = new XmlDocument();
            // MapMngr.dll is the only plug-in, and the connection is SQLite on the catalogue file.
            doc.LoadXml(string.Format("<{0}><{1}><{2}>MapMngr.dll</{2}></{1}><{3}><ConnectionType>SQLite</ConnectionType><ConnectionString/></{3}></{0}>",
                Res.Node_SmartPanels, Res.Node_Plugins, Res.Node_Plugin, Res.Node_PropertyForm));
            doc.DocumentElement[Res.Node_PropertyForm]["ConnectionString"].InnerText = new SQLiteConnectionStringBuilder { DataSource = db }.ToString();
            Assert.True(MiHost.SaveSettingsFile(doc, wait));
            // Forces the engine's SQLite flag on before the host starts; Dispose clears it.
            typeof(MiHost).Assembly.GetType("RalveVio.Engine").GetField("hasSQLite", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
            host = new FrmHost();
            host.Show();
            Pump(100);
            // The plug-in's control is searched for in every open form; null when MapMngr did not
            // load.
            ctrl = Application.OpenForms.Cast<Form>().SelectMany(All).OfType<MapMngrCtrl>().FirstOrDefault();
            // On failure the message lists the boxes shown and the open forms.
            Assert.True(ctrl != null, string.Join(" | ", boxes) + " forms: " + string.Join(",", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name)));
            // Connects the default connection at once, so Prov is ready for the tests.
            Assert.True(MiHost.ConnectDBConnection(true));
            Pump(100);
        }

        public void Dispose()
        {
            if (!host.IsDisposed)
                host.Close();
            typeof(MiHost).Assembly.GetType("RalveVio.Engine").GetField("hasSQLite", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            MiHost.SaveSettingsFile(saved, wait);
            XtraMessageBox.Answer = null;
            // An IOException is swallowed so that a file still in use does not fail the test.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            // Processes pending window messages at least once, then every 10 ms until the time is
            // up.
            do { Application.DoEvents(); Thread.Sleep(10); } while (DateTime.Now < end);
        }

        static IEnumerable<Control> All(Control parent)
        {
            // Yields every control below the parent depth first, each control before its own
            // children.
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control inner in All(c))
                    yield return inner;
            }
        }

        /// <summary>
        /// The single RalbeFen control inside the MapMngr control, looked up again on each access.
        /// </summary>
        RalbeFen.RalbeFen Tree { get { return All(ctrl).OfType<RalbeFen.RalbeFen>().Single(); } }

        static string Texts(IEnumerable<TreeListNode> nodes)
        {
            // The first column's display text of each node, joined by ", ".
            return string.Join(", ", nodes.Select(n => n.GetDisplayText(0)));
        }

        /// <summary>
        /// The provider of the connected catalogue, held by MapMngrCtrl statically.
        /// </summary>
        IMapMngrProvider Prov { get { return MapMngrCtrl.Prov; } }

        MbModel Model { get { return host.Model; } }

        /// <summary>
        /// Writes, overwriting, a minimal .TAB with one Integer field id and returns its path.
        /// </summary>
        string LocalTab(string name)
        {
            string path = Path.Combine(dir, name + ".TAB");
            File.WriteAllText(path, "!table\r\n!version 300\r\n!charset WindowsCyrillic\r\n\r\nDefinition Table\r\n  Fields 1\r\n    id Integer ;\r\n");
            return path;
        }

        static string XWorText(string file)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            // The text of the workspace element of an .xwor file.
            return doc.DocumentElement[MapMngrConst.xml_WorNode].InnerText;
        }

        [Fact]
        public void Catalogue_ConnectsAndBrowsesFoldersLazily()
        {
            // -1 stands for the root in parent arguments here.
            int folder = Prov.PutFolder(null, -1, "Проекты");
            Prov.PutFolder(null, folder, "Район");
            Prov.PutMap(null, -1, "Дороги", "OWNER", "roads", null, false);
            // RefreshTree is private; the tree is reloaded so it shows what was just written.
            ctrl.GetType().GetMethod("RefreshTree", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ctrl, null);
            Pump(50);

            // The connection type comes from the SQLite connection in the settings.
            Assert.Equal(MapMngrCtrl.MngrConnectionType.SqLite, (MapMngrCtrl.MngrConnectionType)typeof(MapMngrCtrl)
                .GetProperty("ConnectionType", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            // The root lists the folder and the map in the order they were created.
            Assert.Equal("Проекты, Дороги", Texts(Tree.Nodes.Cast<TreeListNode>()));
            TreeListNode projects = Tree.Nodes[0];
            // Expanding the node loads its children, so Район is shown only after the pump.
            projects.Expanded = true;
            Pump(50);
            Assert.Equal("Район", Texts(projects.Nodes.Cast<TreeListNode>()));
            Assert.Empty(boxes);
        }
    
        [Fact]
        public void Folders_CreateMoveRenameDelete_BehindTheLicenceCheck()
        {
            // Limited mode (the licence library's answer here): nothing is written.
            Assert.Equal(-1, new MiFolder(host).Insert(-1, "Папка"));
            Assert.Empty(Prov.GetFolder(-1));

            int a = Prov.PutFolder(null, -1, "А"), b = Prov.PutFolder(null, -1, "Б");
            // A second folder named А under the same parent gives -1 and one box holding "уже
            // существует".
            Assert.Equal(-1, Prov.PutFolder(null, -1, "А"));
            Assert.Contains("уже существует", boxes.Single());
            // PutFolder with an id moves folder Б under А; the null name keeps its name.
            Assert.Equal(b, Prov.PutFolder(b, a, null));
            // A null parent keeps Б where it is and renames it В.
            Assert.Equal(b, Prov.PutFolder(b, null, "В"));
            Assert.Equal("В", Prov.GetFolder(a).Single().Name);
            // А still holds В, so it is not deleted and a box holding "Удаление невозможно" is
            // shown.
            Assert.False(Prov.DelFolder(a));
            Assert.Contains("Удаление невозможно", boxes.Last());
            // The child goes first, then its parent.
            Assert.True(Prov.DelFolder(b) && Prov.DelFolder(a));
            Assert.Empty(Prov.GetFolder(-1));
        }

        [Fact]
        public void Workspace_SavedAsXWor_StoredOpenedExportedReplaced()
        {
            // A local table, the catalogue's roads opened linked and hidden, and a map of both.
            string tab = LocalTab("Реки");
            MiHost.MB.OpenTable(tab, "");
            int road = Prov.PutMap(null, -1, "Дороги", "OWNER", "roads", null, false);
            new MiTab(host, MiHost.MiConnection, true).TableOpen(road, "", MiTab.OpenTabType.Linked, MiTab.OpenWindowType.Hidden);
            MiHost.MB.EvalCommand("Map From Реки, Дороги");
            var mw = new MiWor(host, MiHost.MiConnection, true);
            string xwor = Path.Combine(dir, "session.xwor");
            // Saves the current session as an .xwor file.
            Assert.NotNull(mw.SaveWorkspaceAsXWor(xwor));
            // The local table is numbered, the catalogue table coded by its id, the map names both codes.
            Assert.Contains("%tab=1 \"" + tab + "\"", XWorText(xwor));
            Assert.Contains("%lnk=" + road + " ", XWorText(xwor));
            // MiWor.InsertXWor returns -1 here, like MiFolder.Insert above, while the provider's
            // PutXWor stores the file.
            Assert.Equal(-1, mw.InsertXWor(new FileInfo(xwor), "Набор", -1));

            int id = Prov.PutXWor(null, -1, "Набор", new FileInfo(xwor), false);
            Assert.True(mw.LoadXWor(id));
            // Loading the stored set opens a second map window, which holds the same two tables as
            // the first.
            Assert.Equal(new[] { "Реки Дороги", "Реки Дороги" }, Model.Windows.Where(w => w.Type == MbModel.WinMapper).Select(w => string.Join(" ", w.Tables)));
            FileInfo export = mw.DownloadFile(id, new DirectoryInfo(dir), "export.xwor");
            // The downloaded file is the same text as the one stored.
            Assert.Equal(File.ReadAllText(xwor), File.ReadAllText(export.FullName));

            string wor = Path.Combine(dir, "other.wor");
            File.WriteAllText(wor, "!Workspace\r\n!Version 950\r\nOpen Table \"" + LocalTab("Притоки") + "\" As Притоки Interactive\r\nBrowse * From Притоки\r\n");
            // A plain .wor is converted to an .xwor first.
            FileInfo other = mw.SaveWorAsXWor(new FileInfo(wor), Path.Combine(dir, "other.xwor"));
            // PutXWor with an existing id replaces that entry and returns the same id.
            Assert.Equal(id, Prov.PutXWor(id, null, "Набор 2", other, null));
            Assert.True(mw.LoadXWor(id));
            // Reloading the entry now opens the replaced workspace's browser of Притоки.
            Assert.Equal(new[] { "Притоки" }, Model.Windows.Last(w => w.Type == MbModel.WinBrowser).Tables);
        }

        [Fact]
        public void Workspace_SelectingIntoTheSameQueryTwice_Reloads()
        {
            string tab = LocalTab("Реки");
            string wor = Path.Combine(dir, "select.wor");
            // Two Selects write into the same query name Выборка before the browser opens it.
            File.WriteAllText(wor, "!Workspace\r\n!Version 950\r\nOpen Table \"" + tab + "\" As Реки Interactive\r\n" +
                "Select * From Реки Into Выборка NoSelect\r\nSelect * From Реки Where id > 1 Into Выборка NoSelect\r\nBrowse * From Выборка\r\n");
            var mw = new MiWor(host, MiHost.MiConnection, true);
            FileInfo xwor = mw.SaveWorAsXWor(new FileInfo(wor), Path.Combine(dir, "select.xwor"));
            Assert.True(mw.LoadXWor(xwor, new DirectoryInfo(dir), false));
            // Loading ends with one browser of Выборка.
            Assert.Equal(new[] { "Выборка" }, Model.Windows.Single().Tables);
        }

        [Fact]
        public void MapWindow_SavedAsLayerGroup_OpensInANewMap()
        {
            MiHost.MB.OpenTable(LocalTab("Озёра"), "");
            int road = Prov.PutMap(null, -1, "Дороги", "OWNER", "roads", null, false);
            new MiTab(host, MiHost.MiConnection, true).TableOpen(road, "", MiTab.OpenTabType.Linked, MiTab.OpenWindowType.Hidden);
            MiHost.MB.EvalCommand("Map From Дороги, Озёра");
            // The map just opened is the front window.
            int win = Model.FrontWindow;
            var mw = new MiWor(host, MiHost.MiConnection, true);
            // MiWor.SaveWindowAsGroup returns -1 here.
            Assert.Equal(-1, mw.SaveWindowAsGroup(-1, "Группа", win));

            // A group entry made with no file.
            int id = Prov.PutXWor(null, -1, "Группа", null, true);
            // ReplaceGroupByWindow stores the window's layers in the group and returns its id.
            Assert.Equal(id, mw.ReplaceGroupByWindow(id, "Группа", win));
            Assert.Equal(MapMngrCtrl.ItemTypes.XGroup, Prov.GetFolder(-1).Single(i => i.ID_Item == id).ItemType);
            // Opened in a new session: the catalogue table from its code, the local one from its path.
            Model.Tables.Clear();
            Model.Windows.Clear();
            Assert.True(mw.LoadGWor(id, true));
            // One new map holding both tables in the window's order.
            Assert.Equal(new[] { "Дороги", "Озёра" }, Model.Windows.Single().Tables);
        }

        [Theory]
        [InlineData(MiTab.OpenTabType.Linked, "lnk")]
        [InlineData(MiTab.OpenTabType.Registred, "reg")]
        public void CatalogueTable_OpensFromTheDatabaseWithItsStoredMetadata(MiTab.OpenTabType how, string folder)
        {
            var mt = new MiTab(host, MiHost.MiConnection, true);
            // MiTab.InsertMap returns -1 here; the provider's PutMap below stores the map with a
            // metadata line.
            Assert.Equal(-1, mt.InsertMap(-1, "OWNER", "roads", "Дороги", false));
            int id = Prov.PutMap(null, -1, "Дороги", "OWNER", "roads", "\"\\Theme\" = \"Дороги\"", false);
            Assert.Equal(MapMngrCtrl.ItemTypes.Map, Prov.GetFolder(-1).Single().ItemType);

            // TableOpen returns the alias the table is opened under.
            Assert.Equal("Дороги", mt.TableOpen(id, "", how, MiTab.OpenWindowType.NewWindow));
            string path = Model.Table("Дороги").Path;
            // The cached .tab is written to cache directory, map id, then "lnk" or "reg" by open
            // type.
            Assert.Equal(Path.Combine(MapMngrConst.dir.FullName, id.ToString(), folder, "Дороги.tab"), path);
            Assert.Equal(new[] { "Дороги" }, Model.Windows.Single().Tables);
            // The table keeps the query's columns, with their types, and rows.
            Assert.Equal(new[] { "id LargeInt", "name Char" }, Model.Table("Дороги").Columns.Select(c => c.Name + " " + c.Type));
            Assert.Equal(new object[] { 1L, "Тверская" }, Model.Table("Дороги").Rows.Single());
            // The stored metadata line and the DATALINK query both end up in the .tab text.
            string tabText = File.ReadAllText(path);
            Assert.Contains("\"\\Theme\" = \"Дороги\"", tabText);
            Assert.Contains("\"\\DATALINK\\Query\" = \"Select *  From \"\"roads\"\"\"", tabText);
            Assert.Empty(boxes);
        }

        [Fact]
        public void CacheFolder_TypedOnThePropertiesPage_IsSavedAndUsedByTheNextTable()
        {
            string cache = Directory.CreateDirectory(Path.Combine(dir, "кэш")).FullName;
            // Waits for the properties dialog, types the cache path into its only ButtonEdit and
            // clicks OK.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x.GetType().Name == "FrmProperties");
                if (f == null) return;
                timer.Stop();
                All(f).OfType<ButtonEdit>().Single().Text = cache;
                All(f).OfType<Button>().First(b => b.Text == "OK").PerformClick();
            };
            timer.Start();
            ToolStripMenuItem menu = host.MenuBar.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == Res.SmartPanelsMenuName);
            // Returns after the dialog closes.
            menu.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == Res.MBPropMenuString).PerformClick();

            // The typed folder is saved as CACHE_DIR in the settings.
            Assert.Contains("CACHE_DIR=\"" + cache + "\"", MiHost.LoadSettingsFile(wait).OuterXml);
            int id = Prov.PutMap(null, -1, "Дороги", "OWNER", "roads", null, false);
            Assert.Equal("Дороги", new MiTab(host, MiHost.MiConnection, true).TableOpen(id, "", MiTab.OpenTabType.Linked, MiTab.OpenWindowType.Hidden));
            // The next table opened is cached under the new folder's MAPMNGR subfolder.
            Assert.StartsWith(Path.Combine(cache, "MAPMNGR"), Model.Table("Дороги").Path);
        }

        [Fact]
        public void FileSet_UploadedAndOpenedFromTheCache()
        {
            string tab = LocalTab("Озёра");
            string dat = Path.Combine(dir, "Озёра.DAT");
            // Arbitrary bytes, compared byte for byte after the round trip.
            File.WriteAllBytes(dat, new byte[] { 3, 1, 4, 1, 5 });
            var mt = new MiTab(host, MiHost.MiConnection, true);
            // MiTab.InsertSf returns -1 here; PutFiles below stores the file set.
            Assert.Equal(-1, mt.InsertSf(new[] { tab, dat }, tab, "Озёра", -1));

            // Keys are the stored file names, values the local files to upload.
            var files = new Dictionary<string, FileInfo> { { "Озёра.TAB", new FileInfo(tab) }, { "Озёра.DAT", new FileInfo(dat) } };
            int id = Prov.PutFiles(null, -1, "Озёра", "Озёра.TAB", files, null, "");
            Assert.Equal(MapMngrCtrl.ItemTypes.Files, Prov.GetFolder(-1).Single().ItemType);
            // OracleSaved on a file set opens the main .TAB from the cache; List opens a browser.
            Assert.Equal("Озёра", mt.TableOpen(id, "", MiTab.OpenTabType.OracleSaved, MiTab.OpenWindowType.List));
            // A file set's files are cached in the "fil" folder under the entry's id.
            string cached = Path.Combine(MapMngrConst.dir.FullName, id.ToString(), "fil");
            Assert.Equal(Path.Combine(cached, "Озёра.TAB"), Model.Table("Озёра").Path);
            Assert.Equal(File.ReadAllBytes(dat), File.ReadAllBytes(Path.Combine(cached, "Озёра.DAT")));
            Assert.Equal(MbModel.WinBrowser, Model.Windows.Single().Type);
        }

        [Fact]
        public void TabMetadata_OnlyCatalogueTablesAreOffered_GoesFromTheTabToTheCatalogueAndBack()
        {
            var mt = new MiTab(host, MiHost.MiConnection, true);
            int id = Prov.PutMap(null, -1, "Дороги", "OWNER", "roads", null, false);
            // The catalogue table, opened linked, gives the cached path used below.
            mt.TableOpen(id, "", MiTab.OpenTabType.Linked, MiTab.OpenWindowType.Hidden);
            string linked = Model.Table("Дороги").Path;
            MiHost.MB.OpenTable(LocalTab("Реки"), "");
            // The dialog of "Сохранить метаданные" lists the open tables of the catalogue's cache, not the local ones.
            using (var frm = new frm_SelectTables(ctrl, ""))
            {
                // Shown and pumped so its list box is filled.
                frm.Show();
                Pump(50);
                Assert.Equal(new[] { "Дороги" }, All(frm).OfType<ListBoxControl>().Single().Items.Cast<object>().Select(o => o.ToString()));
            }
            string cache = Path.Combine(MapMngrConst.dir.FullName, id.ToString());
            // A cached path in the "reg" folder maps back to the entry's id with ForEdit; the same
            // name in "fil" gives -1.
            Assert.Equal(id, mt.GetMapId(Path.Combine(cache, "reg", "Дороги.tab"), MiTab.OpenTabType.ForEdit));
            Assert.Equal(-1, mt.GetMapId(Path.Combine(cache, "fil", "Дороги.tab"), MiTab.OpenTabType.ForEdit));
            // Without an open type, the linked path also maps back to its id.
            Assert.Equal(id, mt.GetMapId(linked));
            Assert.False(mt.PutMeta(linked));

            // A form that MiInfoEx saves into the table's metadata (behind its licence check) goes into the .TAB; behind
            // the check of "Сохранить метаданные" its line is stored in the catalogue; the table closed and opened
            // again from the catalogue has it, beside the file's own \DATALINK keys.
            const string key = @"\SmartPanels\MiInfoEx\Form", form = "<Form Text=\"Дорога\"/>";
            // Written into the table's .tab; the quotes inside the value are doubled, as the next
            // assertion shows.
            MiHost.MB.PutMeta("Дороги", key, form);
            string line = File.ReadAllLines(linked).Single(l => l.StartsWith("\"" + key));
            Assert.Equal("\"" + key + "\" = \"<Form Text=\"\"Дорога\"\"/>\"", line);
            // PutMap on an existing id with only the metadata line changes that line and returns
            // the id.
            Assert.Equal(id, Prov.PutMap(id, null, null, null, null, line, null));
            MiHost.MB.EvalCommand("Close Table Дороги");
            Assert.Equal("Дороги", mt.TableOpen(id, "", MiTab.OpenTabType.Linked, MiTab.OpenWindowType.Hidden));
            Assert.Equal(form, MiHost.MB.GetMeta("Дороги", key));
            // The reopened .tab keeps its own DATALINK keys beside the stored metadata.
            Assert.Contains("\"\\DATALINK\\Toolkit\" = \"FDO\"", File.ReadAllText(linked));
        }
    
        static T Call<T>(object o, string method)
        {
            // Invokes a non-public parameterless instance method and casts its result to T.
            return (T)o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, null);
        }

        static void Set(object o, string field, object value)
        {
            // Sets a non-public instance field by name.
            o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
        }

        /// <summary>Clicks the wizard's Далее and waits until the step's work lets the user go on.</summary>
        static void Next(Button next)
        {
            // The button must be enabled before the click; then the loop pumps until it is enabled
            // again, for at most 60 seconds.
            Assert.True(next.Enabled);
            next.PerformClick();
            for (DateTime end = DateTime.Now.AddSeconds(60); !next.Enabled && DateTime.Now < end; )
                Pump(50);
        }

        /// <summary>The wizard's PostgreSQL target as the user picks it: the button of its field (the driver dialog).</summary>
        static ButtonEdit PickTarget(Form wiz)
        {
            // Clicking the button inside txt_dst opens the driver dialog, which fills the edit's
            // text and Tag from the [Default] data source.
            ButtonEdit dst = All(wiz).OfType<ButtonEdit>().Single(c => c.Name == "txt_dst");
            dst.Controls.OfType<Button>().Single().PerformClick();
            return dst;
        }

        [Fact]
        public void DatabaseWizard_FromTheTerplanSQLite_CreatesTheSchemasAndCopiesTheRowsIntoPostgreSQL()
        {
            // A source with the shipped schema, FDO and geometry tables, zones with NULLs, parks
            // with NULL style columns and one folder.
            string src = Path.Combine(dir, "terplan.sqlite");
            using (var cn = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = src }.ToString()))
            {
                cn.Open();
                var cmd = new SQLiteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CopyDB", "SqLiteBD.sql")) + @"
CREATE TABLE fdo_columns (f_table_name TEXT, f_column_name TEXT, fdo_data_type INTEGER, fdo_data_length INTEGER);
CREATE TABLE geometry_columns (f_table_name TEXT, f_geometry_column TEXT, geometry_format TEXT, srid INTEGER);
CREATE TABLE zones (MI_PRINX INTEGER PRIMARY KEY, name TEXT, area REAL, geom BLOB);
INSERT INTO geometry_columns VALUES ('zones', 'geom', 'FGF', 4326);
INSERT INTO MAPINFO_MAPCATALOG VALUES (17.3, 'zones', '', 'geom', 'Earth Projection 1, 104', '', 0, '');
CREATE TABLE parks (MI_PRINX INTEGER PRIMARY KEY, geom BLOB);
INSERT INTO MAPINFO_MAPCATALOG VALUES (17.3, 'parks', '', 'geom', 'Earth Projection 1, 104', NULL, NULL, NULL);
INSERT INTO zones VALUES (1, 'Жилая', 12.5, @point), (2, 'Промышленная', NULL, NULL), (3, NULL, 0.25, NULL);
INSERT INTO MAPMNGR_FOLDER VALUES (1, -1, 'Генплан');", cn);
                // FGF point (type 1, XY): 37.61 55.75
                cmd.Parameters.AddWithValue("@point", BitConverter.GetBytes(1).Concat(BitConverter.GetBytes(0))
                    .Concat(BitConverter.GetBytes(37.61)).Concat(BitConverter.GetBytes(55.75)).ToArray());
                cmd.ExecuteNonQuery();
            }
            try
            {
                using (var wiz = new MapMngr.CopyDB.WizCopyPG())
                {
                    wiz.Show(); // loads CopyPG.dll from beside MapMngr.dll
                    // The same button serves every step; its text changes on the last.
                    Button next = All(wiz).OfType<Button>().Single(b => b.Text == "&Далее >");
                    // Leaves the welcome page.
                    next.PerformClick();
                    All(wiz).Single(c => c.Name == "txt_src").Text = src;
                    // The target text begins with the [Default] DSN and the fixture's database.
                    Assert.StartsWith("DSN=DEFAULT;DATABASE=" + pg.Name + ";", PickTarget(wiz).Text);
                    // read the source, the server's schemas, the summary, create the database, copy, check
                    for (int page = 0; page < 7; page++)
                        Next(next);
                    // On failure the message shows the wizard's memo texts.
                    Assert.True(next.Text == "&Завершить", string.Join(Environment.NewLine, All(wiz).OfType<MemoEdit>().Select(m => m.Text)));
                }
                using (var cn = new Npgsql.NpgsqlConnection(PgDatabase.Server + pg.Name))
                {
                    cn.Open();
                    var rows = new List<string>();
                    // NULLs are shown by coalesce as '-' for text and geometry and -1 for area.
                    using (var r = new Npgsql.NpgsqlCommand(@"SELECT mi_prinx, coalesce(name, '-'), coalesce(area, -1), coalesce(ST_AsText(geom) || ' ' || ST_SRID(geom), '-')
FROM terplan.zones ORDER BY 1", cn).ExecuteReader())
                        while (r.Read())
                            rows.Add(string.Join(" ", r.GetInt32(0), r.GetString(1), r.GetDouble(2).ToString(System.Globalization.CultureInfo.InvariantCulture), r.GetString(3)));
                    // Zone 1 keeps its point and SRID 4326; zone 2 has no area (-1); zone 3 has no
                    // name ('-').
                    Assert.Equal(new[] { "1 Жилая 12.5 POINT(37.61 55.75) 4326", "2 Промышленная -1 -", "3 - 0.25 -" }, rows);
                    // The folder row is copied into MAPMNGR.FOLDER.
                    Assert.Equal("Генплан", new Npgsql.NpgsqlCommand(@"SELECT ""NAME"" FROM ""MAPMNGR"".""FOLDER""", cn).ExecuteScalar());
                    // A catalogue row with no style (NULL symbol and rendition) is read too.
                    Assert.Equal("terplan.parks.geom terplan.zones.geom", new Npgsql.NpgsqlCommand("SELECT string_agg(ownername || '.' || tablename || '.' || spatialcolumn, ' ' ORDER BY tablename) FROM mapinfo.mapinfo_mapcatalog", cn).ExecuteScalar());
                }
            }
            finally
            {
                // The database is shared by the class, so every schema the wizard made is dropped.
                pg.Exec(pg.Name, @"DROP SCHEMA IF EXISTS terplan, mapinfo, ""MAPMNGR"" CASCADE");
            }
        }

        [Fact]
        public void PostgreSqlCatalogue_SchemaFromTheWizard_KeepsFoldersWorkspacesMapsAndFiles()
        {
            try
            {
                // What the wizard's earlier steps make: the MapInfo catalogue, the roles and the MAPMNGR schema.
                pg.Exec(pg.Name, @"CREATE SCHEMA mapinfo; CREATE TABLE mapinfo.mapinfo_mapcatalog (ownername varchar, tablename varchar);
INSERT INTO mapinfo.mapinfo_mapcatalog VALUES ('terplan', 'roads'); CREATE SCHEMA ""MAPMNGR"";
DO $$ BEGIN IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'TERPLAN_USER') THEN CREATE ROLE ""TERPLAN_USER""; END IF;
IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname = 'TERPLAN_ADMIN') THEN CREATE ROLE ""TERPLAN_ADMIN""; END IF; END $$");
                string odbc;
                using (var wiz = new MapMngr.CopyDB.WizCopyPG())
                {
                    wiz.Show();
                    All(wiz).OfType<Button>().Single(b => b.Text == "&Далее >").PerformClick();
                    // The connection the driver dialog stored in the field's Tag.
                    var connect = (RalveVio.Connection.ODBCConnect)PickTarget(wiz).Tag;
                    odbc = connect.ConnectionString;
                    // Sets the private fields the later steps would fill, then calls the private
                    // CreateMapMngrDB.
                    Set(wiz, "connect", connect); // as the wizard's next step takes it
                    Set(wiz, "terplan", "terplan");
                    Assert.True(Call<bool>(wiz, "CreateMapMngrDB"));
                }

                using (var cn = new System.Data.Odbc.OdbcConnection(odbc))
                {
                    cn.Open();
                    // ProviderPgSql is not public and is built on the open ODBC connection and the
                    // host.
                    var prov = (IMapMngrProvider)Activator.CreateInstance(typeof(MapMngrCtrl).Assembly.GetType("MapMngr.ProviderPgSql"), cn, host);
                    Assert.False(prov.TestProvider()); // the licence library allows no database

                    int folder = prov.PutFolder(null, -1, "Папка");
                    // A second folder with the same name under the same parent gives -1.
                    Assert.Equal(-1, prov.PutFolder(null, -1, "Папка"));
                    string xwor = Path.Combine(dir, "set.xwor");
                    File.WriteAllText(xwor, "<WORX><XWOR>Map From Реки</XWOR></WORX>");
                    int set = prov.PutXWor(null, folder, "Набор", new FileInfo(xwor), false);
                    int map = prov.PutMap(null, -1, "Дороги", "terplan", "roads", "\"\\Theme\" = \"1\"", false);
                    var files = new Dictionary<string, FileInfo> { { "Реки.TAB", new FileInfo(LocalTab("Реки")) }, { "x.DAT", new FileInfo(xwor) } };
                    var pr = new Progress("Загрузка", 100);
                    int fs = prov.PutFiles(null, folder, "Файлы", "Реки.TAB", files, pr, "");

                    // Root items as name, ItemType number and HasChildren: the folder is type 0
                    // with children, the map type 2 without.
                    Assert.Equal("Папка 0 True, Дороги 2 False", string.Join(", ", prov.GetFolder(null).Select(i => i.Name + " " + (int)i.ItemType + " " + i.HasChildren)));
                    // The folder holds the set and the file set, in the order they were added.
                    Assert.Equal(new[] { set, fs }, prov.GetFolder(folder).Select(i => i.ID_Item));
                    bool isGroup;
                    var back = new DirectoryInfo(Path.Combine(dir, "back"));
                    back.Create();
                    // GetXWor writes the stored set into back, with the same text; isGroup is
                    // false for a set.
                    Assert.Equal(File.ReadAllText(xwor), File.ReadAllText(prov.GetXWor(pr, null, back, "set.xwor", set, out isGroup).FullName));
                    Assert.False(isGroup);
                    int f; string name, owner, table, meta; bool autoKey;
                    // GetMap reads back the name, owner, table and metadata line as stored.
                    Assert.True(prov.GetMap(map, out f, out name, out owner, out table, out meta, out autoKey));
                    Assert.Equal("Дороги terplan roads \"\\Theme\" = \"1\"", string.Join(" ", name, owner, table, meta));
                    // GetFiles writes every file into back and returns the main file.
                    Assert.Equal("Реки.TAB", prov.GetFiles(pr, null, back, fs).Name);
                    Assert.Equal(File.ReadAllText(xwor), File.ReadAllText(Path.Combine(back.FullName, "x.DAT")));

                    // The folder still has children, so it is not deleted.
                    Assert.False(prov.DelFolder(folder));
                    // Its items go first, then the now empty folder.
                    Assert.True(prov.DelXWor(set) && prov.DelFiles(fs) && prov.DelFolder(folder));
                    Assert.Equal(new[] { "Дороги" }, prov.GetFolder(null).Select(i => i.Name));
                }
            }
            finally
            {
                // The database is shared by the class, so the schemas made here are dropped.
                pg.Exec(pg.Name, @"DROP SCHEMA IF EXISTS mapinfo, ""MAPMNGR"" CASCADE");
            }
        }
    }
}
