/*
 * Gives a parsed set-window statement one typed group object for each of its named capture groups,
 * built on first access from the statement's GroupCaptures. Each getter keeps the (name, capture)
 * pairs whose name equals its own group name and orders those captures by Index. It then passes
 * them, with the shared _shift value, to the matching ClassGroup constructor. The result is cached
 * in a backing field, so later reads return the same object and do not see changes made to
 * GroupCaptures afterwards. The getters do not depend on each other and can be read in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MapMngr
{
    public partial class WorParser
    {
        public partial class SetWindow_Class : MatchClassBase
        {
            /// <summary>
            /// Group names that make up a set-window statement. The getters below filter on their
            /// own string literals rather than on this list, so a name has to match in both places
            /// by hand.
            /// </summary>
            private static readonly List<string> _classGroups = new List<string>{
                "sw_window",
                "sw_position",
                "sw_width",
                "sw_height",
                "sw_fnt",
                "sw_enhanced",
                "sw_smooth",
                "sw_state",
                "sw_front",
                "sw_title",
                "sw_help",
                "sw_printer",
                "sw_export",
                "sw_scrollb",
                "sw_ascroll",
                "sw_parent",
                "sw_ro",
                "sw_table",
                "sw_show",
                "sw_pan",
                "sw_smenu",
                "sw_snap",
                "sw_threshold",
                "sw_toolbar",
            };
            /// <summary>
            /// Built lazily: the first read does the filtering and sorting, and every later read
            /// returns the cached object.
            /// </summary>
            public WorParser.sw_height_ClassGroup sw_height
            {
                get
                {
                    // Null is the only "not built yet" marker. A statement with no sw_height
                    // captures still gets a non-null object built over an empty array, so the
                    // filtering runs once rather than on every read.
                    if(_sw_height == null)
                    {
                        // Example: if GroupCaptures holds (sw_height, Index 30), (sw_width, Index
                        // 5) and (sw_height, Index 12), the filter keeps the two sw_height
                        // captures and OrderBy yields them as [12, 30], whatever their order in
                        // GroupCaptures.
                        _sw_height = new WorParser.sw_height_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_height").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_height;
                }
            }
            public WorParser.sw_fnt_ClassGroup sw_fnt
            {
                get
                {
                    if(_sw_fnt == null)
                    {
                        // The name test is ordinal, case-sensitive string equality, so only Item1
                        // values spelled exactly "sw_fnt" are picked up.
                        _sw_fnt = new WorParser.sw_fnt_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_fnt").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_fnt;
                }
            }
            public WorParser.sw_enhanced_ClassGroup sw_enhanced
            {
                get
                {
                    if(_sw_enhanced == null)
                    {
                        // OrderBy is a stable sort, so two sw_enhanced captures with the same
                        // Index keep the relative order they had in GroupCaptures.
                        _sw_enhanced = new WorParser.sw_enhanced_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_enhanced").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_enhanced;
                }
            }
            public WorParser.sw_smooth_ClassGroup sw_smooth
            {
                get
                {
                    if(_sw_smooth == null)
                    {
                        // ToArray runs the query at this point, so the group object receives a
                        // fixed snapshot. Captures added to GroupCaptures after this first read
                        // never reach it.
                        _sw_smooth = new WorParser.sw_smooth_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_smooth").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_smooth;
                }
            }
            public WorParser.sw_state_ClassGroup sw_state
            {
                get
                {
                    if(_sw_state == null)
                    {
                        // _shift is forwarded unchanged, so every group object of this statement
                        // receives the same value.
                        _sw_state = new WorParser.sw_state_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_state").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_state;
                }
            }
            public WorParser.sw_front_ClassGroup sw_front
            {
                get
                {
                    if(_sw_front == null)
                    {
                        // Only Item2, the capture itself, reaches the group object; the name in
                        // Item1 is used for filtering and then dropped.
                        _sw_front = new WorParser.sw_front_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_front").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_front;
                }
            }
            public WorParser.sw_title_ClassGroup sw_title
            {
                get
                {
                    if(_sw_title == null)
                    {
                        // Several sw_title captures in one statement are all kept, in Index order,
                        // rather than reduced to the first or last one.
                        _sw_title = new WorParser.sw_title_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_title").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_title;
                }
            }
            public WorParser.sw_help_ClassGroup sw_help
            {
                get
                {
                    if(_sw_help == null)
                    {
                        // Same pattern as the other getters: filter by exact name, project to the
                        // capture, sort by Index, and construct once.
                        _sw_help = new WorParser.sw_help_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_help").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_help;
                }
            }
            public WorParser.sw_printer_ClassGroup sw_printer
            {
                get
                {
                    if(_sw_printer == null)
                    {
                        // GroupCaptures is read only on this first access; if it were null or
                        // threw here, the field would stay null and the next read would try again.
                        _sw_printer = new WorParser.sw_printer_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_printer").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_printer;
                }
            }
            public WorParser.sw_export_ClassGroup sw_export
            {
                get
                {
                    if(_sw_export == null)
                    {
                        // The constructor receives the sorted array itself, so index 0 of that
                        // array is the earliest sw_export capture by Index.
                        _sw_export = new WorParser.sw_export_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_export").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_export;
                }
            }
            public WorParser.sw_scrollb_ClassGroup sw_scrollb
            {
                get
                {
                    if(_sw_scrollb == null)
                    {
                        // Each getter scans the whole of GroupCaptures once, the first time it is
                        // read, so reading every property costs one pass per group name.
                        _sw_scrollb = new WorParser.sw_scrollb_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_scrollb").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_scrollb;
                }
            }
            public WorParser.sw_ascroll_ClassGroup sw_ascroll
            {
                get
                {
                    if(_sw_ascroll == null)
                    {
                        // The backing field is assigned only after the constructor returns, so if
                        // it throws, nothing is cached and the next read repeats the work.
                        _sw_ascroll = new WorParser.sw_ascroll_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_ascroll").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_ascroll;
                }
            }
            public WorParser.sw_parent_ClassGroup sw_parent
            {
                get
                {
                    if(_sw_parent == null)
                    {
                        // A parent clause repeated in the source text yields several entries here
                        // rather than overwriting one another.
                        _sw_parent = new WorParser.sw_parent_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_parent").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_parent;
                }
            }
            public WorParser.sw_ro_ClassGroup sw_ro
            {
                get
                {
                    if(_sw_ro == null)
                    {
                        // The literal "sw_ro" must equal the name the captures were stored under;
                        // a mismatch silently leaves this group empty rather than raising an
                        // error.
                        _sw_ro = new WorParser.sw_ro_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_ro").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_ro;
                }
            }
            public WorParser.sw_table_ClassGroup sw_table
            {
                get
                {
                    if(_sw_table == null)
                    {
                        // Sorting by Index gives source-text order even when GroupCaptures was
                        // filled group by group rather than by position.
                        _sw_table = new WorParser.sw_table_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_table").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_table;
                }
            }
            public WorParser.sw_show_ClassGroup sw_show
            {
                get
                {
                    if(_sw_show == null)
                    {
                        // Reading sw_show never triggers construction of any other group; each
                        // cached field is filled independently.
                        _sw_show = new WorParser.sw_show_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_show").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_show;
                }
            }
            public WorParser.sw_pan_ClassGroup sw_pan
            {
                get
                {
                    if(_sw_pan == null)
                    {
                        // The returned object is shared: every caller of sw_pan on this instance
                        // gets the same reference.
                        _sw_pan = new WorParser.sw_pan_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_pan").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_pan;
                }
            }
            public WorParser.sw_smenu_ClassGroup sw_smenu
            {
                get
                {
                    if(_sw_smenu == null)
                    {
                        // Captures named after other groups, such as sw_snap, are excluded even if
                        // they lie inside the span of an sw_smenu capture; selection is by name
                        // only.
                        _sw_smenu = new WorParser.sw_smenu_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_smenu").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_smenu;
                }
            }
            public WorParser.sw_snap_ClassGroup sw_snap
            {
                get
                {
                    if(_sw_snap == null)
                    {
                        // When no entry is named sw_snap, the constructor is called with a
                        // zero-length array, never with null.
                        _sw_snap = new WorParser.sw_snap_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_snap").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_snap;
                }
            }
            public WorParser.sw_threshold_ClassGroup sw_threshold
            {
                get
                {
                    if(_sw_threshold == null)
                    {
                        // Captures are ordered by Index alone, so captures of equal Index but
                        // different length are not reordered here.
                        _sw_threshold = new WorParser.sw_threshold_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_threshold").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_threshold;
                }
            }
            public WorParser.sw_toolbar_ClassGroup sw_toolbar
            {
                get
                {
                    if(_sw_toolbar == null)
                    {
                        // Like the getters before it, this is not recomputed after the first call,
                        // so GroupCaptures must be complete before sw_toolbar is first read.
                        _sw_toolbar = new WorParser.sw_toolbar_ClassGroup(this._shift, this.GroupCaptures.Where(cc => cc.Item1 == "sw_toolbar").Select(ss => ss.Item2).OrderBy(c => c.Index).ToArray());
                        
                    }
                    return _sw_toolbar;
                }
            }
        }
    }
}
