using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Customization.Controls;
using MapInfoHost;
using RalveVio;
using SmartButtons;
using Xunit;
using Res = SmartPanelsRes.Properties.Resources;

namespace Suite.Tests
{
    /// <summary>SmartButtons from MapInfo's start, as a user meets it: the panel `Инструменты`, its designer (panel menu >
    /// `Настроить инструменты`), the button dialog, the plug-in's database and XML files, the GUID dialog.</summary>
    public class SmartButtonsTests : IDisposable
    {
        /// <summary>The plug-in's database (its installer makes the folder); a file there before the test is put back after it.</summary>
        static readonly string db = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "MIDEVIA MAP", "SmartPanels", "SmartButtons.sdb");
        static readonly TimeSpan wait = TimeSpan.FromSeconds(5);
        readonly List<string> boxes = new List<string>();
        readonly string dir = Path.Combine(Path.GetTempPath(), "sb" + Guid.NewGuid().ToString("N"));
        XmlDocument saved;
        FrmHost host;

        public SmartButtonsTests()
        {
            Directory.CreateDirectory(dir);
            Directory.CreateDirectory(Path.GetDirectoryName(db));
            if (File.Exists(db))
                File.Move(db, Path.Combine(dir, "installed.sdb"));
            XtraMessageBox.Answer = (text, caption, buttons) => { boxes.Add(text); return DialogResult.Yes; };
        }

        public void Dispose()
        {
            Close();
            if (saved != null)
                MiHost.SaveSettingsFile(saved, wait);
            XtraMessageBox.Answer = null;
            File.Delete(db);
            if (File.Exists(Path.Combine(dir, "installed.sdb")))
                File.Move(Path.Combine(dir, "installed.sdb"), db);
            Directory.Delete(dir, true);
        }

