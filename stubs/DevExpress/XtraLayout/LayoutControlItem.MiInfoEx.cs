// Stand-in for DevExpress.XtraLayout.LayoutControlItem (members used by MiInfoEx): the name of the
// control, size limits and alignment of the control inside the item; the item's height follows its
// control's content.
using System.Drawing;
using System.Windows.Forms;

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
                return Control == null ? 24 : System.Math.Max(ContentHeight(Control), 20) + 4;
            }
        }

        /// <summary>The height of a control's content: a button's text and image (its size is the one the layout
        /// or the designer gave it), another control's preferred height.</summary>
        static int ContentHeight(Control control)
        {
            var button = control as ButtonBase;
            if (button == null)
                return control.PreferredSize.Height;
            int text = button.Text.Length == 0 ? 0 : TextRenderer.MeasureText(button.Text, button.Font).Height + 4;
            int image = button.Image == null ? 0 : button.Image.Height;
            bool stacked = button.TextImageRelation == TextImageRelation.ImageAboveText || button.TextImageRelation == TextImageRelation.TextAboveImage;
            return (stacked ? text + image : System.Math.Max(text, image)) + button.Padding.Vertical + 6;
        }

        internal override void HideControls()
        {
            if (Control != null)
                Control.Visible = false;
        }
    }
}
