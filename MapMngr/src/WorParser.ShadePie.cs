/*
 * Splits the text of a pie-shade clause into a tree of typed match objects. Each setting has a
 * ClassGroup class, which holds a compiled case-insensitive regex and a factory that wraps each
 * match in the paired Class. A Class turns its named captures (num, pu, pen, brush) into child
 * groups, which it builds the first time they are asked for. It lists those children in Matches,
 * sorted by position with the longest text first at equal positions. The shp_ClassGroup regex
 * repeats every setting pattern, so one match over a whole clause holds the captures of all its
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
namespace MapMngr {
	public partial class WorParser {
		public partial class shp_pie_Class:MatchClassBase {
			/// <summary>
			/// Names the single capture group that this class turns into child objects: the num
			/// captured by "Pie Angle &lt;number&gt;".
			/// </summary>
			private static readonly List<string> _classGroups = new List<string>{"num"};
			public num_ClassGroup num {
				get {
					if(_num==null) {
						// Takes only the captures named "num" and sorts them by Index, so the
						// child group sees them in text order. Passing _shift keeps the child
						// positions on the same offset as this match. The result is built once and
						// cached.
						_num=new num_ClassGroup(_shift,GroupCaptures.Where(cc=>cc.Item1=="num").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());
					}
					return _num;
				}
			}
		}
		public class shp_counter_ClassGroup:ClassGroupBase<shp_counter_Class> {
			/// <summary>
			/// The \b keeps "Counter" from matching the start of a longer word such as "Counters".
			/// ExplicitCapture means the unnamed parentheses in these patterns create no groups, so
			/// only named groups reach GroupCaptures.
			/// </summary>
			private static readonly Regex _rx=new Regex(@"(?<shp_counter>Counter\b)",RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			protected override Regex rx=>_rx;
			public shp_counter_ClassGroup(int pos,Capture[] cc):base(pos,cc) { }
			/// <summary>
			/// Adds this group's _shift to the position handed in before the match is wrapped, so
			/// the new class gets the combined offset.
			/// </summary>
			protected override shp_counter_Class CreateClass(int pos,Match m)=>new shp_counter_Class(_shift+pos,m);
		}
		public class shp_counter_Class:MatchClassBase {
			private MatchClassBase[] _matches;
			public shp_counter_Class(int pos,Match m):base(pos,m) { }
			public override string ClassName =>"shp_counter_Class";
			/// <summary>
			/// The list is empty and Matches below returns an empty array, so a Counter setting has
			/// no child matches.
			/// </summary>
			private static readonly List<string> _classGroups=new List<string>();
			protected override List<string> ClassGroups=>_classGroups;
			public override MatchClassBase[] Matches {
				get {
					if(_matches==null) {
						_matches=new MatchClassBase[]{};
					}
					return _matches;
				}
			}
		}
		public class shp_fixed_ClassGroup:ClassGroupBase<shp_fixed_Class> {
			private static readonly Regex _rx=new Regex(@"(?<shp_fixed>Fixed\b)",RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			protected override Regex rx=>_rx;
			public shp_fixed_ClassGroup(int pos,Capture[] cc):base(pos,cc) { }
			protected override shp_fixed_Class CreateClass(int pos,Match m)=>new shp_fixed_Class(_shift+pos,m);
		}
		public class shp_fixed_Class:MatchClassBase {
			private MatchClassBase[] _matches;
			public shp_fixed_Class(int pos,Match m):base(pos,m) { }
			public override string ClassName =>"shp_fixed_Class";
			private static readonly List<string> _classGroups=new List<string>();
			protected override List<string> ClassGroups=>_classGroups;
			public override MatchClassBase[] Matches {
				get {
					if(_matches==null) {
						_matches=new MatchClassBase[]{};
					}
					return _matches;
				}
			}
		}
		public class shp_maxSize_ClassGroup:ClassGroupBase<shp_maxSize_Class> {
			/// <summary>
			/// A number is scientific (-1.5e-3), an integer or decimal (-12, 3.5), or starts with a
			/// dot (.5). "Vary Size By" is accepted but has no name, so it is not captured. For Max
			/// Size 12 Units "pt" At Value 500, the num captures are 12 and 500, and pu is "pt"
			/// with its quotes.
			/// </summary>
			private static readonly Regex _rx=new Regex(@"(?<shp_maxSize>Max\s+Size\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Units\s+(?<pu>""cm""|""in""|""mm""|""pt""|""pica""))?(\s+At\s+Value\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Vary\s+Size\s+By\s+(""LOG""|""SQRT""|""CONST""))?)?)",RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			protected override Regex rx=>_rx;
			public shp_maxSize_ClassGroup(int pos,Capture[] cc):base(pos,cc) { }
			protected override shp_maxSize_Class CreateClass(int pos,Match m)=>new shp_maxSize_Class(_shift+pos,m);
		}
		public class shp_maxSize_Class:MatchClassBase {
			private MatchClassBase[] _matches;
			public shp_maxSize_Class(int pos,Match m):base(pos,m) { }
			public override string ClassName =>"shp_maxSize_Class";
			private static readonly List<string> _classGroups=new List<string>{"num","pu"};
			protected override List<string> ClassGroups=>_classGroups;
			public override MatchClassBase[] Matches {
				get {
					if(_matches==null) {
						// Merges the num and pu children into one list. In the example above, the
						// order is 12, then "pt", then 500. If two matches start at the same
						// position, the longer one comes first.
						_matches=num.Cast<MatchClassBase>().Concat(pu.Cast<MatchClassBase>()).OrderBy(mc=>mc.Match_Pos).ThenByDescending(mc=>mc.Match_Value.Length).ToArray();
					}
					return _matches;
				}
			}
			private num_ClassGroup _num;
			public num_ClassGroup num {
				get {
					if(_num==null) {
						_num=new num_ClassGroup(_shift,GroupCaptures.Where(cc=>cc.Item1=="num").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());
					}
					return _num;
				}
			}
			private pu_ClassGroup _pu;
			public pu_ClassGroup pu {
				get {
					if(_pu==null) {
						// Built lazily like num. It stays empty when the optional Units part is
						// absent.
						_pu=new pu_ClassGroup(_shift,GroupCaptures.Where(cc=>cc.Item1=="pu").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());
					}
					return _pu;
				}
			}
		}
		public class shp_border_ClassGroup:ClassGroupBase<shp_border_Class> {
			/// <summary>
			/// Pen takes a width, a pattern and a colour. The colour can be a number, RGB(r,g,b) or
			/// -1, for example Border Pen (1, 2, RGB(255,0,0)). The nested width, pattern and
			/// colour groups stay inside the pen capture.
			/// </summary>
			private static readonly Regex _rx=new Regex(@"(?<shp_border>Border\s+(?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\)))",RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			protected override Regex rx=>_rx;
			public shp_border_ClassGroup(int pos,Capture[] cc):base(pos,cc) { }
			protected override shp_border_Class CreateClass(int pos,Match m)=>new shp_border_Class(_shift+pos,m);
		}
		public class shp_border_Class:MatchClassBase {
			private MatchClassBase[] _matches;
			public shp_border_Class(int pos,Match m):base(pos,m) { }
			public override string ClassName =>"shp_border_Class";
			private static readonly List<string> _classGroups=new List<string>{"pen"};
			protected override List<string> ClassGroups=>_classGroups;
			public override MatchClassBase[] Matches {
				get {
					if(_matches==null) {
						// Only pen is a child here, so this list holds at most the one pen capture
						// of the match.
						_matches=pen.Cast<MatchClassBase>().OrderBy(mc=>mc.Match_Pos).ThenByDescending(mc=>mc.Match_Value.Length).ToArray();
					}
					return _matches;
				}
			}
			private pen_ClassGroup _pen;
			public pen_ClassGroup pen {
				get {
					if(_pen==null) {
						// Only the captures named "pen" are handed over. The nested pen_width,
						// pen_pattern, clr, num and numi captures are in this match, but this
						// class builds no group for them.
						_pen=new pen_ClassGroup(_shift,GroupCaptures.Where(cc=>cc.Item1=="pen").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());
					}
					return _pen;
				}
			}
		}
		public class shp_position_ClassGroup:ClassGroupBase<shp_position_Class> {
			/// <summary>
			/// A horizontal keyword may be followed by a vertical one, as in "Position Left Below".
			/// Neither is a named group, so the class gets no children.
			/// </summary>
			private static readonly Regex _rx=new Regex(@"(?<shp_position>Position(\s+(Left|Right|Center))?(\s+(Above|Below|Center))?\b)",RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			protected override Regex rx=>_rx;
			public shp_position_ClassGroup(int pos,Capture[] cc):base(pos,cc) { }
			protected override shp_position_Class CreateClass(int pos,Match m)=>new shp_position_Class(_shift+pos,m);
		}
		public class shp_position_Class:MatchClassBase {
			private MatchClassBase[] _matches;
			public shp_position_Class(int pos,Match m):base(pos,m) { }
			public override string ClassName =>"shp_position_Class";
			private static readonly List<string> _classGroups=new List<string>();
			protected override List<string> ClassGroups=>_classGroups;
			public override MatchClassBase[] Matches {
				get {
					if(_matches==null) {
						_matches=new MatchClassBase[]{};
					}
					return _matches;
				}
			}
		}
		public class shp_style_ClassGroup:ClassGroupBase<shp_style_Class> {
			/// <summary>
			/// The trailing + lets Style take several brushes, each after a comma or whitespace.
			/// For Style Brush(2, 255, 0), Brush(1, RGB(0,0,255)), there are two brush captures.
			/// The first has a background colour and the second has none.
			/// </summary>
			private static readonly Regex _rx=new Regex(@"(?<shp_style>Style((\s*,\s*|\s+)(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\)))+)",RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			protected override Regex rx=>_rx;
			public shp_style_ClassGroup(int pos,Capture[] cc):base(pos,cc) { }
			protected override shp_style_Class CreateClass(int pos,Match m)=>new shp_style_Class(_shift+pos,m);
		}
		public class shp_style_Class:MatchClassBase {
			private MatchClassBase[] _matches;
			public shp_style_Class(int pos,Match m):base(pos,m) { }
			public override string ClassName =>"shp_style_Class";
			private static readonly List<string> _classGroups=new List<string>{"brush"};
			protected override List<string> ClassGroups=>_classGroups;
			public override MatchClassBase[] Matches {
				get {
					if(_matches==null) {
						// All brushes of a repeated Style end up in one child group, in the order
						// they appear in the text.
						_matches=brush.Cast<MatchClassBase>().OrderBy(mc=>mc.Match_Pos).ThenByDescending(mc=>mc.Match_Value.Length).ToArray();
					}
					return _matches;
				}
			}
			private brush_ClassGroup _brush;
			public brush_ClassGroup brush {
				get {
					if(_brush==null) {
						// Every capture of the repeated brush group is collected, not just the
						// last one.
						_brush=new brush_ClassGroup(_shift,GroupCaptures.Where(cc=>cc.Item1=="brush").Select(ss=>ss.Item2).OrderBy(c=>c.Index).ToArray());
					}
					return _brush;
				}
			}
		}
		/// <summary>
		/// The only group here whose regex needs "Pie". For Half Pie Angle 90 Fixed Position Left
		/// Below, it captures shp_half, shp_pie with num 90, shp_fixed and shp_position in one
		/// match.
		/// </summary>
		public class shp_ClassGroup:ClassGroupBase<shp_Class> {
			/// <summary>
			/// Matches a whole pie clause: an optional "Half", then "Pie" with an optional angle, then any
			/// number of settings in any order and with repeats. Each setting alternative repeats
			/// the regex of its own class group, so a change to one of those patterns must be
			/// copied here or the two will accept different text.
			/// </summary>
			private static readonly Regex _rx=new Regex(@"(?<shp>((?<shp_half>Half\b)\s+?)?(?<shp_pie>Pie\b(\s+Angle\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))?)(\s+((?<shp_counter>Counter\b)|(?<shp_fixed>Fixed\b)|(?<shp_maxSize>Max\s+Size\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Units\s+(?<pu>""cm""|""in""|""mm""|""pt""|""pica""))?(\s+At\s+Value\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Vary\s+Size\s+By\s+(""LOG""|""SQRT""|""CONST""))?)?)|(?<shp_border>Border\s+(?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\)))|(?<shp_position>Position(\s+(Left|Right|Center))?(\s+(Above|Below|Center))?\b)|(?<shp_style>Style((\s*,\s*|\s+)(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\)))+)))*)",RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			protected override Regex rx=>_rx;
			public shp_ClassGroup(int pos,Capture[] cc):base(pos,cc) { }
			/// <summary>
			/// Passes the offset on the same way as the setting groups.
			/// </summary>
			protected override shp_Class CreateClass(int pos,Match m)=>new shp_Class(_shift+pos,m);
		}
	}
}
