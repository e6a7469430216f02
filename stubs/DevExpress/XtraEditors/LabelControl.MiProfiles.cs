// Stand-in for the DevExpress.XtraEditors.LabelControl members the MiProfiles programs use: the
// appearance font, the auto-size mode and a line drawn along one side (LineVisible, LineLocation).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
    public enum LineLocation { Default, Left, Right, Top, Bottom, Center }
    public enum LabelLineOrientation { Default, Horizontal, Vertical }

    public partial class LabelControl
    {
        LabelAutoSizeMode autoSizeMode;

        /// <summary>None and Vertical keep the width that the label is given.</summary>
        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set { autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; }
        }

        public LineLocation LineLocation { get; set; }
        public LabelLineOrientation LineOrientation { get; set; }
        public bool LineVisible { get; set; }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (Appearance.Font != null)
                Font = Appearance.Font;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!LineVisible)
                return;
            var r = ClientRectangle;
            if (LineLocation == LineLocation.Top)
                e.Graphics.DrawLine(SystemPens.ControlDark, r.Left, r.Top, r.Right, r.Top);
            else
                e.Graphics.DrawLine(SystemPens.ControlDark, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
        }
    }
}
