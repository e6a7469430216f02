/*
 * Represents one Window reference match whose only part is the window identifier. On first read,
 * the winid property filters GroupCaptures to that group, orders them by Index and builds a class
 * group with this match's _shift. Matches wraps that group's items in a position-ordered, cached
 * array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
	public partial class WorParser
	{
		public class sh_window_Class : MatchClassBase
		{
			public sh_window_Class(int pos, Match m) : base(pos, m) { }

			public override string ClassName { get { return "sh_window_Class"; } }

			protected override List<string> ClassGroups { get { return _classGroups; } }
			private static readonly List<string> _classGroups = new List<string>{"winid"};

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
							this.winid.Cast<MatchClassBase>()
							.OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					}
					return _matches;
				}
			}

			private winid_ClassGroup _winid;
			public winid_ClassGroup winid
			{
				get
				{
					if (_winid == null)
					{
						// An absent identifier yields a group over an empty array, not null.
						_winid = new winid_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "winid").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _winid;
				}
			}
		}
	}
}
