/*
 * Read-only report window whose public RichTextBox fills the client area; nothing in the form
 * fills it or sets a caption.
 */
using System.Windows.Forms;

namespace BRIBEZO
{
    /// <summary>
    /// Окно отчёта проверки: форматированный текст отчёта в RichTextBox.
    /// </summary>
    public class FrmReport : DevExpress.XtraEditors.XtraForm
    {
        public RichTextBox RTB;

        public FrmReport()
        {
            RTB = new RichTextBox();
            RTB.Dock = DockStyle.Fill;
            RTB.ReadOnly = true;
            Controls.Add(RTB);
            ClientSize = new System.Drawing.Size(600, 500);
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
