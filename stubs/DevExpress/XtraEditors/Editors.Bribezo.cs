// Stand-ins for the DevExpress.XtraEditors members that BRIBEZO's dialogs use: ComboBoxEdit.EditValue with the
// cancellable EditValueChanging (a handler may give another new value, shown as the combo's text and kept in its
// list), the StyleController of the editors (kept, no shared style), ProgressBarControl.EditValue and its
// CustomDisplayText (the text shown over the bar), the lookup repository item's members, LookUpColumnInfo, and
// the appearance/format settings of the editors' Properties (kept, drawn as Windows Forms draws).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public partial class ComboBoxEdit
    {
        public object StyleController { get; set; }
    }

    public partial class TextEdit
    {
        public object StyleController { get; set; }
    }

    public partial class CheckEdit
    {
        readonly ToolTip tip = new ToolTip();

        public object StyleController { get; set; }
        public string ToolTip { get { return tip.GetToolTip(this); } set { tip.SetToolTip(this, value); } }
    }

    public partial class ListBoxControl
    {
        public object StyleController { get; set; }
    }

    public partial class MarqueeProgressBarControl
    {
        public object StyleController { get; set; }
    }

    public partial class SimpleButton
    {
        public object StyleController { get; set; }
    }

    public partial class ProgressBarControl
    {
        public event CustomDisplayTextEventHandler CustomDisplayText;

        /// <summary>The position; setting it asks CustomDisplayText for the text shown over the bar.</summary>
        public object EditValue
        {
            get { return Position; }
            set
            {
                Position = Convert.ToInt32(value);
                var e = new CustomDisplayTextEventArgs(value, Convert.ToString(value));
                CustomDisplayText?.Invoke(this, e);
                Text = e.DisplayText;
                Invalidate();
            }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == 0x000F && Properties.ShowTitle && !string.IsNullOrEmpty(Text)) // WM_PAINT: the text over the bar
                using (Graphics g = CreateGraphics())
                    TextRenderer.DrawText(g, Text, Font, ClientRectangle, ForeColor);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }

    /// <summary>A column of a lookup's drop-down list.</summary>
    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible,
            HorzAlignment alignment, Data.ColumnSortOrder sortOrder, DefaultBoolean allowSort)
        {
            FieldName = fieldName;
            Caption = caption;
            Width = width;
            Visible = visible;
            SortOrder = sortOrder;
        }

        public string FieldName { get; }
        public string Caption { get; }
        public int Width { get; }
        public bool Visible { get; }
        public Data.ColumnSortOrder SortOrder { get; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem
    {
        public bool ShowTitle { get; set; }
    }

    public partial class RepositoryItemComboBox
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();
        public int DropDownRows { get; set; } = 7;
    }

    public partial class RepositoryItemLookUpEdit
    {
        public List<LookUpColumnInfo> Columns { get; } = new List<LookUpColumnInfo>();
    }

    public partial class RepositoryItemTextEdit : RepositoryItem
    {
        /// <summary>An in-place text editor of a grid column.</summary>
        public RepositoryItemTextEdit() : this(new TextBox()) { }

        public FormatInfo EditFormat { get; } = new FormatInfo();
    }

    public partial class RepositoryItemProgressBar
    {
        public bool ShowTitle { get; set; }
        public bool PercentView { get; set; } = true;
    }

    public partial class RepositoryItemButtonEdit
    {
        public bool ValidateOnEnterKey { get; set; }
    }
}
