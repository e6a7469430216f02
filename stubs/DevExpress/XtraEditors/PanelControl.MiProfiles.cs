// Stand-in for DevExpress.XtraEditors.PanelControl.BorderStyle: the panel's border in DevExpress terms.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public partial class PanelControl
    {
        public new BorderStyles BorderStyle
        {
            // Any border set reads back as Default, unlike DevExpress.
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
            set { base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
    }
}
