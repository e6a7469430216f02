namespace MapMngr.CopyDB
{
    partial class WizCopyPG
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizCopyPG));
            this.wiz = new DevExpress.XtraWizard.WizardControl();
            this.wiz0 = new DevExpress.XtraWizard.WelcomeWizardPage();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.wiz1 = new DevExpress.XtraWizard.WizardPage();
            this.txt_dst = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.txt_src = new DevExpress.XtraEditors.ButtonEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.wizEnd = new DevExpress.XtraWizard.CompletionWizardPage();
            this.wiz3 = new DevExpress.XtraWizard.WizardPage();
            this.txt_terplan = new DevExpress.XtraEditors.TextEdit();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.gr_mapmngr = new DevExpress.XtraEditors.RadioGroup();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.gr_mapinfo = new DevExpress.XtraEditors.RadioGroup();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.wiz4 = new DevExpress.XtraWizard.WizardPage();
            this.lbl_create_schemas = new DevExpress.XtraEditors.LabelControl();
            this.wiz5 = new DevExpress.XtraWizard.WizardPage();
            this.progressCreate = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.txt_exec = new DevExpress.XtraEditors.MemoEdit();
            this.wiz2 = new DevExpress.XtraWizard.WizardPage();
            this.txt_read_src = new DevExpress.XtraEditors.MemoEdit();
            this.wiz6 = new DevExpress.XtraWizard.WizardPage();
            this.txt_copy = new DevExpress.XtraEditors.MemoEdit();
            this.progressCopy = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.wiz7 = new DevExpress.XtraWizard.WizardPage();
            this.txt_Validate = new DevExpress.XtraEditors.MemoEdit();
            this.progressValidate = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.wiz)).BeginInit();
            this.wiz.SuspendLayout();
            this.wiz0.SuspendLayout();
            this.wiz1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt_dst.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_src.Properties)).BeginInit();
            this.wiz3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt_terplan.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gr_mapmngr.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gr_mapinfo.Properties)).BeginInit();
            this.wiz4.SuspendLayout();
            this.wiz5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressCreate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_exec.Properties)).BeginInit();
            this.wiz2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt_read_src.Properties)).BeginInit();
            this.wiz6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt_copy.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressCopy.Properties)).BeginInit();
            this.wiz7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Validate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressValidate.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // wiz
            // 
            this.wiz.CancelText = "Отмена";
            this.wiz.Controls.Add(this.wiz0);
            this.wiz.Controls.Add(this.wiz1);
            this.wiz.Controls.Add(this.wizEnd);
            this.wiz.Controls.Add(this.wiz3);
            this.wiz.Controls.Add(this.wiz4);
            this.wiz.Controls.Add(this.wiz5);
            this.wiz.Controls.Add(this.wiz2);
            this.wiz.Controls.Add(this.wiz6);
            this.wiz.Controls.Add(this.wiz7);
            this.wiz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wiz.FinishText = "&Завершить";
            this.wiz.HelpText = "&Помощь";
            this.wiz.Location = new System.Drawing.Point(0, 0);
            this.wiz.Name = "wiz";
            this.wiz.NextText = "&Далее >";
            this.wiz.Pages.AddRange(new DevExpress.XtraWizard.BaseWizardPage[] {
            this.wiz0,
            this.wiz1,
            this.wiz2,
            this.wiz3,
            this.wiz4,
            this.wiz5,
            this.wiz6,
            this.wiz7,
            this.wizEnd});
            this.wiz.PreviousText = "< &Назад";
            this.wiz.Size = new System.Drawing.Size(645, 452);
            this.wiz.Text = "";
            this.wiz.WizardStyle = DevExpress.XtraWizard.WizardStyle.WizardAero;
            // 
            // wiz0
            // 
            this.wiz0.AllowBack = false;
            this.wiz0.Controls.Add(this.labelControl1);
            this.wiz0.IntroductionText = "";
            this.wiz0.Name = "wiz0";
            this.wiz0.Padding = new System.Windows.Forms.Padding(3);
            this.wiz0.ProceedText = "Для продолжения нажмите Далее";
            this.wiz0.Size = new System.Drawing.Size(585, 284);
            this.wiz0.Text = "Помощник создания базы данных Терпланирования";
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelControl1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelControl1.Location = new System.Drawing.Point(3, 3);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(579, 278);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = resources.GetString("labelControl1.Text");
            // 
            // wiz1
            // 
            this.wiz1.AllowBack = false;
            this.wiz1.Controls.Add(this.txt_dst);
            this.wiz1.Controls.Add(this.labelControl3);
            this.wiz1.Controls.Add(this.txt_src);
            this.wiz1.Controls.Add(this.labelControl2);
            this.wiz1.Name = "wiz1";
            this.wiz1.Padding = new System.Windows.Forms.Padding(3);
            this.wiz1.Size = new System.Drawing.Size(585, 284);
            this.wiz1.Text = "Подключения к базам данных";
            // 
            // txt_dst
            // 
            this.txt_dst.Dock = System.Windows.Forms.DockStyle.Top;
            this.txt_dst.Location = new System.Drawing.Point(3, 55);
            this.txt_dst.Name = "txt_dst";
            this.txt_dst.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txt_dst.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.txt_dst.Size = new System.Drawing.Size(579, 20);
            this.txt_dst.TabIndex = 3;
            // 
            // labelControl3
            // 
            this.labelControl3.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelControl3.Location = new System.Drawing.Point(3, 36);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.labelControl3.Size = new System.Drawing.Size(356, 19);
            this.labelControl3.TabIndex = 2;
            this.labelControl3.Text = "Подключение к СУБД PostgreSQL, где будет размещена база данных";
            // 
            // txt_src
            // 
            this.txt_src.Dock = System.Windows.Forms.DockStyle.Top;
            this.txt_src.Location = new System.Drawing.Point(3, 16);
            this.txt_src.Name = "txt_src";
            this.txt_src.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.txt_src.Size = new System.Drawing.Size(579, 20);
            this.txt_src.TabIndex = 0;
            // 
            // labelControl2
            // 
            this.labelControl2.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelControl2.Location = new System.Drawing.Point(3, 3);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(250, 13);
            this.labelControl2.TabIndex = 1;
            this.labelControl2.Text = "Источник - база данных SQLite Терпланирования";
            // 
            // wizEnd
            // 
            this.wizEnd.AllowBack = false;
            this.wizEnd.AllowCancel = false;
            this.wizEnd.Name = "wizEnd";
            this.wizEnd.Size = new System.Drawing.Size(585, 284);
            this.wizEnd.Text = "Создание базы данных успешно завершено";
            // 
            // wiz3
            // 
            this.wiz3.Controls.Add(this.txt_terplan);
            this.wiz3.Controls.Add(this.labelControl6);
            this.wiz3.Controls.Add(this.gr_mapmngr);
            this.wiz3.Controls.Add(this.labelControl5);
            this.wiz3.Controls.Add(this.gr_mapinfo);
            this.wiz3.Controls.Add(this.labelControl4);
            this.wiz3.Name = "wiz3";
            this.wiz3.Padding = new System.Windows.Forms.Padding(3);
            this.wiz3.Size = new System.Drawing.Size(585, 284);
            this.wiz3.Text = "Параметры создания схем в СУБД";
            // 
            // txt_terplan
            // 
            this.txt_terplan.Dock = System.Windows.Forms.DockStyle.Top;
            this.txt_terplan.EditValue = "terplan";
            this.txt_terplan.Location = new System.Drawing.Point(3, 187);
            this.txt_terplan.Name = "txt_terplan";
            this.txt_terplan.Size = new System.Drawing.Size(579, 20);
            this.txt_terplan.TabIndex = 5;
            // 
            // labelControl6
            // 
            this.labelControl6.Appearance.Options.UseTextOptions = true;
            this.labelControl6.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelControl6.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelControl6.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl6.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelControl6.Location = new System.Drawing.Point(3, 153);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.labelControl6.Size = new System.Drawing.Size(579, 34);
            this.labelControl6.TabIndex = 4;
            this.labelControl6.Text = "Система Терпланирование хранит данные в отдельной схеме. При указании существующе" +
    "й схемы, все данные в ней будут стёрты.";
            // 
            // gr_mapmngr
            // 
            this.gr_mapmngr.Dock = System.Windows.Forms.DockStyle.Top;
            this.gr_mapmngr.EditValue = true;
            this.gr_mapmngr.Location = new System.Drawing.Point(3, 107);
            this.gr_mapmngr.Name = "gr_mapmngr";
            this.gr_mapmngr.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "Создать новую схему"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "Удалить и создать новую")});
            this.gr_mapmngr.Properties.ReadOnly = true;
            this.gr_mapmngr.Size = new System.Drawing.Size(579, 46);
            this.gr_mapmngr.TabIndex = 3;
            // 
            // labelControl5
            // 
            this.labelControl5.Appearance.Options.UseTextOptions = true;
            this.labelControl5.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelControl5.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelControl5.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl5.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelControl5.Location = new System.Drawing.Point(3, 83);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
            this.labelControl5.Size = new System.Drawing.Size(579, 24);
            this.labelControl5.TabIndex = 2;
            this.labelControl5.Text = "Система Терпланирование использует схему \'mapmngr\' для хранения данных о слоях, к" +
    "артах, справочниках.";
            // 
            // gr_mapinfo
            // 
            this.gr_mapinfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.gr_mapinfo.EditValue = true;
            this.gr_mapinfo.Location = new System.Drawing.Point(3, 37);
            this.gr_mapinfo.Name = "gr_mapinfo";
            this.gr_mapinfo.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(true, "Создать новую схему"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(false, "Использовать существующую")});
            this.gr_mapinfo.Properties.ReadOnly = true;
            this.gr_mapinfo.Size = new System.Drawing.Size(579, 46);
            this.gr_mapinfo.TabIndex = 1;
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.Options.UseTextOptions = true;
            this.labelControl4.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelControl4.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.labelControl4.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl4.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelControl4.Location = new System.Drawing.Point(3, 3);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(579, 34);
            this.labelControl4.TabIndex = 0;
            this.labelControl4.Text = "Для работы ГИС MapInfo с СУБД PostgreSQL требуется схема \'mapinfo\' и таблица \'map" +
    "info_mapcatalog\', где размещаются метаданные";
            // 
            // wiz4
            // 
            this.wiz4.Controls.Add(this.lbl_create_schemas);
            this.wiz4.Name = "wiz4";
            this.wiz4.Size = new System.Drawing.Size(585, 284);
            this.wiz4.Text = "Проверьте параметры создания базы данных Терпланирования";
            // 
            // lbl_create_schemas
            // 
            this.lbl_create_schemas.Appearance.Options.UseTextOptions = true;
            this.lbl_create_schemas.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.lbl_create_schemas.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.lbl_create_schemas.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lbl_create_schemas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_create_schemas.Location = new System.Drawing.Point(0, 0);
            this.lbl_create_schemas.Name = "lbl_create_schemas";
            this.lbl_create_schemas.Size = new System.Drawing.Size(585, 284);
            this.lbl_create_schemas.TabIndex = 0;
            this.lbl_create_schemas.Text = resources.GetString("lbl_create_schemas.Text");
            // 
            // wiz5
            // 
            this.wiz5.AllowBack = false;
            this.wiz5.Controls.Add(this.progressCreate);
            this.wiz5.Controls.Add(this.txt_exec);
            this.wiz5.Name = "wiz5";
            this.wiz5.Size = new System.Drawing.Size(585, 284);
            this.wiz5.Text = "Создание базы данных";
            // 
            // progressCreate
            // 
            this.progressCreate.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressCreate.EditValue = 0;
            this.progressCreate.Location = new System.Drawing.Point(0, 266);
            this.progressCreate.Name = "progressCreate";
            this.progressCreate.Size = new System.Drawing.Size(585, 18);
            this.progressCreate.TabIndex = 9;
            // 
            // txt_exec
            // 
            this.txt_exec.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_exec.Location = new System.Drawing.Point(0, 0);
            this.txt_exec.Name = "txt_exec";
            this.txt_exec.Properties.ReadOnly = true;
            this.txt_exec.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txt_exec.Properties.UseReadOnlyAppearance = false;
            this.txt_exec.Size = new System.Drawing.Size(585, 284);
            this.txt_exec.TabIndex = 0;
            // 
            // wiz2
            // 
            this.wiz2.Controls.Add(this.txt_read_src);
            this.wiz2.Name = "wiz2";
            this.wiz2.Size = new System.Drawing.Size(585, 284);
            this.wiz2.Text = "Чтение метаданных источника";
            // 
            // txt_read_src
            // 
            this.txt_read_src.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_read_src.Location = new System.Drawing.Point(0, 0);
            this.txt_read_src.Name = "txt_read_src";
            this.txt_read_src.Properties.ReadOnly = true;
            this.txt_read_src.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txt_read_src.Properties.UseReadOnlyAppearance = false;
            this.txt_read_src.Size = new System.Drawing.Size(585, 284);
            this.txt_read_src.TabIndex = 1;
            // 
            // wiz6
            // 
            this.wiz6.AllowBack = false;
            this.wiz6.Controls.Add(this.txt_copy);
            this.wiz6.Controls.Add(this.progressCopy);
            this.wiz6.Name = "wiz6";
            this.wiz6.Size = new System.Drawing.Size(585, 284);
            this.wiz6.Text = "Копирование данных";
            // 
            // txt_copy
            // 
            this.txt_copy.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_copy.Location = new System.Drawing.Point(0, 0);
            this.txt_copy.Name = "txt_copy";
            this.txt_copy.Properties.ReadOnly = true;
            this.txt_copy.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txt_copy.Properties.UseReadOnlyAppearance = false;
            this.txt_copy.Size = new System.Drawing.Size(585, 266);
            this.txt_copy.TabIndex = 7;
            // 
            // progressCopy
            // 
            this.progressCopy.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressCopy.EditValue = 0;
            this.progressCopy.Location = new System.Drawing.Point(0, 266);
            this.progressCopy.Name = "progressCopy";
            this.progressCopy.Size = new System.Drawing.Size(585, 18);
            this.progressCopy.TabIndex = 8;
            // 
            // wiz7
            // 
            this.wiz7.AllowBack = false;
            this.wiz7.Controls.Add(this.txt_Validate);
            this.wiz7.Controls.Add(this.progressValidate);
            this.wiz7.Name = "wiz7";
            this.wiz7.Size = new System.Drawing.Size(585, 284);
            this.wiz7.Text = "Проверка загруженных данных";
            // 
            // txt_Validate
            // 
            this.txt_Validate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_Validate.Location = new System.Drawing.Point(0, 0);
            this.txt_Validate.Name = "txt_Validate";
            this.txt_Validate.Properties.ReadOnly = true;
            this.txt_Validate.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txt_Validate.Properties.UseReadOnlyAppearance = false;
            this.txt_Validate.Size = new System.Drawing.Size(585, 266);
            this.txt_Validate.TabIndex = 9;
            // 
            // progressValidate
            // 
            this.progressValidate.AllowDrop = true;
            this.progressValidate.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressValidate.EditValue = 0;
            this.progressValidate.Location = new System.Drawing.Point(0, 266);
            this.progressValidate.Name = "progressValidate";
            this.progressValidate.Size = new System.Drawing.Size(585, 18);
            this.progressValidate.TabIndex = 10;
            // 
            // ofd
            // 
            this.ofd.Filter = "SQLite|*.sqlite|Все файлы|*.*";
            // 
            // WizCopyPG
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(645, 452);
            this.Controls.Add(this.wiz);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "WizCopyPG";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Создание базы данных Терпланирования";
            ((System.ComponentModel.ISupportInitialize)(this.wiz)).EndInit();
            this.wiz.ResumeLayout(false);
            this.wiz0.ResumeLayout(false);
            this.wiz1.ResumeLayout(false);
            this.wiz1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt_dst.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_src.Properties)).EndInit();
            this.wiz3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txt_terplan.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gr_mapmngr.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gr_mapinfo.Properties)).EndInit();
            this.wiz4.ResumeLayout(false);
            this.wiz5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.progressCreate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_exec.Properties)).EndInit();
            this.wiz2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txt_read_src.Properties)).EndInit();
            this.wiz6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txt_copy.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressCopy.Properties)).EndInit();
            this.wiz7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txt_Validate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressValidate.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraWizard.WizardControl wiz;
        private DevExpress.XtraWizard.WelcomeWizardPage wiz0;
        private DevExpress.XtraWizard.WizardPage wiz1;
        private DevExpress.XtraWizard.CompletionWizardPage wizEnd;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.ButtonEdit txt_src;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private System.Windows.Forms.OpenFileDialog ofd;
        private DevExpress.XtraEditors.ButtonEdit txt_dst;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraWizard.WizardPage wiz3;
        private DevExpress.XtraEditors.RadioGroup gr_mapinfo;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraEditors.RadioGroup gr_mapmngr;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraWizard.WizardPage wiz4;
        private DevExpress.XtraEditors.TextEdit txt_terplan;
        private DevExpress.XtraEditors.LabelControl lbl_create_schemas;
        private DevExpress.XtraWizard.WizardPage wiz5;
        private DevExpress.XtraEditors.MemoEdit txt_exec;
        private DevExpress.XtraWizard.WizardPage wiz2;
        private DevExpress.XtraEditors.MemoEdit txt_read_src;
        private DevExpress.XtraWizard.WizardPage wiz6;
        private DevExpress.XtraEditors.MemoEdit txt_copy;
        private DevExpress.XtraEditors.MarqueeProgressBarControl progressCopy;
        private DevExpress.XtraEditors.MarqueeProgressBarControl progressCreate;
        private DevExpress.XtraWizard.WizardPage wiz7;
        private DevExpress.XtraEditors.MemoEdit txt_Validate;
        private DevExpress.XtraEditors.MarqueeProgressBarControl progressValidate;
    }
}
