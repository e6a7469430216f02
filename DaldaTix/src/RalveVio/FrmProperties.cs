/*
 * Shows the system properties dialog. The General tab edits whether to connect at load, the
 * default connection type and connection state, and the Plugins tab lists plug-in files. The
 * values are read from and written to child nodes of a settings XmlNode. While the code fills
 * controls itself, the loading flag keeps change events from setting Changed, so Changed reflects
 * only user edits. OK saves through the engine only when something changed. Any other close asks
 * plug-ins to drop their changes and, if needed, reloads the saved settings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraTab;

namespace RalveVio
{
    /// <summary>
    /// Диалог свойств системы: общие настройки и подключение к БД, список плагинов и страницы,
    /// которые добавляют плагины (MiHost.AddPropertiesPage).
    /// </summary>
    internal class FrmProperties : Form
    {
        /// <summary>
        /// These are the names of the child elements that hold each setting inside the node passed
        /// to the load and save methods.
        /// </summary>
        private const string Node_AskOnLoad = "AskOnLoad";
        private const string Node_ConnectionType = "ConnectionType";
        private const string Node_ConnectionString = "ConnectionString";

        internal XtraTabControl Tab;
        private XtraTabPage tp_General;
        private XtraTabPage tp_Plugins;
        private CheckBox chk_AskOnLoad;
        private Label lbl_DefaultType;
        private ComboBox cmb_DefaultType;
        private Label lbl_Connection;
        private Button btn_Connect;
        private Button btn_Disconnect;
        private ListView lv_Plugins;
        private Button btn_RemovePlugin;
        private Panel pnl_Buttons;
        private Button btn_OK;
        private Button btn_Cancel;

        /// <summary>
        /// This is true only while settings are pushed into controls by code; Control_Changed then
        /// ignores the events.
        /// </summary>
        private bool loading;

        public FrmProperties()
        {
            InitializeComponent();
            DefaultConnectionString = "";
            SetConnection(null);
        }

        private void InitializeComponent()
        {
            Tab = new XtraTabControl();
            tp_General = new XtraTabPage();
            tp_Plugins = new XtraTabPage();
            chk_AskOnLoad = new CheckBox();
            lbl_DefaultType = new Label();
            cmb_DefaultType = new ComboBox();
            lbl_Connection = new Label();
            btn_Connect = new Button();
            btn_Disconnect = new Button();
            lv_Plugins = new ListView();
            btn_RemovePlugin = new Button();
            pnl_Buttons = new Panel();
            btn_OK = new Button();
            btn_Cancel = new Button();
            SuspendLayout();

            chk_AskOnLoad.Text = "Подключаться к базе данных при загрузке";
            chk_AskOnLoad.SetBounds(12, 12, 400, 24);
            chk_AskOnLoad.CheckedChanged += new EventHandler(Control_Changed);

            lbl_DefaultType.Text = "Подключение по умолчанию:";
            lbl_DefaultType.SetBounds(12, 46, 180, 21);
            cmb_DefaultType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmb_DefaultType.Items.AddRange(new object[] { "Нет", "ODBC", "Oracle", "SQLite" });
            cmb_DefaultType.SetBounds(200, 43, 150, 21);
            cmb_DefaultType.SelectedIndexChanged += new EventHandler(Control_Changed);

            lbl_Connection.SetBounds(12, 80, 420, 40);
            btn_Connect.Text = "Подключиться...";
            btn_Connect.SetBounds(12, 126, 130, 25);
            btn_Connect.Click += new EventHandler(btn_Connect_Click);
            btn_Disconnect.Text = "Отключиться";
            btn_Disconnect.SetBounds(150, 126, 130, 25);
            btn_Disconnect.Click += new EventHandler(btn_Disconnect_Click);

            tp_General.Text = "Общие";
            tp_General.Controls.AddRange(new Control[] { chk_AskOnLoad, lbl_DefaultType, cmb_DefaultType, lbl_Connection, btn_Connect, btn_Disconnect });

            lv_Plugins.View = View.Details;
            lv_Plugins.FullRowSelect = true;
            lv_Plugins.HideSelection = false;
            lv_Plugins.Columns.Add("Плагин", 120);
            lv_Plugins.Columns.Add("Описание", 160);
            lv_Plugins.Columns.Add("Версия", 60);
            lv_Plugins.Columns.Add("Файл", 200);
            lv_Plugins.SetBounds(8, 8, 440, 220);
            lv_Plugins.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btn_RemovePlugin.Text = "Удалить";
            btn_RemovePlugin.SetBounds(8, 236, 100, 25);
            btn_RemovePlugin.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btn_RemovePlugin.Click += new EventHandler(btn_RemovePlugin_Click);

            tp_Plugins.Text = SmartPanelsRes.Properties.Resources.PluginManagerName;
            tp_Plugins.Controls.AddRange(new Control[] { lv_Plugins, btn_RemovePlugin });

            Tab.Dock = DockStyle.Fill;
            Tab.TabPages.Add(tp_General);
            Tab.TabPages.Add(tp_Plugins);

            btn_OK.Text = "OK";
            btn_OK.SetBounds(290, 8, 80, 25);
            btn_OK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn_OK.Click += new EventHandler(btn_OK_Click);
            btn_Cancel.Text = "Отмена";
            btn_Cancel.SetBounds(378, 8, 80, 25);
            btn_Cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btn_Cancel.DialogResult = DialogResult.Cancel;
            pnl_Buttons.Dock = DockStyle.Bottom;
            pnl_Buttons.Size = new System.Drawing.Size(466, 41);
            pnl_Buttons.Controls.AddRange(new Control[] { btn_OK, btn_Cancel });

            ClientSize = new System.Drawing.Size(466, 340);
            Controls.Add(Tab);
            Controls.Add(pnl_Buttons);
            AcceptButton = btn_OK;
            CancelButton = btn_Cancel;
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = SmartPanelsRes.Properties.Resources.SmartPanelsMenuName;
            FormClosing += new FormClosingEventHandler(FrmProperties_FormClosing);
            ResumeLayout(false);
        }

        #region Settings

        /// <summary>Подключаться к БД при загрузке системы.</summary>
        internal bool AskOnLoad
        {
            // The value is read straight from the checkbox, so it includes unsaved edits.
            get { return chk_AskOnLoad.Checked; }
        }

        /// <summary>Есть несохранённые изменения (в том числе на страницах плагинов).</summary>
        internal bool Changed { get; set; }

        internal DBConnectionNet.DBProviderType DefaultConnectionType
        {
            // The combo index is cast to the enum, which relies on the item order None, ODBC,
            // Oracle, SQLite matching the enum values 0..3. For example, index 2 gives value 2,
            // and no selection (-1) gives None.
            get { return cmb_DefaultType.SelectedIndex < 0 ? DBConnectionNet.DBProviderType.None : (DBConnectionNet.DBProviderType)cmb_DefaultType.SelectedIndex; }
            private set { cmb_DefaultType.SelectedIndex = (int)value; }
        }

        /// <summary>Строка подключения по умолчанию (последнего открытого подключения).</summary>
        internal string DefaultConnectionString { get; private set; }

        internal void LoadSettings(XmlNode nd)
        {
            loading = true;
            // A missing element leaves the box unchecked, and XmlConvert accepts only "true",
            // "false", "1" or "0".
            XmlNode ask = nd[Node_AskOnLoad];
            chk_AskOnLoad.Checked = ask != null && XmlConvert.ToBoolean(ask.InnerText);
            loading = false;
        }

        internal void SaveSettings(XmlNode nd)
        {
            Utils.MakeNode(nd, Node_AskOnLoad).InnerText = XmlConvert.ToString(AskOnLoad);
            // Connection settings are saved into the same node, while loading them takes the
            // separate LoadConnectionSettings call.
            SaveConnectionSettings(nd);
        }

        internal void LoadConnectionSettings(XmlNode nd)
        {
            loading = true;
            XmlNode type = nd[Node_ConnectionType];
            DBConnectionNet.DBProviderType t;
            // TryParse takes the enum name as saved by SaveConnectionSettings, and a missing or
            // unknown value falls back to None.
            DefaultConnectionType = type != null && Enum.TryParse(type.InnerText, out t) ? t : DBConnectionNet.DBProviderType.None;
            XmlNode str = nd[Node_ConnectionString];
            DefaultConnectionString = str == null ? "" : str.InnerText;
            loading = false;
        }

        internal void SaveConnectionSettings(XmlNode nd)
        {
            Utils.MakeNode(nd, Node_ConnectionType).InnerText = DefaultConnectionType.ToString();
            Utils.MakeNode(nd, Node_ConnectionString).InnerText = DefaultConnectionString;
        }

        /// <summary>
        /// Показывает состояние подключения; открытое подключение становится подключением по умолчанию.
        /// </summary>
        internal void SetConnection(DBConnectionNet cn)
        {
            // A null or non-open connection takes the else branch, which is how the constructor's
            // SetConnection(null) shows the disconnected state.
            bool open = cn != null && cn.State == ConnectionState.Open;
            if (open)
            {
                // loading is set so that switching the combo to the open connection's type does
                // not count as a user change.
                loading = true;
                DefaultConnectionType = cn.ProviderType;
                DefaultConnectionString = cn.ConnectionString;
                loading = false;
                lbl_Connection.Text = string.Format("Подключено: {0} {1}", cn.ProviderType, cn.DataSource);
            }
            else
                lbl_Connection.Text = "Нет подключения к базе данных";
            // Exactly one of Connect and Disconnect is enabled, depending on whether the
            // connection is open.
            btn_Connect.Enabled = !open;
            btn_Disconnect.Enabled = open;
        }
        #endregion

        #region Plugins

        internal void ClearPluginList()
        {
            lv_Plugins.Items.Clear();
        }

        internal void AddPlugin(string name, string description, string version, string filePath, Guid uid)
        {
            ListViewItem item = new ListViewItem(new string[] { name, description, version, filePath });
            // The plug-in's uid travels in Tag, and the file path is the fourth column, which
            // Plugins reads back.
            item.Tag = uid;
            lv_Plugins.Items.Add(item);
        }

        /// <summary>
        /// Файлы плагинов для файла настроек: пути внутри папки плагинов - относительные.
        /// </summary>
        internal IEnumerable<string> Plugins
        {
            get
            {
                List<string> res = new List<string>();
                foreach (ListViewItem item in lv_Plugins.Items)
                {
                    string path = item.SubItems[3].Text;
                    // When Dir has not been set, the path is stored exactly as shown.
                    res.Add(Engine.Dir == null ? path : Utils.RelativePathTo(Engine.Dir.FullName, path));
                }
                return res;
            }
        }

        private void btn_RemovePlugin_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in lv_Plugins.SelectedItems)
            {
                lv_Plugins.Items.Remove(item);
                // Changed is set once per removed item, so with nothing selected the dialog stays
                // unchanged.
                Changed = true;
            }
        }
        #endregion

        private void Control_Changed(object sender, EventArgs e)
        {
            if (!loading)
                Changed = true;
        }

        private void btn_Connect_Click(object sender, EventArgs e)
        {
            MiHost.ConnectDBConnection(false);
        }

        private void btn_Disconnect_Click(object sender, EventArgs e)
        {
            NetClass.Engn.DisconnectDBConnection();
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            // Nothing is written unless something changed; a failed save keeps the dialog open.
            if (!Changed || NetClass.Engn.SaveSettings())
            {
                // Clearing Changed after a successful save means the next cancel does not reload
                // settings.
                Changed = false;
                DialogResult = DialogResult.OK;
            }
        }

        private void FrmProperties_FormClosing(object sender, FormClosingEventArgs e)
        {
            // No cancel handling happens after OK or when the engine no longer exists.
            if (DialogResult == DialogResult.OK || NetClass.Engn == null)
                return;
            // Cancelled: plug-ins drop their changes and the dialog gets the saved settings back.
            MiHost.OnPropertyFormCancel(new EventArgs());
            // Reloading happens only when something was edited; otherwise the controls already
            // match the saved settings.
            if (Changed)
            {
                // Before the first save the settings hold no node of the dialog: its default comes back.
                chk_AskOnLoad.Checked = false;
                NetClass.Engn.LoadFormSettings(null);
            }
        }
    }
}
