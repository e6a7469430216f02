/*
 * Recognises a small keyword-and-value grammar in text with compiled regular expressions: the
 * keywords Apply, Vary and Style Replace, and a value (number or quoted string) followed by Pen,
 * Line, Brush or Symbol clauses. Each *_ClassGroup wraps one regex and turns every match into a
 * *_Class through CreateClass, offsetting the match position by its own _shift. Each *_Class
 * builds its child groups lazily, on first access, from its named captures, and caches them.
 * Matches then flattens those children into one list in text order. Nothing is parsed until a
 * property is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Text.RegularExpressions;
using DevExpress.XtraBars.Alerter;

namespace MapMngr
{
    public partial class WorParser
    {
        public partial class shr_Class : MatchClassBase
        {
            /// <summary>
            /// Built on first read from the captures named shr_use, sorted by Index so children
            /// keep text order, then cached in _shr_use. The four properties below follow the same
            /// pattern, each for its own capture name.
            /// </summary>
            public shr_use_ClassGroup shr_use
            {
                get
                {
                    if (_shr_use == null)
                    {
                        _shr_use = new shr_use_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shr_use").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _shr_use;
                }
            }
            public shr_from_ClassGroup shr_from
            {
                get
                {
                    if (_shr_from == null)
                    {
                        _shr_from = new shr_from_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shr_from").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _shr_from;
                }
            }
            public shr_rangeSt_ClassGroup shr_rangeSt
            {
                get
                {
                    if (_shr_rangeSt == null)
                    {
                        _shr_rangeSt = new shr_rangeSt_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shr_rangeSt").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _shr_rangeSt;
                }
            }
            public shr_styleReplace_ClassGroup shr_styleReplace
            {
                get
                {
                    if (_shr_styleReplace == null)
                    {
                        _shr_styleReplace = new shr_styleReplace_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shr_styleReplace").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _shr_styleReplace;
                }
            }
            public shr_default_ClassGroup shr_default
            {
                get
                {
                    if (_shr_default == null)
                    {
                        _shr_default = new shr_default_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "shr_default").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _shr_default;
                }
            }
            /// <summary>
            /// Group names tied to shr_Class. Each lazily built property above filters
            /// GroupCaptures by one of these names.
            /// </summary>
            static readonly List<string> _classGroups = new List<string>() { "shr_apply", "shr_use", "shr_from", "shr_rangeSt", "shr_styleReplace", "shr_default" };
        }
        /// <summary>
        /// Matches the Apply keyword. Case is ignored, so "apply color" matches too.
        /// </summary>
        public class shv_apply_ClassGroup : ClassGroupBase<shv_apply_Class>
        {
            protected override Regex rx { get { return _rx; } }
            public shv_apply_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
            {
            }

            protected override shv_apply_Class CreateClass(int pos, Match m)
            {
                // The new class gets pos shifted by _shift, the same offset the child groups of a
                // class receive.
                return new shv_apply_Class(_shift + pos, m);
            }

            /// <summary>
            /// The trailing \b stops a keyword from matching inside a longer word. For "Apply
            /// Colors" the optional part first takes " Color", then \b fails before "s". The regex
            /// backtracks and matches only "Apply". "Applyx" does not match at all.
            /// </summary>
            static readonly Regex _rx = new Regex(@"(?<shv_apply>Apply(\s+(Color|Size|All))?\b)", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.Multiline | RegexOptions.IgnoreCase);
        }
        public class shv_apply_Class : MatchClassBase
        {
            private MatchClassBase[] _matches = null;
            public shv_apply_Class(int pos, Match m) : base(pos, m)
            {
            }

            public override string ClassName => "shv_apply_Class";
            protected override List<string> ClassGroups => _classGroups;

            /// <summary>
            /// Apply has no named subgroups, so Matches is an empty array, created once and reused.
            /// </summary>
            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                    {
                        _matches = new MatchClassBase[0];
                    }
                    return _matches;
                }
            }
            static readonly List<string> _classGroups = new List<string>() { };
        }
        /// <summary>
        /// Matches a value followed by zero or more style clauses, each preceded by whitespace.
        /// </summary>
        public class shv_val_ClassGroup : ClassGroupBase<shv_val_Class>
        {
            protected override Regex rx { get { return _rx; } }
            public shv_val_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
            {
            }

            protected override shv_val_Class CreateClass(int pos, Match m)
            {
                return new shv_val_Class(_shift + pos, m);
            }

            /// <summary>
            /// ExplicitCapture keeps only named groups, so the unnamed parentheses create no
            /// captures. A number tries the exponent form first, so "1.5e-3" is read whole rather
            /// than as "1.5". That form needs exactly one digit before the point. A colour is a
            /// number, RGB(r,g,b) with numi parts, or -1. Strings allow doubled quotes but no line
            /// breaks. Brush takes a fore colour and an optional back colour. Symbol is tried as
            /// shape/colour/size first. If a comma follows the size, that branch fails and the
            /// six-argument form is tried. The third form starts with a quoted name.
            /// </summary>
            static readonly Regex _rx = new Regex(@"(?<shv_val>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|(?<str>""([^""\r\n]|"""")*""))(\s+((?<pen>Pen\s*\(\s*(?<pen_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<pen_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<line>Line\s*\(\s*(?<line_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<line_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\))|(?<sym>(?<sym1>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*\))|(?<sym2>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_fntname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<sym_fntstl>(?<numi>\d+))\s*,\s*(?<sym_rotation>(?<numi>\d+))\s*\))|(?<sym3>Symbol\s*\(\s*(?<sym_fname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_style>(?<numi>\d+))\s*\)))))*)", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.Multiline | RegexOptions.IgnoreCase);
        }
        public class shv_val_Class : MatchClassBase
        {
            private MatchClassBase[] _matches = null;
            private num_ClassGroup _num;
            private str_ClassGroup _str;
            private pen_ClassGroup _pen;
            private line_ClassGroup _line;
            private brush_ClassGroup _brush;
            private sym_ClassGroup _sym;
            public shv_val_Class(int pos, Match m) : base(pos, m)
            {
            }

            public override string ClassName => "shv_val_Class";
            protected override List<string> ClassGroups => _classGroups;

            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                    {
                        // Merges all child groups and sorts them by Match_Pos. At equal positions
                        // the longer match comes first, so an enclosing clause precedes anything
                        // nested at the same start. For "5 Pen(1, 2, 255)" the order is num "5",
                        // pen, num "1", num "255". The pattern 2 is a numi capture, so it is not
                        // included.
                        _matches = num.Cast<MatchClassBase>().Concat(str.Cast<MatchClassBase>()).Concat(pen.Cast<MatchClassBase>()).Concat(line.Cast<MatchClassBase>()).Concat(brush.Cast<MatchClassBase>()).Concat(sym.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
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
                        // The num group also occurs inside pen, line, brush and symbol clauses.
                        // This group therefore holds every num capture in the value, not only the
                        // leading one.
                        _num = new num_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _num;
                }
            }
            public str_ClassGroup str
            {
                get
                {
                    if (_str == null)
                    {
                        _str = new str_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "str").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _str;
                }
            }
            public pen_ClassGroup pen
            {
                get
                {
                    if (_pen == null)
                    {
                        _pen = new pen_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "pen").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _pen;
                }
            }
            public line_ClassGroup line
            {
                get
                {
                    if (_line == null)
                    {
                        _line = new line_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "line").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _line;
                }
            }
            public brush_ClassGroup brush
            {
                get
                {
                    if (_brush == null)
                    {
                        _brush = new brush_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "brush").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _brush;
                }
            }
            public sym_ClassGroup sym
            {
                get
                {
                    if (_sym == null)
                    {
                        _sym = new sym_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sym").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _sym;
                }
            }
            /// <summary>
            /// Capture names that Matches combines, one per child group property above. numi, clr
            /// and the clause-part names are not among them.
            /// </summary>
            static readonly List<string> _classGroups = new List<string>() { "num", "str", "pen", "line", "brush", "sym" };
        }
        public class shv_vary_ClassGroup : ClassGroupBase<shv_vary_Class>
        {
            protected override Regex rx { get { return _rx; } }
            public shv_vary_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
            {
            }

            protected override shv_vary_Class CreateClass(int pos, Match m)
            {
                return new shv_vary_Class(_shift + pos, m);
            }

            /// <summary>
            /// Matches Vary, optionally followed by Color or All. The same \b backtracking as Apply
            /// applies, so "Vary Colors" yields only "Vary".
            /// </summary>
            static readonly Regex _rx = new Regex(@"(?<shv_vary>Vary(\s+(Color|All))?\b)", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.Multiline | RegexOptions.IgnoreCase);
        }
        public class shv_vary_Class : MatchClassBase
        {
            private MatchClassBase[] _matches = null;
            public shv_vary_Class(int pos, Match m) : base(pos, m)
            {
            }

            public override string ClassName => "shv_vary_Class";
            protected override List<string> ClassGroups => _classGroups;

            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                    {
                        // Vary has no named subgroups, so this stays an empty array.
                        _matches = new MatchClassBase[0];
                    }
                    return _matches;
                }
            }
            static readonly List<string> _classGroups = new List<string>() { };
        }
        public class shv_styleReplace_ClassGroup : ClassGroupBase<shv_styleReplace_Class>
        {
            protected override Regex rx { get { return _rx; } }
            public shv_styleReplace_ClassGroup(int pos, Capture[] cc) : base(pos, cc)
            {
            }

            protected override shv_styleReplace_Class CreateClass(int pos, Match m)
            {
                return new shv_styleReplace_Class(_shift + pos, m);
            }

            /// <summary>
            /// Style and Replace may be separated by any whitespace, line breaks included. On or
            /// Off is optional, and the match falls back to "Style Replace" when the next word only
            /// starts with On or Off.
            /// </summary>
            static readonly Regex _rx = new Regex(@"(?<shv_styleReplace>Style\s+Replace(\s+(On|Off))?\b)", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.Multiline | RegexOptions.IgnoreCase);
        }
        public partial class shv_styleReplace_Class : MatchClassBase
        {
            private MatchClassBase[] _matches = null;
            public shv_styleReplace_Class(int pos, Match m) : base(pos, m)
            {
            }

            /// <summary>
            /// Fixed name returned for every styleReplace match, the same way the other classes
            /// return their own names.
            /// </summary>
            public override string ClassName => "shv_styleReplace_Class";
        }
    }
}
