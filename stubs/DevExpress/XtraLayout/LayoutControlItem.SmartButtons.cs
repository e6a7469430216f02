// Stand-in for DevExpress.XtraLayout.LayoutControlItem (continued): an item made for a control of a layout.
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    public partial class LayoutControlItem
    {
        public LayoutControlItem() { }

        public LayoutControlItem(LayoutControl layout, Control control)
        {
            Owner = layout;
            Control = control;
        }
    }
}
