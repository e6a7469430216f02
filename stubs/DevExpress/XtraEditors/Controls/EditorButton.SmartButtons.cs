// Stand-in for DevExpress.XtraEditors.Controls.EditorButton (continued): the image that the editor shows on the button.
using System.Drawing;

namespace DevExpress.XtraEditors.Controls
{
    public partial class EditorButton
    {
        public Image Image { get; set; }
    }
}
