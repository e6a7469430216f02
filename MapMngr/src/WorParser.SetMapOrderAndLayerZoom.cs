/*
 * Recognises map and layer setting clauses (group layers, layer order, distance type, XY units,
 * image handling, and layer editable, selectable and zoom settings), using one compiled regular
 * expression per clause kind. Each ClassGroup supplies its pattern through rx and turns every
 * match into its Class through CreateClass, adding its _shift to the match position. Each Class
 * exposes the named sub-captures of its match (numi, str, xu, num, du) as child ClassGroups, which
 * are built lazily from GroupCaptures and sorted by input index. Matches merges those children
 * into one array and caches it on first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
    public partial class WorParser
    {
        public partial class sm_groupLayer_ClassGroup : ClassGroupBase<sm_groupLayer_Class>
        {
            /// <summary>
            /// Matches GroupLayer followed by either an integer (numi) or a double-quoted name
            /// (str), then an optional Display with On or Off, an optional Title with its own
            /// quoted string, and an optional Ungroup or Ungroup All. Quoted strings cannot span
            /// lines, and a doubled quote stands for an embedded quote. Both the name and the title
            /// land in str, so GroupLayer "Roads" Title "Main" gives two str captures, quotes
            /// included. Under ExplicitCapture only named groups capture, and IgnoreCase accepts
            /// keywords in any case.
            /// </summary>
            private static readonly Regex _rx = new Regex(
                @"(?<sm_groupLayer>GroupLayer\s+((?<numi>\d+)|(?<str>""([^""\r\n]|"""")*""))(\s+(Display(\s+(On|Off))?\b))?(\s+Title\s+(?<str>""([^""\r\n]|"""")*""))?(\s+Ungroup(\s+All)?\b)?)",
                RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Wraps one GroupLayer match; its number or quoted operands are reached through numi and
        /// str and merged in Matches.
        /// </summary>
        public class sm_groupLayer_Class : MatchClassBase
        {
            /// <summary>
            /// These caches stay null until their property is first read, and are then reused on
            /// every later read.
            /// </summary>
            private MatchClassBase[] _matches;
            private numi_ClassGroup _numi;
            private str_ClassGroup _str;

            public sm_groupLayer_Class(int pos, Match m)
                : base(pos, m)
            {
            }

            public override string ClassName
            {
                get { return "sm_groupLayer_Class"; }
            }

            /// <summary>
            /// Names the named regex groups this match exposes as child groups, using the same
            /// spellings as the pattern and as the literals the numi and str getters filter on.
            /// </summary>
            private static readonly List<string> _classGroups =
                new List<string>
                {
                    "numi",
                    "str",
                };

            protected override List<string> ClassGroups
            {
                get { return _classGroups; }
            }

            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                    {
                        // Merges both child groups and sorts them by Match_Pos; when two entries
                        // start at the same position, the longer Match_Value comes first. For
                        // GroupLayer 7 Title "A", the numi entry precedes the str entry because it
                        // starts earlier.
                        _matches = numi.Cast<MatchClassBase>()
                            .Concat(str.Cast<MatchClassBase>())
                            .OrderBy(mc => mc.Match_Pos)
                            .ThenByDescending(mc => mc.Match_Value.Length)
                            .ToArray();
                    }
                    return _matches;
                }
            }

            public numi_ClassGroup numi
            {
                get
                {
                    if (_numi == null)
                    {
                        // Keeps only GroupCaptures entries whose Item1 is exactly "numi" (string
                        // == is ordinal and case-sensitive), takes the Capture in Item2 and sorts
                        // by Index so the captures follow input order; the new group receives this
                        // match's _shift.
                        _numi = new numi_ClassGroup(_shift,
                            GroupCaptures
                                .Where(cc => cc.Item1 == "numi")
                                .Select(ss => ss.Item2)
                                .OrderBy(c => c.Index)
                                .ToArray());
                    }
                    return _numi;
                }
            }

            public str_ClassGroup str
            {
                get
                {
                    if (_str == null)
                    {
                        // Built the same way as numi but from "str" entries; when a Title is
                        // present this group holds two captures, with the name first because Index
                        // sorts it ahead of the title.
                        _str = new str_ClassGroup(_shift,
                            GroupCaptures
                                .Where(cc => cc.Item1 == "str")
                                .Select(ss => ss.Item2)
                                .OrderBy(c => c.Index)
                                .ToArray());
                    }
                    return _str;
                }
            }
        }

        /// <summary>
        /// Recognises Order clauses and wraps each match in sm_order_Class.
        /// </summary>
        public class sm_order_ClassGroup : ClassGroupBase<sm_order_Class>
        {
            /// <summary>
            /// Matches Order, an optional GroupLayers or Layers keyword, then any number of
            /// integers separated by commas or whitespace, then an optional DestGroupLayer n with
            /// an optional Position n. Every integer, including the destination and position
            /// values, is captured under numi. So Order 3, 1, 2 DestGroupLayer 5 Position 1 yields
            /// numi captures 3, 1, 2, 5, 1, and only their place in the text tells them apart. A
            /// bare Order with no numbers still matches.
            /// </summary>
            private static readonly Regex _rx = new Regex(
                @"(?<sm_order>Order(\s+(GroupLayers|Layers)\b)?((\s*,\s*|\s+)(?<numi>\d+))*(\s+DestGroupLayer\s+(?<numi>\d+)(\s+Position\s+(?<numi>\d+))?)?)",
                RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);

            public sm_order_ClassGroup(int pos, Capture[] cc)
                : base(pos, cc)
            {
            }

            /// <summary>
            /// Hands the base class this group's static pattern; every ClassGroup here overrides rx
            /// with its own.
            /// </summary>
            protected override Regex rx
            {
                get { return _rx; }
            }

            protected override sm_order_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
            {
                // The position passed on is the match position plus this group's _shift; for
                // example, a match at 4 in a group with _shift 100 is created at 104.
                return new sm_order_Class(_shift + pos, m);
            }
        }

        /// <summary>
        /// Wraps one Order match; every integer it contains is reached through numi.
        /// </summary>
        public class sm_order_Class : MatchClassBase
        {
            private MatchClassBase[] _matches;
            private numi_ClassGroup _numi;

            public sm_order_Class(int pos, Match m)
                : base(pos, m)
            {
            }

            public override string ClassName
            {
                get { return "sm_order_Class"; }
            }

            private static readonly List<string> _classGroups =
                new List<string>
                {
                    "numi",
                };

            protected override List<string> ClassGroups
            {
                get { return _classGroups; }
            }

            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                    {
                        // Only numi contributes, so Matches is just numi's captures ordered by
                        // position, with the longer value first on ties.
                        _matches = numi.Cast<MatchClassBase>()
                            .OrderBy(mc => mc.Match_Pos)
                            .ThenByDescending(mc => mc.Match_Value.Length)
                            .ToArray();
                    }
                    return _matches;
                }
            }

            public numi_ClassGroup numi
            {
                get
                {
                    if (_numi == null)
                    {
                        // Collects every numi capture (list items, DestGroupLayer and Position
                        // values alike) sorted by Index, so they keep the order in which they
                        // appear in the text.
                        _numi = new numi_ClassGroup(_shift,
                            GroupCaptures
                                .Where(cc => cc.Item1 == "numi")
                                .Select(ss => ss.Item2)
                                .OrderBy(c => c.Index)
                                .ToArray());
                    }
                    return _numi;
                }
            }
        }

        /// <summary>
        /// Recognises Distance Type clauses and wraps each match in sm_distance_Class.
        /// </summary>
        public class sm_distance_ClassGroup : ClassGroupBase<sm_distance_Class>
        {
            /// <summary>
            /// Requires Distance Type followed by the whole word Spherical or Cartesian; the choice
            /// is matched but not captured, so the match value is all a consumer sees.
            /// </summary>
            private static readonly Regex _rx = new Regex(
                @"(?<sm_distance>Distance\s+Type\s+(Spherical|Cartesian)\b)",
                  RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);

            public sm_distance_ClassGroup(int pos, Capture[] cc)
                : base(pos, cc)
            {
            }

            protected override Regex rx
            {
                get { return _rx; }
            }

            protected override sm_distance_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
            {
                // Same offsetting as the other ClassGroups: match position plus _shift.
                return new sm_distance_Class(_shift + pos, m);
            }
        }

        /// <summary>
        /// Wraps one Distance Type match, which has no sub-groups.
        /// </summary>
        public class sm_distance_Class : MatchClassBase
        {
            private MatchClassBase[] _matches;

            public sm_distance_Class(int pos, Match m)
                : base(pos, m)
            {
            }

            public override string ClassName
            {
                get { return "sm_distance_Class"; }
            }

            /// <summary>
            /// Empty, because the pattern has no named group below sm_distance.
            /// </summary>
            private static readonly List<string> _classGroups =
                new List<string>
                {
                };

            protected override List<string> ClassGroups
            {
                get { return _classGroups; }
            }

            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                    {
                        // Always an empty array, created on first read and then reused.
                        _matches =
                            new MatchClassBase[]
                            {
                            };
                    }
                    return _matches;
                }
            }
        }

        /// <summary>
        /// Recognises XY Units clauses and wraps each match in sm_xyu_Class.
        /// </summary>
        public class sm_xyu_ClassGroup : ClassGroupBase<sm_xyu_Class>
        {
            /// <summary>
            /// Matches XY Units followed by a quoted unit name from a fixed list, captured as xu
            /// with its quotes; this list includes "degree" and "survey ft" with a space. An
            /// optional Display Decimal (with On or Off) or Display Grid (optionally MGRS, or USNG
            /// with an optional Datum n) may follow, where n is captured as numi. IgnoreCase means
            /// "KM" is accepted as well as "km". XY Units "degree" Display Grid USNG Datum 104
            /// gives xu "degree" and numi 104.
            /// </summary>
            private static readonly Regex _rx = new Regex(
                @"(?<sm_xyu>XY\s+Units\s+(?<xu>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd""|""degree"")(\s+Display\s+(Decimal(\s+(On|Off)\b)?|Grid\b(\s+(MGRS\b|USNG\b(\s+Datum\s+(?<numi>\d+))?))?))?)",
                                                                          RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);

            public sm_xyu_ClassGroup(int pos, Capture[] cc)
                : base(pos, cc)
            {
            }

            protected override Regex rx
            {
                get { return _rx; }
            }

            protected override sm_xyu_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
            {
                return new sm_xyu_Class(_shift + pos, m);
            }
        }

        /// <summary>
        /// Wraps one XY Units match; the unit is reached through xu and the USNG datum number
        /// through numi.
        /// </summary>
        public class sm_xyu_Class : MatchClassBase
        {
            private MatchClassBase[] _matches;
            private xu_ClassGroup _xu;
            private numi_ClassGroup _numi;

            public sm_xyu_Class(int pos, Match m)
                : base(pos, m)
            {
            }

            public override string ClassName
            {
                get { return "sm_xyu_Class"; }
            }

            /// <summary>
            /// Uses the same spellings as the xu and numi named groups in the pattern and in the
            /// getters below.
            /// </summary>
            private static readonly List<string> _classGroups =
                new List<string>
                {
                    "xu",
                    "numi",
                };

            protected override List<string> ClassGroups
            {
                get { return _classGroups; }
            }

            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                    {
                        // Merges xu and numi by position; the unit always precedes Display in the
                        // pattern, so the xu entry sorts first whenever a datum is present.
                        _matches = xu.Cast<MatchClassBase>()
                            .Concat(numi.Cast<MatchClassBase>())
                            .OrderBy(mc => mc.Match_Pos)
                            .ThenByDescending(mc => mc.Match_Value.Length)
                            .ToArray();
                    }
                    return _matches;
                }
            }

            public xu_ClassGroup xu
            {
                get
                {
                    if (_xu == null)
                    {
                        // Filters GroupCaptures on the exact name "xu"; a match has exactly one
                        // such capture, because the unit is required and not repeated.
                        _xu = new xu_ClassGroup(_shift,
                            GroupCaptures
                                .Where(cc => cc.Item1 == "xu")
                                .Select(ss => ss.Item2)
                                .OrderBy(c => c.Index)
                                .ToArray());
                    }
                    return _xu;
                }
            }

            public numi_ClassGroup numi
            {
                get
                {
                    if (_numi == null)
                    {
                        // Holds at most one capture, the USNG datum, and is empty for Decimal,
                        // MGRS or a clause without Display.
                        _numi = new numi_ClassGroup(_shift,
                            GroupCaptures
                                .Where(cc => cc.Item1 == "numi")
                                .Select(ss => ss.Item2)
                                .OrderBy(c => c.Index)
                                .ToArray());
                    }
                    return _numi;
                }
            }
        }

        /// <summary>
        /// Recognises Image clauses and wraps each match in sm_image_Class.
        /// </summary>
        public class sm_image_ClassGroup : ClassGroupBase<sm_image_Class>
        {
            /// <summary>
            /// Matches Image followed by one or more Reprojection (None, Always or Auto) or
            /// Resampling (CubicConvolution or NearestNeighbor) settings, repeatable and in any
            /// order, for example Image Resampling NearestNeighbor Reprojection Auto. None of the
            /// values is captured.
            /// </summary>
            private static readonly Regex _rx = new Regex(
                @"(?<sm_image>Image(\s+(Reprojection\s+(None|Always|Auto)|Resampling\s+(CubicConvolution|NearestNeighbor)))+\b)",
                RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);

            public sm_image_ClassGroup(int pos, Capture[] cc)
                : base(pos, cc)
            {
            }

            protected override Regex rx
            {
                get { return _rx; }
            }

            protected override sm_image_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
            {
                return new sm_image_Class(_shift + pos, m);
            }
        }

        /// <summary>
        /// Wraps one Image match; it has no sub-groups, so ClassGroups is empty and Matches returns
        /// an empty array.
        /// </summary>
        public class sm_image_Class : MatchClassBase
        {
            private MatchClassBase[] _matches;

            public sm_image_Class(int pos, Match m)
                : base(pos, m)
            {
            }

            public override string ClassName
            {
                get { return "sm_image_Class"; }
            }

            private static readonly List<string> _classGroups =
                new List<string>
                {
                };

            protected override List<string> ClassGroups
            {
                get { return _classGroups; }
            }

            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                    {
                        _matches =
                            new MatchClassBase[]
                            {
                            };
                    }
                    return _matches;
                }
            }
        }

        /// <summary>
        /// Recognises Editable settings and wraps each match in layr_editable_Class.
        /// </summary>
        public class layr_editable_ClassGroup : ClassGroupBase<layr_editable_Class>
        {
            /// <summary>
            /// Matches Editable with an optional On or Off. Because of the trailing \b, Editable
            /// Off matches whole, while Editable Offset backtracks and matches only Editable.
            /// </summary>
            private static readonly Regex _rx = new Regex(
                @"(?<layr_editable>Editable(\s+(On|Off))?\b)",
                RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);

            public layr_editable_ClassGroup(int pos, Capture[] cc)
                : base(pos, cc)
            {
            }

            protected override Regex rx
            {
                get { return _rx; }
            }

            protected override layr_editable_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
            {
                return new layr_editable_Class(_shift + pos, m);
            }
        }

        /// <summary>
        /// Wraps one Editable match, which has no sub-groups.
        /// </summary>
        public class layr_editable_Class : MatchClassBase
        {
            private MatchClassBase[] _matches;

            public layr_editable_Class(int pos, Match m)
                : base(pos, m)
            {
            }

            public override string ClassName
            {
                get { return "layr_editable_Class"; }
            }

            private static readonly List<string> _classGroups =
                new List<string>
                {
                };

            protected override List<string> ClassGroups
            {
                get { return _classGroups; }
            }

            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                    {
                        _matches =
                            new MatchClassBase[]
                            {
                            };
                    }
                    return _matches;
                }
            }
        }

        /// <summary>
        /// Recognises Selectable settings and wraps each match in layr_selectable_Class.
        /// </summary>
        public class layr_selectable_ClassGroup : ClassGroupBase<layr_selectable_Class>
        {
            /// <summary>
            /// Has the same shape as the Editable pattern: Selectable, an optional On or Off, and a
            /// word boundary at the end.
            /// </summary>
            private static readonly Regex _rx = new Regex(
                @"(?<layr_selectable>Selectable(\s+(On|Off))?\b)",
                RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);

            public layr_selectable_ClassGroup(int pos, Capture[] cc)
                : base(pos, cc)
            {
            }

            protected override Regex rx
            {
                get { return _rx; }
            }

            protected override layr_selectable_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
            {
                return new layr_selectable_Class(_shift + pos, m);
            }
        }

        /// <summary>
        /// Wraps one Selectable match, which has no sub-groups; Matches stays empty.
        /// </summary>
        public class layr_selectable_Class : MatchClassBase
        {
            private MatchClassBase[] _matches;

            public layr_selectable_Class(int pos, Match m)
                : base(pos, m)
            {
            }

            public override string ClassName
            {
                get { return "layr_selectable_Class"; }
            }

            private static readonly List<string> _classGroups =
                new List<string>
                {
                };

            protected override List<string> ClassGroups
            {
                get { return _classGroups; }
            }

            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                    {
                        _matches =
                            new MatchClassBase[]
                            {
                            };
                    }
                    return _matches;
                }
            }
        }

        /// <summary>
        /// Recognises layer Zoom ranges and wraps each match in layr_zoom_Class.
        /// </summary>
        public class layr_zoom_ClassGroup : ClassGroupBase<layr_zoom_Class>
        {
            /// <summary>
            /// Matches Zoom ( a , b ) with both numbers captured as num, then an optional Units
            /// with a quoted unit captured as du, then an optional On or Off. Each number is tried
            /// first in exponent form with one leading digit and one to three exponent digits
            /// (1.5e3), then as an optionally signed integer or decimal (-2, 0.25), then as a bare
            /// fraction (.5). The exponent form needs a fractional part, so 1e3 does not match, and
            /// the bare fraction takes no sign. Unlike XY Units, the du list has no "degree".
            /// </summary>
            private static readonly Regex _rx = new Regex(
                @"(?<layr_zoom>Zoom\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\)(\s+Units\s+(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd""))?(\s+(On|Off)\b)?)",
                RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase);

            public layr_zoom_ClassGroup(int pos, Capture[] cc)
                : base(pos, cc)
            {
            }

            protected override Regex rx
            {
                get { return _rx; }
            }

            protected override layr_zoom_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
            {
                return new layr_zoom_Class(_shift + pos, m);
            }
        }

        /// <summary>
        /// Wraps one Zoom match: the two bounds are reached through num and the optional unit
        /// through du.
        /// </summary>
        public class layr_zoom_Class : MatchClassBase
        {
            private MatchClassBase[] _matches;
            private num_ClassGroup _num;
            private du_ClassGroup _du;

            public layr_zoom_Class(int pos, Match m)
                : base(pos, m)
            {
            }

            public override string ClassName
            {
                get { return "layr_zoom_Class"; }
            }

            private static readonly List<string> _classGroups =
                new List<string>
                {
                    "num",
                    "du",
                };

            protected override List<string> ClassGroups
            {
                get { return _classGroups; }
            }

            public override MatchClassBase[] Matches
            {
                get
                {
                    if (_matches == null)
                    {
                        // Merges num and du by start position, so Zoom (0, 5000) Units "km" yields
                        // 0, then 5000, then the unit.
                        _matches = num.Cast<MatchClassBase>()
                            .Concat(du.Cast<MatchClassBase>())
                            .OrderBy(mc => mc.Match_Pos)
                            .ThenByDescending(mc => mc.Match_Value.Length)
                            .ToArray();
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
                        // The pattern requires both num groups and repeats neither, so a match
                        // carries exactly two num captures, with the left value first by Index.
                        _num = new num_ClassGroup(_shift,
                            GroupCaptures
                                .Where(cc => cc.Item1 == "num")
                                .Select(ss => ss.Item2)
                                .OrderBy(c => c.Index)
                                .ToArray());
                    }
                    return _num;
                }
            }

            public du_ClassGroup du
            {
                get
                {
                    if (_du == null)
                    {
                        // Holds the unit capture with its quotes, or nothing when Units is absent.
                        _du = new du_ClassGroup(_shift,
                            GroupCaptures
                                .Where(cc => cc.Item1 == "du")
                                .Select(ss => ss.Item2)
                                .OrderBy(c => c.Index)
                                .ToArray());
                    }
                    return _du;
                }
            }
        }
    }
}
