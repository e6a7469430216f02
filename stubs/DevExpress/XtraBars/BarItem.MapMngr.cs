// Stand-in for the DevExpress.XtraBars members that MapMngr's bars and popup menus use: the bar manager made in a
// container with its items, categories and repository items; a bar's designer links (LinkPersistInfo) and
// visibility; an item's category, visibility and image options; sub-items shown as submenus in a popup menu; an
// edit item (a text box on a bar); the bar manager and designer links of a popup menu; focusing a link.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarLinkUserDefines { None, Caption, Glyph, PaintStyle }

    public partial class BarManager
    {
        public BarManager(IContainer container) : this() { container?.Add(this); }

        public List<BarManagerCategory> Categories { get; } = new List<BarManagerCategory>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
    }

    public class BarManagerCategory
    {
        public BarManagerCategory(string name, Guid guid) { Name = name; Guid = guid; }
        public string Name { get; }
        public Guid Guid { get; }
    }

    public partial class BarDockControl
    {
        public BarManager Manager { get; set; }
    }

    public partial class OptionsBar
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DisableClose { get; set; }
    }

    public partial class Bar
    {
        bool visible = true;

        /// <summary>The designer's links of the bar's items.</summary>
        public LinkPersistInfoCollection LinksPersistInfo { get { return new LinkPersistInfoCollection(ItemLinks); } }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Manager?.Rebuild(); }
        }
    }

    public class BarItemImageOptions
    {
        readonly BarItem item;
        internal BarItemImageOptions(BarItem item) { this.item = item; }
        public int ImageIndex { get { return item.ImageIndex; } set { item.ImageIndex = value; } }
    }

    /// <summary>A link of an item on a bar or in a menu as the designer keeps it; beginGroup puts a separator before
    /// it; a paint style given with it becomes the item's.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) : this(item, false) { }
        public LinkPersistInfo(BarItem item, bool beginGroup) { Item = item; BeginGroup = beginGroup; }
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle)
        {
            Item = item;
            item.PaintStyle = paintStyle;
        }

        public BarItem Item { get; }
        public bool BeginGroup { get; }
    }

    public class LinkPersistInfoCollection
    {
        readonly BarItemLinkCollection links;
        internal LinkPersistInfoCollection(BarItemLinkCollection links) { this.links = links; }

        public void AddRange(LinkPersistInfo[] infos)
        {
            foreach (LinkPersistInfo info in infos)
                links.Add(info.Item, info.BeginGroup);
        }
    }

    public partial class BarItemLink
    {
        public void Focus()
        {
            var host = StripItem as ToolStripControlHost;
            if (host != null)
                host.Control.Focus();
            else
                StripItem.Select();
        }
    }

    public partial class BarItem
    {
        BarItemVisibility visibility;
        BarItemImageOptions imageOptions;

        public Guid CategoryGuid { get; set; }
        public BarItemImageOptions ImageOptions { get { return imageOptions ?? (imageOptions = new BarItemImageOptions(this)); } }

        public BarItemVisibility Visibility
        {
            get { return visibility; }
            set
            {
                visibility = value;
                Update();
            }
        }
    }

    public partial class BarSubItem
    {
        /// <summary>The designer's links of the submenu.</summary>
        public LinkPersistInfoCollection LinksPersistInfo { get { return new LinkPersistInfoCollection(ItemLinks); } }

        /// <summary>In a popup menu the sub-item is a submenu of its links.</summary>
        internal override ToolStripMenuItem CreateMenuLink(ImageCollection images)
        {
            ToolStripMenuItem item = base.CreateMenuLink(images);
            ItemLinks.FillMenu(item.DropDownItems, images);
            return item;
        }
    }

    public class BarEditItem : BarItem
    {
        public RepositoryItem Edit { get; set; }
        public bool AutoFillWidth { get; set; }

        protected override ToolStripItem NewView()
        {
            var box = new ToolStripTextBox { AutoSize = !AutoFillWidth, Width = 200 };
            (Edit as RepositoryItemButtonEdit)?.Attach(box.TextBox);
            box.TextChanged += (s, e) => { };
            return box;
        }
    }

    public partial class PopupMenu
    {
        public BarManager Manager { get; set; }

        /// <summary>The designer's links: each becomes a link of the menu.</summary>
        public LinkPersistInfoCollection LinksPersistInfo { get { return new LinkPersistInfoCollection(ItemLinks); } }
    }
}
