/*
 * Declares the regex-driven match classes nested in WorParser. Each token kind is a pair of
 * classes: a *_ClassGroup that holds one shared compiled pattern and builds child objects through
 * CreateClass, and a *_Class that wraps one Match. Composite classes (Rem_Class, path_Class,
 * clr_Class) pull their named sub-captures out of GroupCaptures by group name, wrap them in the
 * matching group class, and merge them into one Matches array sorted by position. Every child
 * collection and Matches array is built on first read and then reused.
 */
using System.Linq;

namespace MapMngr {
#pragma warning disable 219
	public partial class WorParser {
/// <summary>
/// Group of rem_Class items built from the "rem" captures of an enclosing match; the other
/// *_ClassGroup classes below follow the same shape with their own pattern.
/// </summary>
public class rem_ClassGroup : ClassGroupBase<rem_Class>
{
	/// <summary>
	/// Hands the base class the single static pattern, so all rem groups share one compiled Regex
	/// instead of building one per instance.
	/// </summary>
	protected override global::System.Text.RegularExpressions.Regex rx { get { return _rx; } }

	/// <summary>
	/// pos is the offset these captures are measured against; cc comes in already sorted by capture
	/// index from the parent's property.
	/// </summary>
	public rem_ClassGroup(int pos, global::System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }

	/// <summary>
	/// Adds the group's _shift to the match position before building the child, so a match at 5
	/// inside a group whose _shift is 100 becomes a child at 105.
	/// </summary>
	protected override rem_Class CreateClass(int pos, global::System.Text.RegularExpressions.Match m) { return new rem_Class(_shift + pos, m); }

	/// <summary>
	/// Matches an apostrophe and everything after it up to the line end, so "x = 1 ' note" yields
	/// "' note". ExplicitCapture keeps only named groups, which is why the GroupCaptures filters
	/// elsewhere only ever see names like "rem".
	/// </summary>
	private static readonly global::System.Text.RegularExpressions.Regex _rx = new global::System.Text.RegularExpressions.Regex(@"(?<rem>'[^\r\n]*)", global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Multiline | global::System.Text.RegularExpressions.RegexOptions.ExplicitCapture | global::System.Text.RegularExpressions.RegexOptions.Compiled);
}

/// <summary>
/// Leaf wrapper for one rem match; it declares no named sub-groups, so it has no children.
/// </summary>
public class rem_Class : MatchClassBase
{
	private MatchClassBase[] _matches = null;

	public rem_Class(int pos, global::System.Text.RegularExpressions.Match m) : base(pos, m) { }

	public override string ClassName { get { return "rem_Class"; } }
	protected override global::System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

	public override MatchClassBase[] Matches
	{
		get
		{
			// The empty array is cached like any other result; because it is non-null, later reads
			// skip this branch.
			if (_matches == null)
			{
				_matches = new MatchClassBase[] { };
			}
			return _matches;
		}
	}

	/// <summary>
	/// No sub-group names, matching the empty Matches array above.
	/// </summary>
	private static readonly global::System.Collections.Generic.List<string> _classGroups = new global::System.Collections.Generic.List<string>();
}
/// <summary>
/// Composite over the "rem" group: its children are rem_Class items taken from the captures of its
/// own match.
/// </summary>
public class Rem_Class : MatchClassBase
{
	private MatchClassBase[] _matches = null;
	private rem_ClassGroup _rem;

	public Rem_Class(int pos, global::System.Text.RegularExpressions.Match m) : base(pos, m) { }

	public override string ClassName { get { return "Rem_Class"; } }
	protected override global::System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

	public override MatchClassBase[] Matches
	{
		get
		{
			if (_matches == null)
			{
				// Orders children by start position, and at equal starts puts the longer value
				// first, so an enclosing match comes before anything nested at the same place.
				_matches = rem.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
			}
			return _matches;
		}
	}
	public rem_ClassGroup rem 
	{ 
		get 
		{
			if (_rem == null)
			{
				// Keeps only captures recorded under "rem", orders them by Index so children
				// follow text order, and passes this object's _shift as the group's base offset.
				_rem = new rem_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "rem").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
			}
			return _rem;
		}
	}

