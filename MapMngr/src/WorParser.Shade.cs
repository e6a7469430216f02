/*
 * Models the shading clauses as regex-backed match classes: ranges, individual values, dot
 * density, graduated symbols, bar and pie charts, the Default part, and the statement-level class
 * that holds them. Each group type carries one pattern built from the same blocks under fixed
 * capture names: a number form, a color given as a number, an RGB triple or -1, and Pen, Line,
 * Brush and three Symbol forms. Each class wraps one match and lazily turns the captures of each
 * name into a child group that inherits its _shift. Matches merges those groups into one array
 * sorted by start index, longer first on ties, and caches it after the first read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
	public partial class WorParser
	{
		/// <summary>
		/// A ranges clause: the Apply, Use, From Variable and Style Replace settings, then the ranges
		/// separated by commas, then an optional Default style.
		/// </summary>
		public class shr_ClassGroup : ClassGroupBase<shr_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public shr_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			/// <summary>
			/// Shifts pos by the group's _shift, so every nested class reports positions in the
			/// frame its parent received.
			/// </summary>
			protected override shr_Class CreateClass(int pos, Match m) { return new shr_Class(_shift + pos, m); }
			/// <summary>
			/// After Ranges come any number of settings: Apply with Color, Size or All; Use with
			/// the same words and optional Line, Brush or Symbol styles; From Variable name Style
			/// Variable name; and Style Replace with optional On or Off. Next comes an optional
			/// comma-separated list of low:high pairs with styles, and last an optional Default
			/// with styles. A number is tried first as one digit, a fraction and an exponent, so
			/// 1.5e3 is taken whole rather than stopping at 1.5. Failing that, it is tried as an
			/// integer or decimal, then as a fraction with a leading dot.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<shr>Ranges(\s+((?<shr_apply>Apply\s+(Color|Size|All)\b)|(?<shr_use>Use\s+(Color|Size|All)\b(\s+((?<line>Line\s*\(\s*(?<line_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<line_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\))|(?<sym>(?<sym1>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*\))|(?<sym2>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_fntname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<sym_fntstl>(?<numi>\d+))\s*,\s*(?<sym_rotation>(?<numi>\d+))\s*\))|(?<sym3>Symbol\s*\(\s*(?<sym_fname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_style>(?<numi>\d+))\s*\)))))*)|(?<shr_from>From\s+Variable\s+(?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)\s+Style\s+Variable\s+(?<name>[^/:*?""<>{}|\\,\.\)\(\s]+))|(?<shr_styleReplace>Style\s+Replace(\s+(On|Off))?\b)))*(\s+(?<shr_rangeSt>(?<shr_range>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*:\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))(\s+((?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<line>Line\s*\(\s*(?<line_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<line_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\))|(?<sym>(?<sym1>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*\))|(?<sym2>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_fntname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<sym_fntstl>(?<numi>\d+))\s*,\s*(?<sym_rotation>(?<numi>\d+))\s*\))|(?<sym3>Symbol\s*\(\s*(?<sym_fname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_style>(?<numi>\d+))\s*\)))))*)(\s*,\s*(?<shr_rangeSt>(?<shr_range>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*:\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))(\s+((?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<line>Line\s*\(\s*(?<line_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<line_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\))|(?<sym>(?<sym1>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*\))|(?<sym2>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_fntname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<sym_fntstl>(?<numi>\d+))\s*,\s*(?<sym_rotation>(?<numi>\d+))\s*\))|(?<sym3>Symbol\s*\(\s*(?<sym_fname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_style>(?<numi>\d+))\s*\)))))*))*)?(\s+(?<shr_default>Default(\s+((?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<line>Line\s*\(\s*(?<line_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<line_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\))|(?<sym>(?<sym1>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*\))|(?<sym2>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_fntname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<sym_fntstl>(?<numi>\d+))\s*,\s*(?<sym_rotation>(?<numi>\d+))\s*\))|(?<sym3>Symbol\s*\(\s*(?<sym_fname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_style>(?<numi>\d+))\s*\)))))*))?)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public partial class shr_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private shr_apply_ClassGroup _shr_apply;
			private shr_use_ClassGroup _shr_use;
			private shr_from_ClassGroup _shr_from;
			private shr_styleReplace_ClassGroup _shr_styleReplace;
			/// <summary>
			/// Each shr_rangeSt capture spans a low:high pair together with the styles written
			/// after it, while the bare pair is the separate shr_range capture. For Ranges Apply
			/// All 0:100 Brush(2, 255), 100:500 Brush(2, 0) Default Brush(1, 0, 0) the pattern
			/// records one shr_apply, two shr_rangeSt and one shr_default.
			/// </summary>
			private shr_rangeSt_ClassGroup _shr_rangeSt;
			private shr_default_ClassGroup _shr_default;
			public shr_Class(int pos, Match m) : base(pos, m) { }
			/// <summary>
			/// Returns the type's name as a fixed literal rather than reading it by reflection, so
			/// renaming the type does not change it.
			/// </summary>
			public override string ClassName { get { return "shr_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// Reading Matches touches all six properties, so the first read builds and
					// caches every child group. The sort then returns settings, ranges and the
					// default in the order written.
					if (_matches == null)
						_matches = shr_apply.Cast<MatchClassBase>()
							.Concat(shr_use.Cast<MatchClassBase>())
							.Concat(shr_from.Cast<MatchClassBase>())
							.Concat(shr_styleReplace.Cast<MatchClassBase>())
							.Concat(shr_rangeSt.Cast<MatchClassBase>())
							.Concat(shr_default.Cast<MatchClassBase>())
							.OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public shr_apply_ClassGroup shr_apply
			{
				get
				{
					// In a Ranges clause Apply must be followed by Color, Size or All, so a bare
					// Apply is not captured as shr_apply.
					if (_shr_apply == null)
						_shr_apply = new shr_apply_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shr_apply").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _shr_apply;
				}
			}
		}
		/// <summary>
		/// An individual values clause: the Apply, Vary and Style Replace settings, then the values with
		/// their styles separated by commas, then an optional Default style.
		/// </summary>
		public class shv_ClassGroup : ClassGroupBase<shv_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public shv_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override shv_Class CreateClass(int pos, Match m) { return new shv_Class(_shift + pos, m); }
			/// <summary>
			/// Values differs from Ranges in four ways: Apply may stand alone, Vary takes Color or
			/// All, there is no Use or From Variable setting, and each entry is one number or one
			/// quoted string instead of a low:high pair. Each shv_val capture holds the value with
			/// its styles. For Values 1 Brush(2, 255), "North" Brush(2, 0) the shv_val captures are
			/// 1 Brush(2, 255) and "North" Brush(2, 0). Within them, 1 is a num capture and "North"
			/// is a str capture with its quotes.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<shv>Values(\s+((?<shv_apply>Apply(\s+(Color|Size|All))?\b)|(?<shv_vary>Vary(\s+(Color|All))?\b)|(?<shv_styleReplace>Style\s+Replace(\s+(On|Off))?\b)))*(\s+(?<shv_val>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|(?<str>""([^""\r\n]|"""")*""))(\s+((?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<line>Line\s*\(\s*(?<line_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<line_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\))|(?<sym>(?<sym1>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*\))|(?<sym2>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_fntname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<sym_fntstl>(?<numi>\d+))\s*,\s*(?<sym_rotation>(?<numi>\d+))\s*\))|(?<sym3>Symbol\s*\(\s*(?<sym_fname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_style>(?<numi>\d+))\s*\)))))*)(\s*,\s*(?<shv_val>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|(?<str>""([^""\r\n]|"""")*""))(\s+((?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<line>Line\s*\(\s*(?<line_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<line_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\))|(?<sym>(?<sym1>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*\))|(?<sym2>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_fntname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<sym_fntstl>(?<numi>\d+))\s*,\s*(?<sym_rotation>(?<numi>\d+))\s*\))|(?<sym3>Symbol\s*\(\s*(?<sym_fname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_style>(?<numi>\d+))\s*\)))))*))*)?(\s+(?<shr_default>Default(\s+((?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<line>Line\s*\(\s*(?<line_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<line_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\))|(?<sym>(?<sym1>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*\))|(?<sym2>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_fntname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<sym_fntstl>(?<numi>\d+))\s*,\s*(?<sym_rotation>(?<numi>\d+))\s*\))|(?<sym3>Symbol\s*\(\s*(?<sym_fname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_style>(?<numi>\d+))\s*\)))))*))?)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class shv_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private shv_apply_ClassGroup _shv_apply;
			private shv_vary_ClassGroup _shv_vary;
			private shv_styleReplace_ClassGroup _shv_styleReplace;
			private shv_val_ClassGroup _shv_val;
			/// <summary>
			/// Typed as the ranges default group because the Values pattern captures its Default
			/// part under the shr_default name.
			/// </summary>
			private shr_default_ClassGroup _shr_default;
			public shv_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "shv_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// Sorting by start index returns settings, values and the Default in the order
					// written, whichever group each came from.
					if (_matches == null)
						_matches = shv_apply.Cast<MatchClassBase>()
							.Concat(shv_vary.Cast<MatchClassBase>())
							.Concat(shv_styleReplace.Cast<MatchClassBase>())
							.Concat(shv_val.Cast<MatchClassBase>())
							.Concat(shr_default.Cast<MatchClassBase>())
							.OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public shv_apply_ClassGroup shv_apply
			{
				get
				{
					// Unlike the Ranges clause, a bare Apply is accepted here, so an entry may be
					// Apply with no word after it.
					if (_shv_apply == null)
						_shv_apply = new shv_apply_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shv_apply").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _shv_apply;
				}
			}
			public shv_vary_ClassGroup shv_vary
			{
				get
				{
					// Vary sits in the repeating settings loop, so Values Vary Color Vary All
					// gives two captures, kept in text order.
					if (_shv_vary == null)
						_shv_vary = new shv_vary_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shv_vary").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _shv_vary;
				}
			}
			public shv_styleReplace_ClassGroup shv_styleReplace
			{
				get
				{
					// Style Replace alone also matches, and the word boundary keeps Replace from
					// matching the start of a longer word.
					if (_shv_styleReplace == null)
						_shv_styleReplace = new shv_styleReplace_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shv_styleReplace").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _shv_styleReplace;
				}
			}
			public shv_val_ClassGroup shv_val
			{
				get
				{
					// Each capture is one value together with the styles written after it, not the
					// bare value; the bare value is the num or str capture inside it.
					if (_shv_val == null)
						_shv_val = new shv_val_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shv_val").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _shv_val;
				}
			}
			public shr_default_ClassGroup shr_default
			{
				get
				{
					if (_shr_default == null)
						_shr_default = new shr_default_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shr_default").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _shr_default;
				}
			}
			/// <summary>
			/// Lists the five child names in the order Matches merges them. The last one is
			/// shr_default because that is the capture name used in the Values pattern.
			/// </summary>
			private static readonly List<string> _classGroups = new List<string> { "shv_apply", "shv_vary", "shv_styleReplace", "shv_val", "shr_default" };
		}
		/// <summary>
		/// A dot density clause: the value of one dot, then optional Color and Size settings.
		/// </summary>
		public class shd_ClassGroup : ClassGroupBase<shd_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public shd_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override shd_Class CreateClass(int pos, Match m) { return new shd_Class(_shift + pos, m); }
			/// <summary>
			/// Density takes one number and an optional second one after a comma. After that comes
			/// any mix of Color and Size settings, repeated in any order. Size takes a number or
			/// the word Large or Small, and Color takes any color form.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<shd>Density\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))?(\s+(Color\s+(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))|Size\s+((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|Large\b|Small\b)))*)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		/// <summary>
		/// For Density 5 Color 255 Size Large, num holds 5 and 255 and clr holds 255, because a
		/// numeric color is captured as both clr and num. With Color RGB(255, 0, 0) the three parts
		/// are integer captures that this class does not expose, so num holds only 5.
		/// </summary>
		public class shd_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private num_ClassGroup _num;
			private clr_ClassGroup _clr;
			public shd_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "shd_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// A numeric color gives a num capture and a clr capture with the same start
					// and length. OrderBy and ThenByDescending are stable, so num, which comes
					// first in the concatenation, stays ahead of clr.
					if (_matches == null)
						_matches = num.Cast<MatchClassBase>().Concat(clr.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public num_ClassGroup num
			{
				get
				{
					// Takes every num capture of the match in text order: the one or two density
					// values, numeric colors and numeric sizes alike.
					if (_num == null)
						_num = new num_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _num;
				}
			}
			public clr_ClassGroup clr
			{
				get
				{
					// Each entry is the whole color text, such as RGB(255, 0, 0) or 255, with one
					// capture per Color setting.
					if (_clr == null)
						_clr = new clr_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "clr").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _clr;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "num", "clr" };
		}
		/// <summary>
		/// A graduated symbols clause: two value:size pairs, then the symbol, the inflect symbol and the
		/// Vary Size By method.
		/// </summary>
		public class shs_ClassGroup : ClassGroupBase<shs_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public shs_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override shs_Class CreateClass(int pos, Match m) { return new shs_Class(_shift + pos, m); }
			/// <summary>
			/// Graduated takes two value:size pairs separated by whitespace, not by a comma. Then
			/// come any number of symbols, each optionally after Inflect, and the Vary Size By
			/// choice of "LOG", "SQRT" or "CONST". Three Symbol forms are tried in order: shape,
			/// color and size; shape, color, size, a quoted string and two integers; and a quoted
			/// string, color, size and one integer. The first form needs the closing bracket right
			/// after size, so a longer list falls through to the second.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<shs>Graduated\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*:\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*:\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+((Inflect\s+)?(?<sym>(?<sym1>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*\))|(?<sym2>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_fntname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<sym_fntstl>(?<numi>\d+))\s*,\s*(?<sym_rotation>(?<numi>\d+))\s*\))|(?<sym3>Symbol\s*\(\s*(?<sym_fname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_style>(?<numi>\d+))\s*\)))|Vary\s+Size\s+By\s+(""LOG""|""SQRT""|""CONST"")))*)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		/// <summary>
		/// For Graduated 0:0 500:24 Symbol(35, 255, 12) Inflect Symbol(35, 0, 12), num holds 0, 0,
		/// 500, 24, 255 and 0, the last two coming from the numeric colors. sym holds both Symbol
		/// texts. Inflect lies outside the sym capture, so only their order tells the two symbols
		/// apart here.
		/// </summary>
		public class shs_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private num_ClassGroup _num;
			private sym_ClassGroup _sym;
			public shs_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "shs_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					if (_matches == null)
						_matches = num.Cast<MatchClassBase>().Concat(sym.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public num_ClassGroup num
			{
				get
				{
					// Numbers inside symbol colors are num captures too. The four pair values are
					// the first four entries only because the pattern places the pairs before any
					// symbol.
					if (_num == null)
						_num = new num_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _num;
				}
			}
			public sym_ClassGroup sym
			{
				get
				{
					// Each entry is one Symbol(...) text, from either a plain symbol or an Inflect
					// symbol.
					if (_sym == null)
						_sym = new sym_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sym").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _sym;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "num", "sym" };
		}
		/// <summary>
		/// A bar chart clause: Bar with its Stacked, Normalized and Multivariate words, then its settings
		/// in any order.
		/// </summary>
		public class shb_ClassGroup : ClassGroupBase<shb_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public shb_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override shb_Class CreateClass(int pos, Match m) { return new shb_Class(_shift + pos, m); }
			/// <summary>
			/// Bar may have Stacked before it and any run of Normalized or Multivariate after it.
			/// Then come settings in any order and count: Max Size, Border with a pen, Frame with a
			/// brush, Width, Position, and Style with one or more brushes. Units accept only the
			/// five quoted words, and the quotes belong to the pu capture.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<shb>(?<shb_bar>(Stacked\s+)?Bar\b(\s+(Normalized|Multivariate)\b)*)(\s+((?<shb_maxSize>Max\s+Size\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Units\s+(?<pu>""cm""|""in""|""mm""|""pt""|""pica""))?(\s+At\s+Value\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Vary\s+Size\s+By\s+(""LOG""|""SQRT""|""CONST""))?)?)|(?<shb_border>Border\s+(?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\)))|(?<shb_frame>Frame\s+(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\)))|(?<shb_width>Width\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Units\s+(?<pu>""cm""|""in""|""mm""|""pt""|""pica""))?)|(?<shb_position>Position(\s+(Left|Right|Center))?(\s+(Above|Below|Center))?\b)|(?<shb_style>Style((\s*,\s*|\s+)(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\)))+)))*)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public partial class shb_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private shb_bar_ClassGroup _shb_bar;
			private shb_maxSize_ClassGroup _shb_maxSize;
			private shb_border_ClassGroup _shb_border;
			private shb_frame_ClassGroup _shb_frame;
			private shb_width_ClassGroup _shb_width;
			private shb_position_ClassGroup _shb_position;
			private shb_style_ClassGroup _shb_style;
			public shb_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "shb_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// shb_bar always has one capture because the pattern requires Bar. Every
					// setting appears as often as written, repeats included, and the sort returns
					// them in text order.
					if (_matches == null)
						_matches = shb_bar.Cast<MatchClassBase>()
							.Concat(shb_maxSize.Cast<MatchClassBase>())
							.Concat(shb_border.Cast<MatchClassBase>())
							.Concat(shb_frame.Cast<MatchClassBase>())
							.Concat(shb_width.Cast<MatchClassBase>())
							.Concat(shb_position.Cast<MatchClassBase>())
							.Concat(shb_style.Cast<MatchClassBase>())
							.OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
		}
		/// <summary>
		/// The bar kind: an optional Stacked, Bar, and the Normalized and Multivariate words.
		/// </summary>
		public class shb_bar_ClassGroup : ClassGroupBase<shb_bar_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public shb_bar_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override shb_bar_Class CreateClass(int pos, Match m) { return new shb_bar_Class(_shift + pos, m); }
			/// <summary>
			/// Same text as the shb_bar part of the clause pattern, so any shb_bar capture taken
			/// there also matches this pattern on its own.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<shb_bar>(Stacked\s+)?Bar\b(\s+(Normalized|Multivariate)\b)*)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class shb_bar_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			public shb_bar_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "shb_bar_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// The bar pattern has no named sub-groups, so Matches is an empty array
					// created on first read.
					if (_matches == null)
						_matches = new MatchClassBase[] { };
					return _matches;
				}
			}
			private static readonly List<string> _classGroups = new List<string>();
		}
		public class shb_maxSize_ClassGroup : ClassGroupBase<shb_maxSize_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public shb_maxSize_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override shb_maxSize_Class CreateClass(int pos, Match m) { return new shb_maxSize_Class(_shift + pos, m); }
			/// <summary>
			/// For Max Size 1 Units "in" At Value 5000 Vary Size By "SQRT" the captures are num 1
			/// and 5000 and pu "in". Vary Size By is accepted only after At Value, and At Value
			/// only after the size.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<shb_maxSize>Max\s+Size\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Units\s+(?<pu>""cm""|""in""|""mm""|""pt""|""pica""))?(\s+At\s+Value\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Vary\s+Size\s+By\s+(""LOG""|""SQRT""|""CONST""))?)?)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class shb_maxSize_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private num_ClassGroup _num;
			private pu_ClassGroup _pu;
			public shb_maxSize_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "shb_maxSize_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// Interleaving num and pu by position returns the size, then its unit, then
					// the At Value number. Without Units, the second entry is the At Value number.
					if (_matches == null)
						_matches = num.Cast<MatchClassBase>().Concat(pu.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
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
			public pu_ClassGroup pu
			{
				get
				{
					// pu entries keep their quotes, such as "in", since the quotes lie inside the
					// pu group.
					if (_pu == null)
						_pu = new pu_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "pu").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _pu;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "num", "pu" };
		}
		public class shb_border_ClassGroup : ClassGroupBase<shb_border_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public shb_border_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override shb_border_Class CreateClass(int pos, Match m) { return new shb_border_Class(_shift + pos, m); }
			/// <summary>
			/// Border takes exactly one Pen(width, pattern, color). The width may be any number
			/// form, while the pattern must be a plain unsigned integer.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<shb_border>Border\s+(?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\)))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class shb_border_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private pen_ClassGroup _pen;
			public shb_border_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "shb_border_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// Only the pen is exposed here; its width, pattern and color are reached
					// through the pen group.
					if (_matches == null)
						_matches = pen.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public pen_ClassGroup pen
			{
				get
				{
					if (_pen == null)
						_pen = new pen_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "pen").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _pen;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "pen" };
		}
		/// <summary>
		/// The brush that fills the frame behind the bars.
		/// </summary>
		public class shb_frame_ClassGroup : ClassGroupBase<shb_frame_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public shb_frame_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override shb_frame_Class CreateClass(int pos, Match m) { return new shb_frame_Class(_shift + pos, m); }
			/// <summary>
			/// The back color is optional: Frame Brush(2, 255) has one clr capture, and Frame
			/// Brush(2, 255, 0) has two, fore before back.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<shb_frame>Frame\s+(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\)))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class shb_frame_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private brush_ClassGroup _brush;
			public shb_frame_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "shb_frame_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					if (_matches == null)
						_matches = brush.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public brush_ClassGroup brush
			{
				get
				{
					// The Frame pattern allows exactly one brush, so this group is built from a
					// single capture.
					if (_brush == null)
						_brush = new brush_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "brush").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _brush;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "brush" };
		}
		/// <summary>
		/// The width of one bar, with optional paper units.
		/// </summary>
		public class shb_width_ClassGroup : ClassGroupBase<shb_width_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public shb_width_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override shb_width_Class CreateClass(int pos, Match m) { return new shb_width_Class(_shift + pos, m); }
			/// <summary>
			/// Width 0.5 Units "cm" gives num 0.5 and pu "cm" with its quotes. Without Units the pu
			/// group is built from no captures.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<shb_width>Width\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Units\s+(?<pu>""cm""|""in""|""mm""|""pt""|""pica""))?)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class shb_width_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private num_ClassGroup _num;
			private pu_ClassGroup _pu;
			public shb_width_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "shb_width_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					if (_matches == null)
						_matches = num.Cast<MatchClassBase>().Concat(pu.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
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
			public pu_ClassGroup pu
			{
				get
				{
					if (_pu == null)
						_pu = new pu_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "pu").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _pu;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "num", "pu" };
		}
		public class shb_position_ClassGroup : ClassGroupBase<shb_position_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public shb_position_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override shb_position_Class CreateClass(int pos, Match m) { return new shb_position_Class(_shift + pos, m); }
			/// <summary>
			/// Both words are optional, so Position alone matches. Center fits either slot, so
			/// Position Center Center fills both, and Position Above skips the first slot.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<shb_position>Position(\s+(Left|Right|Center))?(\s+(Above|Below|Center))?\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class shb_position_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			public shb_position_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "shb_position_Class"; } }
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
		public class shb_style_ClassGroup : ClassGroupBase<shb_style_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public shb_style_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override shb_style_Class CreateClass(int pos, Match m) { return new shb_style_Class(_shift + pos, m); }
			/// <summary>
			/// Each brush may be preceded by a comma or by whitespace, and at least one brush is
			/// required. Style Brush(2, 255), Brush(2, 0) gives two brush captures in text order.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<shb_style>Style((\s*,\s*|\s+)(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\)))+)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public class shb_style_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private brush_ClassGroup _brush;
			public shb_style_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "shb_style_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					if (_matches == null)
						_matches = brush.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public brush_ClassGroup brush
			{
				get
				{
					// Built from one capture per brush written after Style, ordered by start
					// index.
					if (_brush == null)
						_brush = new brush_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "brush").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _brush;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "brush" };
		}
		/// <summary>
		/// Pie with its optional start angle.
		/// </summary>
		public class shp_pie_ClassGroup : ClassGroupBase<shp_pie_Class>
		{
			protected override Regex rx { get { return _rx; } }
			public shp_pie_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
			protected override shp_pie_Class CreateClass(int pos, Match m) { return new shp_pie_Class(_shift + pos, m); }
			/// <summary>
			/// Pie alone matches, and Angle with a number is optional. The word boundary stops Pie
			/// from matching the start of a longer word.
			/// </summary>
			private static readonly Regex _rx = new Regex(@"(?<shp_pie>Pie\b(\s+Angle\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))?)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		}
		public partial class shp_pie_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private num_ClassGroup _num;
			public shp_pie_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "shp_pie_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// Only the Angle number yields a num capture in this pattern, so the merged
					// array draws on at most that one capture.
					if (_matches == null)
						_matches = num.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
		}
		/// <summary>
		/// Wraps one pie chart clause with seven child groups. Each property caches its own group,
		/// and because Matches reads all seven, the first read of Matches builds every one of them.
		/// </summary>
		public class shp_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private shp_pie_ClassGroup _shp_pie;
			private shp_counter_ClassGroup _shp_counter;
			private shp_fixed_ClassGroup _shp_fixed;
			private shp_maxSize_ClassGroup _shp_maxSize;
			private shp_border_ClassGroup _shp_border;
			private shp_position_ClassGroup _shp_position;
			private shp_style_ClassGroup _shp_style;
			public shp_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "shp_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					if (_matches == null)
						_matches = shp_pie.Cast<MatchClassBase>()
							.Concat(shp_counter.Cast<MatchClassBase>())
							.Concat(shp_fixed.Cast<MatchClassBase>())
							.Concat(shp_maxSize.Cast<MatchClassBase>())
							.Concat(shp_border.Cast<MatchClassBase>())
							.Concat(shp_position.Cast<MatchClassBase>())
							.Concat(shp_style.Cast<MatchClassBase>())
							.OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public shp_pie_ClassGroup shp_pie
			{
				get
				{
					// Built from the shp_pie captures, which span Pie and its optional Angle.
					if (_shp_pie == null)
						_shp_pie = new shp_pie_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shp_pie").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _shp_pie;
				}
			}
			public shp_counter_ClassGroup shp_counter
			{
				get
				{
					if (_shp_counter == null)
						_shp_counter = new shp_counter_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shp_counter").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _shp_counter;
				}
			}
			public shp_fixed_ClassGroup shp_fixed
			{
				get
				{
					if (_shp_fixed == null)
						_shp_fixed = new shp_fixed_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shp_fixed").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _shp_fixed;
				}
			}
			public shp_maxSize_ClassGroup shp_maxSize
			{
				get
				{
					if (_shp_maxSize == null)
						_shp_maxSize = new shp_maxSize_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shp_maxSize").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _shp_maxSize;
				}
			}
			public shp_border_ClassGroup shp_border
			{
				get
				{
					if (_shp_border == null)
						_shp_border = new shp_border_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shp_border").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _shp_border;
				}
			}
			public shp_position_ClassGroup shp_position
			{
				get
				{
					if (_shp_position == null)
						_shp_position = new shp_position_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shp_position").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _shp_position;
				}
			}
			public shp_style_ClassGroup shp_style
			{
				get
				{
					if (_shp_style == null)
						_shp_style = new shp_style_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shp_style").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _shp_style;
				}
			}
			/// <summary>
			/// These seven names must equal the capture names the properties filter on, and they
			/// appear in the order Matches merges them.
			/// </summary>
			private static readonly List<string> _classGroups = new List<string> { "shp_pie", "shp_counter", "shp_fixed", "shp_maxSize", "shp_border", "shp_position", "shp_style" };
		}
		/// <summary>
		/// Wraps the Default part of a Ranges or Values clause. Its styles are split by kind into
		/// pen, line, brush and sym, and Matches merges them back in text order. So Default Line(1,
		/// 2, 0) Brush(2, 255) lists the line before the brush.
		/// </summary>
		public class shr_default_Class : MatchClassBase
		{
			private MatchClassBase[] _matches;
			private pen_ClassGroup _pen;
			private line_ClassGroup _line;
			private brush_ClassGroup _brush;
			private sym_ClassGroup _sym;
			public shr_default_Class(int pos, Match m) : base(pos, m) { }
			public override string ClassName { get { return "shr_default_Class"; } }
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					if (_matches == null)
						_matches = pen.Cast<MatchClassBase>()
							.Concat(line.Cast<MatchClassBase>())
							.Concat(brush.Cast<MatchClassBase>())
							.Concat(sym.Cast<MatchClassBase>())
							.OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					return _matches;
				}
			}
			public pen_ClassGroup pen
			{
				get
				{
					// pen, line, brush and sym each collect only their own kind, so a Default with
					// one brush leaves the other three groups empty.
					if (_pen == null)
						_pen = new pen_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "pen").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _pen;
				}
			}
			public line_ClassGroup line
			{
				get
				{
					if (_line == null)
						_line = new line_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "line").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _line;
				}
			}
			public brush_ClassGroup brush
			{
				get
				{
					if (_brush == null)
						_brush = new brush_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "brush").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _brush;
				}
			}
			public sym_ClassGroup sym
			{
				get
				{
					// sym covers all three Symbol forms. Telling them apart needs the sym1, sym2
					// and sym3 captures, which this class does not expose.
					if (_sym == null)
						_sym = new sym_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sym").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _sym;
				}
			}
			private static readonly List<string> _classGroups = new List<string> { "pen", "line", "brush", "sym" };
		}
		public partial class shv_styleReplace_Class : MatchClassBase
		{
			protected override List<string> ClassGroups { get { return _classGroups; } }
			public override MatchClassBase[] Matches
			{
				get
				{
					// Style Replace has no named sub-groups, so Matches is always an empty array
					// and the class group list below is empty.
					if (_matches == null)
						_matches = new MatchClassBase[] { };
					return _matches;
				}
			}
			private static readonly List<string> _classGroups = new List<string>();
		}
		public partial class Shade_Class : MatchClassBase
		{
			/// <summary>
			/// Each property filters the whole Shade match's captures by its own name and caches
			/// the resulting group. A name with no capture in this match yields a group over an
			/// empty array.
			/// </summary>
			public shd_ClassGroup shd
			{
				get
				{
					// Each shd capture is a whole Density clause, which shd_ClassGroup wraps with
					// this class's _shift.
					if (_shd == null)
						_shd = new shd_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shd").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _shd;
				}
			}
			public shs_ClassGroup shs
			{
				get
				{
					if (_shs == null)
						_shs = new shs_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shs").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _shs;
				}
			}
			public shp_ClassGroup shp
			{
				get
				{
					if (_shp == null)
						_shp = new shp_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shp").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _shp;
				}
			}
			public shb_ClassGroup shb
			{
				get
				{
					// An shb capture spans Bar and all its settings, so the bar class can split it
					// further into its setting groups.
					if (_shb == null)
						_shb = new shb_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shb").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _shb;
				}
			}
			public dsgn_ClassGroup dsgn
			{
				get
				{
					if (_dsgn == null)
						_dsgn = new dsgn_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "dsgn").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					return _dsgn;
				}
			}
			/// <summary>
			/// Twelve names; the five properties shown here cover shd, shs, shp, shb and dsgn, and
			/// each name must equal the capture name its property filters on.
			/// </summary>
			private static readonly List<string> _classGroups = new List<string> { "sh_window", "sh_layr", "sh_withMetadata", "sh_with", "sh_ignore", "shr", "shv", "shd", "shs", "shp", "shb", "dsgn" };
		}
	}
}
