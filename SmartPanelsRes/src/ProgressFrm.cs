/*
 * With ControlBox off, the dialog closes only through its buttons, Enter or Escape. The controls
 * are protected so that a derived form can set the text and the progress.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SmartPanelsRes
{
	/// <summary>
	/// Base half of the progress dialog (RalveVio.ProgressFrm adds the behaviour): a label over a
	/// progress bar, and OK and Cancel buttons that close the dialog with OK and Cancel.
	/// </summary>
	public class ProgressFrm : XtraForm
	{
		public ProgressFrm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.Label = new DevExpress.XtraEditors.LabelControl();
			this.progressBar = new DevExpress.XtraEditors.ProgressBarControl();
			this.btn_OK = new DevExpress.XtraEditors.SimpleButton();
			this.btn_Cancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.progressBar.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// Label
			// 
			this.Label.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.Label.Location = new System.Drawing.Point(12, 9);
			this.Label.Name = "Label";
			this.Label.Size = new System.Drawing.Size(390, 16);
			// 
			// progressBar
			// 
			this.progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.progressBar.Location = new System.Drawing.Point(12, 28);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(390, 18);
			// 
			// btn_OK
			// 
			this.btn_OK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btn_OK.DialogResult = DialogResult.OK;
			this.btn_OK.Location = new System.Drawing.Point(246, 52);
			this.btn_OK.Name = "btn_OK";
			this.btn_OK.Size = new System.Drawing.Size(75, 23);
			this.btn_OK.Text = "OK";
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btn_Cancel.DialogResult = DialogResult.Cancel;
			this.btn_Cancel.Location = new System.Drawing.Point(327, 52);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
			this.btn_Cancel.Text = "Отмена";
			// 
			// ProgressFrm
			// 
			this.AcceptButton = this.btn_OK;
			this.CancelButton = this.btn_Cancel;
			this.ClientSize = new System.Drawing.Size(414, 81);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.btn_OK);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.Label);
			this.ControlBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "ProgressFrm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.progressBar.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		protected DevExpress.XtraEditors.LabelControl Label;
		protected DevExpress.XtraEditors.ProgressBarControl progressBar;
		protected DevExpress.XtraEditors.SimpleButton btn_OK;
		protected DevExpress.XtraEditors.SimpleButton btn_Cancel;
	}
}
