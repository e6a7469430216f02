// Stand-in for DevExpress.XtraBars.PopupMenu: its links shown as a Windows Forms context menu at a screen point.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public class PopupMenu : Component, ISupportInitialize
    {
        ContextMenuStrip menu;

        public PopupMenu() { }
        public PopupMenu(IContainer container) { container?.Add(this); }

        public BarManager Manager { get; set; }
        public string Name { get; set; }
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();

        public void BeginInit() { }
        public void EndInit() { }

        public void ShowPopup(Point p)
        {
            if (menu == null) {
                menu = new ContextMenuStrip();
                AddLinks(menu.Items, LinksPersistInfo, Manager);
            }
            menu.Show(p);
        }

        internal static void AddLinks(ToolStripItemCollection items, List<LinkPersistInfo> links, BarManager manager)
        {
            foreach (LinkPersistInfo info in links) {
                if (info.BeginGroup && items.Count > 0)
                    items.Add(new ToolStripSeparator());
                items.Add(info.Item.CreateToolItem(manager, false));
            }
        }
    }
}
