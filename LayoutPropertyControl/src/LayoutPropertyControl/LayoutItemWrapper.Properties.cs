/*
 * Wraps a DevExpress layout item so that a property grid can edit its layout, caption and editor
 * settings, and writes values entered in the item's editor back to a table row. Each wrapper owns
 * four editor objects: text, simple combo, table combo and check box. EditorType decides which one
 * is the item's control, while the others keep their settings. Edits flow from an editor's change
 * event through UpdateTable, which turns the value into a literal and passes it to
 * INFO_CONTROL.UpdateData with the page's table name, this item's Name and the row id. The static
 * LC must be assigned before any wrapper is constructed, and SetDefaultFormat derives editor
 * settings from a column description.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using DevExpress.XtraLayout;

using RalveVio;
using System.Windows.Forms;
using MiInfoEx;


namespace LayoutPropertyControl
{
	/// <summary>
	/// Each public property forwards to the underlying layout item (bli, or its LayoutControlItem
	/// view lctrl) or to one of the four editor objects, so the wrapper keeps little state of its
	/// own beyond readOnly, editor_type and editorName. Each ShouldSerializeX method follows the
	/// ComponentModel convention of reporting whether X differs from its default. A PropertyGrid
	/// uses that report to show changed values in bold, and XmlSerializer honours it for properties
	/// not marked XmlIgnore.
	/// </summary>
	[TypeConverter(typeof(PropertySorter))]
	[XmlInclude(typeof(DevExpress.Utils.Locations))]
	public class LayoutItemWrapper : global::LayoutPropertyControl.BaseLayoutItemWrapper
	{
		/// <summary>
		/// Defaults used by the ShouldSerialize methods; a property is reported only when its
		/// current value differs from these. The constants written as 0 compare against the enum
		/// member whose underlying value is 0.
		/// </summary>
		protected const SizeConstraintsType def_SerializeSizeConstraintsType = 0;

		protected   const DevExpress.Utils.Locations def_TextLocation = 0; //DevExpress.Utils.Locations.Default
		protected   const TextAlignModeItem  def_TextAlignMode = 0; //TextAlignModeItem.Default
		/// <summary>
		/// The default distance between caption and control is 5, not 0, so
		/// ShouldSerializeTextToControlDistance stays false at 5.
		/// </summary>
		protected const int def_TextToControlDistance = 5;
		protected const System.Drawing.ContentAlignment def_ControlAlignment = ContentAlignment.TopLeft; 
		protected const bool def_ReadOnly = false;
		protected const EditorType def_EditorType = EditorType.Text;

		/// <summary>
		/// Defaults for the text editor; ShouldSerializeTextMask and
		/// ShouldSerializeTextDisplayFormat compare the objects' ToString results with these empty
		/// strings.
		/// </summary>
		protected const FieldType def_TextFieldType = FieldType.String;
		protected const bool def_ShowZero = false;
		protected const int def_TextMaxLength = 0;
		protected const string def_TextMask = "";
		protected const string def_TextDisplayFormat = "";
		protected const bool def_SaveFormat = true;

		protected const bool def_VirtualTableUseKeys = false;
		protected const DataSortType def_VirtualTableSort = DataSortType.ByID;

		/// <summary>
		/// Defaults for the table-combo settings; the style column defaults to MI_STYLE, so only a
		/// different column name is reported.
		/// </summary>
		protected const MiTableType def_MiTableType = MiTableType.MapInfo;
		protected const string def_MiTableName = "";
		protected const string def_MiCol_Val = "";
		protected const string def_MiCol_Key = "";
		protected const string def_MiCol_Sort = "";
		protected const bool def_MiHideZero = false;
		protected const bool def_MiCopyStyle = false;
		protected const string def_MiCol_Style = "MI_STYLE";

		/// <summary>
		/// Current editor kind; it changes only through the EditorType setter, which also swaps the
		/// item's control.
		/// </summary>
		private EditorType editor_type;
		/// <summary>
		/// All four editor objects live side by side for the wrapper's lifetime, and only the one
		/// matching editor_type is the item's control. DoReadOnly and EditorName still update all
		/// of them.
		/// </summary>
		private MyTextEditor textEditor;
		private VirtualTableData virtualTable;
		private MiTableData table;
		private MiCheckBox checkBox;
        /// <summary>
        /// Views the base item as a LayoutControlItem; the cast throws if bli holds another kind of
        /// layout item.
        /// </summary>
        internal LayoutControlItem lctrl { get { return (DevExpress.XtraLayout.LayoutControlItem)this.bli; } }
		
		/// <summary>
		/// Shared by every wrapper: the constructor adds its new item to this control, so it must
		/// be assigned before a wrapper is created. Its Tag is also checked for an InfoPage.
		/// </summary>
		public static LayoutControl LC;

		/// <summary>
		/// The item's own read-only flag; the editors' effective state also depends on the flag
		/// passed to DoReadOnly.
		/// </summary>
		private bool readOnly;

		private string editorName = "";

		/// <summary>
		/// Empty sizes (0, 0) used as serialization defaults; Size cannot be declared const, so
		/// these are instance fields.
		/// </summary>
		private Size def_MinSize = new Size();
		private Size def_MaxSize = new Size();

		/// <summary>
		/// def_Padding is also applied to the item in Init, so a fresh item starts with zero
		/// padding and ShouldSerializePadding stays false until the padding changes.
		/// </summary>
		protected DevExpress.XtraLayout.Utils.Padding def_Padding = new DevExpress.XtraLayout.Utils.Padding(0);
		protected Size def_TextSize = new Size();
		protected Size def_ControlMinSize = new Size();
		protected Size def_ControlMaxSize = new Size();

		/// <summary>
		/// The new item is added to LC before anything else runs. When it brings the parent's item
		/// count to exactly 200, an alert is shown, but only if LC's Tag is an InfoPage with
		/// IsCreateLayout set. Every later item (count above 200) is hidden to customization
		/// instead of appearing on the form: the 200th item triggers the alert and the 201st is
		/// hidden.
		/// </summary>
		public LayoutItemWrapper() : base(LC.AddItem())
		{
            if (lctrl.Parent.Items.Count == 200)
            {
                if (LC.Tag is InfoPage && (LC.Tag as InfoPage).IsCreateLayout) { MiHost.ShowAlert(MiInfoEx.Properties.Resources.PluginName, MiInfoEx.Properties.Resources.msgTooManyColumns); }
            }
            else if (lctrl.Parent.Items.Count > 200)
            {
                lctrl.HideToCustomization();
            }


            // Each editor object gets the handler that writes its value back through UpdateTable.
            // Editors swapped in later through the TextEditor, VirtualTableData, MiTableData and
            // CheckEditor setters attach the same handlers themselves.
            textEditor.Editor.Validated +=
                new EventHandler(TextEditor_Validated);
            checkBox.Editor.CheckedChanged +=
                new EventHandler(Check_CheckedChanged);
            virtualTable.Editor.SelectedIndexChanged +=
                new EventHandler(VirtualTable_SelectedIndexChanged);
            table.Editor.SelectedIndexChanged +=
                new EventHandler(Table_SelectedIndexChanged);
		}

		/// <summary>
		/// Writes the table-combo selection back only for user edits. IsModified filters out values
		/// set in code, and nothing is written while the editor's ManualSelected flag is set.
		/// </summary>
		private void Table_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ((sender as DevExpress.XtraEditors.BaseEdit).IsModified == false) return;

			if (table.ManualSelected == false)
				UpdateTable();
		}

		/// <summary>
		/// Same filtering as Table_SelectedIndexChanged, applied to the simple combo.
		/// </summary>
		private void VirtualTable_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if ((sender as DevExpress.XtraEditors.BaseEdit).IsModified == false) return;

			if (virtualTable.ManualSelected == false)
				UpdateTable();
		}

		/// <summary>
		/// Same filtering for the check box; the write happens on each user toggle rather than on
		/// validation.
		/// </summary>
		private void Check_CheckedChanged(object sender, System.EventArgs e)
		{
			if ((sender as DevExpress.XtraEditors.BaseEdit).IsModified == false) return;

			if (checkBox.ManualSelected == false)
				UpdateTable();
		}

        /// <summary>
        /// Runs on Validated rather than on each keystroke. It writes only when the edit value
        /// differs from OldEditValue, so leaving the editor without a new value does not call
        /// UpdateData.
        /// </summary>
        private void TextEditor_Validated(object sender, EventArgs e)
        {
            if ((sender as DevExpress.XtraEditors.BaseEdit).IsModified == false) return;

            if (textEditor.ManualSelected == false)
            {
                if (textEditor.ManualSelected == false && textEditor.Editor.OldEditValue != textEditor.Editor.EditValue) UpdateTable();
            }
        }

		/// <summary>
		/// Converts the active editor's value into a literal string and sends it to
		/// INFO_CONTROL.UpdateData, using this item's Name as the column and the page's current row
		/// id. Strings are wrapped in double quotes with embedded quotes doubled, while numbers,
		/// dates, times and check states are sent unquoted.
		/// </summary>
		public void UpdateTable()
		{
            try
            {
                // The row context comes from the InfoPage stored in the owner LayoutControl's Tag;
                // if the owner or its Tag has another type, the cast throws and the catch below
                // reports it.
                LayoutFormData data = ((InfoPage)((DevExpress.XtraLayout.LayoutControl)lctrl.Owner).Tag).Data;

                switch (EditorType)
                {
                    case EditorType.Text:
                        // A null value or an empty string counts as a cleared field: numeric field
                        // types store 0, and all other types store an empty quoted string.
                        Object vv = textEditor.Editor.EditValue;
                        if (vv == null || (vv is string && (vv as string) == ""))
                        {
                            if (textEditor.FieldType == FieldType.Integer || textEditor.FieldType == FieldType.Decimal || textEditor.FieldType == FieldType.Float)
                                MiInfoEx.MiInfoEx.INFO_CONTROL.UpdateData(data.TableInfo.TableName, this.Name, "0", data.RowID);
                            else MiInfoEx.MiInfoEx.INFO_CONTROL.UpdateData(data.TableInfo.TableName, this.Name, "\"\"", data.RowID);
                        }
                        else if (textEditor.FieldType == FieldType.Date && vv is DateTime)
                        {                           
                            // Dates go out as eight digits in yyyyMMdd order with no separators;
                            // the time of day is dropped.
                            MiInfoEx.MiInfoEx.INFO_CONTROL.UpdateData(data.TableInfo.TableName, this.Name, ((DateTime)vv).ToString("yyyyMMdd"), data.RowID);
                        }
                        else if (textEditor.FieldType == FieldType.Time && vv is DateTime)
                        {                           
                            // Times use HHmmssfff, nine digits including milliseconds, so
                            // 14:05:09.250 becomes 140509250.
                            MiInfoEx.MiInfoEx.INFO_CONTROL.UpdateData(data.TableInfo.TableName, this.Name, ((DateTime)vv).ToString("HHmmssfff"), data.RowID);
                        }
                        else if (textEditor.FieldType == FieldType.DateTime && vv is DateTime)
                        {                        
                            // Date-times join both forms into seventeen digits, yyyyMMddHHmmssfff.
                            MiInfoEx.MiInfoEx.INFO_CONTROL.UpdateData(data.TableInfo.TableName, this.Name, ((DateTime)vv).ToString("yyyyMMddHHmmssfff"), data.RowID);
                        }
                        else if (textEditor.FieldType == FieldType.Integer && vv is Int64)
                        {
                            
                            // Numbers use the general format with cul_en's NumberFormat instead of
                            // the current culture, so the literal does not change with the user's
                            // settings. An Integer field whose value is not boxed as Int64 skips
                            // this branch and is sent as quoted display text by the final else.
                            MiInfoEx.MiInfoEx.INFO_CONTROL.UpdateData(data.TableInfo.TableName, this.Name,
                                ((Int64)vv).ToString("g", MiInfoEx.MiInfoEx.cul_en.NumberFormat), data.RowID);
                        }
                        else if (textEditor.FieldType == FieldType.Float && vv is double)
                        {
                            
                            // A Float field's value must be boxed as double to take this branch;
                            // 0.1 formats as 0.1 with "g".
                            MiInfoEx.MiInfoEx.INFO_CONTROL.UpdateData(data.TableInfo.TableName, this.Name,
                                ((double)vv).ToString("g", MiInfoEx.MiInfoEx.cul_en.NumberFormat), data.RowID);
                        }
                        else if (textEditor.FieldType == FieldType.Decimal && vv is decimal)
                        {
                            // Decimal "g" formatting keeps the value's scale, so 2.50m is sent as
                            // 2.50.
                            MiInfoEx.MiInfoEx.INFO_CONTROL.UpdateData(data.TableInfo.TableName, this.Name,
                                ((decimal)vv).ToString("g", MiInfoEx.MiInfoEx.cul_en.NumberFormat), data.RowID);
                        }
                        else if (textEditor.FieldType == FieldType.String)
                            MiInfoEx.MiInfoEx.INFO_CONTROL.UpdateData(data.TableInfo.TableName, this.Name,
                                "\"" + (textEditor.SaveFormat ? textEditor.Editor.Text.Replace("\"", "\"\"") : textEditor.Editor.EditValue.ToString().Replace("\"", "\"\"")) + "\"", data.RowID);
                        else MiInfoEx.MiInfoEx.INFO_CONTROL.UpdateData(data.TableInfo.TableName, this.Name,
                             "\"" + textEditor.Editor.Text.Replace("\"", "\"\"") + "\"", data.RowID);
                        // The String branch sends either the displayed Text or the raw EditValue,
                        // depending on SaveFormat, quoted with embedded quotes doubled: He said
                        // "hi" becomes "He said ""hi""". Any other combination, such as a Date
                        // field whose value is not a DateTime, is sent as the quoted display text.
                        break;
                    // For the simple combo, a ComboDataVal item sends its Val, or its Key when
                    // UseKeys is set. Any other edit value, including null, sends the quoted
                    // editor text.
                    case EditorType.SimpleCombo:
                        if ((virtualTable.Editor.EditValue is ComboDataVal))
                            MiInfoEx.MiInfoEx.INFO_CONTROL.UpdateData(data.TableInfo.TableName, this.Name,
                                "\"" + (virtualTable.UseKeys ? (virtualTable.Editor.EditValue as ComboDataKey).Key.Replace("\"", "\"\"") : (virtualTable.Editor.EditValue as ComboDataVal).Val.Replace("\"", "\"\"")) + "\"", data.RowID);
                        else
                            MiInfoEx.MiInfoEx.INFO_CONTROL.UpdateData(data.TableInfo.TableName, this.Name,
                                "\"" + virtualTable.Editor.Text.Replace("\"", "\"\"") + "\"", data.RowID);
                        break;
                    // The table combo follows the same rule. When CopyStyle is set, it then passes
                    // table.GetObjStyle() to SetStyle for the same row after writing the value.
                    case EditorType.TableCombo:
                        if ((table.Editor.EditValue is ComboDataVal))
                        {
                            MiInfoEx.MiInfoEx.INFO_CONTROL.UpdateData(data.TableInfo.TableName, this.Name,
                                "\"" + (table.UseKeys ? (table.Editor.EditValue as ComboDataKey).Key.Replace("\"", "\"\"") : (table.Editor.EditValue as ComboDataVal).Val.Replace("\"", "\"\"")) + "\"", data.RowID);
                            if (table.CopyStyle)
                                MiInfoEx.MiInfoEx.INFO_CONTROL.SetStyle(data.TableInfo.TableName, table.GetObjStyle(), data.RowID);
                        }
                        else
                            MiInfoEx.MiInfoEx.INFO_CONTROL.UpdateData(data.TableInfo.TableName, this.Name,
                                "\"" + table.Editor.Text.Replace("\"", "\"\"") + "\"", data.RowID);
                        break;
                    // The check box writes 1 or 0, unquoted.
                    case EditorType.CheckBox:
                        MiInfoEx.MiInfoEx.INFO_CONTROL.UpdateData(data.TableInfo.TableName, this.Name,
                            checkBox.Editor.Checked ? "1" : "0", data.RowID);
                        break;

                }

            }
            catch (Exception e)
            {
                // Any failure, including the casts above, is reported with the plugin's
                // ErrorRefresh text and the exception message, then swallowed, so the calling
                // event handler continues normally.
                DevExpress.XtraEditors.XtraMessageBox.Show(MiHost.MainHandle, MiInfoEx.Properties.Resources.ErrorRefresh + Environment.NewLine + e.Message, MiInfoEx.Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
		}

		/// <summary>
		/// Sets all four editors, not only the active one, so a later EditorType switch keeps the
		/// read-only state. An editor is read-only if either the item's own flag or bReadOnly is
		/// set: readOnly false with bReadOnly true gives true.
		/// </summary>
		public void DoReadOnly(bool bReadOnly)
		{
			textEditor.Editor.Properties.ReadOnly = readOnly || bReadOnly;
			virtualTable.Editor.Properties.ReadOnly = readOnly || bReadOnly;
			table.Editor.Properties.ReadOnly = readOnly || bReadOnly;
			checkBox.Editor.Properties.ReadOnly = readOnly || bReadOnly;
		}

		/// <summary>
		/// Calls Update on both combo editors; the text and check-box editors are not touched.
		/// </summary>
		public void UpdateEditors()
		{
			virtualTable.Update();
			table.Update();
		}

        /// <summary>
        /// Chooses editor type, field type, mask and display format from a column description.
        /// EditorType is set first, so the text editor becomes the item's control before its
        /// settings change. TextEditor.FieldType is assigned directly, bypassing the TextFieldType
        /// setter, and each Text branch sets TextMaxLength explicitly afterwards. Every column
        /// type, Logical and Memo included, ends with ReadOnly derived from IsEditable.
        /// </summary>
        public void SetDefaultFormat(RalveVio.MbCommands.MiColumnInfo ci)
        {
            switch (ci.ColumnType)
            {
                case RalveVio.MbCommands.MiColumnInfo.MbColumnType.Character:
                    EditorType = EditorType.Text;
                    TextEditor.FieldType = FieldType.String;
                    ShowZero = false;
                    // Character columns limit input to the column width, and the TextMaxLength
                    // setter clamps that width into 0..254.
                    TextMaxLength = ci.Width;
                    TextMask.MaskType = MaskType_loc.None;
                    TextMask.UseMaskAsDisplayFormat = false;
                    TextEditor.Mask.Mask = "";
                    TextMask.AutoComplete = AutoCompleteType_loc.Default;
                    TextMask.ShowPlaceHolders = true;
                    TextMask.PlaceHolder = '_';
                    TextMask.SaveLiteral = true;
                    TextDisplayFormat.FormatType = FormatType_loc.None;
                    TextDisplayFormat.FormatString = "";
                    SaveFormat = true;
                    break;
                case RalveVio.MbCommands.MiColumnInfo.MbColumnType.Integer:
                    EditorType = EditorType.Text;
                    TextEditor.FieldType = FieldType.Integer;
                    ShowZero = false;
                    TextMaxLength = 0;
                    TextMask.MaskType = MaskType_loc.Numeric;
                    TextMask.UseMaskAsDisplayFormat = false;
                    // The numeric mask f0 accepts no fractional digits; the n0 display format then
                    // adds group separators, so 12345 shows as 12,345 in an English culture.
                    TextEditor.Mask.Mask = "f0";
                    TextMask.AutoComplete = AutoCompleteType_loc.Default;
                    TextMask.ShowPlaceHolders = true;
                    TextMask.PlaceHolder = '_';
                    TextMask.SaveLiteral = true;
                    TextDisplayFormat.FormatType =  FormatType_loc.Numeric;
                    TextDisplayFormat.FormatString = "n0";
                    SaveFormat = true;
                    break;
                case RalveVio.MbCommands.MiColumnInfo.MbColumnType.SmallInteger:
                     EditorType = EditorType.Text;
                    TextEditor.FieldType = FieldType.Integer;
                    ShowZero = false;
                    TextMaxLength = 0;
                    TextMask.MaskType = MaskType_loc.Numeric;
                    TextMask.UseMaskAsDisplayFormat = false;
                    // Five digit placeholders bound small integers by length only.
                    TextEditor.Mask.Mask = "#####";
                    TextMask.AutoComplete = AutoCompleteType_loc.Default;
                    TextMask.ShowPlaceHolders = true;
                    TextMask.PlaceHolder = '_';
                    TextMask.SaveLiteral = true;
                    TextDisplayFormat.FormatType = FormatType_loc.None;
                    TextDisplayFormat.FormatString = "";
                    SaveFormat = true;
                    break;
                case RalveVio.MbCommands.MiColumnInfo.MbColumnType.Float:
                    EditorType = EditorType.Text;
                    TextEditor.FieldType = FieldType.Float;
                    ShowZero = false;
                    TextMaxLength = 0;
                    TextMask.MaskType = MaskType_loc.RegEx;
                    TextMask.UseMaskAsDisplayFormat = false;
                    // Regular-expression mask: an optional minus, one to nine integer digits, then
                    // optionally the culture's decimal separator (\R.) with up to two digits. So
                    // -123.45 is accepted and 1.234 is not.
                    TextEditor.Mask.Mask = "-?\\d{1,9}(\\R.|\\R.\\d{1,2})?";
                    TextMask.AutoComplete = AutoCompleteType_loc.Default;
                    TextMask.ShowPlaceHolders = false;
                    TextMask.PlaceHolder = '_';
                    TextMask.SaveLiteral = true;
                    TextDisplayFormat.FormatType = FormatType_loc.Numeric;
                    TextDisplayFormat.FormatString = "#,##0.##";
                    SaveFormat = true;
                    break;
                case RalveVio.MbCommands.MiColumnInfo.MbColumnType.Decimal:
                    EditorType = EditorType.Text;
                    TextEditor.FieldType = FieldType.Decimal;
                    ShowZero = false;
                    TextMaxLength = 0;
                    TextMask.MaskType = MaskType_loc.RegEx;

                    // cc is the number of integer digits the column allows: the width minus the
                    // decimal places minus one position for the separator. Width 10 with 2
                    // decimals gives cc = 7; with no decimals the whole width is integer digits.
                    int cc = ci.Decplaces > 0 ? ci.Width - ci.Decplaces - 1 : ci.Width; 

                    // A negative value gets one integer digit fewer because the minus sign takes a
                    // position. With cc = 7 this yields (\d{1,7}|-\d{1,6}). cc = 2 allows one or
                    // two digits, or a minus and one digit; cc = 1 allows a single digit with no
                    // sign; cc of 0 or less leaves the integer part empty.
                    string ss =  cc > 2 ? String.Format("(\\d{{1,{0}}}|-\\d{{1,{1}}})", cc, cc-1) :
                        (cc == 2 ? "(\\d{1,2}|-\\d)" : (cc == 1 ? "\\d" : ""));
                    // The fractional part is optional and may be the separator alone. One decimal
                    // place appends (\R.|\R.\d)?, and more places append up to that many digits,
                    // so width 10 with 2 places gives (\d{1,7}|-\d{1,6})(\R.|\R.\d{1,2})?.
                    if (ci.Decplaces  == 1)
                        ss+= String.Format("(\\R.|\\R.\\d)?");
                    else if (ci.Decplaces  > 1)
                        if (cc == 1)
                            ss = String.Format("\\d(\\R.|\\R.\\d{{1,{0}}})?|-|-0(\\R.|\\R.\\d{{1,{1}}})?", ci.Decplaces, ci.Decplaces - 1);
                        else
                            ss+= String.Format("(\\R.|\\R.\\d{{1,{0}}})?", ci.Decplaces);

                    // When only one integer position remains and there are several decimal places,
                    // the pattern is rebuilt. A negative value must then start with -0 and gets
                    // one fewer fractional digit, and a bare minus is also matched. Width 4 with 2
                    // places gives \d(\R.|\R.\d{1,2})?|-|-0(\R.|\R.\d{1,1})?.
                    TextEditor.Mask.Mask = ss;
                    TextMask.ShowPlaceHolders = false;
                    TextDisplayFormat.FormatType = FormatType_loc.Numeric;
                    // Display shows group separators and up to sixteen fractional digits without
                    // trailing zeros.
                    TextDisplayFormat.FormatString = "#,##0.################";
                    TextMask.UseMaskAsDisplayFormat = false;
                    TextMask.AutoComplete = AutoCompleteType_loc.Default;
                    TextMask.PlaceHolder = '_';
                    TextMask.SaveLiteral = true;
                    SaveFormat = true;

                    // An item named mi_prinx on a Decimal column with zero width and zero decimals
                    // is hidden to customization instead of shown.
                    if (editorName == "mi_prinx" && ci.Width == 0 && ci.Decplaces == 0)
                    {
                        lctrl.HideToCustomization();
                    }

                    break;
                case RalveVio.MbCommands.MiColumnInfo.MbColumnType.Date:
                    EditorType = EditorType.Text;
                    TextEditor.FieldType = FieldType.Date;
                    ShowZero = false;
                    TextMaxLength = 0;
                    TextMask.MaskType = MaskType_loc.DateTime;
                    TextMask.UseMaskAsDisplayFormat = true;
                    // Date, Time and MiDateTime use the standard short date (d), short time (t)
                    // and general short date-time (g) patterns, which also serve as the display
                    // format because UseMaskAsDisplayFormat is on.
                    TextEditor.Mask.Mask = "d"; 
                    TextMask.AutoComplete = AutoCompleteType_loc.Default;
                    TextMask.ShowPlaceHolders = true;
                    TextMask.PlaceHolder = '_';
                    TextMask.SaveLiteral = true;
                    TextDisplayFormat.FormatType = FormatType_loc.None; 
                    TextDisplayFormat.FormatString = "";
                    SaveFormat = true;
                    break;
                case RalveVio.MbCommands.MiColumnInfo.MbColumnType.Time:
                    EditorType = EditorType.Text;
                    TextEditor.FieldType = FieldType.Time;
                    ShowZero = false;
                    TextMaxLength = 0;
                    TextMask.MaskType = MaskType_loc.DateTime;
                    TextMask.UseMaskAsDisplayFormat = true;
                    TextEditor.Mask.Mask = "t";
                    TextMask.AutoComplete = AutoCompleteType_loc.Default;
                    TextMask.ShowPlaceHolders = true;
                    TextMask.PlaceHolder = '_';
                    TextMask.SaveLiteral = true;
                    TextDisplayFormat.FormatType = FormatType_loc.None;
                    TextDisplayFormat.FormatString = "";
                    SaveFormat = true;
                    break;
                case RalveVio.MbCommands.MiColumnInfo.MbColumnType.MiDateTime:
                    EditorType = EditorType.Text;
                    TextEditor.FieldType = FieldType.DateTime;
                    ShowZero = false;
                    TextMaxLength = 0;
                    TextMask.MaskType = MaskType_loc.DateTime;
                    TextMask.UseMaskAsDisplayFormat = true;
                    TextEditor.Mask.Mask = "g";
                    TextMask.AutoComplete = AutoCompleteType_loc.Default;
                    TextMask.ShowPlaceHolders = true;
                    TextMask.PlaceHolder = '_';
                    TextMask.SaveLiteral = true;
                    TextDisplayFormat.FormatType = FormatType_loc.None;
                    TextDisplayFormat.FormatString = "";
                    SaveFormat = true;
                    break;
                case RalveVio.MbCommands.MiColumnInfo.MbColumnType.Logical:
                    // Logical columns switch to the check box; no text-editor settings change.
                    EditorType = EditorType.CheckBox;
                    break;
                // Memo columns keep the current editor and all its settings.
                case RalveVio.MbCommands.MiColumnInfo.MbColumnType.Memo:
                    break;
            }
            // Assigning through the ReadOnly property reapplies DoReadOnly with the global flag.
            this.ReadOnly = !ci.IsEditable;
        }

		

		/// <summary>
		/// Creates the four editor objects, each given this wrapper, then applies the default
		/// padding and selects the text editor. The EditorType setter installs an editor even when
		/// editor_type already equals Text, because a fresh item has no control yet.
		/// </summary>
		protected override void Init()
        {
            base.Init();
			textEditor = new MyTextEditor(this);
			virtualTable = new VirtualTableData(this);
			table = new MiTableData(this);
			checkBox = new MiCheckBox(this);
            lctrl.Padding = this.def_Padding;
			this.EditorType = EditorType.Text;
		}


		#region alltypes
		/// <summary>
		/// Hidden from the grid; the setter copies the name to all four editors, so whichever one
		/// is active carries it.
		/// </summary>
		[Browsable(false)]
		public string EditorName
		{
			get { return editorName; }
			set 
			{
				editorName = value;
				textEditor.Name = editorName;
				virtualTable.Name = editorName;
				table.Name = editorName;
				checkBox.Name = editorName; 
			}
		}

			

        /// <summary>
        /// Read-only in the grid; UpdateTable uses this Name as the column it writes to.
        /// </summary>
        [PropertyOrder(0)][CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)][DescriptionLocalized(LocAttr.LayoutNames.ltColumnName_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltColumnName)] [ReadOnly(true)]
		public string Name
		{
			get { return bli.Name; }
			set { bli.Name = value; }
		}

        /// <summary>
        /// Reads and writes the TabIndex of the item's current control; with no control it reads 0
        /// and ignores writes.
        /// </summary>
        [DisplayNameLocalized(LocAttr.LayoutNames.ltTabOrder)]
        [DescriptionLocalized(LocAttr.LayoutNames.ltTabOrder_d)]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)]
        [PropertyOrderAttribute(1)]
        public int TabOrder
        {
            get
            {
                return lctrl.Control != null ? lctrl.Control.TabIndex : 0;
            }
            set
            {
                if (lctrl.Control != null) lctrl.Control.TabIndex = value;
            }
        }
        /// <summary>
        /// Reported only when a control exists and its TabIndex is not 0.
        /// </summary>
        public bool ShouldSerializeTabOrder()
        {
            return (lctrl.Control != null && lctrl.Control.TabIndex != 0);
        }   

        /// <summary>
        /// Casts between the _loc enum and the DevExpress enum by underlying value, so the two
        /// enums must keep matching members and values.
        /// </summary>
        [PropertyOrder(2)][CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)][DescriptionLocalized(LocAttr.LayoutNames.ltSizeConstraintMode_d)]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltSizeConstraintMode)] [XmlIgnore]
		public SizeConstraintsType_loc SizeConstraintsType
		{
			get { return (SizeConstraintsType_loc)lctrl.SizeConstraintsType; }
			set { lctrl.SizeConstraintsType = (DevExpress.XtraLayout.SizeConstraintsType)value; }
		}

		public bool ShouldSerializeSizeConstraintsType()
		{
            return lctrl.SizeConstraintsType != def_SerializeSizeConstraintsType;
		}

		/// <summary>
		/// Gets or Sets minimum size of item.(only whith conditional serialization)
		/// </summary>
        [PropertyOrder(4)]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltSizeMin)]
        [DescriptionLocalized(LocAttr.LayoutNames.ltSizeMin_d)][CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)]
        [TypeConverter(typeof(SizeRuTypeConverter))][XmlIgnore][DynamicPropertyFilter("SizeConstraintsType", "Custom")]
		public Size MinSize
		{
			get {return lctrl.MinSize;}
			set {lctrl.MinSize = value;}
		}

		/// <summary>
		/// Detect if we should serialize min size
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeMinSize()
		{
            return lctrl.MinSize != def_MinSize;
		}

        [DisplayNameLocalized(LocAttr.LayoutNames.ltSizeMax)][ PropertyOrder(5)]
        [DescriptionLocalized(LocAttr.LayoutNames.ltSizeMax_d)][CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)]
		[TypeConverter(typeof(SizeRuTypeConverter))][XmlIgnore] [DynamicPropertyFilter("SizeConstraintsType", "Custom")]
        public Size MaxSize
		{
			get { return lctrl.MaxSize; }
			set{ lctrl.MaxSize = value;}
		}

		/// <summary>
		/// Detect if we should serialize max size
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeMaxSize()
		{
            return lctrl.MaxSize != this.def_MaxSize;
		}
		/// <summary>
		/// Gets or sets the padding of current layout item
		/// </summary>
        [PropertyOrder(7)]
        [DescriptionLocalized(LocAttr.LayoutNames.ltPadding_d)]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltPadding)]
        [CategoryLocalized(LocAttr.LayoutNames.ltCatCommon)]
		[TypeConverter(typeof(PaddingRuTypeConverter))][XmlIgnore]
        public DevExpress.XtraLayout.Utils.Padding Padding
		{
            get { return lctrl.Padding; }
            set { lctrl.Padding = value; }
		}

		/// <summary>
		/// Detect if we should serialize padding
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializePadding()
		{
            return lctrl.Padding != this.def_Padding;
		}
        
		#endregion alltypes

		#region text


		[CategoryLocalized(LocAttr.LayoutNames.ltCatText)][PropertyOrder(0)][DescriptionLocalized(LocAttr.LayoutNames.ltText_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltText)]  [XmlIgnore]
		public string Text
		{
			get { return bli.Text;}
			set { bli.Text = value; }
		}

        [CategoryLocalized(LocAttr.LayoutNames.ltCatText)][PropertyOrder(1)][DescriptionLocalized(LocAttr.LayoutNames.ltTextLocation_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltTextLocation)] [XmlIgnore] 
		public Locations_loc TextLocation
		{
			// Uses the same value-based cast as SizeConstraintsType, here between Locations_loc
			// and DevExpress.Utils.Locations.
			get {return (Locations_loc)bli.TextLocation;}
			set {bli.TextLocation = (DevExpress.Utils.Locations)value; }
		}

        /// <summary>
        /// Detect if we should serialize textlocation
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeTextLocation()
        {
            return bli.TextLocation != def_TextLocation;
        }
        

        [CategoryLocalized(LocAttr.LayoutNames.ltCatText)][PropertyOrder(2)][DescriptionLocalized(LocAttr.LayoutNames.ltTextAlignMode_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltTextAlignMode)] [XmlIgnore]
		public TextAlignModeItem_loc TextAlignMode
		{
			// Uses the same value-based cast between TextAlignModeItem_loc and TextAlignModeItem.
			get {return (TextAlignModeItem_loc)lctrl.TextAlignMode;}
			set {lctrl.TextAlignMode = (TextAlignModeItem)value; }
		}

        public bool ShouldSerializeTextAlignMode()
        {
            return lctrl.TextAlignMode != def_TextAlignMode;
        }

		[CategoryLocalized(LocAttr.LayoutNames.ltCatText)][PropertyOrder(3)][DescriptionLocalized(LocAttr.LayoutNames.ltTextSize_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltTextSize)]	[XmlIgnore][DynamicPropertyFilter("TextAlignMode", "CustomSize")] 
		[TypeConverter(typeof(SizeRuTypeConverter))]
		public Size TextSize
		{
			get { return bli.TextSize;}
			set { bli.TextSize = value;}
		}

		/// <summary>
		/// Detect if we should serialize text size
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeTextSize()
		{
            return bli.TextSize != def_TextSize;
		}
		
		[CategoryLocalized(LocAttr.LayoutNames.ltCatText)][PropertyOrder(4)][DescriptionLocalized(LocAttr.LayoutNames.ltTextToControlDistance_d)]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltTextToControlDistance)] [XmlIgnore][DynamicPropertyFilter("TextAlignMode", "CustomSize,AutoSize")]
		public int TextToControlDistance
		{
			get { return bli.TextToControlDistance;}
			set { bli.TextToControlDistance = value;}
		}

        public bool ShouldSerializeTextToControlDistance()
        {
            return bli.TextToControlDistance != def_TextToControlDistance;
        }
		#endregion text

		#region control

        [CategoryLocalized(LocAttr.LayoutNames.ltCatControl)][PropertyOrder(1)][DescriptionLocalized(LocAttr.LayoutNames.ltControlSizeMin_d)]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltControlSizeMin)][XmlIgnore]  [DynamicPropertyFilter("SizeConstraintsType", "Custom")]
		[TypeConverter(typeof(SizeRuTypeConverter))]
        public Size ControlMinSize
		{
			get { return lctrl.ControlMinSize; }
			set { lctrl.ControlMinSize = value;}
		}

		/// <summary>
		/// Detect if we should serialize control min size
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeControlMinSize()
		{
            return lctrl.ControlMinSize != def_ControlMinSize;
		}
        
        [CategoryLocalized(LocAttr.LayoutNames.ltCatControl)][PropertyOrder(2)][DescriptionLocalized(LocAttr.LayoutNames.ltControlSizeMax_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltControlSizeMax)] [XmlIgnore] [DynamicPropertyFilter("SizeConstraintsType", "Custom")]
		[TypeConverter(typeof(SizeRuTypeConverter))]
        public Size ControlMaxSize
		{
			get { return lctrl.ControlMaxSize; }
			set { lctrl.ControlMaxSize = value; }
		}

		/// <summary>
		/// Detect if we should serialize control max size
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeControlMaxSize()
		{
            return lctrl.ControlMaxSize != def_ControlMaxSize;
		}

		/// <summary>
		/// Gets or sets the alignment of the control inside the layout item
		/// </summary>
        [CategoryLocalized(LocAttr.LayoutNames.ltCatControl)][PropertyOrder(3)][DescriptionLocalized(LocAttr.LayoutNames.ltControlAlign_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltControlAlign)][XmlIgnore]
		public ContentAlignment_loc ControlAlignment
		{
			get { return (ContentAlignment_loc)lctrl.ControlAlignment; }
			// Top alignments trim the item's client area to the control, and all other alignments
			// turn trimming off. FillControlToClientArea is reset to false on every assignment.
			set 
			{
				 lctrl.ControlAlignment = (ContentAlignment)value;
				if (lctrl.ControlAlignment == ContentAlignment.TopLeft ||
					lctrl.ControlAlignment == ContentAlignment.TopCenter ||
					lctrl.ControlAlignment == ContentAlignment.TopRight)
					lctrl.TrimClientAreaToControl = true;
				else
					lctrl.TrimClientAreaToControl = false;
				lctrl.FillControlToClientArea = false;
			}			
		}


		/// <summary>
		/// Detect if we should serialize control alignment
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeControlAlignment()
		{
            return lctrl.ControlAlignment != def_ControlAlignment;
		}

		#endregion

		#region editor

        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(0)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorReadOnly_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorReadOnly)] 
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool ReadOnly
		{
			get {return readOnly;}
			// Stores the item's own flag, then immediately reapplies it combined with the global
			// MiInfoEx.ReadOnly through DoReadOnly.
			set
			{
				readOnly = value;
				DoReadOnly(MiInfoEx.MiInfoEx.ReadOnly);
			}
		}

		/// <summary>
		/// Detect if we should serialize read only flag
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeReadOnly()
		{
            // The default is false, so only a true flag is reported.
            return readOnly;
		}

		[CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(1)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorType_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorType)] 
		public EditorType EditorType
		{
			get {return editor_type;} 
			// Acts when the type changes or when the item has no control yet. The old control is
			// removed from the layout control inside BeginUpdate, the matching editor becomes the
			// item's control, and the old TabIndex is carried over. EndUpdate runs in finally and
			// only when BeginUpdate was called, which keeps the two calls paired even if an
			// assignment throws.
			set 			
			{						
				if (editor_type != value || lctrl.Control == null)
				{
					editor_type = value;

					LayoutControl lc = (LayoutControl)lctrl.Owner;
					Control c = lctrl.Control;
					
					if (c != null) 
					{
						lc.BeginUpdate();
						lc.Controls.Remove(c);
					}
					
					try
					{
						switch (editor_type)
						{
							case EditorType.Text:
								lctrl.Control = textEditor.Editor;
								break;
							case EditorType.SimpleCombo:
								lctrl.Control = virtualTable.Editor;
								break;
							case EditorType.TableCombo:
								lctrl.Control = table.Editor;
								break;
							case EditorType.CheckBox:
								lctrl.Control = checkBox.Editor;
								break;
						}

						// Keeps the tab order unchanged across editor switches.
						if (c != null) lctrl.Control.TabIndex = c.TabIndex;
					}
					finally
					{
						if (c != null) lc.EndUpdate();
					}
				}
			}
		}

		/// <summary>
		/// Detect if we should serialize editor type
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeEditorType()
		{
			return this.editor_type != global::LayoutPropertyControl.EditorType.Text;
		}

		#endregion editor

		#region text editor

        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(2)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorColumnType_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorColumnType)] [XmlIgnore][DynamicPropertyFilter("EditorType", "Text")]
		public FieldType TextFieldType
		{
			get { return textEditor.FieldType; }
			// Non-String types reset the length limit to 0, in line with the grid filter that
			// lists TextMaxLength only for String.
			set 
			{ 
				textEditor.FieldType = value; 
				if (value != FieldType.String) TextMaxLength = 0;
			}
		}

		/// <summary>
		/// Detect if we should serialize Text Editor Field Type
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeTextFieldType()
		{
            return textEditor.FieldType != def_TextFieldType;
		}

        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(3)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorDisplayZero_d)]
        [DisplayNameLocalized(LocAttr.LayoutNames.ltEditorDisplayZero)] [XmlIgnore][DynamicPropertyFilter("EditorType,TextFieldType", "Text,Integer,Decimal,Float")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool ShowZero
		{
			get { return textEditor.ShowZero; }
			set { textEditor.ShowZero = value; }
		}

		/// <summary>
		/// Detect if we should serialize Text Editor Show Zero
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeShowZero()
		{
            return textEditor.ShowZero != def_ShowZero;
		}
 
		[CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(3)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorSymbolMaxCount_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorSymbolMaxCount)] [XmlIgnore][DynamicPropertyFilter("EditorType,TextFieldType", "Text,String")]
		public int TextMaxLength
		{
			get { return textEditor.MaxLength; }
			set 
			{
				// Clamps into 0..254: 300 is stored as 254, and -5 as 0.
				if (value > 254) textEditor.MaxLength = 254;
				else if (value < 0) textEditor.MaxLength = 0;
				else textEditor.MaxLength = value;
			}
		}

        /// <summary>
        /// Detect if we should serialize max length of text
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeTextMaxLength()
        {
            return textEditor.MaxLength != def_TextMaxLength;
        }

        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(5)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorMask_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorMask)] [XmlIgnore][DynamicPropertyFilter("EditorType", "Text")]
		public MyMask TextMask
		{
			get { return textEditor.Mask; }
			set { textEditor.Mask = value; }
		}

		/// <summary>
		/// Detect if we should serialize Text Editor Mask String
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeTextMask()
		{
            // Compares MyMask.ToString() with the empty default, so whether the mask is reported
            // depends on how MyMask renders itself.
            return TextMask.ToString() != def_TextMask;
		}

        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(6)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorDisplayFormat_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorDisplayFormat)] [XmlIgnore][DynamicPropertyFilter("EditorType", "Text")]
		public MyFormatInfo TextDisplayFormat
		{
			get { return textEditor.DisplayFormat; }
			set { textEditor.DisplayFormat = value; }
		}

		/// <summary>
		/// Detect if we should serialize Text Editor Display Format String
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeTextDisplayFormat()
		{
            return TextDisplayFormat.ToString() != def_TextDisplayFormat;
		}

        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(10)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorSaveFormat_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorSaveFormat)] [XmlIgnore][DynamicPropertyFilter("EditorType,TextFieldType", "Text,String")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public  bool  SaveFormat
		{
			get { return textEditor.SaveFormat; }
			set { textEditor.SaveFormat = value; }
		}

		/// <summary>
		/// Detect if we should serialize Text Editor Save Format
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeSaveFormat()
		{
            return textEditor.SaveFormat != def_SaveFormat;
		}

		[Browsable(false)]
		public MyTextEditor TextEditor
		{
			get { return  textEditor; }
			// Replaces the text editor object and makes its Editor the item's control regardless
			// of EditorType. It adds the editor to the layout control's Controls inside
			// BeginUpdate/EndUpdate, carries over TabIndex, tags the editor with this wrapper and
			// attaches the Validated handler.
			set 
			{
				textEditor = value; 
				LayoutControl lc = (LayoutControl)lctrl.Owner;
				lc.BeginUpdate();
				Control c = lctrl.Control;
			
				if (c != null) lc.Controls.Remove(c);
				
				lc.Controls.Add(textEditor.Editor);
				lctrl.Control = textEditor.Editor;

				if (c != null) lctrl.Control.TabIndex = c.TabIndex;
				lc.EndUpdate();
				textEditor.Editor.Tag = this;
				textEditor.Editor.Validated +=  new EventHandler(TextEditor_Validated);
			}
		}

		/// <summary>
		/// Detect if we should serialize text editor
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeTextEditor()
		{
			// Reported only while Text is the active editor type.
			return editor_type == global::LayoutPropertyControl.EditorType.Text;
		}

		#endregion text editor

		#region virtual table editor
        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(4)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorUseKeys_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorUseKeys)] [XmlIgnore][DynamicPropertyFilter("EditorType", "SimpleCombo")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool VirtualTableUseKeys
		{
			get {return virtualTable.UseKeys;}
			set {virtualTable.UseKeys = value;}
		}

		/// <summary>
		/// Detect if we should serialize Virtual Table UseKeys
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeVirtualTableUseKeys()
		{
            return virtualTable.UseKeys != def_VirtualTableUseKeys;
		}

        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(6)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorSortBy_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorSortBy)] [XmlIgnore][DynamicPropertyFilter("EditorType", "SimpleCombo")]
		public DataSortType VirtualTableSort
		{
			get { return virtualTable.Sort; }
			set { virtualTable.Sort = value; }
		}

		/// <summary>
		/// Detect if we should serialize Virtual Table Sort
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeVirtualTableSort()
		{
            return virtualTable.Sort != def_VirtualTableSort;
		}

        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(5)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorValues_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorValues)]
		[DynamicPropertyFilter("EditorType", "SimpleCombo")]
		public VirtualTableData VirtualTableData
		{
			get { return virtualTable; }
			// Same swap as the TextEditor setter, applied to the simple combo and attaching
			// SelectedIndexChanged.
			set 
			{
				virtualTable = value;
				LayoutControl lc = (LayoutControl)lctrl.Owner;
				lc.BeginUpdate();
				Control c = lctrl.Control;
			
				if (c != null) lc.Controls.Remove(c);
				
				lc.Controls.Add(virtualTable.Editor);
				lctrl.Control = virtualTable.Editor;

				if (c != null) lctrl.Control.TabIndex = c.TabIndex;
				lc.EndUpdate();
				virtualTable.Editor.Tag = this;

				virtualTable.Editor.SelectedIndexChanged +=  new EventHandler(VirtualTable_SelectedIndexChanged); 
			}
		}

		/// <summary>
		/// Detect if we should serialize virtual table data
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeVirtualTableData()
		{
            // Reported only when the simple combo is active and holds values.
            return ((!virtualTable.IsEmpty) && editor_type == global::LayoutPropertyControl.EditorType.SimpleCombo);
		}

		#endregion virtual table editor

		#region table editor

        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(7)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorTableType_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorTableType)] [XmlIgnore][DynamicPropertyFilter("EditorType", "TableCombo")]
		public MiTableType MiTableType
		{
			get { return table.MiTableType; }
			set { table.MiTableType = value; }
		}

		/// <summary>
		/// Detect if we should serialize Table MiType
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeMiTableType()
		{
            return table.MiTableType != def_MiTableType;
		}

        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(8)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorTableName_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorTableName)] [XmlIgnore][DynamicPropertyFilter("EditorType", "TableCombo")]
		public string MiTableName
		{
			get { return table.TableName; }
			set { table.TableName = value; }
		}
      

		/// <summary>
		/// Detect if we should serialize Table Name
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeMiTableName()
		{
            // An empty table name is the default, so any set name is reported.
            return table.TableName != def_MiTableName;
		}

        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(9)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorTableValueColumn_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorTableValueColumn)] [XmlIgnore][DynamicPropertyFilter("EditorType", "TableCombo")]
		public string MiCol_Val
		{
			get { return table.Col_Val; }
			set { table.Col_Val = value; }
		}

		/// <summary>
		/// Detect if we should serialize Table Value Column
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeMiCol_Val()
		{
            return table.Col_Val != def_MiCol_Val;
		}

        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(10)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorTableKeyColumn_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorTableKeyColumn)] [XmlIgnore][DynamicPropertyFilter("EditorType", "TableCombo")]
		public string MiCol_Key
		{
			get { return table.Col_Key; }
			set { table.Col_Key = value; }
		}

		/// <summary>
		/// Detect if we should serialize Table Key Column
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeMiCol_Key()
		{
            return table.Col_Key != def_MiCol_Key;
		}

        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(11)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorTableSortColumn_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorTableSortColumn)] [XmlIgnore][DynamicPropertyFilter("EditorType", "TableCombo")]
		public string MiCol_Sort
		{
			get { return table.Col_Sort; }
			set { table.Col_Sort = value; }
		}

		/// <summary>
		/// Detect if we should serialize Table Sort Column
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeMiCol_Sort()
		{
            return table.Col_Sort != def_MiCol_Sort;
		}

        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(12)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorTableHideZero_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorTableHideZero)] [XmlIgnore][DynamicPropertyFilter("EditorType", "TableCombo")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool MiHideZero
		{
			get { return table.HideZero; }
			set { table.HideZero = value; }
		}

		/// <summary>
		/// Detect if we should serialize Table Hide Zero Attribute
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeMiHideZero()
		{
            return table.HideZero != def_MiHideZero;
		}

        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(13)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorTableAppearanceCopy_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorTableAppearanceCopy)] [XmlIgnore][DynamicPropertyFilter("EditorType", "TableCombo")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool MiCopyStyle
		{
			get { return table.CopyStyle; }
			set { table.CopyStyle = value; }
		}

		/// <summary>
		/// Detect if we should serialize Table Appearance Copy Attribute
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeMiCopyStyle()
		{
            return table.CopyStyle != def_MiCopyStyle;
		}

        [CategoryLocalized(LocAttr.LayoutNames.ltCatEditor)][PropertyOrder(14)][DescriptionLocalized(LocAttr.LayoutNames.ltEditorTableStyleColumn_d)]
		[DisplayNameLocalized(LocAttr.LayoutNames.ltEditorTableStyleColumn)] [XmlIgnore][DynamicPropertyFilter("EditorType,MiTableType,MiCopyStyle", "TableCombo,DataBase,True")]
		public string MiCol_Style
		{
			get { return table.Col_Style; }
			set { table.Col_Style = value; }
		}

		/// <summary>
		/// Detect if we should serialize Table Style Column
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeMiCol_Style()
		{
            return table.Col_Style != def_MiCol_Style;
		}

		[Browsable(false)]
		public MiTableData MiTableData
		{
			get 
			{ 
                return table; 
			}
			// Same swap as the TextEditor setter, applied to the table combo and attaching
			// SelectedIndexChanged.
			set 
			{
				table = value;
				LayoutControl lc = (LayoutControl)lctrl.Owner;
				lc.BeginUpdate();
				Control c = lctrl.Control;
			
				if (c != null) lc.Controls.Remove(c);
				
				lc.Controls.Add(table.Editor);
				lctrl.Control = table.Editor;

				if (c != null) lctrl.Control.TabIndex = c.TabIndex;
				lc.EndUpdate();
				table.Editor.Tag = this;
				table.Editor.SelectedIndexChanged +=  new EventHandler(Table_SelectedIndexChanged); 
			}
		}

		/// <summary>
		/// Detect if we should serialize Table Metadata
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeMiTableData()
		{
            // Reported only when the table combo is active and a table name is set.
            return (table.TableName != "" && editor_type == global::LayoutPropertyControl.EditorType.TableCombo);
		}
    

		#endregion table editor

		#region check box editor

		[Browsable(false)]
		public MiCheckBox CheckEditor
		{
			get { return  checkBox; }
			// Same swap for the check box, attaching CheckedChanged instead.
			set 
			{
				checkBox = value; 
				LayoutControl lc = (LayoutControl)lctrl.Owner;
				lc.BeginUpdate();
				Control c = lctrl.Control;
			
				if (c != null) lc.Controls.Remove(c);
				
				lc.Controls.Add(checkBox.Editor);
				lctrl.Control = checkBox.Editor;

				if (c != null) lctrl.Control.TabIndex = c.TabIndex;
				lc.EndUpdate();
				checkBox.Editor.Tag = this;
				checkBox.Editor.CheckedChanged +=  new EventHandler(Check_CheckedChanged);
			}
		}

		/// <summary>
		/// Detect if we should serialize check editor
		/// </summary>
		/// <returns>if we have to serialize</returns>
		public bool ShouldSerializeCheckEditor()
		{
			// Always false, so the check box editor object is never serialized, even when it is
			// the active editor.
			return false;
		}
		#endregion check box editor
	}
}
