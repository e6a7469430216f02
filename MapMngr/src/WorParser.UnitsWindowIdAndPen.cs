/*
 * Recognizes unit names, window identifiers, pen specifications and line widths and patterns as a
 * tree of regex-backed groups and match classes. Each *_ClassGroup holds a static compiled regular
 * expression, and its CreateClass wraps a Match into the matching *_Class at the given position
 * plus the group's _shift. Each *_Class builds its child groups on demand. It takes the named
 * captures from GroupCaptures whose name equals the child group's name, sorts them by index, and
 * passes them to that group's constructor with the same _shift. Matches flattens all children into
 * one cached array ordered by position.
 */
namespace MapMngr
{
	public partial class WorParser
	{
		public partial class xu_ClassGroup : ClassGroupBase<xu_Class>
		{
			/// <summary>
			/// Matches a quoted unit name with the quotes included, e.g. "km" or "survey ft", where
			/// the escaped space is a literal space. The closing quote keeps short alternatives
			/// from taking longer names: for "mi", the "m" branch fails at the quote after m, so
			/// the regex backtracks to the "mi" branch. IgnoreCase lets "KM" match as well.
			/// </summary>
			private static readonly System.Text.RegularExpressions.Regex _rx = new System.Text.RegularExpressions.Regex("(?<xu>\"ch\"|\"cm\"|\"ft\"|\"in\"|\"km\"|\"li\"|\"m\"|\"mi\"|\"mm\"|\"nmi\"|\"rd\"|\"survey\\ ft\"|\"yd\"|\"degree\")", ((System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline) 
						| (System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.Compiled)));
		}
		
		/// <summary>
		/// Holds a single unit-name match, which has no named sub-captures, so it exposes no child
		/// groups.
		/// </summary>
		public class xu_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			
			public xu_Class(int pos, System.Text.RegularExpressions.Match m) : 
					base(pos, m)
			{
			}
			
			public override string ClassName
			{
				get
				{
					return "xu_Class";
				}
			}
			
			protected override System.Collections.Generic.List<string> ClassGroups
			{
				get
				{
					return _classGroups;
				}
			}
			
			/// <summary>
			/// With no child groups there is nothing to flatten, so the first read caches an empty
			/// array and every later read returns that same instance.
			/// </summary>
			public override MatchClassBase[] Matches
			{
				get
				{
					if ((this._matches == null))
					{
						this._matches = new MatchClassBase[0];
					}
					return this._matches;
				}
			}
			/// <summary>
			/// Empty because a unit match has no named parts; other classes list here the capture
			/// names their child groups are built from.
			/// </summary>
			private static readonly System.Collections.Generic.List<string> _classGroups = new System.Collections.Generic.List<string>();
		}
		
		public class pu_ClassGroup : ClassGroupBase<pu_Class>
		{
			/// <summary>
			/// Same quoted-name scheme as the unit regex but with a smaller set, which includes
			/// "pt" and "pica". "pt" cannot be taken from "pica" because each branch needs its
			/// closing quote.
			/// </summary>
			private static readonly System.Text.RegularExpressions.Regex _rx = new System.Text.RegularExpressions.Regex("(?<pu>\"cm\"|\"in\"|\"mm\"|\"pt\"|\"pica\")", ((System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline) 
						| (System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.Compiled)));

			protected override System.Text.RegularExpressions.Regex rx
			{
				get
				{
					return _rx;
				}
			}
			
			public pu_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : 
					base(pos, cc)
			{
			}
			
			/// <summary>
			/// Shifts the position by _shift so that a class built from a sub-capture reports where
			/// it sits in the enclosing text rather than inside the capture.
			/// </summary>
			protected override pu_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
			{
				return new pu_Class((this._shift + pos), m);
			}
		}
		
		public class pu_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			
			public pu_Class(int pos, System.Text.RegularExpressions.Match m) : 
					base(pos, m)
			{
			}
			
			public override string ClassName
			{
				get
				{
					return "pu_Class";
				}
			}
			
			protected override System.Collections.Generic.List<string> ClassGroups
			{
				get
				{
					return _classGroups;
				}
			}
			
