/*
 * Pattern classes for the settings of a label clause in MapBasic text: placement switches, numeric
 * limits, offsets, alpha, auto-sizing, abbreviation and visibility expressions, label overrides
 * with their Using clause, and the Table item of a label object. Each *_ClassGroup holds a static
 * compiled pattern and turns the captures a parent match passes in into *_Class objects by
 * matching each capture's text again; captures that do not match are skipped. A *_Class builds its
 * sub-group collections lazily from the named captures of its own match and merges them into
 * Matches by absolute position, with the longer match first on equal positions. All caches are per
 * instance and are filled on first read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
	public partial class WorParser
	{
		public class lbl_follow_ClassGroup : ClassGroupBase<lbl_follow_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public lbl_follow_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_follow_Class CreateClass(int pos, Match m) { return new lbl_follow_Class(_shift + pos, m); }
			/// <summary>
			/// Follow Path, then optional parts in a fixed order: BestPosition with optional On or
			/// Off, Percent Over with a number, and Fallback with optional On or Off. "Follow Path
			/// Percent Over 80 Fallback" gives numi "80". With the parts out of order, the match
			/// stops before the first misplaced one: "Follow Path Fallback Percent Over 80" matches
			/// only up to Fallback.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_follow>Follow\s+Path\b(\s+BestPosition(\s+(On|Off))?\b)?(\s+Percent\s+Over\s+(?<numi>\d+))?(\s+Fallback(\s+(On|Off))?\b)?)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class lbl_follow_Class : MatchClassBase
		{
			/// <summary>
			/// Filled on the first read of Matches and kept; later reads return the same array.
			/// </summary>
			private MatchClassBase[] _matches;
			private numi_ClassGroup _numi;
			public lbl_follow_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_follow_Class"; } }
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
					// numi has an entry only when Percent Over is written. "Follow Path
					// BestPosition On" leaves it empty, and Matches is then an empty array.
					if (_numi == null)
						_numi = new numi_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "numi").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _numi;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "numi" };
		}
		public class lbl_auto_ClassGroup : ClassGroupBase<lbl_auto_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public lbl_auto_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_auto_Class CreateClass(int pos, Match m) { return new lbl_auto_Class(_shift + pos, m); }
			/// <summary>
			/// The \b matters in the override branch of the label pattern, where this setting
			/// stands before AutoPosition, AutoSizes, AutoSizeStep and AutoCallout. On "AutoSizes"
			/// it fails at the boundary after Auto, and the later branch is tried. On "Auto Retry"
			/// it would take only "Auto" and the next item would fail on "Retry", so Auto Retry has
			/// to be tried before it, as both label alternations do.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_auto>Auto(\s+(On|Off))?\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class lbl_auto_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			public lbl_auto_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_auto_Class"; } }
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
		public class lbl_overlap_ClassGroup : ClassGroupBase<lbl_overlap_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public lbl_overlap_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_overlap_Class CreateClass(int pos, Match m) { return new lbl_overlap_Class(_shift + pos, m); }
			/// <summary>
			/// An On or Off that runs into more letters is given up by backtracking. On "Overlap
			/// Onward", the \b after On fails, the optional part is dropped, and the match is just
			/// "Overlap".
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_overlap>Overlap(\s+(On|Off))?\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class lbl_overlap_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			public lbl_overlap_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_overlap_Class"; } }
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
		public class lbl_partialSegments_ClassGroup : ClassGroupBase<lbl_partialSegments_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public lbl_partialSegments_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_partialSegments_Class CreateClass(int pos, Match m) { return new lbl_partialSegments_Class(_shift + pos, m); }
			/// <summary>
			/// Both "PartialSegments" and "PartialSegments Off" match; the two forms differ only in
			/// Match_Value.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_partialSegments>PartialSegments(\s+(On|Off))?\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class lbl_partialSegments_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			public lbl_partialSegments_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_partialSegments_Class"; } }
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
		public class lbl_duplicates_ClassGroup : ClassGroupBase<lbl_duplicates_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public lbl_duplicates_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_duplicates_Class CreateClass(int pos, Match m) { return new lbl_duplicates_Class(_shift + pos, m); }
			/// <summary>
			/// IgnoreCase lets "DUPLICATES off" match as well. The keyword must be followed by a
			/// non-word character or the end of the text.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_duplicates>Duplicates(\s+(On|Off))?\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class lbl_duplicates_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			public lbl_duplicates_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_duplicates_Class"; } }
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
		public class lbl_max_ClassGroup : ClassGroupBase<lbl_max_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public lbl_max_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_max_Class CreateClass(int pos, Match m) { return new lbl_max_Class(_shift + pos, m); }
			/// <summary>
			/// The \b right after Max keeps "Maximum" from matching. The number is optional, so
			/// "Max" alone matches with an empty numi, and "Max 200" gives numi "200".
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_max>Max\b(\s+(?<numi>\d+))?)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class lbl_max_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private numi_ClassGroup _numi;
			public lbl_max_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_max_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// At most one entry: the optional count, if written.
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
		public class lbl_offset_ClassGroup : ClassGroupBase<lbl_offset_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public lbl_offset_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_offset_Class CreateClass(int pos, Match m) { return new lbl_offset_Class(_shift + pos, m); }
			/// <summary>
			/// num accepts three forms, tried in this order. The first is one digit, a fraction and
			/// an exponent ("2.5e-3"). The second is a signed integer with an optional fraction
			/// ("-12", "3.75"). The third is a bare fraction (".5"). The exponent form comes first,
			/// so "2.5e-3" is not cut to "2.5". With two digits before the point, "Offset 12.5e3"
			/// fits only the second form, and the match ends at "Offset 12.5".
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_offset>Offset\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class lbl_offset_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private num_ClassGroup _num;
			public lbl_offset_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_offset_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					if (_matches == null)
						_matches = num.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public num_ClassGroup num
			{
				get
				{
					if (_num == null)
						_num = new num_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _num;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "num" };
		}
		public class lbl_labelAlpha_ClassGroup : ClassGroupBase<lbl_labelAlpha_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public lbl_labelAlpha_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_labelAlpha_Class CreateClass(int pos, Match m) { return new lbl_labelAlpha_Class(_shift + pos, m); }
			/// <summary>
			/// Digits only: "LabelAlpha 128" gives numi "128", while "LabelAlpha -1" does not
			/// match. No range is checked here, so "LabelAlpha 999" matches too.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_labelAlpha>LabelAlpha\s+(?<numi>\d+))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class lbl_labelAlpha_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private numi_ClassGroup _numi;
			public lbl_labelAlpha_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_labelAlpha_Class"; } }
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
		public class lbl_autoPosition_ClassGroup : ClassGroupBase<lbl_autoPosition_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public lbl_autoPosition_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_autoPosition_Class CreateClass(int pos, Match m) { return new lbl_autoPosition_Class(_shift + pos, m); }
			/// <summary>
			/// Written as one word; "Auto Position" with a space is not this setting. Because
			/// lbl_auto ends in \b, "AutoPosition On" reaches this branch in the override
			/// alternation.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_autoPosition>AutoPosition(\s+(On|Off))?\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class lbl_autoPosition_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			public lbl_autoPosition_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_autoPosition_Class"; } }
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
		public class lbl_autoSizes_ClassGroup : ClassGroupBase<lbl_autoSizes_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public lbl_autoSizes_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_autoSizes_Class CreateClass(int pos, Match m) { return new lbl_autoSizes_Class(_shift + pos, m); }
			/// <summary>
			/// Either a count or the word Default. "AutoSizes 3" gives numi "3"; "AutoSizes
			/// Default" matches with numi empty, so Matches is then empty too.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_autoSizes>AutoSizes\s+((?<numi>\d+)|Default\b))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class lbl_autoSizes_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private numi_ClassGroup _numi;
			public lbl_autoSizes_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_autoSizes_Class"; } }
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
					// Empty when Default was written instead of a number.
					if (_numi == null)
						_numi = new numi_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "numi").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _numi;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "numi" };
		}
		public class lbl_autoSizeStep_ClassGroup : ClassGroupBase<lbl_autoSizeStep_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public lbl_autoSizeStep_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_autoSizeStep_Class CreateClass(int pos, Match m) { return new lbl_autoSizeStep_Class(_shift + pos, m); }
			/// <summary>
			/// The number is required; "AutoSizeStep" with no digits after it fails this pattern.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_autoSizeStep>AutoSizeStep\s+(?<numi>\d+))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class lbl_autoSizeStep_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private numi_ClassGroup _numi;
			public lbl_autoSizeStep_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_autoSizeStep_Class"; } }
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
		public class lbl_suppressIfNoFit_ClassGroup : ClassGroupBase<lbl_suppressIfNoFit_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public lbl_suppressIfNoFit_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_suppressIfNoFit_Class CreateClass(int pos, Match m) { return new lbl_suppressIfNoFit_Class(_shift + pos, m); }
			/// <summary>
			/// SuppressIfNoFit is matched whole: a shorter word such as "Suppress" does not match,
			/// and a longer one such as "SuppressIfNoFits" fails at the \b.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_suppressIfNoFit>SuppressIfNoFit(\s+(On|Off))?\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class lbl_suppressIfNoFit_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			public lbl_suppressIfNoFit_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_suppressIfNoFit_Class"; } }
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
		public class lbl_autoCallout_ClassGroup : ClassGroupBase<lbl_autoCallout_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public lbl_autoCallout_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_autoCallout_Class CreateClass(int pos, Match m) { return new lbl_autoCallout_Class(_shift + pos, m); }
			/// <summary>
			/// Written as one word; "Auto Callout" with a space does not match here.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_autoCallout>AutoCallout(\s+(On|Off))?\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class lbl_autoCallout_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			public lbl_autoCallout_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_autoCallout_Class"; } }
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
		public class lbl_abbreviation_ClassGroup : ClassGroupBase<lbl_abbreviation_Class>
		{
			/// <summary>
			/// Word operators such as And, Like, Contains Part or Within need whitespace on both
			/// sides. Symbol operators and the comparisons may touch their operands. Contains Part
			/// and Contains Entire stand before Contains, and &lt;&gt; and &lt;= before &lt;, so
			/// the longer form is tried first. A dot is both an operand character and an operator,
			/// so "a.b" is one operand.
			/// </summary>
			protected override Regex rx { get { return _rx; } }
			public lbl_abbreviation_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_abbreviation_Class CreateClass(int pos, Match m) { return new lbl_abbreviation_Class(_shift + pos, m); }
			/// <summary>
			/// The keyword, an optional On or Off, and then the words Abbreviate with, followed by
			/// an expression captured whole as expr. The expression is an operand followed by any
			/// number of operator and operand pairs. Each operand may carry a prefix -, + or Not,
			/// and is a quoted string or a run of letters, digits and $%&amp;!@#_~. characters with
			/// an optional balanced bracket after it, or a bracket on its own.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_abbreviation>Abbreviation(\s+(On|Off))?\s+Abbreviate\s+with\s+(?<expr>(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))((?<opr>(\s+(mod|Like|Not\s+Like|And|Or|In|Contains\s+Part|Contains\s+Entire|Contains|Within|Partly\s+Within|Entirely\s+Within|Intersects)\s+|\s*([\.\^\-\+\*\/\\\&]|(<>|<=|>=|<|>|=))\s*))(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\))))*))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class lbl_abbreviation_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private expr_ClassGroup _expr;
			public lbl_abbreviation_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_abbreviation_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// A single expr capture per match, so Matches has one entry.
					if (_matches == null)
						_matches = expr.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public expr_ClassGroup expr
			{
				get
				{
					// For "Abbreviation On Abbreviate with Left$(Name, 3) + ".", expr is
					// Left$(Name, 3) + ".": Left$ is an operand, (Name, 3) its bracket, + a symbol
					// operator and "." a quoted operand.
					if (_expr == null)
						_expr = new expr_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "expr").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _expr;
				}
			}
			/// <summary>
			/// Only expr is listed; the oprd, opr, oprp, str and br captures inside it are not
			/// exposed by this class.
			/// </summary>
			private static readonly List<string> _classGroups = new List<string> { "expr" };
		}
		/// <summary>
		/// Visibility is On, Off or a zoom range with optional distance units; the two range ends are
		/// captured as num.
		/// </summary>
		public class lbl_visibility_ClassGroup : ClassGroupBase<lbl_visibility_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public lbl_visibility_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_visibility_Class CreateClass(int pos, Match m) { return new lbl_visibility_Class(_shift + pos, m); }
			/// <summary>
			/// On and Off carry \b, so "Visibility Only" fails. "Visibility Zoom (0, 25.5) Units
			/// "km"" gives num "0" and "25.5" and du "km" with its quotes. A unit outside the list
			/// leaves the Units part unmatched, and the match ends after the closing bracket.
			/// "survey ft" needs exactly one space, which the escaped space matches.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_visibility>Visibility\s+(On\b|Off\b|Zoom\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\)(\s+Units\s+(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd""))?))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class lbl_visibility_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private num_ClassGroup _num;
			private du_ClassGroup _du;
			public lbl_visibility_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_visibility_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// Both range ends come before the unit, so after sorting the order is num,
					// num, du.
					if (_matches == null)
						_matches = num.Cast<MatchClassBase>().Concat(du.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public num_ClassGroup num
			{
				get
				{
					// The two ends share the name num, so they arrive as two captures of one
					// group, ordered by Index: start, then end.
					if (_num == null)
						_num = new num_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _num;
				}
			}
			public du_ClassGroup du
			{
				get
				{
					if (_du == null)
						_du = new du_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "du").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _du;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "num", "du" };
		}
		/// <summary>
		/// The bare keyword that resets the label settings to their defaults.
		/// </summary>
		public class lbl_default_ClassGroup : ClassGroupBase<lbl_default_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public lbl_default_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_default_Class CreateClass(int pos, Match m) { return new lbl_default_Class(_shift + pos, m); }
			/// <summary>
			/// The \b keeps "Defaults" from matching. In the label pattern, "AutoSizes Default" is
			/// consumed by the AutoSizes branch, so its Default is not taken as this setting.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_default>Default\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class lbl_default_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			public lbl_default_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_default_Class"; } }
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
		public class lbl_ob_table_ClassGroup : ClassGroupBase<lbl_ob_table_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public lbl_ob_table_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_ob_table_Class CreateClass(int pos, Match m) { return new lbl_ob_table_Class(_shift + pos, m); }
			/// <summary>
			/// Table followed by a bare or a quoted table name. The quotes lie outside nameq, so
			/// Table "My Table" captures nameq My Table without them. A bare name stops at the
			/// first dot, so "Table a.b" matches "Table a".
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_ob_table>Table\s+((?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)""))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class lbl_ov_using_ClassGroup : ClassGroupBase<lbl_ov_using_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public lbl_ov_using_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override lbl_ov_using_Class CreateClass(int pos, Match m) { return new lbl_ov_using_Class(_shift + pos, m); }
			/// <summary>
			/// Using, an optional Window part, Layer with a number, and then All or Override with a
			/// number, a bare name or a quoted name. "Using Window 2 Layer 3 Override "Big"" gives
			/// numi "2" and "3" and nameq Big. "Override 5" takes the num branch, because it is
			/// tried before name.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl_ov_using>Using(\s+Window\s+(?<winid>(?<numi>\d+)|WindowID\s*\(\s*(?<numi>\d+)\s*\)|FrontWindow\s*\(\s*\)))?\s+Layer\s+(?<numi>\d+)\s+(All\b|Override\s+((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|(?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)"")))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public partial class lbl_ov_using_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private numi_ClassGroup _numi;
			private num_ClassGroup _num;
			private name_ClassGroup _name;
			private nameq_ClassGroup _nameq;
			public lbl_ov_using_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_ov_using_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// numi collects both the window number and the layer number, in text order. A
					// FrontWindow() window adds no numi, and the winid text itself is not listed.
					if (_matches == null)
						_matches = numi.Cast<MatchClassBase>()
							.Concat(num.Cast<MatchClassBase>())
							.Concat(name.Cast<MatchClassBase>())
							.Concat(nameq.Cast<MatchClassBase>())
							.OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
		}
		/// <summary>
		/// One label override: its optional quoted name and every sub-clause, the label settings
		/// included.
		/// </summary>
		public class lbl_ov_Class : MatchClassBase
		{
			/// <summary>
			/// Cache for the merged sub-matches. Each field below caches one sub-group collection
			/// and stays null until its getter runs.
			/// </summary>
			private MatchClassBase[] _matches;
			private nameq_ClassGroup _nameq;
			private lbl_ov_using_ClassGroup _lbl_ov_using;
			private lbl_ov_zoom_ClassGroup _lbl_ov_zoom;
			private lbl_ov_enable_ClassGroup _lbl_ov_enable;
			private lbl_ov_units_ClassGroup _lbl_ov_units;
			private lbl_line_ClassGroup _lbl_line;
			private lbl_position_ClassGroup _lbl_position;
			private lbl_autoRetry_ClassGroup _lbl_autoRetry;
			private lbl_fnt_ClassGroup _lbl_fnt;
			private lbl_pen_ClassGroup _lbl_pen;
			private lbl_with_ClassGroup _lbl_with;
			private lbl_parallel_ClassGroup _lbl_parallel;
			private lbl_follow_ClassGroup _lbl_follow;
			private lbl_auto_ClassGroup _lbl_auto;
			private lbl_overlap_ClassGroup _lbl_overlap;
			private lbl_partialSegments_ClassGroup _lbl_partialSegments;
			private lbl_duplicates_ClassGroup _lbl_duplicates;
			private lbl_max_ClassGroup _lbl_max;
			private lbl_offset_ClassGroup _lbl_offset;
			private lbl_labelAlpha_ClassGroup _lbl_labelAlpha;
			private lbl_autoPosition_ClassGroup _lbl_autoPosition;
			private lbl_autoSizes_ClassGroup _lbl_autoSizes;
			private lbl_autoSizeStep_ClassGroup _lbl_autoSizeStep;
			private lbl_suppressIfNoFit_ClassGroup _lbl_suppressIfNoFit;
			private lbl_autoCallout_ClassGroup _lbl_autoCallout;
			private lbl_abbreviation_ClassGroup _lbl_abbreviation;
			public lbl_ov_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "lbl_ov_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			/// <summary>
			/// Reading Matches builds every sub-group collection at once, which runs each
			/// sub-group's pattern over its captures.
			/// </summary>
			public override MatchClassBase[] Matches
			{
				get
				{
					// OrderBy is stable, so two matches equal in position and length keep the
					// order of these Concat calls.
					if (_matches == null)
						_matches = nameq.Cast<MatchClassBase>()
							.Concat(lbl_ov_using.Cast<MatchClassBase>())
							.Concat(lbl_ov_zoom.Cast<MatchClassBase>())
							.Concat(lbl_ov_enable.Cast<MatchClassBase>())
							.Concat(lbl_ov_units.Cast<MatchClassBase>())
							.Concat(lbl_line.Cast<MatchClassBase>())
							.Concat(lbl_position.Cast<MatchClassBase>())
							.Concat(lbl_autoRetry.Cast<MatchClassBase>())
							.Concat(lbl_fnt.Cast<MatchClassBase>())
							.Concat(lbl_pen.Cast<MatchClassBase>())
							.Concat(lbl_with.Cast<MatchClassBase>())
							.Concat(lbl_parallel.Cast<MatchClassBase>())
							.Concat(lbl_follow.Cast<MatchClassBase>())
							.Concat(lbl_auto.Cast<MatchClassBase>())
							.Concat(lbl_overlap.Cast<MatchClassBase>())
							.Concat(lbl_partialSegments.Cast<MatchClassBase>())
							.Concat(lbl_duplicates.Cast<MatchClassBase>())
							.Concat(lbl_max.Cast<MatchClassBase>())
							.Concat(lbl_offset.Cast<MatchClassBase>())
							.Concat(lbl_labelAlpha.Cast<MatchClassBase>())
							.Concat(lbl_autoPosition.Cast<MatchClassBase>())
							.Concat(lbl_autoSizes.Cast<MatchClassBase>())
							.Concat(lbl_autoSizeStep.Cast<MatchClassBase>())
							.Concat(lbl_suppressIfNoFit.Cast<MatchClassBase>())
							.Concat(lbl_autoCallout.Cast<MatchClassBase>())
							.Concat(lbl_abbreviation.Cast<MatchClassBase>())
							.OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public nameq_ClassGroup nameq
			{
				get
				{
					// In the override branch of the label pattern, nameq occurs both after
					// Override Add and in the Override part of the Using clause. A match of that
					// branch therefore yields both names here, and the second one also lies inside
					// the lbl_ov_using match.
					if (_nameq == null)
						_nameq = new nameq_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "nameq").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _nameq;
				}
			}
			public lbl_ov_using_ClassGroup lbl_ov_using
			{
				get
				{
					// GroupCaptures pairs each capture with its group name; the filter keeps the
					// lbl_ov_using ones. lbl_ov_using_ClassGroup's pattern repeats the Using
					// branch of the override, so each re-match covers the whole capture.
					if (_lbl_ov_using == null)
						_lbl_ov_using = new lbl_ov_using_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_ov_using").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_ov_using;
				}
			}
			public lbl_ov_zoom_ClassGroup lbl_ov_zoom
			{
				get
				{
					if (_lbl_ov_zoom == null)
						_lbl_ov_zoom = new lbl_ov_zoom_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_ov_zoom").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_ov_zoom;
				}
			}
			public lbl_ov_enable_ClassGroup lbl_ov_enable
			{
				get
				{
					if (_lbl_ov_enable == null)
						_lbl_ov_enable = new lbl_ov_enable_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_ov_enable").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_ov_enable;
				}
			}
			public lbl_ov_units_ClassGroup lbl_ov_units
			{
				get
				{
					if (_lbl_ov_units == null)
						_lbl_ov_units = new lbl_ov_units_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_ov_units").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_ov_units;
				}
			}
			public lbl_line_ClassGroup lbl_line
			{
				get
				{
					// Like every getter here, this walks the captures of all listed groups through
					// GroupCaptures and keeps those named lbl_line. The result is cached, so the
					// walk happens once per group.
					if (_lbl_line == null)
						_lbl_line = new lbl_line_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_line").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_line;
				}
			}
			public lbl_position_ClassGroup lbl_position
			{
				get
				{
					if (_lbl_position == null)
						_lbl_position = new lbl_position_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_position").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_position;
				}
			}
			public lbl_autoRetry_ClassGroup lbl_autoRetry
			{
				get
				{
					if (_lbl_autoRetry == null)
						_lbl_autoRetry = new lbl_autoRetry_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_autoRetry").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_autoRetry;
				}
			}
			public lbl_fnt_ClassGroup lbl_fnt
			{
				get
				{
					// A font's quoted name is captured as str inside the font pattern, not as
					// nameq, so it does not appear in the nameq collection of the override.
					if (_lbl_fnt == null)
						_lbl_fnt = new lbl_fnt_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_fnt").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_fnt;
				}
			}
			public lbl_pen_ClassGroup lbl_pen
			{
				get
				{
					if (_lbl_pen == null)
						_lbl_pen = new lbl_pen_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_pen").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_pen;
				}
			}
			public lbl_with_ClassGroup lbl_with
			{
				get
				{
					if (_lbl_with == null)
						_lbl_with = new lbl_with_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_with").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_with;
				}
			}
			public lbl_parallel_ClassGroup lbl_parallel
			{
				get
				{
					if (_lbl_parallel == null)
						_lbl_parallel = new lbl_parallel_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_parallel").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_parallel;
				}
			}
			public lbl_follow_ClassGroup lbl_follow
			{
				get
				{
					if (_lbl_follow == null)
						_lbl_follow = new lbl_follow_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_follow").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_follow;
				}
			}
			public lbl_auto_ClassGroup lbl_auto
			{
				get
				{
					// A capture here is only the short Auto setting. In the override branch, Auto
					// Retry is tried earlier and lands in lbl_autoRetry, and the \b stops Auto
					// from taking the start of AutoPosition and similar words.
					if (_lbl_auto == null)
						_lbl_auto = new lbl_auto_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_auto").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_auto;
				}
			}
			public lbl_overlap_ClassGroup lbl_overlap
			{
				get
				{
					if (_lbl_overlap == null)
						_lbl_overlap = new lbl_overlap_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_overlap").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_overlap;
				}
			}
			public lbl_partialSegments_ClassGroup lbl_partialSegments
			{
				get
				{
					if (_lbl_partialSegments == null)
						_lbl_partialSegments = new lbl_partialSegments_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_partialSegments").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_partialSegments;
				}
			}
			public lbl_duplicates_ClassGroup lbl_duplicates
			{
				get
				{
					if (_lbl_duplicates == null)
						_lbl_duplicates = new lbl_duplicates_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_duplicates").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_duplicates;
				}
			}
			public lbl_max_ClassGroup lbl_max
			{
				get
				{
					if (_lbl_max == null)
						_lbl_max = new lbl_max_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_max").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_max;
				}
			}
			public lbl_offset_ClassGroup lbl_offset
			{
				get
				{
					if (_lbl_offset == null)
						_lbl_offset = new lbl_offset_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_offset").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_offset;
				}
			}
			public lbl_labelAlpha_ClassGroup lbl_labelAlpha
			{
				get
				{
					if (_lbl_labelAlpha == null)
						_lbl_labelAlpha = new lbl_labelAlpha_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_labelAlpha").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_labelAlpha;
				}
			}
			public lbl_autoPosition_ClassGroup lbl_autoPosition
			{
				get
				{
					if (_lbl_autoPosition == null)
						_lbl_autoPosition = new lbl_autoPosition_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_autoPosition").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_autoPosition;
				}
			}
			public lbl_autoSizes_ClassGroup lbl_autoSizes
			{
				get
				{
					// In the override branch, "AutoSizes Default" is one lbl_autoSizes capture.
					if (_lbl_autoSizes == null)
						_lbl_autoSizes = new lbl_autoSizes_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_autoSizes").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_autoSizes;
				}
			}
			public lbl_autoSizeStep_ClassGroup lbl_autoSizeStep
			{
				get
				{
					if (_lbl_autoSizeStep == null)
						_lbl_autoSizeStep = new lbl_autoSizeStep_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_autoSizeStep").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_autoSizeStep;
				}
			}
			public lbl_suppressIfNoFit_ClassGroup lbl_suppressIfNoFit
			{
				get
				{
					if (_lbl_suppressIfNoFit == null)
						_lbl_suppressIfNoFit = new lbl_suppressIfNoFit_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_suppressIfNoFit").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_suppressIfNoFit;
				}
			}
			public lbl_autoCallout_ClassGroup lbl_autoCallout
			{
				get
				{
					if (_lbl_autoCallout == null)
						_lbl_autoCallout = new lbl_autoCallout_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_autoCallout").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_autoCallout;
				}
			}
			public lbl_abbreviation_ClassGroup lbl_abbreviation
			{
				get
				{
					if (_lbl_abbreviation == null)
						_lbl_abbreviation = new lbl_abbreviation_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_abbreviation").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _lbl_abbreviation;
				}
			}
			/// <summary>
			/// The list follows the override branch of the label pattern: nameq, the Using, Zoom,
			/// Enable and Units clauses, and the plain settings. It has no Visibility or Default
			/// entry, since that branch has no such alternatives.
			/// </summary>
			private static readonly List<string> _classGroups = new List<string> { "nameq", "lbl_ov_using", "lbl_ov_zoom", "lbl_ov_enable", "lbl_ov_units", "lbl_line", "lbl_position", "lbl_autoRetry", "lbl_fnt", "lbl_pen", "lbl_with", "lbl_parallel", "lbl_follow", "lbl_auto", "lbl_overlap", "lbl_partialSegments", "lbl_duplicates", "lbl_max", "lbl_offset", "lbl_labelAlpha", "lbl_autoPosition", "lbl_autoSizes", "lbl_autoSizeStep", "lbl_suppressIfNoFit", "lbl_autoCallout", "lbl_abbreviation" };
		}
		public partial class lbl_parallel_Class : MatchClassBase
		{
			/// <summary>
			/// Parallel takes only an optional On or Off, which has no named group, so this class
			/// has no sub-groups.
			/// </summary>
			public override string ClassName { get { return "lbl_parallel_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// Built once as an empty array; the same instance is returned on later reads.
					if (_matches == null)
						_matches = new MatchClassBase[] { };
					return _matches;
				}
			}
			private static readonly List<string> _classGroups = new List<string>();
		}
		public partial class lbl_ClassGroup
		{
			/// <summary>
			/// A Label clause: the keyword, then its settings in any order. The longer keywords
			/// (AutoCallout, AutoPosition, AutoSizes, AutoSizeStep) come before Auto, and each setting
			/// repeats the pattern of its own class group.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<lbl>Label(\s+((?<lbl_line>Line(\s+(Simple|Arrow|None))?\b)|(?<lbl_position>Position(\s+Center)?(\s+(Above|Below))?(\s+(Left|Right))?\b)|(?<lbl_autoRetry>Auto\s+Retry(\s+(On|Off))?\b)|(?<lbl_fnt>(?<fnt>Font\s*\(\s*(?<fnt_name>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<fnt_style>(?<numi>\d+))\s*,\s*(?<fnt_size>(?<numi>\d+))\s*,\s*(?<fnt_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))(\s*,\s*(?<fnt_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\)))|(?<lbl_pen>(?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\)))|(?<lbl_with>With\s+(?<expr>(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))((?<opr>(\s+(mod|Like|Not\s+Like|And|Or|In|Contains\s+Part|Contains\s+Entire|Contains|Within|Partly\s+Within|Entirely\s+Within|Intersects)\s+|\s*([\.\^\-\+\*\/\\\&]|(<>|<=|>=|<|>|=))\s*))(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\))))*))|(?<lbl_parallel>Parallel(\s+(On|Off))?\b)|(?<lbl_follow>Follow\s+Path\b(\s+BestPosition(\s+(On|Off))?\b)?(\s+Percent\s+Over\s+(?<numi>\d+))?(\s+Fallback(\s+(On|Off))?\b)?)|(?<lbl_visibility>Visibility\s+(On\b|Off\b|Zoom\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\)(\s+Units\s+(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd""))?))|(?<lbl_autoCallout>AutoCallout(\s+(On|Off))?\b)|(?<lbl_autoPosition>AutoPosition(\s+(On|Off))?\b)|(?<lbl_autoSizes>AutoSizes\s+((?<numi>\d+)|Default\b))|(?<lbl_autoSizeStep>AutoSizeStep\s+(?<numi>\d+))|(?<lbl_auto>Auto(\s+(On|Off))?\b)|(?<lbl_overlap>Overlap(\s+(On|Off))?\b)|(?<lbl_partialSegments>PartialSegments(\s+(On|Off))?\b)|(?<lbl_duplicates>Duplicates(\s+(On|Off))?\b)|(?<lbl_max>Max\b(\s+(?<numi>\d+))?)|(?<lbl_offset>Offset\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))|(?<lbl_default>Default\b)|(?<lbl_labelAlpha>LabelAlpha\s+(?<numi>\d+))|(?<lbl_suppressIfNoFit>SuppressIfNoFit(\s+(On|Off))?\b)|(?<lbl_abbreviation>Abbreviation(\s+(On|Off))?\s+Abbreviate\s+with\s+(?<expr>(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))((?<opr>(\s+(mod|Like|Not\s+Like|And|Or|In|Contains\s+Part|Contains\s+Entire|Contains|Within|Partly\s+Within|Entirely\s+Within|Intersects)\s+|\s*([\.\^\-\+\*\/\\\&]|(<>|<=|>=|<|>|=))\s*))(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\))))*))|(?<lbl_ov>(Label\s+)?Override\s+Add\b(\s+""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)"")?(\s+((?<lbl_ov_using>Using(\s+Window\s+(?<winid>(?<numi>\d+)|WindowID\s*\(\s*(?<numi>\d+)\s*\)|FrontWindow\s*\(\s*\)))?\s+Layer\s+(?<numi>\d+)\s+(All\b|Override\s+((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|(?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)"")))|(?<lbl_ov_zoom>Zoom\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\))|(?<lbl_ov_enable>Enable(\s+(On|Off))?\b)|(?<lbl_ov_units>Units\s+(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd""))|(?<lbl_line>Line(\s+(Simple|Arrow|None))?\b)|(?<lbl_position>Position(\s+Center)?(\s+(Above|Below))?(\s+(Left|Right))?\b)|(?<lbl_autoRetry>Auto\s+Retry(\s+(On|Off))?\b)|(?<lbl_fnt>(?<fnt>Font\s*\(\s*(?<fnt_name>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<fnt_style>(?<numi>\d+))\s*,\s*(?<fnt_size>(?<numi>\d+))\s*,\s*(?<fnt_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))(\s*,\s*(?<fnt_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\)))|(?<lbl_pen>(?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\)))|(?<lbl_with>With\s+(?<expr>(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))((?<opr>(\s+(mod|Like|Not\s+Like|And|Or|In|Contains\s+Part|Contains\s+Entire|Contains|Within|Partly\s+Within|Entirely\s+Within|Intersects)\s+|\s*([\.\^\-\+\*\/\\\&]|(<>|<=|>=|<|>|=))\s*))(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\))))*))|(?<lbl_parallel>Parallel(\s+(On|Off))?\b)|(?<lbl_follow>Follow\s+Path\b(\s+BestPosition(\s+(On|Off))?\b)?(\s+Percent\s+Over\s+(?<numi>\d+))?(\s+Fallback(\s+(On|Off))?\b)?)|(?<lbl_auto>Auto(\s+(On|Off))?\b)|(?<lbl_overlap>Overlap(\s+(On|Off))?\b)|(?<lbl_partialSegments>PartialSegments(\s+(On|Off))?\b)|(?<lbl_duplicates>Duplicates(\s+(On|Off))?\b)|(?<lbl_max>Max\b(\s+(?<numi>\d+))?)|(?<lbl_offset>Offset\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))|(?<lbl_labelAlpha>LabelAlpha\s+(?<numi>\d+))|(?<lbl_autoPosition>AutoPosition(\s+(On|Off))?\b)|(?<lbl_autoSizes>AutoSizes\s+((?<numi>\d+)|Default\b))|(?<lbl_autoSizeStep>AutoSizeStep\s+(?<numi>\d+))|(?<lbl_suppressIfNoFit>SuppressIfNoFit(\s+(On|Off))?\b)|(?<lbl_autoCallout>AutoCallout(\s+(On|Off))?\b)|(?<lbl_abbreviation>Abbreviation(\s+(On|Off))?\s+Abbreviate\s+with\s+(?<expr>(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))((?<opr>(\s+(mod|Like|Not\s+Like|And|Or|In|Contains\s+Part|Contains\s+Entire|Contains|Within|Partly\s+Within|Entirely\s+Within|Intersects)\s+|\s*([\.\^\-\+\*\/\\\&]|(<>|<=|>=|<|>|=))\s*))(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\))))*))))*)|(?<lbl_ob>Object\s+(?<numi>\d+)(\s+((?<lbl_ob_table>Table\s+((?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)""))|(?<lbl_ob_visibility>Visibility(\s+(On|Off))?\b)|(?<lbl_ob_anchor>Anchor\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\))|(?<lbl_ob_text>Text\s+(?<str>""([^""\r\n]|"""")*""))|(?<lbl_ob_position>Position(\s+Center)?(\s+(Above|Below))?(\s+(Left|Right))?\b)|(?<lbl_ob_fnt>(?<fnt>Font\s*\(\s*(?<fnt_name>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<fnt_style>(?<numi>\d+))\s*,\s*(?<fnt_size>(?<numi>\d+))\s*,\s*(?<fnt_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))(\s*,\s*(?<fnt_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\)))|(?<lbl_ob_pen>(?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\)))|(?<lbl_ob_line>Line(\s+(Simple|Arrow|None))?\b)|(?<lbl_ob_angle>Angle\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))|(?<lbl_ob_follow>Follow\s+Path\b)|(?<lbl_ob_offset>Offset\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))|(?<lbl_ob_callout>Callout\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\))))*)))*)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
	}
}
