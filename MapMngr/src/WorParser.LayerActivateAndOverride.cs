/*
 * Wraps regular-expression matches for layer activation and layer override clauses as a tree of
 * typed nodes. Each ClassGroup owns a static compiled pattern and turns its matches into Class
 * instances through CreateClass, adding its own _shift to each position. Each Class builds its
 * child groups on demand from the named captures of its own match, filtered by group name and
 * sorted by capture index, and caches them in a field. Matches then merges those children into one
 * array, ordered by position with longer text first on ties, and also caches it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
    public partial class WorParser
    {
        public partial class layr_ac_using_Class : MatchClassBase
        {
            // properties
            public layr_ac_enable_ClassGroup layr_ac_enable
            {
                get
                {
                    // Built on first read and kept afterwards. Only the captures whose group name
                    // (Item1) is "layr_ac_enable" are passed on, sorted by Index so the child
                    // group sees them in text order.
                    if (_layr_ac_enable == null)
                        _layr_ac_enable = new layr_ac_enable_ClassGroup(_shift, this.GroupCaptures.Where(cc => cc.Item1 == "layr_ac_enable").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _layr_ac_enable;
                }
            }
            public layr_ac_alias_ClassGroup layr_ac_alias
            {
                get
                {
                    if (_layr_ac_alias == null)
                        _layr_ac_alias = new layr_ac_alias_ClassGroup(_shift, this.GroupCaptures.Where(cc => cc.Item1 == "layr_ac_alias").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _layr_ac_alias;
                }
            }
            // fields
            private static readonly System.Collections.Generic.List<string> _classGroups = new List<string> { "expr", "layr_ac_on", "layr_ac_relativePath", "layr_ac_enable", "layr_ac_alias" };
        }

        public class layr_ac_ClassGroup : ClassGroupBase<layr_ac_Class>
        {
            protected override System.Text.RegularExpressions.Regex rx { get => _rx; }
            public layr_ac_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : base(pos, cc)
            {
            }
            protected override layr_ac_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
            {
                // The new node's position is the match position offset by this group's _shift; for
                // example, _shift 40 and pos 5 give 45.
                return new layr_ac_Class(_shift + pos, m);
            }
            #region RegEx
            /// <summary>
            /// Matches "Activate" followed by one or more Using clauses, separated by a comma or by
            /// whitespace. Each clause's expression is a chain of operands joined by word or symbol
            /// operators, each operand optionally preceded by -, + or Not. An operand is a quoted
            /// string (a doubled quote inside is kept), a word, or a balanced parenthesis group:
            /// (?&lt;depth&gt;) pushes, (?&lt;-depth&gt;) pops, and (?(depth)(?!)) fails if any are
            /// left open. On, Relative Path, Enable and Alias modifiers may follow. ExplicitCapture
            /// keeps only named groups. In "Activate Using Name = "A" Alias lbl", expr is Name =
            /// "A" and layr_ac_alias is Alias lbl.
            /// </summary>
            private static readonly System.Text.RegularExpressions.Regex _rx = new System.Text.RegularExpressions.Regex(@"(?<layr_ac>Activate((\s*,\s*|\s+)(?<layr_ac_using>Using\s+(?<expr>(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))((?<opr>(\s+(mod|Like|Not\s+Like|And|Or|In|Contains\s+Part|Contains\s+Entire|Contains|Within|Partly\s+Within|Entirely\s+Within|Intersects)\s+|\s*([\.\^\-\+\*\/\\\&]|(<>|<=|>=|<|>|=))\s*))(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\))))*)(\s+((?<layr_ac_on>On\s+(Labels\s+Objects|Labels|Objects)\b)|(?<layr_ac_relativePath>Relative\s+Path(\s+(On|Off))?\b)|(?<layr_ac_enable>Enable(\s+(On|Off))?\b)|(?<layr_ac_alias>Alias\s+((?<str>""([^""\r\n]|"""")*"")|(?<name>[^/:*?\""<>{}|\\,\.\)\(\s]+)))))*))+)", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.Compiled);
            #endregion
        }

        public class layr_ac_Class : MatchClassBase
        {
            // fields
            private MatchClassBase[] _matches;
            private layr_ac_using_ClassGroup _layr_ac_using;
            public layr_ac_Class(int pos, System.Text.RegularExpressions.Match m) : base(pos, m)
            {
            }
            public override string ClassName => "layr_ac_Class";
            protected override System.Collections.Generic.List<string> ClassGroups => _classGroups;
            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                        _matches = layr_ac_using.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
                    return _matches;
                }
            }
            // properties
            public layr_ac_using_ClassGroup layr_ac_using
            {
                get
                {
                    if (_layr_ac_using == null)
                        _layr_ac_using = new layr_ac_using_ClassGroup(_shift, this.GroupCaptures.Where(cc => cc.Item1 == "layr_ac_using").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _layr_ac_using;
                }
            }
            // fields
            private static readonly System.Collections.Generic.List<string> _classGroups = new List<string> { "layr_ac_using" };
        }

        public class layr_ov_using_ClassGroup : ClassGroupBase<layr_ov_using_Class>
        {
            protected override System.Text.RegularExpressions.Regex rx { get => _rx; }
            public layr_ov_using_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : base(pos, cc)
            {
            }
            protected override layr_ov_using_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
            {
                return new layr_ov_using_Class(_shift + pos, m);
            }
            #region RegEx
            /// <summary>
            /// Matches Using, an optional Window part, Layer n, and then either All or Override
            /// with a number, a bare name or a quoted name. The window may be given as digits,
            /// WindowID(n) or FrontWindow(). The number tries the one-digit exponent form first.
            /// "1.5" then fails at the missing e and falls through to -?\d+(\.\d+)?. numi can be
            /// captured twice: "Using Window 3 Layer 2 Override 1.5" gives winid 3, numi 3 and 2,
            /// and num 1.5.
            /// </summary>
            private static readonly System.Text.RegularExpressions.Regex _rx = new System.Text.RegularExpressions.Regex(@"(?<layr_ov_using>Using(\s+Window\s+(?<winid>(?<numi>\d+)|WindowID\s*\(\s*(?<numi>\d+)\s*\)|FrontWindow\s*\(\s*\)))?\s+Layer\s+(?<numi>\d+)\s+(All\b|Override\s+((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|(?<name>[^/:*?\""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?\""<>{}|\\,\.\)\(\r\n]+)"")))", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.Compiled);
            #endregion
        }

        public class layr_ov_using_Class : MatchClassBase
        {
            // fields
            private MatchClassBase[] _matches;
            private winid_ClassGroup _winid;
            private numi_ClassGroup _numi;
            private num_ClassGroup _num;
            private name_ClassGroup _name;
            private nameq_ClassGroup _nameq;
            public layr_ov_using_Class(int pos, System.Text.RegularExpressions.Match m) : base(pos, m)
            {
            }
            public override string ClassName => "layr_ov_using_Class";
            protected override System.Collections.Generic.List<string> ClassGroups => _classGroups;
            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                        _matches = winid.Cast<MatchClassBase>().Concat(numi.Cast<MatchClassBase>()).Concat(num.Cast<MatchClassBase>()).Concat(name.Cast<MatchClassBase>()).Concat(nameq.Cast<MatchClassBase>()).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
                    return _matches;
                }
            }
            // properties
            public winid_ClassGroup winid
            {
                get
                {
                    if (_winid == null)
                        _winid = new winid_ClassGroup(_shift, this.GroupCaptures.Where(cc => cc.Item1 == "winid").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _winid;
                }
            }
            public numi_ClassGroup numi
            {
                get
                {
                    if (_numi == null)
                        _numi = new numi_ClassGroup(_shift, this.GroupCaptures.Where(cc => cc.Item1 == "numi").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _numi;
                }
            }
            public num_ClassGroup num
            {
                get
                {
                    if (_num == null)
                        _num = new num_ClassGroup(_shift, this.GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _num;
                }
            }
            public name_ClassGroup name
            {
                get
                {
                    if (_name == null)
                        _name = new name_ClassGroup(_shift, this.GroupCaptures.Where(cc => cc.Item1 == "name").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _name;
                }
            }
            public nameq_ClassGroup nameq
            {
                get
                {
                    if (_nameq == null)
                        _nameq = new nameq_ClassGroup(_shift, this.GroupCaptures.Where(cc => cc.Item1 == "nameq").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _nameq;
                }
            }
            // fields
            private static readonly System.Collections.Generic.List<string> _classGroups = new List<string> { "winid", "numi", "num", "name", "nameq" };
        }

        public class layr_ov_enable_ClassGroup : ClassGroupBase<layr_ov_enable_Class>
        {
            protected override System.Text.RegularExpressions.Regex rx { get => _rx; }
            public layr_ov_enable_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : base(pos, cc)
            {
            }
            protected override layr_ov_enable_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
            {
                return new layr_ov_enable_Class(_shift + pos, m);
            }
            #region RegEx
            /// <summary>
            /// The trailing \b stops a partial word from matching. "Enabled" is rejected, and in
            /// "Enable Onward" the On branch fails at \b, so the match falls back to just "Enable".
            /// </summary>
            private static readonly System.Text.RegularExpressions.Regex _rx = new System.Text.RegularExpressions.Regex(@"(?<layr_ov_enable>Enable(\s+(On|Off))?\b)", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.Compiled);
            #endregion
        }

        public class layr_ov_enable_Class : MatchClassBase
        {
            // fields
            private MatchClassBase[] _matches;
            public layr_ov_enable_Class(int pos, System.Text.RegularExpressions.Match m) : base(pos, m)
            {
            }
            public override string ClassName => "layr_ov_enable_Class";
            protected override System.Collections.Generic.List<string> ClassGroups => _classGroups;
            public override MatchClassBase[] Matches
            {
                get
                {
                    // An enable switch has no named subgroups, so its child list is always empty.
                    // It is allocated once and reused.
                    if (_matches == null)
                        _matches = new MatchClassBase[0];
                    return _matches;
                }
            }
            // fields
            private static readonly System.Collections.Generic.List<string> _classGroups = new List<string> {  };
        }

        public partial class layr_ov_ClassGroup : ClassGroupBase<layr_ov_Class>
        {
            #region RegEx
            protected override System.Text.RegularExpressions.Regex rx { get => _rx; }
            #endregion
            public layr_ov_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : base(pos, cc)
            {
            }
            protected override layr_ov_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
            {
                // Same position offset as the other groups: the match position plus this group's
                // _shift.
                return new layr_ov_Class(_shift + pos, m);
            }
        }
    }
}
