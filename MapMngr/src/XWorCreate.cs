/*
 * Collects the source and the name for a new or replaced extended workspace. The source is the
 * current MapInfo workspace, a .wor file or a .xwor file. In file mode the dialog instead collects
 * a path to save a .xwor file. The caller reads OpenType, OpenFileName and XWorName after
 * ShowDialog. Every edit goes through DoVisible, which shows the file picker for file sources. It
 * enables OK only when the name is non-blank and, for a file source, the file exists.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace MapMngr
{
    /// <summary>
    /// Параметры создания (замены) расширенного рабочего набора: источник и название.
    /// В режиме файла (FileMode) вместо названия выбирается файл .xwor для сохранения
    /// </summary>
    public class XWorCreate : XtraForm
    {
        private RadioGroup gr_Source;
        private ButtonEdit txt_File;
        private TextEdit txt_Name;
        private ButtonEdit txt_SaveFile;
        private LabelControl lbl_File;
        private LabelControl lbl_Name;
        private PanelControl pnl_Buttons;
        private SimpleButton btn_OK;
        private SimpleButton btn_Cancel;
        /// <summary>
        /// Chooses which box XWorName reads: txt_Name normally, txt_SaveFile in file mode.
        /// </summary>
        private bool fileMode = false;

        public XWorCreate()
        {
            InitializeComponent();
            // Sets the initial state: source 0, file row hidden, and OK disabled because the name
            // is empty.
            DoVisible();
        }

        /// <summary>
        /// Диалог замены: название набора уже известно
        /// </summary>
        public XWorCreate(string XWorName)
            : this()
        {
            // Setting the text raises EditValueChanged, so DoVisible enables OK for a non-blank
            // name.
            txt_Name.Text = XWorName;
        }

        /// <summary>
        /// Источник: 0 - текущий рабочий набор MapInfo, 1 - файл .wor, 2 - файл .xwor
        /// </summary>
        public int OpenType { get { return (int)gr_Source.EditValue; } }

        /// <summary>
        /// Название набора (в режиме файла - имя сохраняемого файла .xwor)
        /// </summary>
        public string XWorName { get { return fileMode ? txt_SaveFile.Text.Trim() : txt_Name.Text.Trim(); } }

        /// <summary>
        /// Открываемый файл рабочего набора (OpenType 1 и 2)
        /// </summary>
        public string OpenFileName { get { return txt_File.Text; } }

        /// <summary>
        /// Сохранение в файл .xwor вместо записи в базу
        /// </summary>
        public bool FileMode
        {
            get { return fileMode; }
            set
            {
                fileMode = value;
                // из файла .xwor в файл .xwor сохранять нечего
                gr_Source.Properties.Items.RemoveAt(2);
                gr_Source.Properties.EndInit();
                // Resets to the current workspace, and the group's handler clears any chosen file.
                gr_Source.EditValue = 0;
                lbl_Name.Text = "Файл расширенного рабочего набора";
                txt_Name.Visible = false;
                txt_SaveFile.Visible = true;
                Text = "Сохранение расширенного рабочего набора в файл";
                // XWorName now reads the empty save-file box, so OK stays disabled until a target
                // is picked.
                DoVisible();
            }
        }

        private void DoVisible()
        {
            // OpenType is 1 or 2 here.
            bool fromFile = OpenType != 0;
            lbl_File.Visible = fromFile;
            txt_File.Visible = fromFile;
            // For example, the name "Roads" with source 1 and no file chosen gives File.Exists("")
            // false, so OK stays disabled.
            btn_OK.Enabled = XWorName != "" && (!fromFile || File.Exists(OpenFileName));
        }

        private void txt_File_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                // Source 1 filters .wor files. Any other source filters .xwor files.
                ofd.Filter = OpenType == 1 ? "Рабочий набор (*.wor)|*.wor" : "Расширенный рабочий набор (*.xwor)|*.xwor";
                if (ofd.ShowDialog(this) != DialogResult.OK)
                    return;
                txt_File.Text = ofd.FileName;
                // Fills an empty name from the file name, so C:\data\city.wor gives "city". In
                // file mode the name box is hidden and left alone.
                if (!fileMode && txt_Name.Text.Trim() == "")
                    txt_Name.Text = Path.GetFileNameWithoutExtension(ofd.FileName);
            }
        }

        private void txt_SaveFile_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "Расширенный рабочий набор (*.xwor)|*.xwor";
                // Setting the text raises EditValueChanged, which runs DoVisible.
                if (sfd.ShowDialog(this) == DialogResult.OK)
                    txt_SaveFile.Text = sfd.FileName;
            }
        }

        /// <summary>
        /// The EditValueChanged on gr_Source clears the chosen file, so a .wor path never carries
        /// over to the .xwor source. Controls are docked from the last added, so the radio group
        /// ends up on top.
        /// </summary>
        private void InitializeComponent()
        {
            this.gr_Source = new RadioGroup();
            this.lbl_File = new LabelControl();
            this.txt_File = new ButtonEdit();
            this.lbl_Name = new LabelControl();
            this.txt_Name = new TextEdit();
            this.txt_SaveFile = new ButtonEdit();
            this.pnl_Buttons = new PanelControl();
            this.btn_OK = new SimpleButton();
            this.btn_Cancel = new SimpleButton();
            this.gr_Source.Properties.BeginInit();
            this.SuspendLayout();
            // 
            // gr_Source
            // 
            this.gr_Source.Dock = DockStyle.Top;
            this.gr_Source.EditValue = 0;
            this.gr_Source.Height = 72;
            this.gr_Source.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "Текущий рабочий набор MapInfo"),
                new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Файл рабочего набора (*.wor)"),
                new DevExpress.XtraEditors.Controls.RadioGroupItem(2, "Файл расширенного рабочего набора (*.xwor)")});
            this.gr_Source.EditValueChanged += (s, e) => { txt_File.Text = ""; DoVisible(); };
            // 
            // lbl_File, txt_File
            // 
            this.lbl_File.Dock = DockStyle.Top;
            this.lbl_File.Padding = new Padding(0, 6, 0, 2);
            this.lbl_File.Text = "Файл";
            this.txt_File.Dock = DockStyle.Top;
            this.txt_File.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.txt_File.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txt_File_ButtonClick);
            this.txt_File.EditValueChanged += (s, e) => DoVisible();
            // 
            // lbl_Name, txt_Name, txt_SaveFile
            // 
            this.lbl_Name.Dock = DockStyle.Top;
            this.lbl_Name.Padding = new Padding(0, 6, 0, 2);
            this.lbl_Name.Text = "Название";
            this.txt_Name.Dock = DockStyle.Top;
            this.txt_Name.Properties.MaxLength = 255;
            this.txt_Name.EditValueChanged += (s, e) => DoVisible();
            this.txt_SaveFile.Dock = DockStyle.Top;
            this.txt_SaveFile.Visible = false;
            this.txt_SaveFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.txt_SaveFile_ButtonClick);
            this.txt_SaveFile.EditValueChanged += (s, e) => DoVisible();
            // 
            // pnl_Buttons
            // 
            this.pnl_Buttons.Controls.Add(this.btn_OK);
            this.pnl_Buttons.Controls.Add(this.btn_Cancel);
            this.pnl_Buttons.Dock = DockStyle.Bottom;
            this.pnl_Buttons.Height = 34;
            this.btn_OK.DialogResult = DialogResult.OK;
            this.btn_OK.Location = new System.Drawing.Point(196, 6);
            this.btn_OK.Text = "ОК";
            this.btn_Cancel.DialogResult = DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(277, 6);
            this.btn_Cancel.Text = "Отмена";
            // 
            // XWorCreate
            // 
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(360, 230);
            this.Controls.Add(this.txt_SaveFile);
            this.Controls.Add(this.txt_Name);
            this.Controls.Add(this.lbl_Name);
            this.Controls.Add(this.txt_File);
            this.Controls.Add(this.lbl_File);
            this.Controls.Add(this.gr_Source);
            this.Controls.Add(this.pnl_Buttons);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Padding = new Padding(5);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Расширенный рабочий набор";
            this.gr_Source.Properties.EndInit();
            this.ResumeLayout(false);
        }
    }
}
