/*
 * Pairs of nested group and node types turn regex matches over Symbol(...) clauses, quoted font
 * names and font style numbers into a tree of match nodes. A group type holds a compiled pattern
 * and, through CreateClass, wraps each match in a node whose position is the group's shift plus
 * the match offset. Each node names the sub-groups it exposes. Each sub-group property is built on
 * first read from the node's captures with that name, sorted by index, and then cached. Matches
 * merges those children into one cached array in source order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{  
	public partial class WorParser
	{
		// ===== sym3_ClassGroup START
		public partial class sym3_ClassGroup : ClassGroupBase<sym3_Class>
		{
			/// <summary>
			/// Matches the four-argument form Symbol("name", color, size, style). The string is
			/// double-quoted on one line, with a doubled quote standing for a literal quote. Color
			/// is a plain, decimal or exponent number, an RGB(r, g, b) call, or -1. Size and style
			/// are unsigned integers. Whitespace may surround every token, and IgnoreCase also
			/// accepts "symbol" or "rgb". ExplicitCapture means only the named groups capture.
			/// </summary>
			private static readonly Regex _rx = new Regex (@"(?<sym3>Symbol\s*\(\s*(?<sym_fname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_style>(?<numi>\d+))\s*\))", RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);
			public sym3_ClassGroup (int pos, Capture[] cc) : base (pos, cc) { }
			/// <summary>
			/// The node's position is the group's shift plus the match offset: a shift of 100 and a
			/// match at offset 7 give a node at 107.
			/// </summary>
			protected override sym3_Class CreateClass (int pos, Match m)
			{
				return new sym3_Class (this._shift + pos, m);
			}
		}

		public class sym3_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			/// <summary>
			/// Each name here is also a named group in the sym3 pattern; the properties below pick
			/// captures by these exact strings.
			/// </summary>
			static readonly List<string> _classGroups = new List<string> (new[] { "sym_fname", "clr", "sym_size", "sym_style" });

			public sym3_Class (int pos, Match m) : base (pos, m) { }

			public override string ClassName { get { return "sym3_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }

			public override MatchClassBase[] Matches
			{
				get 
				{
					if (this._matches == null)
					{
						// Built once on first read. The four child groups are merged by start
						// position, and on equal starts the longer match comes first; for example,
						// two matches at 10 with lengths 5 and 3 give the length-5 one first. Each
						// part is listed in the order the Symbol arguments appear.
						this._matches = 
						    sym_fname.Cast<MatchClassBase> ()
							.Concat (clr.Cast<MatchClassBase> ())
							.Concat (sym_size.Cast<MatchClassBase> ())
							.Concat (sym_style.Cast<MatchClassBase> ())
							.OrderBy (mc => mc.Match_Pos).ThenByDescending (mc => mc.Match_Value.Length)
							.ToArray();
					}

					return this._matches;
				}
			}

			private sym_fname_ClassGroup _sym_fname;
			public sym_fname_ClassGroup sym_fname
			{
				get
				{
					if (this._sym_fname == null)
					{
						// Created on first access from only the "sym_fname" captures, sorted by
						// index so children follow the source text. Later reads return the same
						// instance; the node's shift is passed on so child positions use the same
						// base.
						this._sym_fname = 
							new sym_fname_ClassGroup 
							(this._shift,
									this.GroupCaptures
										.Where (cc => cc.Item1 == "sym_fname")
										.Select (ss => ss.Item2)
										.OrderBy (c => c.Index).ToArray ());
					}

					return this._sym_fname;
				}
			}

			private clr_ClassGroup _clr;
			public clr_ClassGroup clr
			{
				get
				{
					if (this._clr == null)
					{
						this._clr = 
							new clr_ClassGroup 
							(this._shift,
									this.GroupCaptures
										.Where (cc => cc.Item1 == "clr")
										.Select (ss => ss.Item2)
										.OrderBy (c => c.Index).ToArray ());
					}

					return this._clr;
				}
			}

			private sym_size_ClassGroup _sym_size;
			public sym_size_ClassGroup sym_size
			{
				get
				{
					if (this._sym_size == null)
					{
						this._sym_size = 
							new sym_size_ClassGroup 
							(this._shift,
									this.GroupCaptures
										.Where (cc => cc.Item1 == "sym_size")
										.Select (ss => ss.Item2)
										.OrderBy (c => c.Index).ToArray ());
					}

					return this._sym_size;
				}
			}

			private sym_style_ClassGroup _sym_style;
			public sym_style_ClassGroup sym_style
			{
				get
				{
					if (this._sym_style == null)
					{
						this._sym_style = 
							new sym_style_ClassGroup 
							(this._shift,
									this.GroupCaptures
										.Where (cc => cc.Item1 == "sym_style")
										.Select (ss => ss.Item2)
										.OrderBy (c => c.Index).ToArray ());
					}

					return this._sym_style;
				}
			}


		}
		// ===== sym3_ClassGroup END

		// ===== sym_ClassGroup START
		public class sym_ClassGroup : ClassGroupBase<sym_Class>
		{
			/// <summary>
			/// Tries three alternatives in order. sym1 is Symbol(shape, color, size). sym2 adds a
			/// quoted font name, a font style and a rotation after the size. sym3 is the
			/// string-first form from sym3_ClassGroup. For a six-argument call, sym1 fails at the
			/// closing parenthesis because a comma follows the size, so the engine moves on to
			/// sym2. Color takes the same three forms as in sym3.
			/// </summary>
			private static readonly Regex _rx = new Regex (@"(?<sym>(?<sym1>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*\))|(?<sym2>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_fntname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<sym_fntstl>(?<numi>\d+))\s*,\s*(?<sym_rotation>(?<numi>\d+))\s*\))|(?<sym3>Symbol\s*\(\s*(?<sym_fname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_style>(?<numi>\d+))\s*\)))", RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);
			protected override Regex rx { get { return _rx; } }
			public sym_ClassGroup (int pos, Capture[] cc) : base (pos, cc) { }
			protected override sym_Class CreateClass (int pos, Match m)
			{
				// Same offset rule as the other groups: the node's position is the group shift
				// plus the match offset.
				return new sym_Class (this._shift + pos, m);
			}
		}

		public class sym_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			/// <summary>
			/// Only the alternative that matched has captures, so for any one match two of these
			/// three groups come out empty.
			/// </summary>
			static readonly List<string> _classGroups = new List<string> (new[] { "sym1", "sym2", "sym3" });

			public sym_Class (int pos, Match m) : base (pos, m) { }

			public override string ClassName { get { return "sym_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }

			public override MatchClassBase[] Matches
			{
				get 
				{
					if (this._matches == null)
					{
						// Since only one alternative captures per match, this array usually holds
						// the single sub-node for the form that was found. It is sorted the same
						// way as the other nodes and cached after the first read.
						this._matches = 
						    sym1.Cast<MatchClassBase> ()
							.Concat (sym2.Cast<MatchClassBase> ())
							.Concat (sym3.Cast<MatchClassBase> ())
							.OrderBy (mc => mc.Match_Pos).ThenByDescending (mc => mc.Match_Value.Length)
							.ToArray();
					}

					return this._matches;
				}
			}

			private sym1_ClassGroup _sym1;
			public sym1_ClassGroup sym1
			{
				get
				{
					if (this._sym1 == null)
					{
						// Filters captures named "sym1" and sorts them by index. An empty capture
						// list yields an empty group rather than null, so Matches can still
						// concatenate it.
						this._sym1 = 
							new sym1_ClassGroup 
							(this._shift,
									this.GroupCaptures
										.Where (cc => cc.Item1 == "sym1")
										.Select (ss => ss.Item2)
										.OrderBy (c => c.Index).ToArray ());
					}

					return this._sym1;
				}
			}

			private sym2_ClassGroup _sym2;
			public sym2_ClassGroup sym2
			{
				get
				{
					if (this._sym2 == null)
					{
						this._sym2 = 
							new sym2_ClassGroup 
							(this._shift,
									this.GroupCaptures
										.Where (cc => cc.Item1 == "sym2")
										.Select (ss => ss.Item2)
										.OrderBy (c => c.Index).ToArray ());
					}

					return this._sym2;
				}
			}

			private sym3_ClassGroup _sym3;
			public sym3_ClassGroup sym3
			{
				get
				{
					if (this._sym3 == null)
					{
						this._sym3 = 
							new sym3_ClassGroup 
							(this._shift,
									this.GroupCaptures
										.Where (cc => cc.Item1 == "sym3")
										.Select (ss => ss.Item2)
										.OrderBy (c => c.Index).ToArray ());
					}

					return this._sym3;
				}
			}
		}
		// ===== sym_ClassGroup END

		// ===== fnt_name_ClassGroup START
		public class fnt_name_ClassGroup : ClassGroupBase<fnt_name_Class>
		{
			/// <summary>
			/// Matches one double-quoted string that does not span a line break, with "" standing
			/// for an embedded quote. The quotes stay in the captured value.
			/// </summary>
			private static readonly Regex _rx = new Regex (@"(?<fnt_name>(?<str>""([^""\r\n]|"""")*""))", RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);
			protected override Regex rx { get { return _rx; } }
			public fnt_name_ClassGroup (int pos, Capture[] cc) : base (pos, cc) { }
			protected override fnt_name_Class CreateClass (int pos, Match m)
			{
				return new fnt_name_Class (this._shift + pos, m);
			}
		}

		public class fnt_name_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			/// <summary>
			/// The node exposes its single "str" sub-group, which covers the same text as the
			/// enclosing fnt_name capture.
			/// </summary>
			static readonly List<string> _classGroups = new List<string> (new[] { "str" });

			public fnt_name_Class (int pos, Match m) : base (pos, m) { }

			public override string ClassName { get { return "fnt_name_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }

			public override MatchClassBase[] Matches
			{
				get 
				{
					if (this._matches == null)
					{
						// Only one child group, so the ordering just sorts its captures by
						// position, longer first on ties.
						this._matches = 
						    str.Cast<MatchClassBase> ()
							.OrderBy (mc => mc.Match_Pos).ThenByDescending (mc => mc.Match_Value.Length)
							.ToArray();
					}

					return this._matches;
				}
			}

			private str_ClassGroup _str;
			public str_ClassGroup str
			{
				get
				{
					if (this._str == null)
					{
						this._str = 
							new str_ClassGroup 
							(this._shift,
									this.GroupCaptures
										.Where (cc => cc.Item1 == "str")
										.Select (ss => ss.Item2)
										.OrderBy (c => c.Index).ToArray ());
					}

					return this._str;
				}
			}
		}
		// ===== fnt_name_ClassGroup END

		// ===== fnt_style_ClassGroup START
		public class fnt_style_ClassGroup : ClassGroupBase<fnt_style_Class>
		{
			/// <summary>
			/// Accepts only unsigned digits, so in "-2" only "2" matches and the minus sign is left
			/// out of the capture.
			/// </summary>
			private static readonly Regex _rx = new Regex (@"(?<fnt_style>(?<numi>\d+))", RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);
			protected override Regex rx { get { return _rx; } }
			public fnt_style_ClassGroup (int pos, Capture[] cc) : base (pos, cc) { }
			protected override fnt_style_Class CreateClass (int pos, Match m)
			{
				return new fnt_style_Class (this._shift + pos, m);
			}
		}

		public class fnt_style_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			/// <summary>
			/// The "numi" name must match the named group in the pattern above, because the
			/// property below filters captures by that string.
			/// </summary>
			static readonly List<string> _classGroups = new List<string> (new[] { "numi" });

			public fnt_style_Class (int pos, Match m) : base (pos, m) { }

			public override string ClassName { get { return "fnt_style_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }

			public override MatchClassBase[] Matches
			{
				get 
				{
					if (this._matches == null)
					{
						this._matches = 
						    numi.Cast<MatchClassBase> ()
							.OrderBy (mc => mc.Match_Pos).ThenByDescending (mc => mc.Match_Value.Length)
							.ToArray();
					}

					return this._matches;
				}
			}

			private numi_ClassGroup _numi;
			public numi_ClassGroup numi
			{
				get
				{
					if (this._numi == null)
					{
						// Built lazily from the "numi" captures in index order, then reused on
						// later reads.
						this._numi = 
							new numi_ClassGroup 
							(this._shift,
									this.GroupCaptures
										.Where (cc => cc.Item1 == "numi")
										.Select (ss => ss.Item2)
										.OrderBy (c => c.Index).ToArray ());
					}

					return this._numi;
				}
			}
		}
		// ===== fnt_style_ClassGroup END

		// ===== fnt_size_ClassGroup START
		public partial class fnt_size_ClassGroup : ClassGroupBase<fnt_size_Class>
		{
			/// <summary>
			/// Returns the pattern held in the static _rx field, which the base group runs over its
			/// captures.
			/// </summary>
			protected override Regex rx { get { return _rx; } }
			public fnt_size_ClassGroup (int pos, Capture[] cc) : base (pos, cc) { }
			protected override fnt_size_Class CreateClass (int pos, Match m)
			{
				// Converts the match offset into the node position by adding this group's shift,
				// as the other groups do.
				return new fnt_size_Class (this._shift + pos, m);
			}
		}
		// ===== fnt_size_ClassGroup END

	}
}
