/*
 * Supplies the plugin's fixed Russian interface strings: its name, its description, error captions
 * and message prefixes. It also supplies a tab icon for each window type.
 */
using System.Drawing;

namespace MiTab.Properties
{
	/// <summary>
	/// Ресурсы плагина: тексты и значки вкладок по типам окон.
	/// Значки - пустые заглушки 16x16.
	/// </summary>
	internal class MiTabRes
	{
		internal static string PluginName
		{
			get { return "Вкладки окон"; }
		}

		internal static string PluginDescription
		{
			get { return "Вкладки окон документов над рабочей областью и панель окна MapBasic"; }
		}

		internal static string ErrorString
		{
			get { return "Ошибка"; }
		}

		internal static string ErrorMessage
		{
			get { return "Произошла ошибка:"; }
		}

		internal static string ErrorLoadState
		{
			get { return "Ошибка загрузки состояния панели MapBasic:"; }
		}

		/// <summary>
		/// Each icon getter builds a new blank 16x16 Bitmap on every call. Callers therefore get
		/// separate objects that they own and must dispose.
		/// </summary>
		internal static Bitmap mi { get { return new Bitmap(16, 16); } }
		internal static Bitmap map { get { return new Bitmap(16, 16); } }
		internal static Bitmap list { get { return new Bitmap(16, 16); } }
		internal static Bitmap layout { get { return new Bitmap(16, 16); } }
		internal static Bitmap chart { get { return new Bitmap(16, 16); } }
		internal static Bitmap mapbasic { get { return new Bitmap(16, 16); } }
		internal static Bitmap _new { get { return new Bitmap(16, 16); } }
	}
}
