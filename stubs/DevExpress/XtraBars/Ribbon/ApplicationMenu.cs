// Stand-in for DevExpress.XtraBars.Ribbon.ApplicationMenu: the application's drop-down menu of item
// links; with ShowRightPane the RightPaneControlContainer is shown below the items.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    public class ApplicationMenu : Component, ISupportInitialize
    {
        ContextMenuStrip menu;

        public ApplicationMenu() { }
        public ApplicationMenu(IContainer container) { container.Add(this); }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public MenuDrawMode MenuDrawMode { get; set; }
        public string Name { get; set; }
        public RibbonControl Ribbon { get; set; }
        public PopupControlContainer RightPaneControlContainer { get; set; }
        public bool ShowRightPane { get; set; }

        public void ShowPopup(Point screenPoint)
        {
            if (menu == null) {
                menu = new ContextMenuStrip();
                ItemLinks.FillMenu(menu.Items, Ribbon?.Images);
                var pane = RightPaneControlContainer;
                if (ShowRightPane && pane != null) {
                    pane.Parent?.Controls.Remove(pane);
                    pane.Visible = true;
                    menu.Items.Add(new ToolStripSeparator());
                    menu.Items.Add(new ToolStripControlHost(pane) { AutoSize = false, Size = pane.Size });
                }
            }
            menu.Show(screenPoint);
        }

        public void HidePopup()
        {
            menu?.Close();
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
