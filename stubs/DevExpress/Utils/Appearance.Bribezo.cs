// Stand-ins for DevExpress.Utils HorzAlignment and the appearance's image
// alignment: settings kept as set.
using System.Drawing;

namespace DevExpress.Utils
{
    public enum HorzAlignment { Default, Near, Center, Far }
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
