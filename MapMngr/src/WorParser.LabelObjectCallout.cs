/*
 * Each group class here pairs a compiled, case-insensitive pattern for one MapInfo-style label
 * clause (Angle, Follow Path, Offset, Callout, and the whole Object clause) with a match class
 * that wraps one regex match. A match class builds its child groups lazily from GroupCaptures,
 * filtering by group name, ordering captures by index and passing its own _shift along. Matches
 * then joins those children into one array sorted by start position, with the longer match first
 * on ties, so an enclosing capture comes before one nested at the same start. Both lazy values are
 * cached after the first call.
 */
#pragma warning disable 0219   // disable "The variable 'x' is assigned but its value is never used."
#pragma warning disable 0169   // disable "The private field/method ... is never used."
#pragma warning disable 0168   // disable "The variable ... is declared but never used."
#pragma warning disable 0414   // disable "The private field ... is assigned but its value is never used."
#pragma warning disable 0067   // disable "The event ... is never used."

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
    public partial class WorParser
    {
		
public partial class lbl_ob_angle_ClassGroup : ClassGroupBase<lbl_ob_angle_Class>
{
	/// <summary>
	/// The number alternatives are tried left to right: a single-digit mantissa with an exponent
	/// such as 1.5e-3, then an optionally signed integer or decimal such as -45 or 12.25, then a
	/// bare fraction such as .5. The bare fraction takes no sign, so "Angle -.5" does not match.
	/// ExplicitCapture keeps only named groups.
	/// </summary>
	static readonly Regex _rx = new Regex(
		@"(?<lbl_ob_angle>Angle\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))",
		RegexOptions.Multiline
		| RegexOptions.Compiled
		| RegexOptions.ExplicitCapture
		| RegexOptions.IgnoreCase
	);
}
public class lbl_ob_angle_Class : MatchClassBase
{
	public lbl_ob_angle_Class(int pos, Match m) : base(pos, m) {}
	
	public override string ClassName { get { return "lbl_ob_angle_Class"; } }
	protected override List<string> ClassGroups { get { return _classGroups; } }
	public override MatchClassBase[] Matches
	{
		get
		{
			// Built once and cached, so later changes to the num group are not reflected.
			if (_matches == null)
			{
				// For "Angle 30" this holds one num match at the position of "30".
				_matches = num.Cast<MatchClassBase>()
						.OrderBy(mc => mc.Match_Pos)
						.ThenByDescending(mc => mc.Match_Value.Length)
						.ToArray();
			}
			return _matches;
		}
	}
	public num_ClassGroup num
	{
		get
		{
			if (_num == null)
			{
				// GroupCaptures yields (group name, capture) pairs. Only the "num" ones are kept
				// and sorted by Index, so they follow source order.
				_num = new num_ClassGroup(_shift
					, GroupCaptures.Where(cc => cc.Item1 == "num")
						.Select(ss => ss.Item2)
							.OrderBy(c => c.Index)
								.ToArray()
				);
			}
			return _num;
		}
	}
	
	private MatchClassBase[] _matches;
	
	private num_ClassGroup _num;
	
	private static readonly List<string> _classGroups = new List<string> {"num"};
}
		
public class lbl_ob_follow_ClassGroup : ClassGroupBase<lbl_ob_follow_Class>
{
	/// <summary>
	/// The trailing \b rejects words that merely start with Path, so "Follow Pathway" is not
	/// matched.
	/// </summary>
	static readonly Regex _rx = new Regex(
		@"(?<lbl_ob_follow>Follow\s+Path\b)",
		RegexOptions.Multiline
		| RegexOptions.Compiled
		| RegexOptions.ExplicitCapture
		| RegexOptions.IgnoreCase
	);
	protected override Regex rx { get { return _rx; } }
	
	public lbl_ob_follow_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
	/// <summary>
	/// Adds this group's _shift to the match position before constructing the item, so the stored
	/// position carries that offset.
	/// </summary>
	protected override lbl_ob_follow_Class CreateClass(int pos, Match m) { return new lbl_ob_follow_Class(_shift + pos, m); }
}
public class lbl_ob_follow_Class : MatchClassBase
{
	public lbl_ob_follow_Class(int pos, Match m) : base(pos, m) {}
	
	public override string ClassName { get { return "lbl_ob_follow_Class"; } }
	protected override List<string> ClassGroups { get { return _classGroups; } }
	/// <summary>
	/// Follow Path has no named sub-groups, so this is always an empty array.
	/// </summary>
	public override MatchClassBase[] Matches
	{
		get
		{
			if (_matches == null)
			{
				_matches = new MatchClassBase[] {};
			}
			return _matches;
		}
	}
	
	private MatchClassBase[] _matches;
	
	/// <summary>
	/// Empty because the pattern has no named group below the clause itself.
	/// </summary>
	private static readonly List<string> _classGroups = new List<string> {};
}
		
public class lbl_ob_offset_ClassGroup : ClassGroupBase<lbl_ob_offset_Class>
{
	static readonly Regex _rx = new Regex(
		@"(?<lbl_ob_offset>Offset\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))",
		RegexOptions.Multiline
		| RegexOptions.Compiled
		| RegexOptions.ExplicitCapture
		| RegexOptions.IgnoreCase
	);
	protected override Regex rx { get { return _rx; } }
	
	public lbl_ob_offset_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
	protected override lbl_ob_offset_Class CreateClass(int pos, Match m) { return new lbl_ob_offset_Class(_shift + pos, m); }
}
public class lbl_ob_offset_Class : MatchClassBase
{
	public lbl_ob_offset_Class(int pos, Match m) : base(pos, m) {}
	
	public override string ClassName { get { return "lbl_ob_offset_Class"; } }
	protected override List<string> ClassGroups { get { return _classGroups; } }
	public override MatchClassBase[] Matches
	{
		get
		{
			if (_matches == null)
			{
				// Offset has a single num, so this array holds at most one entry.
				_matches = num.Cast<MatchClassBase>()
						.OrderBy(mc => mc.Match_Pos)
						.ThenByDescending(mc => mc.Match_Value.Length)
						.ToArray();
			}
			return _matches;
		}
	}
	public num_ClassGroup num
	{
		get
		{
			if (_num == null)
			{
				_num = new num_ClassGroup(_shift
					, GroupCaptures.Where(cc => cc.Item1 == "num")
						.Select(ss => ss.Item2)
							.OrderBy(c => c.Index)
								.ToArray()
				);
			}
			return _num;
		}
	}
	
	private MatchClassBase[] _matches;
	
	private num_ClassGroup _num;
	
	private static readonly List<string> _classGroups = new List<string> {"num"};
}
		
public class lbl_ob_callout_ClassGroup : ClassGroupBase<lbl_ob_callout_Class>
{
	/// <summary>
	/// Both coordinates are captured under the same name "num", so the group's capture collection
	/// holds two entries. For "Callout (1.5, -2)" these are "1.5", then "-2".
	/// </summary>
	static readonly Regex _rx = new Regex(
		@"(?<lbl_ob_callout>Callout\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\))",
		RegexOptions.Multiline
		| RegexOptions.Compiled
		| RegexOptions.ExplicitCapture
		| RegexOptions.IgnoreCase
	);
	protected override Regex rx { get { return _rx; } }
	
	public lbl_ob_callout_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
	protected override lbl_ob_callout_Class CreateClass(int pos, Match m) { return new lbl_ob_callout_Class(_shift + pos, m); }
}
public class lbl_ob_callout_Class : MatchClassBase
{
	public lbl_ob_callout_Class(int pos, Match m) : base(pos, m) {}
	
	public override string ClassName { get { return "lbl_ob_callout_Class"; } }
	protected override List<string> ClassGroups { get { return _classGroups; } }
	public override MatchClassBase[] Matches
	{
		get
		{
			if (_matches == null)
			{
				// With two num captures, sorting by Match_Pos keeps the first coordinate before
				// the second.
				_matches = num.Cast<MatchClassBase>()
						.OrderBy(mc => mc.Match_Pos)
						.ThenByDescending(mc => mc.Match_Value.Length)
						.ToArray();
			}
			return _matches;
		}
	}
	public num_ClassGroup num
	{
		get
		{
			if (_num == null)
			{
				// Ordering by Index is what lets callers read the first entry as the first
				// coordinate and the second as the second.
				_num = new num_ClassGroup(_shift
					, GroupCaptures.Where(cc => cc.Item1 == "num")
						.Select(ss => ss.Item2)
							.OrderBy(c => c.Index)
								.ToArray()
				);
			}
			return _num;
		}
	}
	
	private MatchClassBase[] _matches;
	
	private num_ClassGroup _num;
	
	private static readonly List<string> _classGroups = new List<string> {"num"};
}
		
public class lbl_ob_ClassGroup : ClassGroupBase<lbl_ob_Class>
{
	/// <summary>
	/// Matches "Object" and an integer, then any number of whitespace-led clauses in any order,
	/// with repeats allowed. Unquoted table names stop at whitespace and the excluded punctuation,
	/// while quoted names may hold spaces but not line breaks. Strings escape a quote by doubling
	/// it. A colour is a number, RGB(r,g,b) or -1. Font takes a name, style, size, a foreground
	/// colour and an optional background colour. Because names like num and numi are reused inside
	/// Font, Pen and RGB, their captures at this level include those nested values too.
	/// </summary>
	static readonly Regex _rx = new Regex(
		@"(?<lbl_ob>Object\s+(?<numi>\d+)(\s+((?<lbl_ob_table>Table\s+((?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)""))|(?<lbl_ob_visibility>Visibility(\s+(On|Off))?\b)|(?<lbl_ob_anchor>Anchor\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\))|(?<lbl_ob_text>Text\s+(?<str>""([^""\r\n]|"""")*""))|(?<lbl_ob_position>Position(\s+Center)?(\s+(Above|Below))?(\s+(Left|Right))?\b)|(?<lbl_ob_fnt>(?<fnt>Font\s*\(\s*(?<fnt_name>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<fnt_style>(?<numi>\d+))\s*,\s*(?<fnt_size>(?<numi>\d+))\s*,\s*(?<fnt_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))(\s*,\s*(?<fnt_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\)))|(?<lbl_ob_pen>(?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\)))|(?<lbl_ob_line>Line(\s+(Simple|Arrow|None))?\b)|(?<lbl_ob_angle>Angle\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))|(?<lbl_ob_follow>Follow\s+Path\b)|(?<lbl_ob_offset>Offset\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))|(?<lbl_ob_callout>Callout\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\))))*)",
		RegexOptions.Multiline
		| RegexOptions.Compiled
		| RegexOptions.ExplicitCapture
		| RegexOptions.IgnoreCase
	);
	protected override Regex rx { get { return _rx; } }
	
	public lbl_ob_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
	/// <summary>
	/// Same position offset as the other groups: the match position is shifted by _shift.
	/// </summary>
	protected override lbl_ob_Class CreateClass(int pos, Match m) { return new lbl_ob_Class(_shift + pos, m); }
}
public partial class lbl_ob_Class : MatchClassBase
{
	public lbl_ob_Class(int pos, Match m) : base(pos, m) {}
	
	public override string ClassName { get { return "lbl_ob_Class"; } }
	protected override List<string> ClassGroups { get { return _classGroups; } }
	public override MatchClassBase[] Matches
	{
		get
		{
			if (_matches == null)
			{
				// Merges the object number and every clause group into one list. Clauses appear in
				// the order they occur in the text, whatever order they were concatenated in. For
				// "Object 3 Angle 45 Offset 2", the order is the numi "3", then the angle clause,
				// then the offset clause.
				_matches = numi.Cast<MatchClassBase>()
					.Concat(lbl_ob_table.Cast<MatchClassBase>())
					.Concat(lbl_ob_visibility.Cast<MatchClassBase>())
					.Concat(lbl_ob_anchor.Cast<MatchClassBase>())
					.Concat(lbl_ob_text.Cast<MatchClassBase>())
					.Concat(lbl_ob_position.Cast<MatchClassBase>())
					.Concat(lbl_ob_fnt.Cast<MatchClassBase>())
					.Concat(lbl_ob_pen.Cast<MatchClassBase>())
					.Concat(lbl_ob_line.Cast<MatchClassBase>())
					.Concat(lbl_ob_angle.Cast<MatchClassBase>())
					.Concat(lbl_ob_follow.Cast<MatchClassBase>())
					.Concat(lbl_ob_offset.Cast<MatchClassBase>())
					.Concat(lbl_ob_callout.Cast<MatchClassBase>())
						.OrderBy(mc => mc.Match_Pos)
						.ThenByDescending(mc => mc.Match_Value.Length)
						.ToArray();
			}
			return _matches;
		}
	}
	
	/// <summary>
	/// Cache for Matches, filled on first access.
	/// </summary>
	private MatchClassBase[] _matches;
	
	private numi_ClassGroup _numi;
	
	private lbl_ob_table_ClassGroup _lbl_ob_table;
	
	private lbl_ob_visibility_ClassGroup _lbl_ob_visibility;
	
	private lbl_ob_anchor_ClassGroup _lbl_ob_anchor;
	
	private lbl_ob_text_ClassGroup _lbl_ob_text;
	
	private lbl_ob_position_ClassGroup _lbl_ob_position;
	
	private lbl_ob_fnt_ClassGroup _lbl_ob_fnt;
	
	private lbl_ob_pen_ClassGroup _lbl_ob_pen;
	
	private lbl_ob_line_ClassGroup _lbl_ob_line;
	
	private lbl_ob_angle_ClassGroup _lbl_ob_angle;
	
	private lbl_ob_follow_ClassGroup _lbl_ob_follow;
	
	private lbl_ob_offset_ClassGroup _lbl_ob_offset;
	
	private lbl_ob_callout_ClassGroup _lbl_ob_callout;
}
    }
}
