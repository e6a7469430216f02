/*
 * Defines regex-driven match classes inside WorParser for CoordSys clauses, '#'-delimited text,
 * file paths and "as" name clauses. Each *_ClassGroup holds one static compiled pattern and builds
 * a *_Class for each match, passing in pos plus its _shift. Each *_Class exposes its named
 * sub-groups as ClassGroup properties. Each property is built on first read from the GroupCaptures
 * entries with that group name, sorted by Index, and receives the class's _shift. Matches then
 * merges those sub-group classes into one cached array ordered by position.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;



namespace MapMngr
{
// TOP-LEVEL CLASS

public partial class WorParser
{
// csys_window CLASS
public partial class csys_window_Class : MatchClassBase
{

/// <summary>
/// Built on first read from the captures named "winid", in text order, and reused afterwards. For
/// "Window WindowID(3)" the single winid capture covers "WindowID(3)"; for "Window 7" it covers
/// "7".
/// </summary>
public winid_ClassGroup winid
{
        get
        {
                if (_winid==null)
                {
                _winid = new winid_ClassGroup(_shift, GroupCaptures
                .Where(cc=>cc.Item1=="winid")
                .Select(ss=>ss.Item2)
                .OrderBy(c=>c.Index).ToArray()
                );
                }
                return _winid;
        }
}

/// <summary>
/// Lists the one sub-group this class exposes; the string must stay equal to the name filtered in
/// winid above.
/// </summary>
private static readonly List<string> _classGroups = new List<string>{
                                "winid" };
}

// csys_ClassGroup

public class csys_ClassGroup : ClassGroupBase<csys_Class>
{
        /// <summary>
        /// Hands back the shared static pattern, so every group instance uses the same compiled
        /// Regex.
        /// </summary>
        protected override System.Text.RegularExpressions.Regex rx
        {
                get
                {
                return _rx;
                }
        }

public csys_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }

        /// <summary>
        /// The new class gets pos plus this group's _shift, the same offset each class passes on to
        /// its own sub-groups when it builds them.
        /// </summary>
        protected override csys_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
        {
                return new csys_Class(_shift+pos, m);
        }

/// <summary>
/// Matches "CoordSys" followed by one of five named forms. Earth takes an optional Projection with
/// integers numi, an optional unit du and up to nine numbers, an optional Affine Units with exactly
/// six numbers, and optional Bounds of two bracketed pairs. Nonearth requires Units. Layout
/// requires a paper unit pu. Table takes a bare or quoted name. Window takes n, WindowID(n) or
/// FrontWindow(). A num can look like "-1.5e-3", "42" or ".5". ExplicitCapture keeps only named
/// groups.
/// </summary>
private static readonly System.Text.RegularExpressions.Regex  _rx  = new System.Text.RegularExpressions.Regex(@"(?<csys>CoordSys\s+((?<csys_earth>Earth\b(\s+Projection\s+(?<numi>\d+)\s*,\s*(?<numi>\d+)(\s*,\s*(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd""))?(\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))){0,9})?(\s+Affine\s+Units\s+(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd"")(\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))){6})?(\s+Bounds\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\)\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\))?)|(?<csys_nonearth>Nonearth\b(\s+Affine\s+Units\s+(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd"")(\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))){6})?(\s+Bounds\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\)\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\))?\s+Units\s+(?<du>""ch""|""cm""|""ft""|""in""|""km""|""li""|""m""|""mi""|""mm""|""nmi""|""rd""|""survey\ ft""|""yd"")(\s+Bounds\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\)\s*\(\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*,\s*(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))\s*\))?)|(?<csys_layout>Layout\s+Units\s+(?<pu>""cm""|""in""|""mm""|""pt""|""pica""))|(?<csys_table>Table\s+((?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)""))|(?<csys_window>Window\s+(?<winid>(?<numi>\d+)|WindowID\s*\(\s*(?<numi>\d+)\s*\)|FrontWindow\s*\(\s*\)))))" , RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled );
}

// csys CLASS
public class csys_Class : MatchClassBase
{
        public csys_Class(int pos, System.Text.RegularExpressions.Match m) : base(pos, m) { }

        /// <summary>
        /// A fixed label for the type; it does not depend on the matched text.
        /// </summary>
        public override string ClassName
        {
                get
                {
                return "csys_Class";
                }
        }

        /// <summary>
        /// Returns the static list, shared by every csys_Class instance.
        /// </summary>
        protected override List<string> ClassGroups
        {
                get
                {
                return _classGroups;
                }
        }

/// <summary>
/// Null until Matches is first read; it then holds the sorted array for the life of this instance.
/// </summary>
private MatchClassBase[] _matches;
        public override MatchClassBase[] Matches
        {
        get
        {
        if (_matches==null)
        {
        // Concatenates all five sub-group collections and sorts them by Match_Pos, with the longer
        // Match_Value first at equal positions. Example: entries at (pos 10, length 20), (pos 4,
        // length 6) and (pos 10, length 8) come out in the order 4, then 10/20, then 10/8.
        _matches = 
                csys_earth.Cast<MatchClassBase>()
                .Concat(csys_nonearth.Cast<MatchClassBase>())
                .Concat(csys_layout.Cast<MatchClassBase>())
                .Concat(csys_table.Cast<MatchClassBase>())
                .Concat(csys_window.Cast<MatchClassBase>())
                .OrderBy(mc=>mc.Match_Pos).ThenByDescending(mc=>mc.Match_Value.Length)
                .ToArray();
        }
        return _matches;
        }
        } // Matches

private csys_earth_ClassGroup _csys_earth;
/// <summary>
/// Holds the Earth form, including its optional Projection, Affine and Bounds parts, taken from
/// captures named csys_earth.
/// </summary>
public csys_earth_ClassGroup csys_earth
{
        get
        {
                if (_csys_earth==null)
                {
                _csys_earth = new csys_earth_ClassGroup(_shift, GroupCaptures
                .Where(cc=>cc.Item1=="csys_earth")
                .Select(ss=>ss.Item2)
                .OrderBy(c=>c.Index).ToArray()
                );
                }
                return _csys_earth;
        }
}
private csys_nonearth_ClassGroup _csys_nonearth;
/// <summary>
/// Holds the Nonearth form, where Units is mandatory and a Bounds clause may appear before or after
/// it.
/// </summary>
public csys_nonearth_ClassGroup csys_nonearth
{
        get
        {
                if (_csys_nonearth==null)
                {
                _csys_nonearth = new csys_nonearth_ClassGroup(_shift, GroupCaptures
                .Where(cc=>cc.Item1=="csys_nonearth")
                .Select(ss=>ss.Item2)
                .OrderBy(c=>c.Index).ToArray()
                );
                }
                return _csys_nonearth;
        }
}
private csys_layout_ClassGroup _csys_layout;
/// <summary>
/// Holds the Layout form, whose only value is the paper unit pu, such as "pt" or "pica".
/// </summary>
public csys_layout_ClassGroup csys_layout
{
        get
        {
                if (_csys_layout==null)
                {
                _csys_layout = new csys_layout_ClassGroup(_shift, GroupCaptures
                .Where(cc=>cc.Item1=="csys_layout")
                .Select(ss=>ss.Item2)
                .OrderBy(c=>c.Index).ToArray()
                );
                }
                return _csys_layout;
        }
}
private csys_table_ClassGroup _csys_table;
/// <summary>
/// Holds the Table form: name for an unquoted table name without dots or spaces, nameq for a quoted
/// one that may contain spaces.
/// </summary>
public csys_table_ClassGroup csys_table
{
        get
        {
                if (_csys_table==null)
                {
                _csys_table = new csys_table_ClassGroup(_shift, GroupCaptures
                .Where(cc=>cc.Item1=="csys_table")
                .Select(ss=>ss.Item2)
                .OrderBy(c=>c.Index).ToArray()
                );
                }
                return _csys_table;
        }
}
private csys_window_ClassGroup _csys_window;
/// <summary>
/// Holds the Window form; its winid sub-group is reached through the csys_window_Class property
/// above.
/// </summary>
public csys_window_ClassGroup csys_window
{
        get
        {
                if (_csys_window==null)
                {
                _csys_window = new csys_window_ClassGroup(_shift, GroupCaptures
                .Where(cc=>cc.Item1=="csys_window")
                .Select(ss=>ss.Item2)
                .OrderBy(c=>c.Index).ToArray()
                );
                }
                return _csys_window;
        }
}

/// <summary>
/// These five names match the Where filters of the properties above. A new sub-group needs an entry
/// here, a property and a Concat in Matches.
/// </summary>
private static readonly List<string> _classGroups = new List<string>{
                                "csys_earth", "csys_nonearth", "csys_layout", "csys_table", "csys_window" };

} // csys class


// dsgn_ClassGroup

public class dsgn_ClassGroup : ClassGroupBase<dsgn_Class>
{
        protected override System.Text.RegularExpressions.Regex rx
        {
                get
                {
                return _rx;
                }
        }

public dsgn_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }

        protected override dsgn_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
        {
                return new dsgn_Class(_shift+pos, m);
        }

/// <summary>
/// Matches a '#' and everything up to the next '#', with both hashes included. Because [^#] also
/// matches line breaks, one match can span lines. In "#a#b#" only "#a#" matches, since the trailing
/// "b#" has no opening '#'.
/// </summary>
private static readonly System.Text.RegularExpressions.Regex  _rx  = new System.Text.RegularExpressions.Regex(@"(?<dsgn>\#[^\#]*\#)" , RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled );
}

// dsgn CLASS
public class dsgn_Class : MatchClassBase
{
        public dsgn_Class(int pos, System.Text.RegularExpressions.Match m) : base(pos, m) { }

        public override string ClassName
        {
                get
                {
                return "dsgn_Class";
                }
        }

        protected override List<string> ClassGroups
        {
                get
                {
                return _classGroups;
                }
        }

private MatchClassBase[] _matches;
        public override MatchClassBase[] Matches
        {
        get
        {
        if (_matches==null)
        {
        // The class has no sub-groups, so Matches is always an empty array, created once and
        // cached.
        _matches = new MatchClassBase[0];
        }
        return _matches;
        }
        } // Matches

/// <summary>
/// Empty because dsgn exposes no named sub-groups.
/// </summary>
private static readonly List<string> _classGroups = new List<string>{
  };

} // dsgn class


// ot_path_ClassGroup

public class ot_path_ClassGroup : ClassGroupBase<ot_path_Class>
{
        protected override System.Text.RegularExpressions.Regex rx
        {
                get
                {
                return _rx;
                }
        }

public ot_path_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }

        protected override ot_path_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
        {
                return new ot_path_Class(_shift+pos, m);
        }

/// <summary>
/// An unquoted path is an optional drive such as "C:\" followed by name segments and slashes. A
/// name ends at whitespace, a comma or a parenthesis, so a bare word like "roads" also matches. For
/// C:\maps\roads.tab the fname captures are "maps" and "roads.tab". The quoted form, "C:\My
/// Maps\a.tab", captures fnameq and allows spaces, commas and parentheses inside the quotes.
/// </summary>
private static readonly System.Text.RegularExpressions.Regex  _rx  = new System.Text.RegularExpressions.Regex(@"(?<ot_path>(?<path>([a-z]:\\)?((?<fname>[^/:*?""<>|\\,\)\(\s]+)|[\\/])+|""([a-z]:\\)?((?<fnameq>[^/:*?""<>|\\\r\n]+)|[\\/])+""))" , RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled );
}

// ot_path CLASS
public class ot_path_Class : MatchClassBase
{
        public ot_path_Class(int pos, System.Text.RegularExpressions.Match m) : base(pos, m) { }

        public override string ClassName
        {
                get
                {
                return "ot_path_Class";
                }
        }

        protected override List<string> ClassGroups
        {
                get
                {
                return _classGroups;
                }
        }

private MatchClassBase[] _matches;
        public override MatchClassBase[] Matches
        {
        get
        {
        if (_matches==null)
        {
        // The only source is the path sub-group, sorted by position with the longer value first at
        // a tie.
        _matches = 
                path.Cast<MatchClassBase>()
                .OrderBy(mc=>mc.Match_Pos).ThenByDescending(mc=>mc.Match_Value.Length)
                .ToArray();
        }
        return _matches;
        }
        } // Matches

private path_ClassGroup _path;
/// <summary>
/// Built on first read from the captures named "path", sorted by Index; every later read returns
/// the same instance.
/// </summary>
public path_ClassGroup path
{
        get
        {
                if (_path==null)
                {
                _path = new path_ClassGroup(_shift, GroupCaptures
                .Where(cc=>cc.Item1=="path")
                .Select(ss=>ss.Item2)
                .OrderBy(c=>c.Index).ToArray()
                );
                }
                return _path;
        }
}

/// <summary>
/// Must keep the same string as the path property's filter.
/// </summary>
private static readonly List<string> _classGroups = new List<string>{
                                "path" };

} // ot_path class


// ot_asName_ClassGroup

public class ot_asName_ClassGroup : ClassGroupBase<ot_asName_Class>
{
        protected override System.Text.RegularExpressions.Regex rx
        {
                get
                {
                return _rx;
                }
        }

public ot_asName_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }

        protected override ot_asName_Class CreateClass(int pos, System.Text.RegularExpressions.Match m)
        {
                return new ot_asName_Class(_shift+pos, m);
        }

/// <summary>
/// Matches "as" followed by whitespace and a name. "as Roads" gives name "Roads", and "as \"My
/// Roads\"" gives nameq "My Roads". Neither form accepts a dot, a comma or a parenthesis in the
/// name.
/// </summary>
private static readonly System.Text.RegularExpressions.Regex  _rx  = new System.Text.RegularExpressions.Regex(@"(?<ot_asName>as\s+((?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)""))" , RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled );
}

// ot_asName CLASS
public partial class ot_asName_Class : MatchClassBase
{
        public ot_asName_Class(int pos, System.Text.RegularExpressions.Match m) : base(pos, m) { }

        public override string ClassName
        {
                get
                {
                return "ot_asName_Class";
                }
        }

        protected override List<string> ClassGroups
        {
                get
                {
                return _classGroups;
                }
        }

private MatchClassBase[] _matches;
        public override MatchClassBase[] Matches
        {
        get
        {
        if (_matches==null)
        {
        // Merges the unquoted and quoted names into one array ordered by position, the longer
        // value first at equal positions.
        _matches = 
                name.Cast<MatchClassBase>()
                .Concat(nameq.Cast<MatchClassBase>())
                .OrderBy(mc=>mc.Match_Pos).ThenByDescending(mc=>mc.Match_Value.Length)
                .ToArray();
        }
        return _matches;
        }
        } // Matches

private name_ClassGroup _name;
/// <summary>
/// Built on first read from the captures named "name", in text order, and cached.
/// </summary>
public name_ClassGroup name
{
        get
        {
                if (_name==null)
                {
                _name = new name_ClassGroup(_shift, GroupCaptures
                .Where(cc=>cc.Item1=="name")
                .Select(ss=>ss.Item2)
                .OrderBy(c=>c.Index).ToArray()
                );
                }
                return _name;
        }
}
/// <summary>
/// Cache for the nameq sub-group, null until first built, in the same way as _name.
/// </summary>
private nameq_ClassGroup _nameq;

} // ot_asName class
}
}
