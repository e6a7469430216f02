/*
 * Declares the regex-driven match classes for the options of a label override clause, namely its
 * Using clause, Zoom range, Enable switch and Units value. Each ClassGroup pairs a compiled regex
 * with a factory that wraps every match in its Class and shifts the match position by the group's
 * own offset. Each Class lazily builds child ClassGroups from its named-group captures and merges
 * their matches into one array ordered by position. The long lbl_ov pattern repeats the option
 * sub-patterns inline, so the captures of every option in one clause land in the same named
 * groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
    public partial class WorParser
    {
        public partial class lbl_ov_using_Class : MatchClassBase
        {
            /// <summary>
            /// Names the captures this class reads back from GroupCaptures; a name must appear here
            /// and also in the regex, which runs with ExplicitCapture, so only named groups yield
            /// captures.
            /// </summary>
            private static readonly List<String> _classGroups = new List<string>() { "winid", "numi", "num", "name", "nameq" };

            /// <summary>
            /// Built on first use from the "numi" captures only, sorted by Index so the child group
            /// sees them in text order, then cached; the other getters below follow the same
            /// pattern for their own group name.
            /// </summary>
            public numi_ClassGroup numi
            {
                get
                {
                    if (_numi == null)
                        _numi = new numi_ClassGroup(_shift, (from cc in GroupCaptures where cc.Item1 == "numi" select cc.Item2).OrderBy(c=> c.Index).ToArray());
                    return _numi;
                }
            }
            public num_ClassGroup num
            {
                get
                {
                    if (_num == null)
                        _num = new num_ClassGroup(_shift, (from cc in GroupCaptures where cc.Item1 == "num" select cc.Item2).OrderBy(c=> c.Index).ToArray());
                    return _num;
                }
            }
            public name_ClassGroup name
            {
                get
                {
                    if (_name == null)
                        _name = new name_ClassGroup(_shift, (from cc in GroupCaptures where cc.Item1 == "name" select cc.Item2).OrderBy(c=> c.Index).ToArray());
                    return _name;
                }
            }
            public nameq_ClassGroup nameq
            {
                get
                {
                    if (_nameq == null)
                        _nameq = new nameq_ClassGroup(_shift, (from cc in GroupCaptures where cc.Item1 == "nameq" select cc.Item2).OrderBy(c=> c.Index).ToArray());
                    return _nameq;
                }
            }
        }
        public class lbl_ov_zoom_ClassGroup : ClassGroupBase<lbl_ov_zoom_Class>
        {
            /// <summary>
            /// Matches Zoom(min, max) with exactly two numbers; each number tries scientific form
            /// first so "1.5e-3" is not cut short at "1.5", then integer or decimal such as "-12"
            /// or "3.25", then a bare fraction such as ".5".
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<lbl_ov_zoom>Zoom\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\))", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
            protected override Regex rx { get { return _rx; } }
            public lbl_ov_zoom_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
            /// <summary>
            /// The Match position is relative to the text this group scans, so adding _shift makes
            /// it an offset within the outer text.
            /// </summary>
            protected override lbl_ov_zoom_Class CreateClass(int pos, Match m) { return new lbl_ov_zoom_Class(_shift + pos, m); }
        }
        public class lbl_ov_zoom_Class : MatchClassBase
        {
            public lbl_ov_zoom_Class(int pos, Match m) : base(pos, m) { }
            /// <summary>
            /// Both numbers of a Zoom share the one "num" group, so that group holds two captures
            /// in text order.
            /// </summary>
            private static readonly List<String> _classGroups = new List<string>() { "num" };
            public override string ClassName { get { return "lbl_ov_zoom_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }

            private MatchClassBase[] _matches;
            /// <summary>
            /// Cached on first read; ties on position put the longer match first, so an enclosing
            /// capture precedes a nested one that starts at the same offset.
            /// </summary>
            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                        _matches = (from MatchClassBase mc in num
                                orderby mc.Match_Pos, mc.Match_Value.Length descending
                                select mc).ToArray();
                    return _matches;
                }
            }
            private num_ClassGroup _num;
            public num_ClassGroup num
            {
                get
                {
                    if (_num == null)
                        _num = new num_ClassGroup(_shift, (from cc in GroupCaptures where cc.Item1 == "num" select cc.Item2).OrderBy(c=> c.Index).ToArray());
                    return _num;
                }
            }
        }
        public class lbl_ov_enable_ClassGroup : ClassGroupBase<lbl_ov_enable_Class>
        {
            /// <summary>
            /// Accepts "Enable", "Enable On" or "Enable Off"; the trailing \b rejects a longer
            /// word, so "Enabled" gives no match.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<lbl_ov_enable>Enable(\s+(On|Off))?\b)", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
            protected override Regex rx { get { return _rx; } }
            public lbl_ov_enable_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
            protected override lbl_ov_enable_Class CreateClass(int pos, Match m) { return new lbl_ov_enable_Class(_shift + pos, m); }
        }
        public class lbl_ov_enable_Class : MatchClassBase
        {
            public lbl_ov_enable_Class(int pos, Match m) : base(pos, m) { }
            /// <summary>
            /// Empty because the Enable pattern has no named subgroups, so there is nothing to
            /// split into child matches.
            /// </summary>
            private static readonly List<String> _classGroups = new List<string>() { };
            public override string ClassName { get { return "lbl_ov_enable_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }

            private MatchClassBase[] _matches;
            /// <summary>
            /// Always an empty array, since an Enable clause holds no nested values.
            /// </summary>
            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                        _matches = new MatchClassBase[] { };
                    return _matches;
                }
            }
        }
        public class lbl_ov_units_ClassGroup : ClassGroupBase<lbl_ov_units_Class>
        {
            /// <summary>
            /// The unit must be one of the listed quoted codes, and the quotes belong to the du
            /// capture; IgnoreCase lets "CM" match, and "survey ft" needs exactly one space.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<lbl_ov_units>Units\s+(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd""))", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
            protected override Regex rx { get { return _rx; } }
            public lbl_ov_units_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
            protected override lbl_ov_units_Class CreateClass(int pos, Match m) { return new lbl_ov_units_Class(_shift + pos, m); }
        }
        public class lbl_ov_units_Class : MatchClassBase
        {
            public lbl_ov_units_Class(int pos, Match m) : base(pos, m) { }
            /// <summary>
            /// Units has one value, so du holds one capture per match.
            /// </summary>
            private static readonly List<String> _classGroups = new List<string>() { "du" };
            public override string ClassName { get { return "lbl_ov_units_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }

            private MatchClassBase[] _matches;
            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                        _matches = (from MatchClassBase mc in du
                                orderby mc.Match_Pos, mc.Match_Value.Length descending
                                select mc).ToArray();
                    return _matches;
                }
            }
            private du_ClassGroup _du;
            public du_ClassGroup du
            {
                get
                {
                    if (_du == null)
                        _du = new du_ClassGroup(_shift, (from cc in GroupCaptures where cc.Item1 == "du" select cc.Item2).OrderBy(c=> c.Index).ToArray());
                    return _du;
                }
            }
        }
        public class lbl_ov_ClassGroup : ClassGroupBase<lbl_ov_Class>
        {
            /// <summary>
            /// Matches a whole "[Label] Override Add" clause with an optional quoted name, then any
            /// number of options in any order, each after whitespace. Alternatives are tried left
            /// to right, so "Auto Retry" is tried before "Auto". "AutoPosition" fails "Auto" at its
            /// \b and falls through to the AutoPosition branch. The Using branch accepts a window
            /// as a number, WindowID(n) or FrontWindow(). It then needs Layer n followed by All or
            /// by an Override number, name or quoted name. The With and Abbreviate expressions use
            /// balancing groups: depth is pushed on "(", popped on ")", and (?(depth)(?!)) fails if
            /// any stay unclosed, so "Str$(Left$(A,2))" is read as one bracket.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<lbl_ov>(Label\s+)?Override\s+Add\b(\s+""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)"")?(\s+((?<lbl_ov_using>Using(\s+Window\s+(?<winid>(?<numi>\d+)|WindowID\s*\(\s*(?<numi>\d+)\s*\)|FrontWindow\s*\(\s*\)))?\s+Layer\s+(?<numi>\d+)\s+(All\b|Override\s+((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|(?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)"")))|(?<lbl_ov_zoom>Zoom\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\))|(?<lbl_ov_enable>Enable(\s+(On|Off))?\b)|(?<lbl_ov_units>Units\s+(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd""))|(?<lbl_line>Line(\s+(Simple|Arrow|None))?\b)|(?<lbl_position>Position(\s+Center)?(\s+(Above|Below))?(\s+(Left|Right))?\b)|(?<lbl_autoRetry>Auto\s+Retry(\s+(On|Off))?\b)|(?<lbl_fnt>(?<fnt>Font\s*\(\s*(?<fnt_name>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<fnt_style>(?<numi>\d+))\s*,\s*(?<fnt_size>(?<numi>\d+))\s*,\s*(?<fnt_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))(\s*,\s*(?<fnt_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\)))|(?<lbl_pen>(?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\)))|(?<lbl_with>With\s+(?<expr>(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))((?<opr>(\s+(mod|Like|Not\s+Like|And|Or|In|Contains\s+Part|Contains\s+Entire|Contains|Within|Partly\s+Within|Entirely\s+Within|Intersects)\s+|\s*([\.\^\-\+\*\/\\\&]|(<>|<=|>=|<|>|=))\s*))(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\))))*))|(?<lbl_parallel>Parallel(\s+(On|Off))?\b)|(?<lbl_follow>Follow\s+Path\b(\s+BestPosition(\s+(On|Off))?\b)?(\s+Percent\s+Over\s+(?<numi>\d+))?(\s+Fallback(\s+(On|Off))?\b)?)|(?<lbl_auto>Auto(\s+(On|Off))?\b)|(?<lbl_overlap>Overlap(\s+(On|Off))?\b)|(?<lbl_partialSegments>PartialSegments(\s+(On|Off))?\b)|(?<lbl_duplicates>Duplicates(\s+(On|Off))?\b)|(?<lbl_max>Max\b(\s+(?<numi>\d+))?)|(?<lbl_offset>Offset\s+(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))|(?<lbl_labelAlpha>LabelAlpha\s+(?<numi>\d+))|(?<lbl_autoPosition>AutoPosition(\s+(On|Off))?\b)|(?<lbl_autoSizes>AutoSizes\s+((?<numi>\d+)|Default\b))|(?<lbl_autoSizeStep>AutoSizeStep\s+(?<numi>\d+))|(?<lbl_suppressIfNoFit>SuppressIfNoFit(\s+(On|Off))?\b)|(?<lbl_autoCallout>AutoCallout(\s+(On|Off))?\b)|(?<lbl_abbreviation>Abbreviation(\s+(On|Off))?\s+Abbreviate\s+with\s+(?<expr>(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))((?<opr>(\s+(mod|Like|Not\s+Like|And|Or|In|Contains\s+Part|Contains\s+Entire|Contains|Within|Partly\s+Within|Entirely\s+Within|Intersects)\s+|\s*([\.\^\-\+\*\/\\\&]|(<>|<=|>=|<|>|=))\s*))(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\))))*))))*)", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
            protected override Regex rx { get { return _rx; } }
            public lbl_ov_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
            /// <summary>
            /// Same shift rule as the other groups: the Class receives an offset measured from the
            /// start of the outer text.
            /// </summary>
            protected override lbl_ov_Class CreateClass(int pos, Match m) { return new lbl_ov_Class(_shift + pos, m); }
        }
    }
}
