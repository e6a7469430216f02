/*
 * Represents one layer reference match with three alternative parts: a number, a bare name or a
 * quoted name. Each part property filters GroupCaptures by its group name, orders them by Index
 * and builds a typed class group with this match's _shift. The group is cached after the first
 * read. Matches combines the three groups' items into one position-ordered array, which is also
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
	public partial class WorParser
	{
		public class sh_layr_Class : MatchClassBase
		{
			public sh_layr_Class(int pos, Match m) : base(pos, m) { }

			public override string ClassName { get { return "sh_layr_Class"; } }

			protected override List<string> ClassGroups { get { return _classGroups; } }
			private static readonly List<string> _classGroups = new List<string>{"numi", "name", "nameq"};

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
						// Ties at one Match_Pos are broken by putting the longer Match_Value
						// first, so lengths 4 and 1 give the 4-character match before the
						// 1-character one.
						_matches =
							this.numi.Cast<MatchClassBase>()
							.Concat(this.name.Cast<MatchClassBase>())
							.Concat(this.nameq.Cast<MatchClassBase>())
							.OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					}
					return _matches;
				}
			}

			private numi_ClassGroup _numi;
			public numi_ClassGroup numi
			{
				get
				{
					if (_numi == null)
					{
						_numi = new numi_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "numi").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _numi;
				}
			}
			private name_ClassGroup _name;
			public name_ClassGroup name
			{
				get
				{
					if (_name == null)
					{
						_name = new name_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "name").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _name;
				}
			}
			private nameq_ClassGroup _nameq;
			public nameq_ClassGroup nameq
			{
				get
				{
					if (_nameq == null)
					{
						_nameq = new nameq_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "nameq").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _nameq;
				}
			}
		}
	}
}
