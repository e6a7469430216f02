/*
 * Wraps regex matches for map clauses in typed objects that are built on demand. The clauses
 * covered are a window id, clipping, preserve, area units, distance units, display mode and
 * redraw. Each *_ClassGroup pairs a compiled pattern with a CreateClass factory that wraps one
 * match in its *_Class and adds the group's _shift to the position it is given. Each *_Class
 * exposes its named sub-groups as child groups, taken from GroupCaptures by name and sorted by
 * text position. Its Matches property flattens those children by position, with longer matches
 * first at the same position, and caches the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;  
namespace MapMngr {
    public partial class WorParser {
        public partial class Map_Class : MatchClassBase
        {
            /// <summary>
            /// Built once on first read and then cached. The map_pen entries of GroupCaptures are
            /// picked by name and sorted by Capture.Index, so repeated captures come in text order.
            /// They are then handed with _shift to a new group. The next four properties follow the
            /// same pattern for their own names. If no capture has the name, the group gets an
            /// empty array.
            /// </summary>
            public map_pen_ClassGroup map_pen {get {if (_map_pen == null) _map_pen = new map_pen_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "map_pen").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _map_pen;}}
            public map_brush_ClassGroup map_brush {get {if (_map_brush == null) _map_brush = new map_brush_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "map_brush").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _map_brush;}}
            public map_priority_ClassGroup map_priority {get {if (_map_priority == null) _map_priority = new map_priority_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "map_priority").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _map_priority;}}
            public map_frname_ClassGroup map_frname {get {if (_map_frname == null) _map_frname = new map_frname_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "map_frname").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _map_frname;}}
            public map_into_ClassGroup map_into {get {if (_map_into == null) _map_into = new map_into_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "map_into").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _map_into;}}
            /// <summary>
            /// Names of the named regex groups this map match exposes as child groups; each
            /// property above selects GroupCaptures by one of these names.
            /// </summary>
            private static readonly List<string> _classGroups = new List<string> {"map_groupLayer", "map_name", "map_position", "map_width", "map_height", "map_dock", "map_pen", "map_brush", "map_priority", "map_frname", "map_into"}; 

        }

        public class sm_window_ClassGroup : ClassGroupBase<sm_window_Class>
        {
            /// <summary>
            /// Each group class supplies its pattern through rx and its match wrapper through
            /// CreateClass, both overrides of ClassGroupBase members.
            /// </summary>
            protected override Regex rx
            {
                get {return _rx;}
            }
            public sm_window_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
            {
            }

            protected override sm_window_Class CreateClass(int pos, Match m)
            {
                // The new match's position is offset by this group's own _shift, so with _shift 40
                // and pos 15 the match records 55.
                return new sm_window_Class(_shift + pos, m);
            }
            /// <summary>
            /// Matches the word Window plus an id written as a bare number, as WindowID(n) or as
            /// FrontWindow(), with any spacing and in any case. For "Window WindowID( 5 )", winid
            /// holds "WindowID( 5 )" and numi holds "5". For "Window FrontWindow()", numi is not
            /// set. ExplicitCapture keeps the unnamed alternation groups out of the captures, so
            /// only sm_window, winid and numi appear.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<sm_window>Window\s+(?<winid>(?<numi>\d+)|WindowID\s*\(\s*(?<numi>\d+)\s*\)|FrontWindow\s*\(\s*\)))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        }
        public class sm_window_Class : MatchClassBase
        {
            private MatchClassBase[] _matches;
            private winid_ClassGroup _winid;
            public sm_window_Class(int pos, Match m) : base(pos, m)
            {
            }
            public override string ClassName
            {
                get {return "sm_window_Class";}
            }
            protected override List<string> ClassGroups
            {
                get {return _classGroups;}
            }
            /// <summary>
            /// Flattens the winid children into one array sorted by Match_Pos, with the longest
            /// Match_Value first at an equal position. For example, two matches at 12 with lengths
            /// 3 and 9 come out as the 9 and then the 3. The array is built once and cached.
            /// </summary>
            public override MatchClassBase[] Matches {get {if (_matches == null) _matches = winid.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray(); return _matches;}}
            private static readonly List<string> _classGroups = new List<string> {"winid"}; 

            /// <summary>
            /// Winid captures come from this match's GroupCaptures, are put in text order and are
            /// passed the same _shift, so child positions follow the same offset as the parent.
            /// </summary>
            public winid_ClassGroup winid {get {if (_winid == null) _winid = new winid_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "winid").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _winid;}}
        }

        public class sm_clipping_ClassGroup : ClassGroupBase<sm_clipping_Class>
        {
            protected override Regex rx
            {
                get {return _rx;}
            }
            public sm_clipping_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
            {
            }

            protected override sm_clipping_Class CreateClass(int pos, Match m)
            {
                return new sm_clipping_Class(_shift + pos, m);
            }
            /// <summary>
            /// Matches the word Clipping, then optionally Object with an expression, an Off or On
            /// switch, and a Using Display PolyObj, Using Display All or Using Overlay clause;
            /// Clipping alone also matches. Operands are quoted strings with doubled quotes, or
            /// runs of word and symbol characters, optionally followed by brackets. Word operators
            /// need whitespace on both sides; symbol operators do not. Bracket nesting is counted
            /// with the depth balancing group, and unbalanced brackets fail. Parentheses inside
            /// quoted strings are not counted. For "Clipping Object Obj1(2) On", expr is "Obj1(2)",
            /// and On goes to the switch because it is not an operator.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<sm_clipping>Clipping\b(\s+Object\s+(?<expr>(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))((?<opr>(\s+(mod|Like|Not\s+Like|And|Or|In|Contains\s+Part|Contains\s+Entire|Contains|Within|Partly\s+Within|Entirely\s+Within|Intersects)\s+|\s*([\.\^\-\+\*\/\\\&]|(<>|<=|>=|<|>|=))\s*))(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\))))*))?(\s+(Off|On)\b)?(\s+Using\s+(Display\s+(PolyObj|All)|Overlay)\b)?)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        }
        public class sm_clipping_Class : MatchClassBase
        {
            private MatchClassBase[] _matches;
            private expr_ClassGroup _expr;
            public sm_clipping_Class(int pos, Match m) : base(pos, m)
            {
            }
            public override string ClassName
            {
                get {return "sm_clipping_Class";}
            }
            protected override List<string> ClassGroups
            {
                get {return _classGroups;}
            }
            /// <summary>
            /// The expr group sits in an optional part that is not repeated, so each clipping match
            /// yields at most one expr child.
            /// </summary>
            public override MatchClassBase[] Matches {get {if (_matches == null) _matches = expr.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray(); return _matches;}}
            private static readonly List<string> _classGroups = new List<string> {"expr"}; 

            public expr_ClassGroup expr {get {if (_expr == null) _expr = new expr_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "expr").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _expr;}}
        }

        public class sm_preserve_ClassGroup : ClassGroupBase<sm_preserve_Class>
        {
            protected override Regex rx
            {
                get {return _rx;}
            }
            public sm_preserve_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
            {
            }

            protected override sm_preserve_Class CreateClass(int pos, Match m)
            {
                return new sm_preserve_Class(_shift + pos, m);
            }
            /// <summary>
            /// The word boundary stops "Preserve Scales" or "Preserve Zoomed" from matching. Scale
            /// versus Zoom is not captured on its own, so the choice shows only in the whole match
            /// text.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<sm_preserve>Preserve\s+(Scale|Zoom)\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        }
        public class sm_preserve_Class : MatchClassBase
        {
            private MatchClassBase[] _matches;
            public sm_preserve_Class(int pos, Match m) : base(pos, m)
            {
            }
            public override string ClassName
            {
                get {return "sm_preserve_Class";}
            }
            protected override List<string> ClassGroups
            {
                get {return _classGroups;}
            }
            /// <summary>
            /// The pattern has no named group besides the whole match, so there are no children and
            /// an empty array is cached.
            /// </summary>
            public override MatchClassBase[] Matches {get {if (_matches == null) _matches = new MatchClassBase[0]; return _matches;}}
            private static readonly List<string> _classGroups = new List<string> {}; 
        }

        public class sm_au_ClassGroup : ClassGroupBase<sm_au_Class>
        {
            protected override Regex rx
            {
                get {return _rx;}
            }
            public sm_au_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
            {
            }

            protected override sm_au_Class CreateClass(int pos, Match m)
            {
                return new sm_au_Class(_shift + pos, m);
            }
            /// <summary>
            /// Each unit must be written inside double quotes, in any case, with exactly one space
            /// where shown, as in Area Units "Sq Km". The au group captures the unit together with
            /// its quotes. An unlisted or unquoted unit gives no match.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<sm_au>Area\s+Units\s+(?<au>""acre""|""hectare""|""perch""|""rood""|""sq\ ch""|""sq\ cm""|""sq\ ft""|""sq\ in""|""sq\ km""|""sq\ li""|""sq\ m""|""sq\ mi""|""sq\ mm""|""sq\ rd""|""sq\ survey\ ft""|""sq\ yd""))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        }
        public class sm_au_Class : MatchClassBase
        {
            private MatchClassBase[] _matches;
            private au_ClassGroup _au;
            public sm_au_Class(int pos, Match m) : base(pos, m)
            {
            }
            public override string ClassName
            {
                get {return "sm_au_Class";}
            }
            protected override List<string> ClassGroups
            {
                get {return _classGroups;}
            }
            public override MatchClassBase[] Matches {get {if (_matches == null) _matches = au.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray(); return _matches;}}
            private static readonly List<string> _classGroups = new List<string> {"au"}; 

            /// <summary>
            /// Holds the quoted unit text; the au group is not repeated, so there is at most one
            /// child per match.
            /// </summary>
            public au_ClassGroup au {get {if (_au == null) _au = new au_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "au").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _au;}}
        }

        public class sm_du_ClassGroup : ClassGroupBase<sm_du_Class>
        {
            protected override Regex rx
            {
                get {return _rx;}
            }
            public sm_du_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
            {
            }

            protected override sm_du_Class CreateClass(int pos, Match m)
            {
                return new sm_du_Class(_shift + pos, m);
            }
            /// <summary>
            /// Same shape as the area-unit pattern. Because each choice ends with its closing
            /// quote, "m" cannot match only the start of "mi" or "mm". For Distance Units "mi", the
            /// "m" choice fails at the quote and "mi" is taken.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<sm_du>Distance\s+Units\s+(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd""))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        }
        public class sm_du_Class : MatchClassBase
        {
            private MatchClassBase[] _matches;
            private du_ClassGroup _du;
            public sm_du_Class(int pos, Match m) : base(pos, m)
            {
            }
            public override string ClassName
            {
                get {return "sm_du_Class";}
            }
            protected override List<string> ClassGroups
            {
                get {return _classGroups;}
            }
            public override MatchClassBase[] Matches {get {if (_matches == null) _matches = du.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray(); return _matches;}}
            private static readonly List<string> _classGroups = new List<string> {"du"}; 

            public du_ClassGroup du {get {if (_du == null) _du = new du_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "du").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()); return _du;}}
        }

        public class sm_display_ClassGroup : ClassGroupBase<sm_display_Class>
        {
            protected override Regex rx
            {
                get {return _rx;}
            }
            public sm_display_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
            {
            }

            protected override sm_display_Class CreateClass(int pos, Match m)
            {
                return new sm_display_Class(_shift + pos, m);
            }
            /// <summary>
            /// Matches Display Scale, Display Scale Cartographic, Display Position or Display Zoom.
            /// The trailing word boundary rejects longer words, so "Display Zoomed" gives no match.
            /// Cartographic is optional and is taken whenever it is present.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<sm_display>Display\s+(Scale(\s+Cartographic)?|Position|Zoom)\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        }
        public class sm_display_Class : MatchClassBase
        {
            private MatchClassBase[] _matches;
            public sm_display_Class(int pos, Match m) : base(pos, m)
            {
            }
            public override string ClassName
            {
                get {return "sm_display_Class";}
            }
            protected override List<string> ClassGroups
            {
                get {return _classGroups;}
            }
            /// <summary>
            /// Like the preserve class, the pattern names no sub-groups, so Matches is always the
            /// cached empty array.
            /// </summary>
            public override MatchClassBase[] Matches {get {if (_matches == null) _matches = new MatchClassBase[0]; return _matches;}}
            private static readonly List<string> _classGroups = new List<string> {}; 
        }

        public partial class sm_redraw_ClassGroup : ClassGroupBase<sm_redraw_Class>
        {
            protected override Regex rx
            {
                get {return _rx;}
            }
            public sm_redraw_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
            {
            }

            /// <summary>
            /// Wraps a redraw match the same way as the other groups, offsetting pos by _shift.
            /// </summary>
            protected override sm_redraw_Class CreateClass(int pos, Match m)
            {
                return new sm_redraw_Class(_shift + pos, m);
            }
        }
    }
}
