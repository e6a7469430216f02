using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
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
    /// <summary>SmartButtons: buttons running C# snippets, their storage (SQLite, XML), the layout designer, the GUID dialog.</summary>
    public class SmartButtonsTests : IDisposable
    {
        readonly List<string> boxes = new List<string>();
        readonly string dir = Path.Combine(Path.GetTempPath(), "sb" + Guid.NewGuid().ToString("N"));

        public SmartButtonsTests()
        {
            Directory.CreateDirectory(dir);
            XtraMessageBox.Answer = (text, caption, buttons) => { boxes.Add(text); return DialogResult.Yes; };
        }

        static readonly TimeSpan wait = TimeSpan.FromSeconds(5);
        XmlDocument saved;
        FrmHost host;

        public void Dispose()
        {
            if (host != null && !host.IsDisposed)
                host.Close();
            // The engine's static events outlive the session in this process: the plug-in of a closed one must not hear the next.
            foreach (FieldInfo f in typeof(MiHost).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
            {
                var d = (Delegate)f.GetValue(null);
                foreach (var h in d?.GetInvocationList().Where(h => h.Target?.GetType().FullName == "SmartButtons.SmartButtons") ?? Enumerable.Empty<Delegate>())
                    d = Delegate.Remove(d, h);
                f.SetValue(null, d);
            }
            if (saved != null)
                MiHost.SaveSettingsFile(saved, wait);
            XtraMessageBox.Answer = null;
            Directory.Delete(dir, true);
        }

        /// <summary>MapInfo starts with the settings listing SmartButtons; its panel's database is in the test's folder.</summary>
        SPControl Start()
        {
            saved = MiHost.LoadSettingsFile(wait);
            var doc = new XmlDocument();
            doc.LoadXml(string.Format("<{0}><{1}><{2}>SmartButtons.dll</{2}></{1}></{0}>", Res.Node_SmartPanels, Res.Node_Plugins, Res.Node_Plugin));
            Assert.True(MiHost.SaveSettingsFile(doc, wait));
            host = new FrmHost();
            host.Show();
            Pump(100);
            var sp = Application.OpenForms.Cast<Form>().Select(Find<SPControl>).First(x => x != null);
            boxes.Clear(); // the database folder of the installation is not here
            sp.GetType().GetField("_dataFileName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(sp, Path.Combine(dir, "SmartButtons.sdb"));
            return sp;
        }

        static T Find<T>(Control c) where T : Control
        {
            return c as T ?? c.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(x => x != null);
        }

        static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do { Application.DoEvents(); Thread.Sleep(10); } while (DateTime.Now < end);
        }

        static void Click(Control c)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
            Pump(50);
        }

        static void Select(LayoutTreeView tree, string name)
        {
            tree.SelectedNode = All(tree.Nodes).OfType<BaseLayoutItemTreeNode>().Single(n => n.Item.Name == name);
        }

        static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }

        const string Snippet = @"
