using System.Drawing;

namespace BRIBEZO.Properties
{
    /// <summary>
    /// Ресурсы плагина Терпланирования: значок команд меню и значок подсказки формы смены СК.
    /// Картинки - пустые заглушки 16x16.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap bribezo
        {
            get { return new Bitmap(16, 16); }
        }

        internal static Image description_icon
        {
            get { return new Bitmap(16, 16); }
        }
    }
}
