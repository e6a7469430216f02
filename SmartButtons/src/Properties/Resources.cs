/*
 * Supplies the plugin's display name, a fixed identifier string returned unchanged on every call,
 * and the images for the designer's buttons. Each image getter builds a new blank 16x16 Bitmap per
 * call, which the caller then owns.
 */
using System.Drawing;

namespace SmartButtons.Properties
{
	/// <summary>
	/// Ресурсы плагина: имя, идентификатор и картинки кнопок дизайнера.
	/// Картинки - пустые заглушки 16x16.
	/// </summary>
	internal class Resources
	{
		internal static string PluginName
		{
			get { return "Инструменты"; }
		}

		internal static string PluginUID
		{
			get { return "5C1E7B0A-2D4F-4B8E-9A63-0F2D6C8B41E7"; }
		}

		internal static Bitmap Add { get { return new Bitmap(16, 16); } }
		internal static Bitmap options { get { return new Bitmap(16, 16); } }
		internal static Bitmap Delete { get { return new Bitmap(16, 16); } }
		internal static Bitmap deleteAll { get { return new Bitmap(16, 16); } }
		internal static Bitmap import { get { return new Bitmap(16, 16); } }
		internal static Bitmap export { get { return new Bitmap(16, 16); } }
		internal static Bitmap OpenFile { get { return new Bitmap(16, 16); } }
		internal static Bitmap save { get { return new Bitmap(16, 16); } }
	}
}
