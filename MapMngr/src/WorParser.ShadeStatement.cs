/*
 * Turns the captures of a regular-expression match into typed group objects, one per group name,
 * for two match classes inside WorParser. Each group property filters GroupCaptures by its name,
 * orders those captures by their Index in the input text, and wraps them with the inherited _shift
 * value. The result is stored in a backing field, so the filtering runs only on the first read of
 * each property. Shade_Class also merges its groups into a single Matches array ordered by
 * position, and shb_Class keeps its seven group names in a static list.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.XPath;

namespace MapMngr
{
    public partial class WorParser
    {
        public partial class Shade_Class : MatchClassBase
        {
            /// <summary>
            /// Merged, sorted array of the items of every group; null until Matches is first read,
            /// then reused for the life of the instance.
            /// </summary>
            private MatchClassBase[] _matches;
            /// <summary>
            /// Each backing field below stays null until its property is first read. The ??
            /// assignment then builds the group and keeps it, so later reads return that same
            /// instance without filtering again.
            /// </summary>
            private sh_window_ClassGroup _sh_window;
            private sh_layr_ClassGroup _sh_layr;
            private sh_withMetadata_ClassGroup _sh_withMetadata;
            private sh_with_ClassGroup _sh_with;
            private sh_ignore_ClassGroup _sh_ignore;
            private shr_ClassGroup _shr;
            private shv_ClassGroup _shv;
            private shd_ClassGroup _shd;
            private shs_ClassGroup _shs;
            private shp_ClassGroup _shp;
            private shb_ClassGroup _shb;
            private dsgn_ClassGroup _dsgn;
            /// <summary>
            /// Position and match go straight to MatchClassBase; no group is built here, only later
            /// on demand.
            /// </summary>
            public Shade_Class(int pos, Match m) : base(pos, m) { }
            public override string ClassName => "Shade_Class";
            protected override System.Collections.Generic.List<string> ClassGroups => _classGroups;
            public override MatchClassBase[] Matches
            {
                get
                {
                    // Reading Matches makes every group property build its group, then joins their
                    // items into one array. Items are ordered by Match_Pos, and among items that
                    // start at the same position the longer Match_Value comes first. For example,
                    // two items at position 10 with values of length 5 and 3 come out with the
                    // 5-long one first. The array is cached, so it shows the groups as they were
                    // on the first read.
                    return _matches ?? (_matches = sh_window.Cast<MatchClassBase>()
                        .Concat(sh_layr.Cast<MatchClassBase>())
                        .Concat(sh_withMetadata.Cast<MatchClassBase>())
                        .Concat(sh_with.Cast<MatchClassBase>())
                        .Concat(sh_ignore.Cast<MatchClassBase>())
                        .Concat(shr.Cast<MatchClassBase>())
                        .Concat(shv.Cast<MatchClassBase>())
                        .Concat(shd.Cast<MatchClassBase>())
                        .Concat(shs.Cast<MatchClassBase>())
                        .Concat(shp.Cast<MatchClassBase>())
                        .Concat(shb.Cast<MatchClassBase>())
                        .Concat(dsgn.Cast<MatchClassBase>())
                        .OrderBy(mc => mc.Match_Pos)
                        .ThenByDescending(mc => mc.Match_Value.Length).ToArray());
                }
            }
            public sh_window_ClassGroup sh_window
            {
                get
                {
                    // Keeps only the captures tagged "sh_window" and sorts them by Index, so
                    // captures found at 40 and then 12 are stored as 12, then 40. When no capture
                    // carries this name, the group is built over an empty array.
                    return _sh_window ?? (_sh_window = new sh_window_ClassGroup
                        (_shift,
                        GroupCaptures.Where(cc => cc.Item1 == "sh_window")
                        .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                        )
                    );
                }
            }
            public sh_layr_ClassGroup sh_layr
            {
                get
                {
                    // Same pattern with the name "sh_layr". The tag must match exactly, because
                    // string == compares ordinally and is case-sensitive.
                    return _sh_layr ?? (_sh_layr = new sh_layr_ClassGroup
                        (_shift,
                        GroupCaptures.Where(cc => cc.Item1 == "sh_layr")
                        .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                        )
                    );
                }
            }
            public sh_withMetadata_ClassGroup sh_withMetadata
            {
                get
                {
                    // "sh_withMetadata" and "sh_with" are filtered apart by exact equality, so a
                    // capture tagged "sh_withMetadata" never lands in sh_with even though the two
                    // names share a prefix.
                    return _sh_withMetadata ?? (_sh_withMetadata = new sh_withMetadata_ClassGroup
                        (_shift,
                        GroupCaptures.Where(cc => cc.Item1 == "sh_withMetadata")
                        .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                        )
                    );
                }
            }
            public sh_with_ClassGroup sh_with
            {
                get
                {
                    // Holds only captures tagged exactly "sh_with"; see the note on
                    // sh_withMetadata above.
                    return _sh_with ?? (_sh_with = new sh_with_ClassGroup
                        (_shift,
                        GroupCaptures.Where(cc => cc.Item1 == "sh_with")
                        .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                        )
                    );
                }
            }
            public sh_ignore_ClassGroup sh_ignore
            {
                get
                {
                    // Captures tagged "sh_ignore" are still wrapped and still merged into Matches
                    // like every other group.
                    return _sh_ignore ?? (_sh_ignore = new sh_ignore_ClassGroup
                        (_shift,
                        GroupCaptures.Where(cc => cc.Item1 == "sh_ignore")
                        .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                        )
                    );
                }
            }
            public shr_ClassGroup shr
            {
                get
                {
                    // Built from captures tagged "shr", ordered by Index.
                    return _shr ?? (_shr = new shr_ClassGroup
                        (_shift,
                        GroupCaptures.Where(cc => cc.Item1 == "shr")
                        .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                        )
                    );
                }
            }
            public shv_ClassGroup shv
            {
                get
                {
                    // Built from captures tagged "shv", ordered by Index; the last group getter of
                    // Shade_Class shown here.
                    return _shv ?? (_shv = new shv_ClassGroup
                        (_shift,
                        GroupCaptures.Where(cc => cc.Item1 == "shv")
                        .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                        )
                    );
                }
            }
        }
        public partial class shb_Class : MatchClassBase
        {
            /// <summary>
            /// shb_Class follows the same lazy pattern for its own group names: each getter reads
            /// GroupCaptures once per instance and then returns the stored group.
            /// </summary>
            public shb_bar_ClassGroup shb_bar
            {
                get
                {
                    return _shb_bar ?? (_shb_bar = new shb_bar_ClassGroup
                        (_shift,
                        GroupCaptures.Where(cc => cc.Item1 == "shb_bar")
                        .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                        )
                    );
                }
            }
            /// <summary>
            /// Captures tagged "shb_maxSize", sorted by Index before wrapping.
            /// </summary>
            public shb_maxSize_ClassGroup shb_maxSize
            {
                get
                {
                    return _shb_maxSize ?? (_shb_maxSize = new shb_maxSize_ClassGroup
                        (_shift,
                        GroupCaptures.Where(cc => cc.Item1 == "shb_maxSize")
                        .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                        )
                    );
                }
            }
            /// <summary>
            /// Captures tagged "shb_border"; this getter and shb_frame are independent, so reading
            /// one does not build the other.
            /// </summary>
            public shb_border_ClassGroup shb_border
            {
                get
                {
                    return _shb_border ?? (_shb_border = new shb_border_ClassGroup
                        (_shift,
                        GroupCaptures.Where(cc => cc.Item1 == "shb_border")
                        .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                        )
                    );
                }
            }
            public shb_frame_ClassGroup shb_frame
            {
                get
                {
                    return _shb_frame ?? (_shb_frame = new shb_frame_ClassGroup
                        (_shift,
                        GroupCaptures.Where(cc => cc.Item1 == "shb_frame")
                        .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                        )
                    );
                }
            }
            /// <summary>
            /// Captures tagged "shb_width", sorted by Index.
            /// </summary>
            public shb_width_ClassGroup shb_width
            {
                get
                {
                    return _shb_width ?? (_shb_width = new shb_width_ClassGroup
                        (_shift,
                        GroupCaptures.Where(cc => cc.Item1 == "shb_width")
                        .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                        )
                    );
                }
            }
            /// <summary>
            /// Captures tagged "shb_position", sorted by Index.
            /// </summary>
            public shb_position_ClassGroup shb_position
            {
                get
                {
                    return _shb_position ?? (_shb_position = new shb_position_ClassGroup
                        (_shift,
                        GroupCaptures.Where(cc => cc.Item1 == "shb_position")
                        .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                        )
                    );
                }
            }
            /// <summary>
            /// Captures tagged "shb_style", sorted by Index; like the other getters, it passes the
            /// same _shift that every group of this instance receives.
            /// </summary>
            public shb_style_ClassGroup shb_style
            {
                get
                {
                    return _shb_style ?? (_shb_style = new shb_style_ClassGroup
                        (_shift,
                        GroupCaptures.Where(cc => cc.Item1 == "shb_style")
                        .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray()
                        )
                    );
                }
            }
            /// <summary>
            /// The seven names match the filter strings used by the getters above, in the same
            /// order. The list is static, so all shb_Class instances share one copy.
            /// </summary>
            private static readonly System.Collections.Generic.List<string> _classGroups = new System.Collections.Generic.List<string> { "shb_bar", "shb_maxSize", "shb_border", "shb_frame", "shb_width", "shb_position", "shb_style" };
        }
    }
}
