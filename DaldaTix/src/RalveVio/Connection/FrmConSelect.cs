/*
 * Modal dialog that asks which kind of database connection to open: ODBC, Oracle or SQLite. The
 * constructor lays out the buttons and radio buttons by hand, with ODBC selected at the start.
 * OnLoad then disables Oracle and SQLite according to Engine.HasOracle and Engine.HasSQLite. After
 * the dialog closes with OK, the caller reads TypeConnection for the choice.
 */
using System;
using System.Windows.Forms;

namespace RalveVio.Connection
{
    /// <summary>
    /// Выбор типа подключения к БД. Oracle и SQLite предлагаются, только если они доступны.
    /// </summary>
    internal class FrmConSelect : Form
    {
        private RadioButton rb_Odbc;
        private RadioButton rb_Oracle;
        private RadioButton rb_SQLite;
        private Button btn_OK;
        private Button btn_Cancel;

        /// <summary>
        /// Controls are built in code with fixed pixel bounds; SuspendLayout and
        /// ResumeLayout(false) hold layout back while they are added.
        /// </summary>
        public FrmConSelect()
        {
            rb_Odbc = new RadioButton();
            rb_Oracle = new RadioButton();
            rb_SQLite = new RadioButton();
            btn_OK = new Button();
            btn_Cancel = new Button();
            SuspendLayout();

            rb_Odbc.Text = "ODBC";
            rb_Odbc.SetBounds(16, 12, 200, 24);
            rb_Odbc.Checked = true;
            rb_Oracle.Text = "Oracle";
            rb_Oracle.SetBounds(16, 40, 200, 24);
            rb_SQLite.Text = "SQLite";
            rb_SQLite.SetBounds(16, 68, 200, 24);

            btn_OK.Text = "OK";
            // Setting DialogResult on the button lets a click close the modal form with OK without
            // a click handler.
            btn_OK.DialogResult = DialogResult.OK;
            btn_OK.SetBounds(60, 104, 80, 25);
            btn_Cancel.Text = "Отмена";
            btn_Cancel.DialogResult = DialogResult.Cancel;
            btn_Cancel.SetBounds(148, 104, 80, 25);

            ClientSize = new System.Drawing.Size(240, 140);
            Controls.AddRange(new Control[] { rb_Odbc, rb_Oracle, rb_SQLite, btn_OK, btn_Cancel });
            AcceptButton = btn_OK;
            CancelButton = btn_Cancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Тип подключения";
            ResumeLayout(false);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Availability is read when the form loads, not in the constructor.
            rb_Oracle.Enabled = Engine.HasOracle;
            rb_SQLite.Enabled = Engine.HasSQLite;
            // && binds tighter than ||, so this reads: Oracle disabled and checked, or SQLite
            // disabled and checked. In either case ODBC is selected instead, because disabling a
            // radio button does not uncheck it.
            if (!rb_Oracle.Enabled && rb_Oracle.Checked || !rb_SQLite.Enabled && rb_SQLite.Checked)
                rb_Odbc.Checked = true;
        }

        /// <summary>Выбранный тип подключения.</summary>
        internal DBConnectionNet.DBProviderType TypeConnection
        {
            get
            {
                // Oracle is tested first, then SQLite; anything else gives ODBC.
                if (rb_Oracle.Checked) return DBConnectionNet.DBProviderType.Oracle;
                if (rb_SQLite.Checked) return DBConnectionNet.DBProviderType.SQLite;
                return DBConnectionNet.DBProviderType.Odbc;
            }
        }
    }
}
