// Stand-in for DevExpress.LookAndFeel.UserLookAndFeel and LookAndFeelStyle: the paint style that a
// control asks for. The stand-in buttons draw flat for Flat and UltraFlat.
namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, WindowsXP, Skin }

    public partial class UserLookAndFeel
    {
        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;
        public bool UseDefaultLookAndFeel { get; set; } = true;

        internal bool IsFlat =>
            !UseDefaultLookAndFeel && (Style == LookAndFeelStyle.Flat || Style == LookAndFeelStyle.UltraFlat);
    }
}
