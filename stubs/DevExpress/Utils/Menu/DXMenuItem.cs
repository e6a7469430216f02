// Stand-in for DevExpress.Utils.Menu.DXMenuItem and DXSubMenuItem (the base of DXPopupMenu): menu items with
// caption, image, click handler, visibility and group line, shown as a Windows Forms context menu.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem(string caption, EventHandler click = null, Image image = null)
        {
            Caption = caption;
            Image = image;
            if (click != null)
                Click += click;
        }

        public string Caption { get; set; }
        internal Image Image;
        public bool Visible { get; set; } = true;
        internal bool Enabled = true;
        /// <summary>A separator line above the item.</summary>
        public bool BeginGroup { get; set; }
        public object Tag { get; set; }
        public event EventHandler Click;

        internal void OnClick() { Click?.Invoke(this, EventArgs.Empty); }
    }

    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() : base(null) { }

        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        /// <summary>The visible items as a context menu (sub-menus nested).</summary>
        internal ContextMenuStrip ToContextMenu()
        {
            var menu = new ContextMenuStrip();
            Fill(menu.Items);
            return menu;
        }

        void Fill(ToolStripItemCollection target)
        {
            foreach (DXMenuItem item in Items)
            {
                if (!item.Visible)
                    continue;
                if (item.BeginGroup && target.Count > 0)
                    target.Add(new ToolStripSeparator());
                var mi = new ToolStripMenuItem(item.Caption, item.Image) { Enabled = item.Enabled };
                if (item is DXSubMenuItem)
                    ((DXSubMenuItem)item).Fill(mi.DropDownItems);
                else
                    mi.Click += (s, e) => item.OnClick();
                target.Add(mi);
            }
        }
    }

    public partial class DXMenuItemCollection
    {
        public DXMenuItem this[int index] { get { return (DXMenuItem)List[index]; } }
        public int Add(DXMenuItem item) { return List.Add(item); }
        public void Insert(int index, DXMenuItem item) { List.Insert(index, item); }
    }
}
