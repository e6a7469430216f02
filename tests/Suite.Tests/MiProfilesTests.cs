/*
 * Drives two desktop programs' forms from xUnit tests, with the programs loaded side by side
 * through the extern aliases fp and mp: a fill-pattern collection editor, and a profile manager
 * that keeps its profiles in SQLite. Priv reaches private fields, properties and methods by
 * reflection, pumps the message loop, and answers modal dialogs from a timer that ticks inside
 * their own loops. Each test class makes a fresh temporary folder in its constructor and replaces
 * XtraMessageBox.Answer with a hook that records each text and returns a fixed answer. Dispose
 * undoes both. A test that expects a dialog must call WhenShown before the click that opens it,
 * because that click blocks until the dialog closes.
 */
extern alias fp;
extern alias mp;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Xunit;
using Bmp = fp::MiProfiles.ResUpdater.BmpResData;
using FillForm = fp::MiProfiles.FrmMain;
using ProfilesForm = mp::MiProfiles.FrmMain;

namespace Suite.Tests
{
    /// <summary>Private members of the programs' forms and helpers, by name.</summary>
    static class Priv
    {
        /// <summary>
        /// Covers instance and static members of any visibility, so one lookup finds private form
        /// fields and static helpers alike.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T Get<T>(this object o, string name)
        {
            var t = o.GetType();
            // Tries a field first and falls back to a property of the same name; a field that
            // exists but holds null also falls through to the property lookup.
            return (T)(t.GetField(name, All)?.GetValue(o) ?? t.GetProperty(name, All)?.GetValue(o));
        }

        /// <summary>
        /// Writes fields only, never properties, and the name is looked up on the object's runtime
        /// type.
        /// </summary>
        public static void Set(this object o, string name, object value) { o.GetType().GetField(name, All).SetValue(o, value); }

        public static object Call(this object o, string name, params object[] args) { return CallOn(o.GetType(), o, name, args); }

        public static object CallOn(Type t, object o, string name, params object[] args)
        {
            // Takes the first method with that name and that number of parameters, so overloads
            // are told apart only by count. Unwrapping TargetInvocationException lets a test
            // assert on the method's own exception and message, as ResourceFile_IsChosenByVersion
            // does.
            try { return t.GetMethods(All).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        /// <summary>Runs the form's messages until done() or the time is up.</summary>
        public static void Pump(Func<bool> done, int ms = 10000)
        {
            // Sleeps 5 ms between passes so the loop does not spin; with the 10000 ms default that
            // is at most about 2000 passes.
            var sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < ms) { Application.DoEvents(); Thread.Sleep(5); }
            // Checks done() once more after the loop, so a condition met on the last pass still
            // counts, and a real timeout fails the test with "timed out".
            Assert.True(done(), "timed out");
        }

