// Stand-in for DevExpress.XtraLayout.LayoutControlItem (members used by MiInfoEx): the name of the
// control, size limits and alignment of the control inside the item.
using System.Drawing;

namespace DevExpress.XtraLayout
{
    public partial class LayoutControlItem
    {
        public string ControlName { get { return Control?.Name; } }
        public Size ControlMinSize { get; set; }
        public Size ControlMaxSize { get; set; }
        public ContentAlignment ControlAlignment { get; set; } = ContentAlignment.TopLeft;
        public bool TrimClientAreaToControl { get; set; }

        internal override int PreferredHeight
        {
            get
            {
                if (SizeConstraintsType == SizeConstraintsType.Custom && MinSize.Height > 0)
                    return MinSize.Height;
                return Control == null ? 24 : System.Math.Max(Control.PreferredSize.Height, 20) + 4;
            }
        }

        internal override void HideControls()
        {
            if (Control != null)
                Control.Visible = false;
        }
    }
}
