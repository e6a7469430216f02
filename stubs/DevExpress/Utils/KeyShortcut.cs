// Stand-in for DevExpress.Utils.KeyShortcut, SerializableAppearanceObject and VertAlignment: a key
// combination, a stored appearance, a vertical alignment.
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum VertAlignment { Default, Top, Center, Bottom }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { Key = key; }
        public Keys Key { get; }
    }

    public class SerializableAppearanceObject : AppearanceObject
    {
    }
}
