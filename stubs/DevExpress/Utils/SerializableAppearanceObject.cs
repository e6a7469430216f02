// Stand-in for DevExpress.Utils.SerializableAppearanceObject, KeyShortcut and ToolTipAnchor: the look,
// key and tooltip settings of an editor button; the stand-in's buttons keep only their image and tooltip.
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class SerializableAppearanceObject : AppearanceObject
    {
    }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key)
        {
        }
    }

    public enum ToolTipAnchor { Default }
}
