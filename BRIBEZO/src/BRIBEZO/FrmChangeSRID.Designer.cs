namespace BRIBEZO
{
	partial class FrmChangeSRID
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.be_fName = new DevExpress.XtraEditors.ButtonEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.be_Prj = new DevExpress.XtraEditors.ButtonEdit();
			this.btn_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.btn_Apply = new DevExpress.XtraEditors.SimpleButton();
			this.progress = new DevExpress.XtraEditors.MarqueeProgressBarControl();
			this.ofd = new System.Windows.Forms.OpenFileDialog();
			this.lbl_Help = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.be_fName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.be_Prj.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.progress.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// be_fName
			// 
			this.be_fName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.be_fName.Location = new System.Drawing.Point(12, 32);
			this.be_fName.Name = "be_fName";
			this.be_fName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.be_fName.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.be_fName.Size = new System.Drawing.Size(414, 20);
			this.be_fName.TabIndex = 1;
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(13, 13);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(96, 13);
			this.labelControl1.TabIndex = 0;
			this.labelControl1.Text = "Файл базы данных";
			// 
			// labelControl2
			// 
			this.labelControl2.Location = new System.Drawing.Point(13, 59);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(100, 13);
			this.labelControl2.TabIndex = 2;
			this.labelControl2.Text = "Система координат";
			// 
			// be_Prj
			// 
			this.be_Prj.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.be_Prj.Location = new System.Drawing.Point(13, 79);
			this.be_Prj.Name = "be_Prj";
			this.be_Prj.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.be_Prj.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.be_Prj.Size = new System.Drawing.Size(413, 20);
			this.be_Prj.TabIndex = 3;
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_Cancel.Location = new System.Drawing.Point(350, 154);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
			this.btn_Cancel.TabIndex = 7;
			this.btn_Cancel.Text = "Отмена";
			// 
			// btn_Apply
			// 
			this.btn_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_Apply.Enabled = false;
			this.btn_Apply.Location = new System.Drawing.Point(269, 154);
			this.btn_Apply.Name = "btn_Apply";
			this.btn_Apply.Size = new System.Drawing.Size(75, 23);
			this.btn_Apply.TabIndex = 6;
			this.btn_Apply.Text = "Сменить СК";
			// 
			// progress
			// 
			this.progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.progress.Location = new System.Drawing.Point(12, 106);
			this.progress.Name = "progress";
			this.progress.Size = new System.Drawing.Size(413, 18);
			this.progress.TabIndex = 5;
			this.progress.Visible = false;
			// 
			// ofd
			// 
			this.ofd.Filter = "SQLite|*.sqlite|Все файлы|*.*";
			// 
			// lbl_Help
			// 
			this.lbl_Help.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lbl_Help.Appearance.BackColor = System.Drawing.SystemColors.Info;
			this.lbl_Help.Appearance.Image = global::BRIBEZO.Properties.Resources.description_icon;
			this.lbl_Help.Appearance.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lbl_Help.Appearance.Options.UseBackColor = true;
			this.lbl_Help.Appearance.Options.UseImage = true;
			this.lbl_Help.Appearance.Options.UseImageAlign = true;
			this.lbl_Help.Appearance.Options.UseTextOptions = true;
			this.lbl_Help.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.lbl_Help.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
			this.lbl_Help.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lbl_Help.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftTop;
			this.lbl_Help.Location = new System.Drawing.Point(13, 106);
			this.lbl_Help.Name = "lbl_Help";
			this.lbl_Help.Size = new System.Drawing.Size(413, 36);
			this.lbl_Help.TabIndex = 4;
			this.lbl_Help.Text = "Рекомендуется сделать копию базы данных перед сменой системы координат";
			// 
			// FrmChangeSRID
			// 
			this.AcceptButton = this.btn_Apply;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btn_Cancel;
			this.ClientSize = new System.Drawing.Size(438, 189);
			this.Controls.Add(this.progress);
			this.Controls.Add(this.btn_Apply);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.be_Prj);
			this.Controls.Add(this.labelControl2);
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.be_fName);
			this.Controls.Add(this.lbl_Help);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "FrmChangeSRID";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Смена системы координат";
			((System.ComponentModel.ISupportInitialize)(this.be_fName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.be_Prj.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.progress.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private DevExpress.XtraEditors.ButtonEdit be_fName;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl labelControl2;
		private DevExpress.XtraEditors.ButtonEdit be_Prj;
		private DevExpress.XtraEditors.SimpleButton btn_Cancel;
		private DevExpress.XtraEditors.SimpleButton btn_Apply;
		private DevExpress.XtraEditors.MarqueeProgressBarControl progress;
		private System.Windows.Forms.OpenFileDialog ofd;
		private DevExpress.XtraEditors.LabelControl lbl_Help;
	}
}
