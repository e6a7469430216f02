/*
 * Defines the regex-driven match classes for an expression grammar built from prefix operators,
 * operands, bracketed groups, binary operators, and quoted area and distance unit names. Each
 * X_ClassGroup holds a static compiled pattern and passes its position and captures to
 * ClassGroupBase, and CreateClass wraps each match in an X_Class whose position is offset by the
 * group's _shift. Each X_Class lazily builds child groups from its GroupCaptures, taking only
 * captures whose group name is listed in its _classGroups. Its Matches property merges those
 * children into one cached array ordered by position, with the longer match first on ties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
    public partial class WorParser
    {
        #region class Classes clr:num98/numi99

        public partial class clr_Class : MatchClassBase
        {
            /// <summary>
            /// Built on first read from the "num" captures of this match, sorted by Index so
            /// children follow text order, then kept in _num and reused.
            /// </summary>
            public num_ClassGroup num
            {
                get
                {
                    // The null check means the filter and sort over GroupCaptures run only once
                    // per instance; later reads return the same group object.
                    if (_num == null)
                        _num = new num_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "num")
                                                .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _num;
                }
            }

            /// <summary>
            /// Same lazy pattern as num, but filtered on the "numi" group name and cached in _numi.
            /// </summary>
            public numi_ClassGroup numi
            {
                get
                {
                    if (_numi == null)
                        _numi = new numi_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "numi")
                                                .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _numi;
                }
            }
            /// <summary>
            /// Names of the capture groups this class turns into child groups: num and numi.
            /// </summary>
            private static readonly List<String> _classGroups = new List<string>(new[] {
                "num", "numi",
            });
        }

        #endregion class Classes clr:num98/numi99

        #region class ClassGroups br:br105

        /// <summary>
        /// Group of bracketed spans; each match of _rx becomes a br_Class.
        /// </summary>
        public class br_ClassGroup : ClassGroupBase<br_Class>
        {
            protected override Regex rx { get { return _rx; } }
            public br_ClassGroup(int pos, Capture[] cc)
                : base(pos, cc)
            {
            }
            protected override br_Class CreateClass(int pos, Match m)
            {
                // Adding this group's _shift to the match position keeps the child's position
                // relative to the same origin as its parent, not to the captured substring.
                return new br_Class(this._shift + pos, m);
            }
            /// <summary>
            /// Matches one balanced parenthesised span. The atomic loop takes runs of characters
            /// that are not parentheses or quotes, or a quoted string captured as str in which ""
            /// stands for a literal quote and line breaks are not allowed. Each "(" pushes depth
            /// and each ")" pops it, and (?(depth)(?!)) fails the match if any bracket stays open.
            /// In (x ")" (y)), the ")" inside the quotes is not counted, so the whole text matches.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\))",
                RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
        }
        public class br_Class : MatchClassBase
        {
            public br_Class(int pos, Match m)
                : base(pos, m)
            {
            }
            /// <summary>
            /// Class name reported as a fixed string, matching the type name.
            /// </summary>
            public override string ClassName { get { return "br_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }
            /// <summary>
            /// Only the quoted strings inside the brackets are exposed. Nested brackets are
            /// consumed by the depth counter and get no capture of their own.
            /// </summary>
            public override MatchClassBase[] Matches
            {
                get
                {
                    // Ordering by Match_Pos, then by descending length, puts matches in text
                    // order; where two start at the same place, the enclosing one comes first.
                    if (_matches == null)
                        _matches = str.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos)
                            .ThenByDescending(mc => mc.Match_Value.Length)
                            .ToArray<MatchClassBase>();
                    return _matches;
                }
            }
            private MatchClassBase[] _matches = null;

            public str_ClassGroup str
            {
                get
                {
                    // The str captures are filtered by name and sorted by Index before wrapping,
                    // so str children follow text order.
                    if (_str == null)
                        _str = new str_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "str")
                                                .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _str;
                }
            }
            private str_ClassGroup _str = null;

            /// <summary>
            /// str is the only named group this class exposes; depth is only a balancing counter
            /// and is not listed.
            /// </summary>
            private static readonly List<String> _classGroups = new List<string>(new[] {
                "str", 
            });
        }
        #endregion class Classes br:br105

        #region class ClassGroups oprd:oprd108

        /// <summary>
        /// Group of operands; each match becomes an oprd_Class.
        /// </summary>
        public class oprd_ClassGroup : ClassGroupBase<oprd_Class>
        {
            protected override Regex rx { get { return _rx; } }
            public oprd_ClassGroup(int pos, Capture[] cc)
                : base(pos, cc)
            {
            }
            protected override oprd_Class CreateClass(int pos, Match m)
            {
                return new oprd_Class(this._shift + pos, m);
            }
            /// <summary>
            /// An operand is either a quoted string (also captured as str, "" escaping a quote) or
            /// a greedy run of word characters and $%&amp;!@#_~. Because "." is in that set, a.b is
            /// read as a single operand, not as a and b joined by the "." operator.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))",
                RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
        }
        public class oprd_Class : MatchClassBase
        {
            public oprd_Class(int pos, Match m)
                : base(pos, m)
            {
            }
            public override string ClassName { get { return "oprd_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }
            /// <summary>
            /// An operand's only children are its quoted-string captures, so a bare token such as
            /// Pop_2 yields an empty array.
            /// </summary>
            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                        _matches = str.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos)
                            .ThenByDescending(mc => mc.Match_Value.Length)
                            .ToArray<MatchClassBase>();
                    return _matches;
                }
            }
            private MatchClassBase[] _matches = null;

            public str_ClassGroup str
            {
                get
                {
                    if (_str == null)
                        _str = new str_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "str")
                                                .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _str;
                }
            }
            private str_ClassGroup _str = null;

            private static readonly List<String> _classGroups = new List<string>(new[] {
                "str", 
            });
        }
        #endregion class Classes oprd:oprd108

        #region class ClassGroups opr:opr109

        /// <summary>
        /// Group of binary operators; each match becomes an opr_Class.
        /// </summary>
        public class opr_ClassGroup : ClassGroupBase<opr_Class>
        {
            protected override Regex rx { get { return _rx; } }
            public opr_ClassGroup(int pos, Capture[] cc)
                : base(pos, cc)
            {
            }
            protected override opr_Class CreateClass(int pos, Match m)
            {
                return new opr_Class(this._shift + pos, m);
            }
            /// <summary>
            /// Keyword operators need whitespace on both sides, while symbol operators allow
            /// optional whitespace, and that surrounding whitespace is part of the match.
            /// Contains\s+Part and Contains\s+Entire are listed before Contains, and &lt;&gt;,
            /// &lt;= and &gt;= come before &lt; and &gt;, so the longer form is tried first. For a
            /// &lt;= b the match is " &lt;= ".
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<opr>(\s+(mod|Like|Not\s+Like|And|Or|In|Contains\s+Part|Contains\s+Entire|Contains|Within|Partly\s+Within|Entirely\s+Within|Intersects)\s+|\s*([\.\^\-\+\*\/\\\&]|(<>|<=|>=|<|>|=))\s*))",
                RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
        }
        public class opr_Class : MatchClassBase
        {
            public opr_Class(int pos, Match m)
                : base(pos, m)
            {
            }
            public override string ClassName { get { return "opr_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }
            /// <summary>
            /// An operator has no child groups, so this is always a cached empty array.
            /// </summary>
            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                        _matches = new MatchClassBase[] {};
                    return _matches;
                }
            }
            private MatchClassBase[] _matches = null;

            /// <summary>
            /// No named groups are exposed, matching the empty Matches.
            /// </summary>
            private static readonly List<String> _classGroups = new List<string>(new string[] {
            });
        }
        #endregion class Classes opr:opr109

        #region class ClassGroups oprp:oprp110

        /// <summary>
        /// Group of prefix operators; each match becomes an oprp_Class.
        /// </summary>
        public class oprp_ClassGroup : ClassGroupBase<oprp_Class>
        {
            protected override Regex rx { get { return _rx; } }
            public oprp_ClassGroup(int pos, Capture[] cc)
                : base(pos, cc)
            {
            }
            protected override oprp_Class CreateClass(int pos, Match m)
            {
                return new oprp_Class(this._shift + pos, m);
            }
            /// <summary>
            /// A prefix is "-", "+" or "Not" followed by whitespace, with optional whitespace
            /// around it. Because Not needs trailing whitespace, a token such as Notable is not
            /// read as a prefix.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<oprp>\s*(\-|\+|Not\s+)\s*)",
                RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
        }
        public class oprp_Class : MatchClassBase
        {
            public oprp_Class(int pos, Match m)
                : base(pos, m)
            {
            }
            public override string ClassName { get { return "oprp_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }
            /// <summary>
            /// Prefix operators have no child groups, so Matches stays an empty array.
            /// </summary>
            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                        _matches = new MatchClassBase[] {};
                    return _matches;
                }
            }
            private MatchClassBase[] _matches = null;

            private static readonly List<String> _classGroups = new List<string>(new string[] {
            });
        }
        #endregion class Classes oprp:oprp110

        #region class ClassGroups expr:expr111

        /// <summary>
        /// Group of whole expressions; each match becomes an expr_Class.
        /// </summary>
        public class expr_ClassGroup : ClassGroupBase<expr_Class>
        {
            protected override Regex rx { get { return _rx; } }
            public expr_ClassGroup(int pos, Capture[] cc)
                : base(pos, cc)
            {
            }
            protected override expr_Class CreateClass(int pos, Match m)
            {
                return new expr_Class(this._shift + pos, m);
            }
            /// <summary>
            /// The expression is any number of prefixes, then a term, then zero or more repeats of
            /// an operator, prefixes and a term. A term is an operand with an optional bracket
            /// after it, as in a call, or a bare bracket. The operand, bracket and operator parts
            /// repeat the oprd, br and opr patterns inline. For -f(a, "b") + 2, the captures are
            /// oprp "-", oprd f, br (a, "b") with str "b" inside, opr " + " and oprd 2.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<expr>(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))((?<opr>(\s+(mod|Like|Not\s+Like|And|Or|In|Contains\s+Part|Contains\s+Entire|Contains|Within|Partly\s+Within|Entirely\s+Within|Intersects)\s+|\s*([\.\^\-\+\*\/\\\&]|(<>|<=|>=|<|>|=))\s*))(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\))))*)",
                RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
        }
        public class expr_Class : MatchClassBase
        {
            public expr_Class(int pos, Match m)
                : base(pos, m)
            {
            }
            public override string ClassName { get { return "expr_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }
            /// <summary>
            /// Gathers the four child kinds into one list, so a caller can walk the expression left
            /// to right without merging groups itself.
            /// </summary>
            public override MatchClassBase[] Matches
            {
                get
                {
                    // Concat order does not decide the result, because the sort by Match_Pos and
                    // then by longer length sets the final order. The array is cached after the
                    // first read.
                    if (_matches == null)
                        _matches = oprp.Cast<MatchClassBase>()
                            .Concat(oprd.Cast<MatchClassBase>())
                            .Concat(br.Cast<MatchClassBase>())
                            .Concat(opr.Cast<MatchClassBase>())
                            .OrderBy(mc => mc.Match_Pos)
                            .ThenByDescending(mc => mc.Match_Value.Length)
                            .ToArray<MatchClassBase>();
                    return _matches;
                }
            }
            private MatchClassBase[] _matches = null;

            /// <summary>
            /// Prefix operator children, built from the "oprp" captures on first read.
            /// </summary>
            public oprp_ClassGroup oprp
            {
                get
                {
                    if (_oprp == null)
                        _oprp = new oprp_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "oprp")
                                                .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _oprp;
                }
            }
            private oprp_ClassGroup _oprp = null;

            /// <summary>
            /// Operand children, built from the "oprd" captures on first read.
            /// </summary>
            public oprd_ClassGroup oprd
            {
                get
                {
                    if (_oprd == null)
                        _oprd = new oprd_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "oprd")
                                                .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _oprd;
                }
            }
            private oprd_ClassGroup _oprd = null;

            /// <summary>
            /// Bracket children, built from the "br" captures. Only brackets matched at this level
            /// of the pattern are captured, not ones nested inside them.
            /// </summary>
            public br_ClassGroup br
            {
                get
                {
                    if (_br == null)
                        _br = new br_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "br")
                                                .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _br;
                }
            }
            private br_ClassGroup _br = null;

            /// <summary>
            /// Binary operator children, built from the "opr" captures on first read.
            /// </summary>
            public opr_ClassGroup opr
            {
                get
                {
                    if (_opr == null)
                        _opr = new opr_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "opr")
                                                .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _opr;
                }
            }
            private opr_ClassGroup _opr = null;

            /// <summary>
            /// str is not listed, so quoted strings never become direct children of an expression,
            /// even though the pattern captures them. They appear only under the oprd and br
            /// children.
            /// </summary>
            private static readonly List<String> _classGroups = new List<string>(new[] {
                "oprp", "oprd", "br", "opr", 
            });
        }
        #endregion class Classes expr:expr111

        #region class ClassGroups au:au112

        /// <summary>
        /// Group of area-unit literals; each match becomes an au_Class.
        /// </summary>
        public class au_ClassGroup : ClassGroupBase<au_Class>
        {
            protected override Regex rx { get { return _rx; } }
            public au_ClassGroup(int pos, Capture[] cc)
                : base(pos, cc)
            {
            }
            protected override au_Class CreateClass(int pos, Match m)
            {
                return new au_Class(this._shift + pos, m);
            }
            /// <summary>
            /// Matches an area unit name with its double quotes included, case-insensitively, so
            /// "SQ KM" also matches. Each alternative ends with a closing quote, so "sq m" cannot
            /// match the start of "sq mi"; the spaces are escaped.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<au>""acre""|""hectare""|""perch""|""rood""|""sq\ ch""|""sq\ cm""|""sq\ ft""|""sq\ in""|""sq\ km""|""sq\ li""|""sq\ m""|""sq\ mi""|""sq\ mm""|""sq\ rd""|""sq\ survey\ ft""|""sq\ yd"")",
                RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
        }
        public class au_Class : MatchClassBase
        {
            public au_Class(int pos, Match m)
                : base(pos, m)
            {
            }
            public override string ClassName { get { return "au_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }
            /// <summary>
            /// A unit literal has no parts, so Matches is a cached empty array.
            /// </summary>
            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                        _matches = new MatchClassBase[] {};
                    return _matches;
                }
            }
            private MatchClassBase[] _matches = null;

            private static readonly List<String> _classGroups = new List<string>(new string[] {
            });
        }
        #endregion class Classes au:au112

        #region class ClassGroups du:du113

        /// <summary>
        /// Group of distance-unit literals; each match becomes a du_Class.
        /// </summary>
        public class du_ClassGroup : ClassGroupBase<du_Class>
        {
            protected override Regex rx { get { return _rx; } }
            public du_ClassGroup(int pos, Capture[] cc)
                : base(pos, cc)
            {
            }
            protected override du_Class CreateClass(int pos, Match m)
            {
                return new du_Class(this._shift + pos, m);
            }
            /// <summary>
            /// Distance unit names in quotes. The closing quote in each alternative keeps "m", "mi"
            /// and "mm" apart, whatever their order in the list.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd"")",
                RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
        }
        public class du_Class : MatchClassBase
        {
            public du_Class(int pos, Match m)
                : base(pos, m)
            {
            }
            public override string ClassName { get { return "du_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }
            /// <summary>
            /// Distance units have no child groups, so Matches is always empty.
            /// </summary>
            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                        _matches = new MatchClassBase[] {};
                    return _matches;
                }
            }
            private MatchClassBase[] _matches = null;

            private static readonly List<String> _classGroups = new List<string>(new string[] {
            });
        }
        #endregion class Classes du:du113

        #region class ClassGroups xu:xu114

        public partial class xu_ClassGroup : ClassGroupBase<xu_Class>
        {
            /// <summary>
            /// The pattern for this group is returned through rx like the other groups, but its _rx
            /// field is not declared in this part of the partial class.
            /// </summary>
            protected override Regex rx { get { return _rx; } }
            public xu_ClassGroup(int pos, Capture[] cc)
                : base(pos, cc)
            {
            }
            /// <summary>
            /// As in the other groups, the child's position is this group's _shift plus the match
            /// position.
            /// </summary>
            protected override xu_Class CreateClass(int pos, Match m)
            {
                return new xu_Class(this._shift + pos, m);
            }
        }
        #endregion class Classes xu:xu114
    }

}
