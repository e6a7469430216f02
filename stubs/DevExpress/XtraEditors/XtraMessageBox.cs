// Stand-in for DevExpress.XtraEditors.XtraMessageBox: shows a Windows Forms MessageBox. A modal box
// blocks a run without a user, so a test may set Answer: the box is then not shown and Answer gives
// the result. Nothing but a test sets it.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public static partial class XtraMessageBox
    {
        /// <summary>Set only by tests: gets (text, caption, buttons) and returns the user's answer.</summary>
        public static Func<string, string, MessageBoxButtons, DialogResult> Answer;

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons,
            MessageBoxIcon icon, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            var answer = Answer;
            if (answer != null)
                return answer(text, caption, buttons);
            return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(null, text, caption, buttons, icon);
        }
    }
}
