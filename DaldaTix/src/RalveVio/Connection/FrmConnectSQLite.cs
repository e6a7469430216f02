/*
 * Dialog that opens an existing SQLite database file, typed in or picked with a file browser, and
 * can ask the host application for its own connection to the same file. ShowDialog(owner,
 * useDefault) fills the path from the saved default when its type is SQLite and its string is not
 * empty; with useDefault it first tries to open that file silently. TryConnect turns the path into
 * a full path and opens it, and only on success keeps the open connection and the builder. The OK
 * button closes the form only after that succeeds; callers then read ReturnConnection,
 * ConnectionString or GetMiConnection.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace RalveVio.Connection
{
    /// <summary>
    /// Подключение к файлу БД SQLite.
    /// </summary>
    internal class FrmConnectSQLite : Form
    {
        private Label lbl_File;
        private TextBox txt_File;
        private Button btn_Browse;
        private Button btn_OK;
        private Button btn_Cancel;

        /// <summary>
        /// Set only by a successful TryConnect and reset to null at the start of ShowDialog(owner,
        /// useDefault), so it is null after Cancel.
        /// </summary>
        private SQLiteConnection connection;

        public FrmConnectSQLite()
        {
            lbl_File = new Label();
            txt_File = new TextBox();
            btn_Browse = new Button();
            btn_OK = new Button();
            btn_Cancel = new Button();
            SuspendLayout();

            lbl_File.Text = "Файл базы данных:";
            lbl_File.SetBounds(12, 12, 300, 18);
            txt_File.SetBounds(12, 32, 330, 21);
            btn_Browse.Text = "...";
            btn_Browse.SetBounds(348, 31, 30, 23);
            btn_Browse.Click += new EventHandler(btn_Browse_Click);
            btn_OK.Text = "OK";
            btn_OK.SetBounds(210, 68, 80, 25);
            // OK has no DialogResult of its own; btn_OK_Click closes the form only when the
            // database opens.
            btn_OK.Click += new EventHandler(btn_OK_Click);
            btn_Cancel.Text = "Отмена";
            btn_Cancel.DialogResult = DialogResult.Cancel;
            btn_Cancel.SetBounds(298, 68, 80, 25);

            ClientSize = new System.Drawing.Size(390, 104);
            Controls.AddRange(new Control[] { lbl_File, txt_File, btn_Browse, btn_OK, btn_Cancel });
            AcceptButton = btn_OK;
            CancelButton = btn_Cancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Подключение к SQLite";
            ResumeLayout(false);

            // Stays an empty builder until the first successful connect, so the property is never
            // null.
            ConnectionString = new SQLiteConnectionStringBuilder();
        }

        /// <summary>Строка подключения последнего открытого подключения.</summary>
        internal SQLiteConnectionStringBuilder ConnectionString { get; private set; }

        /// <summary>
        /// С useDefault сначала пробует подключение по умолчанию из настроек без показа диалога.
        /// </summary>
        internal DialogResult ShowDialog(IWin32Window owner, bool useDefault)
        {
            connection = null;
            FrmProperties prop = NetClass.Engn.Prop;
            if (prop.DefaultConnectionType == DBConnectionNet.DBProviderType.SQLite && prop.DefaultConnectionString != "")
            {
                SQLiteConnectionStringBuilder def = new SQLiteConnectionStringBuilder(prop.DefaultConnectionString);
                // Only the data source is taken from the default string; TryConnect builds a fresh
                // string from this path, so other stored keywords are not reused.
                txt_File.Text = def.DataSource;
                // A failed silent attempt shows no message, and the dialog opens with the path
                // filled in.
                if (useDefault && TryConnect(false))
                    return DialogResult.OK;
            }
            return ShowDialog(owner);
        }

        /// <summary>Открытое подключение, полученное диалогом.</summary>
        internal SQLiteConnection ReturnConnection()
        {
            return connection;
        }

        /// <summary>
        /// Номер подключения MapInfo к той же БД (процедура sp_GetSQLiteConnection MBX); hdbc -
        /// прежний номер, который MapInfo может вернуть, если он ещё действует.
        /// </summary>
        internal int GetMiConnection(int hdbc)
        {
            // Uses the data source of the last successful connection, so call it after ShowDialog
            // returned OK. The result is unboxed with (int), which needs the command to return a
            // boxed int.
            return (int)MiHost.EvalCommand("sp_GetSQLiteConnection", ConnectionString.DataSource, hdbc);
        }

        private bool TryConnect(bool showError)
        {
            try
            {
                SQLiteConnectionStringBuilder csb = new SQLiteConnectionStringBuilder();
                // Trim drops surrounding spaces and GetFullPath resolves a relative name against
                // the current directory; for example, data.db becomes that directory plus data.db.
                // A field that is empty after trimming makes GetFullPath throw, which ends in the
                // catch as a failed attempt.
                csb.DataSource = Path.GetFullPath(txt_File.Text.Trim());
                // Only an existing database is opened; a mistyped name does not create an empty one.
                csb.FailIfMissing = true;
                SQLiteConnection cn = new SQLiteConnection(csb.ConnectionString);
                // Open throws when the file is missing or cannot be opened, so connection and
                // ConnectionString change only for a working database.
                cn.Open();
                connection = cn;
                ConnectionString = csb;
                return true;
            }
            catch (Exception ex)
            {
                // Only the OK button passes true; the silent default attempt stays quiet.
                if (showError)
                    XtraMessageBox.Show(this, SmartPanelsRes.Properties.Resources.ErrorDBConnectionOpen + Environment.NewLine + Utils.GetExceptionString(ex),
                        Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        private void btn_Browse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                // The filter offers *.sqlite and *.db files first and all files second.
                dlg.Filter = "SQLite (*.sqlite;*.db)|*.sqlite;*.db|Все файлы (*.*)|*.*";
                // The browser starts from the typed name, and the field changes only when the user
                // confirms a file.
                dlg.FileName = txt_File.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    txt_File.Text = dlg.FileName;
            }
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            if (TryConnect(true))
                DialogResult = DialogResult.OK;
        }
    }
}
