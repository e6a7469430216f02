using System.Drawing;

namespace TalbeLix.Properties
{
    /// <summary>
    /// Ресурсы сборки дерева: картинки для Drag&amp;Drop, пустые заглушки 16x16.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap into
        {
            get { return new Bitmap(16, 16); }
        }

        internal static Bitmap right
        {
            get { return new Bitmap(16, 16); }
        }
    }
}
