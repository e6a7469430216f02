// Stand-in for DevExpress.XtraLayout.PopupMenuShowingEventArgs/Handler and BaseLayoutItemHitInfo: the
// context menu of a layout control before it is shown, and the item under the mouse.
using System;
using DevExpress.Utils.Menu;

namespace DevExpress.XtraLayout
{
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(DXPopupMenu menu, BaseLayoutItemHitInfo hitInfo)
        {
            Menu = menu;
            HitInfo = hitInfo;
        }

        public DXPopupMenu Menu { get; }
        public BaseLayoutItemHitInfo HitInfo { get; }
    }

    public class BaseLayoutItemHitInfo
    {
        public BaseLayoutItemHitInfo(BaseLayoutItem item)
        {
            Item = item;
        }

        public BaseLayoutItem Item { get; }
    }
}
