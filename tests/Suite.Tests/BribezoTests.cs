using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using BRIBEZO;
using BRIBEZO.GenerateMaps;
using DevExpress.XtraEditors;
using MapInfoHost;
using RalveVio;
using Xunit;
using Res = SmartPanelsRes.Properties.Resources;

namespace Suite.Tests
{
    /// <summary>The territorial-planning plug-in (BRIBEZO) with the map catalogue in the stand-in host, on a SQLite
    /// database of the planning tables.</summary>
    public class BribezoTests : IDisposable
    {
        /// <summary>
        /// Passed as the TimeSpan argument of MiHost.LoadSettingsFile and SaveSettingsFile.
        /// </summary>
        static readonly TimeSpan wait = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Reaches private and static members as well as public ones; Call, Field and the
        /// reflective lookups in the tests use it.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        // The planning table Zone (the schema's class of zones), its style dictionary, a dictionary of the schema
        // (DIC_STATUS) and the FDO metadata; the map catalogue's tables (and the style rules') are the shipped schema's.
        const string Ddl = @"
CREATE TABLE Zone (MI_PRINX INTEGER PRIMARY KEY, GLOBALID TEXT, CLASSID TEXT, NAME TEXT, STATUS TEXT, Geometry BLOB);
CREATE TABLE STL_Zone (CLASSID TEXT, STATUS TEXT, MI_STYLE TEXT, NAM TEXT);
INSERT INTO STL_Zone VALUES ('701010101', '1', 'Brush (2,255) Pen (3,2,0)', 'Жилая зона');
CREATE TABLE DIC_STATUS (STATUS TEXT, NAM TEXT);
INSERT INTO DIC_STATUS VALUES ('1', 'Существующий');
CREATE TABLE fdo_columns (f_table_name TEXT, f_column_name TEXT, fdo_data_type TEXT);
INSERT INTO fdo_columns VALUES ('Zone', 'MI_PRINX', 'int32'), ('Zone', 'GLOBALID', 'string'), ('Zone', 'CLASSID', 'string'),
  ('Zone', 'NAME', 'string'), ('Zone', 'STATUS', 'string'), ('Zone', 'AREA', 'int32'), ('gone', 'X', 'string');
CREATE TABLE geometry_columns (f_table_name TEXT, f_geometry_column TEXT, geometry_format TEXT, geometry_type INTEGER, coord_dimension INTEGER, srid INTEGER);
INSERT INTO geometry_columns VALUES ('Zone', 'Geometry', 'FGF', 3, 2, 4326), ('STL_Zone', 'Geometry', 'FGF', 3, 2, 4326);
INSERT INTO MAPINFO_MAPCATALOG (SPATIALTYPE, TABLENAME, OWNERNAME, SPATIALCOLUMN, COORDINATESYSTEM) VALUES (17.3, 'Zone', '', 'Geometry', 'Earth Projection 1, 104'), (17.3, 'STL_Zone', '', 'Geometry', 'Earth Projection 1, 104');";

        /// <summary>
        /// Used as the GLOBALID of both rows in the first GML export test, which is what makes its
        /// duplicate-UUID check report an error.
        /// </summary>
        const string Zone1 = "11111111-1111-1111-1111-111111111111";

        /// <summary>
        /// Each text that reaches the XtraMessageBox.Answer hook, in order. Tests assert it is
        /// empty or equals an exact list, and join it into failure messages.
        /// </summary>
        readonly List<string> boxes = new List<string>();
        /// <summary>
        /// The settings document as it was before the constructor overwrote it; Dispose saves it
        /// back.
        /// </summary>
        readonly XmlDocument saved;
        /// <summary>
        /// A GUID in "N" format (32 hex digits, no hyphens) keeps each test instance's folder
        /// apart; Dispose deletes the whole folder.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "bribezo" + Guid.NewGuid().ToString("N"));
        readonly string db;
        readonly FrmHost host;
        readonly BRIBEZO.BRIBEZO plugin;

