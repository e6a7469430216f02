/*
 * Defines regex matchers for the Snap, Threshold and Toolbar clauses and the SetWindow_Class node
 * that gathers every clause of its statement. Each *_ClassGroup holds one static compiled regex
 * and turns each match into a *_Class, offsetting the match position by the group's _shift. A
 * *_Class lazily builds child groups from the GroupCaptures entries that carry a given group name,
 * ordered by capture index. Its Matches exposes those children sorted by position, with the longer
 * match first when two start at the same position. SetWindow_Class merges all of its clause groups
 * into one such list, so the clauses can be walked in text order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr
{
    public partial class WorParser
    {

/// <summary>
/// Leaf match node: it declares no named subgroups, and its Matches is empty, so a walk over nested
/// matches stops here.
/// </summary>
public class sw_smenu_Class : MatchClassBase
    {
        #region ctor
        public sw_smenu_Class(int pos, Match m)
            : base(pos, m)
        {
            
        }
        #endregion
        #region ClassName
        public override string ClassName
        {
            get { return "sw_smenu_Class"; }
        }
        #endregion
        #region _classGroups
        /// <summary>
        /// Static, so one list is shared by every instance; it is empty because this node has no
        /// named subgroups to pull out of its captures.
        /// </summary>
        private static readonly List<string> _classGroups = new List<string>();
        protected override List<string> ClassGroups
        {
            get { return _classGroups; }
        }
        #endregion
        
        #region _matches
        private MatchClassBase[] _matches;
        public override MatchClassBase[] Matches
        {
            get
            {
                // Built on first access and cached, so later reads return the same empty array
                // instead of allocating a new one.
                if (this._matches == null)
                {
                    this._matches = new MatchClassBase[]
                    {
                    };
                }
                return this._matches;
            }
        }
        #endregion
	}

/// <summary>
/// Applies _rx to the captures it is given and wraps each match in an sw_snap_Class through
/// CreateClass.
/// </summary>
public class sw_snap_ClassGroup : ClassGroupBase<sw_snap_Class>
    {
        #region ctor
        public sw_snap_ClassGroup(int pos, Capture[] cc)
            : base(pos, cc)
        {

        }
        #endregion
        #region rx
        /// <summary>
        /// Matches "Snap", "Snap Mode" or "Snap Mode On/Off" in any letter case. The trailing \b
        /// stops the keyword from matching inside a longer word: in "Snapshot" no boundary follows
        /// "Snap", so nothing matches there. ExplicitCapture keeps the unnamed parentheses from
        /// capturing, so only the whole-clause group sw_snap is recorded.
        /// </summary>
        private static readonly Regex _rx = new Regex(
            @"(?<sw_snap>Snap(\s+Mode(\s+(On|Off))?)?\b)",
		    RegexOptions.IgnoreCase
            | RegexOptions.Multiline
            | RegexOptions.ExplicitCapture
            | RegexOptions.Compiled);
        protected override Regex rx
        {
            get { return _rx; }
        }
        #endregion
        #region CreateClass
        /// <summary>
        /// The node's position is the regex match position plus _shift, e.g. a match at 4 in a
        /// group whose _shift is 120 yields a node at 124.
        /// </summary>
        protected override sw_snap_Class  CreateClass(int pos, Match m)
        {
            return new sw_snap_Class(_shift + pos, m);
        }
        #endregion
	}

/// <summary>
/// Leaf node for one Snap clause; the regex above has no named inner groups, so there is nothing
/// nested to expose.
/// </summary>
public class sw_snap_Class : MatchClassBase
    {
        #region ctor
        public sw_snap_Class(int pos, Match m)
            : base(pos, m)
        {
            
        }
        #endregion
        #region ClassName
        public override string ClassName
        {
            get { return "sw_snap_Class"; }
        }
        #endregion
        #region _classGroups
        private static readonly List<string> _classGroups = new List<string>();
        protected override List<string> ClassGroups
        {
            get { return _classGroups; }
        }
        #endregion
        
        #region _matches
        private MatchClassBase[] _matches;
        public override MatchClassBase[] Matches
        {
            get
            {
                if (this._matches == null)
                {
                    this._matches = new MatchClassBase[]
                    {
                    };
                }
                return this._matches;
            }
        }
        #endregion
	}

public class sw_threshold_ClassGroup : ClassGroupBase<sw_threshold_Class>
    {
        #region ctor
        public sw_threshold_ClassGroup(int pos, Capture[] cc)
            : base(pos, cc)
        {

        }
        #endregion
        #region rx
        /// <summary>
        /// Accepts "Threshold" followed by whitespace and either a run of digits, captured as numi,
        /// or the word Default. "Threshold 25" gives numi "25", while "Threshold Default" matches
        /// with no numi capture. "Threshold 25x" does not match at all: \d+ can backtrack to "2",
        /// but no word boundary falls between digits or before "x".
        /// </summary>
        private static readonly Regex _rx = new Regex(
            @"(?<sw_threshold>Threshold\s+((?<numi>\d+)|Default)\b)",
		    RegexOptions.IgnoreCase
            | RegexOptions.Multiline
            | RegexOptions.ExplicitCapture
            | RegexOptions.Compiled);
        protected override Regex rx
        {
            get { return _rx; }
        }
        #endregion
        #region CreateClass
        /// <summary>
        /// Offsets the match position by _shift in the same way as the other clause groups, so node
        /// positions from every group can be compared directly.
        /// </summary>
        protected override sw_threshold_Class  CreateClass(int pos, Match m)
        {
            return new sw_threshold_Class(_shift + pos, m);
        }
        #endregion
	}

/// <summary>
/// Node for one Threshold clause, whose only nested part is the optional numeric value.
/// </summary>
public class sw_threshold_Class : MatchClassBase
    {
        #region ctor
        public sw_threshold_Class(int pos, Match m)
            : base(pos, m)
        {
            
        }
        #endregion
        #region ClassName
        public override string ClassName
        {
            get { return "sw_threshold_Class"; }
        }
        #endregion
        #region _classGroups
        /// <summary>
        /// Lists "numi" as the single subgroup name, the same name the numi property filters
        /// GroupCaptures by.
        /// </summary>
        private static readonly List<string> _classGroups = new List<string>(new string[]
        {
            "numi",
        });
        protected override List<string> ClassGroups
        {
            get { return _classGroups; }
        }
        #endregion
        
        #region _matches
        private MatchClassBase[] _matches;
        public override MatchClassBase[] Matches
        {
            get
            {
                if (this._matches == null)
                {
                    // Built from the numi group's nodes and cached. For "Threshold Default" the
                    // numi group is built from no captures, so the array is empty, assuming
                    // ClassGroupBase yields no nodes for an empty capture array.
                    this._matches = numi.Cast<MatchClassBase>().OrderBy(mc => mc.Match_Pos)
                            .ThenByDescending(mc => mc.Match_Value.Length)
                            .ToArray();
                }
                return this._matches;
            }
        }
        #endregion
        #region numi
        private numi_ClassGroup  _numi;
        public numi_ClassGroup  numi
        {
            get
            {
                if (this._numi == null)
                {
                    // Created on first access from only those GroupCaptures pairs whose name is
                    // "numi", sorted by capture index so the nodes follow the text order. The
                    // node's own _shift is passed down, so the child positions stay in the same
                    // frame as this node.
                    this._numi = new numi_ClassGroup(
                        this._shift, 
                        GroupCaptures
                            .Where(cc => cc.Item1 == "numi")
                            .Select(ss => ss.Item2)
                            .OrderBy(c=>c.Index).ToArray());
                }
                return this._numi;
            }
        }
        #endregion


	}

/// <summary>
/// Applies _rx to the captures it is given and wraps each match in an sw_toolbar_Class.
/// </summary>
public class sw_toolbar_ClassGroup : ClassGroupBase<sw_toolbar_Class>
    {
        #region ctor
        public sw_toolbar_ClassGroup(int pos, Capture[] cc)
            : base(pos, cc)
        {

        }
        #endregion
        #region rx
        /// <summary>
        /// Matches "Toolbar" with an optional On or Off. Because of the final \b, in "Toolbar
        /// Offline" the optional part cannot end after "Off", so the match falls back to "Toolbar"
        /// alone.
        /// </summary>
        private static readonly Regex _rx = new Regex(
            @"(?<sw_toolbar>Toolbar(\s+(On|Off))?\b)",
		    RegexOptions.IgnoreCase
            | RegexOptions.Multiline
            | RegexOptions.ExplicitCapture
            | RegexOptions.Compiled);
        protected override Regex rx
        {
            get { return _rx; }
        }
        #endregion
        #region CreateClass
        /// <summary>
        /// Offsets each Toolbar match position by _shift.
        /// </summary>
        protected override sw_toolbar_Class  CreateClass(int pos, Match m)
        {
            return new sw_toolbar_Class(_shift + pos, m);
        }
        #endregion
	}

/// <summary>
/// Leaf node for one Toolbar clause, with no named subgroups and an empty Matches.
/// </summary>
public class sw_toolbar_Class : MatchClassBase
    {
        #region ctor
        public sw_toolbar_Class(int pos, Match m)
            : base(pos, m)
        {
            
        }
        #endregion
        #region ClassName
        public override string ClassName
        {
            get { return "sw_toolbar_Class"; }
        }
        #endregion
        #region _classGroups
        private static readonly List<string> _classGroups = new List<string>();
        protected override List<string> ClassGroups
        {
            get { return _classGroups; }
        }
        #endregion
        
        #region _matches
        private MatchClassBase[] _matches;
        public override MatchClassBase[] Matches
        {
            get
            {
                if (this._matches == null)
                {
                    this._matches = new MatchClassBase[]
                    {
                    };
                }
                return this._matches;
            }
        }
        #endregion
	}

public partial class SetWindow_Class : MatchClassBase
    {
        #region ctor
        /// <summary>
        /// Node for a whole statement; the matched text and its captures go to the base class, and
        /// every clause group below is derived from them on demand.
        /// </summary>
        public SetWindow_Class(int pos, Match m)
            : base(pos, m)
        {
            
        }
        #endregion
        #region ClassName
        public override string ClassName
        {
            get { return "SetWindow_Class"; }
        }
        #endregion
        #region _classGroups
        protected override List<string> ClassGroups
        {
            get { return _classGroups; }
        }
        #endregion
        
        #region _matches
        private MatchClassBase[] _matches;
        public override MatchClassBase[] Matches
        {
            get
            {
                if (this._matches == null)
                {
                    // Reading this touches each clause-group property and so builds all of them
                    // once, then caches the merged result. Sorting by Match_Pos puts clauses in
                    // text order whichever group they came from. ThenByDescending breaks ties by
                    // length, so for two nodes starting at offset 40 with lengths 11 and 4, the
                    // 11-character one comes first. Concat keeps the group order only as the input
                    // to the sort, because OrderBy is a stable sort.
                    this._matches = sw_window.Cast<MatchClassBase>()
                            .Concat(sw_position.Cast<MatchClassBase>())
                            .Concat(sw_width.Cast<MatchClassBase>())
                            .Concat(sw_height.Cast<MatchClassBase>())
                            .Concat(sw_fnt.Cast<MatchClassBase>())
                            .Concat(sw_enhanced.Cast<MatchClassBase>())
                            .Concat(sw_smooth.Cast<MatchClassBase>())
                            .Concat(sw_state.Cast<MatchClassBase>())
                            .Concat(sw_front.Cast<MatchClassBase>())
                            .Concat(sw_title.Cast<MatchClassBase>())
                            .Concat(sw_help.Cast<MatchClassBase>())
                            .Concat(sw_printer.Cast<MatchClassBase>())
                            .Concat(sw_export.Cast<MatchClassBase>())
                            .Concat(sw_scrollb.Cast<MatchClassBase>())
                            .Concat(sw_ascroll.Cast<MatchClassBase>())
                            .Concat(sw_parent.Cast<MatchClassBase>())
                            .Concat(sw_ro.Cast<MatchClassBase>())
                            .Concat(sw_table.Cast<MatchClassBase>())
                            .Concat(sw_show.Cast<MatchClassBase>())
                            .Concat(sw_pan.Cast<MatchClassBase>())
                            .Concat(sw_smenu.Cast<MatchClassBase>())
                            .Concat(sw_snap.Cast<MatchClassBase>())
                            .Concat(sw_threshold.Cast<MatchClassBase>())
                            .Concat(sw_toolbar.Cast<MatchClassBase>())
                            .OrderBy(mc => mc.Match_Pos)
                            .ThenByDescending(mc => mc.Match_Value.Length)
                            .ToArray();
                }
                return this._matches;
            }
        }
        #endregion

        
        #region sw_window
        private sw_window_ClassGroup  _sw_window;
        public sw_window_ClassGroup  sw_window
        {
            get
            {
                if (this._sw_window == null)
                {
                    // Built on first access from only the captures named "sw_window", sorted by
                    // index. This node's _shift is passed so the clause positions line up with the
                    // statement's own position.
                    this._sw_window = new sw_window_ClassGroup(
                        this._shift, 
                        GroupCaptures
                            .Where(cc => cc.Item1 == "sw_window")
                            .Select(ss => ss.Item2)
                            .OrderBy(c=>c.Index).ToArray());
                }
                return this._sw_window;
            }
        }
        #endregion
        #region sw_position
        private sw_position_ClassGroup  _sw_position;
        public sw_position_ClassGroup  sw_position
        {
            get
            {
                if (this._sw_position == null)
                {
                    // Same lazy pattern as sw_window, but over the "sw_position" captures; a
                    // statement without that clause yields a group built from an empty array.
                    this._sw_position = new sw_position_ClassGroup(
                        this._shift, 
                        GroupCaptures
                            .Where(cc => cc.Item1 == "sw_position")
                            .Select(ss => ss.Item2)
                            .OrderBy(c=>c.Index).ToArray());
                }
                return this._sw_position;
            }
        }
        #endregion
        #region sw_width
        private sw_width_ClassGroup  _sw_width;
        public sw_width_ClassGroup  sw_width
        {
            get
            {
                if (this._sw_width == null)
                {
                    // Built from the "sw_width" captures in index order and kept for later reads,
                    // including the one made while Matches is being built.
                    this._sw_width = new sw_width_ClassGroup(
                        this._shift, 
                        GroupCaptures
                            .Where(cc => cc.Item1 == "sw_width")
                            .Select(ss => ss.Item2)
                            .OrderBy(c=>c.Index).ToArray());
                }
                return this._sw_width;
            }
        }
        #endregion
        #region sw_height
        private sw_height_ClassGroup  _sw_height;
        #endregion
        #region sw_fnt
        private sw_fnt_ClassGroup  _sw_fnt;
        #endregion
        #region sw_enhanced
        private sw_enhanced_ClassGroup  _sw_enhanced;
        #endregion
        #region sw_smooth
        private sw_smooth_ClassGroup  _sw_smooth;
        #endregion
        #region sw_state
        private sw_state_ClassGroup  _sw_state;
        #endregion
        #region sw_front
        private sw_front_ClassGroup  _sw_front;
        #endregion
        #region sw_title
        private sw_title_ClassGroup  _sw_title;
        #endregion
        #region sw_help
        private sw_help_ClassGroup  _sw_help;
        #endregion
        #region sw_printer
        private sw_printer_ClassGroup  _sw_printer;
        #endregion
        #region sw_export
        private sw_export_ClassGroup  _sw_export;
        #endregion
        #region sw_scrollb
        private sw_scrollb_ClassGroup  _sw_scrollb;
        #endregion
        #region sw_ascroll
        private sw_ascroll_ClassGroup  _sw_ascroll;
        #endregion
        #region sw_parent
        private sw_parent_ClassGroup  _sw_parent;
        #endregion
        #region sw_ro
        private sw_ro_ClassGroup  _sw_ro;
        #endregion
        #region sw_table
        private sw_table_ClassGroup  _sw_table;
        #endregion
        #region sw_show
        private sw_show_ClassGroup  _sw_show;
        #endregion
        #region sw_pan
        private sw_pan_ClassGroup  _sw_pan;
        #endregion
        #region sw_smenu
        private sw_smenu_ClassGroup  _sw_smenu;
        #endregion
        #region sw_snap
        private sw_snap_ClassGroup  _sw_snap;
        #endregion
        #region sw_threshold
        private sw_threshold_ClassGroup  _sw_threshold;
        #endregion
        #region sw_toolbar
        private sw_toolbar_ClassGroup  _sw_toolbar;
        #endregion
    }

    }
}
