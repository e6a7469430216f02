/*
 * A dialog that lets the user pick one file from a given list and give it a display name. The
 * constructor fills a sorted combo with wrapped paths. It preselects the first .tab file in the
 * order given, or else the first item. Each selection change rewrites the name box with the file
 * name cut at its first dot. The name box then enables OK only when it is not blank, and after OK
 * the caller reads FileName and TxtName.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraEditors;


namespace MapMngr
{
	/// <summary>
	/// Summary description for frm_SelectStartupFile.
	/// </summary>
	public class frm_SelectStartupFile : XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.ComboBoxEdit cb_Files;
		private DevExpress.XtraEditors.SimpleButton btn_OK;
		private DevExpress.XtraEditors.SimpleButton btn_Cancel;
		private DevExpress.XtraEditors.TextEdit txt_Name;

		/// <summary>
		/// Выбранный файл
		/// </summary>
		public string FileName { get { return ((CB_ITEM)cb_Files.SelectedItem).FullName;	} }

		/// <summary>
		/// Наименование для меню SPNavi
		/// </summary>
		public string TxtName { get { return txt_Name.Text;	} set { txt_Name.Text = value; } }

		/// <summary>
		/// Container for Foles
		/// </summary>
		private class CB_ITEM : IComparable
		{
			/// <summary>
			/// This is the path exactly as passed in, and Name and Extension are derived from it on
			/// each read.
			/// </summary>
			private string fullName;
			public CB_ITEM(string FullName)
			{
				fullName = FullName;
			}

			public override string ToString()
			{
				return Name;
			}

			#region IComparable Members

			/// <summary>
			/// Items compare by file name alone and ignore the directory, so C:\b\a.tab comes
			/// before C:\a\b.tab.
			/// </summary>
			public int CompareTo(object obj)
			{
				if (obj is CB_ITEM)
					return Name.CompareTo(((CB_ITEM)obj).Name);
				else
					throw new ArgumentException("object is not a CB_ITEM");
			}

			#endregion

			/// <summary>
			/// Полное имя файла
			/// </summary>
			public string FullName
			{
				get { return fullName; }
			}

			/// <summary>
			/// Имя файла
			/// </summary>
			public string Name
			{
				get
				{
					return Path.GetFileName(fullName);
				}
			}

			/// <summary>
			/// Расширение файла с точкой
			/// </summary>
			public string Extension
			{
				get
				{
					return Path.GetExtension(fullName);
				}
			}

		}
	
		/// <summary>
		/// Private <see cref="SelectStartupFile"/> Constructor
		/// </summary>		
		private frm_SelectStartupFile()
		{
		}

		/// <summary>
		/// Стандартный <see cref="SelectStartupFile"/> Constructor
		/// </summary>
		public frm_SelectStartupFile(string[] FileNames)
		{
			InitializeComponent();

			bool bFirstTABFile = false;
			CB_ITEM cbi;
			foreach (string item in FileNames)
			{
				cbi = new CB_ITEM(item);
				cb_Files.Properties.Items.Add(cbi);
				// ToLower lets .TAB match too, and the flag keeps the first match in input order
				// selected even when later .tab files follow.
				if (!bFirstTABFile && (cbi.Extension.ToLower() == ".tab"))
				{
					// Setting SelectedItem raises SelectedIndexChanged, which fills the name box
					// from this file.
					cb_Files.SelectedItem = cbi;
					bFirstTABFile = true;
				}
			}
			//статрует первый файл в списке
			if (cb_Files.Properties.Items.Count > 0 && !bFirstTABFile)
				cb_Files.SelectedIndex = 0;
		}

		private void btn_OK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void btn_Cancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void cb_Files_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			//ставим по умолчанию имя файла без расширения
			string a = ((CB_ITEM)cb_Files.SelectedItem).Name.Trim();
			// The name is cut at the first dot, not the last, so "roads.v2.tab" gives "roads", and
			// a name with no dot is kept whole.
			int dot = a.IndexOf('.');
			txt_Name.Text = dot >= 0 ? a.Substring(0, dot) : a;
		}

		private void txt_Name_EditValueChanged(object sender, System.EventArgs e)
		{
			if (txt_Name.Text.Trim() != "")
				btn_OK.Enabled = true;
			else
				btn_OK.Enabled = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.cb_Files = new DevExpress.XtraEditors.ComboBoxEdit();
			this.btn_OK = new DevExpress.XtraEditors.SimpleButton();
			this.btn_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.txt_Name = new DevExpress.XtraEditors.TextEdit();
			DevExpress.XtraEditors.LabelControl labelControl1 = new DevExpress.XtraEditors.LabelControl();
			DevExpress.XtraEditors.LabelControl labelControl2 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.cb_Files.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txt_Name.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// labelControl1
			// 
			labelControl1.Dock = System.Windows.Forms.DockStyle.Top;
			labelControl1.Location = new System.Drawing.Point(5, 5);
			labelControl1.Name = "labelControl1";
			labelControl1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
			labelControl1.Size = new System.Drawing.Size(152, 15);
			labelControl1.TabIndex = 0;
			labelControl1.Text = "Выберите запускающий файл";
			// 
			// labelControl2
			// 
			labelControl2.Dock = System.Windows.Forms.DockStyle.Top;
			labelControl2.Location = new System.Drawing.Point(5, 40);
			labelControl2.Name = "labelControl2";
			labelControl2.Padding = new System.Windows.Forms.Padding(0, 5, 0, 2);
			labelControl2.Size = new System.Drawing.Size(51, 20);
			labelControl2.TabIndex = 4;
			labelControl2.Text = "Название ";
			// 
			// cb_Files
			// 
			this.cb_Files.Dock = System.Windows.Forms.DockStyle.Top;
			this.cb_Files.Location = new System.Drawing.Point(5, 20);
			this.cb_Files.Name = "cb_Files";
			this.cb_Files.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cb_Files.Properties.Sorted = true;
			this.cb_Files.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.cb_Files.Size = new System.Drawing.Size(334, 20);
			this.cb_Files.TabIndex = 1;
			this.cb_Files.ToolTip = "Имя файла который будет запускаться в MapInfo";
			this.cb_Files.SelectedIndexChanged += new System.EventHandler(this.cb_Files_SelectedIndexChanged);
			// 
			// btn_OK
			// 
			this.btn_OK.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btn_OK.Enabled = false;
			this.btn_OK.Location = new System.Drawing.Point(94, 98);
			this.btn_OK.Name = "btn_OK";
			this.btn_OK.Size = new System.Drawing.Size(75, 23);
			this.btn_OK.TabIndex = 2;
			this.btn_OK.Text = "OK";
			this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_Cancel.Location = new System.Drawing.Point(175, 98);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(75, 22);
			this.btn_Cancel.TabIndex = 3;
			this.btn_Cancel.Text = "Отмена";
			this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
			// 
			// txt_Name
			// 
			this.txt_Name.Dock = System.Windows.Forms.DockStyle.Top;
			this.txt_Name.Location = new System.Drawing.Point(5, 60);
			this.txt_Name.Name = "txt_Name";
			this.txt_Name.Properties.MaxLength = 255;
			this.txt_Name.Size = new System.Drawing.Size(334, 20);
			this.txt_Name.TabIndex = 5;
			this.txt_Name.ToolTip = "Название отображаемое в менеджере";
			this.txt_Name.EditValueChanged += new System.EventHandler(this.txt_Name_EditValueChanged);
			// 
			// frm_SelectStartupFile
			// 
			this.AcceptButton = this.btn_OK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(344, 125);
			this.ControlBox = false;
			this.Controls.Add(this.txt_Name);
			this.Controls.Add(labelControl2);
			this.Controls.Add(this.btn_OK);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.cb_Files);
			this.Controls.Add(labelControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frm_SelectStartupFile";
			this.Padding = new System.Windows.Forms.Padding(5);
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Выбор файла";
			((System.ComponentModel.ISupportInitialize)(this.cb_Files.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txt_Name.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
