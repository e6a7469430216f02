/*
 * Finds layer references in text and turns each one into an sh_layr_Class.
 */
using System.Text.RegularExpressions;

namespace MapMngr
{
	public partial class WorParser
	{
		public class sh_layr_ClassGroup : ClassGroupBase<sh_layr_Class>
		{
			/// <summary>
			/// Alternatives are tried in order, so in 12abc the digits win and numi takes 12;
			/// quoted names may contain spaces but no line breaks.
			/// </summary>
			private static readonly Regex _rx =
			new Regex("(?<sh_layr>(?<numi>\\d+)|(?<name>[^/:*?\"<>{}|\\\\,\\.\\)\\(\\s]+)|\"(?<nameq>[^/:*?\"<>{}|\\\\,\\.\\)\\(\\r\\n]+)\")", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

			protected override Regex rx { get { return sh_layr_ClassGroup._rx; } }

			public sh_layr_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

			protected override sh_layr_Class CreateClass(int pos, Match m)
			{
				return new sh_layr_Class(this._shift + pos, m);
			}
		}
	}
}
