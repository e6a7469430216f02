/*
 * Settings page for the plugin: it edits the folder for temporary files and hosts a button that
 * runs the WizCopyPG wizard. The folder starts as the user's temp path, and LoadSettings may
 * replace it from the stored CACHE_DIR attribute. When the host raises PropertyFormApplySettings,
 * the folder is written back to the settings XML and passed again to MapMngrConst.InitDir. Changes
 * made by the user mark the host's property form as changed; values set by code do not.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraTab;
using RalveVio;
using MapMngr.CopyDB;

namespace MapMngr
{
    /// <summary>
    /// Страница Менеджера карт в диалоге настроек: папка для временных файлов каталога
    /// и группа "Сервис" (создание базы данных Терпланирования, элементы других плагинов)
    /// </summary>
    public class Props : XtraUserControl
    {
        /// <summary>
        /// Атрибут настроек плагина: папка временных файлов
        /// </summary>
        private const string xml_CacheDir = "CACHE_DIR";

        private MapMngr plugin;

        public LayoutControl LC;
        public LayoutControlGroup lcg_Service;
        private LayoutControlGroup lcg_Root;
        private LayoutControlGroup lcg_Cache;
        private LayoutControlItem lci_CacheDir;
        private LayoutControlItem lci_CreateDB;
        private ButtonEdit txt_CacheDir;
        private SimpleButton btn_CreateDB;
        /// <summary>
        /// True only while SetCacheDir writes the edit, so txt_CacheDir_EditValueChanged does not
        /// count that write as a user change.
        /// </summary>
        private bool loading;

        public Props(MapMngr plugin, XtraTabPage page)
        {
            this.plugin = plugin;
            // Must come before SetCacheDir, which writes into txt_CacheDir.
            InitializeComponent();

            // пока настроек нет, временные файлы хранятся в папке временных файлов пользователя
            SetCacheDir(Path.GetTempPath());

            MiHost.PropertyFormApplySettings += new XmlDocumentEventHandler(MiHost_PropertyFormApplySettings);
        }

        /// <summary>
        /// Загрузка настроек плагина
        /// </summary>
        internal void LoadSettings(XmlNode nd)
        {
            XmlAttribute attr = nd.Attributes[xml_CacheDir];
            // A missing or blank attribute keeps the folder already set, which is the temp path if
            // nothing was loaded before.
            if (attr != null && !string.IsNullOrWhiteSpace(attr.Value))
                SetCacheDir(attr.Value);
        }

        private void SetCacheDir(string path)
        {
            loading = true;
            txt_CacheDir.Text = path;
            loading = false;
            MapMngrConst.InitDir(new DirectoryInfo(path));
        }

        /// <summary>
        /// Сохранение настроек из диалога настроек
        /// </summary>
        void MiHost_PropertyFormApplySettings(object sender, XmlDocumentEventArgs e)
        {
            XmlNode nd = MiHost.GetPluginSettings(e.Document, MapMngrConst.pluginUID);
            // Without this plugin's settings node nothing is written and InitDir is not called
            // again.
            if (nd == null)
                return;
            Utils.MakeAttribute(nd, xml_CacheDir).Value = txt_CacheDir.Text;
            MapMngrConst.InitDir(new DirectoryInfo(txt_CacheDir.Text));
        }

        private void txt_CacheDir_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.Description = "Папка для временных файлов Менеджера карт";
                fbd.SelectedPath = txt_CacheDir.Text;
                if (fbd.ShowDialog(this) == DialogResult.OK)
                {
                    txt_CacheDir.Text = fbd.SelectedPath;
                    // The Text change also raises EditValueChanged with loading false, so the form
                    // is marked changed either way.
                    MiHost.PropertyFormChanded = true;
                }
            }
        }

        private void txt_CacheDir_EditValueChanged(object sender, EventArgs e)
        {
            if (!loading)
                MiHost.PropertyFormChanded = true;
        }

        private void btn_CreateDB_Click(object sender, EventArgs e)
        {
            try
            {
                using (WizCopyPG wiz = new WizCopyPG())
                    wiz.ShowDialog(this);
            }
            catch (Exception ex)
            {
                // Any exception from creating or showing the wizard is reported here and not
                // passed on.
                XtraMessageBox.Show(this, "Ошибка при создании базы данных:" + Environment.NewLine + ex.Message,
                    "Создание базы данных", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void InitializeComponent()
        {
            this.LC = new LayoutControl();
            this.lcg_Root = new LayoutControlGroup();
            this.lcg_Cache = new LayoutControlGroup();
            this.lcg_Service = new LayoutControlGroup();
            this.lci_CacheDir = new LayoutControlItem();
            this.lci_CreateDB = new LayoutControlItem();
            this.txt_CacheDir = new ButtonEdit();
            this.btn_CreateDB = new SimpleButton();
            this.LC.BeginInit();
            this.SuspendLayout();
            // 
            // txt_CacheDir
            // 
            this.txt_CacheDir.Name = "txt_CacheDir";
            this.txt_CacheDir.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txt_CacheDir_ButtonClick);
            this.txt_CacheDir.EditValueChanged += new EventHandler(this.txt_CacheDir_EditValueChanged);
            // 
            // btn_CreateDB
            // 
            this.btn_CreateDB.Name = "btn_CreateDB";
            this.btn_CreateDB.Text = "Создать базу данных Терпланирования...";
            this.btn_CreateDB.Click += new EventHandler(this.btn_CreateDB_Click);
            // 
            // lci_CacheDir
            // 
            this.lci_CacheDir.Control = this.txt_CacheDir;
            this.lci_CacheDir.Location = new System.Drawing.Point(0, 20);
            this.lci_CacheDir.Size = new System.Drawing.Size(420, 26);
            this.lci_CacheDir.Text = "Папка";
            this.lci_CacheDir.TextSize = new System.Drawing.Size(40, 13);
            // 
            // lcg_Cache
            // 
            this.lcg_Cache.Items.Add(this.lci_CacheDir);
            this.lcg_Cache.Location = new System.Drawing.Point(0, 0);
            this.lcg_Cache.Size = new System.Drawing.Size(420, 50);
            this.lcg_Cache.Text = "Временные файлы";
            // 
            // lci_CreateDB
            // 
            this.lci_CreateDB.Control = this.btn_CreateDB;
            this.lci_CreateDB.Location = new System.Drawing.Point(0, 20);
            this.lci_CreateDB.Size = new System.Drawing.Size(420, 28);
            this.lci_CreateDB.TextVisible = false;
            // 
            // lcg_Service
            // 
            this.lcg_Service.Items.Add(this.lci_CreateDB);
            this.lcg_Service.Location = new System.Drawing.Point(0, 50);
            this.lcg_Service.Size = new System.Drawing.Size(420, 200);
            this.lcg_Service.Text = "Сервис";
            // 
            // lcg_Root
            // 
            this.lcg_Root.Items.Add(this.lcg_Cache);
            this.lcg_Root.Items.Add(this.lcg_Service);
            this.lcg_Root.GroupBordersVisible = false;
            this.lcg_Root.Size = new System.Drawing.Size(420, 250);
            // 
            // LC
            // 
            this.LC.Controls.Add(this.txt_CacheDir);
            this.LC.Controls.Add(this.btn_CreateDB);
            this.LC.Dock = DockStyle.Fill;
            this.LC.Name = "LC";
            this.LC.Root = this.lcg_Root;
            // 
            // Props
            // 
            this.Controls.Add(this.LC);
            this.Name = "Props";
            this.Size = new System.Drawing.Size(420, 250);
            this.LC.EndInit();
            this.ResumeLayout(false);
        }
    }
}
