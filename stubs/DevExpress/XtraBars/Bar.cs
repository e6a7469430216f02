// Stand-in for DevExpress.XtraBars.Bar, OptionsBar, BarItemLink and BarItemLinkCollection: a toolbar,
// its settings and the links that put items on it (or in a submenu).
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None = 0, Left = 3, Top = 1, Right = 4, Bottom = 2 }

    public class Bar
    {
        public Bar()
        {
            ItemLinks = new BarItemLinkCollection(() => Manager?.Rebuild());
        }

        public string BarName { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public OptionsBar OptionsBar { get; } = new OptionsBar();
        public string Text { get; set; }
        public BarManager Manager { get; internal set; }
        public BarItemLinkCollection ItemLinks { get; }

        public void AddItems(BarItem[] items)
        {
            foreach (var item in items)
                ItemLinks.Add(item);
        }

        internal ToolStrip CreateToolStrip()
        {
            var strip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Text = Text };
            foreach (var link in ItemLinks.Links) {
                if (link.BeginGroup && strip.Items.Count > 0)
                    strip.Items.Add(new ToolStripSeparator());
                link.Item.Manager = link.Item.Manager ?? Manager;
                strip.Items.Add(link.Item.CreateView());
            }
            return strip;
        }
    }

    public class OptionsBar
    {
        public bool DrawDragBorder { get; set; } = true;
        public bool UseWholeRow { get; set; }
    }

    public class BarItemLink
    {
        readonly BarItemLinkCollection owner;
        bool beginGroup;

        internal BarItemLink(BarItemLinkCollection owner, BarItem item)
        {
            this.owner = owner;
            Item = item;
        }

        public BarItem Item { get; }

        public bool BeginGroup
        {
            get { return beginGroup; }
            set { beginGroup = value; owner.Changed(); }
        }
    }

    public class BarItemLinkCollection
    {
        readonly System.Action changed;
        internal readonly List<BarItemLink> Links = new List<BarItemLink>();

        internal BarItemLinkCollection(System.Action changed)
        {
            this.changed = changed;
        }

        internal void Changed() { changed(); }

        public int Count { get { return Links.Count; } }
        public BarItemLink this[int index] { get { return Links[index]; } }

        public BarItemLink Add(BarItem item) { return Insert(Links.Count, item); }

        public BarItemLink Insert(BarItemLink before, BarItem item)
        {
            int index = Links.IndexOf(before);
            return Insert(index < 0 ? Links.Count : index, item);
        }

        public BarItemLink Insert(int index, BarItem item)
        {
            var link = new BarItemLink(this, item);
            Links.Insert(index, link);
            changed();
            return link;
        }

        public void Remove(BarItemLink link)
        {
            Links.Remove(link);
            changed();
        }
    }
}
