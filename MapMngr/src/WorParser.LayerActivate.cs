/*
 * Turns regex matches over layer-clause text into typed match objects. Each *_ClassGroup holds one
 * compiled pattern and a set of regex Captures, and its CreateClass wraps a Match in the matching
 * *_Class, adding the group's _shift to the position. Each *_Class builds its child groups on
 * first access by filtering GroupCaptures by group name and sorting them by Index, then caches
 * them. Matches merges all children into one array ordered by start position, with the longer
 * match first on ties. The Using pattern covers a full expression plus optional On, Relative Path,
 * Enable and Alias options, and each option also has its own group and pattern.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
    public partial class WorParser
    {
        public partial class layr_global_Class : MatchClassBase
        {
            /// <summary>
            /// Built on first read and cached in _pen. It takes only the "pen" captures, sorted by
            /// Index so children keep text order, and passes this._shift down so child positions
            /// stay offset like the parent's. The line, brush, sym and fnt getters below follow the
            /// same pattern with their own group names.
            /// </summary>
            public pen_ClassGroup pen
            {
                get
                {
                    if (_pen == null)
                    {
                        _pen = new pen_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "pen").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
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
                        _line = new line_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "line").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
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
                        _brush = new brush_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "brush").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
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
                        _sym = new sym_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "sym").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _sym;
                }
            }
            public fnt_ClassGroup fnt
            {
                get
                {
                    if (_fnt == null)
                    {
                        _fnt = new fnt_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "fnt").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _fnt;
                }
            }

            /// <summary>
            /// The group names here are the same strings the child-group getters above use to
            /// filter GroupCaptures, so a name added here needs a matching getter.
            /// </summary>
            private static readonly List<string> _classGroups = new List<string> { "pen", "line", "brush", "sym", "fnt" };
        }


        // Classes for group layr_ac_on
        public class layr_ac_on_ClassGroup : ClassGroupBase<WorParser.layr_ac_on_Class>
        {
            /// <summary>
            /// Labels\s+Objects comes before Labels in the alternation, so "On Labels Objects" is
            /// taken whole rather than stopping after "On Labels". The trailing \b rejects a word
            /// that runs on, such as "On Objectsx". With ExplicitCapture, only the named group
            /// captures.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<layr_ac_on>On\s+(Labels\s+Objects|Labels|Objects)\b)", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
            protected override Regex rx { get { return _rx; } }
            public layr_ac_on_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

            /// <summary>
            /// The position given to the new class is pos offset by this group's _shift, so nested
            /// matches report positions relative to the same origin as their parent.
            /// </summary>
            protected override WorParser.layr_ac_on_Class CreateClass(int pos, Match m)
            {
                return new WorParser.layr_ac_on_Class(_shift + pos, m);
            }
        }

        // Class layr_ac_on
        public class layr_ac_on_Class : MatchClassBase
        {
            public layr_ac_on_Class(int pos, Match m) : base(pos, m) { }
            public override string ClassName
            {
                get
                {
                    return "layr_ac_on_Class";
                }
            }

            /// <summary>
            /// This pattern has no named subgroups, so the list is empty and the class has no child
            /// groups.
            /// </summary>
            private static readonly List<string> _classGroups = new List<string> {  };
            protected override List<string> ClassGroups
            {
                get { return _classGroups; }
            }
            private MatchClassBase[] _matches;
            /// <summary>
            /// With no child groups, Matches is an empty array that is created once and reused.
            /// </summary>
            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                    {
                        _matches = new MatchClassBase[]
                        {
};
                    }
                    return _matches;
                }
            }
        }

        // Classes for group layr_ac_relativePath
        public class layr_ac_relativePath_ClassGroup : ClassGroupBase<WorParser.layr_ac_relativePath_Class>
        {
            /// <summary>
            /// The On/Off suffix is optional. For "Relative Path Offx", the \b after Off fails, so
            /// the optional group backtracks and the match is just "Relative Path", where \b holds
            /// before the space.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<layr_ac_relativePath>Relative\s+Path(\s+(On|Off))?\b)", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
            protected override Regex rx { get { return _rx; } }
            public layr_ac_relativePath_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

            protected override WorParser.layr_ac_relativePath_Class CreateClass(int pos, Match m)
            {
                return new WorParser.layr_ac_relativePath_Class(_shift + pos, m);
            }
        }

        // Class layr_ac_relativePath
        public class layr_ac_relativePath_Class : MatchClassBase
        {
            /// <summary>
            /// The constructor passes pos and the Match through to MatchClassBase unchanged, and
            /// CreateClass has already added the group's shift to pos.
            /// </summary>
            public layr_ac_relativePath_Class(int pos, Match m) : base(pos, m) { }
            public override string ClassName
            {
                get
                {
                    return "layr_ac_relativePath_Class";
                }
            }

            private static readonly List<string> _classGroups = new List<string> {  };
            protected override List<string> ClassGroups
            {
                get { return _classGroups; }
            }
            private MatchClassBase[] _matches;
            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                    {
                        _matches = new MatchClassBase[]
                        {
};
                    }
                    return _matches;
                }
            }
        }

        // Classes for group layr_ac_enable
        public class layr_ac_enable_ClassGroup : ClassGroupBase<WorParser.layr_ac_enable_Class>
        {
            /// <summary>
            /// This works like Relative Path: "Enable", "Enable On" or "Enable Off". A run-on word
            /// after On/Off falls back to a plain "Enable" if a word boundary follows it.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<layr_ac_enable>Enable(\s+(On|Off))?\b)", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
            protected override Regex rx { get { return _rx; } }
            public layr_ac_enable_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

            protected override WorParser.layr_ac_enable_Class CreateClass(int pos, Match m)
            {
                return new WorParser.layr_ac_enable_Class(_shift + pos, m);
            }
        }

        // Class layr_ac_enable
        public class layr_ac_enable_Class : MatchClassBase
        {
            public layr_ac_enable_Class(int pos, Match m) : base(pos, m) { }
            public override string ClassName
            {
                get
                {
                    return "layr_ac_enable_Class";
                }
            }

            /// <summary>
            /// The pattern has no named subgroups, so Matches below stays empty.
            /// </summary>
            private static readonly List<string> _classGroups = new List<string> {  };
            protected override List<string> ClassGroups
            {
                get { return _classGroups; }
            }
            private MatchClassBase[] _matches;
            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                    {
                        _matches = new MatchClassBase[]
                        {
};
                    }
                    return _matches;
                }
            }
        }

        // Classes for group layr_ac_alias
        public class layr_ac_alias_ClassGroup : ClassGroupBase<WorParser.layr_ac_alias_Class>
        {
            /// <summary>
            /// The alias is either a double-quoted string or a bare name. Inside quotes, "" stands
            /// for an embedded quote and line breaks are not allowed. A bare name stops at
            /// whitespace or any of / : * ? " &lt; &gt; { } | \ , . ( ). For example, in Alias
            /// abc.def only "abc" is captured as name.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<layr_ac_alias>Alias\s+((?<str>""([^""\r\n]|"""")*"")|(?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)))", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
            protected override Regex rx { get { return _rx; } }
            public layr_ac_alias_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

            protected override WorParser.layr_ac_alias_Class CreateClass(int pos, Match m)
            {
                return new WorParser.layr_ac_alias_Class(_shift + pos, m);
            }
        }

        // Class layr_ac_alias
        public class layr_ac_alias_Class : MatchClassBase
        {
            public layr_ac_alias_Class(int pos, Match m) : base(pos, m) { }
            public override string ClassName
            {
                get
                {
                    return "layr_ac_alias_Class";
                }
            }

            /// <summary>
            /// The two alternatives captured by the Alias pattern: one match fills either str or
            /// name, not both.
            /// </summary>
            private static readonly List<string> _classGroups = new List<string> { "str", "name" };
            protected override List<string> ClassGroups
            {
                get { return _classGroups; }
            }
            private MatchClassBase[] _matches;
            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                    {
                        // At most one of str and name has a capture, so this array normally holds
                        // zero or one element. The sort keeps the general rule of start position
                        // first, then longer value first.
                        _matches = str.Cast<MatchClassBase>()
.Concat(name.Cast<MatchClassBase>())
.OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
                    }
                    return _matches;
                }
            }

            private str_ClassGroup _str;
            public str_ClassGroup str
            {
                get
                {
                    if (_str == null)
                    {
                        // Only "str" captures are used, ordered by Index. The child group gets
                        // this._shift so its positions line up with the parent's.
                        _str = new str_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "str").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _str;
                }
            }
            private name_ClassGroup _name;
            public name_ClassGroup name
            {
                get
                {
                    if (_name == null)
                    {
                        _name = new name_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "name").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _name;
                }
            }
        }

        // Classes for group layr_ac_using
        public class layr_ac_using_ClassGroup : ClassGroupBase<WorParser.layr_ac_using_Class>
        {
            /// <summary>
            /// The expression is one operand, then zero or more operator and operand pairs. Each
            /// operand may carry prefix -, + or Not signs, and is either a quoted string or a token
            /// of word characters and $%&amp;!@#_~. with an optional parenthesised argument list,
            /// or a bare parenthesised group. Parentheses are balanced with the depth balancing
            /// group: each ( pushes, each ) pops, and (?(depth)(?!)) fails if any stay open. Word
            /// operators need surrounding whitespace, while symbol operators may touch their
            /// operands. After the expression come any number of the four option clauses in any
            /// order.
            /// </summary>
            private static readonly Regex _rx = new Regex(@"(?<layr_ac_using>Using\s+(?<expr>(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))((?<opr>(\s+(mod|Like|Not\s+Like|And|Or|In|Contains\s+Part|Contains\s+Entire|Contains|Within|Partly\s+Within|Entirely\s+Within|Intersects)\s+|\s*([\.\^\-\+\*\/\\\&]|(<>|<=|>=|<|>|=))\s*))(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\))))*)(\s+((?<layr_ac_on>On\s+(Labels\s+Objects|Labels|Objects)\b)|(?<layr_ac_relativePath>Relative\s+Path(\s+(On|Off))?\b)|(?<layr_ac_enable>Enable(\s+(On|Off))?\b)|(?<layr_ac_alias>Alias\s+((?<str>""([^""\r\n]|"""")*"")|(?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)))))*)", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
            protected override Regex rx { get { return _rx; } }
            public layr_ac_using_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

            protected override WorParser.layr_ac_using_Class CreateClass(int pos, Match m)
            {
                return new WorParser.layr_ac_using_Class(_shift + pos, m);
            }
        }

        // Class layr_ac_using
        public partial class layr_ac_using_Class : MatchClassBase
        {
            /// <summary>
            /// Like the other classes, this wraps one Match of the Using pattern at a position
            /// already shifted by its group.
            /// </summary>
            public layr_ac_using_Class(int pos, Match m) : base(pos, m) { }
            public override string ClassName
            {
                get
                {
                    return "layr_ac_using_Class";
                }
            }

            /// <summary>
            /// These are the names of the child groups this class reads from GroupCaptures.
            /// </summary>
            protected override List<string> ClassGroups
            {
                get { return _classGroups; }
            }
            private MatchClassBase[] _matches;
            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                    {
                        // The expression and every option clause go into one array in text order.
                        // For "Using x Enable On Alias a", expr starts before enable, and enable
                        // before alias. When two children start at the same position, the longer
                        // Match_Value comes first.
                        _matches = expr.Cast<MatchClassBase>()
.Concat(layr_ac_on.Cast<MatchClassBase>())
.Concat(layr_ac_relativePath.Cast<MatchClassBase>())
.Concat(layr_ac_enable.Cast<MatchClassBase>())
.Concat(layr_ac_alias.Cast<MatchClassBase>())
.OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
                    }
                    return _matches;
                }
            }

            private expr_ClassGroup _expr;
            public expr_ClassGroup expr
            {
                get
                {
                    if (_expr == null)
                    {
                        // There is one expr capture per Using match. Its own group re-parses the
                        // captured text with its own pattern.
                        _expr = new expr_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "expr").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _expr;
                }
            }
            private layr_ac_on_ClassGroup _layr_ac_on;
            public layr_ac_on_ClassGroup layr_ac_on
            {
                get
                {
                    if (_layr_ac_on == null)
                    {
                        // Only captures named layr_ac_on are kept. The child group matches them
                        // again with the stand-alone On pattern, which is the same text as the On
                        // alternative inside the Using pattern.
                        _layr_ac_on = new layr_ac_on_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "layr_ac_on").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _layr_ac_on;
                }
            }
            private layr_ac_relativePath_ClassGroup _layr_ac_relativePath;
            public layr_ac_relativePath_ClassGroup layr_ac_relativePath
            {
                get
                {
                    if (_layr_ac_relativePath == null)
                    {
                        // This works like layr_ac_on, using the stand-alone Relative Path pattern
                        // on the layr_ac_relativePath captures.
                        _layr_ac_relativePath = new layr_ac_relativePath_ClassGroup(this._shift, GroupCaptures.Where(cc => cc.Item1 == "layr_ac_relativePath").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _layr_ac_relativePath;
                }
            }
            /// <summary>
            /// Cache fields for the Enable and Alias child groups. Like the others, each stays null
            /// until its group is first built.
            /// </summary>
            private layr_ac_enable_ClassGroup _layr_ac_enable;
            private layr_ac_alias_ClassGroup _layr_ac_alias;
        }
    }
}
