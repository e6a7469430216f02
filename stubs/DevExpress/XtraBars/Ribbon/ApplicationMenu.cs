// Stand-in for DevExpress.XtraBars.Ribbon.ApplicationMenu: the application's drop-down menu: the item
// links in a column and, with ShowRightPane, the RightPaneControlContainer to the right of them.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    public class ApplicationMenu : Component, ISupportInitialize
    {
        ToolStripDropDown menu;

        public ApplicationMenu() { }
        public ApplicationMenu(IContainer container) { container.Add(this); }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        /// <summary>
        /// This value is only stored; this stub draws every item the same, whatever it says.
        /// </summary>
        public MenuDrawMode MenuDrawMode { get; set; }
        public string Name { get; set; }
        public RibbonControl Ribbon { get; set; }
        public PopupControlContainer RightPaneControlContainer { get; set; }
        public bool ShowRightPane { get; set; }

        public void ShowPopup(Point screenPoint)
        {
            // The drop-down is built at the first show only, so later changes to ItemLinks or the
            // right pane do not appear; DevExpress shows the current ones.
            if (menu == null) {
                var items = new ToolStrip {
                    Dock = DockStyle.Left, GripStyle = ToolStripGripStyle.Hidden,
                    LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow, RenderMode = ToolStripRenderMode.System
                };
                ItemLinks.FillMenu(items.Items, Ribbon?.Images);
                foreach (ToolStripItem item in items.Items)
                    item.TextAlign = ContentAlignment.MiddleLeft;
                var panel = new Panel { Size = new Size(items.PreferredSize.Width, items.PreferredSize.Height) };
                panel.Controls.Add(items);
                var pane = RightPaneControlContainer;
                if (ShowRightPane && pane != null) {
                    pane.Parent?.Controls.Remove(pane);
                    pane.Dock = DockStyle.Fill;
                    pane.Visible = true;
                    panel.Width += Math.Max(pane.Width, 220);
                    panel.Controls.Add(pane);
                    pane.BringToFront();
                }
                menu = new ToolStripDropDown { AutoSize = false, Padding = Padding.Empty };
                menu.Items.Add(new ToolStripControlHost(panel) { AutoSize = false, Size = panel.Size, Margin = Padding.Empty, Padding = Padding.Empty });
                menu.Size = panel.Size + new Size(2, 2);
                items.ItemClicked += (s, e) => menu.Close();
            }
            menu.Show(screenPoint);
        }

        public void HidePopup()
        {
            menu?.Close();
        }

        public void BeginInit() { }
        public void EndInit() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                menu?.Dispose();
            base.Dispose(disposing);
        }
    }
}
