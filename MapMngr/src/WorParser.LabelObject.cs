/*
 * Exposes the named sub-captures of a matched label-object entry as typed group objects, and
 * defines the group that turns regex matches into lbl_Class instances. Each property of
 * lbl_ob_Class takes the inherited GroupCaptures, keeps those tagged with one group name, and
 * sorts them by position in the input. It passes them, with _shift, to a group constructor and
 * caches the result in a backing field on first read. lbl_ClassGroup supplies, through its
 * overrides of ClassGroupBase, the regex and the per-match factory, which offsets each match
 * position by _shift.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;

namespace MapMngr
{
    public partial class WorParser
    {
        public partial class lbl_ob_Class : MatchClassBase
        {
            public numi_ClassGroup numi
            {
                get
                {
                    // The null check makes the group a build-once cache: the first read filters
                    // and sorts, and later reads return the same instance without scanning
                    // GroupCaptures again.
                    if (_numi == null)
                    {
                        // Only tuples whose name equals "numi" exactly are kept, using ordinal,
                        // case-sensitive string equality. Sorting by Index puts them in input
                        // order, so captures at 40, 5 and 22 arrive as 5, 22, 40. With no such
                        // tuple, the constructor receives an empty array rather than null.
                        _numi = new numi_ClassGroup(_shift, GroupCaptures
                            .Where(cc => cc.Item1 == "numi")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _numi;
                }
            }
            /// <summary>
            /// Same cache, filter and sort pattern as numi, keyed on "lbl_ob_table". The literal
            /// must equal the name carried in GroupCaptures exactly, or the group is built from an
            /// empty array without any error.
            /// </summary>
            public lbl_ob_table_ClassGroup lbl_ob_table
            {
                get
                {
                    if (_lbl_ob_table == null)
                    {
                        _lbl_ob_table = new lbl_ob_table_ClassGroup(_shift, GroupCaptures
                            .Where(cc => cc.Item1 == "lbl_ob_table")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _lbl_ob_table;
                }
            }
            public lbl_ob_visibility_ClassGroup lbl_ob_visibility
            {
                get
                {
                    if (_lbl_ob_visibility == null)
                    {
                        _lbl_ob_visibility = new lbl_ob_visibility_ClassGroup(_shift, GroupCaptures
                            .Where(cc => cc.Item1 == "lbl_ob_visibility")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _lbl_ob_visibility;
                }
            }
            public lbl_ob_anchor_ClassGroup lbl_ob_anchor
            {
                get
                {
                    if (_lbl_ob_anchor == null)
                    {
                        _lbl_ob_anchor = new lbl_ob_anchor_ClassGroup(_shift, GroupCaptures
                            .Where(cc => cc.Item1 == "lbl_ob_anchor")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _lbl_ob_anchor;
                }
            }
            public lbl_ob_text_ClassGroup lbl_ob_text
            {
                get
                {
                    if (_lbl_ob_text == null)
                    {
                        _lbl_ob_text = new lbl_ob_text_ClassGroup(_shift, GroupCaptures
                            .Where(cc => cc.Item1 == "lbl_ob_text")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _lbl_ob_text;
                }
            }
            public lbl_ob_position_ClassGroup lbl_ob_position
            {
                get
                {
                    if (_lbl_ob_position == null)
                    {
                        _lbl_ob_position = new lbl_ob_position_ClassGroup(_shift, GroupCaptures
                            .Where(cc => cc.Item1 == "lbl_ob_position")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _lbl_ob_position;
                }
            }
            public lbl_ob_fnt_ClassGroup lbl_ob_fnt
            {
                get
                {
                    if (_lbl_ob_fnt == null)
                    {
                        _lbl_ob_fnt = new lbl_ob_fnt_ClassGroup(_shift, GroupCaptures
                            .Where(cc => cc.Item1 == "lbl_ob_fnt")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _lbl_ob_fnt;
                }
            }
            public lbl_ob_pen_ClassGroup lbl_ob_pen
            {
                get
                {
                    if (_lbl_ob_pen == null)
                    {
                        _lbl_ob_pen = new lbl_ob_pen_ClassGroup(_shift, GroupCaptures
                            .Where(cc => cc.Item1 == "lbl_ob_pen")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _lbl_ob_pen;
                }
            }
            public lbl_ob_line_ClassGroup lbl_ob_line
            {
                get
                {
                    if (_lbl_ob_line == null)
                    {
                        _lbl_ob_line = new lbl_ob_line_ClassGroup(_shift, GroupCaptures
                            .Where(cc => cc.Item1 == "lbl_ob_line")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _lbl_ob_line;
                }
            }
            public lbl_ob_angle_ClassGroup lbl_ob_angle
            {
                get
                {
                    if (_lbl_ob_angle == null)
                    {
                        _lbl_ob_angle = new lbl_ob_angle_ClassGroup(_shift, GroupCaptures
                            .Where(cc => cc.Item1 == "lbl_ob_angle")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _lbl_ob_angle;
                }
            }
            public lbl_ob_follow_ClassGroup lbl_ob_follow
            {
                get
                {
                    if (_lbl_ob_follow == null)
                    {
                        _lbl_ob_follow = new lbl_ob_follow_ClassGroup(_shift, GroupCaptures
                            .Where(cc => cc.Item1 == "lbl_ob_follow")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _lbl_ob_follow;
                }
            }
            public lbl_ob_offset_ClassGroup lbl_ob_offset
            {
                get
                {
                    if (_lbl_ob_offset == null)
                    {
                        _lbl_ob_offset = new lbl_ob_offset_ClassGroup(_shift, GroupCaptures
                            .Where(cc => cc.Item1 == "lbl_ob_offset")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _lbl_ob_offset;
                }
            }
            /// <summary>
            /// Last of the thirteen lazily built groups. Each one receives this object's _shift
            /// unchanged, so all groups share one offset base.
            /// </summary>
            public lbl_ob_callout_ClassGroup lbl_ob_callout
            {
                get
                {
                    if (_lbl_ob_callout == null)
                    {
                        _lbl_ob_callout = new lbl_ob_callout_ClassGroup(_shift, GroupCaptures
                            .Where(cc => cc.Item1 == "lbl_ob_callout")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    }
                    return _lbl_ob_callout;
                }
            }
            /// <summary>
            /// Lists the thirteen group names in the same order as the properties above, each equal
            /// to the string its property filters on. The list and the filter literals match only
            /// by exact string, so a rename must change both.
            /// </summary>
            static readonly List<string> _classGroups = new List<string> {
                "numi"
                , "lbl_ob_table"
                , "lbl_ob_visibility"
                , "lbl_ob_anchor"
                , "lbl_ob_text"
                , "lbl_ob_position"
                , "lbl_ob_fnt"
                , "lbl_ob_pen"
                , "lbl_ob_line"
                , "lbl_ob_angle"
                , "lbl_ob_follow"
                , "lbl_ob_offset"
                , "lbl_ob_callout"
            };
        }
        public partial class lbl_ClassGroup : ClassGroupBase<lbl_Class>
        {
            /// <summary>
            /// Returns _rx as this group's pattern through the rx member that ClassGroupBase
            /// declares as overridable.
            /// </summary>
            protected override Regex rx { get { return _rx; } }
            /// <summary>
            /// Passes the start position and the captures straight to ClassGroupBase; no further
            /// state is kept here.
            /// </summary>
            public lbl_ClassGroup(int pos, Capture[] cc) : base(pos, cc) { }
            /// <summary>
            /// Builds one lbl_Class per match and adds _shift to pos so the new object's position
            /// shares the group's offset base. For example, a group with _shift 100 and a match at
            /// pos 12 yields a lbl_Class created at 112.
            /// </summary>
            protected override lbl_Class CreateClass(int pos, Match m)
            {
                return new lbl_Class(_shift + pos, m);
            }
        }
    }
}
