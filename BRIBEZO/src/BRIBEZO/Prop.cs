/*
 * A settings control holding one button that fills the control and opens FrmChangeSRID as a modal
 * dialog owned by this control. Any exception raised while creating or showing the form is caught,
 * and its full text is shown in an error message box so it does not propagate out of the click
 * handler.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace BRIBEZO
{
    /// <summary>
    /// Команды Терпланирования в группе "Сервис" настроек менеджера карт: смена системы координат
    /// базы SQLite (FDO).
    /// </summary>
    public class Prop : XtraUserControl
    {
        private SimpleButton btn_ChangeSRID;

        public Prop()
        {
            btn_ChangeSRID = new SimpleButton();
            btn_ChangeSRID.Text = "Сменить СК базы SQLite...";
            btn_ChangeSRID.Dock = DockStyle.Fill;
            btn_ChangeSRID.Click += (s, e) =>
            {
                try
                {
                    // The using block disposes the form once the dialog closes.
                    using (var frm = new FrmChangeSRID())
                        frm.ShowDialog(this);
                }
                catch (Exception ex)
                {
                    XtraMessageBox.Show(this, ex.ToString(), "Террпланирование", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
            Controls.Add(btn_ChangeSRID);
            // This size is the control's default footprint; the docked button takes all of it.
            Size = new System.Drawing.Size(200, 26);
        }
    }
}
