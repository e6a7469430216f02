// Stand-in for DevExpress.XtraLayout.LayoutControlItem: a layout item holding one control, put to
// the right of the item's caption.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    public partial class LayoutControlItem : BaseLayoutItem
    {
        const int Indent = 2;

        public Control Control { get; set; }
        /// <summary>False: the control keeps its own height instead of filling the item.</summary>
        public bool FillControlToClientArea { get; set; } = true;

        internal override void Arrange(LayoutControl owner, Point origin, bool shown)
        {
            base.Arrange(owner, origin, shown);
            if (Control == null)
                return;
            bool visible = shown && ShownAtRuntime;
            Control.Visible = visible;
            if (!visible)
                return;
            int textWidth = CaptionWidth > 0 ? CaptionWidth + TextToControlDistance : 0;
            var r = Rectangle.Inflate(Bounds, -Indent, -Indent);
            int height = FillControlToClientArea ? r.Height : System.Math.Min(r.Height, Control.PreferredSize.Height);
            Control.Bounds = new Rectangle(r.X + textWidth, r.Y, r.Width - textWidth, height);
        }
    }
}
