/*
 * Pattern classes for the parts of a MapBasic Add Map statement: the target window, the Auto
 * keyword, the Layer list with plain, quoted and GroupLayer entries, the insert Position and the
 * DestGroupLayer. Each *_ClassGroup runs its static compiled pattern again over the captures a
 * parent match hands it, and wraps each success in its *_Class at an absolute position. Each
 * *_Class builds its sub-group collections on first read from GroupCaptures and merges them into
 * Matches, sorted by position with the longer match first on ties.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
	public partial class WorParser
	{
		/// <summary>
		/// The map window the layers are added to.
		/// </summary>
		public class am_window_ClassGroup : ClassGroupBase<am_window_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public am_window_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			/// <summary>
			/// pos is the capture's index in the parent's text and _shift is that text's absolute
			/// offset, so the class starts at their sum. For example, a parent text at 200 and a
			/// capture at 12 give 212, and Match_Pos then adds the match's index inside the
			/// capture.
			/// </summary>
			protected override am_window_Class CreateClass(int pos, Match m) { return new am_window_Class(_shift + pos, m); }
			/// <summary>
			/// Matches Window followed by a bare number, WindowID(n) or FrontWindow(). IgnoreCase
			/// lets keywords match in any case, and ExplicitCapture keeps the unnamed brackets from
			/// capturing. For "window WindowID ( 4 )", winid is "WindowID ( 4 )" and numi is "4";
			/// FrontWindow() gives no numi.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<am_window>Window\s+(?<winid>(?<numi>\d+)|WindowID\s*\(\s*(?<numi>\d+)\s*\)|FrontWindow\s*\(\s*\)))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class am_window_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private winid_ClassGroup _winid;
			public am_window_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "am_window_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// Only winid is merged here; the numi nested inside it is not listed on this
					// class.
					if (_matches == null)
						_matches = winid.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public winid_ClassGroup winid
			{
				get
				{
					// Sorted by Index, so the captures reach the collection in text order.
					if (_winid == null)
						_winid = new winid_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "winid").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _winid;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "winid" };
		}
		/// <summary>
		/// Auto lets MapInfo place the layers by type.
		/// </summary>
		public class am_auto_ClassGroup : ClassGroupBase<am_auto_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public am_auto_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override am_auto_Class CreateClass(int pos, Match m) { return new am_auto_Class(_shift + pos, m); }
			/// <summary>
			/// The \b stops Auto at a word boundary: "Automatic" fails because a letter follows,
			/// while "Auto Layer" matches "Auto". The pattern has no inner named groups.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<am_auto>Auto\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class am_auto_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			public am_auto_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "am_auto_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					if (_matches == null)
						_matches = new MatchClassBase[] { };
					return _matches;
				}
			}
			private static readonly List<string> _classGroups = new List<string>();
		}
		/// <summary>
		/// Layer and the list of tables and group layers to add.
		/// </summary>
		public class am_layers_ClassGroup : ClassGroupBase<am_layers_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public am_layers_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override am_layers_Class CreateClass(int pos, Match m) { return new am_layers_Class(_shift + pos, m); }
			/// <summary>
			/// One entry, then any number of comma-separated entries, each a GroupLayer bracket or
			/// a table name. A bare name is a run of characters other than whitespace and / : * ? "
			/// &lt; &gt; { } | \ , . ( ). A quoted name excludes the same characters except spaces,
			/// so "My Map" is valid but a dotted name is not. Layer roads, "My Map" captures
			/// map_name roads and "My Map" with its quotes.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<am_layers>Layer\s+((?<am_group>GroupLayer\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))|(?<map_name>(?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)""))(\s*,\s*((?<am_group>GroupLayer\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))|(?<map_name>(?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)"")))*)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class am_layers_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private map_name_ClassGroup _map_name;
			public am_layers_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "am_layers_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					if (_matches == null)
						_matches = map_name.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public map_name_ClassGroup map_name
			{
				get
				{
					if (_map_name == null)
						_map_name = new map_name_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "map_name").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _map_name;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "map_name" };
		}
		/// <summary>
		/// A group layer in the list; its contents are taken whole, with nested brackets and quoted
		/// names.
		/// </summary>
		public class am_group_ClassGroup : ClassGroupBase<am_group_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public am_group_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override am_group_Class CreateClass(int pos, Match m) { return new am_group_Class(_shift + pos, m); }
			/// <summary>
			/// A quoted title is required first, then comma-separated items; a nested group is
			/// captured whole as map_groupLayer, not as am_group. Its bracket is matched with
			/// balancing groups: each ( pushes a depth capture, each ) pops one, and (?(depth)(?!))
			/// fails while any remain, so nested brackets must pair. Quoted strings are consumed
			/// whole by the str branch, so a parenthesis inside quotes is not counted.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<am_group>GroupLayer\s*\(\s*(?<str>""([^""\r\n]|"""")*"")(\s*,\s*((?<map_groupLayer>GroupLayer\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))|(?<map_name>(?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)"")))*\s*\))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class am_group_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private str_ClassGroup _str;
			private map_groupLayer_ClassGroup _map_groupLayer;
			private map_name_ClassGroup _map_name;
			public am_group_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "am_group_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// OrderBy is stable, so matches equal in position and length keep the str,
					// map_groupLayer, map_name order of the Concat calls.
					if (_matches == null)
						_matches = str.Cast<MatchClassBase>()
							.Concat(map_groupLayer.Cast<MatchClassBase>())
							.Concat(map_name.Cast<MatchClassBase>())
							.OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public str_ClassGroup str
			{
				get
				{
					// str holds every quoted string of the match: the title, and also those inside
					// nested GroupLayer brackets, which the bracket pattern captures as str too.
					// Quoted table names are captured as map_name instead.
					if (_str == null)
						_str = new str_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "str").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _str;
				}
			}
			public map_groupLayer_ClassGroup map_groupLayer
			{
				get
				{
					if (_map_groupLayer == null)
						_map_groupLayer = new map_groupLayer_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "map_groupLayer").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _map_groupLayer;
				}
			}
			public map_name_ClassGroup map_name
			{
				get
				{
					if (_map_name == null)
						_map_name = new map_name_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "map_name").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _map_name;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "str", "map_groupLayer", "map_name" };
		}
		/// <summary>
		/// The position index the layers are inserted at.
		/// </summary>
		public class am_pos_ClassGroup : ClassGroupBase<am_pos_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public am_pos_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override am_pos_Class CreateClass(int pos, Match m) { return new am_pos_Class(_shift + pos, m); }
			/// <summary>
			/// Digits are required: "Position 0" gives numi "0", while a sign or a missing number
			/// makes the pattern fail.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<am_pos>Position\s+(?<numi>\d+))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class am_pos_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private numi_ClassGroup _numi;
			public am_pos_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "am_pos_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					if (_matches == null)
						_matches = numi.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public numi_ClassGroup numi
			{
				get
				{
					if (_numi == null)
						_numi = new numi_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "numi").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _numi;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "numi" };
		}
		/// <summary>
		/// The group layer, by number or quoted name, that receives the layers.
		/// </summary>
		public class am_destgroup_ClassGroup : ClassGroupBase<am_destgroup_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public am_destgroup_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override am_destgroup_Class CreateClass(int pos, Match m) { return new am_destgroup_Class(_shift + pos, m); }
			/// <summary>
			/// The target is a number or a quoted string in which a doubled quote stands for one
			/// quote. DestGroupLayer "a""b" captures str "a""b" with its outer quotes. The string
			/// may not span a line break.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<am_destgroup>DestGroupLayer\s+((?<numi>\d+)|(?<str>""([^""\r\n]|"""")*"")))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class am_destgroup_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private numi_ClassGroup _numi;
			private str_ClassGroup _str;
			public am_destgroup_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "am_destgroup_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// Exactly one alternative is taken per match, so only one of numi and str has
					// an entry and Matches holds a single item.
					if (_matches == null)
						_matches = numi.Cast<MatchClassBase>().Concat(str.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public numi_ClassGroup numi
			{
				get
				{
					if (_numi == null)
						_numi = new numi_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "numi").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _numi;
				}
			}
			public str_ClassGroup str
			{
				get
				{
					if (_str == null)
						_str = new str_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "str").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _str;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "numi", "str" };
		}
	}
}
