// Stand-in for DevExpress.XtraEditors.MarqueeProgressBarControl: a running (marquee) progress bar with
// its Text shown above it when Properties.ShowTitle.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public partial class MarqueeProgressBarControl : Panel
    {
        readonly Label title = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
        readonly ProgressBar bar = new ProgressBar { Dock = DockStyle.Bottom, Style = ProgressBarStyle.Marquee, Height = 6 };

        public MarqueeProgressBarControl()
        {
            Controls.Add(title);
            Controls.Add(bar);
        }

        public RepositoryItemMarqueeProgressBar Properties { get; } = new RepositoryItemMarqueeProgressBar();

        public override string Text
        {
            get { return title.Text; }
            set { title.Text = value; }
        }

        public object EditValue { get { return Text; } set { Text = value?.ToString(); } }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // ShowTitle is read only at creation here; DevExpress also follows later changes to
            // it.
            title.Visible = Properties.ShowTitle;
        }
    }
}
