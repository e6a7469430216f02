/*
 * Represents one AddMap statement match and exposes its six named sub-parts as class groups that
 * are built lazily. Each group property picks the GroupCaptures entries tagged with its own name
 * and sorts them by Index so they follow the text. It then wraps them in a typed class group
 * together with this match's _shift. Matches merges what all six groups yield into one
 * position-ordered array. Both the groups and the merged array are built on first read and then
 * reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
	public partial class WorParser
	{
		public class AddMap_Class : MatchClassBase
		{
			public AddMap_Class(int pos, Match m) : base(pos, m) { }

			public override string ClassName { get { return "AddMap_Class"; } }

			protected override List<string> ClassGroups { get { return _classGroups; } }
			/// <summary>
			/// Names the same six groups that the properties below use to filter GroupCaptures.
			/// </summary>
			private static readonly List<string> _classGroups = new List<string>{"am_window", "am_auto", "am_layers", "am_group", "am_pos", "am_destgroup"};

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
						// Sorted by Match_Pos, then by descending Match_Value length, so when two
						// parts start at one position the wider one comes first: a 6-character
						// part and a 2-character part both at position 10 appear as the
						// 6-character one, then the 2-character one.
						_matches =
							this.am_window.Cast<MatchClassBase>()
							.Concat(this.am_auto.Cast<MatchClassBase>())
							.Concat(this.am_layers.Cast<MatchClassBase>())
							.Concat(this.am_group.Cast<MatchClassBase>())
							.Concat(this.am_pos.Cast<MatchClassBase>())
							.Concat(this.am_destgroup.Cast<MatchClassBase>())
							.OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					}
					return _matches;
				}
			}

			private am_window_ClassGroup _am_window;
			public am_window_ClassGroup am_window
			{
				get
				{
					if (_am_window == null)
					{
						// Only captures tagged am_window are kept; if there are none, the group is
						// still built, from an empty array, rather than left null.
						_am_window = new am_window_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "am_window").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _am_window;
				}
			}
			private am_auto_ClassGroup _am_auto;
			public am_auto_ClassGroup am_auto
			{
				get
				{
					if (_am_auto == null)
					{
						_am_auto = new am_auto_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "am_auto").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _am_auto;
				}
			}
			private am_layers_ClassGroup _am_layers;
			public am_layers_ClassGroup am_layers
			{
				get
				{
					if (_am_layers == null)
					{
						_am_layers = new am_layers_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "am_layers").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _am_layers;
				}
			}
			private am_group_ClassGroup _am_group;
			public am_group_ClassGroup am_group
			{
				get
				{
					if (_am_group == null)
					{
						_am_group = new am_group_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "am_group").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _am_group;
				}
			}
			private am_pos_ClassGroup _am_pos;
			public am_pos_ClassGroup am_pos
			{
				get
				{
					if (_am_pos == null)
					{
						_am_pos = new am_pos_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "am_pos").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _am_pos;
				}
			}
			private am_destgroup_ClassGroup _am_destgroup;
			public am_destgroup_ClassGroup am_destgroup
			{
				get
				{
					if (_am_destgroup == null)
					{
						_am_destgroup = new am_destgroup_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "am_destgroup").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _am_destgroup;
				}
			}
		}
	}
}
