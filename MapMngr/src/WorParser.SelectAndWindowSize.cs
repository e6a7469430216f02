/*
 * Defines regex-driven parse nodes for the sub-groups of a select statement and for window,
 * position, width and height clauses. Each window, position, width and height group supplies a
 * compiled pattern through rx, and builds its matching class from a position and a Match in
 * CreateClass, adding its own _shift. Each class builds its child groups from the GroupCaptures
 * entries that share a capture name, sorted by Capture.Index. Its Matches property then merges
 * those children by position, putting longer values first. Nothing is built until a property is
 * read, and each result is cached after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
	public partial class WorParser {
		public partial class Select_Class : MatchClassBase {
			#region classes info
			/// <summary>
			/// Capture-group names that Select_Class treats as child groups; each sel_* property
			/// below reads the captures for one of these names.
			/// </summary>
			private static readonly List<string> _classGroups = 
			new List<string>() {
				"sel_list"
				,"sel_tables"
				,"sel_where"
				,"sel_into"
				,"sel_group"
			};
			#endregion

			#region classgroups
			#region sel_tables
			/// <summary>
			/// Built on the first read from the sel_tables entries in GroupCaptures, sorted by
			/// Capture.Index so children follow source order. Passing _shift keeps child positions
			/// on the same offset as this class. Later reads return the cached group.
			/// </summary>
			public sel_tables_ClassGroup sel_tables {
				get {
					if (_sel_tables == null) {
						_sel_tables = new sel_tables_ClassGroup(_shift, (from cc in GroupCaptures where cc.Item1 == "sel_tables" select cc.Item2 into ss orderby ss.Index select ss).ToArray());
					}
					return _sel_tables;
				}
			}
			#endregion

			#region sel_where
			/// <summary>
			/// Same lazy, index-sorted construction as sel_tables, for the sel_where captures.
			/// </summary>
			public sel_where_ClassGroup sel_where {
				get {
					if (_sel_where == null) {
						_sel_where = new sel_where_ClassGroup(_shift, (from cc in GroupCaptures where cc.Item1 == "sel_where" select cc.Item2 into ss orderby ss.Index select ss).ToArray());
					}
					return _sel_where;
				}
			}
			#endregion

			#region sel_into
			/// <summary>
			/// Same lazy, index-sorted construction, for the sel_into captures.
			/// </summary>
			public sel_into_ClassGroup sel_into {
				get {
					if (_sel_into == null) {
						_sel_into = new sel_into_ClassGroup(_shift, (from cc in GroupCaptures where cc.Item1 == "sel_into" select cc.Item2 into ss orderby ss.Index select ss).ToArray());
					}
					return _sel_into;
				}
			}
			#endregion

			#region sel_group
			/// <summary>
			/// Same lazy, index-sorted construction, for the sel_group captures.
			/// </summary>
			public sel_group_ClassGroup sel_group {
				get {
					if (_sel_group == null) {
						_sel_group = new sel_group_ClassGroup(_shift, (from cc in GroupCaptures where cc.Item1 == "sel_group" select cc.Item2 into ss orderby ss.Index select ss).ToArray());
					}
					return _sel_group;
				}
			}
			#endregion
			#endregion
		}

		public class sw_window_ClassGroup : ClassGroupBase<sw_window_Class> {
			#region regex
			/// <summary>
			/// Accepts "Window 3", "Window WindowID(7)" or "Window FrontWindow()", in any letter
			/// case. For the first two, winid holds "3" or "WindowID(7)" and numi holds "3" or "7".
			/// FrontWindow() sets winid but leaves numi empty. ExplicitCapture means only the named
			/// groups are recorded.
			/// </summary>
			private new static readonly Regex _rx = new Regex(@"(?<sw_window>Window\s+(?<winid>(?<numi>\d+)|WindowID\s*\(\s*(?<numi>\d+)\s*\)|FrontWindow\s*\(\s*\)))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			#endregion

			#region constructors, etc
			public sw_window_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

			/// <summary>
			/// Overriding the property is what makes the base class use this pattern, because the
			/// hiding _rx field is not seen through a base-typed reference.
			/// </summary>
			protected override Regex rx {
				get {
					return _rx;
				}
			}

			/// <summary>
			/// Offsets the match position by this group's shift; with _shift 100 and pos 7, the
			/// class starts at 107.
			/// </summary>
			protected override sw_window_Class CreateClass(int pos, Match m) {
				return new sw_window_Class(_shift + pos, m);
			}
			#endregion
		}

		public class sw_window_Class : MatchClassBase {
			#region classes info
			/// <summary>
			/// Only winid is a child group; numi is captured by the pattern but gets no group here.
			/// </summary>
			private static readonly List<string> _classGroups = 
			new List<string>() {
				"winid"
			};

			protected override List<string> ClassGroups {
				get {
					return _classGroups;
				}
			}

			public override string ClassName {
				get {
					return "sw_window_Class";
				}
			}
			#endregion

			#region matches
			private MatchClassBase[] _matches;
			/// <summary>
			/// Built once from the winid group, sorted by Match_Pos. At equal positions the longer
			/// Match_Value comes first, so an enclosing match precedes one nested inside it.
			/// </summary>
			public override MatchClassBase[] Matches {
				get {
					if (_matches == null) {
						_matches = (from mc in winid.Cast<MatchClassBase>() orderby mc.Match_Pos, mc.Match_Value.Length descending select mc).ToArray();
					}
					return _matches;
				}
			}
			#endregion

			#region classgroups

			#region winid
			private winid_ClassGroup _winid;
			/// <summary>
			/// Lazily built from the winid captures, sorted by index and offset by _shift like the
			/// select groups.
			/// </summary>
			public winid_ClassGroup winid {
				get {
					if (_winid == null) {
						_winid = new winid_ClassGroup(_shift, (from cc in GroupCaptures where cc.Item1 == "winid" select cc.Item2 into ss orderby ss.Index select ss).ToArray());
					}
					return _winid;
				}
			}
			#endregion
			#endregion

			#region constructors, etc
			public sw_window_Class(int pos, Match m) : base(pos, m) { }
			#endregion
		}

		public class sw_position_ClassGroup : ClassGroupBase<sw_position_Class> {
			#region regex
			/// <summary>
			/// Matches, for example, Position (1.5, -2) Units "in": num is captured twice ("1.5",
			/// then "-2") and pu holds "\"in\"" with its quotes. The number alternatives are tried
			/// in order. The first branch is scientific form with one leading digit, so "1.25e-3"
			/// is taken whole. The next branch takes an integer or decimal. The last takes a bare
			/// fraction such as ".5", which cannot carry a minus sign.
			/// </summary>
			private new static readonly Regex _rx = new Regex(@"(?<sw_position>Position\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\)(\s+Units\s+(?<pu>""cm""|""in""|""mm""|""pt""|""pica""))?)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			#endregion

			#region constructors, etc
			public sw_position_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

			protected override Regex rx {
				get {
					return _rx;
				}
			}

			protected override sw_position_Class CreateClass(int pos, Match m) {
				return new sw_position_Class(_shift + pos, m);
			}
			#endregion
		}

		public class sw_position_Class : MatchClassBase {
			#region classes info
			private static readonly List<string> _classGroups = 
			new List<string>() {
				"num", 
				"pu"
			};

			protected override List<string> ClassGroups {
				get {
					return _classGroups;
				}
			}

			public override string ClassName {
				get {
					return "sw_position_Class";
				}
			}
			#endregion

			#region matches
			private MatchClassBase[] _matches;
			public override MatchClassBase[] Matches {
				get {
					if (_matches == null) {
						// Both num captures and the optional pu capture are merged, then sorted by
						// position with longer values first. For Position (1, 2) Units "cm", the
						// order is num "1", num "2", then pu. Without a Units part, pu adds
						// nothing.
						_matches = (from mc in num.Cast<MatchClassBase>().Concat(pu.Cast<MatchClassBase>()) orderby mc.Match_Pos, mc.Match_Value.Length descending select mc).ToArray();
					}
					return _matches;
				}
			}
			#endregion

			#region classgroups

			#region num
			/// <summary>
			/// Both num captures share one name, so this group holds two entries, in source order.
			/// </summary>
			private num_ClassGroup _num;
			public num_ClassGroup num {
				get {
					if (_num == null) {
						_num = new num_ClassGroup(_shift, (from cc in GroupCaptures where cc.Item1 == "num" select cc.Item2 into ss orderby ss.Index select ss).ToArray());
					}
					return _num;
				}
			}
			#endregion

			#region pu
			private pu_ClassGroup _pu;
			/// <summary>
			/// Empty when the Units part is absent, since the optional group then records no
			/// capture.
			/// </summary>
			public pu_ClassGroup pu {
				get {
					if (_pu == null) {
						_pu = new pu_ClassGroup(_shift, (from cc in GroupCaptures where cc.Item1 == "pu" select cc.Item2 into ss orderby ss.Index select ss).ToArray());
					}
					return _pu;
				}
			}
			#endregion
			#endregion

			#region constructors, etc
			public sw_position_Class(int pos, Match m) : base(pos, m) { }
			#endregion
		}

		public class sw_width_ClassGroup : ClassGroupBase<sw_width_Class> {
			#region regex
			/// <summary>
			/// Uses the same number and unit grammar as Position, with a single num. Because the
			/// scientific branch is tried first, "Width 1.5e2" yields num "1.5e2" rather than
			/// stopping at "1.5".
			/// </summary>
			private new static readonly Regex _rx = new Regex(@"(?<sw_width>Width\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Units\s+(?<pu>""cm""|""in""|""mm""|""pt""|""pica""))?)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			#endregion

			#region constructors, etc
			public sw_width_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

			protected override Regex rx {
				get {
					return _rx;
				}
			}

			protected override sw_width_Class CreateClass(int pos, Match m) {
				return new sw_width_Class(_shift + pos, m);
			}
			#endregion
		}

		public class sw_width_Class : MatchClassBase {
			#region classes info
			private static readonly List<string> _classGroups = 
			new List<string>() {
				"num", 
				"pu"
			};

			protected override List<string> ClassGroups {
				get {
					return _classGroups;
				}
			}

			public override string ClassName {
				get {
					return "sw_width_Class";
				}
			}
			#endregion

			#region matches
			private MatchClassBase[] _matches;
			public override MatchClassBase[] Matches {
				get {
					if (_matches == null) {
						// Merges num and pu, sorted by position with longer values first, exactly
						// as for sw_position_Class.
						_matches = (from mc in num.Cast<MatchClassBase>().Concat(pu.Cast<MatchClassBase>()) orderby mc.Match_Pos, mc.Match_Value.Length descending select mc).ToArray();
					}
					return _matches;
				}
			}
			#endregion

			#region classgroups

			#region num
			private num_ClassGroup _num;
			public num_ClassGroup num {
				get {
					if (_num == null) {
						// Lazily built from the single num capture, index-sorted and offset by
						// _shift.
						_num = new num_ClassGroup(_shift, (from cc in GroupCaptures where cc.Item1 == "num" select cc.Item2 into ss orderby ss.Index select ss).ToArray());
					}
					return _num;
				}
			}
			#endregion

			#region pu
			private pu_ClassGroup _pu;
			public pu_ClassGroup pu {
				get {
					if (_pu == null) {
						_pu = new pu_ClassGroup(_shift, (from cc in GroupCaptures where cc.Item1 == "pu" select cc.Item2 into ss orderby ss.Index select ss).ToArray());
					}
					return _pu;
				}
			}
			#endregion
			#endregion

			#region constructors, etc
			public sw_width_Class(int pos, Match m) : base(pos, m) { }
			#endregion
		}

		public class sw_height_ClassGroup : ClassGroupBase<sw_height_Class> {
			#region regex
			/// <summary>
			/// Same pattern shape as Width, keyed by the Height keyword; for example, Height 4
			/// Units "mm" gives num "4" and pu "\"mm\"".
			/// </summary>
			private new static readonly Regex _rx = new Regex(@"(?<sw_height>Height\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Units\s+(?<pu>""cm""|""in""|""mm""|""pt""|""pica""))?)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			#endregion

			#region constructors, etc
			public sw_height_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

			protected override Regex rx {
				get {
					return _rx;
				}
			}

			protected override sw_height_Class CreateClass(int pos, Match m) {
				return new sw_height_Class(_shift + pos, m);
			}
			#endregion
		}

		public class sw_height_Class : MatchClassBase {
			#region classes info
			private static readonly List<string> _classGroups = 
			new List<string>() {
				"num", 
				"pu"
			};

			protected override List<string> ClassGroups {
				get {
					return _classGroups;
				}
			}

			public override string ClassName {
				get {
					return "sw_height_Class";
				}
			}
			#endregion

			#region matches
			private MatchClassBase[] _matches;
			public override MatchClassBase[] Matches {
				get {
					if (_matches == null) {
						// Merges num and pu, sorted by position with longer values first.
						_matches = (from mc in num.Cast<MatchClassBase>().Concat(pu.Cast<MatchClassBase>()) orderby mc.Match_Pos, mc.Match_Value.Length descending select mc).ToArray();
					}
					return _matches;
				}
			}
			#endregion

			#region classgroups

			#region num
			private num_ClassGroup _num;
			public num_ClassGroup num {
				get {
					if (_num == null) {
						// Lazily built from the num capture and cached for later reads.
						_num = new num_ClassGroup(_shift, (from cc in GroupCaptures where cc.Item1 == "num" select cc.Item2 into ss orderby ss.Index select ss).ToArray());
					}
					return _num;
				}
			}
			#endregion

			#region pu
			private pu_ClassGroup _pu;
			public pu_ClassGroup pu {
				get {
					if (_pu == null) {
						_pu = new pu_ClassGroup(_shift, (from cc in GroupCaptures where cc.Item1 == "pu" select cc.Item2 into ss orderby ss.Index select ss).ToArray());
					}
					return _pu;
				}
			}
			#endregion
			#endregion

			#region constructors, etc
			public sw_height_Class(int pos, Match m) : base(pos, m) { }
			#endregion
		}

		public partial class sw_fnt_ClassGroup : ClassGroupBase<sw_fnt_Class> {
			#region constructors, etc
			/// <summary>
			/// Hands the start position and captures to ClassGroupBase, which turns them into
			/// sw_fnt_Class instances through CreateClass.
			/// </summary>
			public sw_fnt_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

			/// <summary>
			/// Returns the _rx field of the sw_fnt_ClassGroup class.
			/// </summary>
			protected override Regex rx {
				get {
					return _rx;
				}
			}

			/// <summary>
			/// As in the other groups, the class position is the group's _shift plus pos.
			/// </summary>
			protected override sw_fnt_Class CreateClass(int pos, Match m) {
				return new sw_fnt_Class(_shift + pos, m);
			}
			#endregion
		}
	}
}
