// Stand-in for DevExpress.XtraEditors.TextEdit.ToolTip and the editor Properties'
// UseReadOnlyAppearance (a read-only memo keeps the look of an editable one).
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class TextEdit
    {
        readonly ToolTip tip = new ToolTip();

        public string ToolTip { get { return tip.GetToolTip(this); } set { tip.SetToolTip(this, value); } }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemTextEdit
    {
        public bool UseReadOnlyAppearance
        {
            get { return Owner.BackColor != System.Drawing.SystemColors.Window; }
            set { if (!value) Owner.BackColor = System.Drawing.SystemColors.Window; }
        }
    }
}
