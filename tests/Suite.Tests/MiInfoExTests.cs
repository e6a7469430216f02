using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using MapInfoHost;
using RalveVio;
using Xunit;
using Res = SmartPanelsRes.Properties.Resources;

namespace Suite.Tests
{
    /// <summary>The record info panel (MiInfoEx) and its extension (InfoExtension) in the stand-in host, driven as a user would.</summary>
    public class MiInfoExTests : IDisposable
    {
        /// <summary>
        /// Time limit passed to every settings-file load and save of MiHost.
        /// </summary>
        static readonly TimeSpan wait = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Texts of the message boxes shown during a test, in order; filled by the
        /// XtraMessageBox.Answer hook.
        /// </summary>
        readonly List<string> boxes = new List<string>();
        /// <summary>
        /// The settings file as it was before the test, written back in Dispose.
        /// </summary>
        readonly XmlDocument saved;
        /// <summary>
        /// The host of the running test; null until Start.
        /// </summary>
        FrmHost host;

        public MiInfoExTests()
        {
            // Every message box is answered Yes at once and its text recorded, so no dialog blocks
            // a test.
            XtraMessageBox.Answer = (text, caption, buttons) => { boxes.Add(text); return DialogResult.Yes; };
            saved = MiHost.LoadSettingsFile(wait);
        }

        public void Dispose()
        {
            // A test that never calls Start leaves host null, and a test may already have closed
            // it.
            if (host != null && !host.IsDisposed)
                host.Close();
            // Each test is a MapInfo session of its own, but the plug-in's static events outlive it in this
            // process: items of a closed session (the extension's hider) must not hear the next one.
            foreach (FieldInfo f in typeof(MiInfoEx.MiInfoEx).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
                f.SetValue(null, null);
            // Undoes the plug-in list written by Start and whatever the plug-in saved while
            // closing.
            MiHost.SaveSettingsFile(saved, wait);
            XtraMessageBox.Answer = null;
        }

        /// <summary>MapInfo starts with the suite's info plug-ins and one open table, "Parcels", in a map window.</summary>
        MbTable Start()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            var doc = new XmlDocument();
            // A fresh settings document listing only the two info plug-ins, by full path beside
            // the test assembly, so no other plug-in of the build is loaded.
            doc.LoadXml(string.Format("<{0}><{1}/></{0}>", Res.Node_SmartPanels, Res.Node_Plugins));
            foreach (string p in new[] { "MiInfoEx.dll", "InfoExtension.dll" })
                doc.DocumentElement[Res.Node_Plugins].AppendChild(doc.CreateElement(Res.Node_Plugin)).InnerText = Path.Combine(dir, p);
            // Saved before FrmHost is made, so the host starts with this list.
            Assert.True(MiHost.SaveSettingsFile(doc, wait));
            host = new FrmHost();
            host.Show();
            // Each start gets its own file: the plug-in keeps what it learnt of a table by its file.
            var t = new MbTable { Name = "Parcels", Path = "/data/Parcels" + Guid.NewGuid().ToString("N") + ".TAB" };
            // Columns cover the text, float, date and logical editors; NAME's width of 20 becomes
            // the editor's MaxLength.
            t.Columns.Add(new MbColumn { Name = "NAME", Type = "Char", Width = 20 });
            t.Columns.Add(new MbColumn { Name = "AREA", Type = "Float" });
            t.Columns.Add(new MbColumn { Name = "BUILT", Type = "Date" });
            t.Columns.Add(new MbColumn { Name = "USED", Type = "Logical" });
            // Row 1 has a value in every column; row 2 has a zero area, a null date and false, for
            // the empty-display cases.
            t.Rows.Add(new object[] { "Первый", 12.5, new DateTime(2020, 3, 5), true });
            t.Rows.Add(new object[] { "Второй", 0.0, null, false });
            host.Model.Tables.Add(t);
            // The map window's id is the one the info tool test passes to OnToolButtonEvent.
            host.Model.OpenWindow(MbModel.WinMapper, "Parcels Map", "Parcels");
            Pump(200);
            // Opens the panel through the host's menu bar, one submenu at a time, and pumps so the
            // panel exists before the test goes on.
            MenuItem(Res.SmartPanelsMenuName, Res.PanelsMenuName, "Информация").PerformClick();
            Pump(100);
            return t;
        }

