// Stand-in for DevExpress.XtraEditors.LookUpEdit (with Repository.RepositoryItemLookUpEdit): a drop-down
// list (ComboBox) over Properties.DataSource (a DataTable shown by DisplayMember, valued by ValueMember, or a
// list of values), with the extra editor buttons (not Combo) beside it raising ButtonClick.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class LookUpEdit : Control
    {
        readonly ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, Padding = Padding.Empty };
        readonly ToolTip tips = new ToolTip();
        bool filling;

        public LookUpEdit()
        {
            Properties = new RepositoryItemLookUpEdit(this);
            Controls.Add(combo);
            Controls.Add(buttons);
            combo.FormattingEnabled = true;
            combo.Format += (s, e) => e.Value = Convert.ToString(ValueOf(e.ListItem, Properties.DisplayMember));
            combo.SelectedIndexChanged += (s, e) => { if (!filling) EditValueChanged?.Invoke(this, EventArgs.Empty); };
        }

        public RepositoryItemLookUpEdit Properties { get; }
        public event EventHandler EditValueChanged;
        public event ButtonPressedEventHandler ButtonClick;

        /// <summary>The ValueMember of the chosen row (the value itself for a list); null when none is chosen.</summary>
        public object EditValue
        {
            get
            {
                if (combo.SelectedIndex < 0)
                    return null;
                return ValueOf(combo.SelectedItem, Properties.ValueMember);
            }
            set
            {
                int index = -1;
                for (int i = 0; i < combo.Items.Count && value != null; i++)
                    if (Equals(ValueOf(combo.Items[i], Properties.ValueMember), value))
                    {
                        index = i;
                        break;
                    }
                if (combo.SelectedIndex == index)
                    return;
                combo.SelectedIndex = index;
            }
        }

        static object ValueOf(object item, string member)
        {
            var row = item as DataRowView;
            return row != null && !string.IsNullOrEmpty(member) ? row[member] : item;
        }

        /// <summary>Fills the list from the data source; the choice is dropped.</summary>
        internal void Fill()
        {
            filling = true;
            combo.Items.Clear();
            object source = Properties.DataSource is DataTable ? ((DataTable)Properties.DataSource).DefaultView : Properties.DataSource;
            if (source is IEnumerable)
                foreach (object item in (IEnumerable)source)
                    combo.Items.Add(item);
            filling = false;
            combo.SelectedIndex = -1;
        }

        internal void AddButton(EditorButton b)
        {
            if (b.Kind == ButtonPredefines.Combo || !b.Visible)
                return;
            var btn = new Button { Size = new Size(22, 20), Margin = Padding.Empty, Enabled = b.Enabled, Text = b.Image == null ? b.Caption : "" };
            b.Changed = () => btn.Image = b.Image;
            b.Changed();
            tips.SetToolTip(btn, b.ToolTip);
            btn.Click += (s, e) => ButtonClick?.Invoke(this, new ButtonPressedEventArgs(b));
            buttons.Controls.Add(btn);
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemLookUpEdit : ISupportInitialize
    {
        readonly LookUpEdit owner;
        object dataSource;

        internal RepositoryItemLookUpEdit(LookUpEdit owner)
        {
            this.owner = owner;
            Buttons.Added = owner.AddButton;
        }

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        /// <summary>A DataTable or a list of values; setting it refills the list.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; owner.Fill(); }
        }

        public string DisplayMember { get; set; }

        public string ValueMember { get; set; }
        /// <summary>Text with no value chosen; the list then shows nothing.</summary>
        public string NullText { get; set; }
        /// <summary>Look of the real drop-down (a grid with header, footer and lines); the list has none.</summary>
        public bool PopupSizeable { get; set; }
        public bool ShowFooter { get; set; }
        public bool ShowHeader { get; set; }
        public bool ShowLines { get; set; }

        public void BeginInit() { owner.SuspendLayout(); }
        public void EndInit() { owner.ResumeLayout(); }
    }
}