public static class T { public static void Run() { System.AppDomain.CurrentDomain.SetData(""sb"", RalveVio.MbCommands.formatInfo.NumberDecimalSeparator); } }";

        static CodeInfo Button(string name, CodeInfo.ButtonPattern pattern = CodeInfo.ButtonPattern.Text)
        {
            return new CodeInfo(name, "Текст " + name, "T", "Run", Snippet, new Bitmap(4, 4), pattern);
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        static List<string> Names(IEnumerable<BaseLayoutItem> items)
        {
            return items.Select(i => i.Name).ToList();
        }

        /// <summary>What a button runs behind the licence check: its snippet compiled against the plug-in's and the
        /// engine's references (the plug-in's folder holds what the system lacks; a missing one, WPF under Mono, is left out).</summary>
        [Fact]
        public void Snippet_CompilesAgainstTheEngineAndRuns()
        {
            Start();
            byte[] bytes;
            var res = CodeGenerator.Compile(Snippet, out bytes);
            Assert.Empty(res.Errors);
            AppDomain.CurrentDomain.SetData("sb", null);
            Assembly.Load(bytes).GetType("T").GetMethod("Run").Invoke(null, null);
            Assert.Equal(".", AppDomain.CurrentDomain.GetData("sb"));

            // A faulty snippet gives no bytes but its errors.
            res = CodeGenerator.Compile("public class T { void Run() { x } }", out bytes);
            Assert.Null(bytes);
            Assert.True(res.Errors.HasErrors);
        }

        /// <summary>The licence library refuses (limited mode): a button runs nothing, new buttons are disabled.</summary>
        [Fact]
        public void LimitedMode_ButtonsRunNothing()
        {
            AppDomain.CurrentDomain.SetData("sb", null);
            Assert.False(Button("B1").Eval());
            Assert.Null(AppDomain.CurrentDomain.GetData("sb"));
            using (var sp = new SPControl())
                Assert.False(sp.AddButton(null, Button("B1")).Control.Enabled);
        }

        [Fact]
        public void Settings_ExportedToXmlImportIntoAnotherPanel()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<SmartButtons/>");
            using (var sp = new SPControl())
            {
                var layout = Field<LayoutControl>(sp, "layout");
                sp.AddButton(null, Button("B1"));
                var g = new LayoutControlGroup { Name = "G", Text = "Группа" };
                layout.Root.AddItem(g);
                sp.AddButton(null, Button("B2"));
                sp.AddButton(g, Button("B3"));
                sp.SaveSettings(doc.DocumentElement);
            }
            using (var sp = new SPControl())
            {
                sp.LoadSettings(doc.DocumentElement);
                var root = Field<LayoutControl>(sp, "layout").Root;
                Assert.Equal(new[] { "B1", "G", "B2" }, Names(root.Items));
                var b3 = (LayoutControlItem)((LayoutControlGroup)root.Items[1]).Items.Single();
                Assert.Equal("Текст B3", b3.Control.Text);
                Assert.Equal(Snippet, ((CodeInfo)b3.Control.Tag).Code);

                // A layout that does not restore leaves the panel as it was.
                doc.DocumentElement["Layout"].InnerText = "не макет";
                sp.LoadSettings(doc.DocumentElement);
                Assert.Equal(new[] { "B1", "G", "B2" }, Names(root.Items));
            }
        }

        [Fact]
        public void StateSaver_SavesAndLoadsButtonsAndLayout()
        {
            string db = Path.Combine(dir, "SmartButtons.sdb");
            using (var ss = new StateSaver(db))
                Assert.True(ss.SaveState(new[] { Button("B1"), Button("B2", CodeInfo.ButtonPattern.ImageAboveText) }, "<Layout/>"));
            CodeInfo[] cis;
            string layout;
            using (var ss = new StateSaver(db))
                Assert.True(ss.LoadState(out cis, out layout));
            Assert.Equal("<Layout/>", layout);
            Assert.Equal(new[] { "B1", "B2" }, cis.Select(c => c.ButtonName));
            Assert.Equal(CodeInfo.ButtonPattern.ImageAboveText, cis[1].BtnPattern);
            Assert.Equal(Snippet, cis[1].Code);
            Assert.Equal(4, cis[1].Img.Width);
        }

        /// <summary>A file of the first version (no IMG, PTRN, VERSION) gets the new columns; its buttons load as text buttons.</summary>
        [Fact]
        public void StateSaver_OldFileIsMigratedAndLoads()
        {
            string db = Path.Combine(dir, "old.sdb");
            using (var cn = new SQLiteConnection("Data Source=" + db))
            {
                cn.Open();
                var cm = cn.CreateCommand();
                cm.CommandText = @"CREATE TABLE SmartButtons(ID TEXT PRIMARY KEY, BTN_TEXT TEXT NOT NULL, CLASS_NAME TEXT NOT NULL,
                    METHOD_NAME TEXT NOT NULL, CODE_TEXT TEXT NOT NULL, CODE_COMPILE BLOB);
                    CREATE TABLE PROPS(ID TEXT PRIMARY KEY, PROP TEXT NOT NULL);
                    INSERT INTO SmartButtons VALUES('B1', 'Кнопка', 'T', 'Run', 'код', NULL);";
                cm.ExecuteNonQuery();
            }
            CodeInfo[] cis;
            string layout;
            using (var ss = new StateSaver(db))
                Assert.True(ss.LoadState(out cis, out layout));
            Assert.Equal("B1", Assert.Single(cis).ButtonName);
            Assert.Equal(CodeInfo.ButtonPattern.Text, cis[0].BtnPattern);
        }

        /// <summary>When the migration fails and the user agrees, the file starts anew and keeps what is saved next.</summary>
        [Fact]
        public void StateSaver_FailedMigrationStartsANewFileThatKeepsSaves()
        {
            string db = Path.Combine(dir, "bad.sdb");
            using (var cn = new SQLiteConnection("Data Source=" + db))
            {
                cn.Open();
                var cm = cn.CreateCommand();
                cm.CommandText = "CREATE TABLE PROPS(ID TEXT PRIMARY KEY, PROP TEXT NOT NULL)";
                cm.ExecuteNonQuery();
            }
            using (var ss = new StateSaver(db))
                Assert.True(ss.SaveState(new[] { Button("B1") }, "<Layout/>"));
            Assert.Single(boxes);
            CodeInfo[] cis;
            string layout;
            using (var ss = new StateSaver(db))
                Assert.True(ss.LoadState(out cis, out layout));
            Assert.Equal("B1", Assert.Single(cis).ButtonName);
        }
    
        /// <summary>The panel's menu opens the designer, which adds (through the button's dialog), removes and clears
        /// buttons, saves them to the database and loads them back, and to an XML file and back.</summary>
        [Fact]
        public void Designer_AddsRemovesClearsSavesAndLoads()
        {
            var sp = Start();
            var layout = Field<LayoutControl>(sp, "layout");
            sp.AddButton(null, Button("B1"));
            sp.AddButton(null, Button("B2"));
            PopupMenuShowingEventArgs menu = null;
            layout.PopupMenuShowing += (s, e) => menu = e;
            typeof(LayoutControl).GetMethod("ShowContextMenu", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(layout, new object[] { new Point(1, layout.Height - 2) });
            Assert.Equal("Настроить инструменты", menu.Menu.Items[0].Caption);
            menu.Menu.Items[0].OnClick();
            Pump(200);
            var designer = Assert.IsType<LayoutDesigner>(layout.CustomizationForm);
            Assert.True(designer.Visible);
            var tree = Field<LayoutTreeView>(designer, "tree");
            var buttons = Field<object>(designer, "buttons");
            Func<string, SimpleButton> btn = name => (SimpleButton)buttons.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(buttons);
            Func<List<string>> names = () => Names(layout.Root.Items);

            var ok = new System.Windows.Forms.Timer { Interval = 100 };
            ok.Tick += (s, e) =>
            {
                var f = Application.OpenForms.OfType<FrmButtonProps>().FirstOrDefault();
                if (f == null) return;
                ok.Stop();
                Click(Field<SimpleButton>(f, "btn_OK"));
            };
            Select(tree, layout.Root.Name);
            ok.Start();
            Click(btn("btn_Add"));
            Assert.Equal(new[] { "B1", "B2", "Button1" }, names());
            Assert.Equal("Кнопка 1", ((LayoutControlItem)layout.Root.Items[2]).Control.Text);

            Select(tree, "B1");
            Click(btn("btn_Del"));
            Assert.Equal(new[] { "B2", "Button1" }, names());

            Click(btn("btn_Export"));
            Click(btn("btn_Clear"));
            Assert.Empty(layout.Root.Items);
            Click(btn("btn_Import"));
            Assert.Equal(new[] { "B2", "Button1" }, names());

            string file = Path.Combine(dir, "buttons.xml");
            var args = new LayoutDesignerButtons.FileEventArgs(file);
            typeof(LayoutDesigner).GetMethod("buttons_SaveFileClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(layout.CustomizationForm, new object[] { null, args });
            Click(btn("btn_Clear"));
            typeof(LayoutDesigner).GetMethod("buttons_OpenFileClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(layout.CustomizationForm, new object[] { null, args });
            Assert.Equal(new[] { "B2", "Button1" }, names());
            Assert.Equal("SmartButtons", XDocumentRoot(file));
            Assert.Equal(new[] { "Удалить?", "Очистить форму?", "Очистить форму?" }, boxes);
        }

        static string XDocumentRoot(string file)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            return doc.DocumentElement.Name;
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
                Assert.Equal("Участки", Field<LookUpEdit>(f, "cmb_Table").EditValue);
                var field = Field<LookUpEdit>(f, "cmb_Field");
                Assert.Equal(new[] { "GlobalID" }, (List<string>)field.Properties.DataSource);
                Assert.Equal("GlobalID", field.EditValue);
                host.Model.Edited.Add(t);
                Click(Field<SimpleButton>(f, "btn_Apply"));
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
                Click(Field<SimpleButton>(f, "btn_Apply"));
            }
            Assert.Single(boxes);
            Assert.Equal("", t.Rows[0][2]);
            Assert.Contains(t, host.Model.Edited);
        }
    }
}