        /// <summary>
        /// Walks the menu bar by item text, one level per string; Single throws when a level has no
        /// match or more than one.
        /// </summary>
        ToolStripMenuItem MenuItem(params string[] path)
        {
            ToolStripItemCollection items = host.MenuBar.Items;
            ToolStripMenuItem item = null;
            foreach (string text in path)
            {
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                items = item.DropDownItems;
            }
            return item;
        }

        /// <summary>
        /// Runs the message loop for at least ms milliseconds, sleeping 10 ms between passes; the
        /// do-while makes at least one pass even for 0.
        /// </summary>
        static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            do { Application.DoEvents(); Thread.Sleep(10); } while (DateTime.Now < end);
        }

        /// <summary>
        /// Depth-first over every descendant control, each parent before its children.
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

        /// <summary>
        /// Reads a string from MiInfoEx's own resources in the current UI culture, so tests find
        /// buttons and menu items by the captions the plug-in itself uses.
        /// </summary>
        static string R(string name)
        {
            return new System.Resources.ResourceManager("MiInfoEx.Properties.Resources", typeof(MiInfoEx.MiInfoEx).Assembly).GetString(name);
        }

        /// <summary>The user selects one row of the table (on the map or in a browser).</summary>
        void Select(int row)
        {
            // Cleared first so that only the given row ends up selected; the pump after lets the
            // panel react before the test looks at it.
            host.Model.ClearSelection();
            host.Model.Select("Parcels", new[] { row }, true);
            Pump(700);
        }

        /// <summary>The info form of the table shown in the panel.</summary>
        LayoutControl Form()
        {
            // The info form is found by its Tag's type name; First throws when no table's form is
            // shown.
            return All(host).OfType<LayoutControl>().First(l => l.Tag != null && l.Tag.GetType().Name == "InfoPage");
        }

        T Editor<T>(string name) where T : Control
        {
            // Editors are found by control name, which in these tests is the column name in lower
            // case.
            return All(Form()).OfType<T>().First(c => c.Name == name);
        }

