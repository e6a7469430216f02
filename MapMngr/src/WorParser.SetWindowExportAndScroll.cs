/*
 * Recognises keyword clauses of a statement grammar with regular expressions: Export options,
 * ScrollBars, Autoscroll, Parent, ReadOnly or Default Access, Table ... Rec, Show or Hide, Smart
 * Pan and SysMenuClose, and adds numi, num and pu accessors to sw_printer_Class. Each clause has a
 * ClassGroup that owns a static compiled regex and builds one Class per match through CreateClass,
 * placing it at the group's _shift plus the match position. A Class then lazily turns its named
 * sub-captures into child groups by filtering GroupCaptures on the group name and sorting by
 * index. Matches merges those children into one cached array ordered by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace MapMngr {
  public partial class WorParser {
    public partial class sw_printer_Class : MatchClassBase {
      /// <summary>
      /// Built on first read from every capture named numi and cached, so later reads return the
      /// same instance. The child group receives this class's _shift, which keeps nested positions
      /// on the same base as this match.
      /// </summary>
      public numi_ClassGroup numi {
        get {
          if (_numi == null) {
            // Sorting by Capture.Index puts the captures in text order, because one group name can
            // collect captures from several places in the pattern.
            _numi = new numi_ClassGroup(
              _shift,
              GroupCaptures
                .Where(cc => cc.Item1 == "numi")
                .Select(ss => ss.Item2)
                .OrderBy(c => c.Index)
                .ToArray()
            );
          }
          return _numi;
        }
      }

      /// <summary>
      /// Same lazy, cached construction as numi, but for captures named num.
      /// </summary>
      public num_ClassGroup num {
        get {
          if (_num == null) {
            _num = new num_ClassGroup(
              _shift,
              GroupCaptures
                .Where(cc => cc.Item1 == "num")
                .Select(ss => ss.Item2)
                .OrderBy(c => c.Index)
                .ToArray()
            );
          }
          return _num;
        }
      }

      /// <summary>
      /// Same lazy, cached construction as numi, but for captures named pu.
      /// </summary>
      public pu_ClassGroup pu {
        get {
          if (_pu == null) {
            _pu = new pu_ClassGroup(
              _shift,
              GroupCaptures
                .Where(cc => cc.Item1 == "pu")
                .Select(ss => ss.Item2)
                .OrderBy(c => c.Index)
                .ToArray()
            );
          }
          return _pu;
        }
      }
      /// <summary>
      /// Group names this class reports through ClassGroups, in this order; the list is static and
      /// shared by all instances.
      /// </summary>
      private static readonly List<string> _classGroups = new List<string> { "str", "numi", "num", "pu" };
    }

    /// <summary>
    /// Finds Export clauses; each match becomes a sw_export_Class.
    /// </summary>
    public class sw_export_ClassGroup : ClassGroupBase<sw_export_Class> {
      protected override System.Text.RegularExpressions.Regex rx { get { return _rx; } }
      public sw_export_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }
      /// <summary>
      /// The new class sits at this group's _shift plus the match position, so a match at 7 in a
      /// group shifted by 100 is placed at 107.
      /// </summary>
      protected override sw_export_Class CreateClass(int pos, Match m) { return new sw_export_Class(_shift + pos, m); }
      /// <summary>
      /// Export is followed either by Default or by zero or more options in any order, so a bare
      /// Export also matches. Only Threshold, MaskSize and Filter carry numbers, and all three feed
      /// numi. For example, "Export Border On Threshold 128 Filter 3" yields numi captures 128 and
      /// 3, in that order. The closing \b stops a match that would end inside a longer word.
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<sw_export>Export(\s+Default|(\s+(Border(\s+(?:On|Off))?|TrueColor(\s+(?:On|Off))?|Dither\s+(?:Halftone|ErrorDiffusion)|Transparency(\s+(?:Raster\s+(?:Device|ROP)|Vector\s+(?:Device|Internal)))*|Scale\s+Patterns(\s+(?:On|Off))?|Antialiasing(\s(?:On|Off))?|Threshold\s+(?<numi>\d+)|MaskSize\s+(?<numi>\d+)|Filter\s+(?<numi>\d+)))*)\b)", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
    }

    /// <summary>
    /// Wraps one Export match; its only child group is the numeric option values.
    /// </summary>
    public class sw_export_Class : MatchClassBase {
      private MatchClassBase[] _matches;
      
      private numi_ClassGroup _numi;

      public sw_export_Class(int pos, Match m) : base(pos, m) { }
      public override string ClassName { get { return "sw_export_Class"; } }
      protected override List<string> ClassGroups { get { return _classGroups; } }
      /// <summary>
      /// Computed once and cached; later reads return the same array.
      /// </summary>
      public override MatchClassBase[] Matches {
        get {
          if (_matches == null) {
            // Children are ordered by Match_Pos. When two start at the same position, the longer
            // value comes first, so an enclosing match precedes a shorter one at the same start.
            _matches = Enumerable.Cast<MatchClassBase>(numi)
                                 .OrderBy(mc => mc.Match_Pos)
                                 .ThenByDescending(mc => mc.Match_Value.Length)
                                 .ToArray();
          }
          return _matches;
        }
      }

      public numi_ClassGroup numi {
        get {
          if (_numi == null) {
            _numi = new numi_ClassGroup(
              _shift,
              GroupCaptures
                .Where(cc => cc.Item1 == "numi")
                .Select(ss => ss.Item2)
                .OrderBy(c => c.Index)
                .ToArray()
            );
          }
          return _numi;
        }
      }
      /// <summary>
      /// Only numi is exposed, matching the single kind of named sub-capture in the Export regex.
      /// </summary>
      private static readonly List<string> _classGroups = new List<string> { "numi" };
    }

    /// <summary>
    /// Finds ScrollBars clauses; each match becomes a sw_scrollb_Class.
    /// </summary>
    public class sw_scrollb_ClassGroup : ClassGroupBase<sw_scrollb_Class> {
      protected override System.Text.RegularExpressions.Regex rx { get { return _rx; } }
      public sw_scrollb_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }
      protected override sw_scrollb_Class CreateClass(int pos, Match m) { return new sw_scrollb_Class(_shift + pos, m); }
      /// <summary>
      /// On or Off is optional, and IgnoreCase accepts any letter case. Because of the \b,
      /// "ScrollBarsX" does not match at all, while "scrollbars off" does.
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<sw_scrollb>ScrollBars(\s+(?:On|Off))?\b)", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
    }

    /// <summary>
    /// Wraps one ScrollBars match; the regex has no named sub-captures, so there are no child
    /// groups.
    /// </summary>
    public class sw_scrollb_Class : MatchClassBase {
      private MatchClassBase[] _matches;
      
      public sw_scrollb_Class(int pos, Match m) : base(pos, m) { }
      public override string ClassName { get { return "sw_scrollb_Class"; } }
      protected override List<string> ClassGroups { get { return _classGroups; } }
      /// <summary>
      /// With no child groups, Matches is an empty array, created once and cached.
      /// </summary>
      public override MatchClassBase[] Matches {
        get {
          if (_matches == null) {
            _matches = new MatchClassBase[] { };
          }
          return _matches;
        }
      }
      /// <summary>
      /// Empty because the ScrollBars regex names no sub-groups.
      /// </summary>
      private static readonly List<string> _classGroups = new List<string> { };
    }

    /// <summary>
    /// Finds Autoscroll clauses, with an optional On or Off.
    /// </summary>
    public class sw_ascroll_ClassGroup : ClassGroupBase<sw_ascroll_Class> {
      protected override System.Text.RegularExpressions.Regex rx { get { return _rx; } }
      public sw_ascroll_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }
      protected override sw_ascroll_Class CreateClass(int pos, Match m) { return new sw_ascroll_Class(_shift + pos, m); }
      private static readonly Regex _rx = new Regex(@"(?<sw_ascroll>Autoscroll(\s+(?:On|Off))?\b)", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
    }

    /// <summary>
    /// Wraps one Autoscroll match; like ScrollBars, it has no child groups and an empty Matches.
    /// </summary>
    public class sw_ascroll_Class : MatchClassBase {
      private MatchClassBase[] _matches;
      
      public sw_ascroll_Class(int pos, Match m) : base(pos, m) { }
      public override string ClassName { get { return "sw_ascroll_Class"; } }
      protected override List<string> ClassGroups { get { return _classGroups; } }
      public override MatchClassBase[] Matches {
        get {
          if (_matches == null) {
            _matches = new MatchClassBase[] { };
          }
          return _matches;
        }
      }
      private static readonly List<string> _classGroups = new List<string> { };
    }

    public class sw_parent_ClassGroup : ClassGroupBase<sw_parent_Class> {
      protected override System.Text.RegularExpressions.Regex rx { get { return _rx; } }
      public sw_parent_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }
      protected override sw_parent_Class CreateClass(int pos, Match m) { return new sw_parent_Class(_shift + pos, m); }
      /// <summary>
      /// Parent must be followed by whitespace and digits. "Parent 42" captures numi 42, and
      /// "Parent" alone does not match. This pattern has no trailing \b, and the greedy \d+ takes
      /// the whole run of digits.
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<sw_parent>Parent\s+(?<numi>\d+))", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
    }

    /// <summary>
    /// Wraps one Parent match; its only child is the window number captured as numi.
    /// </summary>
    public class sw_parent_Class : MatchClassBase {
      private MatchClassBase[] _matches;
      
      private numi_ClassGroup _numi;

      public sw_parent_Class(int pos, Match m) : base(pos, m) { }
      public override string ClassName { get { return "sw_parent_Class"; } }
      protected override List<string> ClassGroups { get { return _classGroups; } }
      public override MatchClassBase[] Matches {
        get {
          if (_matches == null) {
            // Only one numi capture can occur here, so the ordering only matters if the pattern
            // gains more captures.
            _matches = Enumerable.Cast<MatchClassBase>(numi)
                                 .OrderBy(mc => mc.Match_Pos)
                                 .ThenByDescending(mc => mc.Match_Value.Length)
                                 .ToArray();
          }
          return _matches;
        }
      }

      public numi_ClassGroup numi {
        get {
          if (_numi == null) {
            _numi = new numi_ClassGroup(
              _shift,
              GroupCaptures
                .Where(cc => cc.Item1 == "numi")
                .Select(ss => ss.Item2)
                .OrderBy(c => c.Index)
                .ToArray()
            );
          }
          return _numi;
        }
      }
      private static readonly List<string> _classGroups = new List<string> { "numi" };
    }

    /// <summary>
    /// Finds either ReadOnly or the two-word form Default Access; both produce the same class.
    /// </summary>
    public class sw_ro_ClassGroup : ClassGroupBase<sw_ro_Class> {
      protected override System.Text.RegularExpressions.Regex rx { get { return _rx; } }
      public sw_ro_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }
      protected override sw_ro_Class CreateClass(int pos, Match m) { return new sw_ro_Class(_shift + pos, m); }
      private static readonly Regex _rx = new Regex(@"(?<sw_ro>(?:ReadOnly|Default\s+Access)\b)", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
    }

    /// <summary>
    /// Wraps one ReadOnly or Default Access match; it has no sub-captures.
    /// </summary>
    public class sw_ro_Class : MatchClassBase {
      private MatchClassBase[] _matches;
      
      public sw_ro_Class(int pos, Match m) : base(pos, m) { }
      public override string ClassName { get { return "sw_ro_Class"; } }
      protected override List<string> ClassGroups { get { return _classGroups; } }
      public override MatchClassBase[] Matches {
        get {
          if (_matches == null) {
            _matches = new MatchClassBase[] { };
          }
          return _matches;
        }
      }
      private static readonly List<string> _classGroups = new List<string> { };
    }

    public class sw_table_ClassGroup : ClassGroupBase<sw_table_Class> {
      protected override System.Text.RegularExpressions.Regex rx { get { return _rx; } }
      public sw_table_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }
      protected override sw_table_Class CreateClass(int pos, Match m) { return new sw_table_Class(_shift + pos, m); }
      /// <summary>
      /// The table name is either bare, with no whitespace, path separators, quotes, dots, commas,
      /// parentheses or braces, or quoted, where spaces are allowed but line breaks are not.
      /// Examples: "Table Cities Rec 5" gives name Cities and numi 5; "Table "My Data" Rec 12"
      /// gives nameq My Data and numi 12. A single match fills only one of name and nameq.
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<sw_table>Table\s+((?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)|""(?<nameq>[^/:*?""<>{}|\\,\.\)\(\r\n]+)"")\s+Rec\s+(?<numi>\d+))", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
    }

    /// <summary>
    /// Wraps one Table ... Rec match, exposing the name (bare or quoted) and the record number.
    /// </summary>
    public class sw_table_Class : MatchClassBase {
      private MatchClassBase[] _matches;
      
      private name_ClassGroup _name;

      private nameq_ClassGroup _nameq;

      private numi_ClassGroup _numi;

      public sw_table_Class(int pos, Match m) : base(pos, m) { }
      public override string ClassName { get { return "sw_table_Class"; } }
      protected override List<string> ClassGroups { get { return _classGroups; } }
      public override MatchClassBase[] Matches {
        get {
          if (_matches == null) {
            // Both name groups are merged even though one of them is empty for any single match.
            // The concatenation then comes out as the name followed by the record number, ordered
            // by position.
            _matches = Enumerable.Cast<MatchClassBase>(name)
                                 .Concat(Enumerable.Cast<MatchClassBase>(nameq))
                                 .Concat(Enumerable.Cast<MatchClassBase>(numi))
                                 .OrderBy(mc => mc.Match_Pos)
                                 .ThenByDescending(mc => mc.Match_Value.Length)
                                 .ToArray();
          }
          return _matches;
        }
      }

      public name_ClassGroup name {
        get {
          if (_name == null) {
            _name = new name_ClassGroup(
              _shift,
              GroupCaptures
                .Where(cc => cc.Item1 == "name")
                .Select(ss => ss.Item2)
                .OrderBy(c => c.Index)
                .ToArray()
            );
          }
          return _name;
        }
      }

      public nameq_ClassGroup nameq {
        get {
          if (_nameq == null) {
            _nameq = new nameq_ClassGroup(
              _shift,
              GroupCaptures
                .Where(cc => cc.Item1 == "nameq")
                .Select(ss => ss.Item2)
                .OrderBy(c => c.Index)
                .ToArray()
            );
          }
          return _nameq;
        }
      }

      public numi_ClassGroup numi {
        get {
          if (_numi == null) {
            _numi = new numi_ClassGroup(
              _shift,
              GroupCaptures
                .Where(cc => cc.Item1 == "numi")
                .Select(ss => ss.Item2)
                .OrderBy(c => c.Index)
                .ToArray()
            );
          }
          return _numi;
        }
      }
      /// <summary>
      /// Lists the three sub-group names this class reports, in the same order that Matches
      /// concatenates them.
      /// </summary>
      private static readonly List<string> _classGroups = new List<string> { "name", "nameq", "numi" };
    }

    public class sw_show_ClassGroup : ClassGroupBase<sw_show_Class> {
      protected override System.Text.RegularExpressions.Regex rx { get { return _rx; } }
      public sw_show_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }
      protected override sw_show_Class CreateClass(int pos, Match m) { return new sw_show_Class(_shift + pos, m); }
      /// <summary>
      /// Matches either Show or Hide as a whole word; which word was used stays in the match text,
      /// since there are no sub-captures.
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<sw_show>(?:Show|Hide)\b)", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
    }

    /// <summary>
    /// Wraps one Show or Hide match; it has no child groups.
    /// </summary>
    public class sw_show_Class : MatchClassBase {
      private MatchClassBase[] _matches;
      
      public sw_show_Class(int pos, Match m) : base(pos, m) { }
      public override string ClassName { get { return "sw_show_Class"; } }
      protected override List<string> ClassGroups { get { return _classGroups; } }
      public override MatchClassBase[] Matches {
        get {
          if (_matches == null) {
            _matches = new MatchClassBase[] { };
          }
          return _matches;
        }
      }
      private static readonly List<string> _classGroups = new List<string> { };
    }

    public class sw_pan_ClassGroup : ClassGroupBase<sw_pan_Class> {
      protected override System.Text.RegularExpressions.Regex rx { get { return _rx; } }
      public sw_pan_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }
      protected override sw_pan_Class CreateClass(int pos, Match m) { return new sw_pan_Class(_shift + pos, m); }
      /// <summary>
      /// Smart and Pan may be separated by any whitespace, followed by an optional On or Off.
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<sw_pan>Smart\s+Pan(\s+(?:On|Off))?\b)", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
    }

    /// <summary>
    /// Wraps one Smart Pan match; it has no child groups, so Matches is empty.
    /// </summary>
    public class sw_pan_Class : MatchClassBase {
      private MatchClassBase[] _matches;
      
      public sw_pan_Class(int pos, Match m) : base(pos, m) { }
      public override string ClassName { get { return "sw_pan_Class"; } }
      protected override List<string> ClassGroups { get { return _classGroups; } }
      public override MatchClassBase[] Matches {
        get {
          if (_matches == null) {
            _matches = new MatchClassBase[] { };
          }
          return _matches;
        }
      }
      private static readonly List<string> _classGroups = new List<string> { };
    }

    public class sw_smenu_ClassGroup : ClassGroupBase<sw_smenu_Class> {
      protected override System.Text.RegularExpressions.Regex rx { get { return _rx; } }
      public sw_smenu_ClassGroup(int pos, System.Text.RegularExpressions.Capture[] cc) : base(pos, cc) { }
      protected override sw_smenu_Class CreateClass(int pos, Match m) { return new sw_smenu_Class(_shift + pos, m); }
      /// <summary>
      /// Finds SysMenuClose with an optional On or Off; the \b stops a match against a longer word
      /// that starts with it.
      /// </summary>
      private static readonly Regex _rx = new Regex(@"(?<sw_smenu>SysMenuClose(\s+(?:On|Off))?\b)", RegexOptions.Compiled | RegexOptions.ExplicitCapture | RegexOptions.IgnoreCase | RegexOptions.Multiline);
    }
  }
}