	/// <summary>
	/// Lists the one sub-group name this class exposes, the same name used by the filter in the rem
	/// property.
	/// </summary>
	private static readonly global::System.Collections.Generic.List<string> _classGroups = new global::System.Collections.Generic.List<string> { "rem" };
}
public class bn_ClassGroup : ClassGroupBase<bn_Class>
{
	protected override global::System.Text.RegularExpressions.Regex rx { get { return _rx; } }

	public bn_ClassGroup(int pos, global::System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }

	protected override bn_Class CreateClass(int pos, global::System.Text.RegularExpressions.Match m) { return new bn_Class(_shift + pos, m); }

	/// <summary>
	/// Zero-width pattern that matches a position, never text. The first lookbehind requires
	/// everything from the line start up to the position to be plain characters or complete quoted
	/// strings, so the position is outside any open string. The second requires whitespace or the
	/// line start just before it. In Set "a b" c the point after "Set " matches, while the point
	/// after "a " does not, since reaching it leaves a quote unclosed.
	/// </summary>
	private static readonly global::System.Text.RegularExpressions.Regex _rx = new global::System.Text.RegularExpressions.Regex(@"(?<=^([^""\n\r]|""[^""\n\r]*"")*)(?<=\s|^)", global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Multiline | global::System.Text.RegularExpressions.RegexOptions.ExplicitCapture | global::System.Text.RegularExpressions.RegexOptions.Compiled);
}

/// <summary>
/// Leaf for one boundary match; since the pattern is zero-width, Match_Value is always empty here.
/// </summary>
public class bn_Class : MatchClassBase
{
	private MatchClassBase[] _matches = null;

	public bn_Class(int pos, global::System.Text.RegularExpressions.Match m) : base(pos, m) { }

	public override string ClassName { get { return "bn_Class"; } }
	protected override global::System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

	public override MatchClassBase[] Matches
	{
		get
		{
			if (_matches == null)
			{
				_matches = new MatchClassBase[] { };
			}
			return _matches;
		}
	}

	private static readonly global::System.Collections.Generic.List<string> _classGroups = new global::System.Collections.Generic.List<string>();
}

public class num_ClassGroup : ClassGroupBase<num_Class>
{
	protected override global::System.Text.RegularExpressions.Regex rx { get { return _rx; } }

	public num_ClassGroup(int pos, global::System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }

	protected override num_Class CreateClass(int pos, global::System.Text.RegularExpressions.Match m) { return new num_Class(_shift + pos, m); }

	/// <summary>
	/// Three number forms, tried left to right: scientific with exactly one digit before the point
	/// and a one-to-three-digit exponent (6.02e23, -1.5e-9), then an integer or decimal (-3.14,
	/// 42), then a leading-point decimal (.5). For "12.5e3" the first form fails because "2" is not
	/// a point, so the match is just "12.5". "1e5" yields only "1".
	/// </summary>
	private static readonly global::System.Text.RegularExpressions.Regex _rx = new global::System.Text.RegularExpressions.Regex(@"(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))", global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Multiline | global::System.Text.RegularExpressions.RegexOptions.ExplicitCapture | global::System.Text.RegularExpressions.RegexOptions.Compiled);
}

public class num_Class : MatchClassBase
{
	private MatchClassBase[] _matches = null;

	public num_Class(int pos, global::System.Text.RegularExpressions.Match m) : base(pos, m) { }

	public override string ClassName { get { return "num_Class"; } }
	protected override global::System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

	public override MatchClassBase[] Matches
	{
		// Same lazy empty-array caching as the other leaf classes.
		get
		{
			if (_matches == null)
			{
				_matches = new MatchClassBase[] { };
			}
			return _matches;
		}
	}

	private static readonly global::System.Collections.Generic.List<string> _classGroups = new global::System.Collections.Generic.List<string>();
}

public class numi_ClassGroup : ClassGroupBase<numi_Class>
{
	protected override global::System.Text.RegularExpressions.Regex rx { get { return _rx; } }

	public numi_ClassGroup(int pos, global::System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }

