/*
 * Builds a DevExpress error dialog: a title label and error image in a top panel, a read-only
 * borderless memo for the message, a read-only details memo and two buttons, all laid out from the
 * form's resources.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SmartPanelsRes
{
	public class FrmException : Form
	{
		public FrmException()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			// components is never assigned in InitializeComponent, so the null check keeps
			// disposal from throwing.
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmException));
			this.pnl_Message = new DevExpress.XtraEditors.PanelControl();
			this.lbl_Title = new DevExpress.XtraEditors.LabelControl();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.txt_FullInfo = new DevExpress.XtraEditors.MemoEdit();
			this.pnl_Buttons = new DevExpress.XtraEditors.PanelControl();
			this.btn_FullInfo = new DevExpress.XtraEditors.SimpleButton();
			this.btn_OK = new DevExpress.XtraEditors.SimpleButton();
			this.txt_ErrorText = new DevExpress.XtraEditors.MemoEdit();
			((System.ComponentModel.ISupportInitialize)(this.pnl_Message)).BeginInit();
			this.pnl_Message.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txt_FullInfo.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pnl_Buttons)).BeginInit();
			this.pnl_Buttons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.txt_ErrorText.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// pnl_Message
			// 
			this.pnl_Message.Controls.Add(this.lbl_Title);
			this.pnl_Message.Controls.Add(this.pictureBox);
			resources.ApplyResources(this.pnl_Message, "pnl_Message");
			this.pnl_Message.Name = "pnl_Message";
			// 
			// lbl_Title
			// 
			this.lbl_Title.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
			resources.ApplyResources(this.lbl_Title, "lbl_Title");
			this.lbl_Title.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.lbl_Title.Name = "lbl_Title";
			// 
			// pictureBox
			// 
			resources.ApplyResources(this.pictureBox, "pictureBox");
			this.pictureBox.Image = global::SmartPanelsRes.Properties.Resources.Error;
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.TabStop = false;
			// 
			// txt_FullInfo
			// 
			resources.ApplyResources(this.txt_FullInfo, "txt_FullInfo");
			this.txt_FullInfo.Name = "txt_FullInfo";
			this.txt_FullInfo.Properties.AllowFocused = false;
			this.txt_FullInfo.Properties.ReadOnly = true;
			this.txt_FullInfo.UseOptimizedRendering = true;
			// 
			// pnl_Buttons
			// 
			this.pnl_Buttons.Controls.Add(this.btn_FullInfo);
			this.pnl_Buttons.Controls.Add(this.btn_OK);
			resources.ApplyResources(this.pnl_Buttons, "pnl_Buttons");
			this.pnl_Buttons.Name = "pnl_Buttons";
			// 
			// btn_FullInfo
			// 
			resources.ApplyResources(this.btn_FullInfo, "btn_FullInfo");
			this.btn_FullInfo.Name = "btn_FullInfo";
			// 
			// btn_OK
			// 
			resources.ApplyResources(this.btn_OK, "btn_OK");
			this.btn_OK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_OK.Name = "btn_OK";
			// 
			// txt_ErrorText
			// 
			resources.ApplyResources(this.txt_ErrorText, "txt_ErrorText");
			this.txt_ErrorText.Name = "txt_ErrorText";
			this.txt_ErrorText.Properties.AllowFocused = false;
			this.txt_ErrorText.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.txt_ErrorText.Properties.ReadOnly = true;
			this.txt_ErrorText.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.txt_ErrorText.TabStop = false;
			this.txt_ErrorText.UseOptimizedRendering = true;
			// 
			// FrmException
			// 
			this.AcceptButton = this.btn_OK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btn_OK;
			this.Controls.Add(this.txt_FullInfo);
			this.Controls.Add(this.pnl_Buttons);
			this.Controls.Add(this.txt_ErrorText);
			this.Controls.Add(this.pnl_Message);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmException";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.pnl_Message)).EndInit();
			this.pnl_Message.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txt_FullInfo.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pnl_Buttons)).EndInit();
			this.pnl_Buttons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.txt_ErrorText.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.PanelControl pnl_Message;
		private System.Windows.Forms.PictureBox pictureBox;
		protected DevExpress.XtraEditors.LabelControl lbl_Title;
		protected DevExpress.XtraEditors.MemoEdit txt_FullInfo;
		protected DevExpress.XtraEditors.PanelControl pnl_Buttons;
		/// <summary>
		/// Its DialogResult is Cancel and it is both AcceptButton and CancelButton, so Enter,
		/// Escape or a click all close the dialog with Cancel.
		/// </summary>
		protected DevExpress.XtraEditors.SimpleButton btn_OK;
		protected DevExpress.XtraEditors.MemoEdit txt_ErrorText;
		protected DevExpress.XtraEditors.SimpleButton btn_FullInfo;
	}
}
