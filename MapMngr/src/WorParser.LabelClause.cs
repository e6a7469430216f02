/*
 * Splits one regex match of a label clause into per-option groups, one for each named group such
 * as lbl_line, lbl_pen or lbl_ob, and merges them back into a single position-ordered list of
 * sub-matches. Each group property filters the inherited GroupCaptures by group name, sorts those
 * captures by Index and wraps them with _shift in its own ClassGroup type. Each one is built on
 * first read and cached in its backing field. Matches reads every group property, so reading it
 * builds all the groups at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MapMngr
{
    public partial class WorParser
    {
        public partial class lbl_Class : MatchClassBase
        {
            /// <summary>
            /// Passes the position and regex match straight to MatchClassBase; no group is built
            /// here, only later when a property is first read.
            /// </summary>
            public lbl_Class(int pos, System.Text.RegularExpressions.Match m)
                : base(pos, m)
            {
            }
            /// <summary>
            /// Returns a fixed name that is the same as the type's own name.
            /// </summary>
            public override string ClassName { get { return "lbl_Class"; } }
            /// <summary>
            /// Hands the base class the list stored in _classGroups.
            /// </summary>
            protected override List<string> ClassGroups { get { return _classGroups; } }
            /// <summary>
            /// Cache for Matches; stays null until the first read, then holds the sorted array.
            /// </summary>
            MatchClassBase[] _matches;
            /// <summary>
            /// Puts every option group's sub-matches into one array, sorted by Match_Pos, with ties
            /// going to the longer Match_Value first. For example, sub-matches "pen" and
            /// "pen(1,2,3)" that both start at position 10 come out as "pen(1,2,3)" then "pen".
            /// That way the widest match at a position is seen before any shorter one inside it.
            /// </summary>
            public override MatchClassBase[] Matches
            {
                get
                {
                    // The array is built only once; later reads return the cached array without
                    // reading the groups again.
                    if (_matches == null)
                        _matches = lbl_line.Cast<MatchClassBase>().Concat(lbl_position.Cast<MatchClassBase>())
                                           .Concat(lbl_autoRetry.Cast<MatchClassBase>()).Concat(lbl_fnt.Cast<MatchClassBase>())
                                           .Concat(lbl_pen.Cast<MatchClassBase>()).Concat(lbl_with.Cast<MatchClassBase>())
                                           .Concat(lbl_parallel.Cast<MatchClassBase>()).Concat(lbl_follow.Cast<MatchClassBase>())
                                           .Concat(lbl_visibility.Cast<MatchClassBase>()).Concat(lbl_auto.Cast<MatchClassBase>())
                                           .Concat(lbl_overlap.Cast<MatchClassBase>()).Concat(lbl_partialSegments.Cast<MatchClassBase>())
                                           .Concat(lbl_duplicates.Cast<MatchClassBase>()).Concat(lbl_max.Cast<MatchClassBase>())
                                           .Concat(lbl_offset.Cast<MatchClassBase>()).Concat(lbl_default.Cast<MatchClassBase>())
                                           .Concat(lbl_labelAlpha.Cast<MatchClassBase>()).Concat(lbl_autoPosition.Cast<MatchClassBase>())
                                           .Concat(lbl_autoSizes.Cast<MatchClassBase>()).Concat(lbl_autoSizeStep.Cast<MatchClassBase>())
                                           .Concat(lbl_suppressIfNoFit.Cast<MatchClassBase>()).Concat(lbl_autoCallout.Cast<MatchClassBase>())
                                           .Concat(lbl_abbreviation.Cast<MatchClassBase>()).Concat(lbl_ov.Cast<MatchClassBase>()).Concat(lbl_ob.Cast<MatchClassBase>())
                                           .OrderBy(mc => mc.Match_Pos).ThenByDescending(mc => mc.Match_Value.Length)
                                           .ToArray();
                    return _matches;
                }
            }
            /// <summary>
            /// Backing field for lbl_line; null until the property is first read.
            /// </summary>
            private lbl_line_ClassGroup _lbl_line;
            /// <summary>
            /// Builds the group from the captures tagged "lbl_line", sorted by Index so they follow
            /// the order of the source text, and passes _shift to the group along with them. If
            /// there are no such captures, the group gets an empty array rather than null.
            /// </summary>
            public lbl_line_ClassGroup lbl_line
            {
                get
                {
                    if (_lbl_line == null)
                        _lbl_line = new lbl_line_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_line").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _lbl_line;
                }
            }
            private lbl_position_ClassGroup _lbl_position;
            /// <summary>
            /// Same lazy pattern as lbl_line, using the captures tagged "lbl_position".
            /// </summary>
            public lbl_position_ClassGroup lbl_position
            {
                get
                {
                    if (_lbl_position == null)
                        _lbl_position = new lbl_position_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_position").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _lbl_position;
                }
            }
            private lbl_autoRetry_ClassGroup _lbl_autoRetry;
            /// <summary>
            /// Built lazily from the captures tagged "lbl_autoRetry", in Index order.
            /// </summary>
            public lbl_autoRetry_ClassGroup lbl_autoRetry
            {
                get
                {
                    if (_lbl_autoRetry == null)
                        _lbl_autoRetry = new lbl_autoRetry_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_autoRetry").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _lbl_autoRetry;
                }
            }
            private lbl_fnt_ClassGroup _lbl_fnt;
            /// <summary>
            /// Built lazily from the captures tagged "lbl_fnt", in Index order.
            /// </summary>
            public lbl_fnt_ClassGroup lbl_fnt
            {
                get
                {
                    if (_lbl_fnt == null)
                        _lbl_fnt = new lbl_fnt_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_fnt").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _lbl_fnt;
                }
            }
            private lbl_pen_ClassGroup _lbl_pen;
            /// <summary>
            /// Built lazily from the captures tagged "lbl_pen", in Index order.
            /// </summary>
            public lbl_pen_ClassGroup lbl_pen
            {
                get
                {
                    if (_lbl_pen == null)
                        _lbl_pen = new lbl_pen_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_pen").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _lbl_pen;
                }
            }
            private lbl_with_ClassGroup _lbl_with;
            /// <summary>
            /// Built lazily from the captures tagged "lbl_with", in Index order.
            /// </summary>
            public lbl_with_ClassGroup lbl_with
            {
                get
                {
                    if (_lbl_with == null)
                        _lbl_with = new lbl_with_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_with").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _lbl_with;
                }
            }
            private lbl_parallel_ClassGroup _lbl_parallel;
            /// <summary>
            /// Built lazily from the captures tagged "lbl_parallel", in Index order.
            /// </summary>
            public lbl_parallel_ClassGroup lbl_parallel
            {
                get
                {
                    if (_lbl_parallel == null)
                        _lbl_parallel = new lbl_parallel_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "lbl_parallel").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _lbl_parallel;
                }
            }
            /// <summary>
            /// Backing caches for the remaining option groups that Matches reads. Like the fields
            /// above, each one stays null until its group is first built from the captures carrying
            /// its group name.
            /// </summary>
            private lbl_follow_ClassGroup _lbl_follow;
            private lbl_visibility_ClassGroup _lbl_visibility;
            private lbl_auto_ClassGroup _lbl_auto;
            private lbl_overlap_ClassGroup _lbl_overlap;
            private lbl_partialSegments_ClassGroup _lbl_partialSegments;
            private lbl_duplicates_ClassGroup _lbl_duplicates;
            private lbl_max_ClassGroup _lbl_max;
            private lbl_offset_ClassGroup _lbl_offset;
            private lbl_default_ClassGroup _lbl_default;
            private lbl_labelAlpha_ClassGroup _lbl_labelAlpha;
            private lbl_autoPosition_ClassGroup _lbl_autoPosition;
            private lbl_autoSizes_ClassGroup _lbl_autoSizes;
            private lbl_autoSizeStep_ClassGroup _lbl_autoSizeStep;
            private lbl_suppressIfNoFit_ClassGroup _lbl_suppressIfNoFit;
            private lbl_autoCallout_ClassGroup _lbl_autoCallout;
            private lbl_abbreviation_ClassGroup _lbl_abbreviation;
            private lbl_ov_ClassGroup _lbl_ov;
            private lbl_ob_ClassGroup _lbl_ob;
        }
    }
}