	protected override numi_Class CreateClass(int pos, global::System.Text.RegularExpressions.Match m) { return new numi_Class(_shift + pos, m); }

	/// <summary>
	/// Unsigned digit run only: no sign, point or exponent, so "-12.5" yields "12" and "5" as
	/// separate matches.
	/// </summary>
	private static readonly global::System.Text.RegularExpressions.Regex _rx = new global::System.Text.RegularExpressions.Regex(@"(?<numi>\d+)", global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Multiline | global::System.Text.RegularExpressions.RegexOptions.ExplicitCapture | global::System.Text.RegularExpressions.RegexOptions.Compiled);
}

public class numi_Class : MatchClassBase
{
	private MatchClassBase[] _matches = null;

	public numi_Class(int pos, global::System.Text.RegularExpressions.Match m) : base(pos, m) { }

	public override string ClassName { get { return "numi_Class"; } }
	protected override global::System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

	public override MatchClassBase[] Matches
	{
		get
		{
			if (_matches == null)
			{
				_matches = new MatchClassBase[] { };
			}
			return _matches;
		}
	}

	private static readonly global::System.Collections.Generic.List<string> _classGroups = new global::System.Collections.Generic.List<string>();
}

public class word_ClassGroup : ClassGroupBase<word_Class>
{
	protected override global::System.Text.RegularExpressions.Regex rx { get { return _rx; } }

	public word_ClassGroup(int pos, global::System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }

	protected override word_Class CreateClass(int pos, global::System.Text.RegularExpressions.Match m) { return new word_Class(_shift + pos, m); }

	/// <summary>
	/// A run of word characters; ". , ( )" and spaces split it, so "a_b1 c" gives "a_b1" and "c".
	/// </summary>
	private static readonly global::System.Text.RegularExpressions.Regex _rx = new global::System.Text.RegularExpressions.Regex(@"(?<word>\w+)", global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Multiline | global::System.Text.RegularExpressions.RegexOptions.ExplicitCapture | global::System.Text.RegularExpressions.RegexOptions.Compiled);
}

public class word_Class : MatchClassBase
{
	private MatchClassBase[] _matches = null;

	public word_Class(int pos, global::System.Text.RegularExpressions.Match m) : base(pos, m) { }

	public override string ClassName { get { return "word_Class"; } }
	protected override global::System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

	public override MatchClassBase[] Matches
	{
		get
		{
			if (_matches == null)
			{
				_matches = new MatchClassBase[] { };
			}
			return _matches;
		}
	}

	private static readonly global::System.Collections.Generic.List<string> _classGroups = new global::System.Collections.Generic.List<string>();
}

public class wordq_ClassGroup : ClassGroupBase<wordq_Class>
{
	protected override global::System.Text.RegularExpressions.Regex rx { get { return _rx; } }

	public wordq_ClassGroup(int pos, global::System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }

	protected override wordq_Class CreateClass(int pos, global::System.Text.RegularExpressions.Match m) { return new wordq_Class(_shift + pos, m); }

