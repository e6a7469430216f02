// Stand-in for DevExpress.XtraBars.PopupMenu and PopupControlContainer: a context menu of item links
// shown at a screen point, and a panel that a menu shows beside its items.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraBars
{
    public partial class PopupMenu : Component, ISupportInitialize
    {
        ContextMenuStrip menu;

        public PopupMenu() { }
        public PopupMenu(IContainer container) { container.Add(this); }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public string Name { get; set; }
        public RibbonControl Ribbon { get; set; }

        public void ShowPopup(Point screenPoint)
        {
            // The menu is built once, at the first show, so later changes to ItemLinks never
            // appear; DevExpress's PopupMenu shows its current links.
            if (menu == null) {
                menu = new ContextMenuStrip();
                ItemLinks.FillMenu(menu.Items, Ribbon?.Images);
            }
            menu.Show(screenPoint);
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

    public class PopupControlContainer : PanelControl
    {
        public PopupControlContainer() { }
        public PopupControlContainer(IContainer container) { container.Add(this); }

        public RibbonControl Ribbon { get; set; }
    }
}