        /// <summary>A button of the panel's toolbar, by its hint.</summary>
        ToolStripItem Button(string hint)
        {
            // Searches every toolstrip of the host, including one level of drop-down items, for
            // the first item with this tooltip.
            return All(host).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()
                .Concat(t.Items.OfType<ToolStripDropDownItem>().SelectMany(d => d.DropDownItems.Cast<ToolStripItem>())))
                .First(i => i.ToolTipText == hint);
        }

        /// <summary>The form's context menu as the plug-in fills it when the user right-clicks the form.</summary>
        DevExpress.Utils.Menu.DXPopupMenu ContextMenu(string item = null)
        {
            // A right click is simulated by invoking Control.OnMouseUp through reflection. The
            // menu the layout control raises in PopupMenuShowing is caught. With no item, the
            // click lands 1 px in from the left and 2 px above the bottom; with an item, it lands
            // one pixel inside that editor's location. The handler is removed again so later calls
            // do not catch this menu; the result is null if no menu was raised.
            LayoutControl lc = Form();
            DevExpress.Utils.Menu.DXPopupMenu menu = null;
            PopupMenuShowingEventHandler h = (s, e) => menu = e.Menu;
            lc.PopupMenuShowing += h;
            Point pt = item == null ? new Point(1, lc.Height - 2) : Editor<Control>(item).Location;
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(lc, new object[] { new MouseEventArgs(MouseButtons.Right, 1, pt.X + 1, pt.Y + 1, 0) });
            lc.PopupMenuShowing -= h;
            return menu;
        }

        static void Click(DevExpress.Utils.Menu.DXPopupMenu menu, string caption)
        {
            // Runs the first item with this caption and pumps so the command's effects are
            // visible.
            menu.Items.Cast<DevExpress.Utils.Menu.DXMenuItem>().First(i => i.Caption == caption).OnClick();
            Pump(200);
        }

        /// <summary>The user types into an editor of the form and leaves it.</summary>
        void Type(string name, string text)
        {
            var editor = Editor<TextEdit>(name);
            editor.Focus();
            editor.Text = text;
            // Moving focus to the used check box is the leave the summary means; callers check the
            // row only after it.
            Editor<CheckEdit>("used").Focus();
            Pump(200);
        }

        [Fact]
        public void SelectedRow_IsShownInTheFormOfItsTable()
        {
            MbTable t = Start();
            Select(1);
            // Exactly one layout group sits in a tabbed group, and its title is the table name.
            Assert.Equal("Parcels", All(host).OfType<LayoutControl>().SelectMany(l => l.Items).OfType<LayoutControlGroup>().Single(g => g.ParentTabbedGroup != null).Text);
            Assert.Equal("Первый", Editor<TextEdit>("name").EditValue);
            // EditValue keeps the column's type: a double for the Float column, a DateTime for the
            // Date column.
            Assert.Equal(12.5, Editor<TextEdit>("area").EditValue);
            Assert.Equal(new DateTime(2020, 3, 5), Editor<TextEdit>("built").EditValue);
            Assert.True(Editor<CheckEdit>("used").Checked);

            Select(2);
            Assert.Equal("Второй", Editor<TextEdit>("name").Text);
            Assert.Equal("", Editor<TextEdit>("area").Text);   // zero is not shown
            // A null date is shown as empty text.
            Assert.Equal("", Editor<TextEdit>("built").Text);
            Assert.False(Editor<CheckEdit>("used").Checked);

            host.Model.ClearSelection();
            Pump(800);
            // With no selection, no group is left in a tabbed group.
            Assert.Empty(All(host).OfType<LayoutControl>().SelectMany(l => l.Items).OfType<LayoutControlGroup>().Where(g => g.ParentTabbedGroup != null));
        }

        [Fact]
        public void InfoTool_ClickOnTheMap_SelectsAndShowsTheObjectThere()
        {
            MbTable t = Start();
            host.Model.ObjectPoints["Parcels"] = new Dictionary<int, PointF> { { 1, new PointF(10, 10) }, { 2, new PointF(50, 60) } };
            Button(R("btnInfoText")).PerformClick();
            // Pressing the info button pushes a tool in the host.
            Assert.True(host.ToolPushed);

            // A click at (52,58) through the tool callback, near row 2, must select row 2 and show
            // it.
            NetClass.OnToolButtonEvent(host.Model.Windows[0].Id, 52, 58);
            Pump(700);
            Assert.Equal(new[] { 2 }, host.Model.Selection);
            Assert.Equal("Второй", Editor<TextEdit>("name").Text);
        }

        [Fact]
        public void EditMode_TypedValuesAreWrittenToTheRow()
        {
            MbTable t = Start();
            Select(1);
            // Editors are read-only until the edit-mode button is pressed.
            Assert.True(Editor<TextEdit>("name").Properties.ReadOnly);
            Button(R("btnAllowEditText")).PerformClick();
            Assert.False(Editor<TextEdit>("name").Properties.ReadOnly);

            // A value with quotes and Cyrillic letters must reach the row unchanged.
            Type("name", "Дом \"У реки\"");
            Assert.Equal("Дом \"У реки\"", t.Rows[0][0]);
            // The date is typed in the current culture's short format and must come back as a
            // DateTime.
            Type("built", new DateTime(2021, 12, 31).ToString("d"));
            Assert.Equal(new DateTime(2021, 12, 31), t.Rows[0][2]);
            Type("area", "");
            Assert.Equal(0.0, t.Rows[0][1]);   // an emptied number is written as 0
            // The check box is written on its own change, without leaving it.
            Editor<CheckEdit>("used").Checked = false;
            Pump(100);
            Assert.Equal(false, t.Rows[0][3]);

            // The edit mode is kept in the plug-in's settings for the next session.
            host.Close();
            // Closing must show no message box.
            Assert.Empty(boxes);
            XmlDocument doc = MiHost.LoadSettingsFile(wait);
            // The plug-in's entry under the plug-ins data node, found by its UID attribute, keeps
            // the edit mode as the string True.
            Assert.Equal("True", doc.SelectSingleNode(string.Format("{0}/{1}/{2}[@{3}='4a3d7fc1-507a-4ceb-ae02-10118f030635']/@editmode",
                Res.Node_SmartPanels, Res.Node_PluginsData, Res.Node_Plugin, Res.Attribute_UID)).Value);
        }

        /// <summary>Opens the form's customization window from its context menu.</summary>
        Form Customize()
        {
            Click(ContextMenu(), R("menuFormCustomize"));
            // Last takes the newest Customization form when several are open.
            return Application.OpenForms.Cast<Form>().Last(f => f.GetType().Name == "Customization");
        }

        /// <summary>Selects an item's node in the customization tree; gives what the property grid shows.</summary>
        static object SelectInTree(Form customization, string text)
        {
            // Finds the node by text anywhere in the tree; after selecting it, the property grid
            // shows that item's wrapper, which callers cast and change.
            var tree = All(customization).OfType<DevExpress.XtraLayout.Customization.Controls.LayoutTreeView>().Single();
            tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Text == text);
            Pump(100);
            return All(customization).OfType<PropertyGrid>().Single().SelectedObject;
        }

        /// <summary>
        /// Depth-first over all tree nodes, parents before children.
        /// </summary>
        static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode inner in Nodes(n.Nodes))
                    yield return inner;
            }
        }

        [Fact]
        public void DefaultForm_EditorsFollowTheColumnTypes()
        {
            MbTable t = Start();
            // Three columns are added after Start, with a value appended to each row; the form is
            // built for them at the next Select. Integer values are given as long (3L).
            t.Columns.Add(new MbColumn { Name = "MI_PRINX", Type = "Decimal" });
            t.Columns.Add(new MbColumn { Name = "PRICE", Type = "Decimal", Width = 8, Decimals = 2 });
            t.Columns.Add(new MbColumn { Name = "FLOORS", Type = "Integer" });
            for (int i = 0; i < t.Rows.Count; i++)
                t.Rows[i] = t.Rows[i].Concat(new object[] { 1m, 1234.5m, 3L }).ToArray();
            Select(1);

            // Only always-visible items are listed: MI_PRINX stays hidden, the new Decimal and
            // Integer columns follow the first four, and texts are the column names with only the
            // first letter upper case.
            Assert.Equal(new[] { "Name", "Area", "Built", "Used", "Price", "Floors" },
                Form().Root.Items.Where(i => i.Visibility == DevExpress.XtraLayout.Utils.LayoutVisibility.Always).Select(i => i.Text));
            Assert.True(Form().Items.FindByName("mi_prinx").IsHidden);
            Assert.Equal(20, Editor<TextEdit>("name").Properties.MaxLength);
            Assert.Equal(3L, Editor<TextEdit>("floors").EditValue);
            Assert.Equal(1234.5m, Editor<TextEdit>("price").EditValue);
            // A Decimal of width 8 with 2 decimals: 8 - 2 - 1 leaves 5 integer digits, or 4 after
            // a minus sign, and an optional separator with up to 2 decimals.
            Assert.Equal("(\\d{1,5}|-\\d{1,4})(\\R.|\\R.\\d{1,2})?", Editor<TextEdit>("price").Properties.Mask.EditMask);
            // A Logical column gets a CheckEdit as its layout item's control.
            Assert.IsType<CheckEdit>(((LayoutControlItem)Form().Items.FindByName("used")).Control);
            // a mask wrapped for the grid keeps its own options
            var mask = new DevExpress.XtraEditors.Mask.MaskProperties { PlaceHolder = '#' };
            new LayoutPropertyControl.MyMask(mask);
            Assert.Equal('#', mask.PlaceHolder);
        }

        [Fact]
        public void Customization_ContextMenuAndPropertyGrid()
        {
            Start();
            Select(1);
            var menu = ContextMenu();
            // The menu lists seven commands in this order: customize, clear, load, save and clear
            // of table metadata, then load and save of a file.
            Assert.Equal(new[] { R("menuFormCustomize"), R("menuFormClear"), R("menuFormLoadMeta"), R("menuFormSaveMeta"), R("menuFormClearMeta"), R("menuFormLoadFile"), R("menuFormSaveFile") },
                menu.Items.Cast<DevExpress.Utils.Menu.DXMenuItem>().Select(i => i.Caption));
            // The licence library answers "limited mode": the layout commands are there but disabled.
            Assert.All(menu.Items.Cast<DevExpress.Utils.Menu.DXMenuItem>().Skip(1), i => Assert.False(i.Enabled));

            Form customization = Customize();
            var wrapper = (LayoutPropertyControl.LayoutItemWrapper)SelectInTree(customization, "Area");
            Assert.Equal("area", wrapper.Name);
            // Setting Text through the type descriptor, as the property grid does, renames the
            // layout item at once.
            TypeDescriptor.GetProperties(wrapper)["Text"].SetValue(wrapper, "Площадь");
            Assert.Equal("Площадь", Form().Items.FindByName("area").Text);

            // In customization the menu of a field offers its default format (for its column's type).
            wrapper.TextDisplayFormat.FormatString = "0.000";
            Click(ContextMenu("area"), R("menuFormDefaultFormat"));
            // For the Float column the default format is #,##0.##, replacing 0.000; the renamed
            // text is kept.
            Assert.Equal("#,##0.##", wrapper.TextDisplayFormat.FormatString);
            Assert.Equal("Площадь", Form().Items.FindByName("area").Text);
            // Hide Item is a caption of the layout control's own customization menu, not a plug-in
            // resource.
            Click(ContextMenu("built"), "Hide Item");
            Assert.True(Form().Items.FindByName("built").IsHidden);
            customization.Close();
            // Customization must show no message box.
            Assert.Empty(boxes);
        }

        /// <summary>Which properties the grid shows for a field with the given editor settings.</summary>
        [Theory]
        [InlineData(LayoutPropertyControl.EditorType.TableCombo, LayoutPropertyControl.MiTableType.DataBase, true, true)]
        [InlineData(LayoutPropertyControl.EditorType.TableCombo, LayoutPropertyControl.MiTableType.MapInfo, true, false)]
        [InlineData(LayoutPropertyControl.EditorType.TableCombo, LayoutPropertyControl.MiTableType.DataBase, false, false)]
        [InlineData(LayoutPropertyControl.EditorType.Text, LayoutPropertyControl.MiTableType.DataBase, true, false)]
        public void PropertyGrid_StyleColumnOnlyForDatabaseCombosCopyingStyle(LayoutPropertyControl.EditorType type, LayoutPropertyControl.MiTableType table, bool copy, bool shown)
        {
            Start();
            Select(1);
            // The layout item's Tag holds its wrapper, the same object the property grid edits.
            var wrapper = (LayoutPropertyControl.LayoutItemWrapper)Form().Items.FindByName("name").Tag;
            wrapper.EditorType = type;
            wrapper.MiTableType = table;
            wrapper.MiCopyStyle = copy;
            // MiCol_Style is shown only for a TableCombo on a DataBase table with MiCopyStyle set;
            // each other row changes one of these and hides it.
            Assert.Equal(shown, TypeDescriptor.GetProperties(wrapper)["MiCol_Style"] != null);
        }

        [Fact]
        public void LayoutInTableMetadata_SavedRestoredCleared()
        {
            MbTable t = Start();
            Select(1);
            Form customization = Customize();
            ((LayoutPropertyControl.LayoutItemWrapper)SelectInTree(customization, "Area")).Text = "Площадь";
            Click(ContextMenu("built"), "Hide Item");
            customization.Close();

            Click(ContextMenu(), R("menuFormSaveMeta"));
            // Metadata keys come from the plug-in's resources; the controls entry lists fields by
            // name, the form entry keeps their texts.
            Assert.Contains("<Name>area</Name>", t.Meta[R("ControlsMetaPath")]);
            Assert.Contains("Площадь", t.Meta[R("FormMetaPath")]);

            // Refreshing forgets the form: it is made again from the table's metadata.
            Button(R("btnUpdateDataText")).PerformClick();
            Pump(200);
            Assert.Equal("Площадь", Form().Items.FindByName("area").Text);
            Assert.True(Form().Items.FindByName("built").IsHidden);
            // The row's data is shown again after the rebuild.
            Assert.Equal("Первый", Editor<TextEdit>("name").Text);

            Click(ContextMenu(), R("menuFormClearMeta"));
            // Clearing metadata removes both keys; clearing the form rebuilds the default, with
            // the column name as text and no hidden field.
            Assert.False(t.Meta.ContainsKey(R("ControlsMetaPath")) || t.Meta.ContainsKey(R("FormMetaPath")));
            Click(ContextMenu(), R("menuFormClear"));
            Assert.Equal("Area", Form().Items.FindByName("area").Text);
            Assert.False(Form().Items.FindByName("built").IsHidden);
            // Only the two clear commands showed a message box, in this order.
            Assert.Equal(new[] { R("msgClearMeta"), R("msgClearForm") }, boxes);
        }

        /// <summary>Answers the next file dialog (Mono's dialog form) with a file name.</summary>
        static void AnswerFileDialog(string file)
        {
            // Polls every 100 ms for a visible form whose type is named DialogForm. When one is
            // found, it stops, writes the name into the first enabled drop-down combo box and
            // presses the button whose text contains Save or Open. It is started before the
            // command that opens the dialog; the modal dialog runs its own message loop, in which
            // this timer still ticks.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.GetType().Name == "DialogForm");
                if (f == null)
                    return;
                timer.Stop();
                All(f).OfType<ComboBox>().First(c => c.Enabled && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                All(f).OfType<Button>().First(b => b.Text.Contains("Save") || b.Text.Contains("Open")).PerformClick();
            };
            timer.Start();
        }

        [Fact]
        public void LayoutInFile_SavedAndLoaded()
        {
            Start();
            Select(1);
            Form customization = Customize();
            ((LayoutPropertyControl.LayoutItemWrapper)SelectInTree(customization, "Area")).Text = "Площадь";
            customization.Close();
            // A unique temp file, deleted in finally even when an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), "miinfoex" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                AnswerFileDialog(file);
                Click(ContextMenu(), R("menuFormSaveFile"));
                var doc = new XmlDocument();
                doc.Load(file);
                // The saved file's root element is SmartPanelsMiInfoEx, with a controls element
                // inside.
                Assert.Equal("SmartPanelsMiInfoEx", doc.DocumentElement.Name);
                Assert.NotNull(doc.DocumentElement["controls"]);

                Click(ContextMenu(), R("menuFormClear"));
                // Clear brings back the default text; loading the file restores the renamed text,
                // and the row's data stays shown.
                Assert.Equal("Area", Form().Items.FindByName("area").Text);
                AnswerFileDialog(file);
                Click(ContextMenu(), R("menuFormLoadFile"));
                Assert.Equal("Площадь", Form().Items.FindByName("area").Text);
                Assert.Equal("Первый", Editor<TextEdit>("name").Text);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TableColumnsChanged_FormFollowsThem()
        {
            MbTable t = Start();
            Select(1);
            // AREA (index 1) is removed and NOTE added; rows are rebuilt to match: name, built,
            // used, then the note.
            t.Columns.RemoveAt(1);
            t.Columns.Add(new MbColumn { Name = "NOTE", Type = "Char", Width = 50 });
            for (int i = 0; i < t.Rows.Count; i++)
                t.Rows[i] = new[] { t.Rows[i][0], t.Rows[i][2], t.Rows[i][3], "заметка" };
            Form customization = Customize();
            var panel = All(customization).OfType<DevExpress.XtraLayout.Customization.Controls.ButtonsPanel>().Single();
            // The licence library answers "limited mode", so the button is disabled: its command is run.
            Assert.False(panel.SaveLayoutButton.Enabled);
            // Invoked with the panel as sender, the way a click would raise the handler.
            panel.GetType().GetMethod("OnSaveLayoutButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { panel, EventArgs.Empty });
            customization.Close();

            // After saving, the removed column's item is gone and the new column's item is added
            // hidden.
            Assert.Null(Form().Items.FindByName("area"));
            Assert.True(Form().Items.FindByName("note").IsHidden);
        }

        [Fact]
        public void TabOrder_SetAcrossTheForm()
        {
            Start();
            Select(1);
            // Tab indexes are set out of order first (name 3, used 0); the set-tabs button must
            // renumber them 0 to 3 in form order.
            Editor<TextEdit>("name").TabIndex = 3;
            Editor<CheckEdit>("used").TabIndex = 0;
            Form customization = Customize();
            var panel = All(customization).OfType<DevExpress.XtraLayout.Customization.Controls.ButtonsPanel>().Single();
            ((Button)((LayoutControlItem)All(panel).OfType<LayoutControl>().Single().Items.FindByName("lci_SetTabs")).Control).PerformClick();
            customization.Close();
            Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { "name", "area", "built", "used" }.Select(n => Editor<Control>(n).TabIndex));
        }

        [Fact]
        public void Dictionaries_TableComboFilledAndRefreshed_KeyWritten()
        {
            MbTable t = Start();
            // A second table, Kinds, serves as the dictionary, and row 1's NAME is set to the key
            // H.
            var dict = new MbTable { Name = "Kinds", Path = "/data/Kinds.TAB" };
            dict.Columns.Add(new MbColumn { Name = "CODE", Type = "Char", Width = 5 });
            dict.Columns.Add(new MbColumn { Name = "TITLE", Type = "Char", Width = 30 });
            dict.Rows.Add(new object[] { "H", "Дом" });
            host.Model.Tables.Add(dict);
            t.Rows[0][0] = "H";
            Select(1);
            var wrapper = (LayoutPropertyControl.LayoutItemWrapper)Form().Items.FindByName("name").Tag;
            // The name field becomes a combo showing TITLE for the row's CODE; Select is called
            // again so the form uses the new settings.
            wrapper.EditorType = LayoutPropertyControl.EditorType.TableCombo;
            wrapper.MiTableName = "Kinds";
            wrapper.MiCol_Val = "TITLE";
            wrapper.MiCol_Key = "CODE";
            Select(1);
            var combo = Editor<ComboBoxEdit>("name");
            Assert.Equal("Дом", combo.Text);

            dict.Rows.Add(new object[] { "G", "Гараж" });
            Button(R("btnUpdateDicsText")).PerformClick();
            // After G is added and the dictionaries refreshed, items are sorted by text: Гараж
            // before Дом.
            Assert.Equal(new[] { "Гараж", "Дом" }, combo.Properties.Items.Cast<object>().Select(o => o.ToString()));

            Select(1);
            Assert.Equal("Дом", combo.Text);
            Button(R("btnAllowEditText")).PerformClick();
            // Index 0 is Гараж, whose key G must be written to the row.
            combo.Controls.OfType<ComboBox>().Single().SelectedIndex = 0;   // as the user picks it
            Pump(100);
            Assert.Equal("G", t.Rows[0][0]);

            // The value column as key and sort column too: the list is the values, sorted.
            wrapper.MiCol_Key = "TITLE";
            wrapper.MiCol_Sort = "TITLE";
            // Changing the wrapper's columns refills the list without another Select.
            Assert.Equal(new[] { "Гараж", "Дом" }, combo.Properties.Items.Cast<object>().Select(o => o.ToString()));
        }

        [Fact]
        public void ExtensionItem_HidesColumnsByCondition_KeptWithTheLayout()
        {
            MbTable t = Start();
            Select(1);
            Form customization = Customize();
            var tree = All(customization).OfType<DevExpress.XtraLayout.Customization.Controls.LayoutTreeView>().Single();
            // The item type that InfoExtension registers waits among the hidden items, shown in the grid with its settings
            // (a null there ended the host); a double click puts one on the form.
            Assert.IsType<InfoExtension.HiderWrapper>(((LayoutPropertyControl.ExternalInvisibleItemWrapper)SelectInTree(customization, "Скрытие колонок")).ExtControl);
            // A double click on the type's node, raised through TreeView.OnNodeMouseDoubleClick,
            // adds one item of that type to the form.
            TreeNode type = Nodes(tree.Nodes).Single(n => n.Text == "Скрытие колонок");
            typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(type, MouseButtons.Left, 2, 0, 0) });
            var item = Form().Root.Items.OfType<MiInfoEx.MiInfoEx.CreateItemsEventArgs.FixedItemBase>().Single();
            var hider = (InfoExtension.HiderWrapper)((LayoutPropertyControl.ExternalInvisibleItemWrapper)SelectInTree(customization, item.Name)).ExtControl;
            // The condition reads the used column: row 1 (used true) must hide area and built, row
            // 2 (used false) must not.
            hider.Cols = "area, built";
            hider.ExprCols = "used";
            hider.Expr = "'#1' = 'T'";
            customization.Close();

            Select(1);
            Assert.Equal(DevExpress.XtraLayout.Utils.LayoutVisibility.Never, Form().Items.FindByName("area").Visibility);
            Assert.Equal(DevExpress.XtraLayout.Utils.LayoutVisibility.Never, Form().Items.FindByName("built").Visibility);
            Select(2);
            Assert.Equal(DevExpress.XtraLayout.Utils.LayoutVisibility.Always, Form().Items.FindByName("area").Visibility);

            Select(1);
            Click(ContextMenu(), R("menuFormSaveMeta"));
            Assert.DoesNotContain("Never", t.Meta[R("FormMetaPath")]);   // saved shown, hidden again after
            // Saving leaves the hider's effect on the shown form.
            Assert.Equal(DevExpress.XtraLayout.Utils.LayoutVisibility.Never, Form().Items.FindByName("area").Visibility);
            Button(R("btnUpdateDataText")).PerformClick();
            Pump(200);
            // After a rebuild from metadata, the hider item is back and hides area again.
            Assert.Equal(DevExpress.XtraLayout.Utils.LayoutVisibility.Never, Form().Items.FindByName("area").Visibility);
            Assert.Empty(boxes);
        }

        [Fact]
        public void SimpleCombo_ShowsTheValueOfTheKey_WritesTheKeyOfThePickedValue()
        {
            MbTable t = Start();
            t.Rows[0][0] = "H";
            Select(1);
            var wrapper = (LayoutPropertyControl.LayoutItemWrapper)Form().Items.FindByName("name").Tag;
            wrapper.EditorType = LayoutPropertyControl.EditorType.SimpleCombo;
            wrapper.VirtualTableUseKeys = true;
            // Values is read, given rows of number, shown value and key, then assigned back so the
            // wrapper takes them.
            var values = wrapper.VirtualTableData.Values;
            values.Rows.Add(1, "Дом", "H");
            values.Rows.Add(2, "Гараж", "G");
            wrapper.VirtualTableData.Values = values;
            Select(1);
            var combo = Editor<ComboBoxEdit>("name");
            Assert.Equal("Дом", combo.Text);

            Button(R("btnAllowEditText")).PerformClick();
            // IndexOf uses a ComboDataKey with an empty first argument and key G, so equality must
            // match on G alone.
            combo.Controls.OfType<ComboBox>().Single().SelectedIndex = combo.Properties.Items.IndexOf(new LayoutPropertyControl.ComboDataKey("", "G", null));
            Pump(100);
            Assert.Equal("G", t.Rows[0][0]);
        }

        [Fact]
        public void FieldFormat_ChangedAfterTheLayoutIsRestored_ReachesTheEditor()
        {
            MbTable t = Start();
            Select(1);
            // The layout is saved and rebuilt from metadata before the format is changed on the
            // restored item's wrapper.
            Click(ContextMenu(), R("menuFormSaveMeta"));
            Button(R("btnUpdateDataText")).PerformClick();
            Pump(200);
            var wrapper = (LayoutPropertyControl.LayoutItemWrapper)Form().Items.FindByName("area").Tag;
            wrapper.TextDisplayFormat.FormatString = "0.000";
            Select(1);
            // 12.5 is written with three decimals in the current culture's separator.
            Assert.Equal(12.5.ToString("0.000"), Editor<TextEdit>("area").Text);
        }

        /// <summary>Typed text becomes a value of the field's type (in the user's culture).</summary>
        [Theory]
        [InlineData(LayoutPropertyControl.FieldType.Integer, "1 234", 1234L)]
        [InlineData(LayoutPropertyControl.FieldType.Float, "12,5", 12.5)]
        [InlineData(LayoutPropertyControl.FieldType.Logical, "true", true)]
        [InlineData(LayoutPropertyControl.FieldType.Integer, "abc", "abc")]
        public void TextEditor_ParsesTypedTextByFieldType(LayoutPropertyControl.FieldType type, string text, object value)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // ru-RU with a space as group separator: "1 234" gives the long 1234 and "12,5" gives
            // 12.5. Text that does not parse stays a string, and the culture is restored in
            // finally.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU") { NumberFormat = { NumberGroupSeparator = " " } };
            try
            {
                var editor = new LayoutPropertyControl.MyTextEditor { FieldType = type };
                editor.Editor.Text = text;
                Assert.Equal(value, editor.Editor.EditValue);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>Dictionary items sort numbers as numbers, before dates, and dates as dates.</summary>
        [Theory]
        [InlineData("9", "10", -1)]
        [InlineData("2", "01.01.2020", -1)]
        [InlineData("01.02.2020", "2", 1)]
        [InlineData("b", "a", 1)]
        [InlineData("(b)", "2", 1)]
        public void ComboItems_OrderBySortKey(string a, string b, int sign)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // Under ru-RU, 01.01.2020 reads as a date: 9 sorts before 10 as numbers, a number
            // sorts before a date, and "(b)" sorts after "2".
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
            try
            {
                Assert.Equal(sign, Math.Sign(new LayoutPropertyControl.ComboDataVal(a, a).CompareTo(new LayoutPropertyControl.ComboDataVal(b, b))));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