	/// <summary>
	/// Text with no line break and no lone double quote, where a doubled quote "" counts as part of
	/// the text. In ab""cd"ef the first match is ab""cd, and the single quote before ef ends it.
	/// </summary>
	private static readonly global::System.Text.RegularExpressions.Regex _rx = new global::System.Text.RegularExpressions.Regex(@"(?<wordq>([^\n\r""]|"""")+)", global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Multiline | global::System.Text.RegularExpressions.RegexOptions.ExplicitCapture | global::System.Text.RegularExpressions.RegexOptions.Compiled);
}

public class wordq_Class : MatchClassBase
{
	private MatchClassBase[] _matches = null;

	public wordq_Class(int pos, global::System.Text.RegularExpressions.Match m) : base(pos, m) { }

	public override string ClassName { get { return "wordq_Class"; } }
	protected override global::System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

	public override MatchClassBase[] Matches
	{
		get
		{
			if (_matches == null)
			{
				_matches = new MatchClassBase[] { };
			}
			return _matches;
		}
	}

	private static readonly global::System.Collections.Generic.List<string> _classGroups = new global::System.Collections.Generic.List<string>();
}

public class name_ClassGroup : ClassGroupBase<name_Class>
{
	protected override global::System.Text.RegularExpressions.Regex rx { get { return _rx; } }

	public name_ClassGroup(int pos, global::System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }

	protected override name_Class CreateClass(int pos, global::System.Text.RegularExpressions.Match m) { return new name_Class(_shift + pos, m); }

	/// <summary>
	/// Run that excludes whitespace, commas, points, parentheses, braces and path-reserved
	/// characters. "map.wor" therefore splits into "map" and "wor", unlike fname below.
	/// </summary>
	private static readonly global::System.Text.RegularExpressions.Regex _rx = new global::System.Text.RegularExpressions.Regex(@"(?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)", global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Multiline | global::System.Text.RegularExpressions.RegexOptions.ExplicitCapture | global::System.Text.RegularExpressions.RegexOptions.Compiled);
}

public class name_Class : MatchClassBase
{
	private MatchClassBase[] _matches = null;

	public name_Class(int pos, global::System.Text.RegularExpressions.Match m) : base(pos, m) { }

	public override string ClassName { get { return "name_Class"; } }
	protected override global::System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

	public override MatchClassBase[] Matches
	{
		get
		{
			if (_matches == null)
			{
				_matches = new MatchClassBase[] { };
			}
			return _matches;
		}
	}

	private static readonly global::System.Collections.Generic.List<string> _classGroups = new global::System.Collections.Generic.List<string>();
}

public class nameq_ClassGroup : ClassGroupBase<nameq_Class>
{
	protected override global::System.Text.RegularExpressions.Regex rx { get { return _rx; } }

	public nameq_ClassGroup(int pos, global::System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }

	protected override nameq_Class CreateClass(int pos, global::System.Text.RegularExpressions.Match m) { return new nameq_Class(_shift + pos, m); }

	/// <summary>
	/// Like name, but whitespace other than line breaks is allowed, so "My Map.wor" yields "My Map"
	/// then "wor".
	/// </summary>
	private static readonly global::System.Text.RegularExpressions.Regex _rx = new global::System.Text.RegularExpressions.Regex(@"(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)", global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Multiline | global::System.Text.RegularExpressions.RegexOptions.ExplicitCapture | global::System.Text.RegularExpressions.RegexOptions.Compiled);
}

public class nameq_Class : MatchClassBase
{
	private MatchClassBase[] _matches = null;

	public nameq_Class(int pos, global::System.Text.RegularExpressions.Match m) : base(pos, m) { }

	public override string ClassName { get { return "nameq_Class"; } }
	protected override global::System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

	public override MatchClassBase[] Matches
	{
		get
		{
			if (_matches == null)
			{
				_matches = new MatchClassBase[] { };
			}
			return _matches;
		}
	}

	private static readonly global::System.Collections.Generic.List<string> _classGroups = new global::System.Collections.Generic.List<string>();
}

public class str_ClassGroup : ClassGroupBase<str_Class>
{
	protected override global::System.Text.RegularExpressions.Regex rx { get { return _rx; } }

	public str_ClassGroup(int pos, global::System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }

	protected override str_Class CreateClass(int pos, global::System.Text.RegularExpressions.Match m) { return new str_Class(_shift + pos, m); }

	/// <summary>
	/// A double-quoted string on one line with "" as an escaped quote; the outer quotes are part of
	/// the value. "a""b" matches whole. A line holding just "abc with no closing quote gives no
	/// match at that quote.
	/// </summary>
	private static readonly global::System.Text.RegularExpressions.Regex _rx = new global::System.Text.RegularExpressions.Regex(@"(?<str>""([^""\r\n]|"""")*"")", global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Multiline | global::System.Text.RegularExpressions.RegexOptions.ExplicitCapture | global::System.Text.RegularExpressions.RegexOptions.Compiled);
}

public class str_Class : MatchClassBase
{
	private MatchClassBase[] _matches = null;

	public str_Class(int pos, global::System.Text.RegularExpressions.Match m) : base(pos, m) { }

	public override string ClassName { get { return "str_Class"; } }
	protected override global::System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

