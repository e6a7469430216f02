/*
 * Shows a modal list of the non-temporary tables that the map control's MiTab can open for
 * editing, and hands back the ones the user picks. Load fills the list, a selection change turns
 * OK on or off, and OK copies the chosen items into two arrays that the caller reads through RetI
 * and RetP after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

using RalveVio;
using DevExpress.XtraEditors;

namespace MapMngr
{
	/// <summary>
	/// Summary description for frm_SelectTables.
	/// </summary>
	public class frm_SelectTables : XtraForm
	{
		/// <summary>
		/// The map control is only used in Load, to get the MiTab that decides which tables are
		/// listed.
		/// </summary>
		private MapMngrCtrl mmc;

		//Тут будут содержаться выбранные листы
		private int[] retI = null;
		private string[] retP = null;
		private System.ComponentModel.IContainer components = null;
		private DevExpress.XtraEditors.LabelControl lbl_Title;
		private DevExpress.XtraEditors.PanelControl pnl_Buttons;
		private DevExpress.XtraEditors.SimpleButton btn_Cancel;
		private DevExpress.XtraEditors.SimpleButton btn_OK;
        private DevExpress.XtraEditors.ListBoxControl lb_Tables;

		/// <summary>
		/// InitializeComponent must run before lbl_Title is used, because the label is created
		/// there; the given text replaces the designer's placeholder.
		/// </summary>
		public frm_SelectTables(MapMngrCtrl mmc, string label)
		{
			InitializeComponent();
			this.mmc = mmc;
			lbl_Title.Text = label;
		}

		private void frm_SelectTables_Load(object sender, System.EventArgs e)
		{
			lb_Tables.BeginUpdate();

			try
			{

				// Setting DialogResult inside Load closes the dialog with Cancel before it is
				// shown.
				MiTab mi = mmc.GetMiTab();
				if (mi == null)
				{
					DialogResult = DialogResult.Cancel;
					return;
				}


				// The loop below reads columns by position: [0] as an int, [1] as the shown text,
				// [2] as the file passed to GetMapId. Changing the requested columns breaks these
				// casts.
				DataTable dt = MiHost.MB.GetTables(new RalveVio.MbCommands.GetTablesParameters(
					new RalveVio.MbCommands.GetTablesParameters.TableFilter(
					RalveVio.MbCommands.GetTablesParameters.TableCondition.TAB_INFO_TEMP(false)),
					RalveVio.MbCommands.GetTablesParameters.TableInfoColumns.TAB_INFO_NAME,
					RalveVio.MbCommands.GetTablesParameters.TableInfoColumns.TAB_FILE));

				//для всех нормальных таблиц добавить информацию с таблице
				foreach (DataRow dr in dt.Rows)
				{
					// Only tables that GetMapId resolves for editing (id >= 0) are listed.
					if (mi.GetMapId((string)dr[2], MiTab.OpenTabType.ForEdit) >= 0)
					{
						// The item shows the table name and keeps the id and file, which OK copies
						// out.
						lb_Tables.Items.Add(new LbData((int)dr[0], (string)dr[1], (string)dr[2]));
					}
				}


				// Clearing the selection keeps OK disabled until the user picks a table.
				lb_Tables.SelectedIndex = -1;
			}
			catch (MBException ex)
			{
				// The dialog stays open and keeps any rows added before the error.
				XtraMessageBox.Show(this, "Ошибка при получении сведений о таблицах:" + Environment.NewLine
					+ ex.Message,
					"Сохранение метаданных", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// EndUpdate runs on every path, so the list always redraws.
				lb_Tables.EndUpdate();
			}
		}

		private void lb_Tables_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// With MultiExtended selection, any number of selected rows from one upward enables
			// OK.
			if (lb_Tables.SelectedIndices.Count > 0)
				btn_OK.Enabled = true;
			else
				btn_OK.Enabled = false;
		}

		/// <summary>
		/// Both arrays stay null unless OK was accepted with at least one table selected.
		/// </summary>
		public int[] RetI { get { return retI; }}
		public string[] RetP { get { return retP; }}

		/// <summary>
		/// ToString returns sVal, so the list box shows and sorts items by table name.
		/// </summary>
		private class LbData
		{
			private string sVal;
			private int iVal;
			private string pVal;

			public LbData(int iVal, string sVal, string pVal)
			{
				this.iVal = iVal;
				this.sVal = sVal;
				this.pVal = pVal;
			}

			public override string ToString()
			{
				return sVal;
			}

			public string SVal { get {return sVal;	} set {sVal = value;} }
			public int IVal {get {return iVal;} set {iVal = value;} }
			public string PVal {get {return pVal;} set { pVal = value; } }
		}

		private void btn_OK_Click(object sender, System.EventArgs e)
		{
			// With nothing selected the click does nothing and the dialog stays open.
			if (lb_Tables.SelectedIndices.Count > 0)
			{
				// retI and retP are parallel: the same index refers to the same table, in the
				// list's ascending sort order.
				retI = new int[lb_Tables.SelectedIndices.Count];
				retP = new string[lb_Tables.SelectedIndices.Count];
				// count is the shared slot for both arrays and moves on only after retP is
				// written; for picks A and B this gives retI[0] and retP[0] for A, then retI[1]
				// and retP[1] for B.
				int count = 0;
				foreach (object item in lb_Tables.SelectedItems)
				{
					retI[count] = ((LbData)item).IVal;
					retP[count++] = ((LbData)item).PVal;
				}
				// Setting DialogResult closes the modal dialog with OK; Cancel comes from
				// btn_Cancel's own DialogResult.
				DialogResult = DialogResult.OK;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// The designer settings that matter here are that OK starts disabled, the list sorts
		/// ascending, and Enter and Esc map to OK and Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			this.lbl_Title = new DevExpress.XtraEditors.LabelControl();
			this.pnl_Buttons = new DevExpress.XtraEditors.PanelControl();
			this.btn_Cancel = new DevExpress.XtraEditors.SimpleButton();
			this.btn_OK = new DevExpress.XtraEditors.SimpleButton();
			this.lb_Tables = new DevExpress.XtraEditors.ListBoxControl();
			((System.ComponentModel.ISupportInitialize)(this.pnl_Buttons)).BeginInit();
			this.pnl_Buttons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lb_Tables)).BeginInit();
			this.SuspendLayout();
			// 
			// lbl_Title
			// 
			this.lbl_Title.Appearance.Options.UseTextOptions = true;
			this.lbl_Title.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.lbl_Title.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lbl_Title.Dock = System.Windows.Forms.DockStyle.Top;
			this.lbl_Title.Location = new System.Drawing.Point(0, 0);
			this.lbl_Title.Name = "lbl_Title";
			this.lbl_Title.Padding = new System.Windows.Forms.Padding(5);
			this.lbl_Title.Size = new System.Drawing.Size(292, 36);
			this.lbl_Title.TabIndex = 0;
			this.lbl_Title.Text = "labelControl1 werweeeeeeeeeeeeeeeee eeeeeeeeeee eeeeeeeeeeeeeee";
			// 
			// pnl_Buttons
			// 
			this.pnl_Buttons.Controls.Add(this.btn_Cancel);
			this.pnl_Buttons.Controls.Add(this.btn_OK);
			this.pnl_Buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnl_Buttons.Location = new System.Drawing.Point(0, 242);
			this.pnl_Buttons.Name = "pnl_Buttons";
			this.pnl_Buttons.Size = new System.Drawing.Size(292, 31);
			this.pnl_Buttons.TabIndex = 1;
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btn_Cancel.Location = new System.Drawing.Point(212, 5);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
			this.btn_Cancel.TabIndex = 1;
			this.btn_Cancel.Text = "Отмена";
			// 
			// btn_OK
			// 
			this.btn_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_OK.Enabled = false;
			this.btn_OK.Location = new System.Drawing.Point(131, 5);
			this.btn_OK.Name = "btn_OK";
			this.btn_OK.Size = new System.Drawing.Size(75, 23);
			this.btn_OK.TabIndex = 0;
			this.btn_OK.Text = "OK";
			this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
			// 
			// lb_Tables
			// 
			this.lb_Tables.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lb_Tables.Location = new System.Drawing.Point(0, 36);
			this.lb_Tables.Name = "lb_Tables";
			this.lb_Tables.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lb_Tables.Size = new System.Drawing.Size(292, 206);
			this.lb_Tables.SortOrder = System.Windows.Forms.SortOrder.Ascending;
			this.lb_Tables.TabIndex = 2;
			this.lb_Tables.SelectedIndexChanged += new System.EventHandler(this.lb_Tables_SelectedIndexChanged);
			// 
			// frm_SelectTables
			// 
			this.AcceptButton = this.btn_OK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btn_Cancel;
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Controls.Add(this.lb_Tables);
			this.Controls.Add(this.pnl_Buttons);
			this.Controls.Add(this.lbl_Title);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "frm_SelectTables";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Выбор таблиц";
			this.Load += new System.EventHandler(this.frm_SelectTables_Load);
			((System.ComponentModel.ISupportInitialize)(this.pnl_Buttons)).EndInit();
			this.pnl_Buttons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.lb_Tables)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
