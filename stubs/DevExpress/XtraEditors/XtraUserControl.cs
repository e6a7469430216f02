// Stand-in for DevExpress.XtraEditors.XtraUserControl: a skinned UserControl; here a plain one.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraUserControl : UserControl
    {
    }
}
