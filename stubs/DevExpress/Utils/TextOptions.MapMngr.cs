// Stand-in for DevExpress.Utils.TextOptions.VAlignment (vertical text alignment, kept as a setting) and for
// SuperToolTip and ToolTipAnchor (settings of editor buttons).
namespace DevExpress.Utils
{
    public enum ToolTipAnchor { Default, BottomRight, Cursor, Object }

    public partial class TextOptions
    {
        public VertAlignment VAlignment { get; set; }
    }

    public class SuperToolTip
    {
    }
}
