/*
 * Parses number ranges such as "0:100" with regular expressions, together with any Pen, Line,
 * Brush and Symbol clauses that follow them. It also parses a Style Replace switch and a Default
 * clause that carries the same style clauses. Each *_ClassGroup supplies a static compiled regex
 * through rx and turns a Match into its paired *_Class through CreateClass, adding its _shift to
 * the position. Each *_Class builds its child groups lazily from the named captures in
 * GroupCaptures and caches them, so the tree is only built as far as a caller reads. Matches
 * flattens those children into one list in text order.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;

namespace MapMngr
{
	public partial class WorParser
	{
		public partial class shr_from_Class : MatchClassBase
		{
			
			public WorParser.name_ClassGroup name {
				get {
					if (_name == null) {
						// Built on first read and then cached: keeps only the captures tagged
						// "name", sorts them by their index in the text, and hands them to a
						// name_ClassGroup along with this object's _shift.
						_name = new WorParser.name_ClassGroup(_shift, GroupCaptures.Where(cc => (cc.Item1 == "name")).Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _name;
				}
			}
			
			/// <summary>
			/// Names of the sub-groups this class exposes; each entry equals the tag its property
			/// filters GroupCaptures on.
			/// </summary>
			private static readonly List<string> _classGroups = new List<string>(new string[] {
						"name"});
		}
		
		public class shr_range_ClassGroup: ClassGroupBase<WorParser.shr_range_Class>
		{
			
			/// <summary>
			/// Matches two numbers split by a colon with optional whitespace, e.g. "0 : 2.5e-3".
			/// The scientific form is tried first so "2.5e-3" is not cut off at "2.5". Next come
			/// integers and decimals with an optional minus, then a bare leading-dot fraction such
			/// as ".5", which takes no sign. ExplicitCapture keeps the unnamed alternation
			/// parentheses from producing captures, and IgnoreCase also accepts an "E" exponent.
			/// </summary>
			private static readonly Regex _rx = new Regex("(?<shr_range>(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))\\s*:\\s*(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+)))", (RegexOptions.IgnoreCase | (RegexOptions.Multiline | (RegexOptions.ExplicitCapture | RegexOptions.Compiled))));
			
			protected override Regex rx {
				get {
					return _rx;
				}
			}
			
			public shr_range_ClassGroup(int pos, Capture[] cc) : 
					base(pos, cc)
			{
			}
			
			protected override WorParser.shr_range_Class CreateClass(int pos, Match m)
			{
				// The child's position is this group's _shift plus the position received, e.g.
				// _shift 100 and pos 7 give 107.
				return new WorParser.shr_range_Class((_shift + pos), m);
			}
		}
		
		public class shr_range_Class : MatchClassBase
		{
			
			/// <summary>
			/// Cache for Matches, filled on first read.
			/// </summary>
			private MatchClassBase[] _matches;
			
			private num_ClassGroup _num;
			
			public override string ClassName {
				get {
					return "shr_range_Class";
				}
			}
			
			protected override List<string> ClassGroups {
				get {
					return _classGroups;
				}
			}
			
			public override MatchClassBase[] Matches {
				get {
					if (_matches == null) {
						// Sorts children by start position, and when two start together the longer
						// one comes first. For example, lengths 12 and 4 at position 5 put the 12
						// first. Only num children exist here.
						_matches = num.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					}
					return _matches;
				}
			}
			
			public WorParser.num_ClassGroup num {
				get {
					if (_num == null) {
						// Both numbers arrive tagged "num"; sorting by Index puts the number left
						// of the colon first.
						_num = new WorParser.num_ClassGroup(_shift, GroupCaptures.Where(cc => (cc.Item1 == "num")).Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _num;
				}
			}
			
			private static readonly List<string> _classGroups = new List<string>(new string[] {
						"num"});
			
			public shr_range_Class(int pos, Match m) : 
					base(pos, m)
			{
			}
		}
		
		/// <summary>
		/// Recognises a range followed by its drawing styles, returning shr_rangeSt_Class objects.
		/// </summary>
		public class shr_rangeSt_ClassGroup: ClassGroupBase<WorParser.shr_rangeSt_Class>
		{
			
			/// <summary>
			/// After the range, any number of clauses may follow, each after whitespace and in any
			/// order. Pen(width, pattern, color) and Line(width, pattern, color) share a shape, and
			/// Brush(pattern, fore[, back]) has an optional back color. A color is a number, RGB(r,
			/// g, b) or -1. Example: "10:20 Brush(2, 255, 0)" gives range "10:20" and one brush
			/// with pattern 2, fore 255 and back 0. Symbol forms are tried in order: for Symbol(35,
			/// 0, 12, "Arial", 0, 0), sym1 fails at the fourth argument and sym2 matches. sym3
			/// starts with a quoted file name, and quoted strings stay on one line with "" as an
			/// embedded quote.
			/// </summary>
			private static readonly Regex _rx = new Regex("(?<shr_rangeSt>(?<shr_range>(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))\\s*:\\s*(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+)))(\\s+((?<pen>Pen\\s*\\(\\s*(?<pen_width>(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+)))\\s*,\\s*(?<pen_pattern>(?<numi>\\d+))\\s*,\\s*(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b))\\s*\\))|(?<line>Line\\s*\\(\\s*(?<line_width>(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+)))\\s*,\\s*(?<line_pattern>(?<numi>\\d+))\\s*,\\s*(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b))\\s*\\))|(?<brush>Brush\\s*\\(\\s*(?<brush_pattern>(?<numi>\\d+))\\s*,\\s*(?<brush_clr_fore>(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b)))\\s*(,\\s*(?<brush_clr_bck>(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b)))\\s*)?\\))|(?<sym>(?<sym1>Symbol\\s*\\(\\s*(?<sym_shape>(?<numi>\\d+))\\s*,\\s*(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b))\\s*,\\s*(?<sym_size>(?<numi>\\d+))\\s*\\))|(?<sym2>Symbol\\s*\\(\\s*(?<sym_shape>(?<numi>\\d+))\\s*,\\s*(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b))\\s*,\\s*(?<sym_size>(?<numi>\\d+))\\s*,\\s*(?<sym_fntname>(?<str>\"([^\"\\r\\n]|\"\")*\"))\\s*,\\s*(?<sym_fntstl>(?<numi>\\d+))\\s*,\\s*(?<sym_rotation>(?<numi>\\d+))\\s*\\))|(?<sym3>Symbol\\s*\\(\\s*(?<sym_fname>(?<str>\"([^\"\\r\\n]|\"\")*\"))\\s*,\\s*(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b))\\s*,\\s*(?<sym_size>(?<numi>\\d+))\\s*,\\s*(?<sym_style>(?<numi>\\d+))\\s*\\)))))*)", (RegexOptions.IgnoreCase | (RegexOptions.Multiline | (RegexOptions.ExplicitCapture | RegexOptions.Compiled))));
			
			protected override Regex rx {
				get {
					return _rx;
				}
			}
			
			public shr_rangeSt_ClassGroup(int pos, Capture[] cc) : 
					base(pos, cc)
			{
			}
			
			protected override WorParser.shr_rangeSt_Class CreateClass(int pos, Match m)
			{
				return new WorParser.shr_rangeSt_Class((_shift + pos), m);
			}
		}
		
		public class shr_rangeSt_Class : MatchClassBase
		{
			
			private MatchClassBase[] _matches;
			
			private shr_range_ClassGroup _shr_range;
			
			private pen_ClassGroup _pen;
			
			private line_ClassGroup _line;
			
			private brush_ClassGroup _brush;
			
			private sym_ClassGroup _sym;
			
			public override string ClassName {
				get {
					return "shr_rangeSt_Class";
				}
			}
			
			protected override List<string> ClassGroups {
				get {
					return _classGroups;
				}
			}
			
			public override MatchClassBase[] Matches {
				get {
					if (_matches == null) {
						// The range and every style clause are merged and sorted by position, so a
						// caller walking Matches sees them in text order whatever their kind.
						_matches = shr_range.Cast<MatchClassBase>().Concat(pen.Cast<MatchClassBase>()).Concat(line.Cast<MatchClassBase>()).Concat(brush.Cast<MatchClassBase>()).Concat(sym.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					}
					return _matches;
				}
			}
			
			public WorParser.shr_range_ClassGroup shr_range {
				get {
					if (_shr_range == null) {
						// Captures are picked by exact name, so the num, numi and clr captures
						// nested inside the clauses are not collected by any of these properties.
						_shr_range = new WorParser.shr_range_ClassGroup(_shift, GroupCaptures.Where(cc => (cc.Item1 == "shr_range")).Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _shr_range;
				}
			}
			
			public WorParser.pen_ClassGroup pen {
				get {
					if (_pen == null) {
						_pen = new WorParser.pen_ClassGroup(_shift, GroupCaptures.Where(cc => (cc.Item1 == "pen")).Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _pen;
				}
			}
			
			public WorParser.line_ClassGroup line {
				get {
					if (_line == null) {
						_line = new WorParser.line_ClassGroup(_shift, GroupCaptures.Where(cc => (cc.Item1 == "line")).Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _line;
				}
			}
			
			public WorParser.brush_ClassGroup brush {
				get {
					if (_brush == null) {
						_brush = new WorParser.brush_ClassGroup(_shift, GroupCaptures.Where(cc => (cc.Item1 == "brush")).Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _brush;
				}
			}
			
			public WorParser.sym_ClassGroup sym {
				get {
					if (_sym == null) {
						// Only the outer "sym" tag is read, so one group covers all three Symbol
						// forms without separating sym1, sym2 and sym3.
						_sym = new WorParser.sym_ClassGroup(_shift, GroupCaptures.Where(cc => (cc.Item1 == "sym")).Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _sym;
				}
			}
			
			/// <summary>
			/// Same five names as the properties merged into Matches.
			/// </summary>
			private static readonly List<string> _classGroups = new List<string>(new string[] {
						"shr_range",
						"pen",
						"line",
						"brush",
						"sym"});
			
			public shr_rangeSt_Class(int pos, Match m) : 
					base(pos, m)
			{
			}
		}
		
		public class shr_styleReplace_ClassGroup: ClassGroupBase<WorParser.shr_styleReplace_Class>
		{
			
			/// <summary>
			/// Matches "Style Replace" with an optional On or Off. The trailing \b rejects "Style
			/// Replaced". For "Style Replace Onward", " On" is tried first but \b fails before "w",
			/// so the optional part is dropped and only "Style Replace" matches.
			/// </summary>
			private static readonly Regex _rx = new Regex("(?<shr_styleReplace>Style\\s+Replace(\\s+(On|Off))?\\b)", (RegexOptions.IgnoreCase | (RegexOptions.Multiline | (RegexOptions.ExplicitCapture | RegexOptions.Compiled))));
			
			protected override Regex rx {
				get {
					return _rx;
				}
			}
			
			public shr_styleReplace_ClassGroup(int pos, Capture[] cc) : 
					base(pos, cc)
			{
			}
			
			protected override WorParser.shr_styleReplace_Class CreateClass(int pos, Match m)
			{
				return new WorParser.shr_styleReplace_Class((_shift + pos), m);
			}
		}
		
		public class shr_styleReplace_Class : MatchClassBase
		{
			
			private MatchClassBase[] _matches;
			
			public override string ClassName {
				get {
					return "shr_styleReplace_Class";
				}
			}
			
			protected override List<string> ClassGroups {
				get {
					return _classGroups;
				}
			}
			
			public override MatchClassBase[] Matches {
				get {
					if (_matches == null) {
						// The regex has no named group besides its own outer one, so there are no
						// children; the empty array is still cached like in the other classes.
						_matches = new MatchClassBase[0];
					}
					return _matches;
				}
			}
			
			private static readonly List<string> _classGroups = new List<string>(new string[] {
					});
			
			public shr_styleReplace_Class(int pos, Match m) : 
					base(pos, m)
			{
			}
		}
		
		public class shr_default_ClassGroup: ClassGroupBase<WorParser.shr_default_Class>
		{
			
			/// <summary>
			/// Takes the same style clauses as the range form, but after the keyword Default
			/// instead of a range. A bare "Default" with no clauses also matches, because the
			/// clause list may repeat zero times. IgnoreCase accepts "default" and "DEFAULT" as
			/// well.
			/// </summary>
			private static readonly Regex _rx = new Regex("(?<shr_default>Default(\\s+((?<pen>Pen\\s*\\(\\s*(?<pen_width>(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+)))\\s*,\\s*(?<pen_pattern>(?<numi>\\d+))\\s*,\\s*(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b))\\s*\\))|(?<line>Line\\s*\\(\\s*(?<line_width>(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+)))\\s*,\\s*(?<line_pattern>(?<numi>\\d+))\\s*,\\s*(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b))\\s*\\))|(?<brush>Brush\\s*\\(\\s*(?<brush_pattern>(?<numi>\\d+))\\s*,\\s*(?<brush_clr_fore>(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b)))\\s*(,\\s*(?<brush_clr_bck>(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b)))\\s*)?\\))|(?<sym>(?<sym1>Symbol\\s*\\(\\s*(?<sym_shape>(?<numi>\\d+))\\s*,\\s*(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b))\\s*,\\s*(?<sym_size>(?<numi>\\d+))\\s*\\))|(?<sym2>Symbol\\s*\\(\\s*(?<sym_shape>(?<numi>\\d+))\\s*,\\s*(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b))\\s*,\\s*(?<sym_size>(?<numi>\\d+))\\s*,\\s*(?<sym_fntname>(?<str>\"([^\"\\r\\n]|\"\")*\"))\\s*,\\s*(?<sym_fntstl>(?<numi>\\d+))\\s*,\\s*(?<sym_rotation>(?<numi>\\d+))\\s*\\))|(?<sym3>Symbol\\s*\\(\\s*(?<sym_fname>(?<str>\"([^\"\\r\\n]|\"\")*\"))\\s*,\\s*(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b))\\s*,\\s*(?<sym_size>(?<numi>\\d+))\\s*,\\s*(?<sym_style>(?<numi>\\d+))\\s*\\)))))*)", (RegexOptions.IgnoreCase | (RegexOptions.Multiline | (RegexOptions.ExplicitCapture | RegexOptions.Compiled))));
			
			protected override Regex rx {
				get {
					return _rx;
				}
			}
			
			public shr_default_ClassGroup(int pos, Capture[] cc) : 
					base(pos, cc)
			{
			}
			
			protected override WorParser.shr_default_Class CreateClass(int pos, Match m)
			{
				// Same offset rule as the other CreateClass overrides: _shift plus the received
				// position.
				return new WorParser.shr_default_Class((_shift + pos), m);
			}
		}
	}
}
