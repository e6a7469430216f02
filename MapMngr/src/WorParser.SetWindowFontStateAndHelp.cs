/*
 * Finds the clauses of a window statement (font, enhanced, smoothing, state, front, title, help
 * and printer) in text, using one compiled regex for each kind of clause. Each ClassGroup owns a
 * regex and turns every match into a Class through CreateClass, adding its _shift to the match
 * position. Each Class builds child groups from its own match's named captures on first use and
 * caches them. Its Matches property merges those children by position. Clauses without named
 * sub-groups give an empty Matches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
	public partial class WorParser
	{
		public partial class sw_fnt_ClassGroup : ClassGroupBase<sw_fnt_Class>
		{
			/// <summary>
			/// Matches Font(name, style, size, fore[, back]). The name is a double-quoted string on
			/// one line, where "" stands for a literal quote. A colour is a number (exponent form
			/// allowed), RGB(r,g,b) or -1. Because of ExplicitCapture only named groups capture,
			/// and numi collects style, size and any RGB parts together: Font("Arial", 1, 10,
			/// RGB(255,0,0)) gives the numi captures 1, 10, 255, 0, 0, and fnt_clr_bck stays empty.
			/// </summary>
			static readonly Regex _rx = new Regex(@"(?<sw_fnt>(?<fnt>Font\s*\(\s*(?<fnt_name>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<fnt_style>(?<numi>\d+))\s*,\s*(?<fnt_size>(?<numi>\d+))\s*,\s*(?<fnt_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))(\s*,\s*(?<fnt_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\)))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}

		/// <summary>
		/// Wraps one Font match; its only child group is fnt.
		/// </summary>
		public class sw_fnt_Class : MatchClassBase
		{
			/// <summary>
			/// Built by Matches on first read, then reused.
			/// </summary>
			MatchClassBase[] _matches;
			/// <summary>
			/// Group names this class exposes, returned through ClassGroups.
			/// </summary>
			static readonly List<string> _classGroups = new List<string> { "fnt" };
			fnt_ClassGroup _fnt;
			
			public sw_fnt_Class(Int32 pos, Match m) : base(pos, m) { }
			
			public override string ClassName => nameof(sw_fnt_Class);
			protected override List<string> ClassGroups => _classGroups;
			/// <summary>
			/// Sorts by position, then by descending length, so at a shared start position a
			/// capture that encloses another comes first.
			/// </summary>
			public override MatchClassBase[] Matches =>
				_matches ?? (_matches = fnt.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray());
				
			/// <summary>
			/// GroupCaptures pairs a group name with a capture. Only the fnt pairs are kept,
			/// ordered by Index, and handed on with this class's _shift so child positions use the
			/// same offset.
			/// </summary>
			public fnt_ClassGroup fnt =>
				_fnt ?? (_fnt = new fnt_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "fnt").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()));
		}

		public class sw_enhanced_ClassGroup : ClassGroupBase<sw_enhanced_Class>
		{
			/// <summary>
			/// "Enhanced" alone or followed by On or Off; both "Enhanced" and "Enhanced Off" match.
			/// </summary>
			static readonly Regex _rx = new Regex(@"(?<sw_enhanced>Enhanced(\s+(On|Off|))?\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			protected override Regex rx => _rx;
			public sw_enhanced_ClassGroup(Int32 pos, Capture[] cc) : base(pos, cc) { }
			/// <summary>
			/// The match position is relative to the captured text, so _shift is added to it.
			/// </summary>
			protected override sw_enhanced_Class CreateClass(Int32 pos, Match m) => new sw_enhanced_Class(_shift + pos, m);
		}

		public class sw_enhanced_Class : MatchClassBase
		{
			MatchClassBase[] _matches;
			static readonly List<string> _classGroups = new List<string> { };
			
			public sw_enhanced_Class(Int32 pos, Match m) : base(pos, m) { }
			
			public override string ClassName => nameof(sw_enhanced_Class);
			protected override List<string> ClassGroups => _classGroups;
			/// <summary>
			/// No named sub-groups, so the result is an empty array, cached after the first read.
			/// </summary>
			public override MatchClassBase[] Matches =>
				_matches ?? (_matches = new MatchClassBase[0] );
		}

		public class sw_smooth_ClassGroup : ClassGroupBase<sw_smooth_Class>
		{
			/// <summary>
			/// "Smooth" followed by any number of Vector, Text or Image settings, each with an
			/// optional level, in any order. For example, "Smooth Vector Antialias Text None"
			/// matches as a whole.
			/// </summary>
			static readonly Regex _rx = new Regex(@"(?<sw_smooth>Smooth(\s+(Vector(\s+(None|Antialias))?|Text(\s+(None|Antialias))?|Image(\s+(None|Low|High))?))*\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			protected override Regex rx => _rx;
			public sw_smooth_ClassGroup(Int32 pos, Capture[] cc) : base(pos, cc) { }
			protected override sw_smooth_Class CreateClass(Int32 pos, Match m) => new sw_smooth_Class(_shift + pos, m);
		}

		public class sw_smooth_Class : MatchClassBase
		{
			MatchClassBase[] _matches;
			static readonly List<string> _classGroups = new List<string> { };
			
			public sw_smooth_Class(Int32 pos, Match m) : base(pos, m) { }
			
			public override string ClassName => nameof(sw_smooth_Class);
			protected override List<string> ClassGroups => _classGroups;
			/// <summary>
			/// No child groups, so the result is an empty array.
			/// </summary>
			public override MatchClassBase[] Matches =>
				_matches ?? (_matches = new MatchClassBase[0] );
		}

		public class sw_state_ClassGroup : ClassGroupBase<sw_state_Class>
		{
			/// <summary>
			/// The trailing \b stops a keyword from matching the start of a longer word. In
			/// "Maximum", \b fails after "Max" because "i" follows, so nothing matches there.
			/// Matching ignores case.
			/// </summary>
			static readonly Regex _rx = new Regex(@"(?<sw_state>(Min|Max|Restore|Floating|Docked|Tabbed|AutoHidden)\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			protected override Regex rx => _rx;
			public sw_state_ClassGroup(Int32 pos, Capture[] cc) : base(pos, cc) { }
			protected override sw_state_Class CreateClass(Int32 pos, Match m) => new sw_state_Class(_shift + pos, m);
		}

		public class sw_state_Class : MatchClassBase
		{
			MatchClassBase[] _matches;
			static readonly List<string> _classGroups = new List<string> { };
			
			public sw_state_Class(Int32 pos, Match m) : base(pos, m) { }
			
			public override string ClassName => nameof(sw_state_Class);
			protected override List<string> ClassGroups => _classGroups;
			/// <summary>
			/// No child groups, so the result is an empty array.
			/// </summary>
			public override MatchClassBase[] Matches =>
				_matches ?? (_matches = new MatchClassBase[0] );
		}

		public class sw_front_ClassGroup : ClassGroupBase<sw_front_Class>
		{
			/// <summary>
			/// Matches only the bare keyword Front, ignoring case.
			/// </summary>
			static readonly Regex _rx = new Regex(@"(?<sw_front>Front\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			protected override Regex rx => _rx;
			public sw_front_ClassGroup(Int32 pos, Capture[] cc) : base(pos, cc) { }
			protected override sw_front_Class CreateClass(Int32 pos, Match m) => new sw_front_Class(_shift + pos, m);
		}

		public class sw_front_Class : MatchClassBase
		{
			MatchClassBase[] _matches;
			static readonly List<string> _classGroups = new List<string> { };
			
			public sw_front_Class(Int32 pos, Match m) : base(pos, m) { }
			
			public override string ClassName => nameof(sw_front_Class);
			protected override List<string> ClassGroups => _classGroups;
			/// <summary>
			/// No child groups, so the result is an empty array.
			/// </summary>
			public override MatchClassBase[] Matches =>
				_matches ?? (_matches = new MatchClassBase[0] );
		}

		public class sw_title_ClassGroup : ClassGroupBase<sw_title_Class>
		{
			/// <summary>
			/// Title followed by either a quoted string or Default. Only the quoted form fills str,
			/// and that capture keeps the outer quotes.
			/// </summary>
			static readonly Regex _rx = new Regex(@"(?<sw_title>Title\s+((?<str>""([^""\r\n]|"""")*"")|Default\b))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			protected override Regex rx => _rx;
			public sw_title_ClassGroup(Int32 pos, Capture[] cc) : base(pos, cc) { }
			protected override sw_title_Class CreateClass(Int32 pos, Match m) => new sw_title_Class(_shift + pos, m);
		}

		public class sw_title_Class : MatchClassBase
		{
			MatchClassBase[] _matches;
			/// <summary>
			/// Only str is exposed; a Title Default match yields no child.
			/// </summary>
			static readonly List<string> _classGroups = new List<string> { "str" };
			str_ClassGroup _str;
			
			public sw_title_Class(Int32 pos, Match m) : base(pos, m) { }
			
			public override string ClassName => nameof(sw_title_Class);
			protected override List<string> ClassGroups => _classGroups;
			public override MatchClassBase[] Matches =>
				_matches ?? (_matches = str.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray());
				
			/// <summary>
			/// Collects the str captures of this match in Index order, offset by this class's
			/// _shift.
			/// </summary>
			public str_ClassGroup str =>
				_str ?? (_str = new str_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "str").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()));
		}

		public class sw_help_ClassGroup : ClassGroupBase<sw_help_Class>
		{
			/// <summary>
			/// Help with an optional File path, File Default or Off, then optional Permanent,
			/// Contents, ID n and Show/Hide, in that order. An unquoted path can't contain spaces,
			/// commas or parentheses; a quoted one may hold spaces. For "Help File C:\docs\map.chm
			/// ID 12 Show", path is C:\docs\map.chm and numi is 12.
			/// </summary>
			static readonly Regex _rx = new Regex(@"(?<sw_help>Help(\s+(File\s+(?<path>([a-z]:\\)?((?<fname>[^/:*?""<>|\\,\)\(\s]+)|\\)+|""([a-z]:\\)?((?<fnameq>[^/:*?""<>|\\\r\n]+)|\\)+"")|File\s+Default|Off)(\s+Permanent)?)?(\s+Contents)?(\s+ID\s+(?<numi>\d+))?(\s+(Show|Hide))?\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			protected override Regex rx => _rx;
			public sw_help_ClassGroup(Int32 pos, Capture[] cc) : base(pos, cc) { }
			protected override sw_help_Class CreateClass(Int32 pos, Match m) => new sw_help_Class(_shift + pos, m);
		}

		public class sw_help_Class : MatchClassBase
		{
			MatchClassBase[] _matches;
			/// <summary>
			/// Two child groups, path and numi, which Matches merges.
			/// </summary>
			static readonly List<string> _classGroups = new List<string> { "path", "numi" };
			path_ClassGroup _path;
			numi_ClassGroup _numi;
			
			public sw_help_Class(Int32 pos, Match m) : base(pos, m) { }
			
			public override string ClassName => nameof(sw_help_Class);
			protected override List<string> ClassGroups => _classGroups;
			/// <summary>
			/// Concatenates path and numi captures, then sorts by position and descending length.
			/// </summary>
			public override MatchClassBase[] Matches =>
				_matches ?? (_matches = path.Cast<MatchClassBase>().Concat(numi.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray());
				
			public path_ClassGroup path =>
				_path ?? (_path = new path_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "path").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()));
			public numi_ClassGroup numi =>
				_numi ?? (_numi = new numi_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "numi").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()));
		}

		public class sw_printer_ClassGroup : ClassGroupBase<sw_printer_Class>
		{
			/// <summary>
			/// Printer with an optional Default or Name "..." part, then option clauses repeated in
			/// any order. The num, numi and pu groups can capture many times. For "Printer Copies 2
			/// Margins Left 0.5 Top 1 Units "cm"", numi is 2, num is 0.5 and 1, and pu is "cm" with
			/// its quotes.
			/// </summary>
			static readonly Regex _rx = new Regex(@"(?<sw_printer>Printer(\s+(Default|Name\s+(?<str>""([^""\r\n]|"""")*"")))?(\s+(Orientation(\s+(Portrait|Landscape))|Copies\s+(?<numi>\d+)|Papersize\s+(?<numi>\d+)|Border(\s+(On|Off))?|TrueColor(\s+(On|Off))?|Dither\s+(Halftone|ErrorDiffusion)|Method\s+(Device|Emf|PrintOsbm)|Transparency(\s+(Raster\s+(Device|ROP)|Vector\s+(Device|Internal)))*|Margins(\s+(Left\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|Right\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|Top\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|Bottom\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|Units\s+(?<pu>""cm""|""in""|""mm""|""pt""|""pica"")))*))*\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			protected override Regex rx => _rx;
			public sw_printer_ClassGroup(Int32 pos, Capture[] cc) : base(pos, cc) { }
			protected override sw_printer_Class CreateClass(Int32 pos, Match m) => new sw_printer_Class(_shift + pos, m);
		}

		public partial class sw_printer_Class : MatchClassBase
		{
			MatchClassBase[] _matches;
			str_ClassGroup _str;
			numi_ClassGroup _numi;
			num_ClassGroup _num;
			pu_ClassGroup _pu;
			
			public sw_printer_Class(Int32 pos, Match m) : base(pos, m) { }
			
			public override string ClassName => nameof(sw_printer_Class);
			protected override List<string> ClassGroups => _classGroups;
			/// <summary>
			/// Merges the str, numi, num and pu children into one list, ordered by position and
			/// then by descending length.
			/// </summary>
			public override MatchClassBase[] Matches =>
				_matches ?? (_matches = str.Cast<MatchClassBase>().Concat(numi.Cast<MatchClassBase>()).Concat(num.Cast<MatchClassBase>()).Concat(pu.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray());
				
			/// <summary>
			/// Quoted printer name captures, in Index order, offset by _shift.
			/// </summary>
			public str_ClassGroup str =>
				_str ?? (_str = new str_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "str").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()));
		}
	}
}
