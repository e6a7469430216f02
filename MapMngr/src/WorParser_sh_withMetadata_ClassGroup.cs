/*
 * Finds With Metadata clauses and turns each one into an sh_withMetadata_Class with its position
 * offset by _shift.
 */
using System.Text.RegularExpressions;

namespace MapMngr
{
	public partial class WorParser
	{
		public class sh_withMetadata_ClassGroup : ClassGroupBase<sh_withMetadata_Class>
		{
			/// <summary>
			/// Any whitespace, including line breaks, may separate the words; the word boundary
			/// rejects With Metadatas but accepts With Metadata(.
			/// </summary>
			private static readonly Regex _rx =
			new Regex("(?<sh_withMetadata>With\\s+Metadata\\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

			protected override Regex rx { get { return sh_withMetadata_ClassGroup._rx; } }

			public sh_withMetadata_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

			protected override sh_withMetadata_Class CreateClass(int pos, Match m)
			{
				return new sh_withMetadata_Class(this._shift + pos, m);
			}
		}
	}
}
