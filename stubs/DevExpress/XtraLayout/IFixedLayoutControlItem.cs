// Stand-in for DevExpress.XtraLayout.IFixedLayoutControlItem: an item type registered with
// LayoutControl.RegisterFixedItemType. When such an item is placed in a layout (from the
// customization list or by a layout restore) the layout asks it for its control, then calls
// OnInitialize; when the layout is cleared it calls OnDestroy.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    public interface IFixedLayoutControlItem
    {
        Control OnCreateControl();
        void OnInitialize();
        void OnDestroy();
        string CustomizationName { get; }
        Image CustomizationImage { get; }
        bool AllowChangeTextLocation { get; }
        bool AllowChangeTextVisibility { get; }
        bool AllowClipText { get; }
        ILayoutControl Owner { get; set; }
    }
}
