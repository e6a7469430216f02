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
    /// <summary>The map catalogue (MapMngr) in the stand-in host, on a SQLite catalogue database.</summary>
    public class MapMngrTests : IDisposable
    {
        static readonly TimeSpan wait = TimeSpan.FromSeconds(5);

        // The catalogue tables as the SQLite provider reads and writes them (ProviderSqLiteCMD), and a DBMS table.
        const string CatalogueDdl = @"
CREATE TABLE MAPMNGR_ITEMS (ID_ITEM INTEGER PRIMARY KEY AUTOINCREMENT);
CREATE TABLE MAPMNGR_FOLDER (ID_ITEM INTEGER PRIMARY KEY, ID_PARENT INTEGER NOT NULL, NAME TEXT NOT NULL);
CREATE TABLE MAPMNGR_MAP (ID_ITEM INTEGER PRIMARY KEY, ID_FOLDER INTEGER NOT NULL, NAME TEXT, OWNERNAME TEXT, TABLENAME TEXT, METADATA TEXT);
CREATE TABLE MAPMNGR_XWOR (ID_ITEM INTEGER PRIMARY KEY, ID_FOLDER INTEGER NOT NULL, NAME TEXT, ISGROUP INTEGER, B BLOB);
CREATE TABLE MAPMNGR_ITEMFILE (ID_ITEM INTEGER PRIMARY KEY, ID_FOLDER INTEGER NOT NULL, NAME TEXT, FILENAME TEXT, B BLOB);
CREATE TABLE MAPMNGR_ITEMSUBFILE (ID_ITEM INTEGER, FILENAME TEXT, B BLOB);
CREATE TABLE MAPINFO_MAPCATALOG (OWNERNAME TEXT, TABLENAME TEXT);
CREATE VIEW MAPMNGR_V_ITEM AS
  SELECT ID_ITEM, NAME, 0 TYPE, ID_PARENT ID_FOLDER, NULL PRIM FROM MAPMNGR_FOLDER
  UNION ALL SELECT ID_ITEM, NAME, CASE WHEN ISGROUP = 1 THEN 4 ELSE 1 END, ID_FOLDER, NULL FROM MAPMNGR_XWOR
  UNION ALL SELECT ID_ITEM, NAME, CASE WHEN EXISTS (SELECT 1 FROM MAPINFO_MAPCATALOG C WHERE C.TABLENAME = M.TABLENAME) THEN 2 ELSE 5 END,
    ID_FOLDER, TABLENAME FROM MAPMNGR_MAP M
  UNION ALL SELECT ID_ITEM, NAME, 3, ID_FOLDER, FILENAME FROM MAPMNGR_ITEMFILE;
CREATE TABLE roads (id INTEGER PRIMARY KEY, name TEXT);
INSERT INTO MAPINFO_MAPCATALOG VALUES ('OWNER', 'roads');";

        readonly List<string> boxes = new List<string>();
        readonly XmlDocument saved;
        readonly string dir = Path.Combine(Path.GetTempPath(), "mapmngr" + Guid.NewGuid().ToString("N"));
        readonly FrmHost host;
        readonly MapMngrCtrl ctrl;

        public MapMngrTests()
        {
            XtraMessageBox.Answer = (text, caption, buttons) => { boxes.Add(text); return DialogResult.Yes; };
            saved = MiHost.LoadSettingsFile(wait);
            Directory.CreateDirectory(dir);
            string db = Path.Combine(dir, "catalogue.sqlite");
            using (var cn = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = db }.ToString()))
            {
                cn.Open();
                using (var cmd = new SQLiteCommand(CatalogueDdl, cn))
                    cmd.ExecuteNonQuery();
            }
            // Settings listing MapMngr with the catalogue as the default connection, then MapInfo starts (as in MapInfo 11.5+).
            var doc = new XmlDocument();
            doc.LoadXml(string.Format("<{0}><{1}><{2}>MapMngr.dll</{2}></{1}><{3}><ConnectionType>SQLite</ConnectionType><ConnectionString/></{3}></{0}>",
                Res.Node_SmartPanels, Res.Node_Plugins, Res.Node_Plugin, Res.Node_PropertyForm));
            doc.DocumentElement[Res.Node_PropertyForm]["ConnectionString"].InnerText = new SQLiteConnectionStringBuilder { DataSource = db }.ToString();
            Assert.True(MiHost.SaveSettingsFile(doc, wait));
            typeof(MiHost).Assembly.GetType("RalveVio.Engine").GetField("hasSQLite", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
            host = new FrmHost();
            host.Show();
            Pump(100);
            ctrl = Application.OpenForms.Cast<Form>().SelectMany(All).OfType<MapMngrCtrl>().FirstOrDefault();
            Assert.True(ctrl != null, string.Join(" | ", boxes) + " forms: " + string.Join(",", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name)));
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
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do { Application.DoEvents(); Thread.Sleep(10); } while (DateTime.Now < end);
        }

        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control inner in All(c))
                    yield return inner;
            }
        }

        RalbeFen.RalbeFen Tree { get { return All(ctrl).OfType<RalbeFen.RalbeFen>().Single(); } }

        static string Texts(IEnumerable<TreeListNode> nodes)
        {
            return string.Join(", ", nodes.Select(n => n.GetDisplayText(0)));
        }

        IMapMngrProvider Prov { get { return MapMngrCtrl.Prov; } }

        [Fact]
        public void Catalogue_ConnectsAndBrowsesFoldersLazily()
        {
            int folder = Prov.PutFolder(null, -1, "Проекты");
            Prov.PutFolder(null, folder, "Район");
            Prov.PutMap(null, -1, "Дороги", "OWNER", "roads", null, false);
            ctrl.GetType().GetMethod("RefreshTree", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ctrl, null);
            Pump(50);

            Assert.Equal(MapMngrCtrl.MngrConnectionType.SqLite, (MapMngrCtrl.MngrConnectionType)typeof(MapMngrCtrl)
                .GetProperty("ConnectionType", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            Assert.Equal("Проекты, Дороги", Texts(Tree.Nodes.Cast<TreeListNode>()));
            TreeListNode projects = Tree.Nodes[0];
            projects.Expanded = true;
            Pump(50);
            Assert.Equal("Район", Texts(projects.Nodes.Cast<TreeListNode>()));
            Assert.Empty(boxes);
        }
    }
}
