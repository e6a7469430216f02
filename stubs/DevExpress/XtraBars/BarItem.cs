// Stand-in for DevExpress.XtraBars.BarItem, BarButtonItem, BarSubItem, BarEditItem, BarItemLink, LinkPersistInfo
// and ItemClickEventArgs: each link of an item becomes a Windows Forms ToolStrip item (a button on a bar, a menu
// item in a popup or submenu) that follows the item's Enabled/Visibility and raises its ItemClick.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarLinkUserDefines { None, Caption, Glyph, PaintStyle }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }

    public class BarItemImageOptions
    {
        public int ImageIndex { get; set; } = -1;
    }

    public class BarItemLink
    {
        internal BarItemLink(BarItem item, ToolStripItem toolItem) { Item = item; ToolItem = toolItem; }
        public BarItem Item { get; }
        internal ToolStripItem ToolItem { get; }

        public void Focus()
        {
            var host = ToolItem as ToolStripControlHost;
            if (host != null)
                host.Control.Focus();
            else
                ToolItem.Select();
        }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle)
        {
            Item = item;
            PaintStyle = paintStyle;
        }

        public BarItem Item { get; }
        public bool BeginGroup { get; }
        public BarItemPaintStyle PaintStyle { get; }
    }

    public class BarItem : System.ComponentModel.Component
    {
        bool enabled = true;
        BarItemVisibility visibility;

        public string Caption { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public string Hint { get; set; }
        public string Description { get; set; }
        public Guid CategoryGuid { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public BarItemImageOptions ImageOptions { get; } = new BarItemImageOptions();
        public int ImageIndex { get { return ImageOptions.ImageIndex; } set { ImageOptions.ImageIndex = value; } }
        public KeyShortcut ItemShortcut { get; set; }
        public List<BarItemLink> Links { get; } = new List<BarItemLink>();

        public event ItemClickEventHandler ItemClick;

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; foreach (BarItemLink l in Links) l.ToolItem.Enabled = value; }
        }

        public BarItemVisibility Visibility
        {
            get { return visibility; }
            set { visibility = value; foreach (BarItemLink l in Links) l.ToolItem.Available = value != BarItemVisibility.Never; }
        }

        public void PerformClick() { OnClick(Links.Count > 0 ? Links[0] : null); }

        internal void OnClick(BarItemLink link) { ItemClick?.Invoke(this, new ItemClickEventArgs(this, link)); }

        /// <summary>A new Windows Forms item for one more link of this item (on a bar or in a menu).</summary>
        internal ToolStripItem CreateToolItem(BarManager manager, bool onBar)
        {
            ToolStripItem ti = CreateToolItemCore(manager, onBar);
            ti.Text = Caption;
            ti.ToolTipText = Hint ?? Caption;
            ti.Image = manager?.GetImage(ImageIndex);
            if (onBar && ti.Image != null && !(this is BarSubItem))
                ti.DisplayStyle = ToolStripItemDisplayStyle.Image;
            ti.Enabled = enabled;
            ti.Available = visibility != BarItemVisibility.Never;
            var link = new BarItemLink(this, ti);
            Links.Add(link);
            ti.Click += (s, e) => OnClick(link);
            return ti;
        }

        internal virtual ToolStripItem CreateToolItemCore(BarManager manager, bool onBar)
        {
            return onBar ? (ToolStripItem)new ToolStripButton() : new ToolStripMenuItem();
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    public class BarSubItem : BarItem
    {
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();

        internal override ToolStripItem CreateToolItemCore(BarManager manager, bool onBar)
        {
            ToolStripDropDownItem ti = onBar ? (ToolStripDropDownItem)new ToolStripDropDownButton() : new ToolStripMenuItem();
            PopupMenu.AddLinks(ti.DropDownItems, LinksPersistInfo, manager);
            return ti;
        }
    }

    public class BarEditItem : BarItem
    {
        public RepositoryItem Edit { get; set; }
        public bool AutoFillWidth { get; set; }

        internal override ToolStripItem CreateToolItemCore(BarManager manager, bool onBar)
        {
            var box = new ToolStripTextBox { AutoSize = !AutoFillWidth, Width = 200 };
            (Edit as RepositoryItemButtonEdit)?.Attach(box.TextBox);
            return box;
        }
    }
}
