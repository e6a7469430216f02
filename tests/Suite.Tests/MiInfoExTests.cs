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
        static readonly TimeSpan wait = TimeSpan.FromSeconds(5);
        readonly List<string> boxes = new List<string>();
        readonly XmlDocument saved;
        FrmHost host;

        public MiInfoExTests()
        {
            XtraMessageBox.Answer = (text, caption, buttons) => { boxes.Add(text); return DialogResult.Yes; };
            saved = MiHost.LoadSettingsFile(wait);
        }

        public void Dispose()
        {
            if (host != null && !host.IsDisposed)
                host.Close();
            MiHost.SaveSettingsFile(saved, wait);
            XtraMessageBox.Answer = null;
        }

        /// <summary>MapInfo starts with the suite's info plug-ins and one open table, "Parcels", in a map window.</summary>
        MbTable Start()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            var doc = new XmlDocument();
            doc.LoadXml(string.Format("<{0}><{1}/></{0}>", Res.Node_SmartPanels, Res.Node_Plugins));
            foreach (string p in new[] { "MiInfoEx.dll", "InfoExtension.dll" })
                doc.DocumentElement[Res.Node_Plugins].AppendChild(doc.CreateElement(Res.Node_Plugin)).InnerText = Path.Combine(dir, p);
            Assert.True(MiHost.SaveSettingsFile(doc, wait));
            host = new FrmHost();
            host.Show();
            var t = new MbTable { Name = "Parcels", Path = "/data/Parcels.TAB" };
            t.Columns.Add(new MbColumn { Name = "NAME", Type = "Char", Width = 20 });
            t.Columns.Add(new MbColumn { Name = "AREA", Type = "Float" });
            t.Columns.Add(new MbColumn { Name = "BUILT", Type = "Date" });
            t.Columns.Add(new MbColumn { Name = "USED", Type = "Logical" });
            t.Rows.Add(new object[] { "Первый", 12.5, new DateTime(2020, 3, 5), true });
            t.Rows.Add(new object[] { "Второй", 0.0, null, false });
            host.Model.Tables.Add(t);
            host.Model.OpenWindow(MbModel.WinMapper, "Parcels Map", "Parcels");
            Pump(200);
            MenuItem(Res.SmartPanelsMenuName, Res.PanelsMenuName, "Информация").PerformClick();
            Pump(100);
            return t;
        }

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

        [Fact]
        public void Debug_Screenshot()
        {
            Start();
            host.Model.Select("Parcels", new[] { 1 }, true);
            Pump(1500);
            using (var bmp = new Bitmap(host.Width, host.Height))
            {
                using (var g = Graphics.FromImage(bmp)) g.CopyFromScreen(host.Location, Point.Empty, host.Size);
                bmp.Save("/tmp/mi/shot1.png");
            }
            File.WriteAllText("/tmp/mi/boxes.txt", string.Join("\n----\n", boxes));
            File.WriteAllLines("/tmp/mi/controls.txt", All(host).Select(c => c.GetType().Name + " " + c.Name + " [" + c.Text + "] " + c.Bounds + " v=" + c.Visible));
        }
    }
}
