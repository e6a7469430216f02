/*
 * Turns symbol definitions in parsed text into typed wrappers over regex matches. Each
 * *_ClassGroup supplies a compiled pattern, and its CreateClass wraps each match in a *_Class
 * whose position is offset by the group's _shift. Each *_Class exposes its named sub-captures as
 * further class groups. These are built lazily on first access by filtering GroupCaptures by group
 * name and sorting by index. Matches flattens those sub-groups into one array sorted by position,
 * so a caller can walk a symbol's parts in text order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
    public partial class WorParser
    {
        public partial class sym_fname_Class : MatchClassBase
        {
            public str_ClassGroup str { get 
            { 
                // Built once and cached. It keeps only the captures named "str", sorted by Index
                // so the pieces follow text order, and passes the parent's _shift so child
                // positions use the same offset.
                if (_str == null) _str = new str_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "str").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                return _str;
            } }

            /// <summary>
            /// Names the single capture group this part of the class reads.
            /// </summary>
            private static readonly List<string> _classGroups = new List<string> { "str" };
        }

        /// <summary>
        /// Splits captures into sym_style_Class instances, one per run of digits.
        /// </summary>
        public class sym_style_ClassGroup :  ClassGroupBase<sym_style_Class>
        {
            protected override Regex rx { get { return _rx; } }
            public sym_style_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
            /// <summary>
            /// The match-relative pos is added to this group's _shift, so the created class sees an
            /// offset position rather than one inside the capture.
            /// </summary>
            protected override sym_style_Class CreateClass(int pos, Match m) { return new sym_style_Class(_shift + pos, m); }

            /// <summary>
            /// sym_style and numi wrap the same digits, so for "3" both groups capture "3" at the
            /// same index. ExplicitCapture keeps unnamed parentheses from producing groups.
            /// </summary>
            static readonly Regex _rx = new Regex("(?<sym_style>(?<numi>\\d+))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        }

        public class sym_style_Class : MatchClassBase
        {
            public sym_style_Class(int pos, Match m) : base(pos,m) { }
            public override string ClassName { get { return "sym_style_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }

            private MatchClassBase[] _matches;
            private numi_ClassGroup _numi;
            public override MatchClassBase[] Matches
            {
                get
                {
                    // Sorted by Match_Pos, then by longer Match_Value first, so at a shared start
                    // an enclosing capture comes before the pieces nested inside it. The array is
                    // cached after the first read.
                    if (_matches == null) _matches = numi.Cast<MatchClassBase>().OrderBy(mc=>mc.Match_Pos).ThenByDescending(mc=>mc.Match_Value.Length).ToArray();
                    return _matches;
                }
            }

            public numi_ClassGroup numi { get 
            { 
                // Collects every "numi" capture inside this match. Where a pattern nests several
                // numi groups, all of them land here in index order.
                if (_numi == null) _numi = new numi_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "numi").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                return _numi;
            } }

            /// <summary>
            /// Capture names this class exposes; ClassGroups returns this shared static list.
            /// </summary>
            private static readonly List<string> _classGroups = new List<string> { "numi" };
        }

        /// <summary>
        /// Wraps one three-argument Symbol(...) match: shape, colour and size.
        /// </summary>
        public class sym1_Class : MatchClassBase
        {
            public sym1_Class(int pos, Match m) : base(pos,m) { }
            public override string ClassName { get { return "sym1_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }

            private MatchClassBase[] _matches;
            private sym_shape_ClassGroup _sym_shape;
            private clr_ClassGroup _clr;
            private sym_size_ClassGroup _sym_size;
            public override MatchClassBase[] Matches
            {
                get
                {
                    // The three sub-groups are concatenated and then sorted. Because LINQ OrderBy
                    // is stable, parts with equal position and length keep the concatenation
                    // order: shape, then colour, then size.
                    if (_matches == null) _matches = sym_shape.Cast<MatchClassBase>().Concat(clr.Cast<MatchClassBase>()).Concat(sym_size.Cast<MatchClassBase>()).OrderBy(mc=>mc.Match_Pos).ThenByDescending(mc=>mc.Match_Value.Length).ToArray();
                    return _matches;
                }
            }

            public sym_shape_ClassGroup sym_shape { get 
            { 
                if (_sym_shape == null) _sym_shape = new sym_shape_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sym_shape").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                return _sym_shape;
            } }

            public clr_ClassGroup clr { get 
            { 
                if (_clr == null) _clr = new clr_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "clr").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                return _clr;
            } }

            public sym_size_ClassGroup sym_size { get 
            { 
                if (_sym_size == null) _sym_size = new sym_size_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sym_size").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                return _sym_size;
            } }

            /// <summary>
            /// Same order as the properties and the concatenation in Matches.
            /// </summary>
            private static readonly List<string> _classGroups = new List<string> { "sym_shape", "clr", "sym_size" };
        }

        public class sym1_ClassGroup :  ClassGroupBase<sym1_Class>
        {
            protected override Regex rx { get { return _rx; } }
            public sym1_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
            /// <summary>
            /// As in the other groups, pos is shifted by _shift before the class is built.
            /// </summary>
            protected override sym1_Class CreateClass(int pos, Match m) { return new sym1_Class(_shift + pos, m); }

            /// <summary>
            /// Matches "Symbol(" followed by comma-separated shape, colour and size, with any
            /// whitespace. The colour is a signed decimal or exponent number captured as num, or
            /// RGB(r, g, b). For example, "Symbol(35, RGB(255,0,0), 12)" gives sym_shape "35", clr
            /// "RGB(255,0,0)" and sym_size "12". numi captures 35, 255, 0, 0 and 12 all go into one
            /// group. IgnoreCase also lets "symbol" and "rgb" match.
            /// </summary>
            static readonly Regex _rx = new Regex("(?<sym1>Symbol\\s*\\(\\s*(?<sym_shape>(?<numi>\\d+))\\s*,\\s*(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b))\\s*,\\s*(?<sym_size>(?<numi>\\d+))\\s*\\))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        }

        /// <summary>
        /// Wraps the six-argument Symbol(...) form, which adds a font name, font style and rotation
        /// to the sym1 fields.
        /// </summary>
        public class sym2_Class : MatchClassBase
        {
            public sym2_Class(int pos, Match m) : base(pos,m) { }
            public override string ClassName { get { return "sym2_Class"; } }
            protected override List<string> ClassGroups { get { return _classGroups; } }

            private MatchClassBase[] _matches;
            private sym_shape_ClassGroup _sym_shape;
            private clr_ClassGroup _clr;
            private sym_size_ClassGroup _sym_size;
            private sym_fntname_ClassGroup _sym_fntname;
            private sym_fntstl_ClassGroup _sym_fntstl;
            private sym_rotation_ClassGroup _sym_rotation;
            public override MatchClassBase[] Matches
            {
                get
                {
                    // The six sub-groups are merged into one position-sorted list. At equal start
                    // the longer capture comes first, and ties otherwise keep the concatenation
                    // order.
                    if (_matches == null) _matches = sym_shape.Cast<MatchClassBase>().Concat(clr.Cast<MatchClassBase>()).Concat(sym_size.Cast<MatchClassBase>()).Concat(sym_fntname.Cast<MatchClassBase>()).Concat(sym_fntstl.Cast<MatchClassBase>()).Concat(sym_rotation.Cast<MatchClassBase>()).OrderBy(mc=>mc.Match_Pos).ThenByDescending(mc=>mc.Match_Value.Length).ToArray();
                    return _matches;
                }
            }

            public sym_shape_ClassGroup sym_shape { get 
            { 
                if (_sym_shape == null) _sym_shape = new sym_shape_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sym_shape").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                return _sym_shape;
            } }

            public clr_ClassGroup clr { get 
            { 
                if (_clr == null) _clr = new clr_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "clr").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                return _clr;
            } }

            public sym_size_ClassGroup sym_size { get 
            { 
                if (_sym_size == null) _sym_size = new sym_size_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sym_size").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                return _sym_size;
            } }

            public sym_fntname_ClassGroup sym_fntname { get 
            { 
                // The font name capture keeps its surrounding quotes, because sym_fntname encloses
                // the whole quoted str.
                if (_sym_fntname == null) _sym_fntname = new sym_fntname_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sym_fntname").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                return _sym_fntname;
            } }

            public sym_fntstl_ClassGroup sym_fntstl { get 
            { 
                if (_sym_fntstl == null) _sym_fntstl = new sym_fntstl_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sym_fntstl").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                return _sym_fntstl;
            } }

            public sym_rotation_ClassGroup sym_rotation { get 
            { 
                if (_sym_rotation == null) _sym_rotation = new sym_rotation_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sym_rotation").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                return _sym_rotation;
            } }

            /// <summary>
            /// Same order as the properties and the concatenation in Matches.
            /// </summary>
            private static readonly List<string> _classGroups = new List<string> { "sym_shape", "clr", "sym_size", "sym_fntname", "sym_fntstl", "sym_rotation" };
        }

        public class sym2_ClassGroup :  ClassGroupBase<sym2_Class>
        {
            protected override Regex rx { get { return _rx; } }
            public sym2_ClassGroup(int pos, Capture[] cc) : base(pos, cc) {}
            /// <summary>
            /// pos is offset by _shift before the class is built.
            /// </summary>
            protected override sym2_Class CreateClass(int pos, Match m) { return new sym2_Class(_shift + pos, m); }

            /// <summary>
            /// Extends the sym1 pattern with a double-quoted font name, then font style and
            /// rotation as unsigned integers. Inside the quotes, a pair "" stands for one literal
            /// quote, and line breaks are not allowed. For example, Symbol(64, 255, 10, "MapSym",
            /// 1, 0) yields sym_fntname "\"MapSym\"", sym_fntstl "1" and sym_rotation "0". Because
            /// rotation accepts only digits, a negative angle makes the whole pattern fail.
            /// </summary>
            static readonly Regex _rx = new Regex("(?<sym2>Symbol\\s*\\(\\s*(?<sym_shape>(?<numi>\\d+))\\s*,\\s*(?<clr>((?<num>-?\\d\\.\\d+e-?\\d{1,3}|-?\\d+(\\.\\d+)?|(\\.\\d+))|RGB\\s*\\(\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*,\\s*(?<numi>\\d+)\\s*\\)|-1\\b))\\s*,\\s*(?<sym_size>(?<numi>\\d+))\\s*,\\s*(?<sym_fntname>(?<str>\"([^\"\\r\\n]|\"\")*\"))\\s*,\\s*(?<sym_fntstl>(?<numi>\\d+))\\s*,\\s*(?<sym_rotation>(?<numi>\\d+))\\s*\\))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        }

        public partial class sym3_ClassGroup :  ClassGroupBase<sym3_Class>
        {
            /// <summary>
            /// Hands the base class this group's static pattern, as the other groups do.
            /// </summary>
            protected override Regex rx { get { return _rx; } }
        }
    }
}
