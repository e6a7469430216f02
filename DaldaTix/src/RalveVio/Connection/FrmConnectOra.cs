/*
 * Dialog that opens an Oracle connection from a user name, password and data source, either typed
 * in or taken from the saved default. ShowDialog(owner, useDefault) fills the fields from the
 * default when its type is Oracle and its string is not empty; with useDefault it first tries to
 * connect without showing anything. TryConnect builds a fresh connection string from the three
 * fields and opens it, and only on success stores the open connection and its builder. The OK
 * button calls TryConnect with error messages and closes the form only on success. Callers read
 * ReturnConnection and ConnectionString after an OK result.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Oracle.ManagedDataAccess.Client;

namespace RalveVio.Connection
{
    /// <summary>
    /// Подключение к Oracle: пользователь, пароль, источник данных (TNS-имя или host:port/service).
    /// </summary>
    internal class FrmConnectOra : Form
    {
        private Label lbl_User;
        private TextBox txt_User;
        private Label lbl_Password;
        private TextBox txt_Password;
        private Label lbl_DataSource;
        private TextBox txt_DataSource;
        private Button btn_OK;
        private Button btn_Cancel;

        /// <summary>
        /// Set only by a successful TryConnect and reset to null at the start of ShowDialog(owner,
        /// useDefault), so ReturnConnection gives null after Cancel.
        /// </summary>
        private OracleConnection connection;

        public FrmConnectOra()
        {
            lbl_User = new Label();
            txt_User = new TextBox();
            lbl_Password = new Label();
            txt_Password = new TextBox();
            lbl_DataSource = new Label();
            txt_DataSource = new TextBox();
            btn_OK = new Button();
            btn_Cancel = new Button();
            SuspendLayout();

            lbl_User.Text = "Пользователь:";
            lbl_User.SetBounds(12, 15, 110, 18);
            txt_User.SetBounds(128, 12, 220, 21);
            lbl_Password.Text = "Пароль:";
            lbl_Password.SetBounds(12, 43, 110, 18);
            txt_Password.SetBounds(128, 40, 220, 21);
            txt_Password.UseSystemPasswordChar = true;
            lbl_DataSource.Text = "Источник данных:";
            lbl_DataSource.SetBounds(12, 71, 110, 18);
            txt_DataSource.SetBounds(128, 68, 220, 21);
            btn_OK.Text = "OK";
            btn_OK.SetBounds(180, 104, 80, 25);
            // OK has no DialogResult of its own, so Enter or a click does not close the form by
            // itself; btn_OK_Click sets the result only after the connection opens.
            btn_OK.Click += new EventHandler(btn_OK_Click);
            btn_Cancel.Text = "Отмена";
            btn_Cancel.DialogResult = DialogResult.Cancel;
            btn_Cancel.SetBounds(268, 104, 80, 25);

            ClientSize = new System.Drawing.Size(360, 140);
            Controls.AddRange(new Control[] { lbl_User, txt_User, lbl_Password, txt_Password, lbl_DataSource, txt_DataSource, btn_OK, btn_Cancel });
            AcceptButton = btn_OK;
            CancelButton = btn_Cancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Подключение к Oracle";
            ResumeLayout(false);

            // Starts as an empty builder so the property is never null before the first successful
            // connect.
            ConnectionString = new OracleConnectionStringBuilder();
        }

        /// <summary>Строка подключения последнего открытого подключения.</summary>
        internal OracleConnectionStringBuilder ConnectionString { get; private set; }

        /// <summary>
        /// С useDefault сначала пробует подключение по умолчанию из настроек без показа диалога.
        /// </summary>
        internal DialogResult ShowDialog(IWin32Window owner, bool useDefault)
        {
            connection = null;
            FrmProperties prop = NetClass.Engn.Prop;
            // A default of another provider type, or an empty one, is ignored, and the dialog
            // opens with whatever the fields already hold.
            if (prop.DefaultConnectionType == DBConnectionNet.DBProviderType.Oracle && prop.DefaultConnectionString != "")
            {
                OracleConnectionStringBuilder def = new OracleConnectionStringBuilder(prop.DefaultConnectionString);
                txt_User.Text = def.UserID;
                txt_DataSource.Text = def.DataSource;
                // The fields are filled even when useDefault is false, so the user sees the stored
                // values and can edit them.
                txt_Password.Text = def.Password;
                // A failed silent attempt shows no message and falls through to the dialog with
                // the fields already filled.
                if (useDefault && TryConnect(false))
                    return DialogResult.OK;
            }
            // This is the base Form.ShowDialog; its result is OK only if btn_OK_Click managed to
            // connect.
            return ShowDialog(owner);
        }

        /// <summary>Открытое подключение, полученное диалогом.</summary>
        internal OracleConnection ReturnConnection()
        {
            return connection;
        }

        private bool TryConnect(bool showError)
        {
            try
            {
                // Only UserID, Password and DataSource come from the fields; other keywords in the
                // stored default string are not carried into the new connection.
                OracleConnectionStringBuilder csb = new OracleConnectionStringBuilder();
                csb.UserID = txt_User.Text;
                csb.Password = txt_Password.Text;
                csb.DataSource = txt_DataSource.Text;
                OracleConnection cn = new OracleConnection(csb.ConnectionString);
                // Open throws on any failure, so the assignments below run only for a working
                // connection and the previous values survive a failed attempt.
                cn.Open();
                connection = cn;
                ConnectionString = csb;
                return true;
            }
            catch (Exception ex)
            {
                // The message is the resource text followed by the exception text; the silent
                // default attempt passes false and shows nothing.
                if (showError)
                    XtraMessageBox.Show(this, SmartPanelsRes.Properties.Resources.ErrorDBConnectionOpen + Environment.NewLine + Utils.GetExceptionString(ex),
                        Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            if (TryConnect(true))
                DialogResult = DialogResult.OK;
        }
    }
}
