/*
 * Asks for the coordinate system of the table named in the label. The user either types a CoordSys
 * description or fills the edit from MapInfo's projection dialog through its button. Prj returns
 * the trimmed text without a leading CoordSys keyword, so "coordsys Earth Projection ..." becomes
 * "Earth Projection ...". OK stays disabled while Prj is empty.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using RalveVio;

namespace MapMngr.CopyDB
{
    /// <summary>
    /// Выбор системы координат таблицы, SRID которой не найден в каталоге:
    /// описание CoordSys вводится или выбирается в диалоге проекций MapInfo
    /// </summary>
    public class Frm_ChosePrj : XtraForm
    {
        private LabelControl lbl_Table;
        private ButtonEdit txt_Prj;
        private PanelControl pnl_Buttons;
        private SimpleButton btn_OK;
        private SimpleButton btn_Cancel;

        public Frm_ChosePrj(string tableName)
        {
            InitializeComponent();
            lbl_Table.Text = string.Format("Система координат таблицы {0} не определена. Укажите её (CoordSys ...)", tableName);
        }

        /// <summary>
        /// Система координат без ключевого слова CoordSys
        /// </summary>
        public string Prj { get { return Regex.Replace(txt_Prj.Text.Trim(), @"^coordsys\s+", "", RegexOptions.IgnoreCase); } }

        private void txt_Prj_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                // A blank result leaves the edit as it was, and any exception from the call is
                // shown in a message box instead of leaving the handler.
                string cs = MiHost.MB.EvalCommandS("ChooseProjection$(\"\", False)");
                if (!string.IsNullOrWhiteSpace(cs))
                    txt_Prj.Text = cs;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void InitializeComponent()
        {
            this.lbl_Table = new LabelControl();
            this.txt_Prj = new ButtonEdit();
            this.pnl_Buttons = new PanelControl();
            this.btn_OK = new SimpleButton();
            this.btn_Cancel = new SimpleButton();
            this.SuspendLayout();
            this.lbl_Table.Dock = DockStyle.Top;
            this.lbl_Table.AutoSizeMode = LabelAutoSizeMode.Vertical;
            this.lbl_Table.Height = 32;
            this.txt_Prj.Dock = DockStyle.Top;
            this.txt_Prj.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txt_Prj_ButtonClick);
            this.txt_Prj.EditValueChanged += (s, e) => { btn_OK.Enabled = Prj != ""; };
            this.pnl_Buttons.Controls.Add(this.btn_OK);
            this.pnl_Buttons.Controls.Add(this.btn_Cancel);
            this.pnl_Buttons.Dock = DockStyle.Bottom;
            this.pnl_Buttons.Height = 34;
            this.btn_OK.DialogResult = DialogResult.OK;
            this.btn_OK.Enabled = false;
            this.btn_OK.Location = new System.Drawing.Point(276, 6);
            this.btn_OK.Text = "ОК";
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(357, 6);
            this.btn_Cancel.Text = "Отмена";
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(440, 110);
            this.Controls.Add(this.txt_Prj);
            this.Controls.Add(this.lbl_Table);
            this.Controls.Add(this.pnl_Buttons);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Padding = new Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Система координат";
            this.ResumeLayout(false);
        }
    }
}
