using System.Drawing;

namespace TalbeLix.Properties
{
    /// <summary>
    /// Ресурсы сборки дерева (исходное имя сборки TalbeLix): картинки для Drag&amp;Drop.
    /// Исходные картинки утеряны, вместо них пустые заглушки 16x16.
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