        /// <summary>MapInfo starts with the settings listing SmartButtons (the panel loads the database); the panel is
        /// shown (menu `Надстройки` > `Панели` > `Инструменты`) if it is not.</summary>
        LayoutControl Start()
        {
            saved = saved ?? MiHost.LoadSettingsFile(wait);
            var doc = new XmlDocument();
            doc.LoadXml(string.Format("<{0}><{1}><{2}>SmartButtons.dll</{2}></{1}></{0}>", Res.Node_SmartPanels, Res.Node_Plugins, Res.Node_Plugin));
            Assert.True(MiHost.SaveSettingsFile(doc, wait));
            host = new FrmHost();
            host.Show();
            Pump(200);
            var panel = host.MenuBar.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == Res.SmartPanelsMenuName).DropDownItems.OfType<ToolStripMenuItem>()
                .Single(i => i.Text == Res.PanelsMenuName).DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == "Инструменты");
            if (!panel.Checked)
                panel.PerformClick();
            Pump(100);
            // the panel of this start (a closed start's windows may stay in the list)
            return Find<LayoutControl>(Application.OpenForms.Cast<Form>().Select(Find<SPControl>).Last(x => x != null));
        }

        static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do { Application.DoEvents(); System.Threading.Thread.Sleep(10); } while (DateTime.Now < end);
        }

        /// <summary>MapInfo closes (the plug-in saves its buttons to the database).</summary>
        void Close()
        {
            if (host != null && !host.IsDisposed)
                host.Close();
        }

        static T Find<T>(Control c) where T : Control
        {
            return c as T ?? c.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(x => x != null);
        }

        static IEnumerable<Control> All(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        /// <summary>Right click on the panel's free space (the mouse-up that Windows Forms raises for it), then the menu's first item.</summary>
        static Form OpenDesigner(LayoutControl layout)
        {
            DevExpress.XtraLayout.PopupMenuShowingEventArgs menu = null;
            DevExpress.XtraLayout.PopupMenuShowingEventHandler shown = (s, e) => menu = e;
            layout.PopupMenuShowing += shown;
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(layout, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 1, layout.Height - 2, 0) });
            layout.PopupMenuShowing -= shown;
            Assert.Equal("Настроить инструменты", menu.Menu.Items[0].Caption);
            menu.Menu.Items[0].OnClick();
            Priv.Pump(() => layout.CustomizationForm != null && layout.CustomizationForm.Visible);
            return layout.CustomizationForm;
        }

        /// <summary>A button of the designer's tool bar by its layout item (lci_Add, lci_Prop, lci_Del, lci_Clear, lci_Export, lci_Import).</summary>
        static SimpleButton Tool(Form designer, string item)
        {
            var bar = Find<LayoutControl>(designer.Controls["buttons"]);
            return (SimpleButton)((LayoutControlItem)bar.Items.FindByName(item)).Control;
        }

        static void Click(Control button)
        {
            ((IButtonControl)button).PerformClick();
            Pump(100);
        }

        static void Select(Form designer, string item)
        {
            var tree = (LayoutTreeView)designer.Controls["tree"];
            tree.SelectedNode = All(tree.Nodes).OfType<BaseLayoutItemTreeNode>().Single(n => n.Item.Name == item);
        }

        static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }

        /// <summary>Fills the button dialog when it shows (name and text) and presses OK.</summary>
        static void ButtonDialog(string name, string text)
        {
            Priv.WhenShown("FrmButtonProps", f =>
            {
                if (name != null) f.Controls["txt_Name"].Text = name;
                if (text != null) f.Controls["txt_Text"].Text = text;
                Press(f, "OK");
            });
        }

        static void Press(Form f, string caption)
        {
            f.Controls.OfType<SimpleButton>().Single(b => b.Text == caption).PerformClick();
        }

        /// <summary>Types the file into the next open or save dialog and confirms it.</summary>
        static void FileDialog(string file)
        {
            Priv.WhenShown("DialogForm", f =>
            {
                All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                All(f).OfType<Button>().Single(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            });
        }

        /// <summary>The panel's buttons in the order they are laid out (top to bottom, left to right).</summary>
        static List<SimpleButton> Buttons(LayoutControl layout)
        {
            return layout.Controls.OfType<SimpleButton>().Where(b => b.Visible).OrderBy(b => b.Top).ThenBy(b => b.Left).ToList();
        }

        static List<string> Texts(LayoutControl layout)
        {
            return Buttons(layout).Select(b => b.Text).ToList();
        }

        /// <summary>Adds a button through the designer's Add and the button dialog.</summary>
        static void Add(Form designer, LayoutControl layout, string name, string text)
        {
            Select(designer, layout.Root.Name);
            ButtonDialog(name, text);
            Click(Tool(designer, "lci_Add"));
        }

        const string Snippet = @"
public static class T { public static void Run() { System.AppDomain.CurrentDomain.SetData(""sb"", RalveVio.MbCommands.formatInfo.NumberDecimalSeparator); } }";

        /// <summary>The designer's tool bar shows its buttons in a row; it adds buttons (through the button dialog), which
        /// lie one under the other inside the panel, edits and removes them. The licence library refuses (limited
        /// mode): the buttons are disabled and run nothing.</summary>
        [Fact]
        public void Designer_AddsEditsAndRemovesThePanelsButtons()
        {
            var layout = Start();
            var designer = OpenDesigner(layout);
            var bar = Find<ButtonsPanel>(designer);
            var tools = new[] { "lci_Export", "lci_Import", "lci_Del", "lci_Prop", "lci_Add" }.Select(i => Tool(designer, i))
                .Concat(new[] { bar.LoadLayoutButton, bar.SaveLayoutButton, Tool(designer, "lci_Clear") }).ToList();
            Assert.True(designer.ClientRectangle.Contains(bar.Bounds));
            Assert.All(tools, b => Assert.True(b.Visible && bar.ClientRectangle.Contains(b.Bounds)));
            Assert.Single(tools.Select(b => b.Top).Distinct());
            Assert.Equal(tools.OrderBy(b => b.Left), tools);

            Add(designer, layout, null, null);
            Add(designer, layout, "B2", "Вторая");
            Assert.Equal(new[] { "Кнопка 1", "Вторая" }, Texts(layout));
            var buttons = Buttons(layout);
            Assert.All(buttons, b => Assert.True(layout.ClientRectangle.Contains(b.Bounds)));
            Assert.True(buttons[0].Bottom <= buttons[1].Top);

            Assert.All(buttons, b => Assert.False(b.Enabled));
            AppDomain.CurrentDomain.SetData("sb", null);
            var code = (CodeInfo)buttons[0].Tag;
            code.Code = Snippet;
            Assert.False(code.Eval());
            Assert.Null(AppDomain.CurrentDomain.GetData("sb"));

            Select(designer, "Button1");
            ButtonDialog("B1", "Первая");
            Click(Tool(designer, "lci_Prop"));
            Assert.Equal(new[] { "Первая", "Вторая" }, Texts(layout));

            Select(designer, "B2");
            Click(Tool(designer, "lci_Del"));
            Assert.Equal(new[] { "Первая" }, Texts(layout));
            Assert.Equal(new[] { "Удалить?" }, boxes);
        }

        /// <summary>The button dialog's check compiles the snippet against the plug-in's and the engine's references (the
        /// plug-in's folder holds what the system lacks; a missing one, WPF under Mono, is left out) and tells the errors.</summary>
        [Fact]
        public void ButtonDialog_ChecksTheSnippetAgainstTheEngine()
        {
            var layout = Start();
            var designer = OpenDesigner(layout);
            Select(designer, layout.Root.Name);
            Priv.WhenShown("FrmButtonProps", f =>
            {
                f.Controls["txt_Code"].Text = Snippet;
                Press(f, "Проверить");
                f.Controls["txt_Code"].Text = "public class T { void Run() { x } }";
                Press(f, "Проверить");
                Press(f, "Отмена");
            });
            Click(Tool(designer, "lci_Add"));
            Assert.Equal(2, boxes.Count);
            Assert.Equal("Ошибок нет", boxes[0]);
            Assert.Contains("x", boxes[1]);
            Assert.Empty(Texts(layout));
        }

        /// <summary>Behind the licence check of <c>CodeInfo.Eval</c>: the button's snippet compiles into an assembly that
        /// references the engine, and its static method runs.</summary>
        [Fact]
        public void Snippet_CompilesAgainstTheEngineAndRuns()
        {
            Start();
            var compile = typeof(CodeInfo).Assembly.GetType("SmartButtons.CodeGenerator").GetMethod("Compile", new[] { typeof(string), typeof(byte[]).MakeByRefType() });
            var args = new object[] { Snippet, null };
            Assert.Empty((System.CodeDom.Compiler.CompilerErrorCollection)((System.CodeDom.Compiler.CompilerResults)compile.Invoke(null, args)).Errors);
            Assembly.Load((byte[])args[1]).GetType("T").GetMethod("Run").Invoke(null, null);
            Assert.Equal(".", AppDomain.CurrentDomain.GetData("sb"));
            // A warning (an unused variable) is no error: the snippet still compiles.
            args = new object[] { Snippet.Replace("Run() {", "Run() { int unused;"), null };
            compile.Invoke(null, args);
            Assert.NotNull(args[1]);
        }

        /// <summary>Buttons saved to the database come back on loading and after a restart, a renamed one in its place;
        /// saving right after loading succeeds; clearing empties the panel.</summary>
        [Fact]
        public void Designer_SavesToTheDatabaseAndLoads_ARenamedButtonKeepsItsPlace()
        {
            var layout = Start();
            var designer = OpenDesigner(layout);
            Add(designer, layout, "B1", "Первая");
            Add(designer, layout, "B2", "Вторая");
            Select(designer, "B1");
            ButtonDialog("B0", "Нулевая");
            Click(Tool(designer, "lci_Prop"));
            Click(Tool(designer, "lci_Export"));
            Click(Tool(designer, "lci_Clear"));
            Assert.Empty(Texts(layout));
            Click(Tool(designer, "lci_Import"));
            designer = layout.CustomizationForm; // loading closes the designer and opens it anew
            Click(Tool(designer, "lci_Export"));
            Assert.Equal(new[] { "Очистить форму?" }, boxes);
            Assert.Equal(new[] { "Нулевая", "Вторая" }, Texts(layout));

            Close();
            layout = Start();
            Assert.Equal(new[] { "Нулевая", "Вторая" }, Texts(layout));
            Assert.Equal(new[] { "B0", "B2" }, layout.Root.Items.Select(i => i.Name));
            Assert.Empty(layout.HiddenItems);
        }

        /// <summary>The buttons go to an XML file and back; a file whose layout does not restore leaves the panel as it was.</summary>
        [Fact]
        public void Designer_ExportsToAnXmlFileAndImports()
        {
            var layout = Start();
            var designer = OpenDesigner(layout);
            var bar = Find<ButtonsPanel>(designer);
            Add(designer, layout, "B1", "Первая");
            Add(designer, layout, "B2", "Вторая");
            string file = Path.Combine(dir, "buttons.xml");
            FileDialog(file);
            Click(bar.SaveLayoutButton);
            Click(Tool(designer, "lci_Clear"));
            FileDialog(file);
            Click(bar.LoadLayoutButton);
            Assert.Equal(new[] { "Первая", "Вторая" }, Texts(layout));
            designer = layout.CustomizationForm; // loading closes the designer and opens it anew
            bar = Find<ButtonsPanel>(designer);

            var doc = new XmlDocument();
            doc.Load(file);
            doc.DocumentElement["Layout"].InnerText = "не макет";
            doc.Save(file);
            Select(designer, "B2");
            Click(Tool(designer, "lci_Del"));
            FileDialog(file);
            Click(bar.LoadLayoutButton);
            Assert.Equal(new[] { "Первая" }, Texts(layout));
        }

        /// <summary>A database of the first version (no IMG, PTRN, VERSION) gets the new columns; its buttons load as text buttons.</summary>
        [Fact]
        public void Database_OfTheFirstVersionIsMigratedAndLoads()
        {
            Sql(@"CREATE TABLE SmartButtons(ID TEXT PRIMARY KEY, BTN_TEXT TEXT NOT NULL, CLASS_NAME TEXT NOT NULL,
                    METHOD_NAME TEXT NOT NULL, CODE_TEXT TEXT NOT NULL, CODE_COMPILE BLOB);
                CREATE TABLE PROPS(ID TEXT PRIMARY KEY, PROP TEXT NOT NULL);
                INSERT INTO SmartButtons VALUES('B1', 'Кнопка', 'T', 'Run', 'код', NULL);
                INSERT INTO PROPS VALUES('LAYOUT', '<XtraLayout>" + Item("LayoutControlGroup", "layoutControlGroup1", "") + Item("LayoutControlItem", "B1", "layoutControlGroup1") + "</XtraLayout>');");
            var layout = Start();
            Assert.Equal(new[] { "Кнопка" }, Texts(layout));
            Assert.Null(Buttons(layout)[0].Image);
            Assert.Equal("1.1", Sql("SELECT PROP FROM PROPS WHERE ID = 'VERSION'"));
        }

        /// <summary>When the migration fails and the user agrees, the database starts anew and keeps what is saved next.</summary>
        [Fact]
        public void Database_ThatFailsToMigrateStartsAnewAndKeepsSaves()
        {
            Sql("CREATE TABLE PROPS(ID TEXT PRIMARY KEY, PROP TEXT NOT NULL)");
            var layout = Start();
            Assert.StartsWith("Создать пустую БД?", Assert.Single(boxes));
            var designer = OpenDesigner(layout);
            Add(designer, layout, "B1", "Первая");
            Click(Tool(designer, "lci_Export"));
            Assert.Equal("Первая", Sql("SELECT BTN_TEXT FROM SmartButtons"));
        }

        static string Item(string type, string name, string parent)
        {
            return string.Format("<Item Type=\"{0}\" Name=\"{1}\" Parent=\"{2}\" Text=\"\" TextVisible=\"false\" Visibility=\"Always\" TextLocation=\"Default\" Padding=\"1,1,1,1\" />", type, name, parent);
        }

        static object Sql(string sql)
        {
            using (var cn = new SQLiteConnection("Data Source=" + db))
            {
                cn.Open();
                var cm = cn.CreateCommand();
                cm.CommandText = sql;
                return cm.ExecuteScalar();
            }
        }

        MbTable OpenTable()
        {
            var t = new MbTable { Name = "Участки" };
            t.Columns.Add(new MbColumn { Name = "ID", Type = "Integer" });
            t.Columns.Add(new MbColumn { Name = "Kod", Type = "Char", Width = 10 });
            t.Columns.Add(new MbColumn { Name = "GlobalID", Type = "Char", Width = 38 });
            t.Rows.Add(new object[] { 1, "", "" });
            t.Rows.Add(new object[] { 2, "", "X" });
            t.Rows.Add(new object[] { 3, "", null });
            host.Model.Tables.Add(t);
            return t;
        }

        static T Control<T>(Form f, string name) where T : Control
        {
            return (T)f.Controls.Find(name, true).Single();
        }

        /// <summary>The dialog offers the open tables and their text columns of 36 and more (GLOBALID first), commits
        /// the table and writes a new GUID into the empty values.</summary>
        [Fact]
        public void UpdateGUID_FillsEmptyValuesOfTheColumn()
        {
            Start();
            var t = OpenTable();
            using (var f = new UpdateGUID())
            {
                f.Show();
                Assert.Equal("Участки", Control<LookUpEdit>(f, "cmb_Table").EditValue);
                var field = Control<LookUpEdit>(f, "cmb_Field");
                Assert.Equal(new[] { "GlobalID" }, (List<string>)field.Properties.DataSource);
                Assert.Equal("GlobalID", field.EditValue);
                host.Model.Edited.Add(t);
                Click(Control<SimpleButton>(f, "btn_Apply"));
            }
            Assert.Equal(new[] { "В таблице есть несохранённые изменения.\nДля продолжения требуется сохранить таблицу, продолжить?", "Произведено 2 изменений" }, boxes);
            Assert.Matches("^[0-9A-F]{8}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{4}-[0-9A-F]{12}$", (string)t.Rows[0][2]);
            Assert.Equal("X", t.Rows[1][2]);
            Assert.NotEqual(t.Rows[0][2], t.Rows[2][2]);
            Assert.Equal(36, ((string)t.Rows[2][2]).Length);
        }

        /// <summary>Unsaved changes that the user does not agree to save leave the table as it is.</summary>
        [Fact]
        public void UpdateGUID_UnsavedChangesNotToBeSavedStopTheRun()
        {
            Start();
            var t = OpenTable();
            XtraMessageBox.Answer = (text, caption, buttons) => { boxes.Add(text); return DialogResult.No; };
            using (var f = new UpdateGUID())
            {
                f.Show();
                host.Model.Edited.Add(t);
                Click(Control<SimpleButton>(f, "btn_Apply"));
            }
            Assert.Single(boxes);
            Assert.Equal("", t.Rows[0][2]);
            Assert.Contains(t, host.Model.Edited);
        }
    }
}
