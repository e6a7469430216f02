/*
 * Modal prompt for one line of text. The OK and Cancel buttons carry their DialogResult, and
 * AcceptButton and CancelButton bind Enter and Escape to them, so no click handlers are needed.
 * The entered text stays in the public txt_Text field.
 */
using System.Windows.Forms;

namespace BRIBEZO
{
    /// <summary>
    /// Запрос строки (выражения перекодировки поля "поле|таблица|ключ|значение").
    /// </summary>
    public class FrmPrompt : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Public field, so the text can be preset before ShowDialog and read after it.
        /// </summary>
        public DevExpress.XtraEditors.TextEdit txt_Text;
        private DevExpress.XtraEditors.SimpleButton btn_OK;
        private DevExpress.XtraEditors.SimpleButton btn_Cancel;

        public FrmPrompt()
        {
            txt_Text = new DevExpress.XtraEditors.TextEdit();
            btn_OK = new DevExpress.XtraEditors.SimpleButton();
            btn_Cancel = new DevExpress.XtraEditors.SimpleButton();
            txt_Text.Location = new System.Drawing.Point(12, 12);
            txt_Text.Size = new System.Drawing.Size(360, 20);
            btn_OK.Text = "OK";
            // A button with a DialogResult closes a modally shown form with that result when
            // clicked.
            btn_OK.DialogResult = DialogResult.OK;
            btn_OK.Location = new System.Drawing.Point(216, 42);
            btn_OK.Size = new System.Drawing.Size(75, 23);
            btn_Cancel.Text = "Отмена";
            btn_Cancel.DialogResult = DialogResult.Cancel;
            btn_Cancel.Location = new System.Drawing.Point(297, 42);
            btn_Cancel.Size = new System.Drawing.Size(75, 23);
            Controls.AddRange(new Control[] { txt_Text, btn_OK, btn_Cancel });
            AcceptButton = btn_OK;
            CancelButton = btn_Cancel;
            ClientSize = new System.Drawing.Size(384, 77);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Выражение";
        }
    }
}
