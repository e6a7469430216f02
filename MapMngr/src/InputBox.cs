/*
 * A modal dialog that asks the user for one line of text. The constructor sets the caption, the
 * prompt and the starting text. The caller shows the form, checks its DialogResult for OK or
 * Cancel, and then reads Value. Each edit re-checks whether the OK button should be enabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace MapMngr
{
	public class InputBox : XtraForm
	{
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.LabelControl lbl_Text;
		private DevExpress.XtraEditors.TextEdit txt_Edit;
		private DevExpress.XtraEditors.SimpleButton btn_OK;
		private DevExpress.XtraEditors.SimpleButton btn_Cancel;

		//запрещено использовать constructor без параметров
		private InputBox()
		{
		}

		/// <summary>
		/// Создание формы
		/// </summary>
		/// <param name="Title">Заголовок</param>
		/// <param name="Text">Текст в label</param>
		/// <param name="Default">По умолчанию</param>
		public InputBox(string Title, string Text, string Default)
		{
			// This must run first because it creates the label and the editor, so the assignments
			// below would throw NullReferenceException before it.
			InitializeComponent();
			this.Text = Title;
			lbl_Text.Text = Text;
			txt_Edit.Text = Default;

		}

		/// <summary>
		/// Значение введенное в textedit
		/// </summary>
		public string Value
		{
			get
			{
				return txt_Edit.Text;
			}
			set
			{
				txt_Edit.Text = value;
			}
		}

		private void btn_OK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void btn_Cancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void txt_Edit_EditValueChanged(object sender, System.EventArgs e)
		{
			// Trim makes input of only spaces count as empty, so OK is disabled for such input
			// too.
			if (txt_Edit.Text.Trim() != "")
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
			this.lbl_Text = new DevExpress.XtraEditors.LabelControl();
			this.txt_Edit = new DevExpress.XtraEditors.TextEdit();
			this.btn_OK = new DevExpress.XtraEditors.SimpleButton();
			this.btn_Cancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.txt_Edit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// lbl_Text
			// 
			this.lbl_Text.Dock = System.Windows.Forms.DockStyle.Top;
			this.lbl_Text.Location = new System.Drawing.Point(5, 5);
			this.lbl_Text.Name = "lbl_Text";
			this.lbl_Text.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.lbl_Text.Size = new System.Drawing.Size(43, 16);
			this.lbl_Text.TabIndex = 0;
			this.lbl_Text.Text = "Введите";
			// 
			// txt_Edit
			// 
			this.txt_Edit.Dock = System.Windows.Forms.DockStyle.Top;
			this.txt_Edit.Location = new System.Drawing.Point(5, 21);
			this.txt_Edit.Name = "txt_Edit";
			this.txt_Edit.Properties.MaxLength = 255;
			this.txt_Edit.Size = new System.Drawing.Size(286, 20);
			this.txt_Edit.TabIndex = 1;
			this.txt_Edit.EditValueChanged += new System.EventHandler(this.txt_Edit_EditValueChanged);
			// 
			// btn_OK
			// 
			this.btn_OK.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btn_OK.Location = new System.Drawing.Point(70, 47);
			this.btn_OK.Name = "btn_OK";
			this.btn_OK.Size = new System.Drawing.Size(75, 23);
			this.btn_OK.TabIndex = 4;
			this.btn_OK.Text = "OK";
			this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_Cancel.Location = new System.Drawing.Point(151, 47);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(75, 22);
			this.btn_Cancel.TabIndex = 5;
			this.btn_Cancel.Text = "Отмена";
			this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
			// 
			// InputBox
			// 
			this.AcceptButton = this.btn_OK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btn_Cancel;
			this.ClientSize = new System.Drawing.Size(296, 80);
			this.ControlBox = false;
			this.Controls.Add(this.btn_OK);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.txt_Edit);
			this.Controls.Add(this.lbl_Text);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximumSize = new System.Drawing.Size(100000, 105);
			this.MinimumSize = new System.Drawing.Size(0, 105);
			this.Name = "InputBox";
			this.Padding = new System.Windows.Forms.Padding(5);
			this.ShowInTaskbar = false;
			this.Text = "InputBox";
			((System.ComponentModel.ISupportInitialize)(this.txt_Edit.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
