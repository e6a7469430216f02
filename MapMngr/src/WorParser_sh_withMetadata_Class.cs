/*
 * Represents a With Metadata clause match, which has no named sub-parts. Its group list is empty,
 * and Matches is always an empty array, created on first read and reused afterwards.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace MapMngr
{
	public partial class WorParser
	{
		public class sh_withMetadata_Class : MatchClassBase
		{
			public sh_withMetadata_Class(int pos, Match m) : base(pos, m) { }

			public override string ClassName { get { return "sh_withMetadata_Class"; } }

			protected override List<string> ClassGroups { get { return _classGroups; } }
			private static readonly List<string> _classGroups = new List<string>{};

			private MatchClassBase[] _matches;
			/// <summary>
			/// Gets all matches of this class in linear order
			/// </summary>
			public override MatchClassBase[] Matches
			{
				get
				{
					if (_matches == null)
					{
						_matches =
							new MatchClassBase[0];
					}
					return _matches;
				}
			}
		}
	}
}
