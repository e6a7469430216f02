// Stand-in for DevExpress.Utils.Menu.DXMenuItem (and the added members of DXMenuItemCollection and
// DXPopupMenu): a menu command with caption, image and click handler; a popup menu is shown as a
// Windows Forms ContextMenuStrip, BeginGroup putting a separator before an item.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItem
    {
        public DXMenuItem(string caption, EventHandler click)
        {
            Caption = caption;
            Click += click;
        }

        public string Caption { get; set; }
        public object Tag { get; set; }
        public Image Image { get; set; }
        public bool Enabled { get; set; } = true;
        public bool BeginGroup { get; set; }
        public event EventHandler Click;

        /// <summary>Runs the item's command, as a click on it does.</summary>
        public void OnClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class DXMenuItemCollection
    {
        public int Add(DXMenuItem item) { return List.Add(item); }
        public DXMenuItem this[int index] { get { return (DXMenuItem)List[index]; } }
    }

    public partial class DXPopupMenu
    {
        internal ContextMenuStrip CreateContextMenu()
        {
            var strip = new ContextMenuStrip();
            foreach (DXMenuItem item in Items) {
                if (item.BeginGroup && strip.Items.Count > 0)
                    strip.Items.Add(new ToolStripSeparator());
                var menuItem = new ToolStripMenuItem(item.Caption, item.Image) { Enabled = item.Enabled };
                menuItem.Click += (s, e) => item.OnClick();
                strip.Items.Add(menuItem);
            }
            return strip;
        }
    }
}
