/*
 * Tests the engine's static entry points without a running host: the settings file round trip and
 * its lock, plug-in discovery through the private ExamineAssembly, the size limits of EvalCommand,
 * the command dispatch of NetClass.DoCommand, and the ConcatEx/SplitEx pair. The constructor sends
 * every XtraMessageBox into the boxes list and answers OK, so a test counts the boxes instead of
 * blocking on them, and Dispose removes that hook. Tests that change shared state, such as the
 * settings file or the static _allowLongCmd flag, put it back in finally blocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using RalveVio;
using Xunit;
using Res = SmartPanelsRes.Properties.Resources;

namespace Suite.Tests
{
    public class EngineTests : IDisposable
    {
        /// <summary>
        /// Texts of the message boxes shown during one test; xUnit builds a new instance for each
        /// test, so every test starts with an empty list.
        /// </summary>
        readonly List<string> boxes = new List<string>();

        public EngineTests()
        {
            // Each box's text is recorded and the box is answered OK, so no dialog waits for a
            // user.
            XtraMessageBox.Answer = (text, caption, buttons) => { boxes.Add(text); return DialogResult.OK; };
        }

        public void Dispose()
        {
            // Cleared so that boxes shown after this test are not written into this instance's
            // list.
            XtraMessageBox.Answer = null;
        }

        /// <summary>
        /// How long the settings load and save may wait for the file's lock.
        /// </summary>
        static readonly TimeSpan wait = TimeSpan.FromSeconds(5);

        [Fact]
        public async Task SettingsFile_SavedDocumentLoadsBackAndLockIsReleased()
        {
            // The current settings are kept and written back in finally, so the test leaves the
            // file as it found it; its root must be Node_SmartPanels.
            XmlDocument before = MiHost.LoadSettingsFile(wait);
            Assert.Equal(Res.Node_SmartPanels, before.DocumentElement.Name);
            try
            {
                var doc = new XmlDocument();
                // Cyrillic text checks that non-ASCII content survives the save and the load
                // unchanged.
                doc.LoadXml(string.Format("<{0}><Test>проверка</Test></{0}>", Res.Node_SmartPanels));
                Assert.True(MiHost.SaveSettingsFile(doc, wait));
                // Another thread gets the file at once: loading and saving leave the lock free.
                XmlDocument back = await Task.Run(() => MiHost.LoadSettingsFile(TimeSpan.FromSeconds(1)));
                Assert.Equal("проверка", back.DocumentElement["Test"].InnerText);
            }
            finally
            {
                // Restores the settings read before the test, even when an assertion failed.
                MiHost.SaveSettingsFile(before, wait);
            }
        }

        /// <summary>
        /// One public concrete plug-in, P1, plus an abstract and an internal subclass; the first
        /// case expects only "P1", so ExamineAssembly skips both subclasses.
        /// </summary>
        const string PluginSrc = @"
public class P1 : RalveVio.IMiPlugin {
    public void Init() {}
    public string PluginName { get { return ""p""; } }
    public string PluginDescription { get { return """"; } }
    public System.Guid PluginUID { get { return System.Guid.Empty; } }
    public System.Version PluginVersion { get { return new System.Version(1, 0); } }
    public void LoadPluginSettings(System.Xml.XmlNode nd) {}
    public System.Collections.Generic.List<System.Guid> RestoredPanels { get { return null; } }
    public void Dispose() {}
}
public abstract class PAbstract : P1 {}
class PInternal : P1 {}
";

        /// <summary>
        /// The cases: PluginSrc alone gives "P1" and no box; adding a second public concrete class
        /// P2 gives an empty list and one box; an assembly with no plug-in gives nothing and no
        /// box.
        /// </summary>
        [Theory]
        [InlineData(PluginSrc, "P1", 0)]
        [InlineData(PluginSrc + "public class P2 : P1 {}", "", 1)]
        [InlineData("public class NoPlugin {}", "", 0)]
        public void ExamineAssembly_OnePublicConcretePluginPerAssembly(string src, string expected, int errorBoxes)
        {
            // Each case compiles to a dll under a new GUID name; Assembly.LoadFrom on a path
            // already loaded would return that earlier assembly.
            var provider = new Microsoft.CSharp.CSharpCodeProvider();
            var opt = new System.CodeDom.Compiler.CompilerParameters(new[] { "System.dll", "System.Xml.dll", typeof(IMiPlugin).Assembly.Location });
            opt.OutputAssembly = Path.Combine(Path.GetTempPath(), "plugin" + Guid.NewGuid().ToString("N") + ".dll");
            var res = provider.CompileAssemblyFromSource(opt, src);
            Assert.False(res.Errors.HasErrors);

            // Engine and its nested AvailablePlugin are not public, so the list is built as
            // List<AvailablePlugin> through MakeGenericType to match what ExamineAssembly fills.
            Type engine = typeof(MiHost).Assembly.GetType("RalveVio.Engine");
            Type ap = engine.GetNestedType("AvailablePlugin", BindingFlags.NonPublic);
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(ap));
            // Arguments: the loaded assembly, the interface name to look for, and the list the
            // found plug-ins are appended to.
            engine.GetMethod("ExamineAssembly", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { Assembly.LoadFrom(opt.OutputAssembly), "IMiPlugin", list });

            var names = new List<string>();
            // Each found entry's ClassName field is read and joined with commas, so one plug-in
            // gives "P1" and none gives "".
            foreach (object p in list)
                names.Add((string)ap.GetField("ClassName").GetValue(p));
            Assert.Equal(expected, string.Join(",", names));
            Assert.Equal(errorBoxes, boxes.Count);
        }

        /// <summary>The MBException number EvalCommand throws, 0 when it returns.</summary>
        static int EvalNumber(string cmdType, string[] prms)
        {
            // EvalCommand is private and looked up by the exact (string, string[]) signature;
            // Invoke wraps what it throws in TargetInvocationException, and the filter below
            // unwraps only MBException, so any other error fails the test.
            MethodInfo eval = typeof(MiHost).GetMethod("EvalCommand", BindingFlags.NonPublic | BindingFlags.Static,
                null, new[] { typeof(string), typeof(string[]) }, null);
            try
            {
                eval.Invoke(null, new object[] { cmdType, prms });
                return 0;
            }
            catch (TargetInvocationException ex) when (ex.InnerException is MBException)
            {
                return ((MBException)ex.InnerException).Number;
            }
        }

        [Fact]
        public void EvalCommand_RejectsOversizedCommands()
        {
            // Static flag that lifts the limit on a parameter's length.
            FieldInfo allowLong = typeof(MiHost).GetField("_allowLongCmd", BindingFlags.NonPublic | BindingFlags.Static);
            // Too long: a 256-character command type, 32768 parameters (Int16.MaxValue + 1), or
            // one parameter of 32769 characters each give -5.
            Assert.Equal(-5, EvalNumber(new string('c', 256), new string[0]));
            Assert.Equal(-5, EvalNumber("mb", new string[Int16.MaxValue + 1]));
            Assert.Equal(-5, EvalNumber("mb", new[] { new string('p', Int16.MaxValue + 2) }));
            // At the limits the command goes on to the host (none here), never -5.
            Assert.NotEqual(-5, EvalNumber(new string('c', 255), new[] { new string('p', Int16.MaxValue + 1) }));
            // With the flag set, the 32769-character parameter is not refused; the flag is static,
            // so finally puts it back for the tests that follow.
            allowLong.SetValue(null, true);
            try { Assert.NotEqual(-5, EvalNumber("mb", new[] { new string('p', Int16.MaxValue + 2) })); }
            finally { allowLong.SetValue(null, false); }
        }

        [Fact]
        public void DoCommand_CompareSQLiteReplaceAndUnknown()
        {
            // A fresh directory under a new GUID, deleted with its contents in finally.
            string dir = Path.Combine(Path.GetTempPath(), "engine" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string db = Path.Combine(dir, "map.sqlite");
                string tab = Path.Combine(dir, "roads.tab");
                // A minimal .TAB whose DATALINK connection string names the SQLite file through
                // file=; CompareSQLite compares that file with the path it is given.
                File.WriteAllText(tab, "!Table\n!Version 1000\n\nDefinition Table\n  Type ODBC\nbegin_metadata\n" +
                    "\"\\DATALINK\\ConnectionString\" = \"PROVIDER=OSGeo.SQLite;file=" + db + ";UseFdoMetadata=TRUE\"\nend_metadata\n");

                // The arguments reach DoCommand as one string made by ConcatEx; the same file
                // gives "true", another file gives "".
                Assert.Equal("true", NetClass.DoCommand("CompareSQLite", Utils.ConcatEx(tab, db)));
                // The lower-case name is still dispatched: it returns "" without a box, and an
                // unknown command would have shown one.
                Assert.Equal("", NetClass.DoCommand("comparesqlite", Utils.ConcatEx(tab, Path.Combine(dir, "other.sqlite"))));
                // replace "abc", "b", "x" gives "axc".
                Assert.Equal("axc", NetClass.DoCommand("replace", "abc", "b", "x"));
                Assert.Empty(boxes);

                // An unknown command returns "" and shows exactly one box holding
                // ErrorCommandNotFound.
                Assert.Equal("", NetClass.DoCommand("nosuchcommand", "a"));
                Assert.Single(boxes);
                Assert.Contains(Res.ErrorCommandNotFound, boxes[0]);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Values holding ~ and @ and an empty string must come back from SplitEx exactly as they
        /// went into ConcatEx.
        /// </summary>
        [Theory]
        [InlineData("a~b", "", "@")]
        [InlineData("@x", "@@")]
        public void ConcatEx_SplitEx_RoundTrip(params string[] values)
        {
            Assert.Equal(values, Utils.SplitEx(Utils.ConcatEx(values)));
        }
    }
}
