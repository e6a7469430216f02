/*
 * Wraps one regex match of a WOR-file Set Map statement and exposes its named sub-captures as
 * typed class groups. Each group property builds its group on first access from the base class's
 * GroupCaptures: it keeps only the captures tagged with that group's name, sorts them by their
 * index in the input, and passes them along with _shift. The resulting group is then cached.
 * Matches merges the entries of all groups into one list in document order, which is also built
 * once and cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MapMngr;

namespace MapMngr
{
    /// <summary>
    /// This class is the basic Regex Parser for WOR-files
    /// </summary>
    public partial class WorParser
    {
        /// <summary>
        /// Class for WOR-file-match Set MAP...
        /// </summary>
        public partial class SetMap_Class : MatchClassBase
        {
            /// <summary>
            /// cached match entities in positional order
            /// </summary>
            private MatchClassBase[] _matches;

            /// <summary>
            /// Class constructor
            /// </summary>
            /// <param name="pos">match position</param>
            /// <param name="m">match information</param>
            public SetMap_Class(int pos, Match m) : base(pos, m) { }
            /// <summary>
            /// Standard Getter: name of the class
            /// </summary>
            public override string ClassName
            {
                // Gives back a fixed literal, so the name stays the same whatever the match
                // contains.
                get
                {
                    return "SetMap_Class";
                }
            }
            /// <summary>
            /// Standard Getter: list of class groups
            /// </summary>
            protected override List<string> ClassGroups
            {
                get
                {
                    // Hands back the _classGroups list object itself, not a copy, so a caller that
                    // changes the list changes it for every reader.
                    return _classGroups;
                }
            }
            /// <summary>
            /// returns the match entities, enables to return MatchEntities in positional order
            /// </summary>
            public override MatchClassBase[] Matches
            {
                // Reading Matches for the first time forces every group property below to build
                // its group, because each one is read during the concatenation.
                get
                {
                    // The array is built once and then reused, so a group that changes after the
                    // first read is not reflected in it.
                    if (_matches == null)
                    {
                        // Each group is enumerated as MatchClassBase items and appended in turn.
                        // The combined sequence is then sorted by Match_Pos, and entries at the
                        // same position are sorted by descending Match_Value length. For example,
                        // entries at position 10 with values of length 12 and 4 come out with the
                        // length-12 entry first, so a longer enclosing match precedes a shorter
                        // one that starts at the same place. OrderBy is a stable sort, so entries
                        // that tie on both keys keep their concatenation order.
                        _matches = sm_window.Cast<MatchClassBase>()
                            .Concat(sm_clipping.Cast<MatchClassBase>())
                            .Concat(sm_preserve.Cast<MatchClassBase>())
                            .Concat(sm_au.Cast<MatchClassBase>())
                            .Concat(sm_du.Cast<MatchClassBase>())
                            .Concat(sm_display.Cast<MatchClassBase>())
                            .Concat(sm_redraw.Cast<MatchClassBase>())
                            .Concat(sm_moveNodes.Cast<MatchClassBase>())
                            .Concat(sm_center.Cast<MatchClassBase>()) 
                            .Concat(sm_Zoom.Cast<MatchClassBase>())
                            .Concat(sm_Pan.Cast<MatchClassBase>())
                            .Concat(sm_Scale.Cast<MatchClassBase>())
                            .Concat(sm_groupLayer.Cast<MatchClassBase>())
                            .Concat(sm_order.Cast<MatchClassBase>())
                            .Concat(sm_distance.Cast<MatchClassBase>())
                            .Concat(sm_xyu.Cast<MatchClassBase>())
                            .Concat(sm_image.Cast<MatchClassBase>())
                            .Concat(layr.Cast<MatchClassBase>())
                            .Concat(csys.Cast<MatchClassBase>())
                            .OrderBy(mc => mc.Match_Pos)
                            .ThenByDescending(mc => mc.Match_Value.Length).ToArray();
                    }
                    // The same cached array instance is returned on every call, so callers should
                    // not modify its elements in place.
                    return _matches;
                }
            }
            /// <summary>
            /// sm_window ClassGroup of the this SetMap_Class
            /// </summary>
            public sm_window_ClassGroup sm_window
            {
                // The other group properties below follow this same lazy pattern and differ only
                // in the capture name and the group type.
                get
                {
                    // Only captures whose Item1 equals "sm_window" are kept, and they are ordered
                    // by Index. When no capture has that name, the group is built from an empty
                    // array rather than left null, so this construction runs only once.
                    if (_sm_window == null)
                        _sm_window = new sm_window_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sm_window")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    // Every later read returns this cached instance.
                    return _sm_window;
                }
            }
            /// <summary>
            /// Backing field for sm_window. It stays null until the property is first read.
            /// </summary>
            private sm_window_ClassGroup _sm_window;
            /// <summary>
            /// sm_clipping ClassGroup of the this SetMap_Class
            /// </summary>
            public sm_clipping_ClassGroup sm_clipping
            {
                get
                {
                    // The filter string must match the capture group name used in the pattern
                    // exactly, because the comparison is ordinal and case-sensitive.
                    if (_sm_clipping == null)
                        _sm_clipping = new sm_clipping_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sm_clipping")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _sm_clipping;
                }
            }
            /// <summary>
            /// Cache for sm_clipping. It is assigned once, on first access.
            /// </summary>
            private sm_clipping_ClassGroup _sm_clipping;
            /// <summary>
            /// sm_preserve ClassGroup of the this SetMap_Class
            /// </summary>
            public sm_preserve_ClassGroup sm_preserve
            {
                get
                {
                    // Captures are sorted by Index so the group sees its pieces in the order they
                    // appear in the input, whatever their order in GroupCaptures.
                    if (_sm_preserve == null)
                        _sm_preserve = new sm_preserve_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sm_preserve")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _sm_preserve;
                }
            }
            /// <summary>
            /// Cache for sm_preserve. It is assigned once, on first access.
            /// </summary>
            private sm_preserve_ClassGroup _sm_preserve;
            /// <summary>
            /// sm_au ClassGroup of the this SetMap_Class
            /// </summary>
            public sm_au_ClassGroup sm_au
            {
                get
                {
                    // Selects the "sm_au" captures. The shared _shift is passed to the group along
                    // with them.
                    if (_sm_au == null)
                        _sm_au = new sm_au_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sm_au")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _sm_au;
                }
            }
            /// <summary>
            /// Cache for sm_au. It is assigned once, on first access.
            /// </summary>
            private sm_au_ClassGroup _sm_au;
            /// <summary>
            /// sm_du ClassGroup of the this SetMap_Class
            /// </summary>
            public sm_du_ClassGroup sm_du
            {
                get
                {
                    // Selects the "sm_du" captures, ordered by their index in the input.
                    if (_sm_du == null)
                        _sm_du = new sm_du_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sm_du")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _sm_du;
                }
            }
            /// <summary>
            /// Cache for sm_du. It is assigned once, on first access.
            /// </summary>
            private sm_du_ClassGroup _sm_du;
            /// <summary>
            /// sm_display ClassGroup of the this SetMap_Class
            /// </summary>
            public sm_display_ClassGroup sm_display
            {
                get
                {
                    // Selects the "sm_display" captures, ordered by their index in the input.
                    if (_sm_display == null)
                        _sm_display = new sm_display_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sm_display")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _sm_display;
                }
            }
            /// <summary>
            /// Cache for sm_display. It is assigned once, on first access.
            /// </summary>
            private sm_display_ClassGroup _sm_display;
            /// <summary>
            /// sm_redraw ClassGroup of the this SetMap_Class
            /// </summary>
            public sm_redraw_ClassGroup sm_redraw
            {
                get
                {
                    // Selects the "sm_redraw" captures, ordered by their index in the input.
                    if (_sm_redraw == null)
                        _sm_redraw = new sm_redraw_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sm_redraw")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _sm_redraw;
                }
            }
            /// <summary>
            /// Cache for sm_redraw. It is assigned once, on first access.
            /// </summary>
            private sm_redraw_ClassGroup _sm_redraw;
            /// <summary>
            /// sm_moveNodes ClassGroup of the this SetMap_Class
            /// </summary>
            public sm_moveNodes_ClassGroup sm_moveNodes
            {
                get
                {
                    // The "sm_moveNodes" name keeps its mixed case here, and the filter only
                    // matches captures with exactly that spelling.
                    if (_sm_moveNodes == null)
                        _sm_moveNodes = new sm_moveNodes_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sm_moveNodes")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _sm_moveNodes;
                }
            }
            /// <summary>
            /// Cache for sm_moveNodes. It is assigned once, on first access.
            /// </summary>
            private sm_moveNodes_ClassGroup _sm_moveNodes;
            /// <summary>
            /// sm_center ClassGroup of the this SetMap_Class
            /// </summary>
            public sm_center_ClassGroup sm_center
            {
                get
                {
                    // Selects the "sm_center" captures, ordered by their index in the input.
                    if (_sm_center == null)
                        _sm_center = new sm_center_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sm_center")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _sm_center;
                }
            }
            /// <summary>
            /// Cache for sm_center. It is assigned once, on first access.
            /// </summary>
            private sm_center_ClassGroup _sm_center;
            /// <summary>
            /// sm_Zoom ClassGroup of the this SetMap_Class
            /// </summary>
            public sm_Zoom_ClassGroup sm_Zoom
            {
                get
                {
                    // The filter uses a capital Z, so "sm_zoom" in any other casing would not be
                    // picked up.
                    if (_sm_Zoom == null)
                        _sm_Zoom = new sm_Zoom_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sm_Zoom")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _sm_Zoom;
                }
            }
            /// <summary>
            /// Cache for sm_Zoom. It is assigned once, on first access.
            /// </summary>
            private sm_Zoom_ClassGroup _sm_Zoom;
            /// <summary>
            /// sm_Pan ClassGroup of the this SetMap_Class
            /// </summary>
            public sm_Pan_ClassGroup sm_Pan
            {
                get
                {
                    // Selects the "sm_Pan" captures, with the capital P the comparison requires.
                    if (_sm_Pan == null)
                        _sm_Pan = new sm_Pan_ClassGroup(_shift, GroupCaptures.Where(cc => cc.Item1 == "sm_Pan")
                            .Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                    return _sm_Pan;
                }
            }
            /// <summary>
            /// Cache for sm_Pan. It is assigned once, on first access, like the other group fields.
            /// </summary>
            private sm_Pan_ClassGroup _sm_Pan;
        }
    }
}