	public override MatchClassBase[] Matches
	{
		get
		{
			if (_matches == null)
			{
				_matches = new MatchClassBase[] { };
			}
			return _matches;
		}
	}

	private static readonly global::System.Collections.Generic.List<string> _classGroups = new global::System.Collections.Generic.List<string>();
}

public class fname_ClassGroup : ClassGroupBase<fname_Class>
{
	protected override global::System.Text.RegularExpressions.Regex rx { get { return _rx; } }

	public fname_ClassGroup(int pos, global::System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }

	protected override fname_Class CreateClass(int pos, global::System.Text.RegularExpressions.Match m) { return new fname_Class(_shift + pos, m); }

	/// <summary>
	/// File-name segment without whitespace: unlike name it keeps points and braces, so "a.wor"
	/// stays whole, while commas and parentheses still end it.
	/// </summary>
	private static readonly global::System.Text.RegularExpressions.Regex _rx = new global::System.Text.RegularExpressions.Regex(@"(?<fname>[^/:*?""<>|\\,\)\(\s]+)", global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Multiline | global::System.Text.RegularExpressions.RegexOptions.ExplicitCapture | global::System.Text.RegularExpressions.RegexOptions.Compiled);
}

public class fname_Class : MatchClassBase
{
	private MatchClassBase[] _matches = null;

	public fname_Class(int pos, global::System.Text.RegularExpressions.Match m) : base(pos, m) { }

	public override string ClassName { get { return "fname_Class"; } }
	protected override global::System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

	public override MatchClassBase[] Matches
	{
		get
		{
			if (_matches == null)
			{
				_matches = new MatchClassBase[] { };
			}
			return _matches;
		}
	}

	private static readonly global::System.Collections.Generic.List<string> _classGroups = new global::System.Collections.Generic.List<string>();
}

public class fnameq_ClassGroup : ClassGroupBase<fnameq_Class>
{
	protected override global::System.Text.RegularExpressions.Regex rx { get { return _rx; } }

	public fnameq_ClassGroup(int pos, global::System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }

	protected override fnameq_Class CreateClass(int pos, global::System.Text.RegularExpressions.Match m) { return new fnameq_Class(_shift + pos, m); }

	/// <summary>
	/// Quoted-form file-name segment: spaces, commas, parentheses and points are all allowed, and
	/// only path-reserved characters, quotes and line breaks end it.
	/// </summary>
	private static readonly global::System.Text.RegularExpressions.Regex _rx = new global::System.Text.RegularExpressions.Regex(@"(?<fnameq>[^/:*?""<>|\\\r\n]+)", global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Multiline | global::System.Text.RegularExpressions.RegexOptions.ExplicitCapture | global::System.Text.RegularExpressions.RegexOptions.Compiled);
}

public class fnameq_Class : MatchClassBase
{
	private MatchClassBase[] _matches = null;

	public fnameq_Class(int pos, global::System.Text.RegularExpressions.Match m) : base(pos, m) { }

	public override string ClassName { get { return "fnameq_Class"; } }
	protected override global::System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

	public override MatchClassBase[] Matches
	{
		get
		{
			if (_matches == null)
			{
				_matches = new MatchClassBase[] { };
			}
			return _matches;
		}
	}

	private static readonly global::System.Collections.Generic.List<string> _classGroups = new global::System.Collections.Generic.List<string>();
}

public class path_ClassGroup : ClassGroupBase<path_Class>
{
	protected override global::System.Text.RegularExpressions.Regex rx { get { return _rx; } }

	public path_ClassGroup(int pos, global::System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }

	protected override path_Class CreateClass(int pos, global::System.Text.RegularExpressions.Match m) { return new path_Class(_shift + pos, m); }

