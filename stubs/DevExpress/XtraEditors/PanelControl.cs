// Stand-in for DevExpress.XtraEditors.PanelControl: a Windows Forms Panel whose BeginInit/EndInit
// suspend and resume its layout.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { SuspendLayout(); }
        public void EndInit() { ResumeLayout(); }
    }
}