        /// <summary>
        /// The order matters here. The hook is set first so startup messages are recorded. The
        /// settings are saved before FrmHost is made, as Program.Main also seeds settings before
        /// making the main window. hasSQLite is set before the host starts.
        /// </summary>
        public BribezoTests()
        {
            XtraMessageBox.Answer = (text, caption, buttons) => { boxes.Add(text); return DialogResult.Yes; };
            saved = MiHost.LoadSettingsFile(wait);
            Directory.CreateDirectory(dir);
            db = Path.Combine(dir, "terplan.sqlite");
            // The script and Ddl run as one multi-statement command. Ddl's INSERT INTO
            // MAPINFO_MAPCATALOG depends on the script having created that table, as the MAPMNGR_*
            // tables used later also come from it.
            Sql(db, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CopyDB", "SqLiteBD.sql")) + Ddl);
            var doc = new XmlDocument();
            // The root holds the plug-in list (MapMngr.dll, BRIBEZO.dll) and the property form
            // with ConnectionType SQLite. Its ConnectionString is empty here and filled on the
            // next line.
            doc.LoadXml(string.Format("<{0}><{1}><{2}>MapMngr.dll</{2}><{2}>BRIBEZO.dll</{2}></{1}><{3}><ConnectionType>SQLite</ConnectionType><ConnectionString/></{3}></{0}>",
                Res.Node_SmartPanels, Res.Node_Plugins, Res.Node_Plugin, Res.Node_PropertyForm));
            // The builder produces the "Data Source=..." form, and setting InnerText escapes it
            // for the XML.
            doc.DocumentElement[Res.Node_PropertyForm]["ConnectionString"].InnerText = new SQLiteConnectionStringBuilder { DataSource = db }.ToString();
            Assert.True(MiHost.SaveSettingsFile(doc, wait));
            // Sets the private static field hasSQLite of RalveVio.Engine through reflection;
            // Dispose sets it back to null.
            EngineStatic("hasSQLite", true);
            host = new FrmHost();
            host.Show();
            // Runs the host's message loop for 100 ms, so that work the host queued while
            // starting, such as actions sent through MbModel.Post, is carried out before
            // connecting.
            Pump(100);
            // On failure, the message lists the recorded message boxes, which usually say why the
            // connection was refused.
            Assert.True(MiHost.ConnectDBConnection(true), string.Join(" | ", boxes));
            Assert.True(MiHost.Plugins.Values.Any(p => p.Plugin is BRIBEZO.BRIBEZO), string.Join(" | ", boxes) + string.Join(",", MiHost.Plugins.Values.Select(p => p.Plugin.GetType().FullName)));
            // Single throws if the plug-in was loaded twice; the assertion above has already ruled
            // out none.
            plugin = (BRIBEZO.BRIBEZO)MiHost.Plugins.Values.Single(p => p.Plugin is BRIBEZO.BRIBEZO).Plugin;
            // The open MapInfo table of the zones (map layer of the catalogue).
            host.Model.Tables.Add(new MbTable
            {
                Name = "Зоны",
                Columns = { new MbColumn { Name = "CLASSID", Type = "Char", Width = 20 }, new MbColumn { Name = "STATUS", Type = "Char", Width = 5 },
                    new MbColumn { Name = "NAME", Type = "Char", Width = 50 } },
                Rows = { new object[] { "701010101", "1", "Жилой квартал" }, new object[] { "701010201", "2", "Центр" } },
            });
        }

        /// <summary>
        /// Runs after every test, whether it passed or failed. It undoes each global change the
        /// constructor made: the open host, the engine field, the settings file and the message-box
        /// hook.
        /// </summary>
        public void Dispose()
        {
            if (!host.IsDisposed)
                host.Close();
            EngineStatic("hasSQLite", null);
            MiHost.SaveSettingsFile(saved, wait);
            XtraMessageBox.Answer = null;
            // Only IOException is swallowed, so a folder still held open stays behind without
            // failing the test; any other error still propagates.
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        /// <summary>
        /// Looks the type up in the assembly that holds MiHost. A missing type or field ends in a
        /// NullReferenceException.
        /// </summary>
        static void EngineStatic(string field, object value)
        {
            typeof(MiHost).Assembly.GetType("RalveVio.Engine").GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        }

        /// <summary>
        /// Always runs at least one round, even for 0 ms. Each round handles the pending messages
        /// and then sleeps 10 ms, so Pump(50) gives about five rounds.
        /// </summary>
        static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do { Application.DoEvents(); Thread.Sleep(10); } while (DateTime.Now < end);
        }

        /// <summary>
        /// Walks the tree depth first, yielding each control before its children. The parent itself
        /// is not yielded.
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

        static void Sql(string file, string sql, params object[] values)
        {
            using (var cn = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = file }.ToString()))
            {
                cn.Open();
                using (var cmd = new SQLiteCommand(sql, cn))
                {
                    for (int i = 0; i < values.Length; i++)
                        cmd.Parameters.AddWithValue("@p" + i, values[i]);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Each row becomes its fields joined by "|". Convert.ToString turns NULL (DBNull) into an
        /// empty string, so a row (7, 'Zone', 'Zone') reads "7|Zone|Zone".
        /// </summary>
        static List<string> Query(string file, string sql)
        {
            using (var cn = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = file }.ToString()))
            {
                cn.Open();
                using (var r = new SQLiteCommand(sql, cn).ExecuteReader())
                {
                    var res = new List<string>();
                    while (r.Read())
                        res.Add(string.Join("|", Enumerable.Range(0, r.FieldCount).Select(i => Convert.ToString(r[i]))));
                    return res;
                }
            }
        }

