/*
 * Recognizes map window settings in text: a width or height number with an optional unit, a
 * dock-state keyword, a pen, a brush and a priority number. Each *_ClassGroup holds one static
 * compiled regex for its setting and turns each match into the matching *_Class through
 * CreateClass, adding its own _shift to the match position. The position, width, height, pen and
 * brush classes expose named sub-captures (num, pu, pen, brush) as child class groups, built
 * lazily from GroupCaptures and cached on first read. Their Matches property merges those children
 * into one array sorted by start position, with the longer match first on a tie, so an enclosing
 * match comes before the matches nested inside it.
 */
namespace MapMngr
{
	using System;
	using System.Linq;
	using System.Collections.Generic;

	using System.Text.RegularExpressions;

	public partial class WorParser
	{

				public partial class map_position_Class: MatchClassBase
				{
					public override MatchClassBase[] Matches
					{
						get
						{
							if (_matches == null)
							{
								// Built once, on first read, from the num and pu children. Sorting
								// by Match_Pos and then by descending Match_Value length puts
								// captures in text order. When two captures start at the same
								// place, the wider one comes first.
								_matches = this.num.Cast<MatchClassBase>().Concat(this.pu.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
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
								// Keeps only the GroupCaptures entries named "num" and orders them
								// by Index. This class's _shift is passed on, so the child
								// positions use the same offset as this class's own position.
								_num = new num_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
							}
							return _num;
						}
					}

					public pu_ClassGroup pu
					{
						get
						{
							if (_pu == null)
							{
								_pu = new pu_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "pu").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
							}
							return _pu;
						}
					}

					/// <summary>
					/// Names of the child groups this class exposes. The list is static, so every
					/// instance shares it.
					/// </summary>
					private static readonly List<string> _classGroups = new List<string>

					{"num", "pu"};
		
				}
	

		public partial class map_width_ClassGroup: ClassGroupBase<map_width_Class>
		{
			public map_width_ClassGroup(int pos, Capture[] cc): base(pos, cc){}
			protected override Regex rx { get { return _rx; } }
			/// <summary>
			/// The scientific-notation branch of num is tried first. For "Width 1.5e3 Units
			/// \"mm\"", num becomes "1.5e3" and pu becomes "\"mm\"", with the double quotes
			/// included. If the plain-number branch came first, num would stop at "1.5". The Units
			/// part is optional and is skipped for any unit outside the five listed, so the match
			/// then ends after the number.
			/// </summary>
			private static readonly Regex _rx = new Regex(
				@"(?<map_width>Width\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Units\s+(?<pu>""cm""|""in""|""mm""|""pt""|""pica""))?)"
, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			
			/// <summary>
			/// The created class's position is pos plus this group's _shift. The child groups of
			/// the created class receive that same offset.
			/// </summary>
			protected override map_width_Class CreateClass(int pos, Match m)
			{
				return new map_width_Class(this._shift + pos, m);
			}
		}

		public partial class map_width_Class: MatchClassBase
		{
			public map_width_Class(int pos, System.Text.RegularExpressions.Match m): base(pos, m){}
			public override string ClassName { get { return "map_width_Class"; } }
			private MatchClassBase[] _matches;
			protected override List<string> ClassGroups { get { return _classGroups; } }

