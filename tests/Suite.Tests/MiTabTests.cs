/*
 * Each test writes a settings file that lists the MiTab plug-in, opens the host form and pumps its
 * message loop, then drives the host model by opening, closing and fronting windows. It then
 * checks MiTab's tab strip and MapBasic dock panel. The constructor sends every message box into
 * `boxes` and snapshots the settings file, and Dispose closes the host before writing that
 * snapshot back. Private members the tests need are reached by reflection: the plug-in's `mb_pnl`
 * field and the tab control's `OnMouseDown`/`OnDragOver`.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using MapInfoHost;
using MiTab;
using RalveVio;
using Xunit;
using Res = SmartPanelsRes.Properties.Resources;

namespace Suite.Tests
{
    /// <summary>The MiTab plug-in as the engine loads it in the stand-in host, driven by the host's window events.</summary>
    public class MiTabTests : IDisposable
    {
        /// <summary>
        /// Timeout given to every settings-file load and save.
        /// </summary>
        static readonly TimeSpan wait = TimeSpan.FromSeconds(5);
        static readonly Guid MiTabUid = new Guid("5505E013-E913-431d-9F87-A48761D445FB");

        /// <summary>
        /// Text of each message box the code under test raised; tests finish by asserting it is
        /// empty, so any unexpected box fails them.
        /// </summary>
        readonly List<string> boxes = new List<string>();
        /// <summary>
        /// Settings file as found before the test, written back in Dispose so one test's settings
        /// never reach the next.
        /// </summary>
        readonly XmlDocument saved;
        FrmHost host;

        public MiTabTests()
        {
            // Answers OK at once instead of showing a modal dialog, so a box cannot block the test
            // thread.
            XtraMessageBox.Answer = (text, caption, buttons) => { boxes.Add(text); return DialogResult.OK; };
            saved = MiHost.LoadSettingsFile(wait);
        }

        public void Dispose()
        {
            // The host is null when Start was never called, and already disposed when a test
            // closed it itself.
            if (host != null && !host.IsDisposed)
                host.Close();
            // Restored only after the host has closed, because closing the host writes settings
            // (the settings theory reads them back after `host.Close`); restoring first would let
            // that write overwrite the snapshot.
            MiHost.SaveSettingsFile(saved, wait);
            XtraMessageBox.Answer = null;
        }

        /// <summary>Settings listing MiTab (with its settings node when given), then MapInfo starts.</summary>
        void Start(string mitabAttributes = null)
        {
            var doc = new XmlDocument();
            // Root, plugins and plugin nodes, with the plugin node's text being the full path of
            // MiTab.dll in the test output directory.
            doc.LoadXml(string.Format("<{0}><{1}><{2}>{3}</{2}></{1}></{0}>", Res.Node_SmartPanels, Res.Node_Plugins, Res.Node_Plugin,
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MiTab.dll")));
            if (mitabAttributes != null)
                doc.DocumentElement.InnerXml += string.Format("<{0}><{1} {2}=\"{3}\" {4}/></{0}>",
                    Res.Node_PluginsData, Res.Node_Plugin, Res.Attribute_UID, MiTabUid, mitabAttributes);
            // The file is saved before the host is created, so the host's start reads this file
            // and not the previous one.
            Assert.True(MiHost.SaveSettingsFile(doc, wait));
            host = new FrmHost();
            host.Show();
            // Gives queued window messages 200 ms to be handled before any assertion runs.
            Pump(200);
        }

        static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            // Runs DoEvents at least once even for 0 ms, then keeps pumping in 10 ms steps until
            // the deadline passes.
            do { Application.DoEvents(); Thread.Sleep(10); } while (DateTime.Now < end);
        }

        static MiXtraTabControl Tabs
        {
            // Single throws when the host container holds no tab control or more than one.
            get { return MiHost.ControlsContainer.OfType<MiXtraTabControl>().Single(); }
        }

        static MiDockPanel MapBasicPanel
        {
            get
            {
                // Reads the private `mb_pnl` field from the plug-in instance registered under
                // MiTabUid.
                return (MiDockPanel)typeof(MiTab.MiTab).GetField("mb_pnl", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(MiHost.Plugins[MiTabUid].Plugin);
            }
        }

        static Form Doc(MbWindow w)
        {
            // Looks up the window's handle in the bridge and casts the result; a non-Form entry
            // throws.
            return (Form)Bridge.Windows[w.Handle];
        }

        [Fact]
        public void Tabs_FollowDocumentWindows()
        {
            Start();
            MiXtraTabControl tab = Tabs;
            MbWindow map = host.Model.OpenWindow(MbModel.WinMapper, "Карта");
            MbWindow list = host.Model.OpenWindow(MbModel.WinBrowser, "Список");
            Pump(50);
            // Pages appear in opening order, and the image index follows the window type: 1 for
            // the map, 2 for the list.
            Assert.Equal(new[] { "Карта", "Список" }, ((TabControl)tab).TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.Equal(new[] { 1, 2 }, ((TabControl)tab).TabPages.Cast<TabPage>().Select(p => p.ImageIndex));
            // The last window opened becomes the selected page.
            Assert.Same(tab.WinIDs[list.Id], tab.SelectedTabPage);
            // The strip shows only while the documents are maximized, and with more than one of them.
            Assert.False(tab.Visible);
            Doc(list).WindowState = FormWindowState.Maximized;
            Assert.True(tab.Visible);

            host.Model.SetFrontWindow(map.Id);
            Pump(50);
            Assert.Same(tab.WinIDs[map.Id], tab.SelectedTabPage);
            // Selection works both ways: fronting a window selects its page, and selecting a page
            // fronts its window.
            tab.SelectedTabPage = tab.WinIDs[list.Id];
            Assert.Equal(list.Id, host.Model.FrontWindow);

            // A title change on the document form renames its page.
            Doc(map).Text = "Карта 2";
            Assert.Equal("Карта 2", tab.WinIDs[map.Id].Text);
            // Closing the map leaves one document, so its page goes and the strip hides again.
            host.Model.CloseWindow(map.Id);
            Assert.Equal(new[] { list.Id }, tab.WinIDs.Keys);
            Assert.False(tab.Visible);
            Assert.Empty(boxes);
        }

        [Fact]
        public void Tabs_DraggedTabGoesBesideTheTabUnderTheCursor()
        {
            Start();
            MiXtraTabControl tab = Tabs;
            MbWindow[] w = { host.Model.OpenWindow(MbModel.WinMapper, "A"), host.Model.OpenWindow(MbModel.WinMapper, "B"),
                host.Model.OpenWindow(MbModel.WinMapper, "C") };
            Doc(w[2]).WindowState = FormWindowState.Maximized;
            Pump(50);
            // Centre of tab i in the tab control's own coordinates.
            Func<int, Point> center = i => { Rectangle r = tab.GetTabRect(i); return new Point(r.X + r.Width / 2, r.Y + r.Height / 2); };
            Action<int, int> drag = (from, to) =>
            {
                // The mouse-down point stays in control coordinates, while the drag-over point is
                // converted to screen coordinates as DragEventArgs carries them.
                Point p = center(from), q = tab.PointToScreen(center(to));
                typeof(MiXtraTabControl).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(tab, new object[] { new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0) });
                typeof(MiXtraTabControl).GetMethod("OnDragOver", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(tab, new object[] { new DragEventArgs(new DataObject(tab), 0, q.X, q.Y, DragDropEffects.Move, DragDropEffects.None) });
            };
            Func<string> order = () => string.Concat(((TabControl)tab).TabPages.Cast<TabPage>().Select(p => p.Text));

            // Trace from ABC: tab 0 (A) dropped on tab 1 gives BAC; then tab 2 (C) dropped on tab
            // 0 (B) gives CBA.
            drag(0, 1);
            Assert.Equal("BAC", order());
            drag(2, 0);
            Assert.Equal("CBA", order());
            // A file dragged in from outside moves no tab.
            typeof(MiXtraTabControl).GetMethod("OnDragOver", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tab, new object[] { new DragEventArgs(
                new DataObject(DataFormats.FileDrop, new[] { "a.tab" }), 0, tab.PointToScreen(center(1)).X, tab.PointToScreen(center(1)).Y, DragDropEffects.Move, DragDropEffects.None) });
            Assert.Equal("CBA", order());
            // The selected page stays selected, and the host's front window with it.
            Assert.Same(tab.WinIDs[w[2].Id], tab.SelectedTabPage);
            Assert.Equal(w[2].Id, host.Model.FrontWindow);
        }

        [Fact]
        public void MapBasicWindow_DockedIntoPanel_ClosingPanelClosesIt()
        {
            Start();
            MiHost.MB.OpenMiWindow(1002);
            Pump(200);
            // Single also asserts that exactly one MapBasic window was opened.
            MbWindow mb = host.Model.Windows.Single(w => w.Type == MbModel.WinMapBasic);
            // No tab: on the first start the panel docks on the right, folded to its caption.
            Assert.Empty(Tabs.WinIDs);
            Assert.Equal(MiDockPanel.MiDockingStyle.Right, MapBasicPanel.Dock);
            Assert.Equal(MiDockPanel.MiDockVisibility.AutoHide, MapBasicPanel.Visibility);
            // The panel's first child hosts the MapBasic form, which is resized to fill it.
            Control inner = MapBasicPanel.Controls[0];
            Assert.Same(inner, Doc(mb).Parent);
            Assert.Equal(inner.Size, Doc(mb).Size);

            // Hiding the panel closes the MapBasic window in the model.
            MapBasicPanel.Visibility = MiDockPanel.MiDockVisibility.Hidden;
            Assert.DoesNotContain(mb, host.Model.Windows);
            Assert.Empty(boxes);
        }

        /// <summary>Whether the window was open and the panel's last state: kept at close, applied at the next start.</summary>
        [Theory]
        [InlineData("True", "0", true, "Visible", "True", "0")]
        [InlineData("True", "7", true, "Visible", "True", "0")]
        [InlineData("False", "2", false, "Hidden", "False", "2")]
        public void MapBasicWindow_SettingsReopenItAtStart(string visible, string old, bool opened, string visibility, string savedVisible, string savedOld)
        {
            // Rows: True/0 opens the window and saves True 0; True/7 opens it but saves 0; False/2
            // leaves it closed and Hidden and saves False 2 unchanged.
            Start(string.Format("mb_visible=\"{0}\" mb_oldvisibility=\"{1}\"", visible, old));
            Assert.Equal(opened, host.Model.Windows.Any(w => w.Type == MbModel.WinMapBasic));
            Assert.Equal(visibility, MapBasicPanel.Visibility.ToString());

            // Closing the host writes the plug-in's settings, which are then read back from the
            // file.
            host.Close();
            XmlNode nd = MiHost.GetPluginSettings(MiHost.LoadSettingsFile(wait), MiTabUid);
            Assert.Equal(savedVisible + " " + savedOld, nd.Attributes["mb_visible"].Value + " " + nd.Attributes["mb_oldvisibility"].Value);
            Assert.Empty(boxes);
        }
    }
}
