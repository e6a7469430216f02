/*
 * Provides a clickable row made of one Label that fills the control. The label shows a glyph and a
 * caption, inverts its colours while the mouse is over it, and forwards its click as LabelClick.
 * The caption is padded with spaces so the text clears the image. The tooltip text is held by a
 * ToolTip attached to the inner label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace MiProfiles
{
    /// <summary>
    /// Строка списка последних файлов в меню приложения: значок, имя и подсказка с полным путём.
    /// </summary>
    internal class AppMenuFileLabel : XtraUserControl
    {
        private readonly Label lbl = new Label();
        private readonly ToolTip tt = new ToolTip();

        public event EventHandler LabelClick;

        public AppMenuFileLabel()
        {
            lbl.Dock = DockStyle.Fill;
            lbl.ImageAlign = ContentAlignment.MiddleLeft;
            lbl.TextAlign = ContentAlignment.MiddleLeft;
            lbl.Padding = new Padding(2, 0, 0, 0);
            lbl.Cursor = Cursors.Hand;
            // Subscribers get this control as sender, not the inner label. With no subscribers a
            // click does nothing.
            lbl.Click += (s, e) => { if (LabelClick != null) LabelClick(this, EventArgs.Empty); };
            lbl.MouseEnter += (s, e) => { lbl.BackColor = SystemColors.Highlight; lbl.ForeColor = SystemColors.HighlightText; };
            lbl.MouseLeave += (s, e) => { lbl.BackColor = Color.Transparent; lbl.ForeColor = SystemColors.ControlText; };
            Controls.Add(lbl);
        }

        public string Caption
        {
            // TrimStart strips the padding, and also any leading spaces the caller put in the
            // caption.
            get { return lbl.Text.TrimStart(); }
            // Отступ текста от значка
            set { lbl.Text = "      " + value; }
        }

        public Image Glyph { get { return lbl.Image; } set { lbl.Image = value; } }

        public string ToolTip
        {
            get { return tt.GetToolTip(lbl); }
            set { tt.SetToolTip(lbl, value); }
        }
    }
}
