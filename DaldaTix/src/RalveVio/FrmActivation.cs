/*
 * Runs a two-page activation wizard on top of an inherited layout form. On the first page the user
 * enters a company and a serial. Next is enabled only while both fields are non-blank, and a
 * non-empty serial must pass SerialNumber.ValidateSerial before focus can leave the field. Moving
 * to the second page copies those values into fields that, along with the program name and
 * hardware ID filled in on load, make up the activation request text for the clipboard or a mailto
 * link. The pasted activation code is then checked and saved by SpLicense against the
 * hyphen-stripped serial.
 */
namespace RalveVio
{
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraLayout.Utils;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Resources;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    public class FrmActivation : SmartPanelsRes.FrmActivation
    {
        /// <summary>
        /// Matches one whitespace character at the very start and every hyphen, so replacing with
        /// empty turns "AB12-CD34" into "AB12CD34" before the serial reaches SpLicense.
        /// </summary>
        private static readonly Regex rx_replace = new Regex(@"^\s|-", RegexOptions.Compiled); 
        /// <summary>
        /// Matches the leading and trailing whitespace runs, so replacing with empty trims both
        /// ends of a field's text.
        /// </summary>
        private static readonly Regex rx_trim = new Regex(@"^\s+|\s+$", RegexOptions.Compiled);

        /// <summary>
        /// Created by InitializeComponent and released in Dispose.
        /// </summary>
        private IContainer components;

        public FrmActivation()
        {
            InitializeComponent();

            // The first page is selected before the page-change handler is attached, so that
            // handler does not run for this initial selection.
            tab.SelectedTabPage = lcg_first;
            tab.SelectedPageChanged += new DevExpress.XtraLayout.LayoutTabPageChangedEventHandler(tab_SelectedPageChanged);
            btn_nxt.Click += new System.EventHandler(btn_nxt_Click);
            btn_bck.Click += new System.EventHandler(btn_bck_Click);
            txt_Company.EditValueChanged += new System.EventHandler(txt_Company_EditValueChanged);
            txt_Serial.EditValueChanged += new System.EventHandler(txt_Serial_EditValueChanged);
            txt_Company.Validating += new CancelEventHandler(txt_Company_Validating);
            txt_Serial.Validating += new CancelEventHandler(txt_Serial_Validating);
            lbl_estiMap.HyperlinkClick += new HyperlinkClickEventHandler(lbl_bribeZa_HyperlinkClick);
            btn_Copy.Click += new System.EventHandler(btn_Copy_Click);
            lbl_sendMail.HyperlinkClick += new HyperlinkClickEventHandler(lbl_sendMail_HyperlinkClick);
            btn_sendMail.Click += new System.EventHandler(btn_sendMail_Click);
            txt_Activation.EditValueChanging += new ChangingEventHandler(txt_Activation_EditValueChanging);
            btn_Activate.Click += new System.EventHandler(btn_Activate_Click);
        }

        /// <summary>
        /// Builds the request body from the second-page fields, so the company and serial appear
        /// only after tab_SelectedPageChanged has copied them. The clipboard action and both mail
        /// actions share this text.
        /// </summary>
        private string GetMailText()
        {
            return String.Format(
                "Добрый день!{0}{0}" +
                "Пожалуйста, активируйте программу{0}{1}{0}" +
                " Компания: {2}{0}" +
                " Серийный номер: {3}{0}" +
                " Идентификатор оборудования: {4}" +
                "{0}{0}" +
                "Всего доброго!",
                Environment.NewLine,
                txt_ProgramName.Text,
                txt_CompanyName.Text,
                txt_SerialNumber.Text,
                txt_HWID.Text);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Any exception from the resource or license calls is shown in a message box, and the
            // form stays open with whatever fields were already filled.
            try {
                txt_ProgramName.Text = SmartPanelsRes.Properties.Resources.SmartPanelsFullName;
                // This hardware ID is the one that ends up in the request text. A 'W' is appended
                // when SpLicense.CheckVirtualization returns true.
                txt_HWID.Text = SpLicense.HardwareID();
                if (SpLicense.CheckVirtualization()) {
                    txt_HWID.Text += 'W';
                }
            } catch (Exception x) {
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    this,
                    "Произошла ошибка:" + Environment.NewLine + Utils.GetExceptionString(x),
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The container is released only on explicit disposal, not from a finalizer pass.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        /// <summary>
        /// Declared with new, so it hides a base member of the same name. It runs only because the
        /// constructor subscribes it.
        /// </summary>
        new private void tab_SelectedPageChanged(Object s, DevExpress.XtraLayout.LayoutTabPageChangedEventArgs e)
        {
            try {
                if (tab.SelectedTabPage == lcg_first) {
                    // The first page hides Back and shows Next; the second page does the reverse.
                    lci_bck.Visibility = LayoutVisibility.Never;
                    lci_nxt.Visibility = LayoutVisibility.Always;
                }
                else if (tab.SelectedTabPage == lcg_second) {
                    lci_bck.Visibility = LayoutVisibility.Always;
                    lci_nxt.Visibility = LayoutVisibility.Never;

                    // This copy carries first-page input into the mail text and into the serial
                    // that btn_Activate_Click passes to SpLicense.
                    txt_CompanyName.Text = txt_Company.Text;
                    txt_SerialNumber.Text = txt_Serial.Text;
                    txt_Activation.Focus();
                }
            } catch (Exception x) {
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    this,
                    "Произошла ошибка:" + Environment.NewLine + Utils.GetExceptionString(x),
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
        }

        private void btn_nxt_Click(Object s, EventArgs e)
        {
            tab.SelectedTabPage = lcg_second;
        }

        private void btn_bck_Click(Object s, EventArgs e)
        {
            tab.SelectedTabPage = lcg_first;
        }

        private void txt_Company_EditValueChanged(Object s, EventArgs e)
        {
            // Both text handlers compute the same condition, so editing either field re-evaluates
            // Next. For example, a filled company with a blank serial leaves Next disabled.
            btn_nxt.Enabled = !String.IsNullOrWhiteSpace(txt_Company.Text) && !String.IsNullOrWhiteSpace(txt_Serial.Text);
        }

        private void txt_Serial_EditValueChanged(Object s, EventArgs e)
        {
            btn_nxt.Enabled = !String.IsNullOrWhiteSpace(txt_Company.Text) && !String.IsNullOrWhiteSpace(txt_Serial.Text);
        }

        private void txt_Company_Validating(Object s, CancelEventArgs e)
        {
            // Trimming runs when focus leaves the field, so spaces typed around the name are
            // removed before the page switch copies it.
            txt_Company.Text = rx_trim.Replace(txt_Company.Text, "");
            if (!String.IsNullOrWhiteSpace(txt_Company.Text)) {
                e.Cancel = String.IsNullOrWhiteSpace(txt_Company.Text);
            }
        }

        private void txt_Serial_Validating(Object s, CancelEventArgs e)
        {
            // Trimmed first so ValidateSerial sees no surrounding spaces. An empty serial skips
            // the check and lets focus leave; a non-empty invalid one sets Cancel and keeps focus
            // in the field.
            txt_Serial.Text = rx_trim.Replace(txt_Serial.Text, "");
            if (!String.IsNullOrWhiteSpace(txt_Serial.Text)) {
                e.Cancel = !SerialNumber.ValidateSerial(txt_Serial.Text);
            }
        }

        private void lbl_bribeZa_HyperlinkClick(Object s, HyperlinkClickEventArgs e)
        {
            try {
                // Hands whatever link the label reports to the shell; a failure to launch is shown
                // in the error box.
                System.Diagnostics.Process.Start(e.Link);
            } catch (Exception x) {
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    this,
                    "Произошла ошибка:" + Environment.NewLine + Utils.GetExceptionString(x),
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
        }

        private void btn_Copy_Click(Object s, EventArgs e)
        {
            try {
                // Adds recipient and subject header lines ahead of GetMailText, so the user can
                // paste a complete message into any mail client.
                Clipboard.SetText(
                    String.Format(
                        "Кому: {1}{0}" +
                        "Тема: {2}{0}{0}{3}",
                        Environment.NewLine,
                        "activation@vendor.example",
                        "Активация " + txt_ProgramName.Text,
                        GetMailText()
                    )
                );
            } catch (Exception x) {
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    this,
                    "Произошла ошибка:" + Environment.NewLine + Utils.GetExceptionString(x),
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
        }

        private void lbl_sendMail_HyperlinkClick(Object s, HyperlinkClickEventArgs e)
        {
            try {
                // Subject and body are percent-escaped with Uri.EscapeDataString so that line
                // breaks, spaces and Cyrillic text survive inside the mailto URI handed to the
                // default mail handler.
                Process.Start(
                    String.Format(
                        "mailto:{0}?subject={1}&body={2}",
                        "activation@vendor.example",
                        Uri.EscapeDataString("Активация " + txt_ProgramName.Text),
                        Uri.EscapeDataString(GetMailText())
                    )
                );
            } catch (Exception x) {
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    this,
                    "Произошла ошибка:" + Environment.NewLine + Utils.GetExceptionString(x),
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
        }

        private void btn_sendMail_Click(Object s, EventArgs e)
        {
            try {
                // Launches the same mailto URI as the hyperlink, reachable from a button instead.
                Process.Start(
                    String.Format(
                        "mailto:{0}?subject={1}&body={2}",
                        "activation@vendor.example",
                        Uri.EscapeDataString("Активация " + txt_ProgramName.Text),
                        Uri.EscapeDataString(GetMailText())
                    )
                );
            } catch (Exception x) {
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    this,
                    "Произошла ошибка:" + Environment.NewLine + Utils.GetExceptionString(x),
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
        }

        private void txt_Activation_EditValueChanging(Object s, ChangingEventArgs e)
        {
            // Reads e.NewValue because the editor still holds the old value during
            // EditValueChanging. A null value converts to an empty string, which keeps Activate
            // disabled.
            btn_Activate.Enabled = !String.IsNullOrWhiteSpace(Convert.ToString(e.NewValue));
        }

        private void btn_Activate_Click(Object s, EventArgs e)
        {
            try {
                // The serial goes through rx_replace for both calls, so "AB12-CD34" is checked and
                // stored as "AB12CD34", while the activation code is passed as typed.
                if (SpLicense.CheckKey(rx_replace.Replace(txt_SerialNumber.Text, ""), txt_Activation.Text)) {
                    // SaveKey runs only after CheckKey accepts the pair. If it returns false, the
                    // write error is shown and Activate stays enabled, so the user can retry.
                    if (SpLicense.SaveKey(rx_replace.Replace(txt_SerialNumber.Text, ""), txt_Activation.Text)) {
                        // On success the error icon is hidden but the message row is shown,
                        // reusing it for the success text, and Activate is disabled.
                        img_error.Visibility = LayoutVisibility.Never;
                        lci_error.Visibility = LayoutVisibility.Always;
                        txt_Error.Text = "Программа успешно активирована! Перезапустите MapInfo.";
                        btn_Activate.Enabled = false;
                    }
                    else {
                        img_error.Visibility = LayoutVisibility.Always;
                        lci_error.Visibility = LayoutVisibility.Always;
                        txt_Error.Text = "Невозможно записать ключ";
                    }
                }
                else {
                    // A rejected code shows both the icon and the message row, and Activate stays
                    // enabled so the user can correct the code.
                    img_error.Visibility = LayoutVisibility.Always;
                    lci_error.Visibility = LayoutVisibility.Always;
                    txt_Error.Text = "Ошибочный код активации";
                }
            }
            catch (Exception x) {
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    this,
                    "Произошла ошибка:" + Environment.NewLine + Utils.GetExceptionString(x),
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
        }
    }
}
