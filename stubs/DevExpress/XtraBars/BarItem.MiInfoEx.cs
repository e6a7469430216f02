// Stand-in for DevExpress.XtraBars.BarItem, BarButtonItem, BarSubItem, BarItemLink and
// BarItemLinkCollection (the members of a BarManager's toolbars that MiInfoEx uses): items made for a
// manager, their paint style and alignment, check-style buttons (Down), submenus; each link of a bar
// becomes a tool strip item (a submenu a drop-down button) kept among the item's links, so it follows
// the item's caption and state.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    public partial class BarItem
    {
        protected BarItem() { }

        protected BarItem(BarManager manager, string caption, int imageIndex)
        {
            Manager = manager;
            Caption = caption;
            ImageIndex = imageIndex;
        }

        public BarManager Manager { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }

        /// <summary>What a click on a toolbar link does before ItemClick.</summary>
        protected virtual void OnClick() { }

        internal ToolStripItem CreateView()
        {
            var view = NewView();
            view.Tag = Manager?.Images as ImageCollection;
            var link = new BarItemLink(this, view);
            links.Add(link);
            view.Disposed += (s, e) => links.Remove(link);
            Update(link, false);
            bool caption = PaintStyle == BarItemPaintStyle.Caption || PaintStyle == BarItemPaintStyle.CaptionGlyph || view.Image == null;
            view.DisplayStyle = !caption ? ToolStripItemDisplayStyle.Image
                : view.Image != null ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Text;
            view.Alignment = Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
            return view;
        }

        protected virtual ToolStripItem NewView()
        {
            var button = new ToolStripButton();
            button.Click += (s, e) => ClickView();
            return button;
        }

        void ClickView()
        {
            if (!enabled)
                return;
            OnClick();
            // The event's link is always null in this stub, unlike DevExpress, which passes the
            // link that was clicked.
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, null));
        }

        /// <summary>Sets the pressed state of the item's toolbar buttons.</summary>
        protected void CheckViews(bool value)
        {
            foreach (var l in links)
                if (l.StripItem is ToolStripButton)
                    ((ToolStripButton)l.StripItem).Checked = value;
        }
    }

    public partial class BarButtonItem
    {
        bool down;

        public BarButtonItem() { }
        public BarButtonItem(BarManager manager, string caption) : base(manager, caption, -1) { }
        public BarButtonItem(BarManager manager, string caption, int imageIndex) : base(manager, caption, imageIndex) { }

        public BarButtonStyle ButtonStyle { get; set; }

        /// <summary>Whether a check-style button is pressed.</summary>
        public bool Down
        {
            get { return down; }
            set { down = value; CheckViews(value); }
        }

        protected override void OnClick()
        {
            if (ButtonStyle == BarButtonStyle.Check)
                Down = !Down;
        }
    }

    public partial class BarSubItem
    {
        public BarSubItem() { }
        public BarSubItem(BarManager manager, string caption) : base(manager, caption, -1) { }
        public BarSubItem(BarManager manager, string caption, int imageIndex) : base(manager, caption, imageIndex) { }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        public BarItemLink AddItem(BarItem item) { return ItemLinks.Add(item); }
        public BarItemLink InsertItem(BarItemLink before, BarItem item) { return ItemLinks.Insert(before, item); }
        public void RemoveLink(BarItemLink link) { ItemLinks.Remove(link); }

        public void AddItems(BarItem[] items)
        {
            foreach (var item in items)
                ItemLinks.Add(item);
        }

        /// <summary>
        /// Submenu entries are copied when the view is made, so links added later appear only in
        /// views made afterwards; DevExpress shows the current links.
        /// </summary>
        protected override ToolStripItem NewView()
        {
            var button = new ToolStripDropDownButton();
            foreach (var link in ItemLinks.Links) {
                if (link.BeginGroup && button.DropDownItems.Count > 0)
                    button.DropDownItems.Add(new ToolStripSeparator());
                link.Item.Manager = link.Item.Manager ?? Manager;
                var view = link.Item.CreateView();
                view.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                view.Text = link.Item.Caption;
                button.DropDownItems.Add(view);
            }
            return button;
        }
    }

    public partial class BarItemLink
    {
        bool beginGroup;
        internal BarItemLinkCollection Owner;

        /// <summary>A separator before the link.</summary>
        public bool BeginGroup
        {
            get { return beginGroup; }
            set { beginGroup = value; Owner?.Changed?.Invoke(); }
        }
    }

    public partial class BarItemLinkCollection
    {
        /// <summary>The links, in the order of the items.</summary>
        internal readonly List<BarItemLink> Links = new List<BarItemLink>();
        /// <summary>Called after the links change (the toolbar showing them is built again).</summary>
        internal Action Changed;

        public int Count { get { return Links.Count; } }
        public BarItemLink this[int index] { get { return Links[index]; } }

        public BarItemLink Insert(BarItemLink before, BarItem item)
        {
            int index = Links.IndexOf(before);
            return Insert(index < 0 ? Links.Count : index, item, false);
        }

        public BarItemLink Insert(int index, BarItem item) { return Insert(index, item, false); }

        BarItemLink Insert(int index, BarItem item, bool beginGroup)
        {
            var link = new BarItemLink(item, null) { Owner = this };
            link.BeginGroup = beginGroup;
            items.Insert(index, Tuple.Create(item, beginGroup));
            Links.Insert(index, link);
            Changed?.Invoke();
            return link;
        }

        public void Remove(BarItemLink link)
        {
            int index = Links.IndexOf(link);
            if (index < 0)
                return;
            Links.RemoveAt(index);
            items.RemoveAt(index);
            Changed?.Invoke();
        }
    }
}
