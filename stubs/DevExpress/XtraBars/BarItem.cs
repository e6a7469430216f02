// Stand-in for DevExpress.XtraBars.BarItem, BarButtonItem, BarSubItem, BarShortcut, BarItemLink and
// ItemClickEventArgs: a command with caption, image index, enabled state and shortcut, shown by the
// ribbon, menus and popup menus as tool strip items (its links) that follow its state and raise
// ItemClick.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraBars
{
    public enum MenuDrawMode { Default, LargeImagesText, SmallImagesText }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public BarItemLink Link { get; }
    }

    public class BarShortcut
    {
        public BarShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }

    /// <summary>The image of an item from the DevExpress image gallery; the stand-in has no gallery.</summary>
    public class ImageUri
    {
        public string Uri { get; set; }
    }

    /// <summary>One place where an item is shown: a tool strip item.</summary>
    public partial class BarItemLink
    {
        internal BarItemLink(BarItem item, ToolStripItem strip) { Item = item; StripItem = strip; }
        public BarItem Item { get; }
        internal ToolStripItem StripItem { get; }

        public Rectangle ScreenBounds
        {
            get
            {
                var owner = StripItem.Owner;
                if (owner == null || !owner.IsHandleCreated)
                    return Rectangle.Empty;
                return owner.RectangleToScreen(StripItem.Bounds);
            }
        }
    }

    public partial class BarItem : Component
    {
        string caption;
        bool enabled = true;
        internal readonly List<BarItemLink> links = new List<BarItemLink>();

        public string Caption { get { return caption; } set { caption = value; Update(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Update(); } }
        public string Description { get; set; }
        public string Hint { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public int ImageIndex { get; set; } = -1;
        public int LargeImageIndex { get; set; } = -1;
        public ImageUri ImageUri { get; } = new ImageUri();
        public BarShortcut ItemShortcut { get; set; }
        public bool CausesValidation { get; set; }
        public RibbonItemStyles RibbonStyle { get; set; }
        public IList<BarItemLink> Links => links;

        public event ItemClickEventHandler ItemClick;

        /// <summary>Runs the item's command as a click on it does.</summary>
        public void PerformClick()
        {
            if (enabled)
                ItemClick?.Invoke(this, new ItemClickEventArgs(this, links.Count > 0 ? links[0] : null));
        }

        /// <summary>Makes a tool strip item that shows this item; images from the given list.</summary>
        internal ToolStripItem CreateLink(Utils.ImageCollection images, bool large)
        {
            var strip = new ToolStripButton();
            var link = new BarItemLink(this, strip);
            strip.Tag = images;
            if (large) {
                strip.TextImageRelation = TextImageRelation.ImageAboveText;
                strip.ImageScaling = ToolStripItemImageScaling.None;
            }
            strip.Click += (s, e) => { if (enabled) ItemClick?.Invoke(this, new ItemClickEventArgs(this, link)); };
            links.Add(link);
            Update(link, large);
            return strip;
        }

        internal virtual ToolStripMenuItem CreateMenuLink(Utils.ImageCollection images)
        {
            var strip = new ToolStripMenuItem();
            var link = new BarItemLink(this, strip);
            strip.Tag = images;
            strip.Click += (s, e) => { if (enabled) ItemClick?.Invoke(this, new ItemClickEventArgs(this, link)); };
            if (ItemShortcut != null && ItemShortcut.Key != Keys.None)
                strip.ShortcutKeyDisplayString = new KeysConverter().ConvertToString(ItemShortcut.Key);
            links.Add(link);
            Update(link, false);
            return strip;
        }

        void Update()
        {
            foreach (var l in links)
                Update(l, l.StripItem.TextImageRelation == TextImageRelation.ImageAboveText);
        }

        void Update(BarItemLink l, bool large)
        {
            l.StripItem.Text = caption;
            l.StripItem.Enabled = enabled;
            l.StripItem.Available = visibility != BarItemVisibility.Never;
            l.StripItem.ToolTipText = Hint ?? caption;
            var images = l.StripItem.Tag as Utils.ImageCollection;
            int ix = large ? LargeImageIndex : ImageIndex;
            if (images != null && ix >= 0 && ix < images.Images.Count)
                l.StripItem.Image = images.Images[ix];
        }
    }

    public partial class BarButtonItem : BarItem
    {
    }

    public partial class BarSubItem : BarItem
    {
    }

    /// <summary>Links of items in a ribbon group, a menu or a popup menu, in order; a true beginGroup
    /// puts a separator before the item.</summary>
    public partial class BarItemLinkCollection
    {
        internal readonly List<Tuple<BarItem, bool>> items = new List<Tuple<BarItem, bool>>();

        public BarItemLink Add(BarItem item) { return Add(item, false); }
        public BarItemLink Add(BarItem item, bool beginGroup) { return Insert(items.Count, item, beginGroup); }

        /// <summary>Fills a menu with links of the items.</summary>
        internal void FillMenu(ToolStripItemCollection target, Utils.ImageCollection images)
        {
            foreach (var t in items) {
                if (t.Item2 && target.Count > 0)
                    target.Add(new ToolStripSeparator());
                target.Add(t.Item1.CreateMenuLink(images));
            }
        }
    }
}
