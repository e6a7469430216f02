/*
 * Adds terrain-planning tools to the host as a plugin: a dock panel holding a ValidationPanel, and
 * a set of SmartPanels menu items whose IDs are kept in int fields. MiHost_MBMenuEvent compares
 * the chosen ID with those fields, runs one command, and shows any exception from it in a message
 * box. Most commands compare the connected SQLite database with the bribezo.xsd schema, with a
 * reference test_db.sqlite, or with its own metadata tables, and write the differences into a
 * rich-text report shown modally. ExportXSD writes the schema into a new bribezo1.sqlite and
 * shares the Dics list field with ExportDic. MiHost_Inited uses the dock panel that Init creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RalveVio;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Data.SQLite;
using System.Reflection;
using System.Xml.Schema;
using System.Text.RegularExpressions;
using System.Data.Common;
using BRIBEZO.Properties;
using DevExpress.XtraEditors;

namespace BRIBEZO
{
    /// <summary>
    /// Plugin entry class for the host. The host reads the identity properties, calls Init, and
    /// raises the events Init subscribes to. RestoredPanels and Init use the same pnlID, so the
    /// host can match a saved panel layout to the panel this class creates.
    /// </summary>
    public class BRIBEZO : IMiPlugin, IDisposable
    {

        /// <summary>
        /// Namespace of the schema's own types and elements. Some comparisons with it ignore case
        /// (the table filter, GetElementType). Others use exact equality (ExportDic's base-type
        /// test and the username attribute lookup in TestXSD).
        /// </summary>
        public const string ns_bribezo = "http://bribezo";
        /// <summary>
        /// Stored in lower case. GetElementType compares it ignoring case, so the standard XSD
        /// namespace URI, which is written in mixed case, still matches it and built-in types such
        /// as string or int are recognised.
        /// </summary>
        public const string ns_schema = "http://www.w3.org/2001/xmlschema";

        // Подключение внешних библиотек

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Native function imported with the stdcall convention. When it returns true,
        /// MiHost_Inited disables the style, load and GML export items. If the library cannot be
        /// loaded, the call throws inside MiHost_Inited's try block, so the panel menu entry and
        /// the property control after it are not added.
        /// </summary>
        [DllImport("SmartPanelsLib.dll", CallingConvention= CallingConvention.StdCall)]
        public static extern bool LimitedMode();

        /// <summary>
        /// Validation control that fills the dock panel. exportGML hands it the export parameters
        /// before making the panel visible.
        /// </summary>
        ValidationPanel vpnl;
        /// <summary>
        /// Dock panel created in Init under pnlID. Its Visibility is switched between hidden and
        /// visible by the AfterLoadPanels handler and by exportGML.
        /// </summary>
        MiDockPanel pnl;
        /// <summary>
        /// Names of dictionary types that ExportDic has already written. ExportXSD replaces it with
        /// an empty list at the start of every export, so a second export writes each dictionary
        /// again into the new file. TestXSD uses its own local set of the same name.
        /// </summary>
        List<string> Dics;

        #region IMiPlugin members

        public string PluginName
        {
            get { return "Терпланирование"; }
        }

        public string PluginDescription
        {
            get { return "Специальные инструменты Терпланирования"; }
        }

        public Guid PluginUID
        {
            // A new Guid is parsed from the same literal on every read, so the host always gets
            // one stable identifier.
            get { return new Guid("3EDF93FE-78E6-4D60-8509-609C29542525"); }
        }

        public Version PluginVersion
        {
            // Fixed at 1.0 and not read from the assembly's version attributes.
            get { return new Version(1, 0); }
        }

        public List<Guid> RestoredPanels
        {
            // Returns a new one-element list on each read, holding the same ID that Init passes to
            // AddDockPanel.
            get { return new List<Guid>() { pnlID }; }
        }

        

        /// <summary>
        /// Order matters here: the handlers are subscribed first, then the panel is created and
        /// filled. An exception at any step shows a message box and leaves the later steps undone,
        /// for example a panel with no ValidationPanel inside.
        /// </summary>
        public void Init()
        {
            try
            {
                // Добавление обработчиков событий SmartPanels
                MiHost.Inited += new EventHandler(MiHost_Inited);
                // Every menu click in the host reaches MiHost_MBMenuEvent, which compares the
                // clicked ID with the stored item IDs.
                MiHost.MBMenuEvent += new MBMenuEventHandler(MiHost_MBMenuEvent);
                // The title shown in the dock panel's caption is also used by MiHost_Inited when
                // it adds the panel to the menu.
                pnl = MiHost.AddDockPanel("Проверка ФГИС ТП", pnlID);
                // SetPanelIcon depends on WPF resources. A failure is swallowed so that the panel
                // is still docked and filled.
                try { SetPanelIcon(); } catch { }
                pnl.Dock = MiDockPanel.MiDockingStyle.Fill;

                // Each time the host raises AfterLoadPanels, the panel is hidden, so after panel
                // loading it stays out of view until exportGML sets it to visible.
                EventHandler eventDelegate = (s, e) =>
                {
                    pnl.Visibility = MiDockPanel.MiDockVisibility.Hidden;
                };
                MiHost.AfterLoadPanels += eventDelegate;
                // Добавление ЭУ плагина
                vpnl = new ValidationPanel();
                // A 50 by 50 pixel minimum stops the docked control from collapsing to nothing
                // when the panel is shrunk.
                vpnl.MinimumSize = new System.Drawing.Size(50, 50);
                vpnl.Dock = DockStyle.Fill;
                pnl.Controls.Add(vpnl);
            }
            catch (Exception ex)
            {
                // Only ex.Message is shown, not the stack trace, and the exception is not
                // rethrown, so the host keeps running with a partly initialised plugin.
                MessageBox.Show(MiHost.MainHandle, "Произошла ошибка при инициализации тестового плагина:" + Environment.NewLine +
                    ex.Message, "Тестовый плагин", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        

        public void LoadPluginSettings(XmlNode nd)
        {

        }

        public void Dispose()
        {

        }

        #endregion


        #region События плагина

        // Обработка события "Сконфигурированы ЭУ SmartPanels"
        private void MiHost_Inited(object sender, EventArgs e)
        {
            // Runs once the host's SmartPanels controls exist. The items are added in this order
            // under the SmartPanels menu, and each returned ID is stored in the field that
            // MiHost_MBMenuEvent compares against.
            try
            {
                // Добавить ЭУ в меню SmartPanels
                menu_updateTableStyle = MiHost.MB.AddMenuItem(MbCommands.MenuNameSmartPanels, MbCommands.MenuItem.CreateMenuItem("Обновить стили в таблицах"), "Обновить стили в таблицах");
                // The item caption and its longer hint text are given separately to AddMenuItem.
                menu_loadTable = MiHost.MB.AddMenuItem(MbCommands.MenuNameSmartPanels, MbCommands.MenuItem.CreateMenuItem("Загрузить таблицу"), "Загрузить таблицу MapInfo в базу Террпланирования");
                menu_exportGML = MiHost.MB.AddMenuItem(MbCommands.MenuNameSmartPanels, MbCommands.MenuItem.CreateMenuItem("Экспорт в ФГИС ТП"), "Сохранить карту в формате GML ФГИС ТП");
                // SetMenuIcons sets icons on the three items created just above, so it must come
                // after them. It is wrapped so that a failure only leaves those items without
                // icons and the remaining items are still added.
                try { SetMenuIcons(); } catch { }
                menu_testXSD_ID = MiHost.MB.AddMenuItem(MbCommands.MenuNameSmartPanels, MbCommands.MenuItem.CreateMenuItem("Проверить базу по XSD схеме"), "Отчёт соответствия XSD схемы и базы");
                menu_exportXSD_ID = MiHost.MB.AddMenuItem(MbCommands.MenuNameSmartPanels, MbCommands.MenuItem.CreateMenuItem("Экспорт XSD схемы"), "Сохранить XSD схему в базу SQLite");
                menu_testDOC_ID = MiHost.MB.AddMenuItem(MbCommands.MenuNameSmartPanels, MbCommands.MenuItem.CreateMenuItem("Проверить базу по документу"), "Отчёт соответствия DOC схемы и базы");
                menu_validateSQLiteDB = MiHost.MB.AddMenuItem(MbCommands.MenuNameSmartPanels, MbCommands.MenuItem.CreateMenuItem("Проверить базу SQLite"), "Отчёт корректности базы SQLite");
                menu_generateTerrMaps = MiHost.MB.AddMenuItem(MbCommands.MenuNameSmartPanels, MbCommands.MenuItem.CreateMenuItem("Создать карты"), "Создать карты Терпланирования в менеджере карт");
                menu_selectTerrGroups = MiHost.MB.AddMenuItem(MbCommands.MenuNameSmartPanels, MbCommands.MenuItem.CreateMenuItem("Выбрать группы"), "Выбрать группы слоёв Терпланирования");

                // The three disabled items are the ones that change data (table styles, table
                // loading, GML export). The check and report items stay enabled.
                if (LimitedMode())
                {
                    MiHost.MB.EnableMenuItem(menu_updateTableStyle, false);
                    MiHost.MB.EnableMenuItem(menu_loadTable, false);
                    MiHost.MB.EnableMenuItem(menu_exportGML, false);
                }

                // Puts a menu entry with no shortcut that shows the dock panel created in Init,
                // under the same caption.
                MiHost.AddPanelToMenu("Проверка ФГИС ТП", MbCommands.MenuItemShortcut.None, "Проверка ФГИС ТП", pnl);

                // A Prop control is placed into the map manager's property control. The layout
                // item wraps it with its caption text hidden and is added to the lcg_Service
                // group.
                Prop p = new Prop();
                MapMngr.MapMngrConst.propCtrl.LC.Controls.Add(p);
                var lci = new DevExpress.XtraLayout.LayoutControlItem();
                lci.Control = p;
                lci.TextVisible = false;
                MapMngr.MapMngrConst.propCtrl.lcg_Service.Add(lci);


            }
            catch (Exception ex)
            {
                // Any failure while adding menu items or the property control is reported by
                // message only. Items added before the failure stay in the menu.
                MessageBox.Show(MiHost.MainHandle, "Произошла ошибка при инициализации террпланирования:" + Environment.NewLine +
                    ex.Message, "Террпланирование", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        // The panel icon is a WPF vector drawing: where WPF is absent the call fails and the panel keeps no icon.
        void SetPanelIcon()
        {
            // Loads a XAML drawing compiled into this assembly through a relative component URI.
            // The cast throws if the resource's root is not a DrawingImage, and Init swallows
            // that.
            var source = (System.Windows.Media.DrawingImage)System.Windows.Application.LoadComponent(new Uri("BRIBEZO;component/WPFImages/Check_16.xaml", UriKind.Relative));
            pnl.Icon = new System.Windows.Media.ImageBrush(source);
        }

        // The menu icons are WPF images: where WPF is absent the call fails and the items keep no icon.
        void SetMenuIcons()
        {
                // GetHbitmap creates a new GDI bitmap handle from the embedded resource image each
                // time it is called.
                IntPtr hBitmap = Properties.Resources.bribezo.GetHbitmap();
                try
                {
                    // DeleteObject in the finally block frees this handle even when the conversion
                    // throws. A throw here still ends SetMenuIcons before any icon is set.
                    System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                                  hBitmap,
                                  IntPtr.Zero,
                                  System.Windows.Int32Rect.Empty,
                                  BitmapSizeOptions.FromEmptyOptions());
                }
                finally
                {
                    DeleteObject(hBitmap);
                }
                // Each of the three items gets its own Image element, built from a new HBITMAP of
                // the same resource and converted with no palette, the full source rectangle and
                // default size options.
                System.Windows.Controls.Image im = new System.Windows.Controls.Image()
                {
                    Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                                  Properties.Resources.bribezo.GetHbitmap(),
                                  IntPtr.Zero,
                                  System.Windows.Int32Rect.Empty,
                                  BitmapSizeOptions.FromEmptyOptions())
                };
                // The same image is set on the style, load and GML export items. The other menu
                // items get no icon.
                MiHost.MB.SetMenuItemIcon(menu_updateTableStyle, im);

                im = new System.Windows.Controls.Image()
                {
                    Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                                 Properties.Resources.bribezo.GetHbitmap(),
                                 IntPtr.Zero,
                                 System.Windows.Int32Rect.Empty,
                                 BitmapSizeOptions.FromEmptyOptions())
                };
                MiHost.MB.SetMenuItemIcon(menu_loadTable, im);

                im = new System.Windows.Controls.Image()
                {
                    Source = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                                 Properties.Resources.bribezo.GetHbitmap(),
                                 IntPtr.Zero,
                                 System.Windows.Int32Rect.Empty,
                                 BitmapSizeOptions.FromEmptyOptions())
                };
                MiHost.MB.SetMenuItemIcon(menu_exportGML, im);
        }

        // Обработка события "Выбрана команда в меню"
        private void MiHost_MBMenuEvent(object sender, MBMenuEventArgs ev)
        {
            // A failure in any command, including the "Invalid XSD" exceptions thrown by the
            // schema checks, is caught once here and shown as a message box.
            try
            {
                // This test is separate from the else-if chain that starts with ExportXSD, so the
                // chain is still evaluated after TestXSD returns. Within the chain, at most one
                // command runs, the first whose stored ID equals the clicked one.
                if (ev.Menu_ID == menu_testXSD_ID)
                {
                    TestXSD();
                }
                if (ev.Menu_ID == menu_exportXSD_ID)
                {
                    ExportXSD();
                }
                else
                    if (ev.Menu_ID == menu_testDOC_ID)
                {
                    TestDOC();
                }
                else
                        if (ev.Menu_ID == menu_validateSQLiteDB)
                {
                    ValidateSQLiteDB();
                }
                else
                            if (ev.Menu_ID == menu_generateTerrMaps)
                {
                    generateMaps();
                }
                else
                                if (ev.Menu_ID == menu_selectTerrGroups)
                {
                    selectTerrGroups();
                }
                else if (ev.Menu_ID == menu_updateTableStyle)
                {
                    updateTableStyle();
                }
                else if (ev.Menu_ID == menu_loadTable)
                {
                    loadTable();
                }
                else if (ev.Menu_ID == menu_exportGML)
                {
                    exportGML();
                }
                

            }
            catch (Exception ex)
            {
                // The caption and text are fixed. Only the exception message reaches the user, and
                // the report form, if one was being built, is never shown.
                MessageBox.Show(MiHost.MainHandle, "Произошла ошибка при выполнении команды:" + Environment.NewLine +
                    ex.Message, "Террпланирование", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Обработка команд плагина

        // Тестирование файла схемы
        void TestXSD()
        {
            // The schema is read from XSD\bribezo.xsd next to the plugin assembly.
            string XSD_file = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "XSD", "bribezo.xsd");

            // The schema is read and compiled before the database is opened. A schema problem
            // therefore stops the command before any query runs.
            XmlSchema schema_1;
            using (XmlTextReader reader = new XmlTextReader(XSD_file))
            {
                // Any error reported while reading the XSD becomes an exception, which ends the
                // whole command through the menu handler's catch.
                schema_1 = XmlSchema.Read(reader, (s, e) =>
                {
                    throw new Exception("Invalid XSD");
                });
            }

            // Compilation fills the post-compilation properties used below (ElementSchemaType,
            // SchemaTypes). Warnings also reach this handler, so a schema that only produces a
            // warning also stops the report.
            schema_1.Compile( (s, e) =>
            {
                throw new Exception("Invalid XSD");
            });

            // Only top-level elements whose type is in the bribezo namespace are treated as tables.
            // The namespace test ignores case.
            XmlSchemaElement[] bribezo_schema_elements = schema_1.Elements.Values.OfType<XmlSchemaElement>().Where(
                                                                                el => StringComparer.InvariantCultureIgnoreCase.Compare(el.SchemaTypeName.Namespace, ns_bribezo) == 0).ToArray();

            // With no open connection, or with a provider other than SQLite, the method returns
            // without showing any report.
            var connection = MiHost.GetDBConnection();
            if (connection != null)
            {
                switch (connection.ProviderType)
                {
                    case DBConnectionNet.DBProviderType.SQLite:
                        {
                            {
                                // Lists user tables, dropping SpatiaLite/FDO/MapInfo metadata
                                // tables and the MAPMNGR_, STL_, DIC_ and sqlite_ families. In
                                // LIKE, the underscore matches any single character and ASCII
                                // letters match in either case, so 'DIC_%' also drops a name such
                                // as "dicA".
                                var cmd = connection.CreateCommand(@"SELECT tbl_name FROM sqlite_master 
                where 
                type  = 'table'
                and tbl_name not in ('spatial_ref_sys', 'geometry_columns', 'fdo_columns', 'MAPINFO_MAPCATALOG')
                and not tbl_name like 'MAPMNGR_%'
                and not tbl_name like 'STL_%'
                and not tbl_name like 'DIC_%'
                and not tbl_name like 'sqlite_%'");
                                string[] table_names;
                                using (var r = cmd.ExecuteReader())
                                {
                                    // Only the first column is read. A non-text value would become
                                    // null through the as-cast.
                                    table_names = r.OfType<DbDataRecord>().Select(r => r[0] as string).ToArray();
                                }

                                // The report is appended to the form's rich text box.
                                // SelectionFont is set before each AppendText so that each piece
                                // of text gets that font.
                                FrmReport frm = new FrmReport() { Text = "Отчёт" };
                                var rtb = frm.RTB;
                                // Title, section, sub-section and italic path fonts. The
                                // sans-serif font set as the starting selection font is used for
                                // every listed item.
                                Font fBold = new Font("Calibri", 14, FontStyle.Bold);
                                Font fBold2 = new Font("Calibri", 12, FontStyle.Bold);
                                Font fBold3 = new Font("Calibri", 10, FontStyle.Bold);
                                Font f = new Font("Calibri", 10, FontStyle.Italic);
                                Font f1 = rtb.SelectionFont = new Font("Microsoft Sans Serif", 10);
                                rtb.SelectionFont = fBold;
                                rtb.AppendText("Отчёт соответствия XSD схемы и базы" + Environment.NewLine);
                                rtb.SelectionFont = fBold2;
                                rtb.AppendText("XSD схема" + Environment.NewLine);
                                rtb.SelectionFont = f;
                                rtb.AppendText(XSD_file + Environment.NewLine);


                                rtb.SelectionFont = fBold2;
                                rtb.AppendText("База" + Environment.NewLine);
                                rtb.SelectionFont = f;
                                // Provider is expected to be a SQLiteConnection in this branch.
                                // Otherwise the as-cast gives null and reading FileName throws,
                                // which ends the command without a report.
                                rtb.AppendText((connection.Provider as SQLiteConnection).FileName + Environment.NewLine);

                                // Pairs each schema element with the database table of the same
                                // name, ignoring case. The element "public" is looked up as
                                // "publicplace". Each pair holds the database name and the element
                                // and is sorted by database name. For example, element Public
                                // pairs with table PublicPlace. Two tables whose names differ only
                                // in case both pair with the same element.
                                var tables = bribezo_schema_elements.Join(
                                    table_names,
                                    el => el.Name.ToLower() == "public" ? "publicplace" : el.Name.ToLower(),
                                    nm => nm.ToLower(),
                                    (el, nm) => Tuple.Create(nm, el)).OrderBy(el => el.Item1).ToArray();
                                // Schema elements with no paired table. Except compares the
                                // element objects themselves and also removes duplicates. The
                                // names are sorted for the report.
                                var itm = bribezo_schema_elements.Except(tables.Select(tbl => tbl.Item2)).Select(el => el.Name).OrderBy(s => s).ToArray();
                                if (itm.Length > 0)
                                {
                                    rtb.AppendText(Environment.NewLine);
                                    rtb.SelectionFont = fBold2;
                                    rtb.AppendText("Таблицы существующие в схеме и не существующие в базе" + Environment.NewLine);
                                    foreach (var s in itm)
                                    {
                                        rtb.SelectionFont = f1;
                                        rtb.AppendText(s + Environment.NewLine);
                                    }
                                }
                                // Database tables with no paired element. These are compared as
                                // exact strings, which works because the pairs hold the database
                                // names unchanged.
                                itm = table_names.Except(tables.Select(itm => itm.Item1)).OrderBy(s => s).ToArray();
                                if (itm.Length > 0)
                                {
                                    rtb.AppendText(Environment.NewLine);
                                    rtb.SelectionFont = fBold2;
                                    rtb.AppendText("Таблицы существующие в базе и не существующие в схеме" + Environment.NewLine);
                                    foreach (var s in itm)
                                    {
                                        rtb.SelectionFont = f1;
                                        rtb.AppendText(s + Environment.NewLine);
                                    }
                                }
                                // Collects the bribezo type names used by matched columns, other
                                // than UUID. These are the dictionaries the database is expected
                                // to have as DIC_ tables.
                                HashSet<string> Dics = new HashSet<string>();
                                foreach (var table in tables)
                                {
                                    // Database columns as (cid, name, declared type), without the
                                    // MapInfo service columns that GetColumns filters out.
                                    var columns = GetColumns(table.Item1);
                                    // A matched element must have a complex type whose content is
                                    // a sequence, choice or all group. Anything else ends the
                                    // whole report with "Invalid XSD", and nothing is shown.
                                    if (!(table.Item2.ElementSchemaType is XmlSchemaComplexType ct))
                                        throw new Exception("Invalid XSD");
                                    if (!(ct.ContentTypeParticle is XmlSchemaGroupBase group))
                                        throw new Exception("Invalid XSD");
                                    List<Tuple<int, string, string>> ss = new List<Tuple<int, string, string>>();
                                    // Counts only the accepted column elements, so the position in
                                    // each tuple skips the particles that are passed over.
                                    int idx = 0;
                                    foreach (var item in group.Items)
                                    {
                                        // Only child elements in the bribezo namespace with a
                                        // non-blank name count as columns. Other particles, such
                                        // as geometry choices, are skipped.
                                        if (item is XmlSchemaElement el &&
                                            StringComparer.OrdinalIgnoreCase.Compare(el.QualifiedName.Namespace, ns_bribezo) == 0 &&
                                            !string.IsNullOrWhiteSpace(el.QualifiedName.Name))
                                        {
                                            // A column whose type is in neither the bribezo nor
                                            // the XSD namespace ends the report with "Invalid
                                            // XSD".
                                            if (!GetElementType(el, out string typeName, out bool bFgis))
                                                throw new Exception("Invalid XSD");
                                            if (bFgis && typeName != "UUID" && !Dics.Contains(typeName))
                                                Dics.Add(typeName);
                                            // Columns typed "UUID" are expected to be TEXT in the
                                            // database. Other bribezo types stay as the dictionary
                                            // type name, and built-in XSD types keep their XSD
                                            // name. Each entry is (position, column name, type).
                                            ss.Add(Tuple.Create(idx++, el.QualifiedName.Name, bFgis ? (typeName == "UUID" ? "TEXT" : typeName) : typeName));
                                        }
                                    }

                                    // Joins schema columns to database columns by lowercased name.
                                    // Each result holds the schema name, the expected type, the
                                    // database name and the database type, and the results are
                                    // sorted by schema name.
                                    var items = ss.Join(
                                        columns,
                                        cd => cd.Item2.ToLower(),
                                        cd => cd.Item2.ToLower(),
                                        (cd1, cd2) => Tuple.Create(cd1.Item2, cd1.Item3, cd2.Item2, cd2.Item3))
                                    .OrderBy(el => el.Item1).ToArray();
                                    // Schema columns with no database column of the same name,
                                    // ignoring case.
                                    itm = ss.Select(itm => itm.Item2).Except(items.Select(itm => itm.Item1)).OrderBy(s => s).ToArray();
                                    if (itm.Length > 0)
                                    {
                                        rtb.AppendText(Environment.NewLine);
                                        rtb.SelectionFont = fBold2;
                                        rtb.AppendText("Поля таблицы \"" + table.Item1 + "\" существующие в схеме и не существующие в базе" + Environment.NewLine);
                                        foreach (var s in itm)
                                        {
                                            rtb.SelectionFont = f1;
                                            rtb.AppendText(s + Environment.NewLine);
                                        }
                                    }
                                    // Database columns with no schema column. The four MapInfo
                                    // service columns never appear here because GetColumns removes
                                    // them first.
                                    itm = columns.Select(itm => itm.Item2).Except(items.Select(itm => itm.Item3)).OrderBy(s => s).ToArray();
                                    if (itm.Length > 0)
                                    {
                                        rtb.AppendText(Environment.NewLine);
                                        rtb.SelectionFont = fBold2;
                                        rtb.AppendText("Поля таблицы \"" + table.Item1 + "\" существующие в базе и не существующие в схеме" + Environment.NewLine);
                                        foreach (var s in itm)
                                        {
                                            rtb.SelectionFont = f1;
                                            rtb.AppendText(s + Environment.NewLine);
                                        }
                                    }
                                }
                                // All tables whose names fit the DIC_ pattern, with the same LIKE
                                // wildcard rules as the first query.
                                cmd = connection.CreateCommand(@"SELECT tbl_name FROM sqlite_master 
                where 
                type  = 'table'
                and tbl_name like 'DIC_%'");
                                string[] dic_names;
                                using (var r = cmd.ExecuteReader())
                                {
                                    dic_names = r.OfType<DbDataRecord>().Select(r => r[0] as string).ToArray();
                                }
                                // Each needed dictionary type maps to the table "dic_" plus its
                                // lowercased name, after a trailing "_CLASSID" is removed. For
                                // example, Zone_CLASSID and Zone both look for a table named
                                // dic_zone, matched case-insensitively, such as DIC_Zone. Pairs
                                // are (type name, table name), sorted by table name.
                                var dics = Dics.Join(
                                    dic_names, nm => "dic_" + rx_classid.Replace(nm, "").ToLower(), nm => nm.ToLower(), (s_xs, s_db) => Tuple.Create(s_xs, s_db))
                                    .OrderBy(el => el.Item2).ToArray();

                                // Dictionary types with no table, compared ignoring case.
                                itm = Dics.Except(dics.Select(itm => itm.Item1), StringComparer.InvariantCultureIgnoreCase).OrderBy(s => s).ToArray();
                                if (itm.Length > 0)
                                {
                                    rtb.AppendText(Environment.NewLine);
                                    rtb.SelectionFont = fBold2;
                                    rtb.AppendText("Справочники существующие в схеме и не существующие в базе" + Environment.NewLine);
                                    foreach (var s in itm)
                                    {
                                        rtb.SelectionFont = f1;
                                        rtb.AppendText(s + Environment.NewLine);
                                    }
                                }
                                // DIC_ tables that no schema column refers to.
                                itm = dic_names.Except(dics.Select(itm => itm.Item2), StringComparer.InvariantCultureIgnoreCase).OrderBy(s => s).ToArray();
                                if (itm.Length > 0)
                                {
                                    rtb.AppendText(Environment.NewLine);
                                    rtb.SelectionFont = fBold2;
                                    rtb.AppendText("Справочники существующие в базе и не существующие в схеме" + Environment.NewLine);
                                    foreach (var s in itm)
                                    {
                                        rtb.SelectionFont = f1;
                                        rtb.AppendText(s + Environment.NewLine);
                                    }
                                }
                                // For each paired dictionary, builds the expected code-to-label
                                // map from the schema and the actual map from the table, then
                                // lists the differences between them.
                                foreach (var d in dics)
                                {
                                    Dictionary<string, string> dict_db = new Dictionary<string, string>();
                                    // The type is looked up by its exact name in the bribezo
                                    // namespace among the compiled schema's global types. A
                                    // missing or non-simple type fails the test below and ends the
                                    // report.
                                    var tt = schema_1.SchemaTypes[new XmlQualifiedName(d.Item1, ns_bribezo)];
                                    // Only a named simple type defined by restriction counts as a
                                    // dictionary. Lists, unions and complex types end the report
                                    // with "Invalid XSD".
                                    if (tt is XmlSchemaSimpleType stp && stp.Content is XmlSchemaSimpleTypeRestriction rt)
                                    {
                                        // Every facet must be an enumeration. A pattern or length
                                        // facet ends the report. A repeated enumeration value
                                        // makes Dictionary.Add throw, which also ends it.
                                        foreach (var el in rt.Facets)
                                            if (el is XmlSchemaEnumerationFacet fs)
                                            {
                                                var att = fs.UnhandledAttributes.FirstOrDefault(a => a.NamespaceURI == ns_bribezo && a.LocalName == "username");
                                                if (att == null)
                                                    throw new Exception("Invalid XSD");
                                                // Each enumeration value needs a "username"
                                                // attribute in the bribezo namespace, or the whole
                                                // report stops with "Invalid XSD". The label is cut
                                                // to 250 characters to match how database labels are
                                                // cut.
                                                dict_db.Add(fs.Value, att.Value.Substring(0, Math.Min(att.Value.Length, 250)));
                                            }
                                            else
                                            {
                                                throw new Exception("Invalid XSD");
                                            }

                                    }
                                    else
                                    {
                                        throw new Exception("Invalid XSD");
                                    }

                                    // The key column is CLASSID for _CLASSID types, and otherwise
                                    // a column named after the type itself. The label column is
                                    // always NAM.
                                    string cd1 = rx_classid.IsMatch(d.Item1) ? "CLASSID" : d.Item1;
                                    // Names are backtick-quoted through QuoteName because they
                                    // come from the schema and from sqlite_master, not from fixed
                                    // text.
                                    cmd = connection.CreateCommand($"SELECT {QuoteName(cd1)}, NAM FROM {QuoteName(d.Item2)}");
                                    Dictionary<string, string> dict_db_dics = new Dictionary<string, string>();
                                    // Keys and labels go through Convert.ToString. A numeric
                                    // CLASSID 101 becomes "101" and matches the enumeration value
                                    // "101". A NULL label becomes an empty string, and labels are
                                    // cut to 250 characters like the schema side.
                                    try
                                    {
                                        using (var r = cmd.ExecuteReader())
                                        {
                                            dict_db_dics = r.OfType<DbDataRecord>().ToDictionary(r => Convert.ToString(r[0]), r => Convert.ToString(r[1]).Substring(0, Math.Min(Convert.ToString(r[1]).Length, 250)));
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // A missing column or a repeated key makes the read fail.
                                        // The map then stays empty, so the comparison below lists
                                        // every expected code as missing.
                                        rtb.AppendText(Environment.NewLine);
                                        rtb.SelectionFont = fBold2;
                                        rtb.AppendText("Ошибка в таблице базы " + d.Item2 + " - некорректно названы колонки");
                                    }
                                    // Both maps are sorted by key and compared pair by pair with
                                    // exact string equality. For example, {1: "A", 2: "B"} against
                                    // {1: "A", 2: "b"} differs only in a label and is reported
                                    // under wrong values. Two empty maps compare equal and give no
                                    // section.
                                    if (!dict_db.OrderBy(r => r.Key).SequenceEqual(dict_db_dics.OrderBy(r => r.Key)))
                                    {
                                        rtb.AppendText(Environment.NewLine);
                                        rtb.SelectionFont = fBold2;
                                        rtb.AppendText("В справочнике базы " + d.Item2 + " - неверные значения");
                                        // Keys are matched exactly and case-sensitively, unlike
                                        // the table and dictionary names above.
                                        var joins = dict_db.Join(dict_db_dics, r => r.Key, r => r.Key, (xsd, db) => Tuple.Create(xsd, db));
                                        // Codes in the schema but not in the table, each printed
                                        // with its expected label.
                                        itm = dict_db.Keys.Except(joins.Select(itm => itm.Item1.Key)).OrderBy(s => s).ToArray();
                                        if (itm.Length > 0)
                                        {
                                            rtb.AppendText(Environment.NewLine);
                                            rtb.SelectionFont = fBold3;
                                            rtb.AppendText("Отсутствуют ключи" + Environment.NewLine);
                                            foreach (var s in itm)
                                            {
                                                rtb.SelectionFont = f1;
                                                rtb.AppendText(s + ": " + dict_db[s] + Environment.NewLine);
                                            }
                                        }
                                        // Codes in the table that the schema does not list.
                                        itm = dict_db_dics.Keys.Except(joins.Select(itm => itm.Item2.Key)).OrderBy(s => s).ToArray();
                                        if (itm.Length > 0)
                                        {
                                            rtb.AppendText(Environment.NewLine);
                                            rtb.SelectionFont = fBold3;
                                            rtb.AppendText("Лишние ключи" + Environment.NewLine);
                                            foreach (var s in itm)
                                            {
                                                rtb.SelectionFont = f1;
                                                rtb.AppendText(s + Environment.NewLine);
                                            }
                                        }
                                        // Codes present on both sides with different labels. Only
                                        // the label expected by the schema is printed.
                                        var itm_val = joins.Where(r => r.Item1.Value != r.Item2.Value).OrderBy(r => r.Item1.Key).ToArray();
                                        if (itm_val.Length > 0)
                                        {
                                            rtb.AppendText(Environment.NewLine);
                                            rtb.SelectionFont = fBold3;
                                            rtb.AppendText("Неверные значения" + Environment.NewLine);
                                            foreach (var t in itm_val)
                                            {
                                                rtb.SelectionFont = f1;
                                                rtb.AppendText(t.Item1.Key + ": " + t.Item1.Value + Environment.NewLine);
                                            }
                                        }
                                    }
                                }
                                // Style tables, found by the STL_ name pattern.
                                cmd = connection.CreateCommand(@"SELECT tbl_name FROM sqlite_master 
                            where 
                            type  = 'table'
                            and tbl_name like 'STL_%'");
                                string[] stl_names;
                                using (var r = cmd.ExecuteReader())
                                {
                                    stl_names = r.OfType<DbDataRecord>().Select(r => r[0] as string).ToArray();
                                }
                                // Pairs each style table with the dictionary whose name matches
                                // after the four-character prefix, ignoring case. For example,
                                // STL_Zone pairs with DIC_zone. Pairs are (dictionary, style) and
                                // sorted by dictionary name. Every name here matched a
                                // four-character prefix, so Substring(4) cannot go out of range.
                                var stls = stl_names.Join(dic_names, s => s.Substring(4).ToLower(), s => s.Substring(4).ToLower(), (s, d) => Tuple.Create(d, s)).OrderBy(itm => itm.Item1).ToArray();

                                // Style tables with no dictionary of the same suffix.
                                itm = stl_names.Except(stls.Select(itm => itm.Item2)).OrderBy(s => s).ToArray();
                                if (itm.Length > 0)
                                {
                                    rtb.AppendText(Environment.NewLine);
                                    rtb.SelectionFont = fBold3;
                                    rtb.AppendText("Лишние таблицы стилей" + Environment.NewLine);
                                    foreach (var s in itm)
                                    {
                                        rtb.SelectionFont = f1;
                                        rtb.AppendText(s + Environment.NewLine);
                                    }
                                }

                                foreach (var stl in stls)
                                {
                                    // For rows sharing a CLASSID, lists each distinct pair where
                                    // the dictionary label and the style label differ. Both tables
                                    // must have CLASSID and NAM columns, or the query throws and
                                    // the report is lost.
                                    cmd = connection.CreateCommand($@"Select DISTINCT d.NAM, s.NAM from 
                                 {QuoteName(stl.Item1)} d JOIN
                                 {QuoteName(stl.Item2)} s ON d.CLASSID = s.CLASSID
                                WHERE d.NAM <> s.NAM 
                                ORDER BY d.NAM, s.NAM");

                                    Tuple<string, string>[] stl_faults;
                                    using (var r = cmd.ExecuteReader())
                                    {
                                        stl_faults = r.OfType<DbDataRecord>().Select(r => Tuple.Create(r[0] as string, r[1] as string)).ToArray();
                                    }
                                    if (stl_faults.Length > 0)
                                    {
                                        rtb.AppendText(Environment.NewLine);
                                        rtb.SelectionFont = fBold2;
                                        rtb.AppendText("Не соответствие названий в справочнике и стиле " + stl.Item1 + " - " + stl.Item2 + Environment.NewLine);
                                        foreach (var t in stl_faults)
                                        {
                                            rtb.SelectionFont = f1;
                                            rtb.AppendText(t.Item1 + " - " + t.Item2 + Environment.NewLine);
                                        }
                                    }

                                    // Dictionary codes that have no row in the style table.
                                    cmd = connection.CreateCommand($@"
                                SELECT CLASSID from {QuoteName(stl.Item1)} d
                                WHERE NOT EXISTS (SELECT CLASSID FROM {QuoteName(stl.Item2)} s WHERE s.CLASSID = d.CLASSID)
                                ORDER BY d.CLASSID");
                                    using (var r = cmd.ExecuteReader())
                                    {
                                        itm = r.OfType<DbDataRecord>().Select(r => Convert.ToString(r[0])).ToArray();
                                    }
                                    if (itm.Length > 0)
                                    {
                                        rtb.AppendText(Environment.NewLine);
                                        rtb.SelectionFont = fBold2;
                                        rtb.AppendText("Не найден стиль в таблице " + stl.Item2 + " для справочника" + stl.Item1 + Environment.NewLine);
                                        foreach (var t in itm)
                                        {
                                            rtb.SelectionFont = f1;
                                            rtb.AppendText(t + Environment.NewLine);
                                        }
                                    }

                                    // CLASSIDs in the style table that the dictionary does not
                                    // have. DISTINCT is used because a style table can hold
                                    // several rows per code.
                                    cmd = connection.CreateCommand($@"
                                SELECT DISTINCT CLASSID from {QuoteName(stl.Item2)} s
                                WHERE NOT EXISTS (SELECT CLASSID FROM {QuoteName(stl.Item1)} d WHERE d.CLASSID = s.CLASSID)
                                ORDER BY s.CLASSID");
                                    using (var r = cmd.ExecuteReader())
                                    {
                                        itm = r.OfType<DbDataRecord>().Select(r => Convert.ToString(r[0])).ToArray();
                                    }
                                    if (itm.Length > 0)
                                    {
                                        rtb.AppendText(Environment.NewLine);
                                        rtb.SelectionFont = fBold2;
                                        rtb.AppendText("Лишний стиль в таблице " + stl.Item2 + " для справочника" + stl.Item1 + Environment.NewLine);
                                        foreach (var t in itm)
                                        {
                                            rtb.SelectionFont = f1;
                                            rtb.AppendText(t + Environment.NewLine);
                                        }
                                    }
                                }

                                // The form is shown only after every check has finished. An
                                // exception anywhere before this means no report appears at all.
                                frm.ShowDialog(MiHost.MainHandle);
                            }

                        }
                        break;
                }
            }

        }

        /// <summary>
        /// Rebuilds XSD\bribezo1.sqlite from the schema. The file holds the class list, class
        /// attributes, class styles and dictionaries. Errors are shown in full in a message box and
        /// are not rethrown.
        /// </summary>
        void ExportXSD()
        {
            try
            {
                // The schema is read from the XSD folder next to the plugin assembly, and the
                // output database is written into the same folder.
                string DbPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "XSD");
                XmlSchema schema_1;
                using (XmlTextReader reader = new XmlTextReader(Path.Combine(DbPath, "bribezo.xsd")))
                {
                    schema_1 = XmlSchema.Read(reader, (s, e) =>
                    {
                        throw new Exception("Invalid XSD");
                    });
                }
                // Compilation fills ElementSchemaType, BaseXmlSchemaType and Datatype, which the
                // export walks through below. Any compile error or warning aborts the export.
                schema_1.Compile((s, e) =>
                {
                    throw new Exception("Invalid XSD");
                });
                // Must be reset before the first ExportDic call, because ExportDic reads and
                // extends this list.
                Dics = new List<string>();
                {
                    SQLiteConnectionStringBuilder bld = new SQLiteConnectionStringBuilder();
                    var fi = new FileInfo(Path.Combine(DbPath, "bribezo1.sqlite"));
                    // Any previous output is deleted first, so the tables below are created in an
                    // empty file. FileInfo.Delete does nothing when the file does not exist.
                    fi.Delete();
                    bld.DataSource = Path.Combine(DbPath, "bribezo1.sqlite");
                    // Lets SQLite create the file on open instead of failing because it is
                    // missing.
                    bld.FailIfMissing = false;
                    using (SQLiteConnection conn = new SQLiteConnection(bld.ConnectionString))
                    {
                        conn.Open();
                        // The five output tables have no keys or constraints. ClassTableNames and
                        // ClassTableAttr describe the classes, ClassTableStyle holds _CLASSID
                        // codes, and DicTableNames and DicTableAttr hold the other dictionaries.
                        // TestDOC reads this same layout from its reference database.
                        SQLiteCommand cmd = new SQLiteCommand(string.Format("CREATE TABLE ClassTableNames (Name TEXT, Title TEXT, GeoType INTEGER)"), conn);
                        cmd.ExecuteNonQuery();
                        cmd = new SQLiteCommand(string.Format("CREATE TABLE ClassTableAttr (ClassName TEXT, Name TEXT, Descr TEXT, Req TEXT, TypeName text, Domain text, Note text)"), conn);
                        cmd.ExecuteNonQuery();
                        cmd = new SQLiteCommand(string.Format("CREATE TABLE ClassTableStyle (className TEXT, Code TEXT, Descriptions TEXT, s1 text, s2 text, s3 text, s4 text)"), conn);
                        cmd.ExecuteNonQuery();
                        cmd = new SQLiteCommand(string.Format("CREATE TABLE DicTableAttr (dicName TEXT, Code TEXT, Descr TEXT)"), conn);
                        cmd.ExecuteNonQuery();
                        cmd = new SQLiteCommand(string.Format("CREATE TABLE DicTableNames (Name TEXT, Title TEXT)"), conn);
                        cmd.ExecuteNonQuery();
                        // Only elements whose complex content extends the GML AbstractFeatureType
                        // get attribute rows and a geometry type. Other bribezo elements get only
                        // a ClassTableNames row with GeoType 0.
                        var polygon = new XmlQualifiedName("AbstractFeatureType", "http://www.opengis.net/gml");
                        foreach (var el in schema_1.Elements.Values.OfType<XmlSchemaElement>().Where(
                                                                                    el => StringComparer.InvariantCultureIgnoreCase.Compare(el.SchemaTypeName.Namespace, ns_bribezo) == 0))
                        {
                            int geom_t = 0;
                            // Requires explicit complex content with an extension. Simple content,
                            // restrictions and types without a content model are skipped.
                            if (el.ElementSchemaType is XmlSchemaComplexType ct && ct.ContentModel != null && ct.ContentModel.Content is XmlSchemaComplexContentExtension ext)
                            {
                                if (ext.BaseTypeName == polygon)
                                {
                                    // Attributes are read only from a sequence particle. Nested
                                    // sequences and groups inside it are not entered.
                                    if (ext.Particle is XmlSchemaSequence seq)
                                    {
                                        foreach (var itm in seq.Items)
                                        {
                                            if (itm is XmlSchemaElement)
                                            {
                                                XmlSchemaElement el_in = itm as XmlSchemaElement;
                                                var xn = GetUserName(el_in);
                                                // One row per child element of the sequence,
                                                // whatever its namespace. Descr is the username
                                                // attribute or first documentation text, or "Not
                                                // Found" if neither is present.
                                                cmd = new SQLiteCommand("INSERT INTO ClassTableAttr (ClassName, Name, Descr, Req, TypeName) VALUES (@ClassName, @Name, @Descr, @Req, @TypeName)", conn);
                                                cmd.Parameters.Add(new SQLiteParameter("@ClassName", el.Name));
                                                cmd.Parameters.Add(new SQLiteParameter("@Name", el_in.Name));
                                                cmd.Parameters.Add(new SQLiteParameter("@Descr", xn == null ? "Not Found" : xn));
                                                // minOccurs of 0 writes "Н" and any larger value
                                                // writes "О".
                                                cmd.Parameters.Add(new SQLiteParameter("@Req", el_in.MinOccurs <= 0 ? "Н" : "О"));
                                                // TypeName is "UUID" for the type named UUID, and
                                                // otherwise the datatype's XmlTypeCode name, for
                                                // example String or Integer.
                                                cmd.Parameters.Add(new SQLiteParameter("@TypeName", el_in.ElementSchemaType.Name == "UUID" ? "UUID" : el_in.ElementSchemaType.Datatype.TypeCode.ToString()));
                                                cmd.ExecuteNonQuery();
                                                // Simple-typed attributes may be dictionaries.
                                                // ExportDic writes rows only when the type is an
                                                // enumeration.
                                                if (el_in.ElementSchemaType is XmlSchemaSimpleType skn)
                                                {
                                                    ExportDic(skn, conn);
                                                }
                                            }
                                            else
                                                        if (itm is XmlSchemaChoice)
                                            {
                                                // A choice inside the sequence lists the geometry
                                                // kinds the class allows. Each item must be an
                                                // element, or the cast below throws and ends the
                                                // export.
                                                var ch = itm as XmlSchemaChoice;
                                                foreach (var ch_itm in ch.Items)
                                                {
                                                    var ch_itm_el = (XmlSchemaElement)ch_itm;
                                                    // Only the local name of the referenced element is
                                                    // checked, so any namespace is accepted. Unknown
                                                    // names add no bit.
                                                    switch (ch_itm_el.RefName.Name)
                                                    {
                                                        case "Polygon":
                                                            // Bits combine: a class allowing Polygon and Point
                                                            // gets 1 | 4 = 5, and one with no choice keeps 0.
                                                            geom_t |= 0x1;
                                                            break;
                                                        case "LineString":
                                                            geom_t |= 0x2;
                                                            break;
                                                        case "Point":
                                                            geom_t |= 0x4;
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // A title such as "Класс объектов «Зоны»" loses the 16-character
                            // prefix and its last character, giving "Зоны". The last character is
                            // removed whatever it is.
                            string myname = GetUserName(el);
                            if (myname != null && myname.StartsWith("Класс объектов «"))
                            {
                                myname = myname.Remove(0, 16);
                                myname = myname.Remove(myname.Length - 1, 1).Trim();
                            }
                            // A row is written for every bribezo element, including those that
                            // matched no feature layout above.
                            cmd = new SQLiteCommand("INSERT INTO ClassTableNames(Name, Title, GeoType) VALUES(@Name, @Title, @GeoType)", conn);
                            cmd.Parameters.Add(new SQLiteParameter("@Name", el.Name));
                            cmd.Parameters.Add(new SQLiteParameter("@Title", myname == null ? "Not Found" : myname));
                            cmd.Parameters.Add(new SQLiteParameter("@GeoType", geom_t));
                            cmd.ExecuteNonQuery();
                        }


                    }
                }

            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, is shown. The partly written file
                // is left in place.
                XtraMessageBox.Show(MiHost.MainHandle, ex.ToString(), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes one enumerated simple type into the output database. _CLASSID types become
        /// ClassTableStyle rows. Other types become a DicTableNames row and DicTableAttr rows,
        /// written only the first time the type is seen, as tracked in the Dics field.
        /// </summary>
        void ExportDic(XmlSchemaSimpleType st, SQLiteConnection cn)
        {
            // When the type restricts another bribezo type, the base type is the dictionary. This
            // lets several attribute types share one dictionary.
            if (st.BaseXmlSchemaType.QualifiedName.Namespace == ns_bribezo && st.BaseXmlSchemaType is XmlSchemaSimpleType)
                st = st.BaseXmlSchemaType as XmlSchemaSimpleType;

            // Types without enumeration facets write nothing and are not added to Dics.
            if (st != null && st.Content is XmlSchemaSimpleTypeRestriction rt && rt.Facets.OfType<XmlSchemaEnumerationFacet>().Any())
            {
                // The title is taken from the type itself, which may be the base type chosen
                // above.
                var myname = GetUserName(st);

                // "Справочник:" is 11 characters, so "Справочник: Зоны" becomes "Зоны" after the
                // trim.
                if (myname != null && myname.StartsWith("Справочник:"))
                    myname = myname.Remove(0, 11).Trim();

                SQLiteCommand cmd;
                // _CLASSID types get no DicTableNames row. Their codes go only to ClassTableStyle.
                if (!Dics.Contains(st.Name) && !st.Name.EndsWith("_CLASSID"))
                {
                    cmd = new SQLiteCommand($"INSERT INTO DicTableNames (Name, Title) VALUES (@Name, @Title)", cn);
                    cmd.Parameters.Add(new SQLiteParameter("@Name", st.Name));
                    cmd.Parameters.Add(new SQLiteParameter("@Title", myname == null ? "Not Found" : myname));
                    cmd.ExecuteNonQuery();
                }

                foreach (var f in rt.Facets)
                    if (f is XmlSchemaEnumerationFacet ef)
                    {
                        myname = GetUserName(ef);
                        // The _CLASSID branch does not consult Dics, so each call for the same
                        // type writes its style rows again.
                        if (st.Name.EndsWith("_CLASSID"))
                        {
                            cmd = new SQLiteCommand($"INSERT INTO ClassTableStyle (className, Code, Descriptions) VALUES (@className, @Code, @Descriptions)", cn);
                            // Removes the eight characters of "_CLASSID": Zone_CLASSID is stored
                            // under class name Zone, which TestDOC later looks up.
                            cmd.Parameters.Add(new SQLiteParameter("@className", st.Name.Substring(0, st.Name.Length - 8)));
                            cmd.Parameters.Add(new SQLiteParameter("@Code", ef.Value));
                            cmd.Parameters.Add(new SQLiteParameter("@Descriptions", myname == null ? "Not Foud" : myname));
                            cmd.ExecuteNonQuery();
                        }
                        else
                        {
                            // Values for a dictionary are written only on its first encounter
                            // during this export.
                            if (!Dics.Contains(st.Name))
                            {
                                cmd = new SQLiteCommand($"INSERT INTO DicTableAttr (dicName, Code, Descr) VALUES (@dicName, @Code, @Descr)", cn);
                                cmd.Parameters.Add(new SQLiteParameter("@dicName", st.Name));
                                cmd.Parameters.Add(new SQLiteParameter("@Code", ef.Value));
                                cmd.Parameters.Add(new SQLiteParameter("@Descr", myname == null ? "Not Foud" : myname));
                                cmd.ExecuteNonQuery();

                            }
                        }
                    }
                // Recorded after the rows are written, so later attributes that use the same
                // dictionary skip the DicTableNames and DicTableAttr inserts.
                if (!Dics.Contains(st.Name))
                    Dics.Add(st.Name);
            }
        }



        /// <summary>
        /// Gets the human-readable name of a schema item, or null. A "username" attribute in any
        /// namespace takes priority. Otherwise the first markup node of the first documentation
        /// item is used. Callers substitute "Not Found" for null.
        /// </summary>
        string GetUserName(XmlSchemaAnnotated el)
        {
            if (el.UnhandledAttributes != null)
            {
                var at_un = el.UnhandledAttributes.FirstOrDefault(att => att.LocalName == "username");
                if (at_un != null)
                {
                    return at_un.Value;
                }
            }

            if (el.Annotation != null && el.Annotation.Items.Count > 0 && el.Annotation.Items[0] is XmlSchemaDocumentation doc && doc.Markup != null && doc.Markup.Length > 0)
            {
                // Value is the text of a text node. If the markup starts with an element node,
                // Value is null, so null is returned.
                return doc.Markup[0].Value;
            }
            return null;
        }

        // Тестирование базы SQLite
        void ValidateSQLiteDB()
        {
            // With no connection, or a non-SQLite provider, no report is produced.
            var connection = MiHost.GetDBConnection();
            if (connection != null)
            {
                switch (connection.ProviderType)
                {
                    case DBConnectionNet.DBProviderType.SQLite:
                        {
                            {
                                // тестирование fdo_columns
                                FrmReport frm = new FrmReport() { Text = "Отчёт" };
                                var rtb = frm.RTB;
                                Font fBold = new Font("Calibri", 14, FontStyle.Bold);
                                Font fBold2 = new Font("Calibri", 12, FontStyle.Bold);
                                Font fBold3 = new Font("Calibri", 10, FontStyle.Bold);
                                Font f = new Font("Calibri", 10, FontStyle.Italic);
                                Font f1 = rtb.SelectionFont = new Font("Microsoft Sans Serif", 10);

                                rtb.SelectionFont = fBold;
                                rtb.AppendText("Отчёт корректности базы SQLite" + Environment.NewLine);
                                rtb.SelectionFont = fBold2;
                                rtb.AppendText("База" + Environment.NewLine);
                                rtb.SelectionFont = f;
                                rtb.AppendText((connection.Provider as SQLiteConnection).FileName + Environment.NewLine);


                                // Tables named in fdo_columns that do not exist. Metadata tables
                                // and any name containing a dot are left out of the set of
                                // existing tables, so entries for them also appear here.
                                var cmd = connection.CreateCommand(@"
                            Select distinct f_table_name from
                            fdo_columns where
                            not f_table_name in
                            (
                            select name from sqlite_master
                            where type = 'table'
                            and not name in ('spatial_ref_sys', 'geometry_columns', 'fdo_columns', 'sqlite_sequence') 
                            and not instr(name, '.') > 0)
                            order by f_table_name
                            ");
                                string[] ss;
                                using (var r = cmd.ExecuteReader())
                                {
                                    ss = r.OfType<DbDataRecord>().Select(r => r[0] as string).ToArray();
                                }
                                if (ss.Length > 0)
                                {
                                    rtb.AppendText(Environment.NewLine);
                                    rtb.SelectionFont = fBold2;
                                    rtb.AppendText("Таблицы существующие в fdo_columns и не существующие в базе" + Environment.NewLine);
                                    foreach (var s in ss)
                                    {
                                        rtb.SelectionFont = f1;
                                        rtb.AppendText(s + Environment.NewLine);
                                    }
                                }

                                // Existing user tables with no fdo_columns entry. MAPMNGR_ tables
                                // are excluded from this check only.
                                cmd = connection.CreateCommand(@"
                            select name from sqlite_master
                            where type = 'table'
                            and not name in ('spatial_ref_sys', 'geometry_columns', 'fdo_columns', 'sqlite_sequence') 
                            and not instr(name, '.') > 0
                            and not name like 'MAPMNGR_%'
                            and not name in (
                            Select f_table_name from
                            fdo_columns)
                            order by name
                            ");
                                using (var r = cmd.ExecuteReader())
                                {
                                    ss = r.OfType<DbDataRecord>().Select(r => r[0] as string).ToArray();
                                }
                                if (ss.Length > 0)
                                {
                                    rtb.AppendText(Environment.NewLine);
                                    rtb.SelectionFont = fBold2;
                                    rtb.AppendText("Таблицы существующие в базе и не отсутствующие в fdo_columns" + Environment.NewLine);
                                    foreach (var s in ss)
                                    {
                                        rtb.SelectionFont = f1;
                                        rtb.AppendText(s + Environment.NewLine);
                                    }
                                }

                                // Tables present both in sqlite_master and in fdo_columns. Only
                                // these are checked column by column and considered as geometry
                                // tables.
                                cmd = connection.CreateCommand(@"
                            select distinct name 
                                   from sqlite_master join 
                                   fdo_columns on sqlite_master.name = fdo_columns.f_table_name 
                            where type = 'table'
                            and not name in ('spatial_ref_sys', 'geometry_columns', 'fdo_columns', 'sqlite_sequence') 
                            and not instr(name, '.') > 0
                            order by name
                            ");

                                string[] res;
                                using (var r = cmd.ExecuteReader())
                                {
                                    res = r.OfType<DbDataRecord>().Select(r => r[0] as string).ToArray();
                                }

                                List<string> geomCols = new List<string>();
                                foreach (var tb in res)
                                {
                                    // table_info returns one row per column with the name in field
                                    // 1 and the declared type in field 2. BLOB columns are left
                                    // out because fdo_columns is compared only for the other
                                    // columns.
                                    cmd = connection.CreateCommand($@"pragma table_info({QuoteName(tb)})");
                                    Tuple<string, string>[] tag1;
                                    using (var r = cmd.ExecuteReader())
                                    {
                                        tag1 = r.OfType<DbDataRecord>().Where(r => (string)r[2] != "BLOB").Select(r => Tuple.Create(r[1] as string, r[2] as string)).ToArray();
                                    }
                                    cmd = connection.CreateCommand(@"Select f_column_name, fdo_data_type from fdo_columns where f_table_name=@tb");
                                    AddParameter(cmd, "@tb", tb);
                                    Tuple<string, string>[] tag2;
                                    using (var r = cmd.ExecuteReader())
                                    {
                                        tag2 = r.OfType<DbDataRecord>().Select(r => Tuple.Create(r[0] as string, r[1] as string)).ToArray();
                                    }
                                    // Column names are compared case-sensitively in both
                                    // directions. ss1 lists columns missing from fdo_columns, and
                                    // ss2 lists extra fdo_columns entries.
                                    var ss1 = tag1.Select(t => t.Item1).Except(tag2.Select(t => t.Item1)).ToArray();
                                    var ss2 = tag2.Select(t => t.Item1).Except(tag1.Select(t => t.Item1)).ToArray();
                                    // The table heading is printed only when at least one of the
                                    // two lists is not empty.
                                    if (ss1.Length > 0 || ss2.Length > 0)
                                    {
                                        rtb.AppendText(Environment.NewLine);
                                        rtb.SelectionFont = fBold2;
                                        rtb.AppendText("Таблица " + tb + Environment.NewLine);

                                        if (ss1.Length > 0)
                                        {
                                            rtb.SelectionFont = fBold3;
                                            rtb.AppendText("Поля отсутствующие в fdo_columns" + Environment.NewLine);
                                            foreach (var s in ss1)
                                            {
                                                rtb.SelectionFont = f1;
                                                rtb.AppendText(s + Environment.NewLine);
                                            }
                                        }
                                        if (ss2.Length > 0)
                                        {
                                            rtb.SelectionFont = fBold3;
                                            rtb.AppendText("Лишние поля в fdo_columns" + Environment.NewLine);
                                            foreach (var s in ss2)
                                            {
                                                rtb.SelectionFont = f1;
                                                rtb.AppendText(s + Environment.NewLine);
                                            }
                                        }
                                    }

                                    // A second table_info read marks the table as having geometry
                                    // when any column is declared BLOB.
                                    cmd = connection.CreateCommand($@"pragma table_info({QuoteName(tb)})");
                                    using (var r = cmd.ExecuteReader())
                                    {
                                        if (r.OfType<DbDataRecord>().Any(r => (string)r[2] == "BLOB"))
                                            geomCols.Add(tb);
                                    }

                                }

                                // geometry_columns must exist, or the query throws and the whole
                                // report is lost.
                                cmd = connection.CreateCommand($@"select distinct f_table_name from geometry_columns");
                                using (var r = cmd.ExecuteReader())
                                {
                                    res = r.OfType<DbDataRecord>().Select(r => r[0] as string).ToArray();
                                }

                                // Geometry tables missing from geometry_columns, then entries that
                                // are not geometry tables. Both comparisons are exact and
                                // case-sensitive.
                                ss = geomCols.Except(res).ToArray();
                                if (ss.Length > 0)
                                {
                                    rtb.AppendText(Environment.NewLine);
                                    rtb.SelectionFont = fBold2;
                                    rtb.AppendText("Таблицы с геометрией, отсутствующие в geometry_columns" + Environment.NewLine);
                                    foreach (var s in ss)
                                    {
                                        rtb.SelectionFont = f1;
                                        rtb.AppendText(s + Environment.NewLine);
                                    }
                                }
                                ss = res.Except(geomCols).ToArray();
                                if (ss.Length > 0)
                                {
                                    rtb.AppendText(Environment.NewLine);
                                    rtb.SelectionFont = fBold2;
                                    rtb.AppendText("Лишние записи в geometry_columns" + Environment.NewLine);
                                    foreach (var s in ss)
                                    {
                                        rtb.SelectionFont = f1;
                                        rtb.AppendText(s + Environment.NewLine);
                                    }
                                }


                                // The same two-way check against the MapInfo map catalog's
                                // tablename column.
                                cmd = connection.CreateCommand($@"select tablename from MAPINFO_MAPCATALOG");
                                using (var r = cmd.ExecuteReader())
                                {
                                    res = r.OfType<DbDataRecord>().Select(r => r[0] as string).ToArray();
                                }
                                ss = geomCols.Except(res).ToArray();
                                if (ss.Length > 0)
                                {
                                    rtb.AppendText(Environment.NewLine);
                                    rtb.SelectionFont = fBold2;
                                    rtb.AppendText("Таблицы с геометрией, отсутствующие в MAPINFO_MAPCATALOG" + Environment.NewLine);
                                    foreach (var s in ss)
                                    {
                                        rtb.SelectionFont = f1;
                                        rtb.AppendText(s + Environment.NewLine);
                                    }
                                }
                                ss = res.Except(geomCols).ToArray();
                                if (ss.Length > 0)
                                {
                                    rtb.AppendText(Environment.NewLine);
                                    rtb.SelectionFont = fBold2;
                                    rtb.AppendText("Лишние записи в MAPINFO_MAPCATALOG" + Environment.NewLine);
                                    foreach (var s in ss)
                                    {
                                        rtb.SelectionFont = f1;
                                        rtb.AppendText(s + Environment.NewLine);
                                    }
                                }


                                // Shown only if every query above succeeded.
                                frm.ShowDialog(MiHost.MainHandle);
                            }
                        }
                        break;
                }
            }
        }

        // Потестировать базу по документу
        void TestDOC()
        {
            // The reference database is DB\test_db.sqlite next to the assembly, with the table
            // layout ExportXSD writes.
            string tst_db = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "DB", "test_db.sqlite");
            SQLiteConnectionStringBuilder bld_src = new SQLiteConnectionStringBuilder();

            bld_src.DataSource = tst_db;
            // Opening fails if the reference file is absent, before any report is built.
            bld_src.FailIfMissing = true;
            // The extra options are appended as raw text after the built connection string.
            string connectionStr = bld_src.ConnectionString + ";UseFdoMetadata=TRUE;SCROLL=NO;foreign keys=true";

            // The reference connection stays open until the modal report is closed, and is closed
            // when the using block ends.
            using (SQLiteConnection test_conn = new SQLiteConnection(connectionStr))
            {
                test_conn.Open();
                var connection = MiHost.GetDBConnection();
                if (connection != null)
                {
                    switch (connection.ProviderType)
                    {
                        case DBConnectionNet.DBProviderType.SQLite:
                            {
                                // Same list of user tables as in TestXSD, with the same exclusions
                                // and wildcard rules.
                                var cmd = connection.CreateCommand(@"SELECT tbl_name FROM sqlite_master 
                            where 
                            type  = 'table'
                            and tbl_name not in ('spatial_ref_sys', 'geometry_columns', 'fdo_columns', 'MAPINFO_MAPCATALOG')
                            and not tbl_name like 'MAPMNGR_%'
                            and not tbl_name like 'STL_%'
                            and not tbl_name like 'DIC_%'
                            and not tbl_name like 'sqlite_%'");
                                string[] table_names;
                                using (var r = cmd.ExecuteReader())
                                {
                                    table_names = r.OfType<DbDataRecord>().Select(r => r[0] as string).ToArray();
                                }

                                FrmReport frm = new FrmReport() { Text = "Отчёт" };
                                var rtb = frm.RTB;
                                Font fBold = new Font("Calibri", 14, FontStyle.Bold);
                                Font fBold2 = new Font("Calibri", 12, FontStyle.Bold);
                                Font fBold3 = new Font("Calibri", 10, FontStyle.Bold);
                                Font f = new Font("Calibri", 10, FontStyle.Italic);
                                Font f1 = rtb.SelectionFont = new Font("Microsoft Sans Serif", 10);
                                rtb.SelectionFont = fBold;
                                rtb.AppendText("Отчёт соответствия DOC схемы и базы" + Environment.NewLine);
                                rtb.SelectionFont = fBold2;
                                rtb.AppendText("DOC схема" + Environment.NewLine);
                                rtb.SelectionFont = f;
                                rtb.AppendText(tst_db + Environment.NewLine);
                                rtb.SelectionFont = fBold2;
                                rtb.AppendText("База" + Environment.NewLine);
                                rtb.SelectionFont = f;
                                rtb.AppendText((connection.Provider as SQLiteConnection).FileName + Environment.NewLine);

                                var tg = test_conn.CreateCommand();
                                tg.CommandText = @"SELECT name FROM ClassTableNames";
                                string[] doc_names;
                                using (var r = tg.ExecuteReader())
                                {
                                    doc_names = r.OfType<DbDataRecord>().Select(r => r[0] as string).ToArray();
                                }

                                // Same pairing as in TestXSD, but the expected class names come
                                // from ClassTableNames, with "public" again looked up as
                                // "publicplace".
                                var tables = doc_names.Join(
                                    table_names,
                                    nm => nm.ToLower() == "public" ? "publicplace" : nm.ToLower(),
                                    nm => nm.ToLower(),
                                    (el, nm) => Tuple.Create(nm, el)).OrderBy(el => el.Item1).ToArray();
                                // Reference classes with no table. The strings are compared
                                // exactly, which works because the pairs keep the reference names
                                // unchanged.
                                var itm = doc_names.Select(nm => nm).Except(tables.Select(itm => itm.Item2)).OrderBy(s => s).ToArray();
                                if (itm.Length > 0)
                                {
                                    rtb.AppendText(Environment.NewLine);
                                    rtb.SelectionFont = fBold2;
                                    rtb.AppendText("Таблицы существующие в Word и не существующие в базе" + Environment.NewLine);
                                    foreach (var s in itm)
                                    {
                                        rtb.SelectionFont = f1;
                                        rtb.AppendText(s + Environment.NewLine);
                                    }
                                }
                                itm = table_names.Except(tables.Select(itm => itm.Item1)).OrderBy(s => s).ToArray();
                                if (itm.Length > 0)
                                {
                                    rtb.AppendText(Environment.NewLine);
                                    rtb.SelectionFont = fBold2;
                                    rtb.AppendText("Таблицы существующие в базе и не существующие в Word" + Environment.NewLine);
                                    foreach (var s in itm)
                                    {
                                        rtb.SelectionFont = f1;
                                        rtb.AppendText(s + Environment.NewLine);
                                    }
                                }

                                foreach (var table in tables)
                                {
                                    var columns = GetColumns(table.Item1);
                                    cmd = test_conn.CreateCommand();
                                    // The class name is lowercased here and compared with
                                    // lower(classname), so the lookup ignores case.
                                    cmd.CommandText = @"SELECT name, typename FROM ClassTableAttr 
                            where 
                            lower(classname) = @classname";
                                    AddParameter(cmd, "@classname", table.Item2.ToLower());

                                    Tuple<string, string>[] columns_doc;
                                    using (var r = cmd.ExecuteReader())
                                    {
                                        columns_doc = r.OfType<DbDataRecord>().Select(r => Tuple.Create(r[0] as string, r[1] as string)).ToArray();
                                    }


                                    // Joins reference attribute names to database columns by
                                    // lowercased name. Each result holds the reference name, the
                                    // reference type, the database name and the database type.
                                    var items = columns_doc.Join(
                                        columns,
                                        cd => cd.Item1.ToLower(),
                                        cd => cd.Item2.ToLower(),
                                        (cd1, cd2) => Tuple.Create(cd1.Item1, cd1.Item2, cd2.Item2, cd2.Item3))
                                    .OrderBy(el => el.Item1).ToArray();

                                    // Reference attributes with no database column.
                                    itm = columns_doc.Select(itm => itm.Item1).Except(items.Select(itm => itm.Item1)).OrderBy(s => s).ToArray();
                                    if (itm.Length > 0)
                                    {
                                        rtb.AppendText(Environment.NewLine);
                                        rtb.SelectionFont = fBold2;
                                        rtb.AppendText("Поля таблицы \"" + table.Item1 + "\" существующие в Word и не существующие в базе" + Environment.NewLine);
                                        foreach (var s in itm)
                                        {
                                            rtb.SelectionFont = f1;
                                            rtb.AppendText(s + Environment.NewLine);
                                        }
                                    }
                                    // Database columns, apart from the four MapInfo service
                                    // columns, with no reference attribute.
                                    itm = columns.Select(itm => itm.Item2).Except(items.Select(itm => itm.Item3)).OrderBy(s => s).ToArray();
                                    if (itm.Length > 0)
                                    {
                                        rtb.AppendText(Environment.NewLine);
                                        rtb.SelectionFont = fBold2;
                                        rtb.AppendText("Поля таблицы \"" + table.Item1 + "\" существующие в базе и не существующие в Word" + Environment.NewLine);
                                        foreach (var s in itm)
                                        {
                                            rtb.SelectionFont = f1;
                                            rtb.AppendText(s + Environment.NewLine);
                                        }
                                    }
                                }
                                cmd = connection.CreateCommand(@"SELECT tbl_name FROM sqlite_master 
                where 
                type  = 'table'
                and tbl_name like 'DIC_%'");
                                string[] dic_names;
                                using (var r = cmd.ExecuteReader())
                                {
                                    dic_names = r.OfType<DbDataRecord>().Select(r => r[0] as string).ToArray();
                                }
                                tg = test_conn.CreateCommand();
                                // Dictionaries get flag 0 and classes get flag 1. UNION also
                                // removes duplicate (name, flag) rows.
                                tg.CommandText = @"SELECT name, 0 IsClass FROM DicTableNames UNION Select name, 1 FROM ClassTableNames";

                                Tuple<string, bool>[] doc_nms;
                                using (var r = tg.ExecuteReader())
                                {
                                    // The integer flag becomes a bool: 0 is false and 1 is true.
                                    doc_nms = r.OfType<DbDataRecord>().Select(r => Tuple.Create(r[0] as string, Convert.ToBoolean(r[1]))).ToArray();
                                }
                                // Each name maps to the table "dic_" plus its lowercased name,
                                // with no _CLASSID stripping. For example, class Zone looks for
                                // DIC_Zone, matched ignoring case. Classes as well as dictionaries
                                // are therefore expected to have a DIC_ table.
                                var dics = doc_nms.Join(
                                    dic_names, s => "dic_" + s.Item1.ToLower(), s => s.ToLower(), (s_xs, s_db) => Tuple.Create(s_xs, s_db))
                                    .OrderBy(el => el.Item2).ToArray();
                                // Reference names with no DIC_ table, compared ignoring case. A
                                // name that is both a class and a dictionary appears twice,
                                // because only duplicate (name, flag) rows were removed.
                                itm = doc_nms.Select(itm => itm.Item1).Except(dics.Select(itm => itm.Item1.Item1), StringComparer.InvariantCultureIgnoreCase).OrderBy(s => s).ToArray();
                                if (itm.Length > 0)
                                {
                                    rtb.AppendText(Environment.NewLine);
                                    rtb.SelectionFont = fBold2;
                                    rtb.AppendText("Справочники существующие в Word и не существующие в базе" + Environment.NewLine);
                                    foreach (var s in itm)
                                    {
                                        rtb.SelectionFont = f1;
                                        rtb.AppendText(s + Environment.NewLine);
                                    }
                                }
                                // DIC_ tables with no reference name.
                                itm = dic_names.Except(dics.Select(itm => itm.Item2), StringComparer.InvariantCultureIgnoreCase).OrderBy(s => s).ToArray();
                                if (itm.Length > 0)
                                {
                                    rtb.AppendText(Environment.NewLine);
                                    rtb.SelectionFont = fBold2;
                                    rtb.AppendText("Справочники существующие в базе и не существующие в Word" + Environment.NewLine);
                                    foreach (var s in itm)
                                    {
                                        rtb.SelectionFont = f1;
                                        rtb.AppendText(s + Environment.NewLine);
                                    }
                                }
                                foreach (var d in dics)
                                {
                                    var cmd1 = test_conn.CreateCommand();
                                    // Class codes come from ClassTableStyle and dictionary codes
                                    // from DicTableAttr, both keyed by the exact name given as a
                                    // parameter.
                                    if (d.Item1.Item2)
                                        cmd1.CommandText = @"SELECT Code, Descriptions FROM ClassTableStyle WHERE ClassName = @name";
                                    else
                                        cmd1.CommandText = @"SELECT Code, Descr FROM DicTableAttr WHERE DicName = @name";
                                    AddParameter(cmd1, "@name", d.Item1.Item1);
                                    Dictionary<string, string> dict_db = new Dictionary<string, string>();
                                    try
                                    {
                                        using (var r = cmd1.ExecuteReader())
                                        {
                                            // Labels are cut to 250 characters, the same as the
                                            // database side, so only the first 250 characters are
                                            // compared.
                                            dict_db = r.OfType<DbDataRecord>().ToDictionary(r => Convert.ToString(r[0]), r => Convert.ToString(r[1]).Substring(0, Math.Min(Convert.ToString(r[1]).Length, 250)));
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // Any read failure is reported as non-unique keys, which
                                        // is what a repeated code causes in ToDictionary. The
                                        // reference map then stays empty.
                                        rtb.AppendText(Environment.NewLine);
                                        rtb.SelectionFont = fBold2;
                                        rtb.AppendText("Ошибка в таблице Word " + d.Item1.Item1 + " - не уникальные значения ключей");
                                    }

                                    // Classes are keyed by CLASSID in the database. Dictionaries
                                    // are keyed by a column named after the dictionary itself.
                                    string cd1 = d.Item1.Item2 ? "CLASSID" : d.Item1.Item1;
                                    cmd = connection.CreateCommand($"SELECT {QuoteName(cd1)}, NAM FROM {QuoteName(d.Item2)}");
                                    Dictionary<string, string> dict_db_dics = new Dictionary<string, string>();
                                    try
                                    {
                                        using (var r = cmd.ExecuteReader())
                                        {
                                            dict_db_dics = r.OfType<DbDataRecord>().ToDictionary(r => Convert.ToString(r[0]), r => Convert.ToString(r[1]).Substring(0, Math.Min(Convert.ToString(r[1]).Length, 250)));
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // A missing key or label column leaves the database map
                                        // empty, so every reference code is then listed as
                                        // missing.
                                        rtb.AppendText(Environment.NewLine);
                                        rtb.SelectionFont = fBold2;
                                        rtb.AppendText("Ошибка в таблице базы " + d.Item2 + " - некорректно названы колонки");
                                    }
                                    // Same comparison as in TestXSD: both maps sorted by key and
                                    // compared with exact key and label equality. If both reads
                                    // failed, both maps are empty and no difference section is
                                    // printed.
                                    if (!dict_db.OrderBy(r => r.Key).SequenceEqual(dict_db_dics.OrderBy(r => r.Key)))
                                    {
                                        rtb.AppendText(Environment.NewLine);
                                        rtb.SelectionFont = fBold2;
                                        rtb.AppendText("В справочнике базы " + d.Item2 + " - неверные значения");
                                        var joins = dict_db.Join(dict_db_dics, r => r.Key, r => r.Key, (xsd, db) => Tuple.Create(xsd, db));
                                        itm = dict_db.Keys.Except(joins.Select(itm => itm.Item1.Key)).OrderBy(s => s).ToArray();
                                        if (itm.Length > 0)
                                        {
                                            rtb.AppendText(Environment.NewLine);
                                            rtb.SelectionFont = fBold3;
                                            rtb.AppendText("Отсутствуют ключи" + Environment.NewLine);
                                            foreach (var s in itm)
                                            {
                                                rtb.SelectionFont = f1;
                                                // Missing codes are printed with the reference
                                                // label, which helps in filling in the dictionary.
                                                rtb.AppendText(s + ": " + dict_db[s] + Environment.NewLine);
                                            }
                                        }
                                        itm = dict_db_dics.Keys.Except(joins.Select(itm => itm.Item2.Key)).OrderBy(s => s).ToArray();
                                        if (itm.Length > 0)
                                        {
                                            rtb.AppendText(Environment.NewLine);
                                            rtb.SelectionFont = fBold3;
                                            rtb.AppendText("Лишние ключи" + Environment.NewLine);
                                            foreach (var s in itm)
                                            {
                                                rtb.SelectionFont = f1;
                                                rtb.AppendText(s + Environment.NewLine);
                                            }
                                        }
                                        var itm_val = joins.Where(r => r.Item1.Value != r.Item2.Value).OrderBy(r => r.Item1.Key).ToArray();
                                        if (itm_val.Length > 0)
                                        {
                                            rtb.AppendText(Environment.NewLine);
                                            rtb.SelectionFont = fBold3;
                                            rtb.AppendText("Неверные значения" + Environment.NewLine);
                                            foreach (var t in itm_val)
                                            {
                                                rtb.SelectionFont = f1;
                                                rtb.AppendText(t.Item1.Key + ": " + t.Item1.Value + Environment.NewLine);
                                            }
                                        }

                                    }


                                }
                                // The report opens only after all classes and dictionaries have
                                // been compared.
                                frm.ShowDialog(MiHost.MainHandle);
                            }
                            break;
                        }
                }
            }
        }



        /// <summary>
        /// Resolves a column's type into a name and a flag. The flag is true when the name is an
        /// bribezo type and false when it is a built-in XSD type. It returns false for any other
        /// namespace.
        /// </summary>
        bool GetElementType(XmlSchemaElement el, out string typeName, out bool bFgis)
        {
            // Both outputs are set first, so every return path leaves them defined. On false,
            // typeName is null and bFgis is false.
            typeName = null;
            bFgis = false;
            if (el == null) return false;
            // An empty SchemaTypeName means the element declares its type inline. Only an inline
            // simple restriction is resolved, through its base type name. Inline lists, unions and
            // complex types return false.
            if (el.SchemaTypeName.IsEmpty)
            {
                if (el.ElementSchemaType is XmlSchemaSimpleType && ((XmlSchemaSimpleType)el.ElementSchemaType).Content is XmlSchemaSimpleTypeRestriction)
                {
                    if (((XmlSchemaSimpleTypeRestriction)((XmlSchemaSimpleType)el.ElementSchemaType).Content).BaseTypeName.Namespace == ns_bribezo)
                    {
                        // For example, an inline restriction of bribezo type Status gives
                        // ("Status", true), so the column is treated as using the Status
                        // dictionary.
                        typeName = ((XmlSchemaSimpleTypeRestriction)((XmlSchemaSimpleType)el.ElementSchemaType).Content).BaseTypeName.Name;
                        bFgis = true;
                        return true;
                    }
                    else
                        if (StringComparer.OrdinalIgnoreCase.Equals(((XmlSchemaSimpleTypeRestriction)((XmlSchemaSimpleType)el.ElementSchemaType).Content).BaseTypeName.Namespace, ns_schema))
                    {
                        typeName = ((XmlSchemaSimpleTypeRestriction)((XmlSchemaSimpleType)el.ElementSchemaType).Content).BaseTypeName.Name;
                        bFgis = false;
                        return true;
                    }
                }
                return false;
            }
            // For a named type, the namespace decides: bribezo UUID gives ("UUID", true), and
            // xs:string gives ("string", false). Both namespace tests ignore case.
            if (StringComparer.OrdinalIgnoreCase.Equals(el.SchemaTypeName.Namespace, ns_bribezo))
            {
                typeName = el.SchemaTypeName.Name;
                bFgis = true;
                return true;
            }
            else
                if (StringComparer.OrdinalIgnoreCase.Equals(el.SchemaTypeName.Namespace, ns_schema))
            {
                typeName = el.SchemaTypeName.Name;
                bFgis = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads a table's columns through table_info as (cid, name, declared type), dropping the
        /// MapInfo service columns. Returns null when there is no connection or the provider is not
        /// SQLite. The callers use it only inside their SQLite branch.
        /// </summary>
        Tuple<int, string, string>[] GetColumns(string tName)
        {
            var connection = MiHost.GetDBConnection();
            if (connection != null)
            {
                switch (connection.ProviderType)
                {
                    case DBConnectionNet.DBProviderType.SQLite:
                        {
                            {
                                // The name is put into a single-quoted string literal with its
                                // quotes doubled, so O'Brien becomes 'O''Brien'. A null name
                                // becomes an empty literal.
                                var cmd = connection.CreateCommand($"pragma table_info('{(tName ?? string.Empty).Replace("'", "''")}')");
                                Tuple<int, string, string>[] res;
                                using (var r = cmd.ExecuteReader())
                                {
                                    // The service-column test is exact and case-sensitive, so a
                                    // column named geometry in lower case is kept.
                                    res = r.OfType<DbDataRecord>().Where(r => !new string[] { "MI_PRINX", "Geometry", "MI_STYLE", "AXI_STYLE" }.Contains(r[1])).Select(r => Tuple.Create(Convert.ToInt32(r[0]), r.GetString(1), r.GetString(2))).ToArray();
                                }
                                return res;
                            }
                        }
                }
            }
            return null;
        }

        /// <summary>
        /// Wraps an identifier in backticks and doubles any backtick inside it. For example, a`b
        /// becomes `a``b`, and null becomes an empty quoted name.
        /// </summary>
        static string QuoteName(string name)
        {
            return "`" + (name ?? string.Empty).Replace("`", "``") + "`";
        }

        /// <summary>
        /// A null value is stored as an empty string rather than DBNull, so the parameter always
        /// compares against text.
        /// </summary>
        static void AddParameter(DbCommand cmd, string name, string value)
        {
            var p = cmd.CreateParameter();
            p.ParameterName = name;
            p.Value = value ?? string.Empty;
            cmd.Parameters.Add(p);
        }

        /// <summary>
        /// Adds every readable .xsd file under the directory tree to the set. Subdirectories are
        /// handled before the directory's own files. Read errors and failures from Add are ignored
        /// without any message.
        /// </summary>
        void LoadSchemas(XmlSchemaSet ss, string dir)
        {
            foreach (var d in Directory.GetDirectories(dir))
            {
                LoadSchemas(ss, d);
            }
            foreach (var file in Directory.GetFiles(dir, "*.xsd"))
            {
                using (var r = new XmlTextReader(file))
                {
                    try
                    {
                        var schema = XmlSchema.Read(r, (s, e) =>
                        {
                        });
                        ss.Add(schema);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }
        #endregion





        #region Терпланирование

        /// <summary>
        /// Fixed panel identity shared by AddDockPanel in Init and RestoredPanels, so a restored
        /// layout finds the same panel.
        /// </summary>
        Guid pnlID = new Guid("{75A3404C-125E-4188-8867-6DF538322318}");


        /// <summary>
        /// Case-sensitive and anchored at the end: "Zone_CLASSID" matches, while "Zone_classid" and
        /// "Zone_CLASSID2" do not. TestXSD uses it both to strip the suffix and to choose CLASSID
        /// as the key column.
        /// </summary>
        readonly Regex rx_classid = new Regex("_CLASSID$", RegexOptions.Compiled);

        /// <summary>
        /// A single instance is created together with the plugin. loadTable shows it without
        /// blocking and only when it is not already visible, so repeated clicks do not open a
        /// second window.
        /// </summary>
        FrmLoadTable frm_LoadTable = new FrmLoadTable();
        #region Меню

        void generateMaps()
        {
            // Each of these commands opens a new modal form owned by the host window and returns
            // after the form closes.
            GenerateMaps.FrmGenerateMaps frmGenerateMaps = new GenerateMaps.FrmGenerateMaps();
            frmGenerateMaps.ShowDialog(MiHost.MainHandle);
        }
        void selectTerrGroups()
        {
            GenerateMaps.FrmSelectGroups frmSelectGroups = new GenerateMaps.FrmSelectGroups();
            frmSelectGroups.ShowDialog(MiHost.MainHandle);
        }
        void updateTableStyle()
        {
            GenerateMaps.FrmSetTablesStyle frmSetTablesStyle = new GenerateMaps.FrmSetTablesStyle();
            frmSetTablesStyle.ShowDialog(MiHost.MainHandle);
        }
        void loadTable()
        {
            if (!frm_LoadTable.Visible)
            {
                frm_LoadTable.Show(MiHost.MainHandle);
            }
        }
        void exportGML()
        {
            string metadata = "";
            // GetParameters collects the export settings, and the result goes to the validation
            // control in the dock panel.
            var data = FrmExportGML.GetParameters(ref metadata);
            vpnl.SetData(data);
            // A hidden panel is docked to fill again before it is shown, so it reappears in its
            // fill layout.
            if (pnl.Visibility == global::RalveVio.MiDockPanel.MiDockVisibility.Hidden)
            {
                pnl.Dock = global::RalveVio.MiDockPanel.MiDockingStyle.Fill;
            }
            pnl.Visibility = global::RalveVio.MiDockPanel.MiDockVisibility.Visible;
            // Setting Visibility and then calling DoVisiblePanel brings the panel into view after
            // the hide done on AfterLoadPanels.
            pnl.DoVisiblePanel();
        }


        #endregion

        #region Меню Терпланирования

        /// <summary>
        /// IDs returned by AddMenuItem in MiHost_Inited. They stay 0 until that handler runs, and
        /// MiHost_MBMenuEvent compares the clicked ID with each of them.
        /// </summary>
        int menu_testXSD_ID;
        int menu_exportXSD_ID;
        int menu_testDOC_ID;
        int menu_validateSQLiteDB;
        int menu_generateTerrMaps;
        int menu_selectTerrGroups;
        int menu_updateTableStyle;
        int menu_loadTable;
        int menu_exportGML;
        #endregion

        #endregion

        /// <summary>
        /// Integer codes for FDO data type names, numbered 0 through 11 in the order listed.
        /// </summary>
        public enum FdoDataType : int
        {
            Boolean = 0,
            Byte = 1,
            DateTime = 2,
            Decimal = 3,
            Double = 4,
            Int16 = 5,
            Int32 = 6,
            Int64 = 7,
            Single = 8,
            String = 9,
            BLOB = 10,
            CLOB = 11,
        }
    }
}
