// Stand-ins for DevExpress.Utils HorzAlignment, FormatType/FormatInfo (an editor's display format) and Locations
// (where a layout item puts its caption), and the appearance's image alignment: settings kept as set.
using System.Drawing;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum Locations { Default, Left, Top, Right, Bottom }

    public class FormatInfo
    {
        public string FormatString { get; set; } = "";
        public FormatType FormatType { get; set; }
    }

    public partial class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    public partial class AppearanceObject
    {
        public ContentAlignment ImageAlign { get; set; }
    }

    public partial class AppearanceOptions
    {
        public bool UseImageAlign { get; set; }
    }
}
