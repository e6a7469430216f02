// Stand-in for DevExpress.XtraBars.Alerter.AlertForm (with AlertFormEventArgs/AlertEventArgs and their
// handlers): the small borderless window that an AlertControl pops up with a caption and a text.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Alerter
{
    public class AlertForm : Form
    {
        public AlertForm(string caption, string text)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = SystemColors.Info;
            Padding = new Padding(8);
            Size = new Size(300, 90);
            var body = new Label { Text = text, Dock = DockStyle.Fill, Name = "text" };
            var title = new Label { Text = caption, Dock = DockStyle.Top, Height = 20, Name = "caption",
                Font = new Font(Font, FontStyle.Bold) };
            Controls.Add(body);
            Controls.Add(title);
        }
    }

    public delegate void AlertFormEventHandler(object sender, AlertFormEventArgs e);
    public delegate void AlertEventHandler(object sender, AlertEventArgs e);

    public class AlertEventArgs : EventArgs
    {
        public AlertEventArgs(AlertForm form)
        {
            AlertForm = form;
        }

        public AlertForm AlertForm { get; }
    }

    /// <summary>An alert is about to be shown: Location (screen) may be changed.</summary>
    public class AlertFormEventArgs : AlertEventArgs
    {
        public AlertFormEventArgs(AlertForm form, Point location) : base(form)
        {
            Location = location;
        }

        public Point Location { get; set; }
    }
}
