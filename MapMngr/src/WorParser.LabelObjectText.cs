/*
 * Declares the label-object clauses of the workspace parser as nested pairs of types. Each
 * ClassGroup holds one compiled, case-insensitive regex for a clause such as Visibility, Anchor,
 * Text, Position, Font, Pen or Line, and builds one Class object per match through CreateClass,
 * adding the group's _shift to the match position. Each Class object exposes its named
 * sub-captures as child group objects, built lazily from GroupCaptures by capture name and sorted
 * by text index. Its Matches property merges those children into one array ordered by position,
 * longer values first on ties, and caches it; clauses without named sub-captures return an empty
 * array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
    /// <summary>
    /// Parser for workspace files - Workspace.wor
    /// </summary>
    public partial class WorParser
    {
        
        #region Parser class definitions
        
        /// <summary>
        /// Match object whose named sub-captures are name and nameq; each becomes its own child
        /// group, and Matches interleaves both by position.
        /// </summary>
        public class lbl_ob_table_Class : MatchClassBase
        {
            /// <summary>
            /// Passes the position and match straight to MatchClassBase; no child groups are built
            /// here, only on first access to each property.
            /// </summary>
            public lbl_ob_table_Class(int pos, Match m)
                : base(pos, m)
            {
            }
            /// <summary>
            /// A fixed string equal to the type's own name, so renaming the class means updating
            /// this literal too.
            /// </summary>
            public override String ClassName { get { return "lbl_ob_table_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }
            /// <summary>
            /// Holds the same capture names that the child properties below filter GroupCaptures
            /// by; keep the two in step when adding a sub-capture.
            /// </summary>
            static readonly List<string> _classGroups =
                new List<string> { "name", 
                    "nameq" };
            public override MatchClassBase[] Matches
            {
                get 
                {
                    if (_matches == null)
                    {
                        // Concatenates both child groups, then sorts by start position;
                        // ThenByDescending puts the longer value first on a tie, so a 10-character
                        // match at position 5 comes before a 4-character match also at position 5.
                        _matches =
                            name.Cast<MatchClassBase>().Concat(
                            nameq.Cast<MatchClassBase>()
                            ).OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
                    }
                    return _matches;
                }
            }
             /// <summary>
             /// Cache for Matches; null until the first read, after which the same array instance
             /// is returned.
             /// </summary>
             MatchClassBase[] _matches;

            public name_ClassGroup name
            {
                get
                {
                    if (_name == null)
                    {
                        // Keeps only captures tagged "name", drops the tag, and orders them by
                        // start index so the child group gets them left to right; the group is
                        // created once and reused.
                        _name = new name_ClassGroup(_shift,
                            GroupCaptures.Where(cc => cc.Item1 == "name").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                            );
                    }
                    return _name; 
                }
            }
            name_ClassGroup _name;

            public nameq_ClassGroup nameq
            {
                get
                {
                    if (_nameq == null)
                    {
                        // Same lazy build as name, filtered on "nameq"; the two filters are
                        // disjoint because each capture carries exactly one tag string.
                        _nameq = new nameq_ClassGroup(_shift,
                            GroupCaptures.Where(cc => cc.Item1 == "nameq").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                            );
                    }
                    return _nameq; 
                }
            }
            nameq_ClassGroup _nameq;

        }
        
        /// <summary>
        /// Group that finds the Visibility clause, optionally followed by On or Off.
        /// </summary>
        public class lbl_ob_visibility_ClassGroup : ClassGroupBase<lbl_ob_visibility_Class>
        {
            public lbl_ob_visibility_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

            protected override Regex rx { get { return _rx; } }
            /// <summary>
            /// ExplicitCapture means only the named group captures. The trailing \b rejects a
            /// partial keyword: for "Visibility Offset" the optional " Off" fails the boundary,
            /// backtracks away, and only "Visibility" matches.
            /// </summary>
            static readonly Regex _rx = new Regex("(?<lbl_ob_visibility>Visibility(\\s+(On|Off))?\\b)", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
            protected override lbl_ob_visibility_Class CreateClass(int pos, Match m)
            {
                // Adds _shift to the position reported for this match, so the created object's
                // position includes this group's offset.
                return new lbl_ob_visibility_Class(_shift + pos, m);
            }
        }
        
        public class lbl_ob_visibility_Class : MatchClassBase
        {
            public lbl_ob_visibility_Class(int pos, Match m)
                : base(pos, m)
            {
            }
            public override String ClassName { get { return "lbl_ob_visibility_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }
            /// <summary>
            /// Empty because the regex names no sub-capture besides the clause itself.
            /// </summary>
            static readonly List<string> _classGroups =
                new List<string> { };
            public override MatchClassBase[] Matches
            {
                get 
                {
                    if (_matches == null)
                    {
                        // With no child groups, Matches is an empty array rather than null, so
                        // callers can iterate it without a check.
                        _matches =
                            new MatchClassBase[] {
                            }
                            ;
                    }
                    return _matches;
                }
            }
             MatchClassBase[] _matches;

        }
        
        /// <summary>
        /// Group that finds Anchor(x, y), with both coordinates captured under the one name num.
        /// </summary>
        public class lbl_ob_anchor_ClassGroup : ClassGroupBase<lbl_ob_anchor_Class>
        {
            public lbl_ob_anchor_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

            protected override Regex rx { get { return _rx; } }
            /// <summary>
            /// Each num first tries a one-digit mantissa with exponent (1.5e-3), then an optionally
            /// signed integer or decimal (-12.5), then a bare fraction (.5) that takes no sign. For
            /// "Anchor (12.5, -3)", "12.5" fails the exponent form, falls to the second
            /// alternative, and both values end up as two captures of num.
            /// </summary>
            static readonly Regex _rx = new Regex("(?<lbl_ob_anchor>Anchor\\s*\\(\\s*(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))\\s*,\\s*(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))\\s*\\))", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
            protected override lbl_ob_anchor_Class CreateClass(int pos, Match m)
            {
                // Same offset rule as the other groups: _shift plus the match position.
                return new lbl_ob_anchor_Class(_shift + pos, m);
            }
        }
        
        public class lbl_ob_anchor_Class : MatchClassBase
        {
            public lbl_ob_anchor_Class(int pos, Match m)
                : base(pos, m)
            {
            }
            public override String ClassName { get { return "lbl_ob_anchor_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }
            static readonly List<string> _classGroups =
                new List<string> { "num" };
            public override MatchClassBase[] Matches
            {
                get 
                {
                    if (_matches == null)
                    {
                        // Both coordinates come from the single num group, so after the index sort
                        // the x value precedes the y value.
                        _matches =
                            num.Cast<MatchClassBase>()
                            .OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
                    }
                    return _matches;
                }
            }
             MatchClassBase[] _matches;

            public num_ClassGroup num
            {
                get
                {
                    if (_num == null)
                    {
                        // Filters GroupCaptures on "num" and orders by index, keeping the two
                        // coordinates in text order.
                        _num = new num_ClassGroup(_shift,
                            GroupCaptures.Where(cc => cc.Item1 == "num").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                            );
                    }
                    return _num; 
                }
            }
            num_ClassGroup _num;

        }
        
        /// <summary>
        /// Group that finds a Text clause followed by one quoted string.
        /// </summary>
        public class lbl_ob_text_ClassGroup : ClassGroupBase<lbl_ob_text_Class>
        {
            public lbl_ob_text_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

            protected override Regex rx { get { return _rx; } }
            /// <summary>
            /// The str capture keeps the outer quotes and allows a doubled quote inside, but no CR
            /// or LF. For Text "Say ""hi""" the str value is the whole quoted token, and the
            /// doubled quotes remain doubled in the captured text.
            /// </summary>
            static readonly Regex _rx = new Regex("(?<lbl_ob_text>Text\\s+(?<str>\"([^\"\\r\\n]|\"\")*\"))", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
            protected override lbl_ob_text_Class CreateClass(int pos, Match m)
            {
                return new lbl_ob_text_Class(_shift + pos, m);
            }
        }
        
        public class lbl_ob_text_Class : MatchClassBase
        {
            public lbl_ob_text_Class(int pos, Match m)
                : base(pos, m)
            {
            }
            public override String ClassName { get { return "lbl_ob_text_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }
            static readonly List<string> _classGroups =
                new List<string> { "str" };
            public override MatchClassBase[] Matches
            {
                get 
                {
                    if (_matches == null)
                    {
                        // Only str is exposed as a child, so this array holds the string captures
                        // of the clause in position order.
                        _matches =
                            str.Cast<MatchClassBase>()
                            .OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
                    }
                    return _matches;
                }
            }
             MatchClassBase[] _matches;

            public str_ClassGroup str
            {
                get
                {
                    if (_str == null)
                    {
                        // Built on first access from captures tagged "str", sorted by index.
                        _str = new str_ClassGroup(_shift,
                            GroupCaptures.Where(cc => cc.Item1 == "str").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                            );
                    }
                    return _str; 
                }
            }
            str_ClassGroup _str;

        }
        
        /// <summary>
        /// Group that finds the Position clause with optional placement words.
        /// </summary>
        public class lbl_ob_position_ClassGroup : ClassGroupBase<lbl_ob_position_Class>
        {
            public lbl_ob_position_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

            protected override Regex rx { get { return _rx; } }
            /// <summary>
            /// The optional words are accepted only in the order Center, Above/Below, Left/Right.
            /// For "Position Left Above", Center and Above/Below are skipped, Left is taken, \b
            /// holds, and " Above" is left unmatched.
            /// </summary>
            static readonly Regex _rx = new Regex("(?<lbl_ob_position>Position(\\s+Center)?(\\s+(Above|Below))?(\\s+(Left|Right))?\\b)", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
            protected override lbl_ob_position_Class CreateClass(int pos, Match m)
            {
                return new lbl_ob_position_Class(_shift + pos, m);
            }
        }
        
        public class lbl_ob_position_Class : MatchClassBase
        {
            public lbl_ob_position_Class(int pos, Match m)
                : base(pos, m)
            {
            }
            public override String ClassName { get { return "lbl_ob_position_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }
            static readonly List<string> _classGroups =
                new List<string> { };
            /// <summary>
            /// No named sub-captures, so Matches is always empty, as in the Visibility and Line
            /// classes.
            /// </summary>
            public override MatchClassBase[] Matches
            {
                get 
                {
                    if (_matches == null)
                    {
                        _matches =
                            new MatchClassBase[] {
                            }
                            ;
                    }
                    return _matches;
                }
            }
             MatchClassBase[] _matches;

        }
        
        /// <summary>
        /// Group that finds a Font(...) clause: quoted name, style, size, fore colour, and an
        /// optional back colour.
        /// </summary>
        public class lbl_ob_fnt_ClassGroup : ClassGroupBase<lbl_ob_fnt_Class>
        {
            public lbl_ob_fnt_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

            protected override Regex rx { get { return _rx; } }
            /// <summary>
            /// A colour is a num, RGB(r, g, b) with three numi values, or -1. Style, size and the
            /// RGB parts all add captures to the same numi group. For Font ("Arial",0,9,0) the
            /// match gives fnt_name "Arial" with quotes, fnt_style 0, fnt_size 9 and fnt_clr_fore
            /// 0. With a fifth value, that value becomes fnt_clr_bck.
            /// </summary>
            static readonly Regex _rx = new Regex("(?<lbl_ob_fnt>(?<fnt>Font\\s*\\(\\s*(?<fnt_name>(?<str>\"([^\"\\r\\n]|\"\")*\"))\\s*,\\s*(?<fnt_style>(?<numi>\\d+))\\s*,\\s*(?<fnt_size>(?<numi>\\d+))\\s*,\\s*(?<fnt_clr_fore>(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b)))(\\s*,\\s*(?<fnt_clr_bck>(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b)))\\s*)?\\)))", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
            protected override lbl_ob_fnt_Class CreateClass(int pos, Match m)
            {
                return new lbl_ob_fnt_Class(_shift + pos, m);
            }
        }
        
        public class lbl_ob_fnt_Class : MatchClassBase
        {
            public lbl_ob_fnt_Class(int pos, Match m)
                : base(pos, m)
            {
            }
            /// <summary>
            /// Fixed name string; must match the type name as elsewhere in this file.
            /// </summary>
            public override String ClassName { get { return "lbl_ob_fnt_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }
            /// <summary>
            /// Only the outer fnt capture is listed as a child here; the finer groups inside the
            /// regex are not exposed by this class.
            /// </summary>
            static readonly List<string> _classGroups =
                new List<string> { "fnt" };
            public override MatchClassBase[] Matches
            {
                get 
                {
                    if (_matches == null)
                    {
                        // Sorted like the other classes, although fnt has only one capture per
                        // Font clause the regex matched.
                        _matches =
                            fnt.Cast<MatchClassBase>()
                            .OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
                    }
                    return _matches;
                }
            }
             MatchClassBase[] _matches;

            public fnt_ClassGroup fnt
            {
                get
                {
                    if (_fnt == null)
                    {
                        // Lazily wraps the "fnt" captures, ordered by index, in a fnt_ClassGroup
                        // carrying the same _shift.
                        _fnt = new fnt_ClassGroup(_shift,
                            GroupCaptures.Where(cc => cc.Item1 == "fnt").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                            );
                    }
                    return _fnt; 
                }
            }
            fnt_ClassGroup _fnt;

        }
        
        /// <summary>
        /// Group that finds a Pen(width, pattern, colour) clause.
        /// </summary>
        public class lbl_ob_pen_ClassGroup : ClassGroupBase<lbl_ob_pen_Class>
        {
            public lbl_ob_pen_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

            protected override Regex rx { get { return _rx; } }
            /// <summary>
            /// Width is a num, pattern a numi, and colour uses the same three forms as in Font. For
            /// "Pen (1, 2, 0)" width is "1", pattern is "2", and clr is "0", which is also captured
            /// as num because the num alternative is tried first.
            /// </summary>
            static readonly Regex _rx = new Regex("(?<lbl_ob_pen>(?<pen>Pen\\s*\\(\\s*(?<pen_width>(?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+)))\\s*,\\s*(?<pen_pattern>(?<numi>\\d+))\\s*,\\s*(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b))\\s*\\)))", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
            protected override lbl_ob_pen_Class CreateClass(int pos, Match m)
            {
                return new lbl_ob_pen_Class(_shift + pos, m);
            }
        }
        
        public class lbl_ob_pen_Class : MatchClassBase
        {
            public lbl_ob_pen_Class(int pos, Match m)
                : base(pos, m)
            {
            }
            public override String ClassName { get { return "lbl_ob_pen_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }
            /// <summary>
            /// Exposes only the outer pen capture as a child; the inner width, pattern and colour
            /// groups are not listed.
            /// </summary>
            static readonly List<string> _classGroups =
                new List<string> { "pen" };
            public override MatchClassBase[] Matches
            {
                get 
                {
                    if (_matches == null)
                    {
                        // One pen capture per matched clause, ordered like every other Matches
                        // array.
                        _matches =
                            pen.Cast<MatchClassBase>()
                            .OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length).ToArray();
                    }
                    return _matches;
                }
            }
             MatchClassBase[] _matches;

            public pen_ClassGroup pen
            {
                get
                {
                    if (_pen == null)
                    {
                        // Created on first read from the "pen" captures and reused afterwards.
                        _pen = new pen_ClassGroup(_shift,
                            GroupCaptures.Where(cc => cc.Item1 == "pen").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                            );
                    }
                    return _pen; 
                }
            }
            pen_ClassGroup _pen;

        }
        
        /// <summary>
        /// Group that finds the Line clause with an optional Simple, Arrow or None.
        /// </summary>
        public class lbl_ob_line_ClassGroup : ClassGroupBase<lbl_ob_line_Class>
        {
            public lbl_ob_line_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

            protected override Regex rx { get { return _rx; } }
            /// <summary>
            /// The \b works as in Visibility: for "Line Arrows" the optional " Arrow" fails the
            /// boundary, so only "Line" matches.
            /// </summary>
            static readonly Regex _rx = new Regex("(?<lbl_ob_line>Line(\\s+(Simple|Arrow|None))?\\b)", System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.ExplicitCapture);
            protected override lbl_ob_line_Class CreateClass(int pos, Match m)
            {
                return new lbl_ob_line_Class(_shift + pos, m);
            }
        }
        
        public class lbl_ob_line_Class : MatchClassBase
        {
            public lbl_ob_line_Class(int pos, Match m)
                : base(pos, m)
            {
            }
            public override String ClassName { get { return "lbl_ob_line_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }
            static readonly List<string> _classGroups =
                new List<string> { };
            public override MatchClassBase[] Matches
            {
                get 
                {
                    if (_matches == null)
                    {
                        _matches =
                            new MatchClassBase[] {
                            }
                            ;
                    }
                    return _matches;
                }
            }
             MatchClassBase[] _matches;

        }
        
        public partial class lbl_ob_angle_ClassGroup : ClassGroupBase<lbl_ob_angle_Class>
        {
            /// <summary>
            /// Passes position and captures to ClassGroupBase, like every other group constructor
            /// here.
            /// </summary>
            public lbl_ob_angle_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }

            /// <summary>
            /// Returns the static _rx of this partial class; the base class uses it the same way as
            /// in the other groups.
            /// </summary>
            protected override Regex rx { get { return _rx; } }
            protected override lbl_ob_angle_Class CreateClass(int pos, Match m)
            {
                // Same offset rule as the other groups, producing an lbl_ob_angle_Class at _shift
                // plus the match position.
                return new lbl_ob_angle_Class(_shift + pos, m);
            }
        }
        
        #endregion
    }
    
}
