// Stand-in for DevExpress.XtraEditors.XtraMessageBox.Show(owner, text): a box with the text and an OK button.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public static partial class XtraMessageBox
    {
        public static DialogResult Show(IWin32Window owner, string text)
        {
            return Show(owner, text, "", MessageBoxButtons.OK, MessageBoxIcon.None);
        }
    }
}
