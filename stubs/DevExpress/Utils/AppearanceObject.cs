// Stand-in for DevExpress.Utils.AppearanceObject (with its Options and TextOptions): the look of a
// control's text. The stand-in controls apply it when they are created.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils
{
    public enum WordWrap { Default, Wrap, NoWrap }

    public partial class AppearanceObject
    {
        public Color BackColor { get; set; }
        public int FontSizeDelta { get; set; }
        public FontStyle FontStyleDelta { get; set; }
        public LinearGradientMode GradientMode { get; set; }
        public Image Image { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        /// <summary>The font with FontSizeDelta and FontStyleDelta applied to the given one.</summary>
        internal Font GetFont(Font font)
        {
            if (FontSizeDelta == 0 && FontStyleDelta == FontStyle.Regular)
                return font;
            return new Font(font.FontFamily, font.Size + FontSizeDelta, font.Style | FontStyleDelta);
        }
    }

    public partial class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseImage { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public partial class TextOptions
    {
        public WordWrap WordWrap { get; set; }
    }
}
