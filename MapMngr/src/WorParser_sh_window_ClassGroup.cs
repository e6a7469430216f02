/*
 * Finds Window references and turns each one into an sh_window_Class with its position offset by
 * _shift.
 */
using System.Text.RegularExpressions;

namespace MapMngr
{
	public partial class WorParser
	{
		public class sh_window_ClassGroup : ClassGroupBase<sh_window_Class>
		{
			/// <summary>
			/// Matching ignores case, so window WindowID ( 3 ) gives winid WindowID ( 3 ) and numi
			/// 3, while FrontWindow() gives no numi.
			/// </summary>
			private static readonly Regex _rx =
			new Regex("(?<sh_window>Window\\s+(?<winid>(?<numi>\\d+)|WindowID\\s*\\(\\s*(?<numi>\\d+)\\s*\\)|FrontWindow\\s*\\(\\s*\\)))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

			protected override Regex rx { get { return sh_window_ClassGroup._rx; } }

			public sh_window_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

			protected override sh_window_Class CreateClass(int pos, Match m)
			{
				return new sh_window_Class(this._shift + pos, m);
			}
		}
	}
}
