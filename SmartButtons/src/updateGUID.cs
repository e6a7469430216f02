/*
 * A form that writes new upper-case GUID strings into a chosen character column of a chosen table,
 * either into every record or only into blank ones. The constructor wires the events and fills the
 * table list. Picking a table fills the column list, and picking a column enables Apply. Apply
 * commits the table and walks its records with MiTableReader, which moves a single cursor through
 * command strings and hands back one shared record object. The Cancel button and form closing both
 * set bCancelled, which the loop checks after each record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.IO;
using System.Data;
using System.Drawing;
using RalveVio;
using static RalveVio.MbCommands;
using System.ComponentModel;

namespace SmartButtons
{
	public class UpdateGUID : Form
	{
		/// <summary>
		/// Base64 image text that LoadImage turns into the refresh glyph on the table lookup.
		/// </summary>
		private const string img_refresh = "iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAK3RFWHRDcmVhdGlvbiBUaW1lAERvIDE0IE5vdiAyMDAyIDIzOjMxOjQ0ICswMTAwhFAcSAAAAAd0SU1FB9MKBhQLM3CuMC0AAAAJcEhZcwAACxEAAAsRAX9kX5EAAAAEZ0FNQQAAsY8L/GEFAAADC0lEQVR42l2TbUhTYRTHz93udG4zN+embgt1mYpYKIURNuuDlPohkl6kkgpKMozIoggEoQiLog9RCKFUJJgZRW9KlhgmU8syRLc03+Zmuqabe9Ft3s17O1eu+HLhxz333vM/9zz/8zwErL9K9BejlNIiCUFk8IMUZTaZ9YHJkRr4UtaIX73I4up0/uoHotxUpY5LKpdvUKoU0UpCERtDFmQna80eYZ6biA6CpW0Q0/wIw6avLVD68xQvlDnv/vX68XRTZYdl2GjhSRO04giZYE96TIjFLcp0jRmH5IUvbom3nj3n7a3+gKrgyu+Lux7A5px8NkKOIwWQmHct7eaw90orw9z+zjCQX+es/kEzaRe+evB7EaJa6aCnpgMco0KMxpE+ZBgcw4M2vxJ2Ze3IUkhI2J+zRRgdSUDDy9axuYG3Vszp5y2Jr06KQLuTwmhoSQgwjbgg900ACOlCe6eBkYQCiDCbwJXPjA/ZODNpEs60HdmbQj0TVtQRZo/ANuPwWf/ZndbARPc9oIOFT++XlmgkACTaFqRRgUWC0yYHit1IgITFBd2Tw3Ghpll8Q4HG5gfNCMY37nS5wPC8qfiyXx4VHpYoj4xQxChDFL45mgHvoB3FmAUUKRaT2hmc7pgTy2FTd9/30sb6ygYY/fgX/G5/YPTVwymABCS2H0AMBCkEJojZMIb4SNUGccKMD0uh2I9kJmp4RoKgUcyaOYCgFtj5swaTKCbZ1hF2GV6eVCyK7zLTUFzV7GQLRMXIYdOBioOgzQ3HhHmEHZkNcj/jGJuPYjyJWBC2C5pPpZccav/W/dtXf7rTEKJLVsdrBMpYBekWZ+hcYakRoMqXQcqJAkLAfwSOvk8w0cKaN8euH7jtqEJyllpMPSZR77t0fbtum2QBXZ/HFDv+Z9ZqZ6ZaamtBX9aOeQZun8wtF8AJg2z5OIA6ezcvMe+kLEmXBYJQoWeox0D9aeyB8Xds6+gj6DlfFpcLrL9LkSQkHdm4ZBzuHc7IXs6DAKwTrjmUnONsIRH3THFmetYeIID/sNEx99/Tn2oAAAAASUVORK5CYII=";

		private IContainer components = null;
		private LookUpEdit cmb_Table;
		private LabelControl labelControl1;
		private LabelControl labelControl2;
		private LookUpEdit cmb_Field;
		private CheckEdit chk_empty;
		private SimpleButton btn_Apply;
		private ProgressBar progress;
		private Panel pnl;
		private SimpleButton btn_Cancel;
		/// <summary>
		/// Set by Cancel or by closing the form and read by the Apply loop after each record; Apply
		/// clears it before the loop starts.
		/// </summary>
		private bool bCancelled;

		public UpdateGUID()
		{
			InitializeComponent();
			// Button index 1 is the Glyph button added in InitializeComponent; index 0 is the
			// drop-down arrow.
			cmb_Table.Properties.Buttons[1].Image = LoadImage(img_refresh);
			cmb_Table.ButtonClick += cmb_Table_ButtonClick;
			cmb_Table.EditValueChanged += (s, e) => LoadColumns();
			// Apply is enabled only while a non-blank column name is selected, so an empty column
			// list keeps it disabled.
			cmb_Field.EditValueChanged += (s, e) => btn_Apply.Enabled = !string.IsNullOrWhiteSpace(cmb_Field.EditValue as string);
			btn_Apply.Click += btn_Apply_Click;
			btn_Cancel.Click += btn_Cancel_Click;
			LoadTables();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			DevExpress.XtraEditors.Controls.EditorButtonImageOptions refreshImageOptions = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
			DevExpress.Utils.SerializableAppearanceObject refreshAppearance = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject refreshAppearanceHovered = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject refreshAppearancePressed = new DevExpress.Utils.SerializableAppearanceObject();
			DevExpress.Utils.SerializableAppearanceObject refreshAppearanceDisabled = new DevExpress.Utils.SerializableAppearanceObject();
			this.cmb_Table = new DevExpress.XtraEditors.LookUpEdit();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
			this.cmb_Field = new DevExpress.XtraEditors.LookUpEdit();
			this.chk_empty = new DevExpress.XtraEditors.CheckEdit();
			this.btn_Apply = new DevExpress.XtraEditors.SimpleButton();
			this.progress = new System.Windows.Forms.ProgressBar();
			this.pnl = new System.Windows.Forms.Panel();
			this.btn_Cancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.cmb_Table.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmb_Field.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chk_empty.Properties)).BeginInit();
			this.pnl.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmb_Table
			// 
			this.cmb_Table.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.cmb_Table.Location = new System.Drawing.Point(0, 21);
			this.cmb_Table.Name = "cmb_Table";
			this.cmb_Table.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, refreshImageOptions, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), refreshAppearance, refreshAppearanceHovered, refreshAppearancePressed, refreshAppearanceDisabled, "Обновить", "refresh", null, DevExpress.Utils.ToolTipAnchor.Default)});
			this.cmb_Table.Properties.NullText = "";
			this.cmb_Table.Properties.PopupSizeable = false;
			this.cmb_Table.Properties.ShowFooter = false;
			this.cmb_Table.Properties.ShowHeader = false;
			this.cmb_Table.Properties.ShowLines = false;
			this.cmb_Table.Size = new System.Drawing.Size(310, 20);
			this.cmb_Table.TabIndex = 0;
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(0, 2);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(42, 13);
			this.labelControl1.TabIndex = 0;
			this.labelControl1.Text = "Таблица";
			// 
			// labelControl2
			// 
			this.labelControl2.Location = new System.Drawing.Point(0, 48);
			this.labelControl2.Name = "labelControl2";
			this.labelControl2.Size = new System.Drawing.Size(25, 13);
			this.labelControl2.TabIndex = 1;
			this.labelControl2.Text = "Поле";
			// 
			// cmb_Field
			// 
			this.cmb_Field.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.cmb_Field.Location = new System.Drawing.Point(0, 68);
			this.cmb_Field.Name = "cmb_Field";
			this.cmb_Field.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cmb_Field.Properties.NullText = "";
			this.cmb_Field.Properties.PopupSizeable = false;
			this.cmb_Field.Properties.ShowFooter = false;
			this.cmb_Field.Properties.ShowHeader = false;
			this.cmb_Field.Properties.ShowLines = false;
			this.cmb_Field.Size = new System.Drawing.Size(310, 20);
			this.cmb_Field.TabIndex = 2;
			// 
			// chk_empty
			// 
			this.chk_empty.EditValue = true;
			this.chk_empty.Location = new System.Drawing.Point(0, 95);
			this.chk_empty.Name = "chk_empty";
			this.chk_empty.Properties.Caption = "Только пустые";
			this.chk_empty.Size = new System.Drawing.Size(180, 19);
			this.chk_empty.TabIndex = 3;
			// 
			// btn_Apply
			// 
			this.btn_Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_Apply.Location = new System.Drawing.Point(246, 163);
			this.btn_Apply.Name = "btn_Apply";
			this.btn_Apply.Size = new System.Drawing.Size(75, 23);
			this.btn_Apply.TabIndex = 3;
			this.btn_Apply.Text = "Установить";
			// 
			// progress
			// 
			this.progress.Location = new System.Drawing.Point(11, 143);
			this.progress.Name = "progress";
			this.progress.Size = new System.Drawing.Size(309, 14);
			this.progress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progress.TabIndex = 1;
			this.progress.Visible = false;
			// 
			// pnl
			// 
			this.pnl.Controls.Add(this.cmb_Field);
			this.pnl.Controls.Add(this.cmb_Table);
			this.pnl.Controls.Add(this.chk_empty);
			this.pnl.Controls.Add(this.labelControl1);
			this.pnl.Controls.Add(this.labelControl2);
			this.pnl.Location = new System.Drawing.Point(11, 12);
			this.pnl.Name = "pnl";
			this.pnl.Size = new System.Drawing.Size(311, 125);
			this.pnl.TabIndex = 0;
			// 
			// btn_Cancel
			// 
			this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_Cancel.Location = new System.Drawing.Point(165, 163);
			this.btn_Cancel.Name = "btn_Cancel";
			this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
			this.btn_Cancel.TabIndex = 2;
			this.btn_Cancel.Text = "Отмена";
			this.btn_Cancel.Visible = false;
			// 
			// UpdateGUID
			// 
			this.AcceptButton = this.btn_Apply;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(334, 198);
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.progress);
			this.Controls.Add(this.btn_Apply);
			this.Controls.Add(this.pnl);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "UpdateGUID";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Установить UUID";
			((System.ComponentModel.ISupportInitialize)(this.cmb_Table.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmb_Field.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chk_empty.Properties)).EndInit();
			this.pnl.ResumeLayout(false);
			this.pnl.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// i counts the records that were rewritten. The finally block reports that count and
		/// resets the controls whether the loop ends normally, is cancelled or throws.
		/// </summary>
		private void btn_Apply_Click(object sender, EventArgs e)
		{
			int i = 0;
			try
			{
				if (string.IsNullOrWhiteSpace(cmb_Table.EditValue as string) || string.IsNullOrWhiteSpace(cmb_Field.EditValue as string)) return;

				// If the TableInfo code 9 query is true, the user must answer Yes to go on; No or
				// Cancel stops here.
				if (MiHost.MB.EvalCommandB($"TableInfo ({cmb_Table.EditValue as string},9 )"))
					if (XtraMessageBox.Show(this, "В таблице есть несохранённые изменения.\nДля продолжения требуется сохранить таблицу, продолжить?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes) return;

				MiHost.MB.EvalCommand($"Commit table {cmb_Table.EditValue as string}");
				// If the same query is still true after the commit, it returns without a message;
				// finally still restores the controls.
				if (MiHost.MB.EvalCommandB($"TableInfo ({cmb_Table.EditValue as string}, 9)")) return;
				pnl.Enabled = false;
				progress.Visible = true;
				btn_Apply.Enabled = false;
				btn_Cancel.Visible = true;
				// The integer from TableInfo code 8 becomes the bar's maximum, and the bar moves
				// one step per record.
				progress.Maximum = MiHost.MB.EvalCommandI($"TableInfo ({cmb_Table.EditValue as string}, 8)");
				progress.Value = 0;
				bCancelled = false;
				foreach (MiTableReader.MiTableRecord rec in new MiTableReader(cmb_Table.EditValue as string))
				{
					string guid = rec.GetFieldS(cmb_Field.EditValue as string);
					// With the check box cleared, every record gets a new value. With it set, only
					// null or whitespace values are replaced. For example, 10 records with 3
					// blanks give i = 3 when set and i = 10 when cleared.
					if (!chk_empty.Checked || string.IsNullOrWhiteSpace(guid)) { rec.SetFieldS(cmb_Field.EditValue as string, Guid.NewGuid().ToString().ToUpper()); i++; }

					progress.Value++;
					// Pumps pending messages so a Cancel click can set bCancelled while this loop
					// runs on the UI thread.
					Application.DoEvents();
					// Returning here still runs finally, so edits already made are kept and
					// counted.
					if (bCancelled) return;
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				pnl.Enabled = true;
				progress.Visible = false;
				btn_Apply.Enabled = true;
				btn_Cancel.Visible = false;
				if (i > 0) XtraMessageBox.Show(this, $"Произведено {i} изменений", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void btn_Cancel_Click(object sender, EventArgs e) => bCancelled = true;

		protected override void OnClosing(CancelEventArgs e)
		{
			// Apply is disabled while the loop runs, so closing then sets the cancel flag and the
			// loop stops at its next check.
			if (!btn_Apply.Enabled) btn_Cancel_Click(null, null);
			base.OnClosing(e);
		}

		private void cmb_Table_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			try
			{
				// The tag "refresh" matches the one given to the glyph button in
				// InitializeComponent.
				if (e.Button.Tag != null && e.Button.Tag.ToString() == "refresh") LoadTables();
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#region Methods
		/// <summary>
		/// Clears both lookups and disables Apply before querying, so a failed or empty query
		/// leaves nothing selected. The filter takes base, linked, result and view tables, and only
		/// the name column is requested.
		/// </summary>
		public void LoadTables()
		{
			try
			{
				cmb_Table.Properties.DataSource = null;
				cmb_Field.Properties.DataSource = null;
				cmb_Table.EditValue = null;
				cmb_Field.EditValue = null;
				btn_Apply.Enabled = false;

				var TF = new GetTablesParameters.TableFilter(GetTablesParameters.TableCondition.TAB_INFO_TYPE(GetTablesParameters.TAB_INFO_TYPE.TAB_TYPE_BASE),
															 GetTablesParameters.TableCondition.TAB_INFO_TYPE(GetTablesParameters.TAB_INFO_TYPE.TAB_TYPE_LINKED),
															 GetTablesParameters.TableCondition.TAB_INFO_TYPE(GetTablesParameters.TAB_INFO_TYPE.TAB_TYPE_RESULT),
															 GetTablesParameters.TableCondition.TAB_INFO_TYPE(GetTablesParameters.TAB_INFO_TYPE.TAB_TYPE_VIEW));

				GetTablesParameters parameters = new GetTablesParameters(TF, GetTablesParameters.TableInfoColumns.TAB_INFO_NAME);
				var tbl = MiHost.MB.GetTables(parameters);

				if (tbl.Rows.Count < 1) XtraMessageBox.Show(this, "Таблицы не найдены.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				else
				{
					cmb_Table.Properties.DisplayMember = "TAB_INFO_NAME";
					cmb_Table.Properties.ValueMember = "TAB_INFO_NAME";
					cmb_Table.Properties.DataSource = tbl;
					// Setting EditValue raises EditValueChanged, which runs LoadColumns for the
					// preselected table.
					cmb_Table.EditValue = tbl.Rows[0][1];
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Only character columns at least 36 wide are offered, since a hyphenated GUID string is
		/// 36 characters long. A column named GLOBALID, matched without regard to case, is
		/// preferred; otherwise the first column is used, or none, which leaves Apply disabled.
		/// </summary>
		private void LoadColumns()
		{
			try
			{
				if (cmb_Table.EditValue != null)
				{
					var Cols = MiHost.MB.GetTableColumnsInfo(cmb_Table.EditValue.ToString());
					var lst = Cols.AsEnumerable().Where((c) => c.Value.ColumnType == MiColumnInfo.MbColumnType.Character && c.Value.Width >= 36).Select((c) => c.Value.ColumnName).ToList();
					cmb_Field.Properties.DataSource = lst;
					if (lst.Contains("GLOBALID", StringComparer.InvariantCultureIgnoreCase)) cmb_Field.EditValue = lst.Single((s) => StringComparer.InvariantCultureIgnoreCase.Compare(s, "GLOBALID") == 0);
					else if (lst.Count > 0) cmb_Field.EditValue = lst[0];
					else cmb_Field.EditValue = null;
				}
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(this, ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#region IMG Decoder
		/// <summary>
		/// Strips line breaks and spaces, decodes the text and copies the decoded image into a new
		/// Bitmap.
		/// </summary>
		private Bitmap LoadImage(string img)
		{
			byte[] RawData = System.Convert.FromBase64String(FixBase64ForImage(img));
			MemoryStream stream = new MemoryStream(RawData);
			return new Bitmap(System.Drawing.Image.FromStream(stream));
		}
		public string FixBase64ForImage(string Image)
		{
			// Removes only "\r\n" pairs and spaces; other whitespace such as tabs or single
			// newlines stays.
			System.Text.StringBuilder sbText = new System.Text.StringBuilder(Image, Image.Length);
			sbText.Replace("\r\n", String.Empty); sbText.Replace(" ", String.Empty);
			return sbText.ToString();
		}
		#endregion

		#region ВСПОМОГАТЕЛЬНЫЙ КЛАСС для обхода таблицы в MapBasic
		/// <summary>
		/// Each enumeration restarts at the first record. Each fetch command stores the
		/// end-of-table test in retval, and a true result ends the loop.
		/// </summary>
		class MiTableReader : IEnumerable<MiTableReader.MiTableRecord>
		{
			public string TableName { get; private set; }
			public MiTableReader(string tName) { this.TableName = tName; }

			public IEnumerator<MiTableRecord> GetEnumerator()
			{
				if (!MiHost.MB.EvalCommandB($"Fetch First From {TableName} retval = EOT({TableName})"))
				{
					// The same record object is yielded for every row and holds no data itself, so
					// it always reads and writes whichever row the cursor is on.
					MiTableRecord MiRec = new MiTableRecord(this);
					yield return MiRec;

					while (!MiHost.MB.EvalCommandB($"Fetch Next From {TableName} retval = EOT({TableName})")) yield return MiRec;
				}
				yield break;
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

			public class MiTableRecord
			{
				public MiTableReader rdr { get; private set; }
				public MiTableRecord(MiTableReader rdr) { this.rdr = rdr; }

				public string GetFieldS(string cName)
				{
					// Reads the column of the current cursor row through Str$, so the value comes
					// back as a string.
					return MiHost.MB.EvalCommandS($"Str$({rdr.TableName}.{cName})");
				}

				public void SetFieldS(string cName, string val)
				{
					// Reads the RowID of the current row and then updates only that row. The value
					// is wrapped in double quotes inside the command text.
					int id = MiHost.MB.EvalCommandI($"{rdr.TableName}.RowID");
					MiHost.MB.EvalCommand($"Update {rdr.TableName} Set {cName}=\"{val}\" WHERE RowID = {id}");
				}
			}
		}
		#endregion
	}
}
