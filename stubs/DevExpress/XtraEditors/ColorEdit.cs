// Stand-in for DevExpress.XtraEditors.ColorEdit: a button that shows its colour and picks another one
// with a ColorDialog; Color/EditValue hold it, ColorChanged tells of a change.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Derives from a Windows Forms Button in this stub, whereas the DevExpress ColorEdit is a
    /// popup editor that drops down its own colour palette.
    /// </summary>
    public class ColorEdit : Button
    {
        Color color = Color.Empty;

        public RepositoryItemColorEdit Properties { get; } = new RepositoryItemColorEdit();
        public object MenuManager { get; set; }

        public Color Color
        {
            get { return color; }
            set
            {
                if (color == value)
                    return;
                color = value;
                BackColor = value.IsEmpty || value.A < 255 ? SystemColors.Control : value;
                Text = value.IsEmpty ? "" : value.IsNamedColor ? value.Name : "#" + (value.ToArgb() & 0xFFFFFF).ToString("X6");
                ForeColor = value.GetBrightness() < 0.5f && !value.IsEmpty ? Color.White : Color.Black;
                ColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public object EditValue { get { return Color; } set { Color = value is Color c ? c : Color.Empty; } }

        public event EventHandler ColorChanged;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (var dlg = new ColorDialog { Color = color, FullOpen = true })
                if (dlg.ShowDialog(FindForm()) == DialogResult.OK)
                    Color = dlg.Color;
        }
    }
}
