// Stand-in for DevExpress.XtraEditors.SimpleButton: a Windows Forms Button that takes its colour,
// image and flat style from the DevExpress-style options when it is created.
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public partial class SimpleButton : Button
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public BorderStyles ButtonStyle { get; set; }

        protected override void OnCreateControl()
        {
            if (Appearance.Options.UseBackColor)
                BackColor = Appearance.BackColor;
            Font = Appearance.GetFont(Font);
            if (ImageOptions.Image != null)
                Image = ImageOptions.Image;
            if (LookAndFeel.IsFlat || ButtonStyle == BorderStyles.Flat || ButtonStyle == BorderStyles.UltraFlat)
                FlatStyle = FlatStyle.Flat;
            base.OnCreateControl();
        }
    }
}
