// Stand-in for DevExpress.XtraBars.BarManager, Bar, BarDockControl and BarManagerCategory: the manager
// builds one Windows Forms ToolStrip per visible bar (its links in order, right-aligned links at the right end)
// inside the top bar dock control of its form, when its initialisation ends; hiding a bar hides its strip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }

    public class BarManager : Component, ISupportInitialize
    {
        public BarManager() { }
        public BarManager(IContainer container) { container?.Add(this); }

        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarManagerCategory> Categories { get; } = new List<BarManagerCategory>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public Control Form { get; set; }
        public object Images { get; set; }
        public int MaxItemId { get; set; }
        public bool AllowCustomization { get; set; }


        public void BeginInit() { }

        public void EndInit()
        {
            BarDockControl top = DockControls.Find(d => d.Dock == DockStyle.Top);
            if (top == null)
                return;
            top.Controls.Clear();
            var bars = new List<Bar>(Bars);
            bars.Sort((a, b) => b.DockRow.CompareTo(a.DockRow));
            foreach (Bar bar in bars)
                if (bar.DockStyle == BarDockStyle.Top)
                    top.Controls.Add(bar.CreateStrip(this));
        }
    }

    public class BarManagerCategory
    {
        public BarManagerCategory(string name, Guid guid) { Name = name; Guid = guid; }
        public string Name { get; }
        public Guid Guid { get; }
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DisableClose { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public class Bar
    {
        ToolStrip strip;
        bool visible = true;

        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarOptions OptionsBar { get; } = new BarOptions();
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();

        public bool Visible
        {
            get { return visible; }
            set { visible = value; if (strip != null) strip.Visible = value; }
        }

        internal ToolStrip CreateStrip(BarManager manager)
        {
            strip = new ToolStrip { Dock = System.Windows.Forms.DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Text = Text, Visible = visible };
            foreach (LinkPersistInfo info in LinksPersistInfo) {
                if (info.BeginGroup && strip.Items.Count > 0)
                    strip.Items.Add(new ToolStripSeparator());
                ToolStripItem ti = info.Item.CreateToolItem(manager, true);
                if (info.Item.Alignment == BarItemLinkAlignment.Right)
                    ti.Alignment = ToolStripItemAlignment.Right;
                if (info.PaintStyle == BarItemPaintStyle.CaptionGlyph)
                    ti.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                strip.Items.Add(ti);
            }
            return strip;
        }
    }

    /// <summary>The strip of a form side on which the manager puts its bars.</summary>
    public class BarDockControl : Panel
    {
        public BarDockControl() { AutoSize = true; AutoSizeMode = AutoSizeMode.GrowAndShrink; }
        public BarManager Manager { get; set; }
    }
}