	/// <summary>
	/// Either an unquoted path (optional drive like c:\, then fname segments and backslashes) or
	/// the same inside double quotes using fnameq segments. IgnoreCase lets [a-z] accept "C:".
	/// C:\maps\a.wor records fname captures "maps" and "a.wor". "C:\My Maps\a b.wor", with the
	/// quotes, records fnameq captures "My Maps" and "a b.wor". A comma or space ends the unquoted
	/// form.
	/// </summary>
	private static readonly global::System.Text.RegularExpressions.Regex _rx = new global::System.Text.RegularExpressions.Regex(@"(?<path>([a-z]:\\)?((?<fname>[^/:*?""<>|\\,\)\(\s]+)|\\)+|""([a-z]:\\)?((?<fnameq>[^/:*?""<>|\\\r\n]+)|\\)+"")", global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Multiline | global::System.Text.RegularExpressions.RegexOptions.ExplicitCapture | global::System.Text.RegularExpressions.RegexOptions.Compiled);
}

/// <summary>
/// Composite over one path match; its children are the segment captures, wrapped per kind.
/// </summary>
public class path_Class : MatchClassBase
{
	private MatchClassBase[] _matches = null;
	private fname_ClassGroup _fname;
	private fnameq_ClassGroup _fnameq;

	public path_Class(int pos, global::System.Text.RegularExpressions.Match m) : base(pos, m) { }

	public override string ClassName { get { return "path_Class"; } }
	protected override global::System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

	public override MatchClassBase[] Matches
	{
		get
		{
			if (_matches == null)
			{
				// The two branches of the path pattern are exclusive, so in practice one of these
				// groups is empty; the sort still keeps segments in text order.
				_matches = fname.Cast<MatchClassBase>().Concat(fnameq.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
			}
			return _matches;
		}
	}
	public fname_ClassGroup fname 
	{ 
		get 
		{
			if (_fname == null)
			{
				// Collects only "fname" captures, the unquoted branch, sorted by index and offset
				// by this object's _shift.
				_fname = new fname_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "fname").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
			}
			return _fname;
		}
	}
	public fnameq_ClassGroup fnameq 
	{ 
		get 
		{
			if (_fnameq == null)
			{
				// Same for "fnameq", which only the quoted branch of the pattern records.
				_fnameq = new fnameq_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "fnameq").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
			}
			return _fnameq;
		}
	}

	/// <summary>
	/// Names the two sub-groups this class exposes, the same strings used by the filters above.
	/// </summary>
	private static readonly global::System.Collections.Generic.List<string> _classGroups = new global::System.Collections.Generic.List<string> { "fname", "fnameq" };
}

public class clr_ClassGroup : ClassGroupBase<clr_Class>
{
	protected override global::System.Text.RegularExpressions.Regex rx { get { return _rx; } }

	public clr_ClassGroup(int pos, global::System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }

	protected override clr_Class CreateClass(int pos, global::System.Text.RegularExpressions.Match m) { return new clr_Class(_shift + pos, m); }

	/// <summary>
	/// A colour value: a number in the num forms, or RGB(r, g, b) with any spacing and each part as
	/// an unsigned numi capture, or -1. "rgb( 10,20 , 30 )" matches through IgnoreCase and records
	/// three numi captures and no num. "0.5" records a single num capture.
	/// </summary>
	private static readonly global::System.Text.RegularExpressions.Regex _rx = new global::System.Text.RegularExpressions.Regex(@"(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))", global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Multiline | global::System.Text.RegularExpressions.RegexOptions.ExplicitCapture | global::System.Text.RegularExpressions.RegexOptions.Compiled);
}

public partial class clr_Class : MatchClassBase
{
	/// <summary>
	/// Lazy caches for the merged children and the two sub-groups, each null until first read.
	/// </summary>
	private MatchClassBase[] _matches = null;
	private num_ClassGroup _num;
	private numi_ClassGroup _numi;

	public clr_Class(int pos, global::System.Text.RegularExpressions.Match m) : base(pos, m) { }

	public override string ClassName { get { return "clr_Class"; } }
	protected override global::System.Collections.Generic.List<string> ClassGroups { get { return _classGroups; } }

	public override MatchClassBase[] Matches
	{
		get
		{
			if (_matches == null)
			{
				// Merges number children with RGB component children and sorts them by position.
				// For RGB(10, 20, 30) the three component captures sit at increasing positions, so
				// they come out in r, g, b order.
				_matches = num.Cast<MatchClassBase>().Concat(numi.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
			}
			return _matches;
		}
	}
	}
	}
#pragma warning restore 219
}