        /// <summary>
        /// Finds the method by name alone, so an overloaded name throws AmbiguousMatchException.
        /// Unwrapping TargetInvocationException lets tests see and assert on the exception the
        /// method itself threw.
        /// </summary>
        static object Call(object target, string method, params object[] args)
        {
            try { return target.GetType().GetMethod(method, Any).Invoke(target, args); }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
        }

        /// <summary>
        /// Searches only the fields declared on or visible from the runtime type; private fields of
        /// a base class are not found. A missing field gives a NullReferenceException.
        /// </summary>
        static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Any).GetValue(target);
        }

        /// <summary>Runs a report (shown modally) and gives its text: the report window is read and closed when it opens.</summary>
        string Report(string method)
        {
            string text = null;
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                FrmReport f = Application.OpenForms.OfType<FrmReport>().FirstOrDefault(x => x.Visible);
                if (f != null) { text = f.RTB.Text; f.Close(); timer.Stop(); }
            };
            timer.Start();
            Call(plugin, method);
            timer.Stop();
            return text;
        }

        /// <summary>A polygon in FDO's geometry format (FGF): type 3, XY, one ring.</summary>
        static byte[] FgfPolygon(params double[] xy)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(3); w.Write(0); w.Write(1); w.Write(xy.Length / 2);
            foreach (double d in xy)
                w.Write(d);
            return ms.ToArray();
        }

        /// <summary>
        /// Menus are checked as the host model recorded them when the engine started. Single fails
        /// if a text is missing or appears twice.
        /// </summary>
        [Fact]
        public void Start_AddsCommandsPanelAndServiceButton_LimitedModeDisablesExportStylesAndLoad()
        {
            // Items from every menu, with separator lines included; separators have no text, so
            // the lookup skips them.
            MbMenuItem[] items = host.Model.Menus.SelectMany(m => m.Items).ToArray();
            Func<string, MbMenuItem> item = t => items.Single(i => i.Text == t);
            Assert.False(item("Экспорт в ФГИС ТП").Enabled);
            Assert.False(item("Обновить стили в таблицах").Enabled);
            Assert.False(item("Загрузить таблицу").Enabled);
            Assert.True(item("Проверить базу по XSD схеме").Enabled);
            Assert.Contains(items, i => i.Text == "Проверка ФГИС ТП");
            // The change of a database's coordinate system is offered in the map catalogue's settings.
            Assert.Contains(All(MapMngr.MapMngrConst.propCtrl).OfType<SimpleButton>(), b => b.Text == "Сменить СК базы SQLite...");
            // Starting in limited mode shows no message box.
            Assert.Empty(boxes);
        }

        /// <summary>
        /// The export is driven step by step through the dialog's private methods on an FDO-style
        /// SQLite file, without showing the form. The two rows share GLOBALID Zone1. The second row
        /// has CLASSID 999, an empty NAME and an AREA of 0, to trip the UUID, mandatory-field and
        /// schema checks.
        /// </summary>
        [Fact]
        public void ExportGml_WritesFeaturesAndReportsDuplicateUuidMandatoryAndSchemaErrors()
        {
            string fdo = Path.Combine(dir, "export.sqlite");
            Sql(fdo, "CREATE TABLE db_l1 (GLOBALID TEXT, CLASSID TEXT, NAME TEXT, STATUS TEXT, AREA INTEGER, Geometry BLOB)");
            Sql(fdo, "INSERT INTO db_l1 VALUES (@p0, '701010101', 'Квартал', '1', 5, @p1), (@p0, '999', '', '2', 0, @p1)",
                Zone1, FgfPolygon(0, 0, 10, 0, 10, 10, 0, 0));
            using (var frm = new FrmExportGML())
            {
                // Reading Handle creates the form's window handle, and so its controls, without
                // showing it.
                IntPtr h = frm.Handle;
                object cnv = Field<object>(frm, "cnv");
                Call(cnv, "Init", true, true, false);
                // Maps the schema class Zone to pairs of (MapInfo table name, FDO table); the
                // error tuples below report the MapInfo name "Зоны".
                var tables = new Dictionary<string, List<Tuple<string, string>>> { { "Zone", new List<Tuple<string, string>> { Tuple.Create("Зоны", "db_l1") } } };
                Type prj = typeof(FrmExportGML).GetNestedType("PrjData", Any);
                object pData = Activator.CreateInstance(prj, "EPSG:4326", "EPSG:4326", "CoordSys Earth Projection 1, 104", false);
                using (var con = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = fdo }.ToString()))
                {
                    con.Open();
                    var errs = (List<Tuple<string, string, string, XmlSeverityType>>)Call(frm, "ValidateUUID", con, tables);
                    errs.AddRange((List<Tuple<string, string, string, XmlSeverityType>>)Call(frm, "ValidateMandatory", con, tables));
                    // The argument array is passed as is to Invoke, rather than through Call.
                    var args = new object[] { con, tables, pData, false, false, FrmExportGML.TypeMulti.TypeList[0], null };
                    var res = (Tuple<List<Tuple<string, string, string, XmlSeverityType>>, XDocument>)frm.GetType().GetMethod("CreateXmlDB", Any).Invoke(frm, args);
                    errs.AddRange(res.Item1);
                    errs.AddRange((List<Tuple<string, string, string, XmlSeverityType>>)Call(frm, "ValidateDB", res.Item2));

                    XNamespace gml = "http://www.opengis.net/gml", b = "http://bribezo";
                    XElement[] zones = res.Item2.Root.Elements(gml + "featureMember").Elements(b + "Zone").ToArray();
                    Assert.Equal(2, zones.Length);
                    // The posList repeats the FgfPolygon coordinates in the order they were
                    // written, joined by spaces.
                    Assert.Equal("0 0 10 0 10 10 0 0", (string)zones[0].Element(gml + "Polygon").Descendants(gml + "posList").Single());
                    Assert.Equal("Квартал", (string)zones[0].Element(b + "NAME"));
                    Assert.Null(zones[1].Element(b + "AREA")); // 0 in an optional positive integer is left out
                    // Error tuples hold the table, the object's GLOBALID, the message and the
                    // severity. This one comes from the duplicated Zone1.
                    Assert.Contains(errs, e => e.Item1 == "Зоны" && e.Item3.Contains("встречается несколько раз в таблице"));
                    Assert.Contains(errs, e => e.Item1 == "Зоны" && e.Item2 == Zone1 && e.Item3 == "Не заполнено поле 'NAME'.");
                    Assert.DoesNotContain(errs, e => e.Item3.Contains("'AREA'")); // its check holds only for STATUS = 1
                    Assert.Contains(errs, e => e.Item1 == "Зоны" && e.Item3.Contains("CLASSID") && e.Item4 == XmlSeverityType.Error);
                    Assert.DoesNotContain(errs, e => e.Item3.StartsWith("Непредвиденная"));
                }
            }
        }

        /// <summary>
        /// The rule pairs Zone with STL_Zone through MI_STYLE, matching on CLASSID and STATUS. The
        /// model rows are ('701010101', '1'), which matches the one STL_Zone row, and ('701010201',
        /// '2'), which matches none.
        /// </summary>
        [Fact]
        public void TableStyles_SetStyleOfDictionaryRowOrDefaultToEachObject()
        {
            Sql(db, "INSERT INTO MAPMNGR_UST_TABLES VALUES ('Zone', 'STL_Zone', 'MI_STYLE'); INSERT INTO MAPMNGR_UST_FIELDS VALUES (1, 'Zone', 'CLASSID', 'CLASSID'), (2, 'Zone', 'STATUS', 'STATUS')");
            // The zones opened from the map catalogue, given the objects of the open MapInfo table; the dialog lists them.
            int map = MapMngr.MapMngrCtrl.Prov.PutMap(null, -1, "Территории", "", "Zone", null, false);
            // Opens the catalogue map as a linked table without a window. The model's table name
            // it returns is used both for the row swap below and for the styles lookup.
            string zones = new MapMngr.MiTab(host, MiHost.MiConnection, true).TableOpen(map, "", MapMngr.MiTab.OpenTabType.Linked, MapMngr.MiTab.OpenWindowType.Hidden);
            host.Model.Table(zones).Columns = host.Model.Table("Зоны").Columns;
            host.Model.Table(zones).Rows = host.Model.Table("Зоны").Rows;
            var frm = new FrmSetTablesStyle();
            frm.Show();
            Pump(50);
            // The dialog's dataset lists one row: map id, catalogue table and open MapInfo table.
            Assert.Equal(new[] { map + "|Zone|" + zones }, Field<DS_Table>(frm, "dS_Table").TABLES.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)));
            var grid = Field<DataGridView>(frm, "grid");
            Pump(50);
            grid.Rows[0].Selected = true;
            Call(frm, "btn_OK_Click", null, EventArgs.Empty);

            Assert.Empty(boxes);
            // ObjStyles is keyed by row id, starting at 1, so row 1 is the matched zone and row 2
            // the unmatched one.
            Dictionary<int, string[]> styles = host.Model.ObjStyles[zones];
            Assert.Contains("brush|2|255", string.Join("|", styles[1]));
            Assert.Contains("brush|51|16711935", string.Join("|", styles[2])); // no dictionary row: the default style
            frm.Close();
        }

        /// <summary>
        /// Starts with no rules. The automatic fill pairs Zone with STL_Zone because STL_Zone
        /// carries columns named CLASSID and STATUS, the same as Zone.
        /// </summary>
        [Fact]
        public void StyleRules_AutoFillPairsTablesWithTheirStlDictionaries_ApplySavesRules()
        {
            using (var frm = new FrmSetTablesStyleProp())
            {
                // Shown as the style dialog's "Настройка" shows it (the rules are read off the UI thread), then the user's
                // "Автоматически" and "Сохранить".
                frm.Show();
                // Waits up to 100 × 50 ms, about five seconds, for the rules loaded off the UI
                // thread to reach the dataset.
                for (int i = 0; i < 100 && Field<DS_Styles>(frm, "dS_Styles").TABLES.Rows.Count == 0; i++)
                    Pump(50);
                var apply = Field<SimpleButton>(frm, "btn_Apply");
                Field<SimpleButton>(frm, "btn_Auto").PerformClick();
                apply.PerformClick();
                Assert.Equal(new[] { "Zone|STL_Zone|MI_STYLE" }, Query(db, "SELECT * FROM MAPMNGR_UST_TABLES"));
                Assert.Equal(new[] { "Zone|CLASSID|CLASSID", "Zone|STATUS|STATUS" }, Query(db, "SELECT TABLENAM, DSTCOL, SRCCOL FROM MAPMNGR_UST_FIELDS ORDER BY DSTCOL"));

                // The focused rule's field pairs in the lower grid; the user picks another dictionary field for CLASSID.
                var grid = Field<DataGridView>(frm, "grid");
                grid.CurrentCell = grid.Rows[0].Cells[0];
                Pump(50);
                var view = Field<DevExpress.XtraGrid.Views.Grid.GridView>(frm, "gridViewCol");
                Func<int, string, string> text = (r, f) => view.GetRowCellDisplayText(r, view.Columns.Single(c => c.FieldName == f));
                Assert.Equal(new[] { "CLASSID|CLASSID", "STATUS|STATUS" }, Enumerable.Range(0, view.RowCount).Select(r => text(r, "DSTCOL") + "|" + text(r, "SRCCOL")));
                var gridCol = Field<DataGridView>(frm, "gridCol");
                gridCol.CurrentCell = gridCol.Rows[0].Cells[1];
                gridCol.BeginEdit(false);
                var editor = (ComboBox)gridCol.EditingControl;
                editor.SelectedValue = "NAM";
                // Setting SelectedValue from code does not raise SelectionChangeCommitted, so the
                // handler the dialog hooks to it is run by calling OnSelectionChangeCommitted
                // directly.
                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", Any).Invoke(editor, new object[] { EventArgs.Empty });
                gridCol.EndEdit(); // what the click on "Сохранить" does first
                apply.PerformClick();
            }

            Assert.Equal(new[] { "Zone|CLASSID|NAM", "Zone|STATUS|STATUS" }, Query(db, "SELECT TABLENAM, DSTCOL, SRCCOL FROM MAPMNGR_UST_FIELDS ORDER BY DSTCOL"));
            // The automatic fill asked for confirmation once; the hook answered Yes, and Apply
            // showed nothing.
            Assert.Equal(new[] { "Заполнить таблицу автоматически?\nВсе данные будут обновлены." }, boxes);
        }

        /// <summary>
        /// The MapInfo table "Зоны" is given a file path first. Rows go into the database's Zone
        /// table by matching column names: CLASSID, STATUS, NAME.
        /// </summary>
        [Fact]
        public void LoadTable_AddsRowsOfTheMapInfoTableToTheSameNamedColumns()
        {
            // The command behind the licence check shows the form; the user picks the two tables and loads.
            host.Model.Tables.Single(t => t.Name == "Зоны").Path = "/data/Зоны.TAB";   // opened from a file, no temporary one
            // The form is shown without blocking, so the call returns and the test goes on to work
            // the form through its field.
            Call(plugin, "loadTable");
            var frm = Field<FrmLoadTable>(plugin, "frm_LoadTable");
            var load = All(frm).OfType<SimpleButton>().Single(b => b.Text == "Загрузить");
            // The first combo is the MapInfo table and the last is the database table; the load
            // button is enabled only once both are picked.
            All(frm).OfType<ComboBox>().First().SelectedItem = "Зоны";
            All(frm).OfType<ComboBox>().Last().SelectedItem = "Zone";
            Assert.True(load.Enabled);
            load.PerformClick();
            Assert.Equal(new[] { "Загружено строк: 2" }, boxes);
            // Both model rows arrive in Zone, ordered by CLASSID.
            Assert.Equal(new[] { "701010101|1|Жилой квартал", "701010201|2|Центр" }, Query(db, "SELECT CLASSID, STATUS, NAME FROM Zone ORDER BY CLASSID"));
        }

        /// <summary>
        /// Each expectation follows from Ddl. Zone has no AREA column although fdo_columns lists
        /// one. fdo_columns names a table "gone" that does not exist. DIC_STATUS has only key 1.
        /// STL_Zone is a style table.
        /// </summary>
        [Fact]
        public void Reports_ListWhatDiffersBetweenSchemaReferenceAndDatabase()
        {
            // Carriage returns are removed, so the expected texts can use \n alone.
            string xsd = Report("TestXSD").Replace("\r", "");
            Assert.Contains("Поля таблицы \"Zone\" существующие в схеме и не существующие в базе\nAREA", xsd);
            Assert.Contains("Справочники существующие в схеме и не существующие в базе\nZone_CLASSID", xsd);
            Assert.Contains("В справочнике базы DIC_STATUS - неверные значения\nОтсутствуют ключи\n2: Планируемый", xsd);
            Assert.Contains("Лишние таблицы стилей\nSTL_Zone", xsd);
            string doc = Report("TestDOC").Replace("\r", "");
            Assert.Contains("Поля таблицы \"Zone\" существующие в Word и не существующие в базе\nAREA", doc);
            Assert.Contains("Справочники существующие в Word и не существующие в базе\nZone", doc);
            string sqlite = Report("ValidateSQLiteDB").Replace("\r", "");
            Assert.Contains("Таблицы существующие в fdo_columns и не существующие в базе\ngone", sqlite);
            Assert.Contains("Таблица Zone\nЛишние поля в fdo_columns\nAREA", sqlite);

            Call(plugin, "ExportXSD");
            // ExportXSD writes into the test's base directory, outside dir, so Dispose does not
            // remove this file.
            string export = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "XSD", "bribezo1.sqlite");
            Assert.Equal(new[] { "Zone|Зоны|1" }, Query(export, "SELECT * FROM ClassTableNames"));
            Assert.Equal(new[] { "STATUS|1|Существующий", "STATUS|2|Планируемый" }, Query(export, "SELECT * FROM DicTableAttr"));
            Assert.Empty(boxes);
        }

        /// <summary>
        /// FrmSelectGroups writes the table-to-group file, FrmGenerateMaps is refused a folder, and
        /// its GetGroupText rewrites a workspace template.
        /// </summary>
        [Fact]
        public void GenerateMaps_LimitedModeCreatesNoFolder_GroupTemplateBecomesTheMapsWorkspace()
        {
            // The groups of the planning tables: FrmSelectGroups writes the file that the generation reads.
            Sql(db, "INSERT INTO MAPMNGR_XWOR VALUES (7, -1, 'Зоны', 1, NULL), (8, -1, 'Дороги', 1, NULL); CREATE TABLE Road (MI_PRINX INTEGER PRIMARY KEY)");
            using (var sel = new FrmSelectGroups())
            using (var frm = new FrmGenerateMaps())
            {
                sel.Show();
                var grid = Field<DataGridView>(sel, "grid");
                // Group ids are given as long to match the combo's values, since SQLite integers
                // are read as Int64.
                foreach (var pick in new[] { Tuple.Create("Zone", 7L), Tuple.Create("Road", 8L) })
                {
                    // Ending the previous edit first commits it. The second pick is still being
                    // edited when Apply is clicked, yet it appears in GROUPS.
                    grid.EndEdit(); // what a click on another cell does first
                    grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["TABLENAM"].Value == pick.Item1).Cells["ID_GROUP"];
                    grid.BeginEdit(true);
                    ((ComboBox)grid.EditingControl).SelectedValue = pick.Item2;
                }
                string groups = Path.Combine(dir, "Группы.sqlite");
                Field<ButtonEdit>(sel, "txt_group").EditValue = groups;
                Field<SimpleButton>(sel, "btn_Apply").PerformClick();
                // GROUPS rows read as group id, table, table, sorted by table name, so Road (8)
                // comes before Zone (7).
                Assert.Equal(new[] { "8|Road|Road", "7|Zone|Zone" }, Query(groups, "SELECT * FROM GROUPS ORDER BY TABLENAM"));

                // The catalogue refuses new folders without a licence: nothing is made.
                Call(frm, "btn_Apply_Click", null, EventArgs.Empty);
                Assert.Empty(Query(db, "SELECT * FROM MAPMNGR_FOLDER"));

                var tpl = new XmlDocument();
                tpl.LoadXml("<WORX><XWOR>%lnk=12 Зоны%\n%openmap Зоны%\nSet Map Zoom 10</XWOR></WORX>");
                // Traced here, %openmap Зоны% after %lnk=12 Зоны% becomes a select of #i12# into
                // result 1 named "Жилые_зоны", with its space replaced by an underscore, then
                // "%map #l1# MAX%" and "Set Map Redraw Off". The rest of the template is kept.
                Assert.Equal("%lnk=12 Зоны%\n%Select * from #i12# Into #=1,\"Жилые_зоны\"# Noselect%\n%map #l1# MAX%\nSet Map Redraw Off\nSet Map Zoom 10",
                    ((string)Call(frm, "GetGroupText", tpl, null, 1, "Жилые зоны")).Replace("\r", ""));
                // With a query, its {0} is replaced by #i12#. Result number 2 names the output,
                // and the map line becomes "%addmap Layer #l2#%" with no Redraw line.
                Assert.Equal("%lnk=12 Зоны%\n%SELECT * FROM #i12# WHERE STATUS in (1, 2) Into #=2,\"Зоны\"# Noselect%\n%addmap Layer #l2#%\nSet Map Zoom 10",
                    ((string)Call(frm, "GetGroupText", tpl, "SELECT * FROM {0} WHERE STATUS in (1, 2)", 2, "Зоны")).Replace("\r", ""));
                tpl.LoadXml("<WORX><XWOR>%link=12 Зоны%\n%openmap Зоны%</XWOR></WORX>");
                // A template whose link tag reads %link=...% rather than %lnk=...% gives null.
                Assert.Null(Call(frm, "GetGroupText", tpl, null, 1, "Зоны"));
            }
        }

        [Fact]
        public void ExportGml_FromTheDialog_ShowsTheExtentOfThePickedMapAndWritesItsLayer()
        {
            // A zone in the catalogue's table and a road in another, each opened in a map; the dialog (its menu item is
            // behind the licence check) lists the maps by name: the zones' map is picked, its extent shown and
            // calculated, a file name given and OK: the layer goes into an FDO database, the GML is written from there.
            Sql(db, "ALTER TABLE Zone ADD AREA INTEGER; INSERT INTO Zone VALUES (1, @p0, '701010101', 'Квартал', '1', @p1, 5)", Zone1, FgfPolygon(2, 3, 10, 3, 10, 12, 2, 3));
            Sql(db, "CREATE TABLE Road (MI_PRINX INTEGER PRIMARY KEY, Geometry BLOB); INSERT INTO Road VALUES (1, @p0);" +
                "INSERT INTO MAPINFO_MAPCATALOG (TABLENAME, SPATIALCOLUMN, COORDINATESYSTEM) VALUES ('Road', 'Geometry', 'Earth Projection 1, 104')", FgfPolygon(20, 20, 30, 20, 30, 25, 20, 20));
            var tab = new MapMngr.MiTab(host, MiHost.MiConnection, true);
            foreach (var t in new[] { "Zone", "Road" })
                tab.TableOpen(MapMngr.MapMngrCtrl.Prov.PutMap(null, -1, t, "", t, null, false), "", MapMngr.MiTab.OpenTabType.Linked, MapMngr.MiTab.OpenWindowType.NewWindow);
            string gml = Path.Combine(dir, "Территории.gml");
            var extents = new List<string>();
            // Set once the dialog has been filled in. Later ticks wait while boxes is empty and
            // close the form as soon as a message was shown, so a failed export cannot leave the
            // modal dialog open.
            bool clicked = false;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                FrmExportGML f = Application.OpenForms.OfType<FrmExportGML>().FirstOrDefault(x => x.Visible);
                if (f == null || clicked && boxes.Count == 0)
                    return;
                if (clicked)
                {
                    f.Close(); // the export failed and said why
                    return;
                }
                clicked = true;
                Func<string> extent = () => string.Join(" ", new[] { "txt_minX", "txt_minY", "txt_maxX", "txt_maxY" }.Select(n => Field<TextEdit>(f, n).EditValue));
                var list = Field<ListBoxControl>(f, "list");
                // Picks the list entry whose text starts with Zone, leaving the Road map unpicked.
                list.SelectedIndex = Enumerable.Range(0, list.Items.Count).Single(i => list.GetItemText(list.Items[i]).StartsWith("Zone"));
                extents.Add(extent());
                Field<SimpleButton>(f, "btn_bound").PerformClick();
                extents.Add(extent());
                Field<ButtonEdit>(f, "be_Name").Text = gml;
                Field<SimpleButton>(f, "btn_OK").PerformClick();
            };
            timer.Start();
            Call(plugin, "exportGML");
            timer.Stop();

            // The polygon's points (2,3), (10,3) and (10,12) give minX 2, minY 3, maxX 10 and maxY
            // 12. The expected values are the same before and after btn_bound.
            Assert.Equal(new[] { "2 3 10 12", "2 3 10 12" }, extents);
            Assert.True(File.Exists(gml), string.Join(" | ", boxes));
            XNamespace g = "http://www.opengis.net/gml", b = "http://bribezo";
            XElement zone = XDocument.Load(gml).Root.Element(g + "featureMember").Element(b + "Zone");
            Assert.Equal("Квартал", (string)zone.Element(b + "NAME"));
            Assert.Equal("2 3 10 3 10 12 2 3", (string)zone.Descendants(g + "posList").Single());
        }

        /// <summary>
        /// Calls the private steps of FrmChangeSRID directly and synchronously on an open
        /// connection to the test database.
        /// </summary>
        [Fact]
        public void ChangeSrid_SetsCoordSysAndSridOfEveryCatalogueTableButStyles()
        {
            using (var frm = new FrmChangeSRID())
            using (var cn = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = db }.ToString()))
            {
                // The steps of "Сменить СК" (run there off the UI thread): MapInfo's FDO connection gives the SRID of the
                // coordinate system through a temporary map table, then every catalogued table but the styles gets it.
                const string prj = "CoordSys Earth Projection 10, 157, \"m\", 0";
                cn.Open();
                // Opens MapInfo's FDO connection to the test database with MapBasic Server_Connect
                // and gets back its number. The next lines use that number, then disconnect.
                int srv = MiHost.MB.EvalCommandI(string.Format("Server_Connect(\"FDO\", \"File={0};PROVIDER=OSGeo.SQLite;UseFdoMetadata=TRUE\")", db));
                var srid = (Tuple<int, string>)Call(frm, "GetSridParameters", srv, cn, prj);
                MiHost.MB.EvalCommand(string.Format("Server {0} Disconnect", srv));
                Call(frm, "ChangeSridAsync", cn, srid.Item1, srid.Item2);

                // STL_Zone keeps its old coordinate system, as style tables are left out. The
                // stored text drops the "CoordSys " prefix of prj.
                Assert.Equal(new[] { "Zone|Earth Projection 10, 157, \"m\", 0", "STL_Zone|Earth Projection 1, 104" },
                    Query(db, "SELECT TABLENAME, COORDINATESYSTEM FROM MAPINFO_MAPCATALOG"));
                Assert.Equal(new[] { "Zone|3857", "STL_Zone|4326" }, Query(db, "SELECT f_table_name, srid FROM geometry_columns"));
                // The temporary table used to get the SRID is gone afterwards.
                Assert.Empty(Query(db, "SELECT name FROM sqlite_master WHERE name = 'tmp_change_srid'"));
            }
        }
    }
}
