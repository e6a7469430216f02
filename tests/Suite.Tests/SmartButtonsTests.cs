using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using SmartButtons;
using Xunit;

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

        public void Dispose()
        {
            XtraMessageBox.Answer = null;
            Directory.Delete(dir, true);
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

        static void SetEngineDir()
        {
            typeof(RalveVio.MiHost).Assembly.GetType("RalveVio.Engine").GetProperty("Dir", BindingFlags.Static | BindingFlags.NonPublic)
                .SetValue(null, new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory));
        }

        static List<string> Names(IEnumerable<BaseLayoutItem> items)
        {
            return items.Select(i => i.Name).ToList();
        }

        /// <summary>The plug-in's folder holds what the system lacks; a missing one (WPF under Mono) is left out.</summary>
        [Fact]
        public void Snippet_CompilesAgainstTheEngineAndRuns()
        {
            SetEngineDir();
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
                doc.DocumentElement["Layout"].InnerXml = "<Other/>";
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
    }
}