        /// <summary>Acts on the dialog of that type name once it is shown (a modal dialog runs its own loop).</summary>
        public static void WhenShown(string typeName, Action<Form> act)
        {
            // A Windows Forms timer ticks on the UI thread, and whatever message loop is running
            // dispatches its messages, including a modal dialog's own loop, so the tick runs while
            // ShowDialog still blocks the test.
            var t = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                // Matches on the short type name and requires Visible, so a dialog that exists but
                // is not yet shown waits for a later tick.
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == typeName && x.Visible);
                if (f == null) return;
                // The timer is stopped and disposed before act runs, so the action fires once even
                // if it clicks buttons that pump messages or open another dialog.
                t.Stop();
                t.Dispose();
                act(f);
            };
            t.Start();
        }
    }

    /// <summary>"Штриховки MI": the editor's jobs through its main form, shown on the virtual display.</summary>
    public class MiFillPatternsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so each test gets its own folder for
        /// collections, images and settings.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "mifp_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saved so Dispose can restore the variable after the constructor points it at the test
        /// folder.
        /// </summary>
        readonly string oldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        /// <summary>
        /// Texts of every message box the hook answers, in the order they were shown.
        /// </summary>
        readonly List<string> messages = new List<string>();
        /// <summary>
        /// Every form that Start opens, so Dispose can dispose them all.
        /// </summary>
        readonly List<FillForm> forms = new List<FillForm>();

        public MiFillPatternsTests()
        {
            Directory.CreateDirectory(dir);
            // The settings (recent files) go to the application data folder, here a fresh one.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            // Records each text and answers No, so questions such as saving changes are declined
            // without a real box appearing.
            XtraMessageBox.Answer = (text, caption, buttons) => { messages.Add(text); return DialogResult.No; };
        }

        public void Dispose()
        {
            // The hook is cleared before the forms are disposed, so no later test sees this
            // instance's answer.
            XtraMessageBox.Answer = null;
            foreach (var f in forms) f.Dispose();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfig);
            Directory.Delete(dir, true);
        }

        FillForm Start()
        {
            var f = new FillForm();
            forms.Add(f);
            f.Show();
            // Lets the form's load and first paint handlers run before the test reads its state.
            Application.DoEvents();
            return f;
        }

        /// <summary>
        /// An 8-pixel-high 24-bit image of width w, filled with c except for a black top-left
        /// pixel, so a test can check that a conversion keeps that one pixel apart from the rest.
        /// </summary>
        static Bitmap Pattern(Color c, int w = 8)
        {
            var b = new Bitmap(w, 8, PixelFormat.Format24bppRgb);
            using (var g = Graphics.FromImage(b)) g.Clear(c);
            b.SetPixel(0, 0, Color.Black);
            return b;
        }

        static BindingList<Bmp> Patterns(params int[] ids)
        {
            // Id i gets red 255 - (i % 20) * 10 and width 8 + i % 20, so sizes tell patterns
            // apart: id 1 is 9 px wide with red 245, and id 3 is 11 px wide with red 225.
            return new BindingList<Bmp>(ids.Select(i => new Bmp(i, Pattern(Color.FromArgb(255 - i % 20 * 10, 220, 200), 8 + i % 20))).ToList());
        }

        static BindingList<Bmp> Data(FillForm f) { return f.Get<BindingList<Bmp>>("lst_data"); }
        static BarItem Button(FillForm f, string name) { return f.Get<BarItem>(name); }
        static DevExpress.XtraGrid.Views.Grid.GridView View(FillForm f) { return f.Get<DevExpress.XtraGrid.Views.Grid.GridView>("gridView"); }

        /// <summary>
        /// Clears first so only the given rows end up selected; rows are selected in the order
        /// passed.
        /// </summary>
        static void Select(FillForm f, params int[] rows)
        {
            var v = View(f);
            v.ClearSelection();
            foreach (var r in rows) v.SelectRow(r);
        }

        string SaveCollection(FillForm f, BindingList<Bmp> list, string name = "a.mifp")
        {
            string file = Path.Combine(dir, name);
            // Calls the form's private SaveToFile with the given list rather than the form's
            // current data, and asserts that it reports success; tests build collection files this
            // way without the save dialog.
            Assert.True((bool)f.Call("SaveToFile", list, file));
            return file;
        }

        [Fact]
        public void Start_ShowsAnEmptyNewCollection()
        {
            var f = Start();
            Assert.Equal("[Новая коллекция] - Штриховки MI", f.Text);
            Assert.Empty(Data(f));
            Assert.False(Button(f, "btn_Undo").Enabled);
            Assert.True(Button(f, "btn_Add").Enabled);
        }

        [Fact]
        public void SaveAndOpenCollection_KeepsPatternsFillsGapsAndDropsIdsOutside1To255()
        {
            var f = Start();
            // Ids 0 and 300 lie outside 1 to 255, and id 2 is missing from what is saved.
            string file = SaveCollection(f, Patterns(0, 1, 3, 300));
            Assert.True((bool)f.Call("OpenFile", file));

            var data = Data(f);
            // On opening, 0 and 300 are dropped and an entry with id 2 fills the gap.
            Assert.Equal(new[] { 1, 2, 3 }, data.Select(d => d.ID));
            // The gap entry has no bitmap data.
            Assert.Null(data[1].BitmapData);
            // data[2] is id 3, so its width is 8 + 3 = 11 from Patterns, with the black pixel
            // kept.
            Assert.Equal(new Size(11, 8), data[2].BMP.Size);
            Assert.Equal(Color.Black.ToArgb(), data[2].BMP.GetPixel(0, 0).ToArgb());
            Assert.Equal(3, View(f).RowCount);
            // The title uses the file name without its extension.
            Assert.Equal("a - Штриховки MI", f.Text);
            // Save stays disabled because nothing has changed since opening.
            Assert.False(Button(f, "btn_Save").Enabled);
        }

        [Fact]
        public void OpenCollection_WithLanguageEntries_IsReadOnly()
        {
            var f = Start();
            var list = Patterns(1, 2);
            // A language code on a single entry is enough to open the collection read-only.
            list[1].Lang = 1049;
            Assert.True((bool)f.Call("OpenFile", SaveCollection(f, list)));
            Assert.Contains("(только чтение)", f.Text);
            Assert.False(Button(f, "btn_Add").Enabled);
            Assert.False(Button(f, "btn_Del").Enabled);
        }

        [Fact]
        public void ToBlackAndWhite_UndoRedo_AndSavedState()
        {
            var f = Start();
            f.Call("OpenFile", SaveCollection(f, Patterns(1)));
            Select(f, 0);
            // The format button is enabled once a row is selected.
            Assert.True(Button(f, "btn_FormatBW").Enabled);

            Button(f, "btn_FormatBW").PerformClick();
            var bmp = Data(f)[0].BMP;
            Assert.Equal(PixelFormat.Format1bppIndexed, bmp.PixelFormat);
            // The two-colour palette holds white first, then black.
            Assert.Equal(new[] { Color.White.ToArgb(), Color.Black.ToArgb() }, bmp.Palette.Entries.Select(c => c.ToArgb()));
            Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(0, 0).ToArgb());
            // Pixel (1,1) had the light fill (245, 220, 200) and turns white; the black corner
            // stays black.
            Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(1, 1).ToArgb());
            Assert.Equal("Отменить: изменение формата", Button(f, "btn_Undo").Caption);
            Assert.True(Button(f, "btn_Save").Enabled);

            Button(f, "btn_Undo").PerformClick();
            Assert.Equal(PixelFormat.Format24bppRgb, Data(f)[0].BMP.PixelFormat);
            // Undoing back to the opened state disables Save again, so the saved state follows the
            // position in the undo history and not merely whether an edit happened.
            Assert.False(Button(f, "btn_Save").Enabled);
            Button(f, "btn_Redo").PerformClick();
            Assert.Equal(PixelFormat.Format1bppIndexed, Data(f)[0].BMP.PixelFormat);
            Assert.True(Button(f, "btn_Save").Enabled);
        }

        [Theory]
        [InlineData(PixelFormat.Format8bppIndexed)]
        [InlineData(PixelFormat.Format32bppArgb)]
        public void ChangeImageFormat_InTheFormatColumn_ConvertsThePattern(PixelFormat format)
        {
            var f = Start();
            f.Call("OpenFile", SaveCollection(f, Patterns(1)));
            var grid = f.Get<DataGridView>("grid");
            // Column 2 is the format column; BeginEdit creates the ComboBox editing control used
            // below.
            grid.CurrentCell = grid.Rows[0].Cells[2];
            grid.BeginEdit(false);
            var editor = (ComboBox)grid.EditingControl;
            editor.SelectedValue = format;
            // Setting SelectedValue from code does not raise SelectionChangeCommitted, which
            // ComboBox raises only for user choices, so the protected handler is invoked by
            // reflection to act as a user's pick.
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { EventArgs.Empty });

            Assert.Equal(format, Data(f)[0].BMP.PixelFormat);
            // stored as resource data: a BMP without the file header
            Assert.Equal(40, BitConverter.ToInt32(Data(f)[0].BitmapData, 0));
            Assert.Equal("Отменить: изменение формата", Button(f, "btn_Undo").Caption);
        }

        /// <summary>Answers the form's next file dialog with the files (Mono's own dialog, driven through its fields).</summary>
        static void AnswerFileDialog(FileDialog dlg, params string[] files)
        {
            // The form found by type name goes unused; the answer is entered through the
            // FileDialog object the program owns, whose private fields drive its dialog.
            Priv.WhenShown("DialogForm", d =>
            {
                // A single name is entered bare; several are each quoted and joined by spaces, as
                // in "a.png" "b.png", for a multi-select open.
                var t = typeof(FileDialog);
                ((ComboBox)t.GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg)).Text =
                    files.Length == 1 ? files[0] : string.Join(" ", files.Select(x => "\"" + x + "\""));
                // Runs the dialog's open/save button handler as if it were clicked, with a null
                // sender.
                t.GetMethod("OnClickOpenSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, new object[] { null, EventArgs.Empty });
            });
        }

        string ImageFile(string name, Color c, int w)
        {
            string file = Path.Combine(dir, name);
            // Disposing the bitmap after Save keeps the PNG file free for the program to open.
            using (var b = Pattern(c, w)) b.Save(file, ImageFormat.Png);
            return file;
        }

        [Fact]
        public void AddImages_FromFiles_GetTheNextIds_AndUndoRemovesThem()
        {
            var f = Start();
            f.Call("OpenFile", SaveCollection(f, Patterns(1, 2)));
            string a = ImageFile("a.png", Color.Red, 12), b = ImageFile("b.png", Color.Blue, 13);

            // Registered before the click, because clicking Add shows the open dialog modally.
            AnswerFileDialog(f.Get<FileDialog>("ofd_Image"), a, b);
            Button(f, "btn_Add").PerformClick();
            // The two new images take the next ids after the last one, 3 and 4.
            Assert.Equal(new[] { 1, 2, 3, 4 }, Data(f).Select(d => d.ID));
            // Widths are sorted because the test does not fix the order in which the two files are
            // added.
            Assert.Equal(new[] { 12, 13 }, Data(f).Skip(2).Select(d => d.BMP.Width).OrderBy(w => w));
            // Focus moves to the first added row, handle 2.
            Assert.Equal(2, View(f).FocusedRowHandle);

            Button(f, "btn_Undo").PerformClick();
            Assert.Equal(new[] { 1, 2 }, Data(f).Select(d => d.ID));
        }

        [Fact]
        public void ReplaceImage_FromAFile_AndUndo()
        {
            var f = Start();
            f.Call("OpenFile", SaveCollection(f, Patterns(1)));
            // The current bitmap instance is kept so the test can check that undo restores that
            // very object.
            var old = Data(f)[0].BMP;
            Select(f, 0);

            AnswerFileDialog(f.Get<FileDialog>("ofd_Image"), ImageFile("a.png", Color.Red, 20));
            Button(f, "btn_Replace").PerformClick();
            Assert.Equal(20, Data(f)[0].BMP.Width);

            Button(f, "btn_Undo").PerformClick();
            // Same checks reference equality, so undo brings back the original bitmap rather than
            // a copy.
            Assert.Same(old, Data(f)[0].BMP);
        }

        [Fact]
        public void ExportImage_WritesABmpFile()
        {
            var f = Start();
            f.Call("OpenFile", SaveCollection(f, Patterns(1)));
            Select(f, 0);
            Button(f, "btn_FormatBW").PerformClick();
            string file = Path.Combine(dir, "x.bmp");

            AnswerFileDialog(f.Get<FileDialog>("sfd_Image"), file);
            Button(f, "btn_Export").PerformClick();
            using (var b = new Bitmap(file))
            {
                Assert.Equal(ImageFormat.Bmp, b.RawFormat);
                // Id 1 is 8 + 1 = 9 px wide, and the exported file keeps the 9×8 size after the
                // black-and-white conversion.
                Assert.Equal(new Size(9, 8), b.Size);
            }
        }

        [Fact]
        public void Delete_RenumbersAndUndoPutsThePatternsBack()
        {
            var f = Start();
            f.Call("OpenFile", SaveCollection(f, Patterns(1, 2, 3, 4)));
            var items = Data(f).ToArray();
            // Rows are selected as 2 and then 0; the delete removes items[0] and items[2] either
            // way.
            Select(f, 2, 0);

            Button(f, "btn_Del").PerformClick();
            Assert.Equal(new[] { items[1], items[3] }, Data(f));
            // The remaining two patterns are renumbered from 1.
            Assert.Equal(new[] { 1, 2 }, Data(f).Select(d => d.ID));

            Button(f, "btn_Undo").PerformClick();
            // Undo puts the same instances back in their old places and gives them their old ids.
            Assert.Equal(items, Data(f));
            Assert.Equal(new[] { 1, 2, 3, 4 }, Data(f).Select(d => d.ID));
        }

        [Fact]
        public void Delete_WithTheFormatEditorOpen_UndoPutsThePatternBackAndKeepsTheHistory()
        {
            var f = Start();
            f.Call("OpenFile", SaveCollection(f, Patterns(1, 2, 3)));
            var items = Data(f).ToArray();
            var grid = f.Get<DataGridView>("grid");
            grid.CurrentCell = grid.Rows[1].Cells[2]; // the click on the row's Формат cell opens its drop-down
            Assert.True(grid.IsCurrentCellInEditMode);
            Select(f, 1);

            Button(f, "btn_Del").PerformClick();
            Assert.False(grid.IsCurrentCellInEditMode); // closed when the rows changed
            Button(f, "btn_Undo").PerformClick();
            // No message box was shown, so the undo finished without an error report.
            Assert.Empty(messages);
            Assert.Equal(items, Data(f));
            Assert.Equal(new[] { 1, 2, 3 }, Data(f).Select(d => d.ID));
            // The grid shows all three rows again, not only the data list.
            Assert.Equal(3, grid.RowCount);
            // The deletion is now on the redo side under its own caption.
            Assert.Equal("Вернуть: удаление штриховок", Button(f, "btn_Redo").Caption);
        }

        [Fact]
        public void MovePattern_TakesTheTargetsPlaceAndUndoMovesItBack()
        {
            var f = Start();
            f.Call("OpenFile", SaveCollection(f, Patterns(1, 2, 3)));
            var items = Data(f).ToArray();

            // MoveImage(source, target) puts items[0] in the target's place and the others shift
            // up, giving original ids 2, 3, 1; the moved pattern's id becomes 3.
            f.Call("MoveImage", items[0], items[2]);
            Assert.Equal(new[] { items[1], items[2], items[0] }, Data(f));
            Assert.Equal(3, items[0].ID);

            Button(f, "btn_Undo").PerformClick();
            Assert.Equal(items, Data(f));
            // Undo also restores id 1 on the same object.
            Assert.Equal(1, items[0].ID);
        }

        [Fact]
        public void Settings_RecentFilesAreKeptBetweenStarts()
        {
            var f = Start();
            string a = SaveCollection(f, Patterns(1), "a.mifp"), b = SaveCollection(f, Patterns(2), "b.mifp");
            // Opening a adds it to the recent list; closing writes the settings under
            // XDG_CONFIG_HOME, which the constructor pointed at the test folder.
            f.Call("OpenFile", a);
            f.Close();
            File.Delete(b);

            var f2 = Start();
            // Each recent entry is a control in the panel, and its Caption is read through Get as
            // a field or a property.
            var labels = f2.Get<Control>("pnl_Recent").Controls.Cast<Control>().ToList();
            // b was saved before a was opened; it is gone, so only a is listed
            Assert.Equal(new[] { "a.mifp" }, labels.Select(l => l.Get<string>("Caption")));
            // The settings file lands in a subfolder of the test folder.
            Assert.True(File.Exists(Path.Combine(dir, "MIDEVIA MAP", "MiFillPatterns.xml")));
        }

        [Fact]
        public void RecentFiles_ReopenedFileMovesToTopIgnoringCase_AndTenAreKept()
        {
            var rf = new fp::MiProfiles.RecentFiles();
            // f0 to f11 are added, each at the top, which is two more than the list keeps.
            for (int i = 0; i < 12; i++) rf.Add("f" + i, true);
            // F3 differs from the stored f3 only in case.
            rf.Add("F3", false);
            // The list is capped at 10 entries.
            Assert.Equal(10, rf.Files.Count);
            // F3 comes first with its new spelling, followed by the newest adds f11, f10 and f9.
            Assert.Equal(new[] { "F3", "f11", "f10", "f9" }, rf.Files.Take(4).Select(x => x.File));
            // The lower-case f3 entry is replaced, not kept beside the new one.
            Assert.DoesNotContain(rf.Files, x => x.File == "f3");
        }

        [Fact]
        public void Closing_WithUnsavedChanges_AsksAndCancelKeepsTheForm()
        {
            var f = Start();
            f.Call("OpenFile", SaveCollection(f, Patterns(1)));
            Select(f, 0);
            Button(f, "btn_FormatBW").PerformClick();

            // This time the save question is answered Cancel.
            XtraMessageBox.Answer = (text, caption, buttons) => { messages.Add(text); return DialogResult.Cancel; };
            f.Close();
            Assert.Equal("Сохранить изменения в коллекции штриховок?", messages.Last());
            Assert.True(f.Visible);

            // No closes the form without saving; this hook does not record the text.
            XtraMessageBox.Answer = (text, caption, buttons) => DialogResult.No;
            f.Close();
            Assert.False(f.Visible);
        }

        [Fact]
        public void OpenMapInfoResources_Win32ResourceCallsFailHere_AndTheDocumentStays()
        {
            var f = Start();
            string file = SaveCollection(f, Patterns(1));
            f.Call("OpenFile", file);
            string dll = Path.Combine(dir, "MIAuxResources.dll");
            // Sixty-four zero bytes are not a loadable library.
            File.WriteAllBytes(dll, new byte[64]);

            Assert.False((bool)f.Call("OpenDll", dll));
            // The single message reported names EntryPointNotFoundException for LoadLibraryEx, the
            // Win32 call that cannot be resolved in this environment.
            Assert.Contains("EntryPointNotFoundException: LoadLibraryEx", messages.Single());
            // The failed open leaves the earlier document in place: the same file name and its one
            // pattern.
            Assert.Equal(file, f.Get<string>("fName"));
            Assert.Single(Data(f));
        }
    }

    /// <summary>"Профили MapInfo": profiles in SQLite, the profile dialog, applying; MapInfo is not installed here.</summary>
    public class MiProfilesTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own folder for the two databases and the source files.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "miprof_" + Guid.NewGuid().ToString("N"));
        readonly List<string> messages = new List<string>();
        /// <summary>
        /// Every connection opened, including those handed to the form, so Dispose can close them
        /// before the folder is deleted.
        /// </summary>
        readonly List<SQLiteConnection> connections = new List<SQLiteConnection>();
        readonly string profilesDb, backupDb;
        /// <summary>
        /// Set by Start and disposed in Dispose; it stays null when a test builds its own form.
        /// </summary>
        ProfilesForm form;

        public MiProfilesTests()
        {
            Directory.CreateDirectory(dir);
            profilesDb = Path.Combine(dir, "MiFillPatterns.sqlite");
            backupDb = Path.Combine(dir, "MiFillBackup.sqlite");
            // One profile whose PEN, MIFP and ICONS hold the one-byte blobs 01, 02 and 03; the
            // rename step checks that PEN keeps 01.
            Exec(profilesDb, "CREATE TABLE MIPROFILES (NAM TEXT PRIMARY KEY NOT NULL, PEN BLOB, MIFP BLOB, ICONS BLOB);" +
                             "INSERT INTO MIPROFILES VALUES ('Зима', X'01', X'02', X'03')");
            // The backup table is keyed by MIFPPATH; its rows mirror into the form's MIBACKUP
            // table checked after applying.
            Exec(backupDb, "CREATE TABLE MIBACKUP (PENPATH TEXT, PEN BLOB, MIFPPATH TEXT PRIMARY KEY NOT NULL, MIFP BLOB, ICONSPATH TEXT, ICONS BLOB)");
            // Answers Yes to every box and records its text.
            XtraMessageBox.Answer = (text, caption, buttons) => { messages.Add(text); return DialogResult.Yes; };
        }

        public void Dispose()
        {
            XtraMessageBox.Answer = null;
            form?.Dispose();
            foreach (var c in connections) c.Dispose();
            // Pooled connections can keep the database files open, so pools are cleared before the
            // folder is deleted.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(dir, true);
        }

        SQLiteConnection Open(string file)
        {
            // SQLite creates a missing file on open, which lets the constructor build both
            // databases from scratch.
            var cn = new SQLiteConnection("Data Source=" + file);
            connections.Add(cn);
            cn.Open();
            return cn;
        }

        void Exec(string file, string sql)
        {
            // The connection stays open until Dispose; only the command is disposed here.
            using (var cmd = Open(file).CreateCommand()) { cmd.CommandText = sql; cmd.ExecuteNonQuery(); }
        }

        /// <summary>
        /// Reads from the profile database only, one object array per row, with blobs as byte
        /// arrays and length() as long.
        /// </summary>
        List<object[]> Rows(string sql)
        {
            var res = new List<object[]>();
            using (var cmd = Open(profilesDb).CreateCommand())
            {
                cmd.CommandText = sql;
                using (var r = cmd.ExecuteReader())
                    while (r.Read()) { var v = new object[r.FieldCount]; r.GetValues(v); res.Add(v); }
            }
            return res;
        }

        /// <summary>Starts the form over the test's databases (in place of the ones in the common application data folder).</summary>
        ProfilesForm Start()
        {
            form = new ProfilesForm();
            // The connections are set before Show, so the form's load code works on the test
            // databases.
            form.Set("cn_profiles", Open(profilesDb));
            form.Set("cn_backup", Open(backupDb));
            form.Show();
            // Waits for the not-found message, which appears once the search for installations has
            // finished; Pump fails the test after 10 s if it never does.
            Priv.Pump(() => messages.Contains("MapInfo не найдено"));
            return form;
        }

        List<string> ProfileItems() { return form.Get<ComboBoxEdit>("cmb_Profile").Properties.Items.Cast<string>().ToList(); }

        [Fact]
        public void Start_LoadsTheProfilesAndFindsNoMapInfo()
        {
            Start();
            // The create entry is always listed after the stored profiles.
            Assert.Equal(new[] { "Зима", "  создать ..." }, ProfileItems());
            Assert.Null(form.Get<GridLookUpEdit>("cmb_MI").EditValue);
            Assert.False(form.Get<SimpleButton>("btn_Apply").Enabled);
        }

        [Fact]
        public void CreateRenameDeleteProfile_AreSavedToTheDatabase()
        {
            Start();
            // The profile sources: a pen file, a pattern collection, and a folder holding one
            // file.
            string pen = Path.Combine(dir, "MAPINFOW.PEN"), mifp = Path.Combine(dir, "a.mifp"), icons = Path.Combine(dir, "CUSTSYMB");
            File.WriteAllBytes(pen, new byte[] { 5, 6 });
            File.WriteAllBytes(mifp, new byte[] { 7 });
            Directory.CreateDirectory(icons);
            File.WriteAllBytes(Path.Combine(icons, "s.bmp"), new byte[] { 8 });

            // Registered before the selection, because choosing the create entry opens the
            // properties dialog modally.
            Priv.WhenShown("FrmProfileProps", d =>
            {
                d.Get<TextEdit>("txt_Title").Text = "Лето";
                d.Get<TextEdit>("txt_Pen").Text = pen;
                d.Get<TextEdit>("txt_Mifp").Text = mifp;
                d.Get<TextEdit>("txt_Icons").Text = icons;
                d.Get<SimpleButton>("btn_OK").PerformClick();
            });
            // The editor's inner ComboBox is the control whose index a user changes.
            var list = form.Get<ComboBoxEdit>("cmb_Profile").Controls.OfType<ComboBox>().Single();
            list.SelectedIndex = list.Items.Count - 1; // the user chooses "  создать ..."
            Assert.NotEqual("  создать ...", form.Get<ComboBoxEdit>("cmb_Profile").EditValue); // the choice is cancelled
            // Only the length of ICONS is read, since the packed folder is checked just for being
            // stored.
            var row = Rows("SELECT NAM, PEN, MIFP, length(ICONS) FROM MIPROFILES WHERE NAM = 'Лето'").Single();
            Assert.Equal(new byte[] { 5, 6 }, row[1]);
            Assert.Equal(new byte[] { 7 }, row[2]);
            Assert.True((long)row[3] > 0);
            // The new profile is listed after the existing one and before the create entry.
            Assert.Equal(new[] { "Зима", "Лето", "  создать ..." }, ProfileItems());

            // renamed, files not chosen again: the stored ones stay
            Priv.WhenShown("FrmProfileProps", d =>
            {
                d.Get<TextEdit>("txt_Title").Text = "Осень";
                d.Get<SimpleButton>("btn_OK").PerformClick();
            });
            // Opens the dialog for the existing profile; only its title changes, to "Осень".
            form.Call("UpdateProfiles", "Зима");
            // PEN still holds the constructor's 01.
            Assert.Equal(new byte[] { 1 }, Rows("SELECT PEN FROM MIPROFILES WHERE NAM = 'Осень'").Single()[0]);

            Priv.WhenShown("FrmProfileProps", d => d.Get<SimpleButton>("btn_Delete").PerformClick());
            // Opens the dialog for "Лето" and clicks Delete; any confirmation gets Yes from the
            // hook.
            form.Call("UpdateProfiles", "Лето");
            Assert.Equal(new[] { "Осень" }, Rows("SELECT NAM FROM MIPROFILES").Select(r => (string)r[0]));
            Assert.Equal(new[] { "Осень", "  создать ..." }, ProfileItems());
        }

        [Fact]
        public void NewProfile_WithoutFiles_IsRefusedAndNothingIsStored()
        {
            Start();
            Priv.WhenShown("FrmProfileProps", d =>
            {
                d.Get<TextEdit>("txt_Title").Text = "Лето";
                // OK with only a title is refused and the dialog stays open, so Cancel then closes
                // it.
                d.Get<SimpleButton>("btn_OK").PerformClick();
                d.Get<SimpleButton>("btn_Cancel").PerformClick();
            });
            // null is wrapped so it travels as one argument; a bare null would bind as the params
            // array itself.
            form.Call("UpdateProfiles", new object[] { null });
            Assert.Contains(messages, m => m.StartsWith("Для нового профиля"));
            // Only the constructor's profile is stored.
            Assert.Single(Rows("SELECT NAM FROM MIPROFILES"));
        }

        [Fact]
        public void ApplyProfile_ResourceFileCannotBeReadHere_NothingIsWrittenOrBackedUp()
        {
            Start();
            string pen = Path.Combine(dir, "MAPINFOW.PEN"), res = Path.Combine(dir, "MIAuxResources.dll");
            File.WriteAllBytes(pen, new byte[] { 9 });
            File.WriteAllBytes(res, new byte[64]);
            var ds = form.Get<DataSet>("dS_MI");
            // Columns in order: ProgID, a true flag, pen file, folder, resource file and title,
            // which stand in for a found installation.
            ds.Tables["MIS"].Rows.Add("MapInfo.Application.1600", true, pen, dir, res, "MapInfo Application 16.0");
            form.Get<GridLookUpEdit>("cmb_MI").EditValue = "MapInfo.Application.1600";
            form.Get<ComboBoxEdit>("cmb_Profile").SelectedItem = "Зима";
            Assert.True(form.Get<SimpleButton>("btn_Apply").Enabled);
            // Cleared so the wait below sees only the message from applying.
            messages.Clear();

            form.Get<SimpleButton>("btn_Apply").PerformClick();
            // The outcome arrives through the message loop, so the test pumps until a message is
            // recorded.
            Priv.Pump(() => messages.Count > 0);
            Assert.Contains("EntryPointNotFoundException: LoadLibraryEx", messages.Single());
            Assert.Equal(new byte[] { 9 }, File.ReadAllBytes(pen));
            // The failed read stops the apply before any file is written or backed up.
            Assert.Equal(0, ds.Tables["MIBACKUP"].Rows.Count);
        }

        [Fact]
        public void SymbolFiles_PackedAndPutBack_ReplaceTheFoldersContents()
        {
            // The helper is found by its full type name, and its methods are static, hence the
            // null instance below.
            var helper = typeof(ProfilesForm).Assembly.GetType("MiProfiles.IconFilesHelper");
            string src = Path.Combine(dir, "src"), dst = Path.Combine(dir, "dst");
            // The source tree has a nested file; the destination holds a stale file and a stale
            // folder to be cleared.
            Directory.CreateDirectory(Path.Combine(src, "sub"));
            File.WriteAllBytes(Path.Combine(src, "a.bmp"), new byte[] { 1, 2 });
            File.WriteAllBytes(Path.Combine(src, "sub", "b.bmp"), new byte[] { 3 });
            Directory.CreateDirectory(Path.Combine(dst, "old"));
            File.WriteAllBytes(Path.Combine(dst, "stale.bmp"), new byte[] { 0 });

            // Packs the whole source tree, subfolders included, into one byte array.
            var data = (byte[])Priv.CallOn(helper, null, "GetFilesData", src);
            // data cut short cannot be read, and the folder is left as it was
            Assert.ThrowsAny<Exception>(() => Priv.CallOn(helper, null, "PutFilesData", dst, data.Take(data.Length / 2).ToArray()));
            Assert.True(File.Exists(Path.Combine(dst, "stale.bmp")) && Directory.Exists(Path.Combine(dst, "old")));
            Priv.CallOn(helper, null, "PutFilesData", dst, data);

            // Relative paths under the destination are compared after sorting.
            Assert.Equal(new[] { "a.bmp", Path.Combine("sub", "b.bmp") },
                Directory.GetFiles(dst, "*", SearchOption.AllDirectories).Select(p => p.Substring(dst.Length + 1)).OrderBy(p => p));
            Assert.Equal(new byte[] { 3 }, File.ReadAllBytes(Path.Combine(dst, "sub", "b.bmp")));
            // The stale folder is removed too, so the contents are replaced and not merged.
            Assert.False(Directory.Exists(Path.Combine(dst, "old")));
        }

        [Theory]
        [InlineData(1000, "mires.dll", "mires.dll")]
        [InlineData(1100, "micore.dll|micoreFNP.dll", "micore.dll")]
        [InlineData(1200, "rtcore.dll", "rtcore.dll")]
        [InlineData(1250, "rtcore.dll", "rtcore.dll")]
        [InlineData(1600, "MIAuxResources.dll|rtcore.dll", "MIAuxResources.dll")]
        [InlineData(1600, "rtcore.dll", null)]
        [InlineData(1100, "micore.dll|micore2.dll", null)]
        public void ResourceFile_IsChosenByVersion(int ver, string files, string expected)
        {
            // Empty files are enough, since only their presence matters; names are separated by |.
            foreach (var f in files.Split('|')) File.WriteAllBytes(Path.Combine(dir, f), new byte[0]);
            var frm = new ProfilesForm();
            try
            {
                // For 1100, micore.dll is chosen when micoreFNP.dll sits beside it, but the lookup
                // fails with micore2.dll instead; for 1600, MIAuxResources.dll wins over
                // rtcore.dll, and rtcore.dll alone fails.
                if (expected == null)
                    Assert.Equal("Не удаётся найти файл штриховок", Assert.ThrowsAny<Exception>(() => frm.Call("GetResourcesDll", dir, ver)).Message);
                else
                    Assert.Equal(Path.Combine(dir, expected), frm.Call("GetResourcesDll", dir, ver));
            }
            finally { frm.Dispose(); }
        }

        [Theory]
        [InlineData("MapInfo.Application.1600", "MapInfo Application 16.0")]
        [InlineData("MapInfo.Runtime.1250", "MapInfo Runtime 12.5")]
        [InlineData("MapInfo.Applicationx64.1700", "MapInfo Application x64 17.0")]
        public void InstallationTitle_IsMadeFromTheProgId(string progId, string title)
        {
            var frm = new ProfilesForm();
            // The word part of the ProgID gives the title's words, with Applicationx64 becoming
            // Application x64; the number gives the version, as in 1600 to 16.0 and 1250 to 12.5.
            try { Assert.Equal(title, frm.Call("GetMiTitle", progId)); }
            finally { frm.Dispose(); }
        }
    }
}
