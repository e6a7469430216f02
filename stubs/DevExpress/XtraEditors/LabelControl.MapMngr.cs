// Stand-in for DevExpress.XtraEditors.LabelControl over Mono's LinkLabel, which keeps no link pieces for an empty
// text and fails when the mouse moves or is pressed over such a label (MapMngr's progress and dialog labels
// start empty): an empty label takes no mouse.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class LabelControl
    {
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (Text.Length > 0)
                base.OnMouseMove(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (Text.Length > 0)
                base.OnMouseDown(e);
        }
    }
}
