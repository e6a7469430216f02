// Stand-in for the DevExpress.XtraBars members of bar items that MapMngr's bars and popup menus use: links kept
// by the designer (LinkPersistInfo), the item's category, alignment, visibility and image options, sub-items
// showing their links as a drop-down (on a bar) or a submenu, an edit item (a text box on a bar), the bar
// manager of a popup menu, and focusing a link.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarItemVisibility { Always, Never, OnlyInCustomizing, OnlyInRuntime }
    public enum BarLinkUserDefines { None, Caption, Glyph, PaintStyle }

    public class BarItemImageOptions
    {
        readonly BarItem item;
        internal BarItemImageOptions(BarItem item) { this.item = item; }
        public int ImageIndex { get { return item.ImageIndex; } set { item.ImageIndex = value; } }
    }

    /// <summary>A link of an item on a bar or in a menu as the designer keeps it; beginGroup puts a separator before it.</summary>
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
        public BarItemLinkAlignment Alignment { get; set; }
        public BarItemImageOptions ImageOptions { get { return imageOptions ?? (imageOptions = new BarItemImageOptions(this)); } }

        public BarItemVisibility Visibility
        {
            get { return visibility; }
            set
            {
                visibility = value;
                foreach (var l in links)
                    l.StripItem.Available = value != BarItemVisibility.Never;
            }
        }

        /// <summary>A new tool strip item for one more link of this item, on a bar or in a menu.</summary>
        internal ToolStripItem CreateToolItem(BarManager manager, bool onBar)
        {
            var images = manager?.Images as ImageCollection;
            ToolStripItem ti = onBar ? CreateBarLink(images) : CreateMenuLink(images);
            ti.Available = visibility != BarItemVisibility.Never;
            return ti;
        }

        internal virtual ToolStripItem CreateBarLink(ImageCollection images)
        {
            return CreateLink(images, false);
        }

        /// <summary>Keeps a tool strip item that a kind of item made itself as one more link of it.</summary>
        internal ToolStripItem AddLink(ToolStripItem strip, ImageCollection images)
        {
            var link = new BarItemLink(this, strip);
            strip.Tag = images;
            links.Add(link);
            Update(link, false);
            return strip;
        }
    }

    public partial class BarSubItem
    {
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();

        internal override ToolStripItem CreateBarLink(ImageCollection images)
        {
            var button = new ToolStripDropDownButton();
            Fill(button.DropDownItems, images);
            return AddLink(button, images);
        }

        internal override ToolStripMenuItem CreateMenuLink(ImageCollection images)
        {
            ToolStripMenuItem item = base.CreateMenuLink(images);
            Fill(item.DropDownItems, images);
            return item;
        }

        void Fill(ToolStripItemCollection items, ImageCollection images)
        {
            foreach (LinkPersistInfo info in LinksPersistInfo) {
                if (info.BeginGroup && items.Count > 0)
                    items.Add(new ToolStripSeparator());
                items.Add(info.Item.CreateMenuLink(images));
            }
        }
    }

    public class BarEditItem : BarItem
    {
        public RepositoryItem Edit { get; set; }
        public bool AutoFillWidth { get; set; }

        internal override ToolStripItem CreateBarLink(ImageCollection images)
        {
            var box = new ToolStripTextBox { AutoSize = !AutoFillWidth, Width = 200 };
            (Edit as RepositoryItemButtonEdit)?.Attach(box.TextBox);
            AddLink(box, images);
            box.Text = "";
            return box;
        }
    }

    public partial class PopupMenu
    {
        public BarManager Manager { get; set; }

        /// <summary>The designer's links: each becomes a link of the menu.</summary>
        public LinkPersistInfoCollection LinksPersistInfo { get { return new LinkPersistInfoCollection(ItemLinks); } }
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
}
