/*
 * Asks the user for a layer-group name and one of the open MapInfo windows in a modal dialog. The
 * static GetParameters queries MapInfo through MiHost.MB, fills the combo box with WinItem entries
 * and preselects the front window. It then shows the form and, only on OK, returns the trimmed
 * name and the chosen window ID. Editing the name to blank disables OK.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using RalveVio;

namespace MapMngr
{
    /// <summary>
    /// Параметры сохранения группы слоёв: название и окно карты, слои которого сохраняются
    /// </summary>
    public class XGroupCreate : XtraForm
    {
        private LabelControl lbl_Name;
        private TextEdit txt_Name;
        private LabelControl lbl_Window;
        private ComboBoxEdit cb_Windows;
        private PanelControl pnl_Buttons;
        private SimpleButton btn_OK;
        private SimpleButton btn_Cancel;

        /// <summary>
        /// Окно карты в списке
        /// </summary>
        private class WinItem
        {
            public int ID;
            public string Name;
            /// <summary>
            /// The combo box shows the window name through ToString, and the ID stays hidden.
            /// </summary>
            public override string ToString() { return Name; }
        }

        /// <summary>
        /// Запрашивает название группы и окно карты
        /// </summary>
        /// <param name="name">Название группы (на входе - прежнее)</param>
        /// <param name="winID">Номер окна карты</param>
        /// <returns>true - параметры заданы</returns>
        public static bool GetParameters(ref string name, out int winID)
        {
            // The out parameter has to be set on every return path, including the two early false
            // returns.
            winID = 0;
            using (XGroupCreate frm = new XGroupCreate())
            {
                // окна карт MapInfo, первым - активное окно карты
                int front = MiHost.MB.EvalCommandI("FrontWindow()");
                for (int i = 1, n = MiHost.MB.EvalCommandI("NumWindows()"); i <= n; i++)
                {
                    int id = MiHost.MB.EvalCommandI("WindowID(" + i + ")");
                    // Only windows for which WindowInfo(id, 3) returns 1 are listed. Others are
                    // skipped.
                    if (MiHost.MB.EvalCommandI("WindowInfo(" + id + ", 3)") != 1)
                        continue;
                    WinItem wi = new WinItem() { ID = id, Name = MiHost.MB.EvalCommandS("WindowInfo(" + id + ", 1)") };
                    frm.cb_Windows.Properties.Items.Add(wi);
                    // The first accepted window is selected so that something is always chosen,
                    // and the front window then overrides it. For example, with windows 5 and 7
                    // and front 7, item 5 is selected first and then replaced by 7.
                    if (id == front || frm.cb_Windows.SelectedIndex < 0)
                        frm.cb_Windows.SelectedItem = wi;
                }
                // With no matching window the dialog is never shown, and winID stays 0.
                if (frm.cb_Windows.Properties.Items.Count == 0)
                {
                    XtraMessageBox.Show(MiHost.MainHandle, "Нет открытых окон карт", "Группа слоёв", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
                // A null name defaults to the selected window's name. A non-null name, even an
                // empty one, is kept as given.
                frm.txt_Name.Text = name ?? ((WinItem)frm.cb_Windows.SelectedItem).Name;
                if (frm.ShowDialog(MiHost.MainHandle) != DialogResult.OK)
                    return false;
                // On cancel the ref name is left unchanged.
                name = frm.txt_Name.Text.Trim();
                winID = ((WinItem)frm.cb_Windows.SelectedItem).ID;
                return true;
            }
        }

        public XGroupCreate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Docked controls are laid out from the last added to the first. So the button panel takes
        /// the bottom, and the top shows the window label, combo box, name label and name box in
        /// that order.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbl_Name = new LabelControl();
            this.txt_Name = new TextEdit();
            this.lbl_Window = new LabelControl();
            this.cb_Windows = new ComboBoxEdit();
            this.pnl_Buttons = new PanelControl();
            this.btn_OK = new SimpleButton();
            this.btn_Cancel = new SimpleButton();
            this.SuspendLayout();
            this.lbl_Window.Dock = DockStyle.Top;
            this.lbl_Window.Padding = new Padding(0, 0, 0, 2);
            this.lbl_Window.Text = "Окно карты";
            this.cb_Windows.Dock = DockStyle.Top;
            this.cb_Windows.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.lbl_Name.Dock = DockStyle.Top;
            this.lbl_Name.Padding = new Padding(0, 5, 0, 2);
            this.lbl_Name.Text = "Название группы";
            this.txt_Name.Dock = DockStyle.Top;
            this.txt_Name.Properties.MaxLength = 255;
            this.txt_Name.EditValueChanged += (s, e) => { btn_OK.Enabled = txt_Name.Text.Trim() != ""; };
            this.pnl_Buttons.Controls.Add(this.btn_OK);
            this.pnl_Buttons.Controls.Add(this.btn_Cancel);
            this.pnl_Buttons.Dock = DockStyle.Bottom;
            this.pnl_Buttons.Height = 34;
            this.btn_OK.DialogResult = DialogResult.OK;
            this.btn_OK.Location = new System.Drawing.Point(176, 6);
            this.btn_OK.Text = "ОК";
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(257, 6);
            this.btn_Cancel.Text = "Отмена";
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(340, 140);
            this.Controls.Add(this.txt_Name);
            this.Controls.Add(this.lbl_Name);
            this.Controls.Add(this.cb_Windows);
            this.Controls.Add(this.lbl_Window);
            this.Controls.Add(this.pnl_Buttons);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Padding = new Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Группа слоёв";
            this.ResumeLayout(false);
        }
    }
}
