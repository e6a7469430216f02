// Stand-in for DevExpress.XtraEditors.LookUpEdit: a drop-down list (ComboBox) over Properties.DataSource (a
// DataTable shown by DisplayMember, valued by ValueMember, or a list of values; the list follows a new data
// source), with the editor's other buttons beside it raising ButtonClick.
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class LookUpEdit : UserControl
    {
        readonly ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill, FormattingEnabled = true };
        readonly ToolTip tips = new ToolTip();
        object filled;
        bool filling;

        public LookUpEdit()
        {
            Controls.Add(combo);
            Height = combo.PreferredHeight;
            combo.Format += (s, e) => e.Value = Convert.ToString(ValueOf(e.ListItem, Properties.DisplayMember));
            combo.DropDown += (s, e) => Sync();
            combo.SelectedIndexChanged += (s, e) => { if (!filling) EditValueChanged?.Invoke(this, EventArgs.Empty); };
        }

        public RepositoryItemLookUpEdit Properties { get; } = new RepositoryItemLookUpEdit();
        public event EventHandler EditValueChanged;
        public event ButtonPressedEventHandler ButtonClick;

        /// <summary>The ValueMember of the chosen row (the value itself for a list); null when none is chosen.</summary>
        public object EditValue
        {
            get
            {
                Sync();
                return combo.SelectedIndex < 0 ? null : ValueOf(combo.SelectedItem, Properties.ValueMember);
            }
            set
            {
                Sync();
                int index = -1;
                for (int i = 0; i < combo.Items.Count && value != null && index < 0; i++)
                    if (Equals(ValueOf(combo.Items[i], Properties.ValueMember), value))
                        index = i;
                if (combo.SelectedIndex != index)
                    combo.SelectedIndex = index;
            }
        }

        static object ValueOf(object item, string member)
        {
            var row = item as DataRowView;
            return row != null && !string.IsNullOrEmpty(member) ? row[member] : item;
        }

        /// <summary>Fills the list again when the data source changed; the choice is dropped.</summary>
        void Sync()
        {
            if (filled == Properties.DataSource)
                return;
            filled = Properties.DataSource;
            filling = true;
            combo.Items.Clear();
            var source = filled is DataTable ? ((DataTable)filled).DefaultView : filled as IEnumerable;
            if (source != null)
                foreach (object item in source)
                    combo.Items.Add(item);
            filling = false;
        }

        /// <summary>Adds a button for each editor button other than the drop-down.</summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            Sync();
            foreach (var eb in Properties.Buttons)
            {
                if (eb.Kind == ButtonPredefines.Combo || eb.Kind == ButtonPredefines.DropDown)
                    continue;
                var button = eb;
                var b = new Button { Dock = DockStyle.Right, Width = Height, Visible = eb.Visible, Enabled = eb.Enabled, Image = eb.Image, Text = eb.Image == null ? eb.Caption : "" };
                tips.SetToolTip(b, eb.ToolTip);
                b.Click += (s, e) => ButtonClick?.Invoke(this, new ButtonPressedEventArgs(button));
                eb.Changed += (s, e) => b.Visible = button.Visible;
                Controls.Add(b);
            }
        }
    }
}
