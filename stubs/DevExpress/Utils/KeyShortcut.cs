// Stand-in for DevExpress.Utils.KeyShortcut, SerializableAppearanceObject, SuperToolTip and ToolTipAnchor
// (designer settings of editor buttons and bar items; a shortcut only keeps its keys).
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum ToolTipAnchor { Default, BottomRight, Cursor, Object }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }

    public class SerializableAppearanceObject : AppearanceObject
    {
    }

    public class SuperToolTip
    {
    }
}