			public override MatchClassBase[] Matches
			{
				get
				{
					if ((this._matches == null))
					{
						this._matches = new MatchClassBase[0];
					}
					return this._matches;
				}
			}
			private static readonly System.Collections.Generic.List<string> _classGroups = new System.Collections.Generic.List<string>();
		}
		
		public class winid_ClassGroup : ClassGroupBase<winid_Class>
		{
			/// <summary>
			/// The three branches accept a bare integer such as 3, WindowID(3) with optional
			/// spaces, or FrontWindow(). Only the first two set numi, so a FrontWindow() match
			/// gives an empty numi group. Because of IgnoreCase, "windowid( 7 )" is also accepted.
			/// </summary>
			private static readonly System.Text.RegularExpressions.Regex _rx = new System.Text.RegularExpressions.Regex("(?<winid>(?<numi>\\d+)|WindowID\\s*\\(\\s*(?<numi>\\d+)\\s*\\)|FrontWindow\\s*\\(\\s*\\))", ((System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline) 
						| (System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.Compiled)));

			protected override System.Text.RegularExpressions.Regex rx
			{
				get
				{
					return _rx;
				}
			}
			
			public winid_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : 
					base(pos, cc)
			{
			}
			
			protected override winid_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
			{
				return new winid_Class((this._shift + pos), m);
			}
		}
		
		/// <summary>
		/// Exposes the numeric window id, when there is one, through its numi child group.
		/// </summary>
		public class winid_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			
			private numi_ClassGroup _numi;
			
			public winid_Class(int pos, System.Text.RegularExpressions.Match m) : 
					base(pos, m)
			{
			}
			
			public override string ClassName
			{
				get
				{
					return "winid_Class";
				}
			}
			
			protected override System.Collections.Generic.List<string> ClassGroups
			{
				get
				{
					return _classGroups;
				}
			}
			
			public override MatchClassBase[] Matches
			{
				get
				{
					if ((this._matches == null))
					{
						// Ordered by Match_Pos, with ties broken by descending Match_Value length
						// so that the longer of two matches starting at the same place comes
						// first. The result is cached after the first read, so changes made to
						// numi afterwards are not reflected.
						this._matches = global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.ThenByDescending(global::System.Linq.Enumerable.OrderBy(global::System.Linq.Enumerable.Cast<MatchClassBase>(this.numi), (MatchClassBase mc) => mc.Match_Pos), (MatchClassBase mc) => mc.Match_Value.Length));
					}
					return this._matches;
				}
			}
			
			public numi_ClassGroup numi
			{
				get
				{
					if ((this._numi == null))
					{
						// GroupCaptures pairs each capture with its group name. Only the numi
						// entries are kept, and they are sorted by Index so that the child group
						// sees them in source order. With ExplicitCapture only named groups are
						// captured, so unnamed parentheses add no entries.
						this._numi = new numi_ClassGroup(this._shift, global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.OrderBy(global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(this.GroupCaptures, (global::System.Tuple<string, System.Text.RegularExpressions.Capture> cc) => (cc.Item1 == "numi")), (global::System.Tuple<string, System.Text.RegularExpressions.Capture> ss) => ss.Item2), (System.Text.RegularExpressions.Capture c) => c.Index)));
					}
					return this._numi;
				}
			}
			/// <summary>
			/// Lists the capture name this class splits out, and it matches the group name filtered
			/// on in the numi property.
			/// </summary>
			private static readonly System.Collections.Generic.List<string> _classGroups = new System.Collections.Generic.List<string>() {
                            "numi"};
		}
		
		public class pen_width_ClassGroup : ClassGroupBase<pen_width_Class>
		{
			/// <summary>
			/// The number has three branches, tried in order: a scientific form with one leading
			/// digit (1.5e-3), a signed integer or decimal (-2, 0.25), or a bare fraction (.5). The
			/// scientific branch comes first so that "1.5e-3" is taken whole instead of stopping at
			/// "1.5". The fraction branch takes no sign, and IgnoreCase allows "E".
			/// </summary>
			private static readonly System.Text.RegularExpressions.Regex _rx = new System.Text.RegularExpressions.Regex("(?<pen_width>(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+)))", ((System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline) 
						| (System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.Compiled)));

			protected override System.Text.RegularExpressions.Regex rx
			{
				get
				{
					return _rx;
				}
			}
			
			public pen_width_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : 
					base(pos, cc)
			{
			}
			
			protected override pen_width_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
			{
				return new pen_width_Class((this._shift + pos), m);
			}
		}
		
		/// <summary>
		/// Wraps one pen width and exposes its numeric text through the num child group.
		/// </summary>
		public class pen_width_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			
			private num_ClassGroup _num;
			
			public pen_width_Class(int pos, System.Text.RegularExpressions.Match m) : 
					base(pos, m)
			{
			}
			
			public override string ClassName
			{
				get
				{
					return "pen_width_Class";
				}
			}
			
			protected override System.Collections.Generic.List<string> ClassGroups
			{
				get
				{
					return _classGroups;
				}
			}
			
			public override MatchClassBase[] Matches
			{
				get
				{
					if ((this._matches == null))
					{
						// Contains just the num children, ordered by position and then longest
						// first, and cached on the first read.
						this._matches = global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.ThenByDescending(global::System.Linq.Enumerable.OrderBy(global::System.Linq.Enumerable.Cast<MatchClassBase>(this.num), (MatchClassBase mc) => mc.Match_Pos), (MatchClassBase mc) => mc.Match_Value.Length));
					}
					return this._matches;
				}
			}
			
			public num_ClassGroup num
			{
				get
				{
					if ((this._num == null))
					{
						// Picks the num captures in index order. They are passed with this class's
						// _shift so that nested positions stay relative to the same text.
						this._num = new num_ClassGroup(this._shift, global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.OrderBy(global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(this.GroupCaptures, (global::System.Tuple<string, System.Text.RegularExpressions.Capture> cc) => (cc.Item1 == "num")), (global::System.Tuple<string, System.Text.RegularExpressions.Capture> ss) => ss.Item2), (System.Text.RegularExpressions.Capture c) => c.Index)));
					}
					return this._num;
				}
			}
			private static readonly System.Collections.Generic.List<string> _classGroups = new System.Collections.Generic.List<string>() {
                            "num"};
		}
		
		public class pen_pattern_ClassGroup : ClassGroupBase<pen_pattern_Class>
		{
			/// <summary>
			/// A pen pattern is an unsigned integer only. A sign or decimal point is not part of
			/// the match, so "-2" or "2.5" matches only its digits.
			/// </summary>
			private static readonly System.Text.RegularExpressions.Regex _rx = new System.Text.RegularExpressions.Regex("(?<pen_pattern>(?<numi>\\d+))", ((System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline) 
						| (System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.Compiled)));

			protected override System.Text.RegularExpressions.Regex rx
			{
				get
				{
					return _rx;
				}
			}
			
			public pen_pattern_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : 
					base(pos, cc)
			{
			}
			
			protected override pen_pattern_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
			{
				return new pen_pattern_Class((this._shift + pos), m);
			}
		}
		
		/// <summary>
		/// Wraps one pen pattern and exposes its digits as the numi child group.
		/// </summary>
		public class pen_pattern_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			
			private numi_ClassGroup _numi;
			
			public pen_pattern_Class(int pos, System.Text.RegularExpressions.Match m) : 
					base(pos, m)
			{
			}
			
			public override string ClassName
			{
				get
				{
					return "pen_pattern_Class";
				}
			}
			
			protected override System.Collections.Generic.List<string> ClassGroups
			{
				get
				{
					return _classGroups;
				}
			}
			
			public override MatchClassBase[] Matches
			{
				get
				{
					if ((this._matches == null))
					{
						// With a single kind of child this only sorts the numi matches: by
						// position, longest first on ties.
						this._matches = global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.ThenByDescending(global::System.Linq.Enumerable.OrderBy(global::System.Linq.Enumerable.Cast<MatchClassBase>(this.numi), (MatchClassBase mc) => mc.Match_Pos), (MatchClassBase mc) => mc.Match_Value.Length));
					}
					return this._matches;
				}
			}
			
			public numi_ClassGroup numi
			{
				get
				{
					if ((this._numi == null))
					{
						// Keeps only captures named numi and orders them by Index before building
						// the group.
						this._numi = new numi_ClassGroup(this._shift, global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.OrderBy(global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(this.GroupCaptures, (global::System.Tuple<string, System.Text.RegularExpressions.Capture> cc) => (cc.Item1 == "numi")), (global::System.Tuple<string, System.Text.RegularExpressions.Capture> ss) => ss.Item2), (System.Text.RegularExpressions.Capture c) => c.Index)));
					}
					return this._numi;
				}
			}
			private static readonly System.Collections.Generic.List<string> _classGroups = new System.Collections.Generic.List<string>() {
                            "numi"};
		}
		
		public class pen_ClassGroup : ClassGroupBase<pen_Class>
		{
			/// <summary>
			/// Matches Pen(width, pattern, color) with optional spaces, using the width and pattern
			/// forms of the standalone regexes. The color is a number, RGB(r, g, b) with each part
			/// captured as numi, or -1. For "Pen(1, 2, RGB(255,0,0))" this gives pen_width "1",
			/// pen_pattern "2" and clr "RGB(255,0,0)". The numi name is shared by the pattern and
			/// the RGB parts.
			/// </summary>
			private static readonly System.Text.RegularExpressions.Regex _rx = new System.Text.RegularExpressions.Regex("(?<pen>Pen\\s*\\(\\s*(?<pen_width>(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+)))\\s*,\\s*(?<pen_pattern>(?<numi>\\d+))\\s*,\\s*(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b))\\s*\\))", ((System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline) 
						| (System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.Compiled)));

			protected override System.Text.RegularExpressions.Regex rx
			{
				get
				{
					return _rx;
				}
			}
			
			public pen_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : 
					base(pos, cc)
			{
			}
			
			protected override pen_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
			{
				return new pen_Class((this._shift + pos), m);
			}
		}
		
		/// <summary>
		/// Splits a Pen(...) match into its width, pattern and color parts, each exposed as its own
		/// child group.
		/// </summary>
		public class pen_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			
			private pen_width_ClassGroup _pen_width;
			
			private pen_pattern_ClassGroup _pen_pattern;
			
			private clr_ClassGroup _clr;
			
			public pen_Class(int pos, System.Text.RegularExpressions.Match m) : 
					base(pos, m)
			{
			}
			
			public override string ClassName
			{
				get
				{
					return "pen_Class";
				}
			}
			
			protected override System.Collections.Generic.List<string> ClassGroups
			{
				get
				{
					return _classGroups;
				}
			}
			
			public override MatchClassBase[] Matches
			{
				get
				{
					if ((this._matches == null))
					{
						// Joins width, pattern and color children, then sorts them by position so
						// that they come back in source order, not grouped by kind. In "Pen(1, 2,
						// RGB(255,0,0))" the starts are at 4, 7 and 10 relative to the match, so
						// width, pattern and color keep that order.
						this._matches = global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.ThenByDescending(global::System.Linq.Enumerable.OrderBy(global::System.Linq.Enumerable.Concat(global::System.Linq.Enumerable.Concat(global::System.Linq.Enumerable.Cast<MatchClassBase>(this.pen_width), global::System.Linq.Enumerable.Cast<MatchClassBase>(this.pen_pattern)), global::System.Linq.Enumerable.Cast<MatchClassBase>(this.clr)), (MatchClassBase mc) => mc.Match_Pos), (MatchClassBase mc) => mc.Match_Value.Length));
					}
					return this._matches;
				}
			}
			
			public pen_width_ClassGroup pen_width
			{
				get
				{
					if ((this._pen_width == null))
					{
						// Only captures named pen_width are used. Nested num captures from the
						// same match are not included here.
						this._pen_width = new pen_width_ClassGroup(this._shift, global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.OrderBy(global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(this.GroupCaptures, (global::System.Tuple<string, System.Text.RegularExpressions.Capture> cc) => (cc.Item1 == "pen_width")), (global::System.Tuple<string, System.Text.RegularExpressions.Capture> ss) => ss.Item2), (System.Text.RegularExpressions.Capture c) => c.Index)));
					}
					return this._pen_width;
				}
			}
			
			public pen_pattern_ClassGroup pen_pattern
			{
				get
				{
					if ((this._pen_pattern == null))
					{
						// Uses only the pen_pattern capture. The numi captures inside it and
						// inside RGB(...) stay out of this group.
						this._pen_pattern = new pen_pattern_ClassGroup(this._shift, global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.OrderBy(global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(this.GroupCaptures, (global::System.Tuple<string, System.Text.RegularExpressions.Capture> cc) => (cc.Item1 == "pen_pattern")), (global::System.Tuple<string, System.Text.RegularExpressions.Capture> ss) => ss.Item2), (System.Text.RegularExpressions.Capture c) => c.Index)));
					}
					return this._pen_pattern;
				}
			}
			
			public clr_ClassGroup clr
			{
				get
				{
					if ((this._clr == null))
					{
						// Builds the color group from captures named clr, one per Pen(...) match,
						// in index order.
						this._clr = new clr_ClassGroup(this._shift, global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.OrderBy(global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(this.GroupCaptures, (global::System.Tuple<string, System.Text.RegularExpressions.Capture> cc) => (cc.Item1 == "clr")), (global::System.Tuple<string, System.Text.RegularExpressions.Capture> ss) => ss.Item2), (System.Text.RegularExpressions.Capture c) => c.Index)));
					}
					return this._clr;
				}
			}
			/// <summary>
			/// Names the three capture groups pen_Class splits out, in the same order as the
			/// pattern. Each entry matches a filter string used by the properties above.
			/// </summary>
			private static readonly System.Collections.Generic.List<string> _classGroups = new System.Collections.Generic.List<string>() {
                            "pen_width", 
                            "pen_pattern", 
                            "clr"};
		}
		
		public class line_width_ClassGroup : ClassGroupBase<line_width_Class>
		{
			/// <summary>
			/// Uses the same three-branch number as the pen width, so "0.5", "-1" and "2e-1" do not
			/// match because the scientific branch needs a decimal point while "2.0e-1" does.
			/// </summary>
			private static readonly System.Text.RegularExpressions.Regex _rx = new System.Text.RegularExpressions.Regex("(?<line_width>(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+)))", ((System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline) 
						| (System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.Compiled)));

			protected override System.Text.RegularExpressions.Regex rx
			{
				get
				{
					return _rx;
				}
			}
			
			public line_width_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : 
					base(pos, cc)
			{
			}
			
			protected override line_width_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
			{
				return new line_width_Class((this._shift + pos), m);
			}
		}
		
		/// <summary>
		/// Wraps one line width and exposes its number through the num child group, in the same way
		/// as pen_width_Class.
		/// </summary>
		public class line_width_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			
			private num_ClassGroup _num;
			
			public line_width_Class(int pos, System.Text.RegularExpressions.Match m) : 
					base(pos, m)
			{
			}
			
			public override string ClassName
			{
				get
				{
					return "line_width_Class";
				}
			}
			
			protected override System.Collections.Generic.List<string> ClassGroups
			{
				get
				{
					return _classGroups;
				}
			}
			
			public override MatchClassBase[] Matches
			{
				get
				{
					if ((this._matches == null))
					{
						// Orders the num children by position and then by descending length, and
						// caches the result on first use.
						this._matches = global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.ThenByDescending(global::System.Linq.Enumerable.OrderBy(global::System.Linq.Enumerable.Cast<MatchClassBase>(this.num), (MatchClassBase mc) => mc.Match_Pos), (MatchClassBase mc) => mc.Match_Value.Length));
					}
					return this._matches;
				}
			}
			
			public num_ClassGroup num
			{
				get
				{
					if ((this._num == null))
					{
						// Selects the captures named num, sorted by Index, and passes this
						// object's _shift so that child positions line up with the parent's.
						this._num = new num_ClassGroup(this._shift, global::System.Linq.Enumerable.ToArray(global::System.Linq.Enumerable.OrderBy(global::System.Linq.Enumerable.Select(global::System.Linq.Enumerable.Where(this.GroupCaptures, (global::System.Tuple<string, System.Text.RegularExpressions.Capture> cc) => (cc.Item1 == "num")), (global::System.Tuple<string, System.Text.RegularExpressions.Capture> ss) => ss.Item2), (System.Text.RegularExpressions.Capture c) => c.Index)));
					}
					return this._num;
				}
			}
			private static readonly System.Collections.Generic.List<string> _classGroups = new System.Collections.Generic.List<string>() {
                            "num"};
		}
		
		public class line_pattern_ClassGroup : ClassGroupBase<line_pattern_Class>
		{
			/// <summary>
			/// As with the pen pattern, only an unsigned run of digits is accepted, captured both
			/// as line_pattern and as numi.
			/// </summary>
			private static readonly System.Text.RegularExpressions.Regex _rx = new System.Text.RegularExpressions.Regex("(?<line_pattern>(?<numi>\\d+))", ((System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline) 
						| (System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.Compiled)));

			protected override System.Text.RegularExpressions.Regex rx
			{
				get
				{
					return _rx;
				}
			}
			
			public line_pattern_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : 
					base(pos, cc)
			{
			}
			
			/// <summary>
			/// Offsets the match position by _shift, like every other CreateClass here, so that the
			/// resulting line_pattern_Class reports its place in the enclosing text.
			/// </summary>
			protected override line_pattern_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
			{
				return new line_pattern_Class((this._shift + pos), m);
			}
		}
	}
}