			public override MatchClassBase[] Matches
			{
				get
				{
					if (_matches == null)
					{
						_matches = this.num.Cast<MatchClassBase>().Concat(this.pu.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					}
					return _matches;
				}
			}
				
			private num_ClassGroup _num = null;
			/// <summary>
			/// Built on first access and cached. On a match with no num capture the group gets an
			/// empty capture array.
			/// </summary>
			public num_ClassGroup num
			{
				get
				{
					if (_num == null)
					{
						_num = new num_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _num;
				}
			}

			private pu_ClassGroup _pu = null;
			public pu_ClassGroup pu
			{
				get
				{
					if (_pu == null)
					{
						// pu holds at most one capture per match, because the Units clause is
						// optional and appears once.
						_pu = new pu_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "pu").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _pu;
				}
			}

			private static readonly List<string> _classGroups = new List<string>
			
			{"num", "pu"};
		
		}

		public partial class map_height_ClassGroup: ClassGroupBase<map_height_Class>
		{
			public map_height_ClassGroup(int pos, Capture[] cc): base(pos, cc){}
			protected override Regex rx { get { return _rx; } }
			/// <summary>
			/// Same shape as the width pattern with the Height keyword. IgnoreCase lets "HEIGHT 4"
			/// match, with num "4" and no pu.
			/// </summary>
			private static readonly Regex _rx = new Regex(
				@"(?<map_height>Height\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))(\s+Units\s+(?<pu>""cm""|""in""|""mm""|""pt""|""pica""))?)"
, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			
			protected override map_height_Class CreateClass(int pos, Match m)
			{
				return new map_height_Class(this._shift + pos, m);
			}
		}

		public partial class map_height_Class: MatchClassBase
		{
			public map_height_Class(int pos, System.Text.RegularExpressions.Match m): base(pos, m){}
			public override string ClassName { get { return "map_height_Class"; } }
			private MatchClassBase[] _matches;
			protected override List<string> ClassGroups { get { return _classGroups; } }

			public override MatchClassBase[] Matches
			{
				get
				{
					if (_matches == null)
					{
						_matches = this.num.Cast<MatchClassBase>().Concat(this.pu.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					}
					return _matches;
				}
			}
				
			private num_ClassGroup _num = null;
			public num_ClassGroup num
			{
				get
				{
					if (_num == null)
					{
						_num = new num_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _num;
				}
			}

			private pu_ClassGroup _pu = null;
			public pu_ClassGroup pu
			{
				get
				{
					if (_pu == null)
					{
						_pu = new pu_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "pu").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _pu;
				}
			}

			private static readonly List<string> _classGroups = new List<string>
			
			{"num", "pu"};
		
		}

		public partial class map_dock_ClassGroup: ClassGroupBase<map_dock_Class>
		{
			public map_dock_ClassGroup(int pos, Capture[] cc): base(pos, cc){}
			protected override Regex rx { get { return _rx; } }
			/// <summary>
			/// The trailing \b makes the keyword end at a word boundary. "Max" matches, but
			/// "Maximized" does not, because a word character follows "Max".
			/// </summary>
			private static readonly Regex _rx = new Regex(
				@"(?<map_dock>(Min|Max|Floating|Docked|Tabbed|AutoHidden)\b)"
, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			
			protected override map_dock_Class CreateClass(int pos, Match m)
			{
				return new map_dock_Class(this._shift + pos, m);
			}
		}

		public partial class map_dock_Class: MatchClassBase
		{
			public map_dock_Class(int pos, System.Text.RegularExpressions.Match m): base(pos, m){}
			public override string ClassName { get { return "map_dock_Class"; } }
			private MatchClassBase[] _matches;
			protected override List<string> ClassGroups { get { return _classGroups; } }

			public override MatchClassBase[] Matches
			{
				get
				{
					if (_matches == null)
					{
						// A dock match has no sub-groups, so an empty array is cached. This keeps
						// Matches non-null.
						_matches = new MatchClassBase[0];
					}
					return _matches;
				}
			}
				private static readonly List<string> _classGroups = new List<string>
			
		
				{
				};

		}

		public partial class map_pen_ClassGroup: ClassGroupBase<map_pen_Class>
		{
			public map_pen_ClassGroup(int pos, Capture[] cc): base(pos, cc){}
			protected override Regex rx { get { return _rx; } }
			/// <summary>
			/// The pattern reads Pen(width, pattern, color), where color is a number, RGB(r, g, b)
			/// or -1. For "Pen (1, 2, RGB(255, 0, 0))", num is "1" and numi collects "2", "255",
			/// "0", "0". ExplicitCapture keeps the unnamed parentheses out of the captures.
			/// </summary>
			private static readonly Regex _rx = new Regex(
				@"(?<map_pen>(?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\)))"
, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			
			protected override map_pen_Class CreateClass(int pos, Match m)
			{
				return new map_pen_Class(this._shift + pos, m);
			}
		}

		public partial class map_pen_Class: MatchClassBase
		{
			public map_pen_Class(int pos, System.Text.RegularExpressions.Match m): base(pos, m){}
			public override string ClassName { get { return "map_pen_Class"; } }
			private MatchClassBase[] _matches;
			protected override List<string> ClassGroups { get { return _classGroups; } }

			public override MatchClassBase[] Matches
			{
				get
				{
					if (_matches == null)
					{
						// Only the pen child is listed. The nested pen group spans the whole
						// Pen(...) text, so a pen match yields one entry here.
						_matches = this.pen.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					}
					return _matches;
				}
			}
								private pen_ClassGroup _pen = null;
			public pen_ClassGroup pen
			{
				get
				{
					if (_pen == null)
					{
						// Selects the GroupCaptures entries named "pen". The width, pattern and
						// color pieces are left to pen_ClassGroup.
						_pen = new pen_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "pen").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _pen;
				}
			}
				private static readonly List<string> _classGroups = new List<string>
			
		
				{
					"pen"
				};

		}

		public partial class map_brush_ClassGroup: ClassGroupBase<map_brush_Class>
		{
			public map_brush_ClassGroup(int pos, Capture[] cc): base(pos, cc){}
			protected override Regex rx { get { return _rx; } }
			/// <summary>
			/// The background color and its comma are optional. "Brush(2, 255)" matches with only
			/// brush_clr_fore, and num is "255". In "Brush(2, 255, RGB(0,0,0))", the background's
			/// three numi captures follow the pattern's numi "2". Both colors also fill the shared
			/// clr group.
			/// </summary>
			private static readonly Regex _rx = new Regex(
				@"(?<map_brush>(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\)))"
, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			
			protected override map_brush_Class CreateClass(int pos, Match m)
			{
				return new map_brush_Class(this._shift + pos, m);
			}
		}

		public partial class map_brush_Class: MatchClassBase
		{
			public map_brush_Class(int pos, System.Text.RegularExpressions.Match m): base(pos, m){}
			public override string ClassName { get { return "map_brush_Class"; } }
			private MatchClassBase[] _matches;
			protected override List<string> ClassGroups { get { return _classGroups; } }

			public override MatchClassBase[] Matches
			{
				get
				{
					if (_matches == null)
					{
						// The whole Brush(...) text is one brush capture, so this array holds one
						// entry per brush match.
						_matches = this.brush.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
					}
					return _matches;
				}
			}
								private brush_ClassGroup _brush = null;
			public brush_ClassGroup brush
			{
				get
				{
					if (_brush == null)
					{
						_brush = new brush_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "brush").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
					}
					return _brush;
				}
			}
				private static readonly List<string> _classGroups = new List<string>
			
		
				{
					"brush"
				};

		}

		public partial class map_priority_ClassGroup: ClassGroupBase<map_priority_Class>
		{
			public map_priority_ClassGroup(int pos, Capture[] cc): base(pos, cc){}
			protected override Regex rx { get { return _rx; } }
			/// <summary>
			/// Requires whitespace after the keyword and unsigned digits only. "Priority 3" gives
			/// numi "3", and "Priority -1" does not match.
			/// </summary>
			private static readonly Regex _rx = new Regex(
				@"(?<map_priority>Priority\s+(?<numi>\d+))"
, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
			
			/// <summary>
			/// Like the other groups, this offsets the match position by _shift.
			/// </summary>
			protected override map_priority_Class CreateClass(int pos, Match m)
			{
				return new map_priority_Class(this._shift + pos, m);
			}
		}

		public partial class map_priority_Class: MatchClassBase
		{
			public map_priority_Class(int pos, System.Text.RegularExpressions.Match m): base(pos, m){}
			public override string ClassName { get { return "map_priority_Class"; } }
			private MatchClassBase[] _matches;
			protected override List<string> ClassGroups { get { return _classGroups; } }

						private numi_ClassGroup _numi = null;

		}
		}
}
